/*
 * Implements SCPI command handlers for temperature-field calibration of a controller. Each handler
 * reads positional string parameters from CommandInfo, checks them, and then either calls
 * Controller, TempFieldCalibrationMgr or TempCalibrationDataMgr, or writes a comma- and
 * semicolon-separated reply to ScpiListener.Entity's output buffer. On bad input or a failed call,
 * most handlers add an entry to the error queue and return false. TempFieldCalibrationDataRestore
 * and SaveTempFieldCalData instead return the underlying result without queuing anything. Shared
 * helpers do the common work: TryParseFloatList parses delimited number lists, CheckRole checks
 * the password and picks the role, and GetControllerCalString and GetTempFieldCalString serialize
 * calibration data for the query replies.
 */
namespace SYLAVIO.SCPI
{
    using System;
    using System.Collections.Generic;
    using System.Text;

    using SYLAVIO.Core;
    using SYLAVIO.Core.Module;
    using SYLAVIO.Core.ConfigManager;
    using SYLAVIO.Core.Datum;
    using SYLAVIO.Core.Mobile;

    using SYLAVIO.Module.Controller;

    using SelreFen.Comm;
    using SelreFen.Protocols.SCPI;
    using SelreFen.Application.Core;

    using SYLAVIO.Core.ControllerCalibration;
    using SYLAVIO.UI.Setup.Service.ControllerCal;
    public partial class SCPICommand : SCPICommandRegister
    {
        #region create reference
        /// <summary>
        /// Parameter layout: 0 is the role name and 1 the password (both read by CheckRole), 2 the
        /// device type, 3 and 4 the inner LRV and URV, 5 the point count, 6 to 9 four delimited
        /// lists of that length, and 10 to 12 year, month and day. Exceptions from the plain Parse
        /// calls below are not caught here and propagate to the caller.
        /// </summary>
        private static bool  SetControllerTempFieldCalibrationDataAbsolute(CommandInfo commandInfo)
        {
            ushort deviceType = ushort.Parse(commandInfo.ParamInfo[2].Value);
            float innerLRV = float.Parse(commandInfo.ParamInfo[3].Value);
            float innerURV = float.Parse(commandInfo.ParamInfo[4].Value);
            byte pointCount = byte.Parse(commandInfo.ParamInfo[5].Value);
            // A zero count is rejected early, because every later array is sized by it.
            if (pointCount == 0)
            {
                AddMessageToErrorQueue(CommandError.Parameter_Not_Allowed, commandInfo);
                return false;
            }

            float[] calPoints = new float[pointCount];
            float[] actuals = new float[pointCount];
            float[] khs = new float[pointCount];
            float[] kls = new float[pointCount];
            // Each list must hold at least pointCount numbers. Extra entries are ignored by
            // TryParseFloatList, and the first list that falls short stops the chain.
            if (!TryParseFloatList(commandInfo.ParamInfo[6].Value, calPoints) ||
                !TryParseFloatList(commandInfo.ParamInfo[7].Value, actuals) ||
                !TryParseFloatList(commandInfo.ParamInfo[8].Value, khs) ||
                !TryParseFloatList(commandInfo.ParamInfo[9].Value, kls))
            {
                AddMessageToErrorQueue(ExecutionError.parameter_error, commandInfo);
                return false;
            }

            // Each date part is read as a float and rounded through DecimalRound, so a value such
            // as 3.0 still yields the integer 3.
            int y = ScpiListener.DecimalRound(float.Parse(commandInfo.ParamInfo[10].Value));
            int m = ScpiListener.DecimalRound(float.Parse(commandInfo.ParamInfo[11].Value));
            int d = ScpiListener.DecimalRound(float.Parse(commandInfo.ParamInfo[12].Value));

            // The current local time is appended to the given date, giving for example "Y-M-D
            // 14:05:09". An impossible day or month makes DateTime.Parse throw, and that is
            // reported as data_out_of_range.
            string datetimeStr = string.Format("{0}-{1}-{2} {3}", y, m, d, DateTime.Now.ToLongTimeString());
            DateTime date = DateTime.MinValue;
            try
            {
                date = DateTime.Parse(datetimeStr);
            }
            catch
            {
                AddMessageToErrorQueue(ExecutionError.data_out_of_range, commandInfo);
                return false;
            }

            TemperatureFieldCalibrationData calData = new
                TemperatureFieldCalibrationData(deviceType, innerLRV, innerURV, calPoints, actuals, khs, kls, date);

            // The role and password are checked only after all parameters parse, so a malformed
            // command reports a parameter error before any password error. CheckRole queues its
            // own error, so nothing more is queued here.
            CalibrationRole role;
            if (!CheckRole(commandInfo, out role))
            {
                return false;
            }

            // The Type byte depends only on the role: a client gets one value and every other role
            // gets the other.
            calData.Type = (role == CalibrationRole.Client) ? (byte)0x55 : (byte)0x46;
            if (!Controller.Entity.SetAxialTempCorrectionAbsolute(calData, role))
            {
                AddMessageToErrorQueue(CustomError.Execution_Error, commandInfo);
                return false;
            }

            // For any role other than Client, the accepted data is also stored as the factory
            // calibration record. The record is built and saved only after the controller has
            // taken the data.
            if (role != CalibrationRole.Client)
            {
                try
                {
                    // Clearing the used row id and the user-calibrated flag makes the settings
                    // stop pointing at a user calibration.
                    ControllerCalibrationSetting.UsedCalibrationRowid = 0;
                    ControllerCalibrationSetting.UserCalibrated = false;
                    CalibrationDataInfo dataInfo = new
                        CalibrationDataInfo(CalibrationDataInfo.FactoryGuid, SYLAVIO.Core.ControllerCalibration.DataType.FieldTemperature,
                        string.Empty, string.Empty, string.Empty, new byte[] { }, new byte[] { },
                        new byte[] { }, DateTimeEx.Now.Date);
                    dataInfo.TempFieldData = calData.Datagram;

                    ControllerCalibrationData calPointsData = null;
                    Controller.Commands.GetSelfCalibrationFinally(ref calPointsData, CalibrationRole.Manufactor);
                    // The range data uses the controller's InnerLRV and InnerURV for both the
                    // points and the actuals, in degrees C, so for example {-40, 150} maps onto
                    // itself.
                    float[] points = new float[2] { Controller.Entity.InnerLRV, Controller.Entity.InnerURV };
                    ControllerCalibrationData rangeData = new
                        ControllerCalibrationData((ushort)TemperatureUnit.C.Id, points, points, DateTimeEx.Now.Date);

                    dataInfo.IndicationShowData = (calPointsData != null && calPointsData.CalPointCount != 0) ?
                        calPointsData.Datagram : rangeData.Datagram;
                    dataInfo.IndicationData = rangeData.Datagram;

                    // Any exception while building or saving the factory record is swallowed. The
                    // command then still returns true, because the controller already accepted the
                    // data.
                    TempCalibrationDataMgr.UpdateOtherCalDataInfo(dataInfo, CalibrationDataInfo.FactoryGuid);
                }
                catch
                {
                    ;
                }
            }

            return true;
        }

        private static bool GetPeriodCount(CommandInfo commandInfo)
        {
            // The reply is the bare total count as decimal text.
            ScpiListener.Entity.WriteToOutBuffer(string.Format("{0}", TempCalibrationDataMgr.GetTotalCount()));
            return true;
        }

        private static bool GetPeriodHeaders(CommandInfo commandInfo)
        {
            // Each header becomes six comma-separated fields: id, name, short date, operator, note
            // and the numeric data type.
            List<CalibrationHeader> headers = TempCalibrationDataMgr.GetCalibrationDataHeaders();
            List<string> lists = new List<string>();
            foreach (CalibrationHeader header in headers)
            {
                string headerLine = string.Format("{0},{1},{2},{3},{4},{5}", header.Id, header.Name, header.CalibrateDate.ToShortDateString(),
                                        header.Operator, header.Note, (byte)header.DataType);
                lists.Add(headerLine);
            }

            StringBuilder strBuilder = new StringBuilder();
            // Every header line ends with ';', including the last one. Two headers therefore give
            // "h1;h2;", and no headers give an empty reply.
            foreach (string str in lists)
            {
                strBuilder.Append(string.Format("{0};", str));
            }

            ScpiListener.Entity.WriteToOutBuffer(strBuilder.ToString());
            return true;
        }

        private static bool GetPeriodCalInfo(CommandInfo commandInfo)
        {
            Guid id;
            try
            {
                // The Guid constructor throws on any malformed text, and that exception is mapped
                // to parameter_error.
                id = new Guid(commandInfo.ParamInfo[0].Value);
            }
            catch
            {
                AddMessageToErrorQueue(ExecutionError.parameter_error, commandInfo);
                return false;
            }

            // An unknown id returns null and is reported as a parameter error, the same as a
            // malformed id.
            CalibrationDataInfo dataInfo = TempCalibrationDataMgr.GetCalDataInfo(id);
            if (dataInfo == null)
            {
                AddMessageToErrorQueue(ExecutionError.parameter_error, commandInfo);
                return false;
            }
            // The stored indication datagram is parsed as plain controller data, and the field
            // datagram as temperature-field data. The two are serialized and joined by ';'.
            ControllerCalibrationData data = ControllerCalibrationData.Parse(dataInfo.IndicationData);
            TemperatureFieldCalibrationData field = TemperatureFieldCalibrationData.Parse(dataInfo.TempFieldData);

            string strController = GetControllerCalString(data);
            string fieldString = GetTempFieldCalString(field);

            ScpiListener.Entity.WriteToOutBuffer(string.Format("{0};{1}", strController, fieldString));
            return true;
        }

        private static bool TempFieldCalibrationDataRestore(CommandInfo commandInfo)
        {
            // The byte is cast to ControllerCalibrationItem without a range check. A false result
            // from the restore is returned without queuing an error.
            byte item = byte.Parse(commandInfo.ParamInfo[0].Value);
            return Controller.Commands.RestoreControllerCalibrationInfo((ControllerCalibrationItem)item);
        }

        private static bool SetTempFieldCalPhaseStart(CommandInfo commandInfo)
        {
            // The phase name is matched case-insensitively: "P1" starts phase 1 and "P2" starts
            // phase 2. Any other text is a parameter error.
            if (commandInfo.ParamInfo[0].Value.Equals("P1", StringComparison.OrdinalIgnoreCase))
            {
                if (TempFieldCalibrationMgr.PhaseStart(1))
                    return true;
                else
                {
                    AddMessageToErrorQueue(ExecutionError.execution_error,
                        commandInfo);
                    return false;
                }
            }
            else if (commandInfo.ParamInfo[0].Value.Equals("P2", StringComparison.OrdinalIgnoreCase))
            {
                if (TempFieldCalibrationMgr.PhaseStart(2))
                    return true;
                else
                {
                    AddMessageToErrorQueue(ExecutionError.execution_error,
                        commandInfo);
                    return false;
                }
            }
            else
            {
                AddMessageToErrorQueue(ExecutionError.parameter_error, commandInfo);
                return false;
            }
        }

        private static bool QueryTempFieldStageInfo(CommandInfo commandInfo)
        {
            // The reply has four fields: the phase and status as numeric bytes, the current
            // calibration index and the current setpoint.
            string strBack = string.Format("{0},{1},{2},{3}", (byte)TempFieldCalibrationMgr.Phase,
                (byte)TempFieldCalibrationMgr.Status, TempFieldCalibrationMgr.CalIndex, TempFieldCalibrationMgr.CurrentSetpoint);
            ScpiListener.Entity.WriteToOutBuffer(strBack);
            return true;
        }

        private static bool QueryTempFieldPh1CaledData(CommandInfo commandInfo)
        {
            float[] setpoints, extRefs, khs, kls;
            // The manager fills the four arrays only when it returns true, and otherwise the
            // command fails with execution_error.
            if (TempFieldCalibrationMgr.GetPhaseOneCaledData(out setpoints, out extRefs, out khs, out kls))
            {
                StringBuilder sbSetpoints = new StringBuilder();
                StringBuilder sbExtRefs = new StringBuilder();
                StringBuilder sbKhs = new StringBuilder();
                StringBuilder sbKls = new StringBuilder();

                // All four arrays are indexed by the setpoint count, so the other three must be at
                // least as long as setpoints.
                int count = setpoints.Length;
                for (int i = 0; i < count; i++)
                {
                    sbSetpoints.Append(string.Format("{0},", setpoints[i]));
                    sbExtRefs.Append(string.Format("{0},", extRefs[i]));
                    sbKhs.Append(string.Format("{0},", khs[i]));
                    sbKls.Append(string.Format("{0},", kls[i]));
                }

                // The trailing comma is trimmed from each list only when at least one value was
                // written. For count 0 the reply is "0,,,,".
                if (count > 0)
                {
                    sbSetpoints.Remove(sbSetpoints.Length - 1, 1);
                    sbExtRefs.Remove(sbExtRefs.Length - 1, 1);
                    sbKhs.Remove(sbKhs.Length - 1, 1);
                    sbKls.Remove(sbKls.Length - 1, 1);
                }

                // The lists are flattened after the count without their own delimiters. For two
                // points the reply is "2,s1,s2,e1,e2,h1,h2,l1,l2", and a client splits it by the
                // leading count.
                string strBack = string.Format("{0},{1},{2},{3},{4}",
                    count, sbSetpoints.ToString(), sbExtRefs.ToString(), sbKhs.ToString(), sbKls.ToString());

                ScpiListener.Entity.WriteToOutBuffer(strBack);
                return true;
            }
            else
            {
                AddMessageToErrorQueue(ExecutionError.execution_error,
                    commandInfo);
                return false;
            }
        }

        private static bool GetCurrentTempFieldCalData(CommandInfo commandInfo)
        {
            ControllerCalibrationData controllerData = null;
            TemperatureFieldCalibrationData tempFieldData = null;
            if (TempFieldCalibrationMgr.GetCaledData(ref controllerData, ref tempFieldData))
            {
                string strController = GetControllerCalString(controllerData);
                string strTempField = GetTempFieldCalString(tempFieldData);

                ScpiListener.Entity.WriteToOutBuffer(string.Format("{0};{1}", strController, strTempField));
                return true;
            }
            else
            {
                AddMessageToErrorQueue(ExecutionError.execution_error,
                    commandInfo);
                return false;
            }
        }

        private static bool GetTempFieldShowData(CommandInfo commandInfo)
        {
            TemperatureFieldDataSave temp = new TemperatureFieldDataSave();
            // The reply is the point count and the controller's temperature unit id, followed by
            // twelve quoted lists in the order below.
            if (TempFieldCalibrationMgr.GetShowData(ref temp))
            {
                // The count comes from SetPoints alone. The other arrays are serialized at
                // whatever length they have.
                int count = temp.SetPoints.Length;
                int unit_id = Controller.Entity.TemperatureUnit.Id;

                List<string> list = new List<string>();
                list.Add(GetListQuoteStr(temp.SetPoints));
                list.Add(GetListQuoteStr(temp.SetDiffPoints));
                list.Add(GetListQuoteStr(temp.ExtRefValues));
                list.Add(GetListQuoteStr(temp.MoveValues));
                list.Add(GetListQuoteStr(temp.IntRefValues));
                list.Add(GetListQuoteStr(temp.DiffTempValues));
                list.Add(GetListQuoteStr(temp.TairTempValues));
                list.Add(GetListQuoteStr(temp.OutHValues));
                list.Add(GetListQuoteStr(temp.OutLValues));
                list.Add(GetListQuoteStr(temp.OfValues));
                list.Add(GetListQuoteStr(temp.UValues));
                list.Add(GetListQuoteStr(temp.IValues));

                StringBuilder sb = new StringBuilder();
                sb.Append(count.ToString());
                sb.Append(',');
                sb.Append(unit_id.ToString());
                sb.Append(',');
                foreach (string quote in list)
                {
                    sb.Append(quote);
                    sb.Append(',');
                }
                // This removes the comma after the last quoted list. The list always holds twelve
                // entries, so a trailing comma is always there to remove.
                sb.Remove(sb.Length - 1, 1);

                ScpiListener.Entity.WriteToOutBuffer(sb.ToString());
                return true;
            }
            else
            {
                AddMessageToErrorQueue(ExecutionError.execution_error,
                    commandInfo);
                return false;
            }
        }

        /// <summary>
        /// Wraps the values in double quotes, separated by commas. For example {1.5, 2} becomes
        /// "1.5,2" with the quotes, and a null or empty array becomes just two quote characters.
        /// </summary>
        private static string GetListQuoteStr(float[] datas)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append('\"');
            if (datas != null && datas.Length > 0)
            {
                foreach (float f in datas)
                {
                    sb.Append(f.ToString());
                    sb.Append(',');
                }
                sb.Remove(sb.Length - 1, 1);
            }
            sb.Append('\"');

            return sb.ToString();
        }

        private static bool SaveTempFieldCalData(CommandInfo commandInfo)
        {
            // Phase -1 is passed to the manager as the save request. Its result is returned
            // without queuing an error.
            return TempFieldCalibrationMgr.PhaseStart(-1);
        }

        private static bool ResetTempFieldFacCalSetpoints(CommandInfo commandInfo)
        {
            try
            {
                // Both parameters have their first and last characters stripped, so each list is
                // taken to be wrapped in one delimiter on each side. A string shorter than two
                // characters makes Substring throw, which lands in the catch below.
                string setpoints = commandInfo.ParamInfo[0].Value;
                setpoints = setpoints.Substring(1, setpoints.Length - 2);
                string points = commandInfo.ParamInfo[1].Value;
                points = points.Substring(1, points.Length - 2);

                string[] strSetpoints = setpoints.Split(',');
                string[] strPoints = points.Split(',');

                float[] actuals = new float[strSetpoints.Length];
                int[] calIndex = new int[strPoints.Length];

                // Every setpoint must lie within the closed range [InnerLRV, InnerURV]. One value
                // outside it rejects the whole command.
                for (int i = 0; i < strSetpoints.Length; i++)
                {
                    float setpoint = float.Parse(strSetpoints[i]);
                    if (setpoint >= Controller.Entity.InnerLRV &&
                        setpoint <= Controller.Entity.InnerURV)
                        actuals[i] = setpoint;
                    else
                        throw new Exception();
                }

                // Every index must point into the setpoint list. For example, setpoints "20,50,80"
                // with points "0,2" give calIndex [0, 2], while an index of 3 is rejected.
                for (int i = 0; i < strPoints.Length; i++)
                {
                    int index = int.Parse(strPoints[i]);
                    if (index >= 0 && index < strSetpoints.Length)
                        calIndex[i] = index;
                    else
                        throw new Exception();
                }

                // The controller is updated only after both lists pass. Any parse error or range
                // violation is reported once, as parameter_error.
                Controller.Entity.ResetTempFieldCalSetpoints(actuals, calIndex);
                return true;
            }
            catch
            {
                AddMessageToErrorQueue(ExecutionError.parameter_error,
                    commandInfo);
                return false;
            }
        }

        /// <summary>
        /// Returns an empty string for null data or for any subtype other than the two handled
        /// here. Each list value is followed by a comma, so the lists sit back to back and the last
        /// comma separates them from the year.
        /// </summary>
        private static string GetTempFieldCalString(ControllerCalibrationData calData)
        {
            if (calData == null)
                return string.Empty;
            StringBuilder sbSetpoints = new StringBuilder();            
            for (int i = 0; i < calData.CalPoints.Length; i++)
            {
                sbSetpoints.Append(calData.CalPoints[i].ToString() + ",");
            }

            if (calData is TemperatureFieldCalibrationData)
            {
                StringBuilder sbActuals = new StringBuilder();                
                for (int i = 0; i < calData.Actuals.Length; i++)
                {
                    sbActuals.Append(calData.Actuals[i].ToString() + ",");
                }

                TemperatureFieldCalibrationData tempField = calData as TemperatureFieldCalibrationData;
                StringBuilder sbKhs = new StringBuilder();                
                for (int i = 0; i < tempField.Khs.Length; i++)
                {
                    sbKhs.Append(tempField.Khs[i].ToString() + ",");
                }

                StringBuilder sbKls = new StringBuilder();                
                for (int i = 0; i < tempField.Kls.Length; i++)
                {
                    sbKls.Append(tempField.Kls[i].ToString() + ",");
                }

                // Field order: unit, Opt_height, environment temperature, point count, setpoints,
                // actuals, Khs, Kls, then year, month and day. With one point this gives
                // "u,h,t,1,s,a,kh,kl,Y,M,D".
                string strBack = string.Format
                    ("{0},{1},{2},{3},{4}{5}{6}{7}{8},{9},{10}",
                   calData.UnitID, tempField.Opt_height, tempField.EnvironmentTemperature,
                    calData.CalPointCount, sbSetpoints.ToString(),
                    sbActuals.ToString(), sbKhs.ToString(), sbKls.ToString(),
                    calData.Date.Year, calData.Date.Month, calData.Date.Day);

                return strBack;
            }
            else if (calData is TemperatureField_UHCalibrationData)
            {
                TemperatureField_UHCalibrationData tempField = calData as TemperatureField_UHCalibrationData;

                StringBuilder sbVOL = new StringBuilder();     
                for (int i = 0; i < tempField.VOL.Length; i++)
                {
                    sbVOL.Append(tempField.VOL[i].ToString() + ",");
                }

                StringBuilder sbVOM = new StringBuilder();     
                for (int i = 0; i < tempField.VOM.Length; i++)
                {
                    sbVOM.Append(tempField.VOM[i].ToString() + ",");
                }

                StringBuilder sbVOH = new StringBuilder();     
                for (int i = 0; i < tempField.VOH.Length; i++)
                {
                    sbVOH.Append(tempField.VOH[i].ToString() + ",");
                }

                
                // This layout has no actuals and no Opt_height: unit, environment temperature,
                // count, setpoints, VOL, VOM and VOH, then year, month and day.
                string strBack = string.Format
                    ("{0},{1},{2},{3}{4}{5}{6}{7},{8},{9}",
                    calData.UnitID, tempField.EnvironmentTemperature,
                    calData.CalPointCount, sbSetpoints.ToString(),
                    sbVOL.ToString(), sbVOM.ToString(), sbVOH.ToString(),
                    calData.Date.Year, calData.Date.Month, calData.Date.Day);

                return strBack;
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Sets the role out parameter before checking the password, so it holds the requested role
        /// even when false is returned.
        /// </summary>
        private static bool CheckRole(CommandInfo commandInfo, out CalibrationRole role)
        {
            role = CalibrationRole.Client;

            // Only the name "Manufactor", matched case-insensitively, selects the manufacturer
            // role. Any other text, including an empty value, selects Client.
            if (commandInfo.ParamInfo[0].Value.Equals("Manufactor", StringComparison.OrdinalIgnoreCase))
            {
                role = CalibrationRole.Manufactor;
                // For the manufacturer, the password text is compared directly with the admin
                // password, ignoring case.
                if (commandInfo.ParamInfo[1].Value.Equals(AuthorityManager.FacturerAdminPassword, StringComparison.OrdinalIgnoreCase))
                {                    
                }
                else
                {
                    AddMessageToErrorQueue(CustomError.PasswordError, commandInfo);
                    return false;
                }
            }
            else
            {
                role = CalibrationRole.Client;
                // For a client, the password is first hashed with GetPasswordMD5. The hash is then
                // compared with the stored data password, ignoring case.
                if (AuthorityManager.DataPassword.Equals(AuthorityManager.GetPasswordMD5(commandInfo.ParamInfo[1].Value), StringComparison.OrdinalIgnoreCase))
                {                    
                }
                else
                {
                    AddMessageToErrorQueue(CustomError.PasswordError, commandInfo);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Uses the same layout as the absolute handler but without the LRV and URV: 2 is the
        /// device type, 3 the count, 4 and 5 the lists, and 6 to 8 the date. It returns null after
        /// queuing an error, so callers should only check for null.
        /// </summary>
        private static ControllerCalibrationData GetControllerCalData(CommandInfo commandInfo)
        {
            ushort deviceType = ushort.Parse(commandInfo.ParamInfo[2].Value);
            byte pointCount = byte.Parse(commandInfo.ParamInfo[3].Value);
            if (pointCount == 0)
            {
                AddMessageToErrorQueue(CommandError.Parameter_Not_Allowed, commandInfo);
                return null;
            }

            float[] calPoints = new float[pointCount];
            float[] points = new float[pointCount];
            if (!TryParseFloatList(commandInfo.ParamInfo[4].Value, calPoints) ||
                !TryParseFloatList(commandInfo.ParamInfo[5].Value, points))
            {
                AddMessageToErrorQueue(ExecutionError.parameter_error, commandInfo);
                return null;
            }

            int y = ScpiListener.DecimalRound(float.Parse(commandInfo.ParamInfo[6].Value));
            int m = ScpiListener.DecimalRound(float.Parse(commandInfo.ParamInfo[7].Value));
            int d = ScpiListener.DecimalRound(float.Parse(commandInfo.ParamInfo[8].Value));

            string datetimeStr = string.Format("{0}-{1}-{2} {3}", y, m, d, DateTime.Now.ToLongTimeString());
            DateTime date = DateTime.MinValue;
            try
            {
                date = DateTime.Parse(datetimeStr);
            }
            catch
            {
                AddMessageToErrorQueue(ExecutionError.data_out_of_range, commandInfo);
                return null;
            }

            ControllerCalibrationData calData = new
                ControllerCalibrationData(deviceType, calPoints, points, date);
            // The Type byte is fixed here, with no dependence on the role.
            calData.Type = 0x46;
            return calData;
        }

        /// <summary>
        /// Drops the first and last characters of the value, splits the rest on commas and fills
        /// target from the front. For example, "[1.5,2,3]" with a two-element target yields {1.5,
        /// 2}. Fewer parts than target.Length, or any part that will not parse, returns false, and
        /// target may then be partly filled.
        /// </summary>
        private static bool TryParseFloatList(string value, float[] target)
        {
            // At least two characters are needed so that the Substring below has a non-negative
            // length.
            if (value == null || value.Length < 2)
                return false;

            string[] strs = value.Substring(1, value.Length - 2).Split(',');
            if (strs.Length < target.Length)
                return false;

            for (int i = 0; i < target.Length; i++)
            {
                if (!float.TryParse(strs[i], out target[i]))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Returns "unit,count," followed by the setpoints and the actuals, each value ending in a
        /// comma, then year, month and day. Two points give "u,2,s1,s2,a1,a2,Y,M,D", and null data
        /// gives an empty string.
        /// </summary>
        private static string GetControllerCalString(ControllerCalibrationData calData)
        {
            if (calData == null)
                return string.Empty;
            StringBuilder sbSetpoints = new StringBuilder();
            for (int i = 0; i < calData.CalPoints.Length; i++)
            {
                sbSetpoints.Append(calData.CalPoints[i].ToString() + ",");
            }

            StringBuilder sbActuals = new StringBuilder();
            for (int i = 0; i < calData.Actuals.Length; i++)
            {
                sbActuals.Append(calData.Actuals[i].ToString() + ",");
            }

            string strBack = string.Format
                ("{0},{1},{2}{3}{4},{5},{6}",
                calData.UnitID, calData.CalPointCount,
                sbSetpoints.ToString(), sbActuals.ToString(),
                calData.Date.Year, calData.Date.Month, calData.Date.Day);
            return strBack;
        }
        #endregion
    }
}
