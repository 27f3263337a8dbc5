namespace SYLAVIO.Diagnosis
{
    /// <summary>
    /// 诊断异常代号: the error codes of the main-board supply checks. The texts are
    /// "Diagnosis_&lt;code&gt;" in the language files; the high-temperature 24 V check shares the 101
    /// text. The power-on checks use 106 (Wi-Fi) to 109 (SD card mounted).
    /// </summary>
    public static class DiagnosisConstDefine
    {
        public const ushort AD_24V = 101;
        public const ushort AD_HighTemperature_24V = 102;
        public const ushort AD_12V = 103;
        public const ushort AD_5V = 104;
        public const ushort AD_3_3V = 105;
    }
}
