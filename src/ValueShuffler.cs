partial class ValueShuffler {

  	public double primaryValue;
 
  	public double secondaryValue; 

	/// <summary>
	/// Balance, Rate, Total and CalcRatio are plain wrappers over balanceValue, rateValue, calcTotalValue
	/// and calcRatioValue. Writing either name changes the same storage.
	/// </summary>
	public double Balance { get { return balanceValue; } set { balanceValue = value; } } 
 
  	public int CountA  { get; set; }  

	public int CountB  { get; set; } 

  	public int CountC  { get; set; } 
 
  	public int CountD  { get; set; } 

 	public int CountE  { get; set; } 

   	private float calcRatioValue; 

  	private bool flagA; 

   	private bool flagB; 
  
   	private double baseValue; 

 
  	private double calcOffsetValue;

  	private bool flagC;
  
	public double Rate { get { return rateValue; } set { rateValue = value; } } 

   	public int CountF  { get; set; } 

	public int CountG  { get; set; } 
 
  	private double rateValue; 

   	public int Total { get { return calcTotalValue; } set { calcTotalValue = value; } } 
  
	public int CountH { get; set; } 

	public int CountI  { get; set; } 

	public int CountJ  { get; set; } 
 
   	public int CountK  { get; set; } 

   	private bool flagD; 

    	public string label; 
 
  	/// <summary>
  	/// IsActive reads and writes activeFlag, which is the same storage IsEnabled uses. Setting or
  	/// toggling either name changes what both return.
  	/// </summary>
  	public bool IsActive { get { return activeFlag; } set { activeFlag = value; } } 
 
  	private bool flagE; 

  	public int CountL  { get; set; } 
 
   	private int unusedCount; 

	public bool linkedFlag; 

	private bool flagF; 
  
	private double sumValue; 

   	private double differenceValue; 
  
  	public float CalcRatio { get { return calcRatioValue; } set { calcRatioValue = value; } } 
 
    	public int CountM  { get; set; } 

  	public int CountN  { get; set; } 
  
 	public int CountO  { get; set; } 

  	public int CountP  { get; set; } 

 	public int CountQ  { get; set; } 

  	public int CountR  { get; set; } 

	private int spareCount; 

   	public int CountS  { get; set; } 

   	public int CountT  { get; set; } 
   
   	private float factorB; 
 
   	public int CountU  { get; set; } 

 	public float factorC; 

	private float factorD; 

  	public int CountV  { get; set; } 
 
   	private double accumulatedValue; 

	/// <summary>
	/// IsLinked is a plain wrapper over the public linkedFlag field. Steps that write linkedFlag
	/// directly and steps that set IsLinked change the same value.
	/// </summary>
	public bool IsLinked { get { return linkedFlag; } set { linkedFlag = value; } } 
  
   	public bool IsEnabled { get { return activeFlag; } set { activeFlag = value; } } 
    
   	public int CountW  { get; set; } 

   	private double calcProductValue; 

   	private double balanceValue; 

   	public int limit;  

  	private float factorA; 

  	/// <summary>
  	/// calcTotalValue is the storage behind Total. Step13 uses it as its loop count, so whatever
  	/// Step08, Step12, Step16 or Step27 leave here sets how many iterations that loop runs.
  	/// </summary>
  	public int calcTotalValue;
 
  	private float factorF; 
 
   	public float factorE;
  
		public void Step01 () {
   
    if (flagD) {
      flagC  = !flagF;
    }
    // This is integer division, so it truncates toward zero; CountM 7 and CountJ 2 give 3. A
    // CountJ of 0 throws DivideByZeroException.
    CountW = CountM / CountJ;
    factorC = 92f;
    factorC = 6464f;
    factorB = 5261f; 
    // flagE flips whenever flagC or flagE is set. Afterwards it is true only when flagC was true
    // and flagE was false.
    if (flagC || flagE) {
      flagE  = !flagE;
    }
    Total = CountD - CountQ; 
    CountP = CountN * CountD;
    secondaryValue = calcOffsetValue; 
    primaryValue = calcOffsetValue;
    Rate = accumulatedValue - accumulatedValue;
    label = label;
    label = label; 
    factorA = 2726f;
    factorE = 3319f;
    factorA = 2256f; 
   }

		public void Step02 () {
   
    // When activeFlag is true, linkedFlag always flips. When activeFlag is false, a true
    // linkedFlag becomes false and a false one stays false.
    if (activeFlag || linkedFlag) {
      linkedFlag = !linkedFlag; 
    }
    label = label;
    label = label; 
    Balance = calcOffsetValue - differenceValue;
    // Float division does not throw; a zero factorE yields Infinity or NaN.
    factorC = factorD / factorE; 
    CountL = CountF; 
    CountL = CountF;
    // The loop runs CountT times, or never if CountT is 0 or less. Each pass raises CountU by 1
    // and adds the new CountU to CountH. Starting from CountU 0 with CountT 3, CountU ends at 3
    // and CountH gains 6.
    for (int i = 0;i < CountT;i++) {
      CountU += 1; 
      CountH += CountU;
    }
    // CountL was just copied from CountF and does not change in the loop, so the pass count is the
    // starting CountF. With CountF 2, the loop adds 3 and 4 to CountP and leaves CountF at 4.
    for (int j = 0;j < CountL;j++) {
      CountF += 1;  
      CountP += CountF;
    } 
    CountM = CountN * CountD;
    sumValue = differenceValue + calcOffsetValue; 
    // string.Format uses label as the format and as argument {0}. A "{0}" in label is replaced by
    // the whole label, braces that do not form a valid item throw FormatException, and a null
    // label throws ArgumentNullException.
    label = string.Format(label,label);
   }

		public void Step03 () {
   
    // The product reads whatever calcProductValue and primaryValue hold from earlier steps, so its
    // value depends on call order.
    differenceValue = calcProductValue * primaryValue; 
    if (flagD && activeFlag) {
      flagA = !flagA; 
    } 
    // Concatenating label with itself doubles its length on each call. A null label becomes an
    // empty string.
    label += label;
    CountI = CountL - CountH; 
    Balance -= Rate;
    label = string.Format(label,label);
    CountM = CountL * CountF; 
    // IsActive and IsEnabled both read activeFlag. flagA and flagC therefore become true whenever
    // activeFlag is true, and otherwise keep their values.
    flagA = IsActive || flagA; 
    flagC = IsEnabled || flagC;
    factorD = calcRatioValue / factorA; 
   }

		public void Step04 () {
   
    CountK = CountT * Total;
    CountU = CountO; 
    CountE = CountO;
    flagF = flagC && linkedFlag;
    // When activeFlag is true it becomes !linkedFlag. Afterwards activeFlag is true only if it was
    // true and linkedFlag was false.
    if (IsActive) {
      IsActive  = !linkedFlag; 
    }
    calcOffsetValue = 1161d;
    baseValue = 1999d;
    primaryValue = 833d; 
    // Rate wraps rateValue, so the later assignment of baseValue to rateValue replaces this
    // result. rateValue and calcProductValue both end at 1999.
    Rate = sumValue - sumValue; 
    factorE = factorC - factorE;
    label = string.Format(label,label);
    rateValue = baseValue;
    calcProductValue = baseValue; 
    CountN = CountP;
    CountA = CountP; 
   }

		public void Step05 () {
   
    label += label; 
    // CalcRatio is calcRatioValue, so this subtracts the field from itself and leaves 0, or NaN for a
    // non-finite value.
    calcRatioValue -= CalcRatio;
    // All three assignments write rateValue, so it ends at 477. With primaryValue still 833 from
    // Step04, calcOffsetValue becomes 477 - 833 = -356.
    rateValue = 3592d; 
    Rate = 6134d;
    rateValue = 477d;
    CountM = Total; 
    CountD = Total; 
    accumulatedValue = secondaryValue * accumulatedValue;
    calcOffsetValue = rateValue - primaryValue;
    // primaryValue is overwritten by the last assignment of this method, so it leaves holding
    // Rate, which is 477.
    primaryValue = balanceValue * balanceValue;
    // IsEnabled and IsLinked wrap activeFlag and linkedFlag, so when flagD is set this makes
    // activeFlag the negation of linkedFlag.
    if (flagD) {
      IsEnabled  = !IsLinked; 
    }
    // Both operands read activeFlag, so flagE simply becomes a copy of it.
    flagE = IsEnabled || IsActive;
    secondaryValue = Rate; 
    primaryValue = Rate;
   }

		public void Step06 () {
   
    CountE = CountS + CountO;
    if (activeFlag) {
      linkedFlag  = !linkedFlag; 
    }
    secondaryValue = baseValue;
    Rate = baseValue; 
    // CountB reads CountQ before the next line replaces CountQ with CountK, so swapping these
    // lines would change CountB.
    CountB = CountE + CountQ;
    accumulatedValue = calcOffsetValue + accumulatedValue; 
    CountQ = CountK;
    CountG = CountK;
    // factorF is squared before this method sets it to 5683, so factorA depends on what the
    // previous steps left in factorF.
    factorA = factorF * factorF; 
    // This is integer division; limit 41498 with CountN 19623 gives 2. A CountN of 0 throws
    // DivideByZeroException.
    CountT = limit / CountN; 
    secondaryValue = calcProductValue * calcOffsetValue; 
    factorF = 5683f;
    factorB = 2166f;
    calcRatioValue = 7934f;
   }

		public void Step07 () {
   
    // factorE takes factorA before factorA is set to 3612. The CalcRatio sum therefore uses the
    // incoming factorA and factorF, not the constants assigned later in this method.
    factorE = factorA;
    factorA = factorA; 
    // activeFlag becomes IsLinked || flagF here. The linkedFlag assignment below reads this new
    // value through IsEnabled.
    IsEnabled = IsLinked || flagF; 
    secondaryValue = 2238d; 
    differenceValue = 9925d;
    sumValue = 1846d; 
    label += label;
    CalcRatio = factorE + factorF;
    label = string.Format(label,label);
    linkedFlag = IsEnabled && flagE; 
    label = string.Format(label,label);
    factorF = 8456f; 
    factorF = 6784f;
    factorA = 3612f; 
    // flagF ends true only when linkedFlag was true and flagF was false.
    if (linkedFlag || flagF) { 
      flagF  = !flagF; 
    }
   }

		public void Step08 () {
   
    // The loop runs CountG times and adds each rising CountS to CountU. CountS is then reset to
    // CountG, so its growth inside the loop only reaches CountU.
    for (int i = 0;i < CountG;i++) {
      CountS += 1; 
      CountU += CountS;
    } 
    CountS = CountG; 
    CountA = CountG; 
    IsEnabled = flagC || flagA;
    // factorF receives the old factorD, so factorD becomes factorB divided by its own previous
    // value. A zero gives Infinity or NaN.
    factorF = factorD; 
    CalcRatio = factorD;
    factorD = factorB / factorF;
    if (activeFlag) {
      activeFlag  = !flagB; 
    }
    CountI = 23499; 
    calcTotalValue = 38993;
    CountN = 19623;
    // CalcRatio and calcRatioValue are the same storage, so 91 is the value that remains.
    calcRatioValue = 7587f; 
    CalcRatio = 1832f; 
    CalcRatio = 91f; 
    label = label;
    label = label; 
    // Integer division again; a CountJ of 0 throws DivideByZeroException.
    CountB = CountW / CountJ;
   }

		public void Step09 () {
   
    if (IsActive) {
      flagC = !flagA;
    }
    primaryValue = calcOffsetValue;
    primaryValue = calcOffsetValue; 
    label += label;
    // The condition reduces to activeFlag, and IsEnabled flips that same flag. activeFlag is
    // therefore false after this block.
    if (activeFlag && IsActive) {
      IsEnabled = !IsEnabled;
    }
    factorF = calcRatioValue / factorA; 
    label += label;
    CountT *= CountI; 
    // A zero accumulatedValue makes differenceValue Infinity or NaN.
    differenceValue = baseValue / accumulatedValue;
    label = string.Format(label,label); 
    // A value minus itself leaves CountU at 0.
    CountU = CountL - CountL;
   }

		public void Step10 () {
   
    // When activeFlag is set, this toggles linkedFlag through IsLinked.
    if (IsEnabled) {
      IsLinked  = !linkedFlag; 
    }
    if (flagE || flagD) {
      flagD  = !flagD; 
    }
    factorB = calcRatioValue - factorF; 
    // activeFlag is set to flagE || flagC, may be flipped when flagB and flagC hold, and is then
    // flipped off by the IsActive || activeFlag check whenever it is true. It therefore always
    // ends false.
    IsActive = flagE || flagC;
    // Both writes go to rateValue. differenceValue ends as sumValue * 5860.
    rateValue = 243d; 
    Rate = 5860d; 
    differenceValue = 483d;
    if (flagB && flagC) {
      IsEnabled = !IsEnabled;
    }
    if (IsActive || activeFlag) {
      activeFlag = !activeFlag;
    }
    if (flagD) {
      flagD = !flagA;
    }
    label = string.Format(label,label);
    differenceValue = sumValue * rateValue;
   }

		public void Step11 () {
   
    sumValue = primaryValue * accumulatedValue;
    label = string.Format(label,label);
    calcProductValue = baseValue; 
    differenceValue = baseValue;
    // flagD becomes the negation of activeFlag only when linkedFlag is set.
    if (IsLinked) {
      flagD = !activeFlag; 
    } 
    label = label;
    label = label;  
    factorF = factorA * calcRatioValue; 
    label = string.Format(label,label); 
    label += label;
    // flagA ends true only when flagC was true and flagA was false.
    if (flagC || flagA) {
      flagA = !flagA;
    }
    if (flagF) {
      flagE  = !flagC;
    }
   }

		public void Step12 () {
   
    label = string.Format(label,label);
    differenceValue = primaryValue + calcOffsetValue;
    CalcRatio = 154f; 
    factorD = 1324f;
    factorE = 4641f; 
    factorF = factorC;
    CalcRatio = factorC;
    CountG = 69095; 
    CountK = 626;
    CountW = 65717; 
    factorF /= factorC; 
    factorF = 3010f; 
    factorA = 408f; 
    factorD = 2296f; 
    // calcRatioValue here holds the factorC copied in through CalcRatio above, so this subtracts
    // 4641 from that copy.
    factorC = calcRatioValue - factorE;
    calcTotalValue = 71671; 
    CountE = 63450;
    CountU = 3199;
    calcRatioValue = 2107f; 
    factorF = 156f;
    factorC = 2726f;
   }

		public void Step13 () {
   
    label += label;
    if (activeFlag || flagD) {
      flagD  = !flagD; 
    }
    // This divides balanceValue by rateValue. A zero Rate yields Infinity or NaN.
    Rate = balanceValue / Rate; 
    // CountS starts from calcTotalValue - CountT, and the loop then adds the rising CountS values to
    // CountK calcTotalValue times. With calcTotalValue at a set count such as 71671, CountK can exceed int
    // range and wrap.
    CountS = calcTotalValue - CountT;
    for (int i = 0;i < calcTotalValue;i++) {
      CountS += 1; 
      CountK += CountS;
    } 
    if (flagD && flagE) {
      IsActive  = !IsActive; 
    }
    // activeFlag becomes flagF && flagA.
    IsEnabled = flagF && flagA;
    label = string.Format(label,label);
    calcProductValue = differenceValue - calcOffsetValue;
    baseValue = balanceValue * calcOffsetValue; 
   }

		public void Step14 () {
   
    CountI = CountE + CountS;
    Rate = calcOffsetValue * secondaryValue;
    // A value divided by itself gives 1 for finite non-zero factorB and NaN otherwise. The later
    // CalcRatio assignment replaces it with factorA.
    CalcRatio = factorB / factorB; 
    if (flagD && activeFlag) {
      IsEnabled  = !IsEnabled; 
    }
    factorB = factorF + factorD;
    label = label;
    label = label;
    label += label; 
    if (activeFlag) {
      flagF = !linkedFlag;
    }
    CalcRatio = factorA;
    factorC = factorA; 
    // factorC was just set to factorA, so this divides factorA by factorF.
    factorA = factorC / factorF;
   }

		public void Step15 () {
   
    // Both operands are the same flag, so a true activeFlag becomes false. activeFlag is false
    // after this block.
    if (IsActive || IsActive) { 
      IsActive  = !IsActive;
    }
    accumulatedValue = differenceValue + Rate;
    label = label;
    label = label; 
    if (IsActive) {
      activeFlag  = !linkedFlag; 
    }
    if (flagD) {
      IsEnabled  = !flagC; 
    }
    limit = 41498;
    CountK = 55497; 
    CountE = 5387;
    // Float division; a zero factorD gives Infinity or NaN.
    factorE = factorC / factorD; 
    factorC += factorF;
    flagE = IsLinked || flagE;
    // A CountI of 0 throws DivideByZeroException.
    CountG = CountU / CountI;
   }

		public void Step16 () {
   
    label = label;
    label = label;
    factorD += calcRatioValue;
    CountB = CountP + CountS;
    // A zero primaryValue gives Infinity or NaN.
    calcProductValue = differenceValue / primaryValue; 
    calcTotalValue = 42597;
    CountD = 88990; 
    CountJ = 69489; 
    // All four writes hit balanceValue, which ends at 8908.
    balanceValue = 5374d;
    balanceValue = 5061d; 
    Balance = 6713d;
    factorA = factorE + factorD;
    // The condition is just flagB, so flagB always ends false.
    if (flagB || flagB) {
      flagB = !flagB;
    }
    label = string.Format(label,label); 
    Balance = 8908d; 
    secondaryValue = 4137d; 
    rateValue = 6604d; 
  }

		public void Step17 () {
   
    label = string.Format(label,label); 
    // For finite values this leaves sumValue at 0.
    sumValue = differenceValue - differenceValue; 
    CountD = 78061; 
    spareCount = 14213;
    CountF = 37256; 
    factorD = CalcRatio + factorD;
    // CountF is set to 37256 first, so each of the CountR passes adds 37257, 37258 and so on to
    // CountM.
    for (int i = 0;i < CountR;i++) {
      CountF += 1; 
      CountM += CountF;
    }
    // After Step16 or Step27, CountJ is in the tens of thousands, and CountW gains a rising CountI
    // each pass, so the sum can exceed int range.
    for (int j = 0;j < CountJ;j++) {
      CountI += 1; 
      CountW += CountI;
    }
    calcOffsetValue = 3560d; 
    differenceValue = 2386d; 
    Balance = 4973d;
    label = label;
    label = label; 
    if (IsLinked) {
      flagE  = !IsActive; 
    }
    if (IsActive && linkedFlag) {
      flagD = !flagD;
    }
   }

		public void Step18 () {
   
    label = string.Format(label,label);
    // A zero secondaryValue gives Infinity or NaN.
    secondaryValue = calcProductValue / secondaryValue; 
    CountN = 60987; 
    CountS = 7956; 
    spareCount = 86463; 
    // flagB becomes a copy of activeFlag.
    flagB = IsEnabled && IsEnabled; 
    label += label;
    if (flagA || linkedFlag) {
      linkedFlag  = !linkedFlag;
    }
    // factorD subtracts calcRatioValue from the factorA just computed, so it equals factorF - 2 *
    // calcRatioValue.
    factorA = factorF - calcRatioValue;
    factorD = factorA - calcRatioValue;
    factorF = factorB;
    CalcRatio = factorB; 
    flagA = IsLinked || flagF;
   }

		public void Step19 () {
   
    label = string.Format(label,label);
    Rate = primaryValue - primaryValue; 
    CountB = CountG - CountD;
    CountI = CountL;
    CountJ = CountL; 
    label = string.Format(label,label); 
    // A zero factorB gives Infinity or NaN.
    factorB = factorD / factorB;
    label = string.Format(label,label); 
    label += label;
    if (IsActive || linkedFlag) {
      linkedFlag = !linkedFlag;
    }
    CountL = CountT;
    CountR = CountT;
   }

		public void Step20 () {
   
    label = label;
    label = label;  
    primaryValue = 1904d; 
    rateValue = 2103d;
    accumulatedValue = 7582d; 
    CountP = CountJ + CountO;
    // A zero Rate makes this Infinity or NaN. The value is replaced a few lines later by
    // calcOffsetValue.
    accumulatedValue = baseValue / Rate;
    factorF = 4470f; 
    factorF = 1738f; 
    CalcRatio = 5994f;
    // factorD is 1738 times the incoming factorE.
    factorD = factorF * factorE; 
    accumulatedValue = calcOffsetValue;
    baseValue = calcOffsetValue;
    // CountO uses CountR before CountR is set to 28650 at the end of this method.
    CountO = CountR + CountT;
    CountW = CountF - CountO;
    CountE = 95405; 
    CountW = 54685;
    CountR = 28650;
   }

		public void Step21 () {
   
    CountL = CountM; 
    CountI = CountM; 
    CountN = CountN;
    CountE = CountN; 
    // A zero sumValue gives Infinity or NaN.
    calcProductValue = secondaryValue / sumValue;
    secondaryValue = secondaryValue;
    primaryValue = secondaryValue; 
    label = label;
    label = label; 
    secondaryValue = balanceValue;
    calcProductValue = balanceValue; 
    // calcProductValue was just set to balanceValue, so it ends as differenceValue - balanceValue.
    calcProductValue = differenceValue - calcProductValue;
    if (flagA || flagE) {
      flagE  = !flagE; 
    }
    // The following condition reduces to linkedFlag, so flagF flips only when flagB and flagC are
    // both true.
    linkedFlag = flagB && flagC;
    if (linkedFlag && IsLinked) {
      flagF = !flagF;
    }
   }

		public void Step22 () {
   
    limit = CountS * CountJ;
    CountN = CountW;
    CountE = CountW; 
    Balance = calcProductValue + baseValue;
    primaryValue = sumValue - accumulatedValue;
    // The last assignment of calcRatioValue is 9361 divided by factorA.
    calcRatioValue = factorF / CalcRatio; 
    factorB = 9361f; 
    calcRatioValue = 8681f;
    factorC = 1459f;
    CountV = CountH + CountU; 
    calcRatioValue = factorB / factorA; 
    label += label;
    calcProductValue = 9477d; 
    rateValue = 5120d; 
    calcOffsetValue = 4439d;
   }

		public void Step23 () {
   
    flagF = IsEnabled || flagC; 
    label = string.Format(label,label); 
    CountR = CountA; 
    CountV = CountA;
    // CountL is CountA times calcTotalValue, and CountM is their sum through Total.
    CountL = CountV * calcTotalValue;
    CountM = Total + CountV; 
    primaryValue = rateValue; 
    sumValue = rateValue; 
    label = string.Format(label,label);
    // linkedFlag becomes flagC || activeFlag.
    linkedFlag = flagC || IsActive;
    if (activeFlag || flagF) {
      flagF = !flagF;
    }
    label = string.Format(label,label); 
   }

		public void Step24 () {
   
    // factorD first accumulates factorC, and factorE is then divided by that new sum.
    factorD = factorC + factorD; 
    if (flagA) {
      flagF = !IsActive; 
    }
    factorE = factorB / factorD; 
    CountD = CountP - CountM; 
    CountB = 36255;
    CountG = 72297; 
    CountG = 2796;
    for (int i = 0;i < CountT;i++) {
      CountP += 1; 
      CountO += CountP;
    } 
    secondaryValue = 8630d;
    sumValue = 4558d; 
    Rate = 8719d; 
    label += label;
    if (flagF && flagF) {
      linkedFlag  = !linkedFlag;
    }
    // Both lines write rateValue from balanceValue, replacing the 8719 set above.
    rateValue = Balance;
    Rate = Balance; 
   }

		public void Step25 () {
   
    label = label;
    label = label;  
    CountL = CountO + limit;
    // Rate and Balance wrap rateValue and balanceValue, so this copies rateValue into
    // balanceValue.
    Balance = Rate;
    differenceValue = Rate;
    factorA = factorF + CalcRatio;
    // This gives 1 for finite non-zero factorD and NaN otherwise.
    factorF = factorD / factorD;
    IsActive = flagD || activeFlag; 
    CountU = 54624;
    CountI = 1420; 
    CountJ = 18885; 
    secondaryValue = 6904d; 
    sumValue = 7401d;
    accumulatedValue = 2744d;
    label += label;
    // sumValue ends as 6904 times rateValue.
    sumValue = secondaryValue * rateValue; 
   }

		public void Step26 () {
   
    if (flagC || flagA) {
      flagA = !flagA; 
    }
    if (IsActive || flagE) {
      flagE = !flagE;
    }
    label = label;
    label = label;  
    label += label;
    CountE = CountV + CountD;
    label = string.Format(label,label); 
    // A zero factorA gives Infinity or NaN.
    CalcRatio = factorD / factorA; 
    label = label;
    label = label;  
    label += label;
    factorD = factorC;
    factorD = factorC;
   }

		public void Step27 () {
   
    factorF = CalcRatio - factorD; 
    label = label;
    label = label;
    linkedFlag = flagF && activeFlag;
    CountS = 19581;
    CountW = 3281; 
    CountL = 52747; 
    if (activeFlag && flagA) {
      flagE  = !flagE;
    }
    label = label;
    label = label;  
    // This sets calcTotalValue, and with it the Step13 loop count, to 19581.
    calcTotalValue = CountS; 
    CountJ = CountS;
    if (flagE || flagB) {
      flagB  = !flagB; 
    }
    differenceValue = balanceValue * rateValue;
    CalcRatio = calcRatioValue; 
    factorA = calcRatioValue;
   }

		public void Step28 () {
   
    calcOffsetValue = calcProductValue;
    primaryValue = calcProductValue; 
    // balanceValue is multiplied in place by accumulatedValue through the Balance wrapper.
    balanceValue = accumulatedValue * Balance; 
    // linkedFlag flips when flagA or linkedFlag is set, so it ends true only if flagA was true and
    // linkedFlag was false.
    if (flagA || IsLinked) {
      IsLinked  = !IsLinked; 
    }
    linkedFlag = activeFlag || IsEnabled;
    sumValue = 1235d;
    calcProductValue = 4709d;
    Rate = 4552d;
    factorB = factorC;
    factorC = factorC;
    factorC = 1711f; 
    factorA = 8711f; 
    calcRatioValue = 9285f;
    label = label;
    label = label;  
    flagC = activeFlag && flagB;
    label += label;
   }

		public void Step29 () {
   
    label += label;
    CountF = CountJ - CountB;
    // activeFlag becomes flagF && linkedFlag.
    IsEnabled = flagF && linkedFlag;
    if (flagC && activeFlag) {
      flagF  = !flagF; 
    }
    if (flagF && flagA) {
      flagE  = !flagE;
    }
    primaryValue = Balance;
    balanceValue = Balance; 
    IsLinked = flagE && IsEnabled; 
    factorD = factorB + factorD;
    // The result is Infinity or NaN when calcOffsetValue is 0.
    primaryValue = balanceValue / calcOffsetValue; 
    calcProductValue = sumValue;
    calcOffsetValue = sumValue;
   }

		public void Step30 () {
   
    factorF = factorE - factorD;
    secondaryValue = rateValue - differenceValue; 
    factorD = factorD; 
    CalcRatio = factorD;
    // CalcRatio was just set to factorD, so this is 1 for finite non-zero values and NaN otherwise.
    factorC = factorD / CalcRatio; 
    factorD = factorF;
    factorD = factorF; 
    CountR = CountI - CountA;
    // Rate and rateValue share storage, so rateValue ends at 9532.
    Rate = 1228d; 
    Balance = 5890d; 
    rateValue = 9532d;
    // factorD was just set to factorF, so this is factorB + factorF.
    factorE = factorB + factorD;
    differenceValue = calcOffsetValue + secondaryValue;
    // When linkedFlag is set, activeFlag becomes the negation of flagB.
    if (linkedFlag) {
      activeFlag  = !flagB;
    }
   }
}
