// Stand-in for the electrical module's calibration: for each channel code (the function and
// channel of a reading) the factory table and the field (user's) table, kept in its calibration
// memory (ElectricBoardCalibration.ini beside the program). The module corrects its readings of a
// code with the field table (the factory one until a user writes one); without either it gives
// them as measured. A preset puts the factory table back as the field one.
using SYLAVIO.Core.ControllerCalibration;

namespace Stubs.Devices
{
    public static class ElectricBoardCalibration
    {
        private static readonly CalibrationMemory memory = new CalibrationMemory("ElectricBoard");

        private static string Name(byte code, bool factory)
        {
            return code.ToString("X2") + (factory ? ".F" : ".U");
        }

        /// <summary>
        /// The table of the code; null if none was written.
        /// </summary>
        public static ControllerCalibrationData Read(byte code, bool factory)
        {
            return ControllerCalibrationData.Parse(memory.Get(Name(code, factory)));
        }

        /// <summary>
        /// Writes the field table, and with factory the factory table too.
        /// </summary>
        public static void Write(byte code, ControllerCalibrationData data, bool factory)
        {
            if (factory)
                memory.Set(Name(code, true), data.Datagram);
            memory.Set(Name(code, false), data.Datagram);
        }

        public static void Preset(byte code)
        {
            memory.Set(Name(code, false), memory.Get(Name(code, true)));
        }

        /// <summary>
        /// The corrected reading of the code.
        /// </summary>
        public static double Correct(byte code, double raw)
        {
            ControllerCalibrationData table = Read(code, false) ?? Read(code, true);
            return table == null || double.IsNaN(raw) ? raw : table.Correct(raw);
        }
    }
}
