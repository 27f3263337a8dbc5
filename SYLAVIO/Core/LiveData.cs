namespace SYLAVIO.Core
{
    /// <summary>
    /// The controller's live readings (SYLAVIO.Module.Controller.LiveData) under the names the
    /// screens outside that namespace use.
    /// </summary>
    public static class LiveData
    {
        public static class ControlRelatedData
        {
            public static float SupplyVoltage
            {
                get { return SYLAVIO.Module.Controller.LiveData.ControlRelatedData.SupplyVoltage; }
            }
        }

        public static class DiagnosisData
        {
            public static float ACFrequency
            {
                get { return SYLAVIO.Module.Controller.LiveData.DiagnosisData.ACFrequency; }
            }
        }
    }
}
