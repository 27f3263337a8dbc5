namespace SelreFen.Formulae.Temperature.SPRTS
{
    /// <summary>
    /// The ITS-90 sub-range whose deviation function an SPRT uses below the triple point of water.
    /// </summary>
    public enum SPRT_LR_Type
    {
        /// <summary>No deviation: W follows the reference function.</summary>
        None = 0,
        /// <summary>Sub-range 4, 83.8058 K (Ar) to 273.16 K: W − Wr = a4(W − 1) + b4(W − 1)·ln W.</summary>
        Range4 = 4
    }
}
