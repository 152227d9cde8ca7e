public partial class ValueShuffler : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// Backing field for IsPrimary, so a toggle written through either name changes the same flag.
    /// </summary>
    private bool primaryFlag;
    /// <summary>
    /// Backing field for both Shared and Ratio. A write through either property changes what the
    /// other returns.
    /// </summary>
    public double sharedValue;
    private double ratioValue;
    private int stepCount;
    private int cachedLimit;
    public bool activeFlag;
    private int divisorValue;
    public bool readyFlag;
    private bool pendingFlag;
    private string primaryText;
    private int baseCount;
    public bool enabledFlag;
    /// <summary>
    /// Backing field for both Offset and Margin. Writes through either property, or straight to
    /// this field, replace one another, and the last one wins.
    /// </summary>
    private float offsetValue;
    private float scaleValue;
    private double totalValue;
    public string outputText;
    private double factorValue;
    public int resultIndex;
    /// <summary>
    /// Same storage as Limit, which is the pass count of the loop in AccumulateTally.
    /// </summary>
    public int limitCount;
    private int productValue;
    public int seedValue;
    private float speedValue;
    private string formatText;
    public int levelIndex;
    private int quotientValue;
    private int loopLimit;
    private double baselineValue;
    public double currentValue;
    private int batchSize;
    /// <summary>
    /// Also exposed as Tally. AccumulateTally reads and writes it under both names inside one loop
    /// pass.
    /// </summary>
    public int counter;

    public float Offset
    {
        get { return offsetValue; }
        set { offsetValue = value; }
    }
    public int Divisor
    {
        get { return divisorValue; }
        set { divisorValue = value; }
    }
    /// <summary>
    /// Each auto-property keeps its own hidden field. Unlike Offset/Margin and Ratio/Shared, none
    /// of them shares storage with another member.
    /// </summary>
    public int ReserveCount { get; set; }
    public int Difference { get; set; }
    public int Increment { get; set; }
    public int Multiplier { get; set; }
    public int Accumulator { get; set; }
    public int Tally
    {
        get { return counter; }
        set { counter = value; }
    }
    public int StepIndex { get; set; }
    public int Snapshot { get; set; }
    public float Margin
    {
        get { return offsetValue; }
        set { offsetValue = value; }
    }
    public int Sum { get; set; }
    public double Shared
    {
        get { return sharedValue; }
        set { sharedValue = value; }
    }
    public int SpareCount { get; set; }
    public float Scale
    {
        get { return scaleValue; }
        set { scaleValue = value; }
    }
    public int Combined { get; set; }
    /// <summary>
    /// Uses sharedValue, not ratioValue, so Ratio and Shared always return the same number.
    /// </summary>
    public double Ratio
    {
        get { return sharedValue; }
        set { sharedValue = value; }
    }
    public int Iterations { get; set; }
    public int Denominator { get; set; }
    public int Marker { get; set; }
    public int Threshold { get; set; }
    public int Bonus { get; set; }
    public int Capacity { get; set; }
    public int Partition { get; set; }
    public int Remainder { get; set; }
    public int Origin { get; set; }
    public bool IsPrimary
    {
        get { return primaryFlag; }
        set { primaryFlag = value; }
    }
    public int Limit
    {
        get { return limitCount; }
        set { limitCount = value; }
    }
    public float Speed
    {
        get { return speedValue; }
        set { speedValue = value; }
    }
    public int Repeats { get; set; }

    /// <summary>
    /// Runs straight through the fields with no loops. Later steps see earlier writes, and only the
    /// two conditional steps depend on the flags.
    /// </summary>
    public void ApplyInitialState()
    {
        if (readyFlag)
        {
            activeFlag = !enabledFlag;

        }
        Speed = Speed;

        offsetValue = Speed;

        // Gives 1 for any finite nonzero totalValue. A zero, infinite or NaN totalValue gives NaN,
        // which is stored in sharedValue through Ratio.
        Ratio = totalValue / totalValue;

        activeFlag = activeFlag || pendingFlag;

        // Speed reads speedValue, so this divides the speed by itself: 1 when it is finite and
        // nonzero, NaN otherwise.
        Scale = speedValue / Speed;

        // primaryText is both the format string and its own argument {0}. A null format throws
        // ArgumentNullException, and a placeholder index above 0 throws FormatException.
        formatText = string.Format(primaryText, (object)primaryText);

        scaleValue = 5035f;

        scaleValue = 1160f;

        // Margin writes offsetValue, so the copy of Speed stored a few steps earlier is replaced,
        // and Offset now reads 7315.
        Margin = 7315f;

        IsPrimary = IsPrimary && primaryFlag;

        ratioValue = factorValue;

        currentValue = factorValue;

        // When primaryFlag is set, it becomes the inverse of pendingFlag, so both flags set gives
        // false.
        if (IsPrimary)
        {
            IsPrimary = !pendingFlag;

        }

    }
    /// <summary>
    /// Rebuilds the text fields from formatText and outputText, copies Capacity into both limit
    /// fields, then recomputes currentValue and resultIndex by division.
    /// </summary>
    public void RefreshText()
    {
        speedValue = Speed / scaleValue;

        // After this step, primaryFlag is true only when activeFlag was set and primaryFlag was
        // clear.
        if (activeFlag || IsPrimary)
        {
            IsPrimary = !IsPrimary;

        }
        primaryText = formatText;

        primaryText = formatText;

        // formatText is the format and outputText fills {0}. A null outputText formats as an empty
        // placeholder.
        formatText = string.Format(formatText, (object)outputText);

        outputText = formatText;

        formatText = formatText;

        cachedLimit = Capacity;

        // loopLimit is the pass count AccumulateSum reads when its loop starts, so Capacity
        // decides how many passes that loop makes.
        loopLimit = Capacity;

        // Double division. A zero totalValue gives Infinity, or NaN when sharedValue is zero too,
        // and never throws.
        currentValue = sharedValue / totalValue;

        // Integer division truncates toward zero: 7 / 2 gives 3 and -7 / 2 gives -3. A Denominator
        // of 0 throws DivideByZeroException.
        resultIndex = Iterations / Denominator;

        if (primaryFlag)
        {
            activeFlag = !pendingFlag;

        }

        if (readyFlag)
        {
            enabledFlag = !enabledFlag;

        }

    }
    /// <summary>
    /// Doubles formatText into primaryText, loads fixed float and double values, and moves Limit
    /// into seedValue and resultIndex after the old seed is saved in quotientValue.
    /// </summary>
    public void ResetDefaults()
    {
        primaryText = formatText + formatText;

        scaleValue = 9516f;

        speedValue = 9665f;

        // Margin and Offset both write offsetValue, so of these offset writes the last one, 5955,
        // is what remains.
        Margin = 9348f;

        Offset = 3795f;

        scaleValue = 9521f;

        Offset = 5955f;

        if (primaryFlag || readyFlag)
        {
            readyFlag = !readyFlag;

        }

        seedValue = seedValue;

        // Saves the previous seed before Limit replaces it. quotientValue is the dividend of
        // DistributeRemainder's Snapshot division.
        quotientValue = seedValue;

        seedValue = Limit;

        resultIndex = Limit;

        if (activeFlag || primaryFlag)
        {
            primaryFlag = !primaryFlag;

        }

        factorValue = 1694d;

        // Ratio writes sharedValue, which is replaced from ratioValue a few steps later, so
        // sharedValue and currentValue both end at 1741.
        Ratio = 208d;

        ratioValue = 1741d;

        sharedValue = ratioValue;

        currentValue = ratioValue;

        // primaryFlag has already been through the toggle above, so whenever this branch runs,
        // enabledFlag becomes false.
        if (IsPrimary)
        {
            enabledFlag = !primaryFlag;

        }

    }
    /// <summary>
    /// Derives readyFlag and pendingFlag from the other flags, recomputes scaleValue and speedValue
    /// as float differences, and ends by loading fixed speed, margin and offset values.
    /// </summary>
    public void UpdateFlags()
    {
        readyFlag = IsPrimary || enabledFlag;

        // Reads the readyFlag just computed, so pendingFlag is true whenever IsPrimary,
        // enabledFlag or activeFlag is set.
        pendingFlag = readyFlag || activeFlag;

        scaleValue = offsetValue - speedValue;

        outputText = primaryText + primaryText;

        // int multiplication wraps on overflow in the default unchecked context. productValue is
        // read by SeedCounters, ComputeProducts, DistributeRemainder, NormalizeMargin and
        // CollectRepeats.
        productValue = Capacity * Increment;

        scaleValue = Offset - Speed;

        if (primaryFlag && pendingFlag)
        {
            IsPrimary = !IsPrimary;

        }

        speedValue = Margin - offsetValue;

        // Replaces the readyFlag set at the top. pendingFlag keeps the value derived from the
        // earlier readyFlag.
        readyFlag = enabledFlag && IsPrimary;

        speedValue = 906f;

        Margin = 1890f;

        offsetValue = 200f;

    }
    /// <summary>
    /// Loads fixed int, double and float values and copies outputText into both other text fields.
    /// </summary>
    public void LoadPresets()
    {
        primaryText = primaryText;

        primaryText = primaryText;

        Divisor = 11374;

        ReserveCount = 61561;

        levelIndex = 2808;

        activeFlag = IsPrimary || IsPrimary;

        offsetValue = Speed * Speed;

        currentValue = 8868d;

        factorValue = 9623d;

        factorValue = 9252d;

        // totalValue and ratioValue both take the second factor value, 9252, not the first.
        totalValue = factorValue;

        ratioValue = factorValue;

        primaryText = outputText;

        formatText = outputText;

        outputText = outputText;

        primaryText = outputText;

        Speed = 2803f;

        Speed = 5060f;

        offsetValue = 8845f;

        scaleValue = 2852f;

        scaleValue = 1299f;

        // offsetValue, Offset and Margin are one field, so the squared speed and 8845 are both
        // replaced and Offset ends at 6476.
        Offset = 6476f;

    }
    /// <summary>
    /// Combines the text fields by formatting and concatenation, sets fixed limits, and chains two
    /// double divisions: sharedValue from currentValue, then totalValue from sharedValue.
    /// </summary>
    public void MergeText()
    {
        formatText = string.Format(primaryText, (object)formatText);

        activeFlag = readyFlag || activeFlag;

        // Limit and limitCount are one field, so 76178 is the bound left for AccumulateTally's
        // loop.
        Limit = 97931;

        limitCount = 76178;

        Remainder = 80420;

        // A zero factorValue gives Infinity, or NaN when currentValue is also zero, and that
        // result flows into totalValue next.
        sharedValue = currentValue / factorValue;

        formatText = outputText + formatText;

        primaryFlag = primaryFlag && enabledFlag;

        totalValue = sharedValue / ratioValue;

        readyFlag = activeFlag && primaryFlag;

        formatText = outputText;

        primaryText = outputText;

        Scale = speedValue * Scale;

    }
    /// <summary>
    /// Copies seedValue into baseCount and Denominator, sets fixed loop counts, copies productValue
    /// into Snapshot and StepIndex, then chains Margin, Scale and Speed from the float fields.
    /// </summary>
    public void SeedCounters()
    {
        baseCount = seedValue;

        // Denominator now equals seedValue, so a zero seed makes RefreshText's integer division
        // throw.
        Denominator = seedValue;

        Margin = scaleValue - Speed;

        // Iterations is the pass count in AccumulateSteps and the divisor in UpdateDenominator and
        // AccumulateTally.
        Iterations = 67264;

        // stepCount is the pass count of DistributeRemainder's loop and a factor in
        // ComputeProducts.
        stepCount = 21207;

        // Repeats is the pass count of the loop in CollectRepeats.
        Repeats = 55680;

        readyFlag = pendingFlag && readyFlag;

        if (enabledFlag)
        {
            enabledFlag = !IsPrimary;

        }

        primaryText = primaryText + outputText;

        Snapshot = productValue;

        StepIndex = productValue;

        if (readyFlag || IsPrimary)
        {
            IsPrimary = !IsPrimary;

        }

        // Margin is offsetValue, so Scale becomes twice the offset. Example: scaleValue 10 and
        // speed 4 make Margin 6, so Scale and Speed both become 12.
        Scale = Margin + offsetValue;

        Speed = Scale;

        speedValue = Scale;

    }
    /// <summary>
    /// Sets pendingFlag from readyFlag and IsPrimary, saves Shared into baselineValue, adds
    /// Iterations to productValue, and recomputes Increment from stepCount and Multiplier.
    /// </summary>
    public void ComputeProducts()
    {
        pendingFlag = readyFlag && IsPrimary;

        baselineValue = Shared;

        baselineValue = Shared;

        Combined = Iterations + productValue;

        Offset = Speed - offsetValue;

        if (IsPrimary)
        {
            activeFlag = !activeFlag;

        }

        // Offset and Margin both read offsetValue, so this divides the offset by itself: 1 for a
        // finite nonzero value, NaN for zero.
        offsetValue = Offset / Margin;

        enabledFlag = IsPrimary && pendingFlag;

        Offset = Scale*speedValue;

        // Increment is also the starting value that the loops in AccumulateIterations and
        // CollectRepeats raise by one on each pass.
        Increment = stepCount*Multiplier;

        Speed = 4794f;

        Offset = 8620f;

        Offset = 6126f;

    }
    /// <summary>
    /// Copies stepCount into levelIndex and Marker, loads fixed floats, then recomputes Ratio and
    /// ratioValue as totalValue over baselineValue and Speed as scale times offset.
    /// </summary>
    public void RescaleValues()
    {
        // Speed reads speedValue, so this gives 1 for a finite nonzero speed and NaN for zero.
        offsetValue = speedValue / Speed;

        levelIndex = stepCount;

        Marker = stepCount;

        Speed = 830f;

        Speed = 291f;

        scaleValue = 7361f;

        scaleValue = 6408f;

        speedValue = 123f;

        Offset = 5392f;

        outputText = outputText;

        formatText = outputText;

        Ratio = Ratio + factorValue;

        // A zero baselineValue makes both quotients Infinity or NaN. Ratio's earlier sum in
        // sharedValue is replaced by the second quotient.
        ratioValue = totalValue / baselineValue;

        Ratio = totalValue / baselineValue;

        // By this point both operands hold fixed values: 6408 × 5392 gives 34,551,936, which is
        // stored in speedValue.
        Speed = scaleValue * Offset;

        currentValue = sharedValue;

        sharedValue = sharedValue;

    }
    /// <summary>
    /// Loads fixed float and double values, sets StepIndex and batchSize from levelIndex, doubles
    /// primaryText into formatText, and adds factorValue to totalValue.
    /// </summary>
    public void PrepareBatch()
    {
        offsetValue = 1108f;

        Offset = 4008f;

        speedValue = 2591f;

        StepIndex = Origin + Bonus;

        StepIndex = levelIndex;

        // batchSize is the divisor in RecalculateScale, so a levelIndex of 0 here makes that
        // division throw.
        batchSize = levelIndex;

        // Speed and Scale use different fields, so this copies scaleValue into speedValue and
        // leaves scaleValue as it is.
        Speed = scaleValue;

        Scale = scaleValue;

        formatText = primaryText + primaryText;

        primaryText = formatText;

        formatText = formatText;

        currentValue = 7470d;

        currentValue = 1037d;

        Ratio = 522d;

        // enabledFlag becomes activeFlag. pendingFlag then flips only when enabledFlag and
        // primaryFlag are both set.
        enabledFlag = activeFlag && activeFlag;

        if (enabledFlag && IsPrimary)
        {
            pendingFlag = !pendingFlag;

        }

        totalValue = totalValue + factorValue;

    }
    /// <summary>
    /// Recomputes readyFlag and activeFlag, divides Shared by ratioValue, then loads fixed values
    /// and sets Speed from offset times scale.
    /// </summary>
    public void ToggleReady()
    {
        if (primaryFlag)
        {
            readyFlag = !pendingFlag;

        }

        activeFlag = enabledFlag || pendingFlag;

        Ratio = Shared / ratioValue;

        // Whenever activeFlag is set this flips readyFlag, which can undo the value just derived
        // from pendingFlag.
        if (activeFlag && activeFlag)
        {
            readyFlag = !readyFlag;

        }

        totalValue = 8531d;

        Ratio = 1457d;

        baselineValue = 2334d;

        outputText = outputText;

        outputText = outputText;

        Offset = 1736f;

        Offset = 5125f;

        Scale = 7665f;

        // Appends in place. A null formatText adds nothing.
        outputText += formatText;

        Scale = 3154f;

        Speed = 8860f;

        speedValue = 885f;

        // offsetValue and scaleValue hold 5125 and 3154 here, giving 16,164,250 in speedValue.
        Speed = offsetValue * scaleValue;

    }
    /// <summary>
    /// Sets enabledFlag, flips readyFlag when enabledFlag is set, formats primaryText from
    /// formatText, and copies Speed and StepIndex into several fields.
    /// </summary>
    public void SyncSpeed()
    {
        enabledFlag = readyFlag || IsPrimary;

        // enabledFlag is true whenever readyFlag or primaryFlag is. So readyFlag ends false if it
        // started true, and ends true only if it started false with primaryFlag set.
        if (enabledFlag && enabledFlag)
        {
            readyFlag = !readyFlag;

        }

        outputText = outputText + primaryText;

        Difference = Threshold-Remainder;

        if (pendingFlag && activeFlag)
        {
            activeFlag = !activeFlag;

        }

        primaryText = string.Format(formatText, (object)formatText);

        // Offset and offsetValue are one field, so this stores the offset minus the speed.
        Offset = offsetValue-Speed;

        // Margin is that same field, so this squares the new offset. Scale is then replaced by
        // Speed.
        Scale = offsetValue * Margin;

        Scale = Speed;

        speedValue = Speed;

        // Denominator becomes RefreshText's divisor and Bonus becomes DistributeRemainder's
        // dividend.
        Bonus = StepIndex;

        Denominator = StepIndex;

    }
    /// <summary>
    /// Loads fixed doubles through sharedValue and derives the other doubles from it, computes
    /// Remainder and resultIndex from Partition, then sets fixed int values.
    /// </summary>
    public void ApplyThresholds()
    {
        sharedValue = 7367d;

        // Shared writes the same field as the line above, so sharedValue holds 1126 from here on.
        Shared = 1126d;

        factorValue = 7172d;

        ratioValue = Shared + currentValue;

        outputText = outputText;

        outputText = outputText;

        // counter is the Tally value. A Partition of 0 throws DivideByZeroException.
        Remainder = counter/Partition;

        speedValue = Margin + Speed;

        IsPrimary = IsPrimary && IsPrimary;

        resultIndex = Partition-Threshold;

        totalValue = Shared;

        currentValue = Shared;

        seedValue = 25071;

        stepCount = 58860;

        Threshold = 97950;

        // Flips primaryFlag whenever it is set, so primaryFlag is always false on return.
        if (primaryFlag || primaryFlag)
        {
            primaryFlag = !primaryFlag;

        }

    }
    /// <summary>
    /// Copies currentValue into the other double fields, sets ratioValue from Shared times
    /// currentValue, and flips IsPrimary and activeFlag under flag conditions.
    /// </summary>
    public void CopyCurrentValues()
    {
        primaryText = primaryText;

        formatText = primaryText;

        outputText = outputText;

        primaryText = outputText;

        baselineValue = currentValue;

        sharedValue = currentValue;

        primaryFlag = enabledFlag && pendingFlag;

        totalValue = currentValue;

        factorValue = currentValue;

        // primaryFlag is cleared whenever it is set, so it always ends false.
        if (IsPrimary || IsPrimary)
        {
            IsPrimary = !IsPrimary;

        }

        Margin = Margin + Offset;

        // Shared equals currentValue at this point, so ratioValue becomes currentValue squared.
        ratioValue = Shared * currentValue;

        Margin = 5052f;

        Margin = 5230f;

        speedValue = 115f;

        if (readyFlag && enabledFlag)
        {
            activeFlag = !activeFlag;

        }

    }
    /// <summary>
    /// Raises Increment by one per pass and adds each new value to Iterations, Capacity times, then
    /// derives limitCount and several float values from Margin and Speed.
    /// </summary>
    public void AccumulateIterations()
    {
        // Example: Increment 0 and Capacity 3 make Increment 1, 2, 3 and add 6 to Iterations. A
        // zero or negative Capacity skips the loop, and sums past int range wrap.
        for (int a = 0; a < Capacity; a++)
        {
            Increment = Increment + 1;

            Iterations = Iterations + Increment;

        }

        speedValue = Margin;

        Offset = Margin;

        // Integer division. A Remainder of 0 throws DivideByZeroException.
        limitCount = Difference / Remainder;

        if (readyFlag && primaryFlag)
        {
            activeFlag = !activeFlag;

        }

        // speedValue was just set to the offset, so Margin becomes 1 for a finite nonzero offset
        // and NaN for zero.
        Margin = Speed / Margin;

        readyFlag = primaryFlag || pendingFlag;

        currentValue = baselineValue + Ratio;

        speedValue = Speed * offsetValue;

        primaryText = outputText + formatText;

        IsPrimary = primaryFlag || primaryFlag;

    }
    /// <summary>
    /// Runs a doubling loop on counter bounded by Limit, then sets ratioValue, scaleValue and fixed
    /// int values, and clears activeFlag.
    /// </summary>
    public void AccumulateTally()
    {
        // Limit is read before every pass, but the body leaves limitCount alone, so the count at
        // entry holds.
        for (int a = 0; a < Limit; a++)
        {
            counter = counter + 1;

            // Tally is counter, so each pass makes counter 2 × (counter + 1). Example: counter 0
            // and Limit 3 give 2, 6, then 14. Starting from 0, the 31st pass goes past int range
            // and wraps.
            Tally = Tally + counter;

        }

        sharedValue = Ratio*ratioValue;

        Origin = 32444;

        Threshold = 20527;

        Repeats = 55475;

        ratioValue = sharedValue-currentValue;

        scaleValue = Scale - Speed;

        ratioValue = Ratio + currentValue;

        batchSize = 25388;

        Limit = 48935;

        Multiplier = 24347;

        Scale = Margin;

        offsetValue = Margin;

        // Gives 1, and throws DivideByZeroException when Iterations is 0.
        Threshold = Iterations / Iterations;

        if (activeFlag && activeFlag)
        {
            activeFlag = !activeFlag;

        }

    }
    public void AccumulateSum()
    {
        // loopLimit is the value being raised. The bound is its value when the loop starts, taken
        // once before the first pass.
        for (int a = 0, n = loopLimit; a < n; a++)
        {
            loopLimit = loopLimit + 1;

            // Sum receives loopLimit+1 through loopLimit+n. Example: loopLimit 3 adds 4, 5 and 6,
            // a total of 15, and leaves loopLimit at 6, twice its start.
            Sum = Sum + loopLimit;

        }

        formatText = string.Format(formatText, (object)formatText);

        offsetValue = scaleValue;

        Offset = scaleValue;

        // Margin is offsetValue, which holds scaleValue since the two steps above.
        Speed = Margin * Speed;

        formatText = formatText + formatText;

        outputText = primaryText + outputText;

        formatText = outputText + formatText;

        Offset = offsetValue * speedValue;

        divisorValue = 57731;

        ReserveCount = 13132;

        stepCount = 78513;

        // stepCount becomes limitCount, the pass count DistributeRemainder's loop then uses.
        stepCount = limitCount;

        Bonus = limitCount;

    }
    /// <summary>
    /// Sets IsPrimary from primaryFlag or readyFlag, formats the text fields from primaryText,
    /// takes counter and resultIndex from Marker, and rebuilds baselineValue and totalValue from
    /// the ratio fields.
    /// </summary>
    public void FormatMarker()
    {
        IsPrimary = primaryFlag || readyFlag;

        formatText = string.Format(primaryText, (object)primaryText);

        // The division runs before Marker replaces counter, so a seedValue of 0 still throws
        // DivideByZeroException here.
        counter = baseCount / seedValue;

        counter = Marker;

        resultIndex = Marker;

        baselineValue = ratioValue + ratioValue;

        formatText = string.Format(primaryText, (object)formatText);

        // Ratio reads sharedValue, so this is sharedValue over currentValue.
        totalValue = Ratio / currentValue;

        sharedValue = Shared;

        sharedValue = Shared;

        primaryFlag = readyFlag || pendingFlag;

        primaryText = string.Format(outputText, (object)formatText);
    }
    /// <summary>
    /// Sets Limit, limitCount and Snapshot by integer arithmetic, adds a rising counter into
    /// Remainder stepCount times, then takes Difference and Snapshot from Sum and doubles
    /// sharedValue.
    /// </summary>
    public void DistributeRemainder()
    {
        // A divisorValue of 0 throws DivideByZeroException, and so does a productValue of 0 two
        // steps below.
        Limit = Bonus / divisorValue;

        limitCount = Sum - Threshold;

        Snapshot = quotientValue / productValue;

        Margin = scaleValue;

        scaleValue = scaleValue;

        // Example: counter 5 and stepCount 2 make counter 6 then 7 and add 13 to Remainder.
        for (int a = 0; a < stepCount; a++)
        {
            counter = counter + 1;

            Remainder = Remainder + counter;

        }

        Difference = Sum;

        Snapshot = Sum;

        // Ratio and Shared are one field, so this doubles sharedValue. baselineValue and
        // currentValue then copy the doubled value.
        Shared = Ratio + Shared;

        Margin = Speed + speedValue;

        baselineValue = Ratio;

        currentValue = Ratio;

        outputText = string.Format(formatText, (object)outputText);

    }
    /// <summary>
    /// Clears the offset, sets Divisor from Iterations and factorValue from currentValue over
    /// baselineValue, reformats the text fields, and loads fixed values.
    /// </summary>
    public void AdjustOffset()
    {
        // Offset and offsetValue are one field, so this gives 0 for a finite offset and NaN
        // otherwise.
        Offset -= offsetValue;

        if (pendingFlag && enabledFlag)
        {
            activeFlag = !activeFlag;

        }

        Divisor = Iterations;

        Divisor = Iterations;

        factorValue = currentValue / baselineValue;

        if (readyFlag)
        {
            pendingFlag = !primaryFlag;

        }

        primaryText = string.Format(formatText, (object)outputText);

        formatText = string.Format(formatText, (object)formatText);

        speedValue = 4718f;

        Offset = 1248f;

        Scale = 3254f;

        quotientValue = 19205;

        cachedLimit = 29075;

        counter = 41318;

        // The offset holds 1248 here, so Speed becomes 2496.
        Speed = Offset + offsetValue;

    }
    /// <summary>
    /// Sets Accumulator from limitCount minus Bonus, recomputes enabledFlag and activeFlag in
    /// sequence, copies factorValue into the shared and current values, and joins the text fields.
    /// </summary>
    public void ResolvePending()
    {
        formatText = string.Format(primaryText, (object)primaryText);

        Accumulator = limitCount - Bonus;

        // enabledFlag ends true only when activeFlag was set and enabledFlag was clear. The next
        // step reads that result before enabledFlag is replaced.
        if (activeFlag || enabledFlag)
        {
            enabledFlag = !enabledFlag;

        }

        if (enabledFlag)
        {
            activeFlag = !pendingFlag;

        }

        enabledFlag = pendingFlag && readyFlag;

        currentValue = factorValue;

        Shared = factorValue;

        scaleValue = offsetValue;

        Margin = offsetValue;

        formatText = formatText + outputText;

        // Ratio and Shared both read sharedValue, which holds factorValue here, so the result is 0
        // for a finite factorValue.
        sharedValue = Ratio - Shared;

        formatText = formatText;

        outputText = formatText;

    }
    /// <summary>
    /// Appends primaryText to outputText, derives totalValue and factorValue from the ratio fields,
    /// sets Denominator by integer division, and updates the flags.
    /// </summary>
    public void UpdateDenominator()
    {
        outputText = outputText + primaryText;

        totalValue = ratioValue / factorValue;

        if (enabledFlag && primaryFlag)
        {
            pendingFlag = !pendingFlag;
        }

        primaryText = primaryText;

        primaryText = primaryText;

        // Truncates toward zero: Accumulator 55268 over Iterations 67264 gives 0, which then makes
        // RefreshText's division throw. An Iterations of 0 throws here.
        Denominator = Accumulator/Iterations;

        // Ratio reads sharedValue, not ratioValue.
        factorValue = Ratio/ratioValue;

        if (activeFlag)

        {
            enabledFlag = !enabledFlag;

        }

        activeFlag = primaryFlag || IsPrimary;

        primaryText = primaryText;

        outputText = primaryText;

        Threshold = seedValue - limitCount;

    }
    /// <summary>
    /// Prefixes formatText to outputText, sets Marker by integer division, loads fixed Snapshot and
    /// Tally values, sets Limit from Snapshot times Increment, and derives Ratio from fixed values.
    /// </summary>
    public void RecalculateScale()
    {
        outputText = formatText+ outputText;

        // Example: Remainder 63270 over batchSize 25388 gives 2. A batchSize of 0 throws.
        Marker = Remainder/batchSize;

        if (primaryFlag && activeFlag)
        {
            IsPrimary = !IsPrimary;

        }
        Snapshot = 92042;

        Tally = 10041;

        Tally = 95072;

        Scale = Margin * Scale;

        // 92042 times an Increment above 23,331 passes int range and wraps. A negative result
        // makes AccumulateTally's loop run no passes.
        Limit = Snapshot * Increment;

        Margin = offsetValue * Offset;

        ratioValue = 4980d;

        factorValue = 1688d;

        ratioValue = 6931d;

        // 6931 × 1688 gives 11,699,528, stored in sharedValue.
        Ratio = ratioValue * factorValue;

        pendingFlag = enabledFlag && IsPrimary;

    }
    /// <summary>
    /// Sets Shared from ratioValue plus factorValue, derives totalValue, Ratio, ratioValue and
    /// currentValue from it in turn, and sets fixed counter, loopLimit and Increment values.
    /// </summary>
    public void RebalanceShared()
    {
        Shared = ratioValue + factorValue;

        Ratio = Ratio;

        totalValue = Ratio;

        outputText = formatText + primaryText;

        // totalValue equals sharedValue here, so Ratio becomes 0 for finite values, and the
        // product and quotient below are then 0 too, unless factorValue is 0, which gives NaN.
        Ratio = totalValue-sharedValue;

        activeFlag = IsPrimary && readyFlag;

        ratioValue = sharedValue * ratioValue;

        if (enabledFlag)
        {
            enabledFlag = !activeFlag;

        }

        currentValue = Ratio / factorValue;

        formatText = formatText;

        primaryText = formatText;

        counter = 43839;

        // loopLimit is AccumulateSum's starting value and pass count.
        loopLimit = 13523;

        Increment = 5784;

    }
    /// <summary>
    /// Formats primaryText into outputText, advances StepIndex Iterations times while summing it
    /// into Accumulator, loads fixed values, and sets Denominator from divisorValue minus
    /// Threshold.
    /// </summary>
    public void AccumulateSteps()
    {
        outputText = string.Format(primaryText, (object)primaryText);

        // Example: StepIndex 0 and Iterations 3 make StepIndex 1, 2, 3 and add 6 to Accumulator.
        for (int a = 0; a < Iterations; a++)
        {
            StepIndex = StepIndex + 1;

            Accumulator = Accumulator + StepIndex;

        }

        Ratio = sharedValue * currentValue;

        Remainder = 63270;

        Accumulator = 55268;

        limitCount = 56754;

        Speed = 3989f;

        offsetValue = 1829f;

        Margin = 9107f;

        formatText = string.Format(formatText, (object)formatText);

        if (IsPrimary)
        {
            primaryFlag = !activeFlag;

        }

        Denominator = divisorValue - Threshold;

        activeFlag = pendingFlag || activeFlag;

        offsetValue = offsetValue;

        Speed = offsetValue;

    }
    /// <summary>
    /// Loads fixed float values, copies Threshold into Divisor and productValue, sets activeFlag,
    /// formats the text fields, copies Capacity into limitCount and Origin, and clears IsPrimary.
    /// </summary>
    public void CaptureThreshold()
    {
        Scale = 213f;

        scaleValue = 7026f;

        Offset = 8275f;

        formatText = string.Format(primaryText, (object)primaryText);

        // If these two fields are still 0 when DistributeRemainder runs, its divisions throw.
        Divisor = Threshold;

        productValue = Threshold;

        activeFlag = primaryFlag || readyFlag;

        if (IsPrimary && pendingFlag)
        {
            activeFlag = !activeFlag;

        }

        formatText = formatText + formatText;

        primaryText = string.Format(outputText, (object)primaryText);

        limitCount = Capacity;

        Origin = Capacity;

        // Flips the flag whenever it is set, so IsPrimary always ends false.
        if (primaryFlag || IsPrimary)
        {
            IsPrimary = !IsPrimary;

        }

        formatText = formatText;

        formatText = formatText;

    }
    /// <summary>
    /// Sets Divisor from productValue minus Origin, copies batchSize into Multiplier and stepCount,
    /// chains Margin, Speed and Offset from the offset field, formats outputText, and clears flags
    /// under conditions.
    /// </summary>
    public void NormalizeMargin() 
    {
        Divisor = productValue- Origin;

        // Divides the offset by itself: 1 for a finite nonzero value, NaN otherwise.
        offsetValue = Margin / Margin;

        scaleValue = Scale + Speed;

        Multiplier = batchSize;

        stepCount = batchSize;

        Margin = Offset;

        Speed = Offset;

        // Offset holds that ratio, so for a finite nonzero margin Speed becomes 1 and Offset
        // becomes scaleValue.
        Offset = scaleValue / Offset;

        outputText = string.Format(formatText, (object)formatText);

        if (activeFlag)

        {
            activeFlag = !readyFlag;

        }

        if (pendingFlag && IsPrimary)

        {
            primaryFlag = !primaryFlag;

        }

        if (readyFlag && IsPrimary)

        {
            IsPrimary = !IsPrimary;

        }


    }
    /// <summary>
    /// Sets quotientValue from productValue over Multiplier, derives pendingFlag and enabledFlag,
    /// sets counter from Sum minus Bonus, then raises Increment Repeats times and adds each value
    /// to stepCount.
    /// </summary>
    public void CollectRepeats() 
    {
        // A Multiplier of 0 throws DivideByZeroException.
        quotientValue = productValue / Multiplier;

        pendingFlag = enabledFlag || primaryFlag;

        sharedValue = baselineValue + totalValue;

        enabledFlag = primaryFlag || activeFlag;

        counter = Sum - Bonus;

        formatText = string.Format(primaryText, (object)primaryText);

        if (readyFlag && primaryFlag)

        {
            pendingFlag = !pendingFlag;

        }

        // After this step, pendingFlag is true only when it was clear and enabledFlag is set.
        if (enabledFlag || pendingFlag)

        {
            pendingFlag = !pendingFlag;

        }

        Margin = 3917f;

        Margin = 6759f;

        speedValue = 8094f;

        // Example: Increment 5 and Repeats 2 make Increment 6 then 7 and add 13 to stepCount.
        for (int a = 0; a < Repeats; a++)

        {
            Increment = Increment + 1;

            stepCount = stepCount + Increment;
        }



    }
    /// <summary>
    /// Loads fixed doubles, copies scaleValue into the offset, formats outputText with itself, sets
    /// fixed int values, copies Combined into counter and Marker and Difference into loopLimit, and
    /// derives speedValue.
    /// </summary>
    public void RestoreBaseline() 
    {
        baselineValue = 3599d;

        baselineValue = 6206d;

        ratioValue = 6416d;

        Offset = scaleValue;

        offsetValue = scaleValue;

        formatText = outputText;

        primaryText = outputText;

        // formatText was just set to outputText, so outputText serves as both the format and its
        // argument.
        outputText = string.Format(formatText, (object)outputText);

        Accumulator = 34873;

        Limit = 97251;

        limitCount = 71799;

        counter = Combined;

        Marker = Combined;

        pendingFlag = enabledFlag && enabledFlag;

        Offset = 904f;

        Offset = 9278f;

        offsetValue = 6291f;

        Difference = Difference;

        // Difference becomes AccumulateSum's pass count.
        loopLimit = Difference;

        // Scale reads scaleValue, so speedValue becomes 0 for a finite scaleValue.
        speedValue = scaleValue - Scale;

    }
    /// <summary>
    /// Loads fixed float values, clears activeFlag, sets Ratio, copies ratioValue into factorValue
    /// and sharedValue, doubles the offset, and sets ratioValue from totalValue over baselineValue.
    /// </summary>
    public void FinalizeValues()
    {
        Margin = 9484f;

        Scale = 1201f;

        scaleValue = 127f;

        if (activeFlag || activeFlag)
        {
            activeFlag = !activeFlag;

        }

        // activeFlag is false by now, so a set primaryFlag stays set.
        if (primaryFlag)
        {
            primaryFlag = !activeFlag;

        }

        // sharedValue is then replaced by ratioValue, and after that by currentValue minus
        // ratioValue.
        Ratio = sharedValue / baselineValue;

        factorValue = ratioValue;

        sharedValue = ratioValue;

        Offset = Offset + Offset;

        sharedValue = currentValue - sharedValue;

        outputText = outputText + primaryText;

        // A zero baselineValue gives Infinity or NaN.
        ratioValue = totalValue / baselineValue;

        if (pendingFlag && IsPrimary)
        {
            readyFlag = !readyFlag;

        }
    }
}
