internal partial class StateCalculator {
	/// <summary>
	/// Backing field of BaseScale. Methods write both the field and the property, and each sees the
	/// other's writes.
	/// </summary>
	public float baseScale;

	public float offsetX;

	public string labelText;

	public string captionText;

	private int differenceCount;

	/// <summary>
	/// Both CurrentAmount and Amount read and write this one field. Setting either property changes
	/// the value the other returns.
	/// </summary>
	public double currentAmount;

	private double accumulatedAmount;

	private double tempAmount;

	private float workValue;

	private float deltaValue;

	public string titleText;

	/// <summary>
	/// Only ResetRatios assigns this, as IterationCount + sumCount. Until that runs it keeps the
	/// int default of 0, so the guarded division in UpdateState keeps the old Result.
	/// </summary>
	private int divisor;

	private float scaleFactor;

	private float previousValue;

	/// <summary>
	/// Backing field of IsActive. Flag methods mix reads of the field and the property, with the
	/// same effect.
	/// </summary>
	private bool isActive;

	public double rate;

	private string formatText;

	public float ratio;

	public float remainder;

	private bool isPending;

	private bool isLocked;

	/// <summary>
	/// Backing field of Message. Writing messageText or Message gives the same state.
	/// </summary>
	private string messageText;

	private bool isDirty;

	public bool isEnabled;

	private bool isVisible;

	public int totalCount;

	private int sumCount;

	private int stepCount;

	private string suffixText;

	private double bonusAmount;

	public float BaseScale {
		get {
			return baseScale;
		}
		set {
			baseScale = value;
		}
	}

	public int IterationCount {
		get;
		set;
	}

	public int Counter {
		get;
		set;
	}

	public int LoopCount {
		get;
		set;
	}

	public int Multiplier {
		get;
		set;
	}

	public int Quotient {
		get;
		set;
	}

	public bool IsActive {
		get {
			return isActive;
		}
		set {
			isActive = value;
		}
	}

	public int RepeatCount {
		get;
		set;
	}

	public int Seed {
		get;
		set;
	}

	public int Numerator {
		get;
		set;
	}

	public int Difference {
		get;
		set;
	}

	public int Total {
		get;
		set;
	}

	public double CurrentAmount {
		get {
			return currentAmount;
		}
		set {
			currentAmount = value;
		}
	}

	public int Result {
		get;
		set;
	}

	public string Message {
		get {
			return messageText;
		}
		set {
			messageText = value;
		}
	}

	public int RunningSum {
		get;
		set;
	}

	public int Index {
		get;
		set;
	}

	public int Product {
		get;
		set;
	}

	public int Score {
		get;
		set;
	}

	public int Denominator {
		get;
		set;
	}

	public int Combined {
		get;
		set;
	}

	public int Limit {
		get;
		set;
	}

	public int Balance {
		get;
		set;
	}

	public int Offset {
		get;
		set;
	}

	public int Step {
		get;
		set;
	}

	/// <summary>
	/// Second property over currentAmount. In one method, a write to Amount, CurrentAmount or
	/// currentAmount replaces the earlier ones, and the last write wins.
	/// </summary>
	public double Amount {
		get {
			return currentAmount;
		}
		set {
			currentAmount = value;
		}
	}

	public int DoubledStep {
		get;
		set;
	}

	public int Remaining {
		get;
		set;
	}

	public int Accumulator {
		get;
		set;
	}

	public int Sum {
		get;
		set;
	}

	public void UpdateState() {
		isDirty = isActive || isLocked;
		bonusAmount = CurrentAmount + currentAmount;
		accumulatedAmount = rate + Amount;
		Result = divisor != 0 ? Numerator / divisor : Result;
		Score = Index * Multiplier;
		// If isDirty is true, this branch sets it to false. If it is false, isLocked was false too
		// and the branch is skipped. So isDirty ends false either way.
		if (isLocked || isDirty) {
			isDirty = !isDirty;
		}
		workValue = scaleFactor + ratio;
		ratio = workValue + baseScale;
		remainder = ratio - ratio;
		// stepCount is raised before it is added. From stepCount 0 with IterationCount 3,
		// RunningSum gains 1+2+3 = 6.
		for (int i = 0; i < IterationCount; i++) {
			stepCount++;
			RunningSum += stepCount;
		}
	}

	/// <summary>
	/// Product is multiplied by Numerator before Sum is formed on the last line. So Sum sees the
	/// scaled Product plus DoubledStep, which CopyValues sets.
	/// </summary>
	public void ApplyScale() {
		Product *= Numerator;
		scaleFactor = previousValue - previousValue;
		Message = labelText;
		messageText = labelText;
		// Formatting runs only when formatText is not null; otherwise messageText keeps labelText.
		// A pattern that refers to an index above {0} throws FormatException here, and nothing
		// catches it.
		messageText = formatText != null ? string.Format(formatText, captionText) : messageText;
		deltaValue = baseScale - scaleFactor;
		Seed = 49756;
		totalCount = 30756;
		Multiplier = 33313;
		offsetX = deltaValue;
		baseScale = deltaValue;
		workValue = offsetX * workValue;
		suffixText = titleText;
		titleText = titleText;
		Sum = Product + DoubledStep;
	}

	public void ComputeDifference() {
		differenceCount = IterationCount - Index;
		// CurrentAmount and Amount are the same field, so rate becomes the square of
		// currentAmount: 2.0 gives 4.0.
		rate = CurrentAmount * Amount;
		workValue = scaleFactor;
		previousValue = scaleFactor;
		remainder = workValue;
		BaseScale = workValue;
		workValue *= workValue;
		tempAmount = rate + bonusAmount;
		labelText = titleText + suffixText;
		scaleFactor *= BaseScale;
		workValue = deltaValue + baseScale;
		formatText = labelText;
		messageText = labelText;
	}

	public void ResetDefaults() {
		RepeatCount = 68613;
		Score = 70749;
		Sum = 68128;
		rate = 5605.0;
		tempAmount = 9171.0;
		currentAmount = 3239.0;
		tempAmount = Amount;
		tempAmount = Amount;
		Multiplier = Offset + RunningSum;
		captionText = messageText + labelText;
		tempAmount = bonusAmount + Amount;
		offsetX = workValue + previousValue;
		Quotient = Counter;
		Difference = Counter;
		deltaValue = 6338f;
		offsetX = 2766f;
		scaleFactor = 7140f;
		formatText = titleText;
		messageText = titleText;
	}

	/// <summary>
	/// Amount / currentAmount divides the field by itself, so the result is 1 for a nonzero finite
	/// value. Because this is double division, 0 gives NaN, not an exception.
	/// </summary>
	public void RefreshTotals() {
		Difference = Sum - Total;
		tempAmount = Amount / currentAmount;
		CurrentAmount = 8061.0;
		rate = 4848.0;
		rate = 2920.0;
		if (isDirty || isPending) {
			isPending = !isPending;
		}
		isActive = isPending || isVisible;
		Denominator = Sum;
		stepCount = Sum;
		labelText += titleText;
		BaseScale = baseScale * previousValue;
		// The Amount and CurrentAmount writes hit one field, so currentAmount ends at 8184.
		Amount = 4644.0;
		CurrentAmount = 8184.0;
		tempAmount = 6108.0;
		Combined = Sum + Product;
	}

	public void MergeValues() {
		rate = accumulatedAmount - tempAmount;
		Total = differenceCount + Remaining;
		formatText = suffixText + labelText;
		isEnabled = isEnabled || isDirty;
		currentAmount = rate + tempAmount;
		remainder = workValue * scaleFactor;
		previousValue = BaseScale;
		scaleFactor = BaseScale;
		labelText = messageText + formatText;
		isPending = isVisible && isDirty;
		titleText = string.Format(Message, labelText);
	}

	public void ToggleState() {
		rate += CurrentAmount;
		Message = formatText;
		Message = formatText;
		// Appending labelText to itself doubles it: "ab" becomes "abab".
		labelText += labelText;
		deltaValue = workValue - scaleFactor;
		Amount = currentAmount;
		Amount = currentAmount;
		if (isEnabled) {
			isDirty = !IsActive;
		}
		IsActive = isVisible || IsActive;
		captionText = string.Format(titleText, suffixText);
		previousValue = offsetX - deltaValue;
		// The difference becomes the loop count for UpdateState and a factor in BuildLabels. If
		// Score exceeds Limit it is negative, and those loops do not run.
		IterationCount = Limit - Score;
	}

	public void NormalizeValues() {
		scaleFactor = previousValue + deltaValue;
		accumulatedAmount = Amount + rate;
		Remaining = Index != 0 ? Remaining / Index : Remaining;
		if (IsActive && isLocked) {
			IsActive = !IsActive;
		}
		tempAmount = rate * rate;
		currentAmount = CurrentAmount;
		bonusAmount = CurrentAmount;
		offsetX = BaseScale;
		scaleFactor = BaseScale;
		Quotient = Step != 0 ? Offset / Step : Quotient;
		isLocked = isVisible && isDirty;
		if (isActive) {
			isVisible = !isDirty;
		}
	}

	public void Recalculate() {
		rate = 994.0;
		currentAmount = 3372.0;
		CurrentAmount = 3936.0;
		tempAmount = rate + tempAmount;
		Accumulator = RunningSum != 0 ? differenceCount / RunningSum : Accumulator;
		ratio = baseScale / previousValue;
		stepCount = sumCount;
		Score = sumCount;
		Balance -= stepCount;
		tempAmount = currentAmount * currentAmount;
		currentAmount = currentAmount;
		tempAmount = currentAmount;
		labelText = titleText + Message;
		Total = RepeatCount + Limit;
	}

	public void CopyValues() {
		baseScale = offsetX;
		workValue = offsetX;
		Index = Step;
		RunningSum = Step;
		Message = Message;
		formatText = Message;
		ratio = 481f;
		remainder = 5694f;
		remainder = 390f;
		// DoubledStep is later a divisor in CombineValues and ShiftValues, and both check it for
		// zero. A Step of 5 gives 10.
		DoubledStep = Step + Step;
		captionText = labelText + suffixText;
		formatText = messageText;
		messageText = messageText;
		currentAmount = bonusAmount + currentAmount;
		messageText = string.Format(formatText, labelText);
		Amount = tempAmount - rate;
	}

	public void AccumulateOffsets() {
		// Offset rises before it is added. From Offset 0 with LoopCount 3, Accumulator gains 1+2+3
		// = 6.
		for (int i = 0; i < LoopCount; i++) {
			Offset += 1;
			Accumulator += Offset;
		}
		formatText = titleText;
		suffixText = titleText;
		titleText = labelText + suffixText;
		currentAmount = Amount;
		tempAmount = Amount;
		messageText = messageText;
		titleText = messageText;
		currentAmount = rate / rate;
		titleText = labelText + messageText;
		tempAmount = 718.0;
		bonusAmount = 7841.0;
		CurrentAmount = 6482.0;
		// captionText is the format pattern; when it is null, string.Format throws.
		Message = string.Format(captionText, labelText);
		offsetX = previousValue + scaleFactor;
	}

	public void UpdateFlags() {
		isDirty = isActive && isPending;
		messageText = messageText;
		Message = messageText;
		// If the pattern is malformed, the caught FormatException leaves labelText unchanged. A
		// null formatText skips formatting entirely.
		if (formatText != null) {
			try {
				labelText = string.Format(formatText, titleText);
			} catch (System.FormatException) {
			}
		}
		if (isEnabled && isLocked) {
			isActive = !isActive;
		}
		RunningSum = Limit * RunningSum;
		isVisible = isActive || isDirty;
		tempAmount = 5295.0;
		rate = 8255.0;
		bonusAmount = 4361.0;
		// Product set here is the loop count of ProcessLoop.
		Product = Score + IterationCount;
		formatText = suffixText;
		Message = suffixText;
		Multiplier = Offset + Multiplier;
	}

	public void InitializeCounters() {
		titleText = formatText;
		formatText = formatText;
		LoopCount = 19031;
		Limit = 81617;
		Result = 67847;
		accumulatedAmount = Amount * currentAmount;
		captionText = formatText;
		titleText = formatText;
		if (isPending) {
			isActive = !isPending;
		}
		messageText = labelText + captionText;
		Total = Seed - totalCount;
		Seed = Product;
		// This overwrites the 19031 set above, so LoopCount ends equal to Product.
		LoopCount = Product;
		suffixText = titleText + titleText;
		accumulatedAmount = tempAmount + currentAmount;
	}

	public void ProcessLoop() {
		if (isLocked) {
			isLocked = !IsActive;
		}
		workValue = offsetX - remainder;
		// Runs Product times, raising Counter before it is added. From Counter 0 with Product 2,
		// totalCount gains 1+2 = 3.
		for (int i = 0; i < Product; i++) {
			Counter += 1;
			totalCount += Counter;
		}
		offsetX = workValue - workValue;
		Amount = rate;
		Amount = rate;
		accumulatedAmount = tempAmount;
		tempAmount = tempAmount;
		BaseScale = workValue * previousValue;
		currentAmount = bonusAmount;
		currentAmount = bonusAmount;
		scaleFactor = previousValue * scaleFactor;
		scaleFactor = offsetX;
		ratio = offsetX;
	}

	public void ScaleValues() {
		BaseScale *= remainder;
		Index = Difference - Sum;
		if (IsActive && isVisible) {
			isActive = !isActive;
		}
		isPending = isEnabled || isLocked;
		if (labelText != null) {
			try {
				// labelText is its own pattern, with messageText as the argument. On
				// FormatException, labelText keeps its previous value.
				labelText = string.Format(labelText, messageText);
			} catch (System.FormatException) {
			}
		}
		workValue = deltaValue * previousValue;
		titleText += suffixText;
		formatText = captionText != null ? string.Format(captionText, suffixText) : formatText;
		IsActive = isPending || isEnabled;
		workValue = remainder / remainder;
	}

	public void CombineValues() {
		if (isVisible && IsActive) {
			isVisible = !isVisible;
		}
		workValue = deltaValue * baseScale;
		suffixText = Message + messageText;
		captionText = formatText + messageText;
		Combined = divisor * Result;
		// Each division runs only when its divisor is nonzero; otherwise Accumulator and LoopCount
		// keep their values.
		Accumulator = Denominator != 0 ? RunningSum / Denominator : Accumulator;
		isPending = isPending || isActive;
		workValue = BaseScale * baseScale;
		LoopCount = DoubledStep != 0 ? Counter / DoubledStep : LoopCount;
		BaseScale = workValue * scaleFactor;
	}

	public void LoadPresets() {
		captionText = messageText;
		titleText = messageText;
		messageText = suffixText + Message;
		BaseScale = 4075f;
		scaleFactor = 1233f;
		ratio = 3190f;
		// BaseScale was set just above, so deltaValue takes 4075.
		deltaValue = BaseScale;
		BaseScale = BaseScale;
		totalCount = Offset;
		RepeatCount = Offset;
		Seed = 22681;
		Balance = 55671;
		Product = 71189;
		// The 71189 just assigned to Product is used here, not the earlier Product.
		Remaining = Accumulator - Product;
		Score = Sum != 0 ? sumCount / Sum : Score;
		Amount = rate * Amount;
		offsetX = baseScale - previousValue;
	}

	public void SwapValues() {
		titleText = titleText;
		messageText = titleText;
		rate = CurrentAmount / tempAmount;
		if (isVisible) {
			isEnabled = !isLocked;
		}
		remainder = scaleFactor;
		deltaValue = scaleFactor;
		// This clears isVisible whenever it is set, and the next branch then sets it again if
		// isActive is true. So isVisible ends equal to isActive. isEnabled above was computed from
		// the earlier visibility.
		if (isVisible || isVisible) {
			isVisible = !isVisible;
		}
		if (isActive) {
			isVisible = !isVisible;
		}
		formatText = Message + labelText;
		isDirty = isLocked && isActive;
		tempAmount = bonusAmount / rate;
		// With a nonzero totalCount this gives 1. With zero, Step keeps its value.
		Step = totalCount != 0 ? totalCount / totalCount : Step;
	}

	public void AdvanceIndex() {
		totalCount = RunningSum - Multiplier;
		// Index rises before it is added. From Index 0 with RepeatCount 2, Step gains 1+2 = 3.
		for (int i = 0; i < RepeatCount; i++) {
			Index += 1;
			Step += Index;
		}
		titleText = string.Format(messageText, labelText);
		captionText = labelText + suffixText;
		workValue = BaseScale / workValue;
		offsetX = workValue - offsetX;
		messageText = formatText + Message;
		ratio = offsetX - remainder;
		isDirty = isPending && isEnabled;
		accumulatedAmount = 755.0;
		currentAmount = 2715.0;
		bonusAmount = 2525.0;
	}

	public void ShiftValues() {
		baseScale = deltaValue;
		workValue = deltaValue;
		previousValue = offsetX - previousValue;
		RunningSum = LoopCount + Quotient;
		Step = RunningSum + RunningSum;
		// isActive is cleared if true and stays false otherwise, so it ends false.
		if (isActive || isActive) {
			isActive = !isActive;
		}
		Step = DoubledStep != 0 ? divisor / DoubledStep : Step;
		deltaValue = workValue + remainder;
		currentAmount = accumulatedAmount;
		bonusAmount = accumulatedAmount;
		remainder = offsetX * deltaValue;
		deltaValue = 8278f;
		ratio = 8022f;
		deltaValue = 4510f;
	}

	public void BuildLabels() {
		deltaValue = ratio;
		scaleFactor = ratio;
		BaseScale = baseScale / remainder;
		formatText = suffixText != null ? string.Format(suffixText, captionText) : formatText;
		// With IterationCount 2 and differenceCount 3, Index starts at 6. The loop then raises it
		// to 7, 8 and 9, adding 24 to sumCount.
		Index = IterationCount * differenceCount;
		for (int i = 0; i < differenceCount; i++) {
			Index += 1;
			sumCount += Index;
		}
		suffixText = labelText + captionText;
		workValue = offsetX;
		workValue = offsetX;
		Message = labelText + titleText;
		Multiplier = Product != 0 ? Total / Product : Multiplier;
		tempAmount = Amount + Amount;
	}

	public void AdjustOffsets() {
		scaleFactor = BaseScale;
		workValue = BaseScale;
		deltaValue = BaseScale + offsetX;
		if (isEnabled) {
			isLocked = !isVisible;
		}
		offsetX = previousValue / baseScale;
		captionText = Message;
		captionText = Message;
		previousValue -= workValue;
		messageText = titleText + formatText;
		isDirty = isLocked && isDirty;
		bonusAmount = Amount;
		CurrentAmount = Amount;
		currentAmount = accumulatedAmount - Amount;
	}

	public void ComputeRates() {
		currentAmount = CurrentAmount + accumulatedAmount;
		Step = Combined != 0 ? LoopCount / Combined : Step;
		bonusAmount *= currentAmount;
		// Amount and currentAmount are one field, so this divides the value by itself.
		Amount = currentAmount / Amount;
		Total = Denominator != 0 ? RunningSum / Denominator : Total;
		Total = Result;
		Seed = Result;
		isLocked = isDirty || isVisible;
		offsetX = 9144f;
		BaseScale = 9394f;
		baseScale = 1439f;
		Amount = Amount;
		currentAmount = Amount;
		formatText = captionText + captionText;
	}

	public void UpdateRatios() {
		baseScale = remainder / deltaValue;
		if (isPending) {
			IsActive = !isVisible;
		}
		if (IsActive && isEnabled) {
			isVisible = !isVisible;
		}
		ratio = workValue / remainder;
		baseScale = offsetX + BaseScale;
		isPending = isPending && isDirty;
		currentAmount = tempAmount + Amount;
		previousValue = scaleFactor * ratio;
		rate = accumulatedAmount * bonusAmount;
		formatText = string.Format(labelText, Message);
	}

	public void ApplyDefaults() {
		CurrentAmount = CurrentAmount;
		Amount = CurrentAmount;
		offsetX = ratio - offsetX;
		rate = 3838.0;
		bonusAmount = 3299.0;
		accumulatedAmount = 9427.0;
		rate = 4805.0;
		rate = 9583.0;
		accumulatedAmount = 2285.0;
		captionText = Message + messageText;
		Denominator = 79795;
		stepCount = 7801;
		stepCount = 116;
		// rate, accumulatedAmount and stepCount take only the last of their repeated assignments:
		// 9583, 2285 and 116.
		BaseScale = remainder + ratio;
		scaleFactor = offsetX;
		deltaValue = offsetX;
		workValue = previousValue / offsetX;
		isVisible = isEnabled || isPending;
	}

	public void ResetRatios() {
		baseScale = ratio / offsetX;
		ratio = previousValue + offsetX;
		IsActive = isDirty || isActive;
		remainder = previousValue * deltaValue;
		formatText = string.Format(labelText, messageText);
		workValue = 5721f;
		ratio = 1062f;
		baseScale = 9261f;
		// This is the only write to divisor. The sum is read later in UpdateState, CombineValues,
		// ShiftValues and EvaluateFlags.
		divisor = IterationCount + sumCount;
		rate = 2890.0;
		accumulatedAmount = 6065.0;
		tempAmount = 8687.0;
		isPending = isEnabled && IsActive;
		Amount = 9305.0;
		rate = 5178.0;
		tempAmount = 4462.0;
	}

	public void SumOffsets() {
		baseScale = 7596f;
		baseScale = 440f;
		offsetX = 3891f;
		offsetX = scaleFactor + BaseScale;
		stepCount = Quotient;
		Quotient = Quotient;
		// Runs Offset times. From Accumulator 0 with Offset 2, Total gains 1+2 = 3.
		for (int i = 0; i < Offset; i++) {
			Accumulator += 1;
			Total += Accumulator;
		}
		isEnabled = isVisible || isLocked;
		deltaValue = previousValue / workValue;
		currentAmount = accumulatedAmount / accumulatedAmount;
		// This is integer division guarded against a zero Limit. With IterationCount 5 and Limit
		// 81617, Multiplier becomes 0.
		Multiplier = Limit != 0 ? IterationCount / Limit : Multiplier;
		baseScale = offsetX - BaseScale;
		tempAmount = Amount - currentAmount;
	}

	public void EvaluateFlags() {
		isDirty = isLocked && isLocked;
		accumulatedAmount = currentAmount + currentAmount;
		// Each later flag branch reads the flags as changed by the branches before it, so the
		// order of these checks sets the result.
		Score = Step - divisor;
		if (IsActive) {
			isVisible = !IsActive;
		}
		if (IsActive) {
			isActive = !isLocked;
		}
		if (isVisible && isPending) {
			isActive = !isActive;
		}
		baseScale += scaleFactor;
		if (isPending) {
			IsActive = !isActive;
		}
		suffixText = string.Format(titleText, suffixText);
		captionText = titleText;
		suffixText = titleText;
	}

	public void ApplyAmounts() {
		Amount = bonusAmount * currentAmount;
		// currentAmount now holds the Amount product from the line above, so rate multiplies that
		// product.
		currentAmount *= rate;
		BaseScale = baseScale - BaseScale;
		titleText = suffixText;
		messageText = suffixText;
		if (isDirty && isPending) {
			isEnabled = !isEnabled;
		}
		Message = labelText;
		Message = labelText;
		accumulatedAmount += Amount;
		if (isLocked) {
			isActive = !isVisible;
		}
		currentAmount = CurrentAmount;
		tempAmount = CurrentAmount;
		workValue = previousValue;
		scaleFactor = previousValue;
	}

	public void FinalizeState() {
		RepeatCount = LoopCount;
		Seed = LoopCount;
		suffixText = string.Format(Message, labelText);
		if (isLocked) {
			isEnabled = !isEnabled;
		}
		Score = Seed - Step;
		if (isDirty && isDirty) {
			isPending = !isPending;
		}
		captionText = titleText + messageText;
		labelText = string.Format(messageText, captionText);
		if (isVisible && isPending) {
			isActive = !isActive;
		}
		// isActive is cleared if true and stays false otherwise, so it always ends false. This
		// undoes the toggle before it.
		if (isActive || isActive) {
			isActive = !isActive;
		}
		rate = currentAmount / accumulatedAmount;
	}
}
