namespace SelreFen.Formulae.Temperature.SPRTS
{
    /// <summary>
    /// The ITS-90 sub-range whose deviation function an SPRT uses above the triple point of water:
    /// W − Wr = a(W − 1) + b(W − 1)² + c(W − 1)³ + d(W − W(660.323 °C))², with the terms each
    /// sub-range has.
    /// </summary>
    public enum SPRT_HR_Type
    {
        /// <summary>No deviation: W follows the reference function.</summary>
        None = 0,
        /// <summary>0.01 °C to 961.78 °C (Ag): a, b, c, and d above 660.323 °C.</summary>
        Range6 = 6,
        /// <summary>0.01 °C to 660.323 °C (Al): a, b, c.</summary>
        Range7 = 7,
        /// <summary>0.01 °C to 419.527 °C (Zn): a, b.</summary>
        Range8 = 8,
        /// <summary>0.01 °C to 231.928 °C (Sn): a, b.</summary>
        Range9 = 9,
        /// <summary>0.01 °C to 156.5985 °C (In): a.</summary>
        Range10 = 10,
        /// <summary>0.01 °C to 29.7646 °C (Ga): a.</summary>
        Range11 = 11
    }
}
