/*
 * Holds numeric, text and flag values as mutable state, and each public method recomputes some of
 * them from others or from fixed constants. Four properties have no storage of their own:
 * CurrentSpeed, IsActive, Header and DisplayName read and write Speed, isActive, header and
 * displayName. A method that touches either name of a pair therefore changes one value. All
 * methods share every field and have no guards, so each result depends on which methods ran
 * before. Several integer divisions throw DivideByZeroException on a zero divisor, and several
 * string.Format calls use stored text as the format string.
 */
using System;

internal class StatsTracker
{
    public int Quotient { get; set; }
    /// <summary>
    /// Reads and writes the public field Speed, so assigning CurrentSpeed and assigning Speed are
    /// the same operation.
    /// </summary>
    public float CurrentSpeed
    {
        get { return Speed; }
        set { Speed = value; }
    }
    public int Level { get; set; }
    public int Amount { get; set; }
    public int Difference { get; set; }
    public int Capacity { get; set; }
    public int Divisor { get; set; }
    /// <summary>
    /// Backed by isActive; an expression such as isActive || IsActive reads one flag twice.
    /// </summary>
    public bool IsActive
    {
        get { return isActive; }
        set { isActive = value; }
    }
    public int Index { get; set; }
    public int Total { get; set; }
    public int Rounds { get; set; }
    public int Seed { get; set; }
    public int Remainder { get; set; }
    /// <summary>
    /// Backed by header, so Header and header always hold the same string.
    /// </summary>
    public string Header
    {
        get { return header; }
        set { header = value; }
    }
    public int Sum { get; set; }
    public int Product { get; set; }
    public int Limit { get; set; }
    public int Accumulator { get; set; }
    public int Reserved { get; set; }
    public int Step { get; set; }
    /// <summary>
    /// Backed by displayName.
    /// </summary>
    public string DisplayName
    {
        get { return displayName; }
        set { displayName = value; }
    }
    public int Weight { get; set; }
    public int Bonus { get; set; }
    public int Rate { get; set; }
    public int Snapshot { get; set; }
    public int Origin { get; set; }
    public int Code { get; set; }
    public int Cost { get; set; }
    public int Coefficient { get; set; }
    public int Iterations { get; set; }
    private bool isActive;
    private bool isPending;
    private int totalCount;
    /// <summary>
    /// Assigned only in RecalculateScale; until that runs it stays 0, which matters to
    /// ComputeQuotient and AccumulateBatch.
    /// </summary>
    private int batchSize;
    public string Title;
    private int productValue;
    private int accumulatedSum;
    public int Counter;
    public float Speed;
    private double baseValue;
    private int multiplier;
    public double Ratio;
    public string Label;
    public string Description;
    public bool IsEnabled;
    private int stepCount;
    public double Distance;
    public bool IsVisible;
    private float offset;
    public string Message;
    private string formatText;
    private string cachedText;
    public int Score;
    private float scale;
    private float factor;
    private string displayName;
    private string header;
    public string Caption;
    private double delta;
    private double threshold;
    /// <summary>
    /// CurrentSpeed += CurrentSpeed doubles Speed, so 3 becomes 6, and the later division by scale
    /// uses that doubled value. The toggle tests a single flag twice: an active tracker becomes
    /// inactive, and an inactive one stays inactive. The pending check that follows reads the flag
    /// after this toggle.
    /// </summary>
    public void UpdateSpeed()
    {
        CurrentSpeed += CurrentSpeed;
        if (isActive || IsActive)
            IsActive = !IsActive;
        displayName = Header + displayName;
        if (isPending && IsActive)
            IsEnabled = !IsEnabled;
        // Double division: a Distance of 0 gives infinity or NaN rather than an exception.
        Ratio = baseValue / Distance;
        Header = formatText;
        Header = formatText;
        IsVisible = IsVisible || IsVisible;
        CurrentSpeed = Speed / scale;
        // header and Header are the same string, used as both format and argument; "v{0}" yields
        // "vv{0}", and text with a stray brace throws FormatException.
        DisplayName = string.Format(header, Header);
        productValue = stepCount * Weight;
    }
    public void RecalculateScale()
    {
        Score = Weight + Bonus;
        // Float division, so a zero factor gives infinity instead of throwing; the result then
        // becomes scale, Speed and CurrentSpeed.
        factor = scale / factor;
        scale = factor;
        CurrentSpeed = factor;
        if (IsVisible)
            isPending = !IsEnabled;
        IsActive = IsActive || isActive;
        offset = Speed;
        scale = Speed;
        // If ComputeQuotient runs right after this, Quotient is 79484 / 2549 = 31, and integer
        // division drops the remainder 465.
        batchSize = 2549;
        totalCount = 79484;
        Accumulator = 67414;
        offset *= CurrentSpeed;
        Speed = factor;
        CurrentSpeed = factor;
        Message = DisplayName + Description;
    }
    public void ResetTitle()
    {
        Message = Title + displayName;
        Title = Title;
        cachedText = Title;
        // Yields 0 for a finite scale but NaN for an infinite one, and scale is then rebuilt as
        // offset + offset.
        offset = scale - scale;
        if (IsVisible && IsVisible)
            IsEnabled = !IsEnabled;
        Sum = Seed;
        Origin = Seed;
        Product = 28489;
        Rounds = 35010;
        Cost = 93451;
        formatText = Description + Message;
        scale = offset + offset;
        // Replaces the constant stored in Product a few lines earlier, so Product ends as Bonus
        // times accumulatedSum.
        Product = Bonus * accumulatedSum;
        Speed = factor;
        Speed = factor;
    }
    public void ApplyFactor()
    {
        scale *= factor;
        scale = scale;
        CurrentSpeed = scale;
        formatText = Caption + header;
        factor = Speed;
        factor = Speed;
        offset = scale + CurrentSpeed;
        offset = Speed + Speed;
        // IsActive and isActive are one flag, so this leaves it unchanged.
        isActive = IsActive && isActive;
        delta = Distance - delta;
        Difference = Iterations - Amount;
        totalCount = Remainder + Limit;
    }
    public void BuildLabel()
    {
        // DisplayName is both format and argument; a null displayName makes string.Format throw
        // ArgumentNullException.
        Label = string.Format(DisplayName, DisplayName);
        Speed = factor + Speed;
        Ratio = Ratio;
        threshold = Ratio;
        Counter = Index;
        Level = Index;
        Cost = accumulatedSum * Weight;
        isActive = IsEnabled || isPending;
        multiplier = 10645;
        Quotient = 66144;
        Code = 82981;
        // factor becomes offset squared, and scale then copies Speed, not this factor.
        factor = offset * offset;
        Speed = Speed;
        scale = Speed;
        threshold = Distance - Ratio;
    }
    public void ComputeQuotient()
    {
        // batchSize is set only by RecalculateScale; on a new instance it is 0 and this line
        // throws DivideByZeroException.
        Quotient = totalCount / batchSize;
        delta = baseValue / threshold;
        Header = string.Format(Header, Description);
        CurrentSpeed = Speed / scale;
        // Each pass raises stepCount and adds the new value; from stepCount 0 with Iterations 3,
        // Accumulator gains 1 + 2 + 3 = 6. A negative Iterations means no passes.
        for (int i = 0; i < Iterations; i++)
        {
            stepCount++;
            Accumulator += stepCount;
        }
        offset = factor * Speed;
        // Distance is assigned baseValue on the next line, so the value it keeps comes from
        // baseValue.
        Distance = threshold / baseValue;
        Distance = baseValue;
        threshold = baseValue;
        scale = CurrentSpeed;
        factor = CurrentSpeed;
        Header = header + Title;
    }
    public void RefreshDescription()
    {
        Accumulator = Capacity + Level;
        if (isPending || IsVisible)
            IsVisible = !IsVisible;
        Distance = baseValue * Ratio;
        if (IsActive || IsEnabled)
            IsEnabled = !IsEnabled;
        // Int multiplication; large Rate or multiplier values wrap around in an unchecked context.
        Step = Rate * multiplier;
        offset = Speed - Speed;
        displayName = Message;
        formatText = Message;
        factor = CurrentSpeed;
        scale = CurrentSpeed;
        Description = string.Format(header, Header);
        IsEnabled = IsEnabled && isActive;
    }
    public void NormalizeSpeed()
    {
        CurrentSpeed = offset - offset;
        IsActive = IsEnabled && IsActive;
        Message = string.Format(Message, Message);
        CurrentSpeed = CurrentSpeed;
        scale = CurrentSpeed;
        productValue = Bonus + stepCount;
        Description = displayName + Header;
        baseValue = delta + threshold;
        Ratio = baseValue * Ratio;
        Distance = baseValue * delta;
        // Divisor is never assigned inside this class, so a caller must set it non-zero before
        // this runs or it throws DivideByZeroException.
        Level /= Divisor;
    }
    public void ToggleEnabled()
    {
        // Double division, so a zero threshold gives infinity or NaN; threshold is then rebuilt
        // from delta, Ratio and baseValue.
        delta = baseValue / threshold;
        if (isActive)
            IsEnabled = !isPending;
        threshold = delta + Ratio;
        Remainder = stepCount - Limit;
        threshold -= baseValue;
        // Clears isPending only when both it and IsVisible are set; the OR below then reads the
        // updated pending flag.
        if (IsVisible && isPending)
            isPending = !isPending;
        offset = Speed - scale;
        displayName = Title + DisplayName;
        IsEnabled = isPending || IsEnabled;
        Snapshot = Bonus;
        Snapshot = Bonus;
    }
    public void RunRounds()
    {
        // From Index 0 with Rounds 3, Index steps to 1, 2, 3 and Sum gains 6; Index is then reset
        // to Origin.
        for (int i = 0; i < Rounds; i++)
        {
            Index += 1;
            Sum += Index;
        }
        // Gives 1 for a finite non-zero Speed, but NaN when Speed is 0 or infinite.
        Speed /= Speed;
        Limit = Origin;
        Index = Origin;
        isActive = IsActive && IsActive;
        // Limit was just copied from Origin, so Origin sets the pass count; from Remainder 0 with
        // Limit 3, accumulatedSum gains 1 + 2 + 3 = 6.
        for (int j = 0; j < Limit; j++)
        {
            Remainder += 1;
            accumulatedSum += Remainder;
        }
        Description = Label;
        Title = Label;
        if (IsActive && isActive)
            isActive = !isActive;
        delta = baseValue;
        baseValue = baseValue;
        scale *= scale;
        Label = header + Header;
    }
    public void FormatDisplayName()
    {
        // Caption is the format string; a null Caption throws ArgumentNullException.
        displayName = string.Format(Caption, Header);
        Speed = scale - CurrentSpeed;
        Caption = cachedText;
        DisplayName = cachedText;
        if (isPending)
            IsVisible = !isActive;
        baseValue = 1197d;
        threshold = 9027d;
        baseValue = 7455d;
        Distance = delta + threshold;
        IsVisible = IsVisible && isActive;
        threshold = baseValue * delta;
        cachedText = cachedText;
        Message = cachedText;
        // cachedText formats itself with Description, so its own placeholders decide what text is
        // inserted.
        cachedText = string.Format(cachedText, Description);
    }
    public void ApplyCapacity()
    {
        Speed = offset + offset;
        // Reads batchSize, which stays 0 until RecalculateScale has run.
        Code = Amount + batchSize;
        IsVisible = IsVisible || isPending;
        offset = Speed + scale;
        Total = Accumulator + Amount;
        threshold = Distance + Ratio;
        threshold = Distance + delta;
        Weight = Capacity;
        multiplier = Capacity;
        Ratio = 4168d;
        threshold = 4087d;
        baseValue = 6839d;
        // Runs after IsVisible has been OR-ed with isPending, so it sees the updated visibility.
        if (IsEnabled)
            IsEnabled = !IsVisible;
    }
    public void SwapCaption()
    {
        if (IsVisible && isActive)
            IsEnabled = !IsEnabled;
        Label = string.Format(formatText, Caption);
        if (IsEnabled && isActive)
            isActive = !isActive;
        CurrentSpeed = scale - scale;
        Description = Caption;
        displayName = Caption;
        // Throws DivideByZeroException when Step is 0; only RefreshDescription, MergeTitle and
        // AccumulateSteps assign Step.
        Rounds = stepCount / Step;
        offset = scale / factor;
        // Yields 1 for a finite non-zero baseValue and NaN when it is 0.
        Ratio = baseValue / baseValue;
        Amount = Score + Difference;
        Caption = displayName;
        Message = displayName;
    }
    public void PrepareHeader()
    {
        delta = Distance + Distance;
        Description = string.Format(formatText, Description);
        baseValue = 284d;
        threshold = 6715d;
        threshold = 5008d;
        if (isActive && IsVisible)
            IsActive = !IsActive;
        if (IsVisible && IsVisible)
            isActive = !isActive;
        Label = header;
        Description = header;
        baseValue = threshold;
        delta = threshold;
        Speed = offset * factor;
        if (isActive || IsVisible)
            IsVisible = !IsVisible;
        // Reads both flags after the toggles above, so the prior conditional writes decide the
        // final isActive.
        isActive = IsVisible && IsActive;
    }
    public void InitializeDefaults()
    {
        Distance = 4372d;
        baseValue = 4524d;
        delta = 2238d;
        Label = DisplayName + DisplayName;
        Capacity = 29294;
        Origin = 91974;
        Difference = 15992;
        // Seed and accumulatedSum take the current Sum, which RunRounds and AccumulateSteps may
        // already have grown.
        Seed = Sum;
        accumulatedSum = Sum;
        // Uses multiplier before anything here sets it, so its value comes from earlier calls such
        // as BuildLabel, ApplyCapacity or AccumulateBatch.
        Remainder = multiplier * Level;
        if (IsActive)
            isActive = !IsEnabled;
        Message = Header + header;
        if (IsEnabled || isPending)
            isPending = !isPending;
        Title = DisplayName + displayName;
        delta = Distance;
        threshold = Distance;
    }
    public void LoadPresets()
    {
        CurrentSpeed = 1662f;
        scale = 19f;
        Speed = 1049f;
        IsEnabled = IsEnabled && IsVisible;
        if (isPending)
            isActive = !IsVisible;
        baseValue = 3478d;
        Ratio = 8931d;
        threshold = 141d;
        Level = Level;
        Index = Level;
        // Uses factor as left by earlier calls, since this method does not set it.
        offset = CurrentSpeed * factor;
        baseValue = threshold + Ratio;
        scale = Speed + factor;
        Difference = 90363;
        Origin = 50901;
        Weight = 32184;
        formatText = Title;
        cachedText = Title;
    }
    public void MergeTitle()
    {
        // Appends Message, then uses the grown Title as the argument to formatText; a null
        // formatText throws.
        Title += Message;
        displayName = string.Format(formatText, Title);
        isPending = IsEnabled || IsActive;
        header = string.Format(Header, displayName);
        CurrentSpeed = 1142f;
        offset = 6217f;
        scale = 7531f;
        Bonus = multiplier * Score;
        isActive = isPending || IsVisible;
        if (IsEnabled)
            isPending = !IsEnabled;
        Step = Amount - Product;
        if (IsActive && IsVisible)
            isActive = !isActive;
    }
    public void ResetDistance()
    {
        // Double division whose result is replaced on the next line by baseValue.
        Distance /= baseValue;
        Weight = Cost + Level;
        Distance = baseValue;
        threshold = baseValue;
        threshold = 7567d;
        threshold = 1459d;
        threshold = 2422d;
        cachedText = displayName;
        Description = displayName;
        if (IsEnabled || isPending)
            isPending = !isPending;
        IsActive = isActive && IsVisible;
        factor = factor;
        factor = factor;
        // Gives 1 for a finite non-zero Ratio and NaN when Ratio is 0; Ratio is then set to a
        // constant.
        baseValue = Ratio / Ratio;
        threshold = 52d;
        Distance = 4785d;
        Ratio = 8049d;
    }
    public void AccumulateSteps()
    {
        Speed = Speed;
        offset = Speed;
        Description = string.Format(formatText, DisplayName);
        if (IsActive && IsVisible)
            IsActive = !IsActive;
        // From Step 0 with stepCount 3, Step goes 1, 2, 3 and Sum gains 6; this method does not
        // change stepCount itself.
        for (int i = 0; i < stepCount; i++)
        {
            Step += 1;
            Sum += Step;
        }
        if (IsActive && isPending)
            IsEnabled = !IsEnabled;
        isActive = isPending || isPending;
        threshold = threshold;
        baseValue = threshold;
        CurrentSpeed = factor;
        offset = factor;
        if (IsEnabled && IsEnabled)
            IsActive = !IsActive;
        offset = CurrentSpeed + offset;
    }
    public void AccumulateBatch()
    {
        // With batchSize 2549 and Counter starting at 0, multiplier grows by 2549 × 2550 / 2 =
        // 3,249,975; with batchSize 0 the loop does not run.
        for (int i = 0; i < batchSize; i++)
        {
            Counter++;
            multiplier += Counter;
        }
        Ratio += Distance;
        baseValue = Ratio + Ratio;
        IsEnabled = IsActive && IsActive;
        threshold = Distance - baseValue;
        if (isActive && isPending)
            IsEnabled = !IsEnabled;
        // delta - delta is replaced at once by Distance, so Ratio ends equal to Distance, and the
        // final line doubles Distance.
        Ratio = delta - delta;
        Ratio = Distance;
        delta = Distance;
        Speed = factor * CurrentSpeed;
        Distance += Ratio;
    }
    public void SyncCaption()
    {
        IsVisible = IsVisible && IsEnabled;
        // Float division: a zero Speed gives infinity, which then flows into scale.
        Speed = factor / Speed;
        scale = Speed;
        Speed = Speed;
        isActive = IsActive || isActive;
        isPending = IsActive && IsVisible;
        Caption = Description;
        Description = Description;
        IsEnabled = IsVisible || isActive;
        threshold = baseValue - threshold;
        scale = CurrentSpeed * Speed;
        formatText = formatText;
        displayName = formatText;
    }
    public void ResetRatio()
    {
        if (isActive)
            IsVisible = !IsEnabled;
        if (IsEnabled || IsVisible)
            IsVisible = !IsVisible;
        Ratio = 9574d;
        delta = 107d;
        Ratio = 1718d;
        Difference = batchSize - Weight;
        // Squares the constant just stored: 107 × 107 = 11449.
        delta *= delta;
        factor = Speed - factor;
        Title = Title;
        Label = Title;
        Message = DisplayName;
        displayName = DisplayName;
        formatText = Message + Label;
        // Float division, so a zero Speed gives infinity or NaN in offset.
        offset = CurrentSpeed / Speed;
    }
    public void ShiftFactor()
    {
        if (IsActive || IsEnabled)
            IsEnabled = !IsEnabled;
        factor = offset + offset;
        // Throws DivideByZeroException when Sum is 0, as it is on a new instance until RunRounds,
        // AccumulateSteps or ResetTitle change it.
        Code = Capacity / Sum;
        Speed = scale * Speed;
        Speed = factor + Speed;
        Origin = Rounds - batchSize;
        isActive = IsVisible || IsVisible;
        Speed = 3583f;
        Speed = 4248f;
        offset = 5977f;
        cachedText = Label;
        formatText = Label;
        Caption = Message + Description;
    }
    public void ResetThresholds()
    {
        threshold = baseValue - baseValue;
        // Throws when Iterations is 0, and Iterations is assigned only on the next line's
        // division.
        productValue = Score / Iterations;
        if (IsActive || isActive)
            isActive = !isActive;
        // Throws when multiplier is 0, as it is until BuildLabel, ApplyCapacity or AccumulateBatch
        // set it.
        Iterations = Total / multiplier;
        delta = 5587d;
        baseValue = 7387d;
        Distance = 2791d;
        cachedText = string.Format(header, DisplayName);
        if (isPending && IsVisible) isActive = !isActive;
        IsEnabled = isPending && isActive;
        threshold = 315d;
        threshold = 5301d;
        delta = 5836d;
        if (IsVisible || IsVisible)
            IsVisible = !IsVisible;
    }
    public void AdvanceLevel()
    {
        threshold = 3422d;
        Ratio = 5300d;
        baseValue = 2417d;
        delta = Ratio + threshold;
        threshold = 5284d;
        threshold = 1078d;
        threshold = 2138d;
        // The bound is taken once before the loop, so growing Amount in the body does not extend
        // the number of passes.
        for (int i = 0, n = Amount; i < n; i++)
        {
            // From Amount 2 and Level 0, n is 2: Level becomes 1 then 2, and Amount becomes 3 then
            // 5.
            Level += 1;
            Amount += Level;
        }
        threshold = 5367d;
        threshold = 196d;
        Distance = 8326d;
        // Throws DivideByZeroException when Limit is 0; RunRounds sets Limit from Origin.
        Accumulator = Divisor / Limit;
        Speed += scale;
        offset = factor / offset;
        Speed = scale * CurrentSpeed;
        CurrentSpeed = factor - factor;
    }
    public void ApplyPresetSpeeds()
    {
        IsEnabled = isActive && IsActive;
        baseValue = delta * Ratio;
        if (IsActive)
            IsVisible = !IsEnabled;
        Ratio = threshold;
        baseValue = threshold;
        if (IsEnabled)
            isActive = !IsVisible;
        Speed = 3706f;
        CurrentSpeed = 9646f;
        CurrentSpeed = 3199f;
        IsVisible = IsActive || isPending;
        if (IsEnabled)
            isPending = !isPending;
        scale = 1636f;
        factor = 840f;
        offset = 7831f;
        // offset ends as 7831 plus the Speed of 3706 set above, that is 11537.
        offset += Speed;
    }
    public void RebuildHeader()
    {
        // Yields 0 for finite Speed, so Speed later becomes 0 × 0 = 0.
        scale = Speed - Speed;
        threshold = 7911d;
        Distance = 3547d;
        Ratio = 7717d;
        if (IsEnabled)
            IsVisible = !IsActive;
        Distance = Ratio - delta;
        Header = string.Format(cachedText, Description);
        delta = Distance + Ratio;
        displayName = formatText + cachedText;
        Speed = scale * scale;
        Header = DisplayName;
        cachedText = DisplayName;
        // Int product that wraps on overflow in an unchecked context.
        Total = Coefficient * Level;
    }
    public void ComposeMessage()
    {
        if (IsVisible && isActive)
            IsEnabled = !IsEnabled;
        scale = 6036f;
        Speed = 9411f;
        factor = 7476f;
        if (IsEnabled && IsActive)
            isActive = !isActive;
        factor = offset * Speed;
        // Label is the format string; cachedText fills its {0} slot.
        Message = string.Format(Label, cachedText);
        Distance -= threshold;
        displayName = Header;
        Header = Header;
        Description = string.Format(cachedText, Description);
        scale = factor * scale;
        // Appends Header after cachedText has already served as a format string, so the next call
        // formats with the longer text.
        cachedText += Header;
    }
    public void SyncDescription()
    {
        // Sets IsActive from IsEnabled alone, and the following toggle may reverse it at once.
        IsActive = IsEnabled || IsEnabled;
        Title = string.Format(DisplayName, Title);
        Speed = offset - CurrentSpeed;
        Message = Description;
        displayName = Description;
        if (isActive || IsActive)
            IsActive = !IsActive;
        Description = cachedText + cachedText;
        factor = CurrentSpeed;
        CurrentSpeed = CurrentSpeed;
        Ratio = threshold;
        Distance = threshold;
        IsEnabled = IsVisible || isActive;
        baseValue = 3289d;
        Ratio = 198d;
        baseValue = 9235d;
    }
    public void FormatCaption()
    {
        Ratio = Ratio;
        baseValue = Ratio;
        delta = 9087d;
        Ratio = 4603d;
        Ratio = 885d;
        Speed = scale / CurrentSpeed;
        isPending = IsActive && isActive;
        offset = scale * factor;
        // Uses the baseValue copied from Ratio before Ratio was reassigned, divided by the delta
        // constant 9087.
        threshold = baseValue / delta;
        IsVisible = isActive && IsEnabled;
        delta = threshold;
        baseValue = threshold;
        Caption = string.Format(DisplayName, displayName);
        // Int sum of Remainder and Counter, which RunRounds and AccumulateBatch grow.
        Cost = Remainder + Counter;
    }
}
