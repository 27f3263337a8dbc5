using System;
using SYLAVIO.Core.ControllerCalibration;
using Stubs.Devices;

namespace SYLAVIO.Module.Controller
{
    /// <summary>
    /// The calibration commands of the control board: its indication and temperature-field tables,
    /// the factory's and the user's. A factory table is written as the user's too.
    /// </summary>
    public class ControllerCommands
    {
        /// <summary>
        /// The indication table of the role; false (data null) when the board has none.
        /// </summary>
        public bool GetSelfCalibrationFinally(ref ControllerCalibrationData data, CalibrationRole role)
        {
            data = ControllerCalibrationData.Parse(ControllerBoardCalibration.Read(
                role == CalibrationRole.Manufactor ? ControllerBoardCalibration.IndicationFactory : ControllerBoardCalibration.IndicationUser));
            return data != null;
        }

        public bool SetSelfCalibration(ControllerCalibrationData data, CalibrationRole role)
        {
            return Write(ControllerBoardCalibration.IndicationFactory, ControllerBoardCalibration.IndicationUser, data, role);
        }

        /// <summary>
        /// The factory's second-order indication table.
        /// </summary>
        public bool SetSecondOrderCalibration(ControllerCalibrationData data)
        {
            if (data == null)
                return false;
            ControllerBoardCalibration.Write(ControllerBoardCalibration.SecondOrderFactory, data.Datagram);
            return true;
        }

        /// <summary>
        /// The temperature-field table of the role; false (data null) when the board has none.
        /// </summary>
        public bool GetTempFieldCalibration(ref TemperatureFieldCalibrationData data, CalibrationRole role)
        {
            data = TemperatureFieldCalibrationData.Parse(ControllerBoardCalibration.Read(
                role == CalibrationRole.Manufactor ? ControllerBoardCalibration.FieldFactory : ControllerBoardCalibration.FieldUser));
            return data != null;
        }

        public bool SetTempFieldCalibration(TemperatureFieldCalibrationData data, CalibrationRole role)
        {
            return Write(ControllerBoardCalibration.FieldFactory, ControllerBoardCalibration.FieldUser, data, role);
        }

        /// <summary>
        /// Puts the factory tables back as the user's; false when the board has none of them.
        /// </summary>
        public bool RestoreControllerCalibrationInfo(ControllerCalibrationItem item)
        {
            if (!Enum.IsDefined(typeof(ControllerCalibrationItem), item))
                return false;
            bool restored = false;
            if (item != ControllerCalibrationItem.TemperatureField)
                restored |= Restore(ControllerBoardCalibration.IndicationFactory, ControllerBoardCalibration.IndicationUser);
            if (item != ControllerCalibrationItem.Indication)
                restored |= Restore(ControllerBoardCalibration.FieldFactory, ControllerBoardCalibration.FieldUser);
            if (restored)
                ControllerCalibrationSetting.UserCalibrated = false;
            return restored;
        }

        private static bool Restore(string factory, string user)
        {
            byte[] data = ControllerBoardCalibration.Read(factory);
            if (data == null)
                return false;
            ControllerBoardCalibration.Write(user, data);
            return true;
        }

        private static bool Write(string factory, string user, ControllerCalibrationData data, CalibrationRole role)
        {
            if (data == null)
                return false;
            if (role == CalibrationRole.Manufactor)
                ControllerBoardCalibration.Write(factory, data.Datagram);
            ControllerBoardCalibration.Write(user, data.Datagram);
            return true;
        }
    }
}
