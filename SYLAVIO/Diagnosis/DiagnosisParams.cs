namespace SYLAVIO.Diagnosis
{
    /// <summary>
    /// 诊断参数: the limits of the main-board supply rails in volts, nominal ±10 %. A reading equal to
    /// a limit passes.
    /// </summary>
    public static class DiagnosisParams
    {
        public const float MB24VLowTempLowLimit = 21.6f;
        public const float MB24VLowTempHighLimit = 26.4f;
        public const float MB24VHighTempLowLimit = 21.6f;
        public const float MB24VHighTempHighLimit = 26.4f;
        public const float MB12VLowLimit = 10.8f;
        public const float MB12VHighLimit = 13.2f;
        public const float MB5VLowLimit = 4.5f;
        public const float MB5VHighLimit = 5.5f;
        public const float MB3_3VLowLimit = 2.97f;
        public const float MB3_3VHighLimit = 3.63f;
    }
}
