namespace SYLAVIO.UI.Setup.Service.ControllerCal
{
    /// <summary>
    /// What a run of the temperature-field calibration measured at each set point.
    /// </summary>
    public class TemperatureFieldDataSave
    {
        public float[] SetPoints { get; set; }

        /// <summary>
        /// Internal reference minus the set point.
        /// </summary>
        public float[] SetDiffPoints { get; set; }

        public float[] ExtRefValues { get; set; }

        /// <summary>
        /// Change of the external reference from the set point before.
        /// </summary>
        public float[] MoveValues { get; set; }

        public float[] IntRefValues { get; set; }

        /// <summary>
        /// External minus internal reference.
        /// </summary>
        public float[] DiffTempValues { get; set; }

        /// <summary>
        /// Room temperature.
        /// </summary>
        public float[] TairTempValues { get; set; }

        /// <summary>
        /// Shares of the upper and the lower heater.
        /// </summary>
        public float[] OutHValues { get; set; }

        public float[] OutLValues { get; set; }

        /// <summary>
        /// The correction the board applied to the internal reference.
        /// </summary>
        public float[] OfValues { get; set; }

        /// <summary>
        /// Supply voltage.
        /// </summary>
        public float[] UValues { get; set; }

        /// <summary>
        /// Heater current (the simulated board measures none, so it stays empty).
        /// </summary>
        public float[] IValues { get; set; }
    }
}
