/*
 * Holds numeric, string and flag state that thirty parameterless Step methods read and overwrite
 * in place, so each result depends on which steps ran before and in what order. Several properties
 * wrap fields directly (FloatAValue over floatA, FloatBValue over floatB, TextBValue over textB,
 * DoubleCValue over doubleC, DoubleFValue over doubleF, DoubleGValue over doubleG), so writes
 * through either name change the same value. Loops build running sums into counters, and several
 * steps use one string field as a String.Format template for another. No step checks its inputs,
 * so zero divisors, null templates and integer overflow get the standard .NET behaviour.
 */
using System;

class CalculationState {
    /// <summary>
    /// The constructor assigns nothing, so every field starts at its default (false, 0, 0.0 or
    /// null) and the first steps work on zeros and null strings.
    /// </summary>
    private bool flagA;
    public float floatA;
    private double doubleA;
    public double doubleB;
    public string textA;
    private int intA;
    private bool flagB;
    private double doubleC;
    private bool flagC;
    private float floatB;
    private int intB;
    private int intC;
    public double doubleD;
    private bool flagD;
    private bool flagE;
    public string textB;
    private bool flagF;
    public float floatC;
    private bool flagG;
    public double doubleE;
    private double doubleF;
    private string textC;
    public int intD;
    public string textD;
    private bool flagH;
    public float floatD;
    private bool flagI;
    public string textE;
    public bool flagJ;
    public double doubleG;
    public double DoubleGValue {
        get {
            return doubleG;
        } set {
            doubleG = value;
        }
    }
    /// <summary>
    /// Each auto-property CountA to CountX starts at 0; CountF and CountU are only read in this
    /// class, so they stay 0 unless a caller sets them.
    /// </summary>
    public int CountA {
        get;
        set;
    }
    public int CountB {
        get;
        set;
    }
    public int CountC {
        get;
        set;
    }
    public int CountD {
        get;
        set;
    }
    public float FloatBValue {
        get {
            return floatB;
        } set {
            floatB = value;
        }
    }
    public double DoubleFValue {
        get {
            return doubleF;
        } set {
            doubleF = value;
        }
    }
    public int CountE {
        get;
        set;
    }
    public string TextBValue {
        get {
            return textB;
        } set {
            textB = value;
        }
    }
    public int CountF {
        get;
        set;
    }
    public int CountG {
        get;
        set;
    }
    public int CountH {
        get;
        set;
    }
    public int CountI {
        get;
        set;
    }
    public float FloatAValue {
        get {
            return floatA;
        } set {
            floatA = value;
        }
    }
    public int CountJ {
        get;
        set;
    }
    public int CountK {
        get;
        set;
    }
    public int CountL {
        get;
        set;
    }
    public int CountM {
        get;
        set;
    }
    public int CountN {
        get;
        set;
    }
    public int CountO {
        get;
        set;
    }
    public int CountP {
        get;
        set;
    }
    public int CountQ {
        get;
        set;
    }
    public int CountR {
        get;
        set;
    }
    public double DoubleCValue {
        get {
            return doubleC;
        } set {
            doubleC = value;
        }
    }
    public int CountS {
        get;
        set;
    }
    public int CountT {
        get;
        set;
    }
    public int CountU {
        get;
        set;
    }
    public int CountV {
        get;
        set;
    }
    public int CountW {
        get;
        set;
    }
    public int CountX {
        get;
        set;
    }
    /// <summary>
    /// Leaves all state at defaults; callers set any starting values through the public fields and
    /// properties.
    /// </summary>
    public CalculationState() {
        
    }
    public void Step01() {
        if (flagI) {
            flagG = !flagF;
        }
        FloatBValue = 6479F;
        floatC = 9551F;
        floatD = 5783F;
        // Concatenating null strings gives an empty string, so on a fresh instance textA becomes
        // "" rather than null.
        textA = textB + textC;
        // Each pass bumps intC and adds its new value to CountQ: from intC = 0 and CountX = 3,
        // intC ends at 3 and CountQ grows by 1 + 2 + 3 = 6; CountX is 0 on a fresh instance, so
        // the loop is skipped.
        for (int i = 0; i < CountX; i++) {
            intC++;
            CountQ += intC;
        }
        // With the constants above, floatA becomes 9551 - 6479 = 3072.
        floatA = floatC - FloatBValue;
        // A leading zero does not make a C# literal octal, so 065882 is the decimal 65882; the
        // same holds for the other zero-led constants.
        CountR = 065882;
        CountL = 091239;
        intD = 061466;
        // textA is the template and textB fills {0}; a null template throws ArgumentNullException
        // and unmatched braces throw FormatException.
        textC = String.Format(textA,textB);
        doubleF = doubleC * doubleB;
        // FloatBValue and floatB are the same field, so this squares it: 6479 × 6479 = 41,977,441,
        // which float stores as 41,977,440.
        floatD = FloatBValue * floatB;
        TextBValue = String.Format(textA,textD);
    }
    public void Step02() {
        floatD = 3392F;
        FloatAValue = 3777F;
        floatC = 9931F;
        // The self-assignment leaves floatB as it is; the next line then replaces the 3777 just
        // put in floatA with floatB.
        FloatBValue = FloatBValue;
        FloatAValue = FloatBValue;
        textB = String.Format(textE,textA);
        // doubleC first gains doubleE, then doubles: doubleC = 1 and doubleE = 2 give 3, then 6.
        DoubleCValue = doubleC + doubleE;
        doubleC += doubleC;
        // Floating-point division does not throw: a zero doubleG gives Infinity, or NaN when
        // doubleF is also 0.
        DoubleGValue = DoubleFValue / DoubleGValue;
        CountQ = 071882;
        CountG = 044349;
        // CountG is written twice here, and 70023 is the value it keeps.
        CountA = 062589;
        CountG = 070023;
        CountH = 068952;
        CountI = 047715;
        flagJ = flagH || flagA;
        CountM = CountV;
        intA = CountV;
    }
    public void Step03() {
        TextBValue = TextBValue;
        textD = TextBValue;
        textD = textE + textE;
        // All three lines write doubleG, which ends as 9315.
        DoubleGValue = 1971d;
        doubleG = 9200d;
        doubleG = 9315d;
        CountR = CountX;
        CountN = CountX;
        floatA = floatC;
        FloatAValue = floatC;
        CountJ = intD;
        intA = intD;
        // CountJ comes from intD, which Step01 sets to 61466; from CountK = CountA = 0 this gives
        // CountA = 61466 × 61467 / 2, about 1.89 billion, just under int.MaxValue, and larger
        // starts wrap when compiled unchecked, the C# default.
        for (int i = 0; i < CountJ; i++) {
            CountK += 1;
            CountA += CountK;
        }
        TextBValue = textD + textE;
        // floatA equals floatC at this point, so FloatBValue becomes floatC × floatB.
        FloatBValue = floatA * FloatBValue;
        intC = CountB;
        CountP = CountB;
    }
    public void Step04() {
        textC = String.Format(TextBValue,textC);
        // Integer division throws DivideByZeroException when CountF is 0.
        CountN = CountP / CountF;
        floatB = FloatAValue / floatC;
        textC = String.Format(textD,textB);
        FloatAValue = floatA - floatD;
        CountE = CountO;
        CountK = CountO;
        floatB += floatD;
        // textD serves as both template and argument, so any {0} in it is replaced by its own
        // text.
        textD = String.Format(textD,textD);
        // The repeated operand makes this just flagG.
        if (flagG && flagG) {
            flagE = !flagE;
        }
        floatA = floatC * floatD;
    }
    public void Step05() {
        intC -= CountI;
        textA = textD + textB;
        CountD = CountX + CountX;
        flagE = flagA && flagG;
        textD = String.Format(textC,TextBValue);
        // Gives 1 for any finite nonzero floatB and NaN for 0, infinity or NaN.
        floatA = floatB / floatB;
        flagF = flagB || flagI;
        flagC = flagF && flagI;
        CountB = intB - CountV;
        textC = String.Format(textD,textE);
    }
    public void Step06() {
        floatB = floatD + floatB;
        CountO = CountE + CountD;
        // Yields 0 for finite doubleC and NaN when doubleC is infinite or NaN.
        DoubleFValue = doubleC - doubleC;
        intC = CountX;
        CountX = CountX;
        textB = String.Format(textE,textC);
        // FloatAValue writes floatA and FloatBValue writes floatB, so after this step floatA holds
        // 4807, floatB holds 8682, and floatD is 0 from subtracting floatA from itself.
        floatA = 3912F;
        FloatAValue = 523F;
        FloatBValue = 9785F;
        doubleC = doubleD - doubleE;
        floatD = floatA - floatA;
        if (flagA || flagE) {
            flagE = !flagE;
        }
        floatA = 4807F;
        FloatBValue = 1373F;
        floatB = 8682F;
    }
    public void Step07() {
        textA = String.Format(textA,textA);
        if (flagG) {
            flagG = !flagG;
        }
        CountI = CountH * CountM;
        floatD = floatC;
        floatB = floatC;
        // CountC changes only in Step22's loop, so this throws DivideByZeroException until that
        // loop has run at least once.
        CountD = CountL / CountC;
        // floatB was just set to floatC and FloatBValue is floatB, so this yields 1 for a finite
        // nonzero value and NaN otherwise.
        floatC = floatB / FloatBValue;
        textD = String.Format(textA,textB);
        flagH = flagD || flagA;
        DoubleCValue = doubleC / doubleD;
        // Both operands are floatB, which holds the old floatC, so floatA becomes that value
        // squared.
        FloatAValue = floatB * FloatBValue;
    }
    public void Step08() {
        // flagH can only be true when flagA is, so the test equals flagA, and flagA is false after
        // the toggle in every case.
        flagH = flagA && flagC;
        if (flagH || flagA) {
            flagA = !flagA;
        }
        DoubleCValue = doubleG;
        DoubleCValue = doubleG;
        // CountR counts up once per pass and intC adds each new CountR: from CountR = 0 and CountD
        // = 2, intC grows by 1 + 2 = 3.
        for (int i = 0; i < CountD; i++) {
            CountR += 1;
            intC += CountR;
        }
        doubleD = doubleA;
        doubleE = doubleA;
        CountO = CountX + CountT;
        textD += textB;
        intB = CountG - CountC;
        textA = String.Format(textC,textA);
        textB = textE;
        TextBValue = textE;
    }
    public void Step09() {
        floatC = floatD - floatB;
        CountI = 096436;
        CountO = 009730;
        CountL = 063309;
        if (flagG || flagA) {
            flagA = !flagA;
        }
        floatC = floatA * floatA;
        for (int i = 0; i < CountG; i++) {
            CountH += 1;
            CountQ += CountH;
        }
        CountP = intA + intD;
        DoubleFValue = doubleE - doubleD;
        floatB = floatD / FloatBValue;
        CountR = CountB;
        CountN = CountB;
        textC = String.Format(TextBValue,TextBValue);
    }
    public void Step10() {
        flagD = flagJ && flagA;
        CountI = CountO;
        intB = CountO;
        // floatD is written twice more below, so it ends as floatA squared.
        floatD *= floatB;
        CountT = 065558;
        intB = 089414;
        CountD = 063849;
        textA = textD + textA;
        FloatAValue = 2275F;
        floatD = 3935F;
        FloatBValue = 3350F;
        doubleE = doubleB / doubleD;
        flagB = flagI && flagH;
        // FloatBValue is floatB and was just set to 3350, so floatB ends as 3350 / 3350 = 1.
        floatB = FloatBValue / floatB;
        floatD = floatA * floatA;
    }
    public void Step11() {
        // Runs CountB times, so zero or negative CountB skips it; CountO is replaced right after,
        // and the loop's effect lasts only in intA.
        for (int i = 0; i < CountB; i++) {
            CountO += 1;
            intA += CountO;
        }
        CountO = CountD + CountF;
        textE = TextBValue + textE;
        CountR = CountM * CountL;
        textD = textC;
        textB = textC;
        textD = textE + textA;
        // A zero doubleG gives Infinity or NaN here rather than an exception.
        doubleF = doubleD / DoubleGValue;
        if (flagF && flagA) {
            flagH = !flagH;
        }
        // Same triangular pattern as Step01, summing into CountW for CountJ passes.
        for (int i = 0; i < CountJ; i++) {
            intC++;
            CountW += intC;
        }
        if (flagJ && flagJ) {
            flagF = !flagF;
        }
    }
    public void Step12() {
        // Reads doubleG before the next two lines reset it to 284 and then 3037.
        DoubleFValue = doubleD - DoubleGValue;
        CountH = CountP + CountP;
        if (flagJ || flagE) {
            flagE = !flagE;
        }
        DoubleGValue = 284d;
        doubleG = 3037d;
        doubleC = 2873d;
        textA = String.Format(textA,textC);
        textB = String.Format(textD,textC);
        FloatAValue = floatB;
        floatB = floatB;
        doubleD = 1669d;
        doubleB = 886d;
        doubleA = 667d;
        flagD = flagE || flagA;
        // CountF is 0 unless set by a caller, so this loop normally does nothing.
        for (int i = 0; i < CountF; i++) {
            CountP += 1;
            CountV += CountP;
        }
    }
    public void Step13() {
        floatC = 2683F;
        floatB = 9557F;
        FloatBValue = 17F;
        CountS = CountN * CountC;
        CountH = CountJ * intC;
        textD = String.Format(textC,textB);
        doubleE = DoubleGValue / doubleD;
        CountG = 088025;
        CountE = 036802;
        CountM = 045496;
        // FloatAValue overwrites floatA, so floatA ends as 5398.
        floatA = 8404F;
        FloatAValue = 5398F;
        floatC = 8502F;
        // Toggling flagH only when it is true leaves it false, so flagG on the last line is always
        // false.
        if (flagH || flagH) {
            flagH = !flagH;
        }
        doubleG = 8189d;
        doubleB = 36d;
        doubleB = 143d;
        flagG = flagC && flagH;
    }
    public void Step14() {
        FloatBValue *= floatC;
        textA = TextBValue;
        TextBValue = TextBValue;
        doubleC = DoubleGValue + DoubleFValue;
        CountT = 079294;
        CountL = 068058;
        CountI = 077021;
        doubleD = doubleD;
        DoubleGValue = doubleD;
        // Each pass adds 1 then doubles: from CountD = 0 three passes give 2, 6, 14, that is
        // 2^(n+1) - 2, which passes int.MaxValue on the 31st pass.
        for (int i = 0; i < CountO; i++) {
            CountD += 1;
            CountD += CountD;
        }
        textA = String.Format(textD,textC);
        textC = String.Format(textB,textD);
        flagC = flagD || flagE;
        CountO = CountE - CountS;
    }
    public void Step15() {
        CountR = CountI;
        CountJ = CountI;
        doubleE /= doubleD;
        textE = TextBValue + textA;
        DoubleGValue = doubleE / doubleG;
        textC = textD;
        textC = textD;
        floatB = FloatBValue + FloatAValue;
        textD = String.Format(textC,textE);
        textD = textD;
        TextBValue = textD;
        // Throws DivideByZeroException while CountC is 0.
        intB = CountV / CountC;
        if (flagA && flagB) {
            flagF = !flagF;
        }
    }
    public void Step16() {
        textC = TextBValue + textA;
        // floatA is replaced three lines down by FloatBValue, so the sum does not outlive this
        // step.
        FloatAValue += floatC;
        flagI = flagA || flagF;
        floatD = FloatBValue;
        FloatAValue = FloatBValue;
        textE = TextBValue + TextBValue;
        flagG = flagF && flagJ;
        doubleF = doubleE - DoubleGValue;
        textD = textC + textB;
        textE = textA + textC;
        // Same expression as doubleF above, so doubleC and doubleF end equal.
        DoubleCValue = doubleE - DoubleGValue;
    }
    public void Step17() {
        // Throws DivideByZeroException while intA is 0.
        CountS = CountN / intA;
        textE = textE;
        TextBValue = textE;
        doubleG = doubleB;
        doubleC = doubleB;
        // TextBValue is textB, so textB formats itself; textB is then replaced by textD, yet a
        // null or malformed textB still throws here.
        textB = String.Format(textB,TextBValue);
        TextBValue = textD;
        TextBValue = textD;
        CountV = CountV;
        CountQ = CountV;
        CountA = CountO;
        CountJ = CountO;
        CountI = 033378;
        intC = 058768;
        CountH = 071238;
        doubleG = doubleC - doubleF;
        textE = textD;
        textB = textD;
    }
    public void Step18() {
        CountW = CountP - CountU;
        doubleB = DoubleCValue / DoubleFValue;
        floatD = floatD;
        floatA = floatD;
        // Runs CountQ times, adding CountN's running count into intA; large CountQ values overflow
        // intA.
        for (int i = 0; i < CountQ; i++) {
            CountN += 1;
            intA += CountN;
        }
        textB = textC + textE;
        textB = String.Format(textB,TextBValue);
        TextBValue = textC;
        TextBValue = textC;
        // Both operands are floatB, so floatA becomes floatB squared.
        floatA = floatB * FloatBValue;
        doubleB = DoubleGValue;
        DoubleGValue = DoubleGValue;
        floatC = floatA;
        floatC = floatA;
    }
    public void Step19() {
        CountR = intA * intC;
        flagI = flagB && flagG;
        doubleC = 8847d;
        doubleE = 2377d;
        doubleE = 7719d;
        // The later line multiplies this back by floatD, so floatA ends near floatB, or NaN when
        // floatD is 0 or infinite.
        floatA = floatB / floatD;
        // Subtracting doubleG from itself gives 0 for finite values.
        DoubleGValue -= doubleG;
        if (flagH || flagH) {
            flagH = !flagH;
        }
        floatA = FloatAValue * floatD;
        // Both operands are doubleC, 8847 here, so doubleG = 78,269,409.
        doubleG = DoubleCValue * doubleC;
        textB += textB;
        textD = textA;
        textE = textA;
    }
    public void Step20() {
        doubleG = 5898d;
        doubleF = 4785d;
        DoubleCValue = 3619d;
        floatB *= floatA;
        floatC = FloatBValue;
        floatA = FloatBValue;
        flagD = flagE || flagG;
        flagF = flagB || flagC;
        // With the constants above, doubleC = 5898 + 3619 = 9517, then the next line makes it 4785
        // × 9517 = 45,538,845.
        doubleC = doubleG + doubleC;
        DoubleCValue = doubleF * DoubleCValue;
        doubleF = doubleB / doubleA;
        textE = textD + textC;
        // FloatAValue is floatA, which was just set to floatB, so floatA becomes floatB + floatD.
        floatA = FloatAValue + floatD;
    }
    public void Step21() {
        flagJ = flagI || flagD;
        FloatAValue = floatC + floatB;
        if (flagI && flagJ) {
            flagB = !flagB;
        }
        flagG = flagF || flagB;
        if (flagC || flagB) {
            flagB = !flagB;
        }
        if (flagG || flagC) {
            flagC = !flagC;
        }
        // When flagF is true this overrides the toggle just made to flagC.
        if (flagF) {
            flagC = !flagG;
        }
        flagE = flagD || flagE;
        floatC = FloatBValue / floatB;
        intB = CountH - CountX;
    }
    public void Step22() {
        floatA = floatC / floatD;
        if (flagF) {
            flagJ = !flagF;
        }
        TextBValue = textE + TextBValue;
        // CountC counts up once per pass and CountO adds each value; this is the only place CountC
        // changes, so the divisions by CountC in Step07 and Step15 depend on it.
        for (int i = 0; i < CountS; i++) {
            CountC += 1;
            CountO += CountC;
        }
        TextBValue = String.Format(textC,TextBValue);
        textA = String.Format(textA,textA);
        CountJ = CountC;
        CountM = CountC;
        doubleA = doubleC - DoubleGValue;
        floatC = floatA;
        floatB = floatA;
        floatA = 9690F;
        FloatBValue = 3331F;
        FloatBValue = 9041F;
    }
    public void Step23() {
        if (flagD) {
            flagB = !flagH;
        }
        textA = textC;
        textC = textC;
        flagJ = flagE || flagA;
        // Throws DivideByZeroException while CountG is 0.
        intB = CountE / CountG;
        floatB = 9400F;
        // floatD is rewritten until the last form stands, giving 9400 - floatA.
        floatD = 9207F;
        floatD = 6482F;
        textC = textB + textC;
        floatD = floatB / floatD;
        floatD = floatB - floatA;
        floatB = FloatBValue;
        FloatAValue = FloatBValue;
        textB = String.Format(textA,textC);
    }
    public void Step24() {
        TextBValue = String.Format(textC,textE);
        CountI = CountX;
        CountV = CountX;
        doubleA = DoubleFValue + doubleB;
        if (flagB && flagC) {
            flagF = !flagF;
        }
        FloatBValue = floatD - FloatBValue;
        if (flagJ || flagB) {
            flagB = !flagB;
        }
        textC = TextBValue + textC;
        doubleA *= doubleB;
        flagI = flagI && flagI;
        if (flagH || flagB) {
            flagB = !flagB;
        }
    }
    public void Step25() {
        CountH = CountQ + intB;
        flagF = flagI || flagB;
        DoubleFValue = doubleF + doubleA;
        textC = textC;
        textE = textC;
        flagJ = flagE || flagG;
        CountV = CountN + CountR;
        textB = String.Format(textE,textE);
        CountN = CountX + CountX;
        CountQ = 088947;
        CountJ = 097568;
        CountI = 026890;
        floatD = floatC + floatD;
    }
    public void Step26() {
        textD = TextBValue;
        textC = TextBValue;
        // Gives 1 for finite nonzero doubleE and NaN otherwise, which sets the divisor used for
        // doubleC below.
        doubleD = doubleE / doubleE;
        FloatBValue = floatC - floatD;
        floatB = FloatBValue + FloatBValue;
        FloatAValue = FloatBValue + FloatAValue;
        DoubleCValue -= doubleA;
        if (flagH && flagB) {
            flagF = !flagF;
        }
        textB = textC;
        textE = textC;
        DoubleCValue = doubleG / doubleD;
        // floatB was set to twice FloatBValue, so this leaves floatB at 4 × (floatC - floatD),
        // using floatD's value from the start of the step.
        FloatBValue = floatB + FloatBValue;
    }
    public void Step27() {
        CountP = CountT;
        CountI = CountT;
        // Traced through: floatA ends 6985 and floatB ends floatC - 6985, so floatD below becomes
        // floatC - 14228.
        FloatBValue = 4398F;
        floatD = 7243F;
        floatA = 3144F;
        doubleD += DoubleFValue;
        intA = CountI + CountN;
        FloatAValue = floatA + FloatAValue;
        floatA = 6985F;
        floatB = 3761F;
        FloatBValue = 5876F;
        FloatBValue = floatC - FloatAValue;
        for (int i = 0; i < CountM; i++) {
            intC++;
            CountH += intC;
        }
        floatD = FloatBValue - floatD;
        DoubleFValue = doubleC;
        DoubleGValue = doubleC;
    }
    public void Step28() {
        // Division by a zero doubleB or DoubleFValue gives Infinity or NaN.
        DoubleCValue /= doubleB;
        doubleE /= DoubleFValue;
        floatC = floatA * floatC;
        CountX = CountN + intB;
        if (flagJ || flagB) {
            flagB = !flagB;
        }
        CountN = CountJ + CountG;
        if (flagD && flagJ) {
            flagG = !flagG;
        }
        doubleF = 3410d;
        doubleF = 3011d;
        doubleG = 128d;
        textE = TextBValue + textC;
        textB = textE + textC;
    }
    public void Step29() {
        CountS = 071918;
        CountE = 027256;
        CountO = 036490;
        // Throws DivideByZeroException while CountB is 0, as does the CountK division below.
        CountI = intA / CountB;
        textE = textD + textA;
        DoubleCValue = doubleG * doubleC;
        CountO = CountL * CountF;
        flagA = flagA || flagB;
        CountT = CountM / CountK;
        // After these four lines textA, textC, textE and textB all hold the old textB.
        textA = textB;
        textC = textB;
        textE = textA;
        TextBValue = textA;
        doubleA = doubleF * DoubleCValue;
    }
    public void Step30() {
        FloatBValue = floatB * FloatAValue;
        textB = textB;
        textC = textB;
        CountW = intB + CountI;
        if (flagH) {
            flagA = !flagA;
        }
        // The second loop keeps counting CountI on from where this one stops, so CountB and then
        // CountS each gain consecutive values.
        for (int i = 0; i < CountS; i++) {
            CountI += 1;
            CountB += CountI;
        }
        if (flagJ) {
            flagG = !flagF;
        }
        textD = textC;
        TextBValue = textC;
        DoubleCValue = DoubleFValue + DoubleCValue;
        CountE = CountU + CountA;
        for (int i = 0; i < CountF; i++) {
            CountI += 1;
            CountS += CountI;
        }
    }
}
