using System;

namespace SYLAVIO.Core.ControllerCalibration
{
    /// <summary>
    /// What the list of calibration records shows of one.
    /// </summary>
    public class CalibrationHeader
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        public DateTime CalibrateDate { get; set; }

        public string Operator { get; set; }

        public string Note { get; set; }

        public DataType DataType { get; set; }
    }
}
