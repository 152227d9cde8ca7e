partial class StateCalculator
{
	float floatA;
	
	public float FloatB;
	
	private string textA;
	
	public int CountA;
	
	public int ValueA { get; set; }
	
	public int ValueB { get; set; }
	
	private double doubleA;
	
	private float floatC;
	
	public double DoubleB;
	
	private bool flagA;
	
	public int CountB;
	private bool flagB;
	
	public int ValueC { get; set; }
	private double doubleD;
	
	private float floatD;
	private string textB;
	
	public double DoubleC;
	private string textC;
	private float floatE;
	/// <summary>
	/// Reads and writes go straight to floatE, so both names hold one value; in Step3 the later
	/// floatE = FloatF write is the one kept after FloatE = floatH + FloatF.
	/// </summary>
	public float FloatE
	{
		get { return floatE; }
		set { floatE = value; }
	}
	private bool flagC;
	public string TextD;
	private bool flagD;
	private bool flagE;
	
	public int ValueD { get; set; }
	
	public int ValueE { get; set; }
	
	public int ValueF { get; set; }
	public int CountC;
	/// <summary>
	/// Aliases the public CountC field. Step16, Step18 and Step29 write CountC through this name,
	/// and Step10, Step17 and Step28 read it here.
	/// </summary>
	public int LinkedCount
	{
		get { return CountC; }
		set { CountC = value; }
	}
	public float FloatF;
	public int ValueG { get; set; }
	
	public int ValueH { get; set; }
	
	public int ValueI { get; set; }
	public double DoubleE;
	/// <summary>
	/// Backed by flagB, so in Step1 flagB = flagE || FlagB can only keep flagB or raise it to true.
	/// </summary>
	public bool FlagB
	{
		get { return flagB; }
		set { flagB = value; }
	}
	
	public int ValueJ { get; set; }
	public float FloatG;
	private int countD;
	public int ValueK { get; set; }
	public int CountE;
	private bool flagF;
	
	public int ValueL { get; set; }
	
	public int ValueM { get; set; }
	private int countF;
	
	public int ValueN { get; set; }
	
	public int ValueO { get; set; }
	
	public int ValueP { get; set; }
	private int countG;
	/// <summary>
	/// Backed by textC, so Step12 ending with TextC = textB leaves textC equal to textB.
	/// </summary>
	public string TextC
	{
		get { return textC; }
		set { textC = value; }
	}
	
	public int ValueQ { get; set; }
	private float floatH;
	/// <summary>
	/// Backed by floatC; in Step4, FloatC = floatA is replaced a few lines later by floatC = FloatE
	/// + floatH.
	/// </summary>
	public float FloatC
	{
		get { return floatC; }
		set { floatC = value; }
	}
	
	public int ValueR { get; set; }
	public int ValueS { get; set; }
	
	public int ValueT { get; set; }
	
	public int ValueU { get; set; }
	
	public int ValueV { get; set; }
	
	public int ValueW { get; set; }
	
	public int ValueX { get; set; }
	
	public int ValueY { get; set; }
	/// <summary>
	/// Computes flagE from flagB or flagC. When flagF is set, it replaces flagE with !flagC and
	/// then feeds flagE back into flagB. Example: flagB false, flagC true and flagF true give flagE
	/// true, then false, and flagB stays false.
	/// </summary>
	public void Step1()
	{
		flagE = flagB || flagC;
		textA = textC;
		TextD = textC;
		textB = textC;
		textB = textC;
		FloatC = floatC / floatC;
		TextD = TextC + TextD;
		DoubleE = DoubleC * doubleD;
		FloatE = 5637f;
		FloatB = 5945f;
		FloatB = 7468f;
		if(flagF)
		{
			flagE = !flagC;
		}
		CountE = countD * ValueD;
		flagB = flagE || FlagB;
	}
	
	/// <summary>
	/// Copies TextD into textC and uses it as the format string for itself, because TextC reads
	/// textC. A copy holding unbalanced braces or an index above {0} throws FormatException.
	/// </summary>
	public void Step2()
	{
		flagF = flagD || flagE;
		doubleA = 2357d;
		DoubleE = 7704d;
		DoubleE = 5916d;
		textA = TextD;
		textC = TextD;
		TextD = string.Format(textC, TextC);
		flagE = flagE && flagB;
		DoubleB = doubleD / DoubleE;
		DoubleE = 1764d;
		DoubleB = 9652d;
		doubleD = 18d;
		flagD = flagA && flagC;
		FloatF = floatC + floatD;
		textB = textB;
		TextC = textB;
	}
	
	/// <summary>
	/// Each pass bumps CountB and adds the new value to ValueR. Starting from CountB 0 with ValueA
	/// 3, ValueR grows by 1+2+3 = 6 and CountB ends at 3. A ValueA of zero or below skips the loop.
	/// </summary>
	public void Step3()
	{
		ValueB = countG + ValueJ;
		TextC = textA + textC;
		if(flagD || flagD) {
			flagD = !flagD;
		}
		FloatE = floatH + FloatF;
		floatE = FloatF;
		FloatG = FloatF;
		flagD = flagE && flagA;
		if(FlagB)
		{
			flagC = !flagF;
		}
		// Reads floatC before the next line doubles it, so the product uses the undoubled value.
		FloatF = FloatB * FloatC;
		FloatC = floatC + floatC;
		for (int i = 0; i < ValueA; i++)
		{
			CountB++;
			ValueR += CountB;
		}
	}
	
	/// <summary>
	/// Sets flagC from FlagB and flagE after flagA may have toggled. floatD is derived last, from
	/// FloatG plus the 9566 just stored in floatE.
	/// </summary>
	public void Step4()
	{
		ValueB = ValueK * countD;
		flagF = flagE || flagB;
		ValueV = ValueA + ValueK;
		if(flagB) {
			flagA = !flagA;
		}
		flagC = FlagB || flagE;
		ValueL = ValueE * ValueN;
		FloatC = floatA;
		FloatF = floatA;
		floatC = FloatE + floatH;
		floatE = 9695f;
		floatA = 3843f;
		floatE = 9566f;
		floatD = FloatG + FloatE;
	}
	
	public void Step5()
	{
		if(FlagB || flagD) {
			flagD = !flagD;
		}
		DoubleC = DoubleE - doubleA;
		TextC = string.Format(textC, textC);
		textC = TextD + textB;
		floatE = FloatB;
		floatH = FloatB;
		DoubleB = doubleA;
		DoubleB = doubleA;
		// Flips flagB whenever it is set or flagE is set. A true flagB becomes false, and a false
		// flagB becomes true only when flagE holds.
		if(flagE || flagB) {
			flagB = !flagB;
		}
		// floatH was just set to FloatB, so this stores FloatB minus floatC into floatE.
		FloatE = floatH - FloatC;
		TextD = TextD;
		textA = TextD;
		ValueV = 12034;
		CountB = 68793;
		countF = 72434;
	}
	
	/// <summary>
	/// flagD ends equal to flagB, and flagF flips only when flagE and flagC both hold. TextD is
	/// formatted with textA as the format string.
	/// </summary>
	public void Step6()
	{
		doubleA = doubleA;
		DoubleC = doubleA;
		if(flagA) {
			flagA = !flagD;
		}
		TextD = textC;
		textC = textC;
		textB = string.Format(textB, TextC);
		flagD = flagB && flagB;
		TextD = string.Format(textA, TextC);
		if(flagE && flagC) {
			flagF = !flagF;
		}
		textB = textC;
		textC = textC;
		ValueP = 78278;
		CountB = 42710;
		ValueK = 18366;
		DoubleC = DoubleC;
		DoubleE = DoubleC;
	}
	
	public void Step7()
	{
		textB = string.Format(textC, textB);
		flagB = FlagB || flagA;
		FloatB = floatA - FloatC;
		floatC = floatD - floatD;
		textC = textA + textA;
		FlagB = flagF || flagF;
		FloatF = floatH * floatH;
		DoubleE = doubleD + doubleA;
		// Integer division truncates toward zero, so 7/2 gives 3 and -7/2 gives -3. A zero CountE
		// throws DivideByZeroException.
		ValueJ = ValueQ / CountE;
		if(flagD || flagC) {
			flagC = !flagC;
		}
	}
	
	/// <summary>
	/// Seeds countF with ValueR / CountC and then adds countG increasing ValueD values. Example:
	/// ValueD 10 with countG 2 adds 11+12 = 23, and ValueD ends at 12.
	/// </summary>
	public void Step8()
	{
		floatC = 1446f;
		floatE = 5047f;
		FloatF = 4984f;
		countF = ValueR / CountC;
		for (int i = 0; i < countG; i++)
		{
			ValueD += 1;
			countF += ValueD;
		}
		TextD = string.Format(TextC, textC);
		textB = textC;
		textC = textC;
		ValueF = ValueI + ValueS;
		doubleA = DoubleE;
		doubleA = DoubleE;
		// The two toggles of flagE can cancel. With flagB true and flagA and flagE false, the
		// first makes flagE true and the second makes it false again.
		if(FlagB && flagB) {
			flagE = !flagE;
		}
		if(flagA || flagE) {
			flagE = !flagE;
		}
		if(flagC) {
			flagD = !flagF;
		}
	}
	
	/// <summary>
	/// The text chain ends with TextC as three copies of textA, so "x" yields "xxx". ValueA, the
	/// loop bound of Step3, becomes ValueE times ValueG.
	/// </summary>
	public void Step9()
	{
		floatC = 1236f;
		floatH = 8754f;
		FloatE = 6103f;
		TextD = textA;
		textA = textA;
		TextD = textA;
		TextC = textA;
		TextD = textA + textB;
		FlagB = flagA && flagC;
		DoubleE = doubleA - doubleD;
		TextD = TextC + textA;
		TextC = TextD + TextC;
		ValueA = ValueE * ValueG;
		if(flagE && flagF)
		{
			flagE = !flagE;
		}
	}
	
	public void Step10()
	{
		TextC = textC;
		TextC = textC;
		TextC = string.Format(TextD, TextD);
		TextC = textB + TextC;
		textA = TextD;
		textC = TextD;
		ValueX = 26819;
		ValueS = 78376;
		ValueH = 19312;
		FloatC = FloatE - floatA;
		// Both this line and the ValueR line below read the same CountC, through LinkedCount and
		// directly.
		ValueE = ValueD - LinkedCount;
		// Subtracts the previous doubleD before doubleD and DoubleE are reset to constants.
		DoubleE -= doubleD;
		ValueR = ValueL + CountC;
		doubleD = 6429d;
		DoubleB = 3443d;
		DoubleE = 6825d;
	}
	
	/// <summary>
	/// Float division by zero gives infinity or NaN instead of throwing. countG, written here, is
	/// the loop bound of Step8.
	/// </summary>
	public void Step11()
	{
		FloatE = FloatF / FloatC;
		textA = string.Format(TextC, textC);
		floatD = FloatC / FloatC;
		CountC = ValueR + CountE;
		FloatF = FloatB + FloatE;
		countG = ValueR / CountE;
		textA = textB + textB;
		textA = string.Format(textB, TextC);
		doubleD = DoubleB + doubleA;
		// At this point floatE holds the FloatF / FloatC quotient stored through FloatE at the
		// start of the method.
		floatE = floatD / floatE;
	}
	
	public void Step12()
	{
		FloatF = floatA;
		floatE = floatA;
		if(flagA && FlagB) {
			flagB = !flagB;
		}
		flagE = flagC || flagD;
		DoubleC = DoubleC;
		DoubleE = DoubleC;
		// countD feeds the products and differences in Step1, Step4, Step27 and Step29.
		countD = ValueY * ValueV;
		ValueO = ValueM + ValueJ;
		FloatE = FloatC;
		floatD = FloatC;
		if(flagC) {
			flagC = !flagB;
		}
		TextC = TextC;
		textC = TextC;
		textB = textB;
		TextC = textB;
	}
	
	public void Step13()
	{
		flagD = flagD && flagF;
		FloatB = floatC + floatC;
		textA = TextC + textA;
		FloatB = floatE / FloatG;
		TextD = TextC + textC;
		// Uses floatE before the constant 884 replaces it.
		floatH = floatE + FloatG;
		FloatF = 7618f;
		floatE = 884f;
		FloatE = 7416f;
		floatD = 8404f;
		FloatB = 3129f;
		FloatG = 2227f;
		ValueV *= ValueA;
		CountE = ValueI * CountC;
	}
	
	/// <summary>
	/// flagA ends true only if it was true, flagE was true and flagF is false.
	/// </summary>
	public void Step14()
	{
		flagA = flagA && flagE;
		if(flagA && flagF)
		{
			flagA = !flagA;
		}
		textC = string.Format(textC, TextC);
		DoubleE = DoubleC * DoubleE;
		FloatC = floatE - floatA;
		// Each pass bumps ValueO and adds it to ValueS. With ValueO 0 and ValueL 3, ValueS grows
		// by 6.
		for (int i = 0; i < ValueL; i++)
		{
			ValueO += 1;
			ValueS += ValueO;
		}
		ValueT = CountB;
		ValueJ = CountB;
		ValueB = ValueP + ValueE;
		if(flagA || flagC) {
			flagC = !flagC;
		}
		floatA *= floatC;
	}
	
	/// <summary>
	/// When flagC is set, flagE always ends false and flagB always ends true. If flagB was true,
	/// flagA becomes false. If flagB was false, flagA becomes true. In both cases flagE is false,
	/// so FlagB = !flagE is true.
	/// </summary>
	public void Step15()
	{
		if(flagC) {
			flagA = !FlagB;
		}
		FloatG = FloatE + FloatF;
		ValueQ = ValueA;
		ValueN = ValueA;
		flagE = FlagB && flagA;
		if(flagC) {
			FlagB = !flagE;
		}
		TextC = textC;
		textA = textC;
		FlagB = FlagB && FlagB;
		TextD = string.Format(textA, textA);
		DoubleE = DoubleE;
		DoubleB = DoubleE;
		FloatE = floatD * floatC;
	}
	
	public void Step16()
	{
		doubleA += doubleD;
		FloatE = FloatC + FloatB;
		if(flagE && flagE) {
			flagB = !flagB;
		}
		DoubleE = DoubleB * doubleD;
		floatC = FloatB;
		FloatB = FloatB;
		ValueW = countF - ValueX;
		flagD = flagA && flagC;
		DoubleC = DoubleB + doubleA;
		// Writes CountC through its alias.
		LinkedCount = ValueV / ValueF;
		if(flagC || flagF) {
			flagF = !flagF;
		}
	}
	
	public void Step17()
	{
		textC = textB + textB;
		if(flagA) {
			flagF = !FlagB;
		}
		ValueJ = LinkedCount / ValueJ;
		flagC = flagC && flagF;
		DoubleE *= DoubleB;
		flagC = flagD && flagB;
		if(flagF) {
			flagE = !flagD;
		}
		// ValueB becomes the loop bound of Step30.
		ValueB = countF / ValueA;
		textA = string.Format(textB, textC);
		ValueR = CountC;
		ValueW = CountC;
	}
	
	public void Step18()
	{
		flagC = flagC || flagD;
		// Reads CountC before the next line overwrites it through LinkedCount.
		ValueV = CountC * ValueY;
		LinkedCount = ValueK / ValueI;
		countD = ValueM + ValueT;
		doubleA *= doubleD;
		DoubleB = DoubleC + DoubleE;
		if(flagD) {
			flagB = !flagD;
		}
		if(flagB && flagF) {
			flagF = !flagF;
		}
		FloatG = floatH * FloatF;
		textB = string.Format(TextC, textA);
	}
	
	/// <summary>
	/// With the constants set here, doubleA becomes 4613/6293, and DoubleB then grows to 6293+3521
	/// = 9814.
	/// </summary>
	public void Step19()
	{
		if(FlagB || flagA) {
			flagA = !flagA;
		}
		floatA = FloatE / FloatC;
		floatC = FloatC * floatD;
		DoubleB = 6293d;
		DoubleC = 2635d;
		DoubleC = 4613d;
		DoubleE = 2103d;
		doubleA = 5828d;
		doubleD = 3521d;
		textA = TextD + textB;
		floatD = 6585f;
		FloatB = 824f;
		FloatF = 9839f;
		doubleA = DoubleC / DoubleB;
		DoubleB += doubleD;
		textB = textB;
		textB = textB;
	}
	
	public void Step20()
	{
		floatE *= floatC;
		// Within this class, the divisor CountA is written only by Step25 and by the loop in
		// Step30.
		ValueI = ValueR / CountA;
		flagC = flagF && flagE;
		// Captures DoubleE before it is multiplied by DoubleC below.
		DoubleB = DoubleE;
		DoubleE = DoubleE;
		if(flagA) {
			flagC = !flagC;
		}
		FloatG = floatH;
		floatD = floatH;
		flagD = flagA || flagB;
		DoubleE = DoubleC * DoubleE;
		textB = TextC;
		TextC = TextC;
		TextD = textA + textA;
	}
	
	/// <summary>
	/// Example with floatH 10 and floatE 4: floatA is 6, FloatF is 24, FloatB is 20 and floatC is
	/// 0.4, before the constants replace floatE, floatC and floatD.
	/// </summary>
	public void Step21()
	{
		TextD = TextC + TextC;
		countF = ValueK / ValueX;
		floatA = floatH - floatE;
		FloatF = floatA * FloatE;
		FloatB = FloatF - FloatE;
		floatC = FloatE / floatH;
		floatE = 125f;
		floatC = 1022f;
		floatD = 8600f;
		if(flagE) {
			flagF = !flagA;
		}
		if(flagF && flagD) {
			flagC = !flagC;
		}
		doubleD = 7924d;
		DoubleB = 2585d;
		DoubleC = 3069d;
	}
	
	public void Step22()
	{
		floatD = FloatG / floatE;
		ValueL = 18604;
		ValueO = 1072;
		ValueQ = 87781;
		doubleA = 7031d;
		DoubleE = 9463d;
		doubleD = 6780d;
		// FloatE reads floatE, so this doubles floatE into floatC.
		FloatC = floatE + FloatE;
		TextC = textC + TextD;
		textB = string.Format(textA, textA);
		TextD = textB;
		TextD = textB;
		textC = TextC + TextD;
		floatE = floatA + floatD;
		FlagB = flagD || flagC;
	}
	
	public void Step23()
	{
		textA = string.Format(textA, TextD);
		if(flagB) {
			flagD = !flagF;
		}
		FloatG = FloatB - FloatB;
		DoubleB = doubleA / DoubleC;
		doubleD = DoubleB - doubleD;
		FloatG = FloatE;
		FloatG = FloatE;
		// Multiplies by the old CountE before it is reset to 37574.
		CountB *= CountE;
		CountE = 37574;
		ValueM = 38309;
		ValueV = 54963;
		TextC = string.Format(textC, TextD);
		if(flagC || flagD) {
			flagD = !flagD;
		}
	}
	
	public void Step24()
	{
		doubleA = DoubleE - DoubleE;
		TextC = string.Format(TextC, TextC);
		textC = string.Format(TextD, TextD);
		ValueV = ValueL / ValueA;
		ValueR = ValueC;
		ValueQ = ValueC;
		TextC = string.Format(textB, TextC);
		// countG is the loop bound of Step8 and is replaced again by Step11.
		countG = 95661;
		ValueY = 94217;
		ValueH = 19004;
		if(flagC) {
			flagD = !flagE;
		}
		ValueD = ValueF + ValueS;
		doubleD = DoubleE * DoubleE;
	}
	
	public void Step25()
	{
		TextD = TextC + textC;
		ValueU = ValueE;
		CountC = ValueE;
		TextD = TextC;
		TextC = TextC;
		flagE = flagE && flagC;
		doubleA += DoubleB;
		FlagB = flagB || flagE;
		ValueT = ValueV - ValueJ;
		doubleD /= doubleD;
		floatC = FloatG * floatD;
		ValueN = ValueH;
		// CountA is the divisor used in Step20.
		CountA = ValueH;
	}
	
	public void Step26()
	{
		doubleD = doubleA + DoubleC;
		textB = TextD;
		TextC = TextD;
		flagB = FlagB && flagA;
		if(flagE && flagC) {
			flagE = !flagE;
		}
		ValueQ = ValueT / CountE;
		doubleD = doubleA / doubleA;
		if(flagB && flagB) {
			flagE = !flagE;
		}
		if(flagF && FlagB) {
			flagE = !flagE;
		}
		DoubleE = DoubleC + DoubleE;
		DoubleE *= doubleD;
	}
	
	/// <summary>
	/// The final DoubleB comes only from constants: 533 × 7453 = 3,972,449.
	/// </summary>
	public void Step27()
	{
		DoubleC = DoubleB;
		DoubleE = DoubleB;
		floatH = 6859f;
		FloatE = 7585f;
		FloatB = 4893f;
		textC = textA;
		textC = textA;
		ValueP = countD - ValueF;
		FloatG = FloatE - floatE;
		DoubleB = DoubleC / DoubleE;
		flagD = flagB || FlagB;
		DoubleB = 7453d;
		DoubleC = 7880d;
		DoubleE = 533d;
		DoubleB = DoubleE * DoubleB;
		floatC = 9128f;
		FloatB = 160f;
		FloatE = 7333f;
	}
	
	public void Step28()
	{
		if(FlagB) {
			flagA = !flagB;
		}
		textB = textC + TextD;
		floatE = floatC / floatH;
		TextD = TextD;
		TextC = TextD;
		// ValueP comes from Step27 as countD minus ValueF.
		ValueV = ValueP / ValueW;
		ValueG = CountB;
		ValueG = CountB;
		doubleA = DoubleB - doubleD;
		TextD = string.Format(textA, TextD);
		ValueV = LinkedCount + ValueE;
		doubleA = 7611d;
		DoubleB = 2595d;
		DoubleC = 1523d;
	}
	
	public void Step29()
	{
		FloatB = FloatG - FloatC;
		flagE = flagC && flagA;
		LinkedCount = countD * ValueJ;
		floatA -= floatD;
		DoubleC /= DoubleB;
		flagF = flagA && flagC;
		FloatE = floatH - floatC;
		FloatG = 2356f;
		floatD = 513f;
		floatD = 4054f;
		// Set before the check below may clear flagA, so flagC uses the incoming flagA.
		flagC = flagA || FlagB;
		if(flagA && flagD) {
			flagA = !flagA;
		}
	}
	
	public void Step30()
	{
		ValueE = CountE - ValueQ;
		TextC = textA;
		TextC = textA;
		TextD = textA + TextC;
		DoubleB = doubleD + DoubleC;
		TextD = string.Format(textA, TextC);
		textB += textA;
		floatE = FloatB * floatE;
		// Each pass bumps ValueA and adds it to CountA. With ValueA 2 and ValueB 2, CountA grows
		// by 3+4 = 7 and ValueA ends at 4.
		for (int i = 0; i < ValueB; i++)
		{
			ValueA += 1;
			CountA += ValueA;
		}
		ValueM = ValueS + LinkedCount;
		doubleA += doubleA;
	}
}
