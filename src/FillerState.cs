/*
 * Holds a large set of string, float, double, int and bool values and changes them in thirty
 * parameterless Step methods. Each method reads some of these values and overwrites others, using
 * arithmetic, string concatenation, String.Format, flag flips and counting loops. DoubleValueA is
 * another name for PublicDoubleA, DoubleValueB for doubleC, FloatValue for floatG and TextValue
 * for textF, so a write through either name changes the same value. No Step calls another, so
 * every result depends on the order in which callers run the methods. Integer division by zero
 * throws DivideByZeroException, and String.Format throws if its format string is null, which
 * includes string fields that were never assigned.
 */
using System;
class FillerState
{
    string textA;
    float floatA;
    public string PublicText;
    public float PublicFloatA;
    public int PublicCount;
    bool flagA;
    string textB;
    double doubleC;
    string textC;
    string textD;
    double doubleA;
    string textE;
    float floatB;
    float floatC;
    public float PublicFloatB;
    float floatD;
    string textF;
    float floatE;
    public bool PublicFlagA;
    public double PublicDoubleA;
    public int PublicCounter;
    public bool PublicFlagB;
    int countA;
    string textG;
    string textH;
    public float PublicFloatC;
    public double PublicDoubleB;
    float floatF;
    float floatG;
    double doubleB;
    public int CountA { get; set; }
    public int CountB { get; set; }
    public double DoubleValueA
    {
        get
        {
            return PublicDoubleA;
        }
        set
        {
            PublicDoubleA = value;
        }
    }
    public int CountC { get; set; }
    public int CountD { get; set; }
    public int CountE { get; set; }
    public int CountF { get; set; }
    public int CountG { get; set; }
    public int CountH { get; set; }
    public int CountI { get; set; }
    public int CountJ { get; set; }
    public int CountK { get; set; }
    public int CountL { get; set; }
    public double DoubleValueB
    {
        get
        {
            return doubleC;
        }
        set
        {
            doubleC = value;
        }
    }
    public int CountM { get; set; }
    public int CountN { get; set; }
    public float FloatValue
    {
        get
        {
            return floatG;
        }
        set
        {
            floatG = value;
        }
    }
    public int CountO { get; set; }
    public int CountP { get; set; }
    public int CountQ { get; set; }
    public int CountR { get; set; }
    public int CountS { get; set; }
    public int CountT { get; set; }
    public int CountU { get; set; }
    public int CountV { get; set; }
    public int CountW { get; set; }
    public string TextValue
    {
        get
        {
            return textF;
        }
        set
        {
            textF = value;
        }
    }
    public int CountX { get; set; }
    public int CountY { get; set; }
    public int CountZ { get; set; }
    public void Step01()
    {
        PublicCounter = CountG;
        CountJ = CountG;
        // DoubleValueA writes PublicDoubleA, so this doubles doubleC into PublicDoubleA; doubleC =
        // 3 gives 6.
        DoubleValueA = doubleC + doubleC;
        if (PublicFlagA == true && PublicFlagA == true)
        {
            PublicFlagA = !PublicFlagA;
        }
        floatE = floatD * PublicFloatB;
        // The bound CountK is read once before the loop, although CountK grows inside the body. With CountK
        // starting at 1, the first pass makes it 2 and adds 2 to CountE.
        for (int i = 0, n = CountK; i < n; i++)
        {
            CountK += 1;
            CountE += CountK;
        }
        PublicFloatC = floatA / floatC;
        if (PublicFlagA == true || PublicFlagA == true)
        {
            PublicFlagA = !PublicFlagA;
        }
        // textG is the format and textC the single argument, so textG may only use the {0}
        // placeholder; {1} throws FormatException.
        textD = String.Format(textG,
        textC);
        FloatValue = PublicFloatB + floatC;
        textH += textA;
    }
    public void Step02()
    {
        PublicFloatB = floatE - floatD;
        floatB = floatF * floatC;
        PublicDoubleA = 6561;
        doubleB = 7283;
        DoubleValueB = 2091;
        floatA = floatE / floatD;
        flagA = PublicFlagB == true && flagA == true;
        doubleB = doubleA * PublicDoubleA;
        textF = String.Format(textG,
        textH);
        DoubleValueB = doubleC + DoubleValueA;
        textG = textC;
        textB = textC;
        floatG = floatE - PublicFloatA;
    }
    public void Step03()
    {
        if (flagA == true && flagA == true)
        {
            PublicFlagA = !PublicFlagA;
        }
        TextValue = String.Format(textH,
        PublicText);
        DoubleValueB = 4528;
        PublicDoubleB = 6434;
        doubleC = 8281;
        CountU = CountX * CountA;
        doubleC = PublicDoubleB * DoubleValueB;
        textF = textC;
        textF = textC;
        textF = String.Format(textF,
        textG);
        FloatValue = PublicFloatA - floatG;
        doubleB = PublicDoubleB * DoubleValueB;
        // Throws DivideByZeroException when CountH is 0.
        CountA = CountG / CountH;
    }
    public void Step04()
    {
        textE = textA + textG;
        // Sets floatG, because FloatValue is stored there.
        FloatValue = 344;
        PublicFloatA = 3814;
        PublicFloatB = 9873;
        // Throws DivideByZeroException when CountD is 0.
        CountA = CountG / CountD;
        CountH = CountS + CountO;
        if (PublicFlagA == true)
        {
            PublicFlagA = !PublicFlagA;
        }
        // CountL is re-read on each pass but the body never changes it. With CountL = 3 and CountT
        // = 0, CountT steps 1, 2, 3 and CountR gains 6.
        for (int i = 0; i < CountL; i++)
        {
            CountT += 1;
            CountR += CountT;
        }
        textE = textE;
        textG = textE;
        // Yields 1 for a finite non-zero PublicDoubleA; 0, infinity or NaN yields NaN.
        doubleA = DoubleValueA / DoubleValueA;
        textD = TextValue;
        PublicText = TextValue;
        // CountL is set only after the loop above, so it bounds the next call's loop, not this
        // one.
        CountL = CountR + CountZ;
    }
    public void Step05()
    {
        textF += textE;
        // Double division does not throw; a zero PublicDoubleA gives infinity or NaN.
        PublicDoubleB = doubleA / PublicDoubleA;
        doubleB = doubleC / doubleB;
        // countA stays fixed in the body, so PublicCounter rises by one per pass and CountX adds
        // each new value. countA = 2 and PublicCounter = 0 add 1 + 2 = 3 to CountX.
        for (int i = 0; i < countA; i++)
        {
            PublicCounter++;
            CountX += PublicCounter;
        }
        textF = textG + textE;
        doubleC = 3051;
        doubleB = 2707;
        DoubleValueB = 2218;
        textF = textG + PublicText;
        PublicFloatA = floatG;
        floatE = floatG;
        textB = String.Format(textH,
        textC);
        // These constant writes at the end decide what Step05 leaves in doubleC, PublicDoubleB and
        // PublicDoubleA, replacing the earlier assignments.
        DoubleValueB = 4640;
        PublicDoubleB = 8069;
        DoubleValueA = 905;
    }
    public void Step06()
    {
        // The bound is taken once, although CountY grows in the body. With CountY = 2 and CountE =
        // 0, pass one gives CountE 1 and CountY 3, pass two gives CountE 2 and CountY 5, and the
        // loop stops.
        for (int i = 0, n = CountY; i < n; i++)
        {
            CountE += 1;
            CountY += CountE;
        }
        flagA = flagA && PublicFlagA;
        // flagA is flipped whenever PublicFlagB is true, or when the line above left flagA true.
        if (PublicFlagB == true || flagA == true)
        {
            flagA = !flagA;
        }
        CountO = 93915;
        CountU = 23850;
        CountJ = 23908;
        PublicFlagB = PublicFlagB || flagA;
        textB = textG;
        textG = textG;
        PublicDoubleA = doubleA * DoubleValueB;
        floatE = PublicFloatA + PublicFloatC;
        floatB = floatG / floatD;
        textD =
        String.Format(textB,
        TextValue);
    }
    public void Step07()
    {
        if (flagA == true)
        {
            flagA = !flagA;
        }
        // Throws DivideByZeroException when CountW is 0.
        CountO = CountL / CountW;
        textD
        = textB + textF;
        DoubleValueA = doubleB + doubleC;
        flagA = PublicFlagB && PublicFlagA;
        if (flagA == true || flagA == true)
        {
            flagA = !flagA;
        }
        PublicDoubleB = doubleC * doubleB;
        // Only this second value reaches PublicDoubleB; the product on the line above is
        // overwritten.
        PublicDoubleB = doubleB - doubleA;
        floatE = floatA;
        PublicFloatB = floatA;
        flagA = flagA || flagA;
    }
    public void Step08()
    {
        PublicFlagB = PublicFlagB && PublicFlagB;
        floatF = PublicFloatA * PublicFloatC;
        DoubleValueA = 756;
        PublicDoubleB = 7619;
        // PublicDoubleA ends as 98, since DoubleValueA writes it and the 756 is overwritten.
        DoubleValueA = 98;
        FloatValue = floatD;
        floatD = floatD;
        CountL = CountY - CountN;
        floatG = floatE;
        floatB = floatE;
        // Throws DivideByZeroException when CountV is 0.
        countA = CountH / CountV;
        // DoubleValueB and doubleC are the same value, so this squares doubleC; 3 becomes 9.
        DoubleValueB *= doubleC;
        // PublicText serves as the format string here, so a null PublicText throws
        // ArgumentNullException.
        textH = String.Format(PublicText,
        textA);
        PublicFloatC = FloatValue - floatD;
    }
    public void Step09()
    {
        if (flagA == true && flagA == true)
        {
            PublicFlagA = !PublicFlagA;
        }
        FloatValue = 6010;
        floatD = 7720;
        floatC = 3140;
        // Both operands are aliases, so this sets PublicDoubleA to PublicDoubleA times doubleC.
        DoubleValueA = PublicDoubleA * DoubleValueB;
        CountT = CountW + CountZ;
        PublicFloatC = floatE + floatC;
        CountZ = CountY * CountQ;
        PublicText = String.Format(TextValue,
        textG);
        // CountT was just set to CountW + CountZ; a zero sum throws DivideByZeroException.
        CountP /= CountT;
        textC = textD + textD;
        textG = PublicText + textB;
    }
    public void Step10()
    {
        // PublicFlagA takes the inverse of flagA, not of itself, when PublicFlagB is true.
        if (PublicFlagB == true)
        {
            PublicFlagA = !flagA;
        }
        CountE = CountX * countA;
        PublicText = textF + textF;
        PublicFlagA = PublicFlagA && PublicFlagA;
        CountO = CountN;
        CountA = CountN;
        if (flagA == true)
        {
            PublicFlagB = !flagA;
        }
        doubleA = 5387;
        // Only the last constant is kept, so doubleA leaves as 8453 and CountO as 80146.
        doubleA = 8453;
        doubleC = 8747;
        floatG = floatF;
        PublicFloatA = floatF;
        CountV = 33555;
        CountO = 80146;
        CountC = 97065;
        PublicText = String.Format(textH,
        textB);
    }
    public void Step11()
    {
        PublicFloatA = 1530;
        PublicFloatC = 4334;
        PublicFloatC = 7234;
        if (PublicFlagB == true && PublicFlagA == true)
        {
            PublicFlagA = !PublicFlagA;
        }
        flagA = PublicFlagA && flagA;
        CountU = 53458;
        CountG = 43393;
        CountX = 32529;
        textH = textC;
        textC = textC;
        PublicFlagB = PublicFlagB || PublicFlagA;
        PublicFlagA = PublicFlagA || PublicFlagA;
        textE = textH + TextValue;
        // DoubleValueB writes doubleC, so doubleC ends equal to doubleB.
        flagA = PublicFlagB || flagA;
        doubleB = doubleB;
        DoubleValueB = doubleB;
    }
    public void Step12()
    {
        doubleB = PublicDoubleB / DoubleValueB;
        CountJ = CountR * CountW;
        PublicFloatC = floatF * FloatValue;
        floatC = floatC;
        floatF = floatC;
        textF = textH;
        textG = textH;
        // PublicDoubleA ends at 4371; both DoubleValueA writes land in the same field first.
        DoubleValueA = 3567;
        DoubleValueA = 2541;
        PublicDoubleA = 4371;
        flagA = PublicFlagB && PublicFlagA;
        floatB = floatC;
        FloatValue = floatC;
        // Reads doubleC through DoubleValueB, so this adds PublicDoubleB to doubleC.
        doubleC = DoubleValueB + PublicDoubleB;
        CountS = CountA - CountB;
    }
    public void Step13()
    {
        // doubleC is changed here before the next line reads it, so doubleA uses the new product.
        DoubleValueB = doubleA * doubleC;
        doubleA = doubleB - doubleC;
        textE =
        String.Format(textG,
        PublicText);
        // CountA is re-read each pass but unchanged, so with CountA = 2 and CountR = 0
        // PublicCounter gains 1 + 2 = 3.
        for (int i = 0; i < CountA; i++)
        {
            CountR += 1;
            PublicCounter += CountR;
        }
        PublicFloatA = floatF;
        floatG = floatF;
        DoubleValueB = doubleA - PublicDoubleB;
        floatA -= floatF;
        // The divisor is floatA after subtracting floatF on the line above; a zero divisor gives
        // infinity or NaN instead of throwing.
        floatA = FloatValue / floatA;
        flagA = PublicFlagA || PublicFlagB;
        CountX = CountW * CountS;
    }
    public void Step14()
    {
        DoubleValueB = PublicDoubleA * DoubleValueB;
        // CountK set here bounds the loop that Step01 runs later.
        CountK = CountG * CountF;
        floatC = floatA *
        floatG;
        PublicCount = 58628;
        CountD = 27204;
        CountJ = 83198;
        floatB = floatC + floatE;
        textF = textG +
        textD;
        PublicCount = CountT + PublicCounter;
        CountJ = CountH * CountL;
        // CountC stays fixed, so CountQ steps up once per pass and CountV adds each new CountQ.
        for (int i = 0; i < CountC; i++)
        {
            CountQ += 1;
            CountV += CountQ;
        }
        floatG = PublicFloatB;
        floatD = PublicFloatB;
    }
    public void Step15()
    {
        textA = textB + textE;
        floatA = 5049;
        floatE = 5049;
        PublicFloatB = 9492;
        flagA = PublicFlagA || flagA;
        floatA = PublicFloatC + floatC;
        CountD = CountQ * CountN;
        if (PublicFlagB == true)
        {
            flagA = !flagA;
        }
        PublicDoubleB = DoubleValueA - doubleC;
        CountJ = CountR - CountW;
        // Yields 1 unless floatA is 0, infinite or NaN, in which case it is NaN.
        PublicFloatB = floatA / floatA;
        CountK = CountV + countA;
    }
    public void Step16()
    {
        floatE = floatB - floatF;
        DoubleValueA = doubleC + PublicDoubleB;
        // Double division by a zero doubleC gives infinity or NaN.
        doubleB = PublicDoubleA / doubleC;
        DoubleValueA = doubleB + PublicDoubleA;
        doubleB = doubleA - doubleC;
        floatA = FloatValue + PublicFloatC;
        floatC = 9961;
        floatE = 8101;
        floatD = 8278;
        floatF = 6175;
        PublicFloatB = 6409;
        floatB = 1445;
        // With floatE just set to 8101, PublicFloatB leaves as 6409 - 8101 = -1692.
        PublicFloatB -= floatE;
        if (flagA == true && PublicFlagA == true)
        {
            flagA = !flagA;
        }
    }
    public void Step17()
    {
        CountJ = CountU + CountC;
        CountX = CountP * countA;
        PublicText = textF;
        PublicText = textF;
        doubleB = DoubleValueB * doubleC;
        textD = textC;
        textA = textC;
        CountE = CountZ;
        CountG = CountZ;
        CountA = CountN;
        CountD = CountN;
        CountG = CountB - CountJ;
        DoubleValueA = DoubleValueB * doubleA;
        // Throws DivideByZeroException when CountK is 0.
        CountL = CountE / CountK;
    }
    public void Step18()
    {
        PublicCounter = CountW * CountH;
        doubleB = doubleA * DoubleValueA;
        PublicFloatC = floatG / floatA;
        floatE = PublicFloatA;
        floatD = PublicFloatA;
        floatA = FloatValue + PublicFloatC;
        PublicDoubleB = 8148;
        DoubleValueA = 897;
        doubleB = 984;
        // DoubleValueA writes PublicDoubleA, so the 897 above is lost and PublicDoubleA becomes
        // doubleC divided by doubleA.
        DoubleValueA = DoubleValueB / doubleA;
        textB = String.Format(textC,
        textD);
        // Gives 0 for a finite floatA and NaN when floatA is infinite or NaN.
        floatF = floatA - floatA;
        textH = textG;
        textA = textG;
    }
    public void Step19()
    {
        textA = textD;
        PublicText = textD;
        PublicFlagB = PublicFlagB || flagA;
        PublicFlagB = PublicFlagB || PublicFlagB;
        doubleA = doubleC / doubleA;
        if (PublicFlagA == true && PublicFlagB == true)
        {
            PublicFlagB = !PublicFlagB;
        }
        PublicFlagA = flagA || flagA;
        // Any PublicFlagB still true here is cleared, so Step19 always returns with PublicFlagB
        // false.
        if (PublicFlagB == true)
        {
            PublicFlagB = !PublicFlagB;
        }
        floatA = floatB * PublicFloatC;
        PublicFloatB = floatG / PublicFloatB;
        PublicDoubleA = DoubleValueA;
        DoubleValueA = DoubleValueA;
    }
    public void Step20()
    {
        flagA = PublicFlagB && flagA;
        CountV = CountF + CountQ;
        CountT = CountN;
        CountO = CountN;
        CountT = PublicCount - CountB;
        CountU = 62501;
        CountN = 41224;
        CountC = 14396;
        DoubleValueA = doubleA * DoubleValueA;
        DoubleValueB = doubleA - doubleA;
        doubleB = DoubleValueB + PublicDoubleA;
        doubleC = doubleA - doubleB;
        // Throws DivideByZeroException when CountG is 0.
        countA /= CountG;
    }
    public void Step21()
    {
        if (PublicFlagA == true && PublicFlagB == true)
        {
            PublicFlagA = !PublicFlagA;
        }
        floatC = 4210;
        PublicFloatB = 5640;
        floatG = 3451;
        CountV = 48719;
        CountB = 24097;
        CountJ = 51886;
        PublicFlagA = flagA || PublicFlagB;
        DoubleValueB = 5749;
        PublicDoubleB = 3151;
        PublicDoubleB = 7399;
        floatF = floatE * floatD;
        // Throws DivideByZeroException when CountU is 0.
        PublicCount = CountR / CountU;
        DoubleValueA = doubleB - doubleA;
        TextValue = textH;
        textF = textH;
        PublicDoubleB = PublicDoubleA + doubleA;
    }
    public void Step22()
    {
        floatD = 8736;
        PublicFloatA = 3322;
        FloatValue = 894;
        DoubleValueB = doubleC * DoubleValueA;
        CountD = CountK;
        CountZ = CountK;
        textG = TextValue;
        textA = TextValue;
        // textF, through TextValue, is the format here and textD its argument.
        textG = String.Format(TextValue,
        textD);
        PublicFloatA = floatC / PublicFloatC;
        // Throws DivideByZeroException when CountV is 0.
        CountU = CountC / CountV;
        DoubleValueA = PublicDoubleA;
        PublicDoubleB = PublicDoubleA;
        DoubleValueA = doubleA * doubleC;
        if (flagA == true || PublicFlagA == true)
        {
            PublicFlagA = !PublicFlagA;
        }
    }
    public void Step23()
    {
        DoubleValueB = PublicDoubleB + doubleC;
        floatF = PublicFloatA * floatC;
        PublicCount = CountJ + CountP;
        floatC = 6559;
        floatB = 2367;
        floatB = 9176;
        flagA = PublicFlagB || PublicFlagA;
        floatC = floatG * floatG;
        textF = String.Format(textB,
        textE);
        textC = String.Format(textA,
        textH);
        textE = textD + PublicText;
        DoubleValueB = DoubleValueA / doubleC;
    }
    public void Step24()
    {
        CountA = PublicCount + CountF;
        floatC = floatC;
        PublicFloatA = floatC;
        textD = textG + textB;
        DoubleValueA = doubleB - PublicDoubleB;
        textC += textG;
        if (PublicFlagB == true)
        {
            PublicFlagA = !flagA;
        }
        // After these two lines PublicFlagA and PublicFlagB both equal the entry PublicFlagB.
        PublicFlagA = PublicFlagB && PublicFlagB;
        PublicFlagB = PublicFlagA || PublicFlagA;
        DoubleValueA = PublicDoubleB;
        PublicDoubleA = PublicDoubleB;
        if (flagA == true && PublicFlagB == true)
        {
            PublicFlagA = !PublicFlagA;
        }
    }
    public void Step25()
    {
        PublicFloatB = floatG + PublicFloatC;
        // Yields 1, or NaN when PublicDoubleB is 0, infinite or NaN.
        doubleA = PublicDoubleB / PublicDoubleB;
        CountS = countA - CountC;
        TextValue = TextValue;
        textE = TextValue;
        CountI = 11362;
        CountD = 59867;
        CountO = 42188;
        for (int i = 0; i < CountU; i++)
        {
            CountG += 1;
            CountQ += CountG;
        }
        PublicDoubleB = doubleC * DoubleValueB;
        PublicCount = 27323;
        CountM = 36493;
        CountU = 77543;
        doubleA += doubleB;
        // A true PublicFlagA is cleared, so Step25 always returns with PublicFlagA false.
        if (PublicFlagA == true || PublicFlagA == true)
        {
            PublicFlagA = !PublicFlagA;
        }
    }
    public void Step26()
    {
        textD = TextValue;
        textB = TextValue;
        textD = textB + textH;
        doubleC = doubleA * DoubleValueA;
        PublicFloatB = floatE - PublicFloatC;
        // textF, textC and textH all end up equal to the entry textA, since TextValue is textF.
        TextValue = textA;
        textC = textA;
        textF = textC;
        textH = textC;
        DoubleValueA = doubleA - DoubleValueA;
        PublicFlagB = PublicFlagA && flagA;
        // With PublicFlagB just set, flagA becomes PublicFlagA && flagA.
        flagA = PublicFlagB && flagA;
        textA = String.Format(textD,
        textF);
    }
    public void Step27()
    {
        CountT = CountN + CountR;
        CountO = CountV + CountN;
        doubleB = 8802;
        doubleB = 5083;
        doubleC = 508;
        PublicFlagA = PublicFlagB || PublicFlagA;
        // PublicCount and CountD are re-read on each pass but neither loop body changes them; a
        // bound of 0 or less skips the loop.
        for (int i = 0; i < PublicCount; i++)
        {
            CountL += 1;
            CountP += CountL;
        }
        if (flagA == true || PublicFlagA == true)
        {
            PublicFlagA = !PublicFlagA;
        }
        for (int i = 0; i < CountD; i++)
        {
            CountG += 1;
            CountA += CountG;
        }
        PublicFloatC = floatE;
        floatE = floatE;
        floatD = floatC * floatA;
        textA = textB + PublicText;
    }
    public void Step28()
    {
        if (PublicFlagA == true)
        {
            PublicFlagA = !PublicFlagA;
        }
        flagA = PublicFlagB && PublicFlagA;
        CountK = PublicCounter + CountQ;
        PublicFlagB = PublicFlagB && PublicFlagB;
        CountN = 40592;
        PublicCount = 46387;
        CountE = 31196;
        // Uses doubleB before it is reset to 8378 two lines below.
        DoubleValueA = doubleB * DoubleValueA;
        doubleB = 8378;
        doubleA = 484;
        PublicDoubleA = 9251;
        floatB = PublicFloatA;
        PublicFloatA = PublicFloatA;
        textE = textB + textA;
        CountP = CountH;
        CountL = CountH;
    }
    public void Step29()
    {
        if (PublicFlagB == true && PublicFlagA == true)
        {
            PublicFlagA = !PublicFlagA;
        }
        floatB = floatF * PublicFloatB;
        PublicFlagB = PublicFlagB && PublicFlagA;
        PublicFloatB = floatC + floatD;
        PublicFlagA = PublicFlagB && PublicFlagB;
        DoubleValueB = DoubleValueA * doubleA;
        DoubleValueB = 7484;
        DoubleValueA = 8407;
        PublicDoubleA = 3555;
        CountR = CountS;
        CountX = CountS;
        DoubleValueB = PublicDoubleB * DoubleValueA;
        if (PublicFlagB == true || flagA == true)
        {
            flagA = !flagA;
        }
    }
    public void Step30()
    {
        textC =
        String.Format(textD,
        textF);
        flagA = PublicFlagA || PublicFlagA;
        if (flagA == true || PublicFlagB == true)
        {
            PublicFlagB = !PublicFlagB;
        }
        // Both operands read doubleC, so PublicDoubleB becomes twice the entry doubleC.
        PublicDoubleB = doubleC + DoubleValueB;
        PublicFlagA = PublicFlagA && PublicFlagA;
        // Stores into floatG; a zero PublicFloatB gives infinity or NaN.
        FloatValue = floatE / PublicFloatB;
        PublicDoubleA = 7245;
        doubleC = 2554;
        DoubleValueB = 3086;
        // Sets doubleC again, replacing both 2554 and 3086; a zero doubleB gives infinity or NaN.
        DoubleValueB = PublicDoubleB / doubleB;
        PublicFlagB = flagA && PublicFlagB;
        CountS = CountZ;
        CountB = CountZ;
    }
}
