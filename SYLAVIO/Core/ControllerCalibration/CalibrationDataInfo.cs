using System;

namespace SYLAVIO.Core.ControllerCalibration
{
    /// <summary>
    /// A calibration record of the controller: its header and the tables (datagrams) it gave.
    /// </summary>
    public class CalibrationDataInfo : CalibrationHeader
    {
        /// <summary>
        /// The id of the factory record.
        /// </summary>
        public static readonly Guid FactoryGuid = Guid.Empty;

        public CalibrationDataInfo(Guid id, DataType type, string name, string @operator, string note,
            byte[] indicationData, byte[] indicationShowData, byte[] tempFieldData, DateTime date)
        {
            Id = id;
            DataType = type;
            Name = name;
            Operator = @operator;
            Note = note;
            IndicationData = indicationData;
            IndicationShowData = indicationShowData;
            TempFieldData = tempFieldData;
            CalibrateDate = date;
        }

        /// <summary>
        /// The indication table written to the controller.
        /// </summary>
        public byte[] IndicationData { get; set; }

        /// <summary>
        /// The indication table as the calibration showed it.
        /// </summary>
        public byte[] IndicationShowData { get; set; }

        public byte[] TempFieldData { get; set; }
    }
}
