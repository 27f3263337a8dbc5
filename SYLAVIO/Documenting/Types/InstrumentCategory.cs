namespace SYLAVIO.Documenting.Types
{
    /// <summary>
    /// The kind of an instrument under test. Unkown is the zero value, kept for a placeholder
    /// whose instrument could not be loaded.
    /// </summary>
    public enum InstrumentCategory
    {
        Unkown = 0,
        CATEGORY_RTD = 1,
        CATEGORY_TC = 2,
        CATEGORY_THERMISTOR = 3,
        CATEGORY_TRANSMITTER = 4,
        CATEGORY_SWITCH = 5,
        CATEGORY_LIQUIDINGLASSTHERMOMETER = 6,
        CATEGORY_TEMPERATURECONTROLLER = 7,
        CATEGORY_BIMETALLICTHERMOMETER = 8,
        CATEGORY_FILLEDSYSTEMTHERMOMETER = 9,
        CATEGORY_THERMOMETERSFORTRANSFORMERWINDINGS = 10,
        CATEGORY_SURFACETHERMOMETER = 11,
        CATEGORY_DIGITALTHERMOMETER = 12,
        CATEGORY_DOUBLECONTACTSWITCH = 13,
        CATEGORY_RTDDIALGAUGETHERMOMETER = 14,
        DoubleContactSwitch = CATEGORY_DOUBLECONTACTSWITCH
    }
}
