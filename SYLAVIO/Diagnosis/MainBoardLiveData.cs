/*
 * Holds one snapshot of four main-board supply voltages as plain read-write floats, which
 * SelfTestManager creates and then refreshes from its periodic ADC sampling.
 */
namespace SYLAVIO.Diagnosis
{
    public class MainBoardLiveData
    {
        private float _sysVoltage;
        private float _voltage_5V;
        private float _voltage_3_3V;
        private float _voltage_12V;

        public float SysVoltage
        {
            get { return _sysVoltage; }
            set { _sysVoltage = value; }
        }

        public float Voltage_5V
        {
            get
            {
                return _voltage_5V;
            }
            set
            {
                _voltage_5V = value;
            }
        }

        public float Voltage_3_3V
        {
            get
            {
                return _voltage_3_3V;
            }
            set
            {
                _voltage_3_3V = value;
            }
        }

        public float Voltage_12V
        {
            get
            {
                return _voltage_12V;
            }
            set
            {
                _voltage_12V = value;
            }
        }

        /// <summary>
        /// The arguments come in the order system, 5 V, 3.3 V, 12 V, while the body assigns them in
        /// another order; each still lands in its matching field.
        /// </summary>
        public MainBoardLiveData(float sysVol, float vol_5V, float vol_3_3V, float vol_12V)
        {
            _sysVoltage = sysVol;
            _voltage_12V = vol_12V;
            _voltage_3_3V = vol_3_3V;
            _voltage_5V = vol_5V;
        }
    }
}
