/*
 * Handles the SCPI commands that read and write calibration tables. Each handler first checks the
 * caller's role with CheckRole, builds a table from the parameters with ParseCalTable, and sends
 * it to the controller or the electrical module. For controller indication and temperature-field
 * tables it then stores both current controller tables through SaveCalibrationRecord. Every
 * failure queues an error and returns false; ParseCalTable and TryGetChannelCode queue their own
 * errors, so their callers just return false.
 */
using System;
using System.Globalization;
using SelreFen.Application.Core;
using SelreFen.Protocols.SCPI;
using SYLAVIO.Core;
using SYLAVIO.Core.ControllerCalibration;
using SYLAVIO.Module.Controller;
using SYLAVIO.Module.Electric;

namespace SYLAVIO.SCPI
{
    /// <summary>
    /// The calibration tables of the controller (indication, second order, temperature field) and of
    /// the electrical module. A table goes to the module, which corrects its readings with it; the
    /// controller's also go to the calibration records (TempCalibrationDataMgr): the factory record
    /// for the manufacturer, a new record for each user calibration.
    /// </summary>
    public partial class SCPICommand : SCPICommandRegister
    {
        #region 控制器标定
        /// <summary>
        /// Reads the indication table for the role and writes it to the output buffer in the common
        /// table text form. A failed read queues an execution error and writes nothing.
        /// </summary>
        private static bool GetControllerIndicationCalData(CommandInfo commandInfo)
        {
            CalibrationRole role;
            if (!CheckRole(commandInfo, out role))
                return false;
            ControllerCalibrationData data = null;
            if (!Controller.Commands.GetSelfCalibrationFinally(ref data, role))
            {
                AddMessageToErrorQueue(CustomError.Execution_Error, commandInfo);
                return false;
            }
            ScpiListener.Entity.WriteToOutBuffer(GetControllerCalString(data));
            return true;
        }

        /// <summary>
        /// The points are readings taken with the present table in force: the new table takes the
        /// readings before the correction to the actual values.
        /// </summary>
        private static bool SetControllerIndicationCalDataIncrement(CommandInfo commandInfo)
        {
            CalibrationRole role;
            if (!CheckRole(commandInfo, out role))
                return false;
            ControllerCalibrationData data = GetControllerCalData(commandInfo);
            if (data == null)
                return false;
            ControllerCalibrationData present = null;
            // The points are cloned so the converted values never overwrite the array of the
            // parsed table.
            float[] raws = (float[])data.CalPoints.Clone();
            // When the present table cannot be read, the points are used unchanged, which makes
            // this command the same as the absolute one. Otherwise Uncorrect takes each point back
            // through the present table: if the present table shows a raw 99.8 as 100.0, a point
            // sent as 100.0 becomes 99.8.
            if (Controller.Commands.GetSelfCalibrationFinally(ref present, role))
            {
                for (int i = 0; i < raws.Length; i++)
                    raws[i] = (float)present.Uncorrect(raws[i]);
            }
            return SetControllerIndication(new ControllerCalibrationData(data.UnitID, raws, data.Actuals, data.Date), role, commandInfo);
        }

        private static bool SetControllerIndicationCalDataAbsolute(CommandInfo commandInfo)
        {
            CalibrationRole role;
            if (!CheckRole(commandInfo, out role))
                return false;
            ControllerCalibrationData data = GetControllerCalData(commandInfo);
            return data != null && SetControllerIndication(data, role, commandInfo);
        }

        private static bool SetControllerIndication(ControllerCalibrationData data, CalibrationRole role, CommandInfo commandInfo)
        {
            // The Client role gets one type byte and every other role another; the byte is set on
            // the table before it is sent.
            data.Type = (role == CalibrationRole.Client) ? (byte)0x55 : (byte)0x46;
            if (!Controller.Commands.SetSelfCalibration(data, role))
            {
                AddMessageToErrorQueue(CustomError.Execution_Error, commandInfo);
                return false;
            }
            // The field table is read only so the record holds both tables. If that read fails,
            // field stays null and the record gets an empty field part, but the command still
            // succeeds.
            TemperatureFieldCalibrationData field = null;
            Controller.Commands.GetTempFieldCalibration(ref field, role);
            SaveCalibrationRecord(DataType.Indication, data, field, role);
            return true;
        }

        /// <summary>
        /// The manufacturer's second-order table: password, unit, count, points, actuals, y, m, d.
        /// </summary>
        private static bool SetControllerIndicationSecondOrderCalDataAbsolute(CommandInfo commandInfo)
        {
            // Only the factory admin password is accepted, compared ignoring case, and no role is
            // parsed. The table always gets the non-client type byte, and unlike the other
            // controller tables no calibration record is saved.
            if (!commandInfo.ParamInfo[0].Value.Equals(AuthorityManager.FacturerAdminPassword, StringComparison.OrdinalIgnoreCase))
            {
                AddMessageToErrorQueue(CustomError.PasswordError, commandInfo);
                return false;
            }
            // The unit is parameter 1, the count 2, the points 3, the actuals 4, and the year,
            // month and day 5 to 7.
            ControllerCalibrationData data = ParseCalTable(commandInfo, 1, 2);
            if (data == null)
                return false;
            data.Type = 0x46;
            if (!Controller.Commands.SetSecondOrderCalibration(data))
            {
                AddMessageToErrorQueue(CustomError.Execution_Error, commandInfo);
                return false;
            }
            return true;
        }

        private static bool GetControllerTempFieldCalibrationData(CommandInfo commandInfo)
        {
            CalibrationRole role;
            if (!CheckRole(commandInfo, out role))
                return false;
            TemperatureFieldCalibrationData data = null;
            if (!Controller.Commands.GetTempFieldCalibration(ref data, role))
            {
                AddMessageToErrorQueue(CustomError.Execution_Error, commandInfo);
                return false;
            }
            ScpiListener.Entity.WriteToOutBuffer(GetTempFieldCalString(data));
            return true;
        }

        /// <summary>
        /// Role, password, unit, room temperature, count, set points, measured values, y, m, d: the
        /// deviation of each measured value from its set point is added to the present table's
        /// actual value there; Kh/Kl stay those of the present table's nearest point.
        /// </summary>
        private static bool SetControllerTempFieldCalibrationDataIncrement(CommandInfo commandInfo)
        {
            CalibrationRole role;
            if (!CheckRole(commandInfo, out role))
                return false;
            float room;
            // The room temperature (parameter 3) is parsed before the table, so a bad value fails
            // early. It ends up only in the new field table's EnvironmentTemperature.
            if (!float.TryParse(commandInfo.ParamInfo[3].Value, NumberStyles.Float, CultureInfo.InvariantCulture, out room))
            {
                BeepError();
                AddMessageToErrorQueue(ExecutionError.parameter_error, commandInfo);
                return false;
            }
            // The unit is parameter 2, the count 4, the set points 5, the measured values 6 and
            // the date 7 to 9. CalPoints then holds the set points and Actuals the measured
            // values.
            ControllerCalibrationData data = ParseCalTable(commandInfo, 2, 4);
            if (data == null)
                return false;
            TemperatureFieldCalibrationData present = null;
            if (!Controller.Commands.GetTempFieldCalibration(ref present, role))
            {
                AddMessageToErrorQueue(CustomError.Execution_Error, commandInfo);
                return false;
            }

            int count = data.CalPointCount;
            float[] actuals = new float[count], khs = new float[count], kls = new float[count];
            for (int i = 0; i < count; i++)
            {
                int near = 0;
                // The search covers only indices valid in CalPoints, Khs and Kls alike. Because
                // the test is a strict less-than, it keeps the first of equally near points. When
                // fewer than two points exist, near stays 0.
                for (int j = 1; j < Math.Min(present.CalPointCount, Math.Min(present.Khs.Length, present.Kls.Length)); j++)
                    if (Math.Abs(present.CalPoints[j] - data.CalPoints[i]) < Math.Abs(present.CalPoints[near] - data.CalPoints[i]))
                        near = j;
                // Example: set point 100, measured 100.3 and a present table giving Correct(100) =
                // 100.05 yield 100.05 + 100.3 − 100 = 100.35.
                actuals[i] = (float)present.Correct(data.CalPoints[i]) + data.Actuals[i] - data.CalPoints[i];
                // If the present Kh or Kl array has no entry at near, a factor of 1 is used.
                khs[i] = present.Khs.Length > near ? present.Khs[near] : 1;
                kls[i] = present.Kls.Length > near ? present.Kls[near] : 1;
            }
            // The range limits and Opt_height come from the present table; only the points,
            // actuals, factors, date, room temperature and type are new.
            TemperatureFieldCalibrationData field = new TemperatureFieldCalibrationData(data.UnitID, present.InnerLRV, present.InnerURV,
                data.CalPoints, actuals, khs, kls, data.Date);
            field.Opt_height = present.Opt_height;
            field.EnvironmentTemperature = room;
            field.Type = (role == CalibrationRole.Client) ? (byte)0x55 : (byte)0x46;
            if (!Controller.Entity.SetAxialTempCorrectionAbsolute(field, role))
            {
                AddMessageToErrorQueue(CustomError.Execution_Error, commandInfo);
                return false;
            }
            ControllerCalibrationData indication = null;
            // The indication table is read only for the record. A failed read leaves it null, and
            // the record gets an empty indication part.
            Controller.Commands.GetSelfCalibrationFinally(ref indication, role);
            SaveCalibrationRecord(DataType.FieldTemperature, indication, field, role);
            return true;
        }

        /// <summary>
        /// Keeps the tables in the calibration records: the manufacturer's over the factory record
        /// (the controller then uses it), a user's as a new record that the controller uses.
        /// </summary>
        private static void SaveCalibrationRecord(DataType type, ControllerCalibrationData indication, TemperatureFieldCalibrationData field, CalibrationRole role)
        {
            // A missing table is stored as an empty byte array, so a record is always written. The
            // indication bytes fill both indication slots of the record.
            byte[] indicationData = indication != null ? indication.Datagram : new byte[0];
            byte[] fieldData = field != null ? field.Datagram : new byte[0];
            // Every role except Client overwrites the record under the factory Guid and sets the
            // settings to row 0 with no user calibration. Client adds a new record under a new
            // Guid, and the row id returned by the add becomes the one in use.
            if (role != CalibrationRole.Client)
            {
                TempCalibrationDataMgr.UpdateOtherCalDataInfo(new CalibrationDataInfo(CalibrationDataInfo.FactoryGuid, type,
                    string.Empty, string.Empty, string.Empty, indicationData, indicationData, fieldData, DateTimeEx.Now.Date),
                    CalibrationDataInfo.FactoryGuid);
                ControllerCalibrationSetting.UsedCalibrationRowid = 0;
                ControllerCalibrationSetting.UserCalibrated = false;
            }
            else
            {
                ControllerCalibrationSetting.UsedCalibrationRowid = TempCalibrationDataMgr.AddCalDataInfo(new CalibrationDataInfo(Guid.NewGuid(), type,
                    string.Empty, string.Empty, string.Empty, indicationData, indicationData, fieldData, DateTimeEx.Now.Date));
                ControllerCalibrationSetting.UserCalibrated = true;
            }
        }

        /// <summary>
        /// A table from the parameters: the unit (or range) at unitIndex; from index on the count,
        /// the quoted points and actuals, y, m, d.
        /// </summary>
        private static ControllerCalibrationData ParseCalTable(CommandInfo commandInfo, int unitIndex, int index)
        {
            float unit, count, y, m, d;
            // All numbers are parsed with the invariant culture, so the decimal separator is
            // always a dot. The lists at index + 1 and index + 2 are read later, once the count is
            // known.
            if (!float.TryParse(commandInfo.ParamInfo[unitIndex].Value, NumberStyles.Float, CultureInfo.InvariantCulture, out unit) ||
                !float.TryParse(commandInfo.ParamInfo[index].Value, NumberStyles.Float, CultureInfo.InvariantCulture, out count) ||
                !float.TryParse(commandInfo.ParamInfo[index + 3].Value, NumberStyles.Float, CultureInfo.InvariantCulture, out y) ||
                !float.TryParse(commandInfo.ParamInfo[index + 4].Value, NumberStyles.Float, CultureInfo.InvariantCulture, out m) ||
                !float.TryParse(commandInfo.ParamInfo[index + 5].Value, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
            {
                BeepError();
                AddMessageToErrorQueue(ExecutionError.parameter_error, commandInfo);
                return null;
            }
            // DecimalRound turns the count into a whole number. Only 1 to 255 points and a unit of
            // 0 to 65535 are accepted, which keeps the later ushort cast in range.
            int pointCount = ScpiListener.DecimalRound(count);
            if (pointCount <= 0 || pointCount > byte.MaxValue || unit < 0 || unit > ushort.MaxValue)
            {
                BeepError();
                AddMessageToErrorQueue(CommandError.Parameter_Not_Allowed, commandInfo);
                return null;
            }

            float[] calPoints = new float[pointCount];
            float[] actuals = new float[pointCount];
            // Both lists are read into arrays sized by the count, so the points and actuals always
            // have the same length.
            if (!TryParseFloatList(commandInfo.ParamInfo[index + 1].Value, calPoints) ||
                !TryParseFloatList(commandInfo.ParamInfo[index + 2].Value, actuals))
            {
                BeepError();
                AddMessageToErrorQueue(ExecutionError.parameter_error, commandInfo);
                return null;
            }

            DateTime date;
            try
            {
                // An impossible date, such as month 13 or 30 February, makes the DateTime
                // constructor throw and is reported as data out of range.
                date = new DateTime(ScpiListener.DecimalRound(y), ScpiListener.DecimalRound(m), ScpiListener.DecimalRound(d));
            }
            catch (ArgumentOutOfRangeException)
            {
                BeepError();
                AddMessageToErrorQueue(ExecutionError.data_out_of_range, commandInfo);
                return null;
            }
            return new ControllerCalibrationData((ushort)ScpiListener.DecimalRound(unit), calPoints, actuals, date);
        }
        #endregion

        #region 电测标定
        /// <summary>
        /// Role, password, channel code, range, count, points (what the module read), actuals (the
        /// standard's values), y, m, d.
        /// </summary>
        private static bool SetCalibrateData(CommandInfo commandInfo)
        {
            CalibrationRole role;
            byte code;
            // The role is parameter 0 and the channel code parameter 2. ParseCalTable then takes
            // the range at 3 as the table's unit, the count at 4, the points at 5, the actuals at
            // 6 and the date at 7 to 9.
            if (!CheckRole(commandInfo, out role) || !TryGetChannelCode(commandInfo, 2, out code))
                return false;
            ControllerCalibrationData data = ParseCalTable(commandInfo, 3, 4);
            if (data == null)
                return false;
            data.Type = (role == CalibrationRole.Client) ? (byte)0x55 : (byte)0x46;
            // The last argument is true only for the Manufactor role, and no calibration record is
            // kept for module tables.
            if (!Electricity.Entity.SetCalibrationData(code, data, role == CalibrationRole.Manufactor))
            {
                AddMessageToErrorQueue(CustomError.Calibration_error, commandInfo);
                return false;
            }
            return true;
        }

        /// <summary>
        /// The table of a channel code: range, count, points, actuals, y, m, d.
        /// </summary>
        private static bool GetCalibrationData(CommandInfo commandInfo)
        {
            CalibrationRole role;
            byte code;
            if (!CheckRole(commandInfo, out role) || !TryGetChannelCode(commandInfo, 2, out code))
                return false;
            // Uses the same role flag as SetCalibrateData. The reply uses the controller table's
            // text form, so both kinds of table read back alike.
            ControllerCalibrationData data = Electricity.Entity.GetCalibrationData(code, role == CalibrationRole.Manufactor);
            if (data == null)
            {
                AddMessageToErrorQueue(CustomError.Calibration_error, commandInfo);
                return false;
            }
            ScpiListener.Entity.WriteToOutBuffer(GetControllerCalString(data));
            return true;
        }

        private static bool RestoreToFactoryCalibration(CommandInfo commandInfo)
        {
            byte code;
            // The channel code is parameter 0, and no role or password is checked before
            // restoring.
            if (!TryGetChannelCode(commandInfo, 0, out code))
                return false;
            if (!Electricity.Entity.RestoreFactoryCalibration(code))
            {
                AddMessageToErrorQueue(CustomError.Calibration_error, commandInfo);
                return false;
            }
            return true;
        }

        /// <summary>
        /// The channel code of the parameter; false (error queued) when the module does not answer
        /// or the code is no byte.
        /// </summary>
        private static bool TryGetChannelCode(CommandInfo commandInfo, int index, out byte code)
        {
            code = 0;
            float value;
            // The online test comes first, so with the module offline the reply is a connection
            // error whatever the parameter holds.
            if (!Electricity.Entity.IsOnline)
            {
                AddMessageToErrorQueue(CustomError.Internal_module_is_not_connected, commandInfo);
                return false;
            }
            // The value is rounded before the range test, so 256 or −1 is rejected.
            if (!float.TryParse(commandInfo.ParamInfo[index].Value, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ||
                ScpiListener.DecimalRound(value) < 0 || ScpiListener.DecimalRound(value) > byte.MaxValue)
            {
                BeepError();
                AddMessageToErrorQueue(ExecutionError.data_out_of_range, commandInfo);
                return false;
            }
            code = (byte)ScpiListener.DecimalRound(value);
            return true;
        }
        #endregion
    }
}
