/*
 * Handles the SCPI queries and imports for the sensor table and for live measurements. Sensor
 * commands take a type as an enum number or a name and call TableUUTSensor for counts, header
 * pages, single records, upserts, deletes and searches, with binary payloads carried as Base64
 * both ways. Reference-channel commands read or set the external reference probe, either through
 * the smart module via Electricity.Commands or by rebuilding the channel's temperature parameters,
 * and they store the probe record first. Measure commands read the controller, electrical channel
 * and external reference singletons and write comma-separated replies through ScpiListener.Entity.
 * Failures go to the error queue and return false.
 */
using System;
using System.Collections.Generic;
using SelreFen.Application.Core;
using SelreFen.SensorLib;
using SelreFen.SensorLib.DataAccess;
using SelreFen.SensorLib.Enums;
using SelreFen.SensorLib.Sensors;
using SelreFen.Protocols.SCPI;
using SYLAVIO.Module.Controller;
using SelreFen.Formulae.Temperature;
using SYLAVIO.Core.Module;
using SYLAVIO.Module.Electric;
using SelreFen.Formulae.Pressure;
using SYLAVIO.Core.Devices;
using SelreFen.Formulae.Temperature.RTDS;
using SelreFen.Formulae.Temperature.PRTS;
using SelreFen.Formulae.Temperature.SPRTS;
using SYLAVIO.Module.Core.Pressure;
using SelreFen.Formulae.Pressure.Core;

namespace SYLAVIO.SCPI
{
    /// <summary>
    /// 表示可以执行SCPI的命令.
    /// </summary>
    public partial class SCPICommand
    {
    #region master slave
        //读取 CONF:SENS:COUN?
        private static bool GetSensorsCount(CommandInfo commandInfo)
        {
            // Stays 0 when the parameter is neither an integer nor one of the names below, so an
            // unknown type name still gets a reply of "0".
            int count = 0;
            try
            {
                // A numeric parameter such as "3" is cast straight to SensorType. A name such as
                // "RTD" makes Int32.Parse throw FormatException, and the catch then matches the
                // name instead.
                SensorType type = (SensorType)Int32.Parse(commandInfo.ParamInfo[0].Value);
                count = TableUUTSensor.GetTotalCount(type, false);
            }
            catch
            {
                switch (commandInfo.ParamInfo[0].Value)
                {
                    case "RTD":
                        count = TableUUTSensor.GetTotalCount(SensorType.RTD, false);
                        break;
                    case "SPRT":
                        count = TableUUTSensor.GetTotalCount(SensorType.SPRT, false);
                        break;
                    case "CVD":
                        count = TableUUTSensor.GetTotalCount(SensorType.CVD, false);
                        break;
                    case "NTC":
                        count = TableUUTSensor.GetTotalCount(SensorType.NTC, false);
                        break;
                    case "NTC_SH2":
                        count = TableUUTSensor.GetTotalCount(SensorType.NTC_SH2, false);
                        break;
                    case "SMART":
                        // SMART counts SPRT and CVD together and passes true, unlike the
                        // single-type cases, which pass false.
                        List<SensorType> sensorTypes = new List<SensorType>();
                        sensorTypes.Add(SensorType.SPRT);
                        sensorTypes.Add(SensorType.CVD);
                        count = TableUUTSensor.GetTotalCount(sensorTypes, true);
                        break;
                    case "UUT":
                        // UUT uses the overload with no type filter.
                        count = TableUUTSensor.GetTotalCount();
                        break;
               
                }
            }
            // The count is written whichever way it was found, and the command always reports
            // success.
            ScpiListener.Entity.WriteToOutBuffer(String.Format("{0}",count));
            return true;
        }
        //读取表头 CONF:SENS:HEAD? 
        private static bool GetSensorsHeader(CommandInfo commandInfo)
        {
            // Parameters 1 and 2 give the page bounds. They are parsed outside the try, so a
            // malformed bound throws to the caller and does not reach the name fallback.
            int s = Int32.Parse(commandInfo.ParamInfo[1].Value);
            int e = Int32.Parse(commandInfo.ParamInfo[2].Value);

            // Starts as an empty list, so an unrecognised type name sends an empty page and no
            // error.
            List<SensorHeader> sensorHeaders = new List<SensorHeader>();
            SensorType type;
            try
            {
                type = (SensorType)Int32.Parse(commandInfo.ParamInfo[0].Value);
                sensorHeaders = TableUUTSensor.LoadSensorHeaders(type, false, s, e);
            }
            catch
            {
                // Same numeric-or-name scheme as GetSensorsCount. The name list here also covers
                // UUT and SMART.
                switch (commandInfo.ParamInfo[0].Value)
                {
                    case "UUT":
                        sensorHeaders = TableUUTSensor.LoadSensorHeaders(s, e);
                        break;
                    case "SPRT":
                        sensorHeaders = TableUUTSensor.LoadSensorHeaders(SensorType.SPRT, false, s, e);
                        break;
                    case "RTD":
                        sensorHeaders = TableUUTSensor.LoadSensorHeaders(SensorType.RTD, false, s, e);
                        break;
                    case "CVD":
                        sensorHeaders = TableUUTSensor.LoadSensorHeaders(SensorType.CVD, false, s, e);
                        break;
                    case "NTC":
                        sensorHeaders = TableUUTSensor.LoadSensorHeaders(SensorType.NTC, false, s, e);
                        break;
                    case "NTC_SH2":
                        sensorHeaders = TableUUTSensor.LoadSensorHeaders(SensorType.NTC_SH2, false, s, e);
                        break;
                    case "SMART":
                        List<SensorType> sensorTypes = new List<SensorType>();
                        sensorTypes.Add(SensorType.CVD);
                        sensorTypes.Add(SensorType.SPRT);
                        sensorHeaders = TableUUTSensor.LoadSensorHeaders(sensorTypes, true, s, e);
                        break;
                }
            }
            ushort size;
            // ConvertToBase64 fills size along with the encoded header list, and both go into the
            // reply.
            string data = ConvertToBase64(sensorHeaders, out size);
            // Reply layout is the element type name, the Base64 data, then the size, so the client
            // knows which type to decode.
            ScpiListener.Entity.WriteToOutBuffer(String.Format("{0},{1},{2}", typeof(SensorHeader).Name, data, size));
            return true;    
        }

        //读取具体信息 CONF:SENS:INFO?
        private static bool GetSensorInfo(CommandInfo commandInfo)
        {
            TemperatureSensorInfo info = null;
            byte[] buff = null;
            string param = commandInfo.ParamInfo[0].Value;
            // The id may come quoted or bare. Either way new Guid throws FormatException on a
            // malformed value, and nothing here catches it.
            if (IsQuoStr(param))
            {
                Guid id = new Guid(TrimQuoteStr(param));
                info = TableUUTSensor.GetSensor(id);
            }
            else
            {
               Guid id = new Guid(param);
               info = TableUUTSensor.GetSensor(id);
            }
            ushort sn = 0;
            string RType = string.Empty;
            // Serialisation fills RType and sn through the ref parameters, and those two values go
            // into the reply next to the type name.
            buff = TemperatureSensorInfo.SerializeTemperatureSensorInfo(info, ref RType, ref sn);
            ScpiListener.Entity.WriteToOutBuffer(String.Format("{0},{1},{2}", typeof(TemperatureSensorInfo).Name, RType, sn));
            return true;
        }
        //增加sensor IMP:CONF:SENS:INFO "XXXX",@BASE64
        private static bool AddSensorInfo(CommandInfo commandInfo)
        {
            // The type parameter becomes the enum name string that
            // DeserializeTemperatureSensorInfo expects.
            string sensorType = GetSensorType(commandInfo.ParamInfo[0].Value);
            // The payload is quoted Base64, so the quotes are removed before decoding. Bad Base64
            // throws FormatException to the caller.
            byte[] buff = Convert.FromBase64String(TrimQuoteStr(commandInfo.ParamInfo[1].Value));
            TemperatureSensorInfo sensorInfo = TemperatureSensorInfo.DeserializeTemperatureSensorInfo(sensorType, buff);
            // Upsert keyed on the Id stored inside the payload, not on any separate parameter.
            // Nothing is written back to the client.
            if (TableUUTSensor.GetSensor(sensorInfo.Id) != null)//数据库里面存在该sensor
            {
                TableUUTSensor.UpdateSensor(sensorInfo);  //更新数据库里面的sensor
            }
            else
            {
                TableUUTSensor.AddSensor(sensorInfo);//写入数据库
            }
            return true;

        }

        //更新sensorInfo IMP:CONF:SENS:INFO:UPD,"XXXX",@BASE64
        private static bool UpdateSensorInfo(CommandInfo commandInfo)
        {

            // Same upsert as AddSensorInfo, so an update for an id not yet stored creates the
            // record.
            string sensorType = GetSensorType(commandInfo.ParamInfo[0].Value);
            byte[] buff = Convert.FromBase64String(TrimQuoteStr(commandInfo.ParamInfo[1].Value));
            TemperatureSensorInfo sensorInfo = TemperatureSensorInfo.DeserializeTemperatureSensorInfo(sensorType, buff);
            if (TableUUTSensor.GetSensor(sensorInfo.Id) != null)//数据库里面存在该sensor
            {
                TableUUTSensor.UpdateSensor(sensorInfo);  //更新数据库里面的sensor
            }
            else
            {
                TableUUTSensor.AddSensor(sensorInfo);//写入数据库
            }
            return true;
        }

        /// <summary>
        /// Turns a numeric or named type into the SensorType name string used by deserialisation.
        /// </summary>
        private static string GetSensorType(string sensorName)
        {
            // An unrecognised name leaves this default value, so its name is returned and no error
            // is raised.
            SensorType type = default(SensorType);

            try
            {
                // Int32.Parse accepts any integer, even one that is not a defined SensorType. Such
                // a value's ToString gives back the digits, e.g. "99" returns "99".
                type = (SensorType)Int32.Parse(sensorName);
            }
            catch
            {
                switch (sensorName)
                {
                    case "RTD":
                        type = SensorType.RTD;
                        break;
                    case "CVD":
                        type = SensorType.CVD;
                        break;
                    case "SPRT":
                        type = SensorType.SPRT;
                        break;
                    case "NTC":
                        type = SensorType.NTC;
                        break;
                    case "NTC_SH2":
                        type = SensorType.NTC_SH2;
                        break;

                }
            }
            return type.ToString();
        }
        //删除sensor IMP:CONF:SENS:INFO:DEL "id1,id2,..."
        private static bool DeleteSensor(CommandInfo commandInfo)
        {
            bool bResult = false;
            try
            {
                // Trim strips double quotes only at both ends of the whole list. Split keeps empty
                // entries and spaces, so "a,,b" passes three ids with an empty middle one.
                string param = commandInfo.ParamInfo[0].Value.Trim(new char[] { '\"' });
                string[] ids = param.Split(new char[] { ',' });
                // Any exception from parsing or from the table delete turns into a false result.
                // No error queue entry is added here.
                TableUUTSensor.DeleteSensors(ids);
                bResult = true;
            }
            catch
            {
                bResult = false;
            }

            return bResult;
        }
        //查找Sensor表 CONF:SENS:SEAR?
        private static bool SearchSensors(CommandInfo commandInfo)
        {
            // The search condition arrives as quoted Base64 of a serialised SearchCondition. It is
            // decoded and deserialised before the table query.
            byte[] buff = Convert.FromBase64String(TrimQuoteStr(commandInfo.ParamInfo[0].Value));
            SearchCondition cond = SearchCondition.DeserializeSearchCondition(buff);
            List<SensorHeader> sensorHeaders = TableUUTSensor.LoadSensorHeaders(cond);
            ushort size = 0;
            string data = ConvertToBase64(sensorHeaders, out size);
            // Uses the same reply layout as the header page query, so a client can decode both the
            // same way.
            ScpiListener.Entity.WriteToOutBuffer(String.Format("{0},{1},{2}", typeof(SensorHeader).Name, data, size));
            return true;
        }

         #endregion
        #region slave module
        //CONF:CONT:REF:AVAIL?
        private static bool GetExtRefAvailable(CommandInfo commandInfo)
        {
            // Reply is online flag, reference category as its byte value, then availability flag.
            // Both flags are sent as 1 or 0.
            string response = string.Format("{0},{1},{2}",ExternalReferenceChannel.Entity.IsOnline?"1":"0",(byte)ExternalReferenceChannel.Entity.ReferenceCategory, ExternalReferenceChannel.Entity.IsAvailable ? "1" : "0");
            ScpiListener.Entity.WriteToOutBuffer(response);
            return true;
        }

        //CONF:CONT:REF:INFO?
        //CONF:CONT:REF:INFO?B,1,1.00000,"SPRT-Temperature Standard-0"
        private static bool GetRefInfo(CommandInfo commandInfo)
        {
            // When the reference channel is offline, or no probe info is found below, control
            // falls through to the execution error at the end.
            if (ExternalReferenceChannel.Entity.IsOnline)
            {
                TemperatureSensorInfo info = null;
                  
                // The branch follows Electricity's RefSensorCategory. The setter commands further
                // down check ExternalReferenceChannel's ReferenceCategory instead.
                if (Electricity.Entity.RefSensorCategory == ReferenceSensorCategory.BySmart)//agilent温度模块
                {
                    //读模块获得探头信息
                    SmartReferenceSensorInfo smartRefInfo = null;
                    // The module reports the probe. Its name, SN and type code look up a stored
                    // record, where code 1 maps to CVD and anything else to SPRT.
                    Electricity.Commands.GetPRTInfo(ref smartRefInfo);
                    TemperatureSensorInfo dbInfo = TableUUTSensor.GetSensor(smartRefInfo.Name,smartRefInfo.SN,(smartRefInfo.SensorType == 1) ? SensorType.CVD : SensorType.SPRT, true);
                    if (dbInfo != null)//数据库中存在
                    {
                        info = dbInfo;
                    }
                    else//不存在 以模块填充的方式创建探头信息
                    {
                        // With no stored record, the info is built from the module's own data and
                        // is not saved here.
                        info = SensorInfosMgr.GetSensorInfo(smartRefInfo);
                    }
                }
                else if (Electricity.Entity.RefSensorCategory == ReferenceSensorCategory.ByDevice)//keithley温度模块
                {
                    //读channel 探头信息
                    TemperatureSensor sensor = ExternalReferenceChannel.Entity.TemperatureParams.Sensor;
                    // A null sensor leaves info null, which ends in the execution error below.
                    if (sensor != null)
                    {
                        if (sensor.BindingSensorInfo != null)
                            info = sensor.BindingSensorInfo as TemperatureSensorInfo;
                        else
                        {
                            // An unbound sensor is packed into a SmartReferenceSensorInfo so that
                            // SensorInfosMgr builds the record the same way it does for
                            // module-read probes.
                            SmartReferenceSensorInfo smartInfo = new SmartReferenceSensorInfo();		
                            smartInfo.SN =  ExternalReferenceChannel.Entity.TemperatureParams.Sensor.Sn;
                            // Any sensor that is not an SPRT is coded 1 and is then read as a
                            // CVDEquation below; one that is neither ends in the execution error.
                            smartInfo.SensorType = sensor is SPRT ? (byte)2 : (byte)1;
                            smartInfo.Name = sensor.Name;
                            smartInfo.TMin = (float)sensor.TMin;
                            smartInfo.TMax = (float)sensor.TMax;
                            // Code 1 copies the CVD coefficients (R0, A, B, C). Code 2 copies the
                            // SPRT constants (Rtp, W660_323, a, b, c, d, a4, b4) and both range
                            // types.
                            switch (smartInfo.SensorType)
                            {
                                case 1:
                                    CVDEquation cvd = sensor as CVDEquation;
                                    if (cvd == null)
                                    {
                                        AddMessageToErrorQueue(CustomError.Execution_Error, commandInfo);
                                        return false;
                                    }
                                    smartInfo.R0_Rtp = cvd.R0;
                                    smartInfo.A = cvd.A;
                                    smartInfo.B = cvd.B;
                                    smartInfo.C = cvd.C;
                                    break;
                                case 2:
                                    SPRT sprts = sensor as SPRT;
                                    smartInfo.R0_Rtp = sprts.Rtp;
                                    smartInfo.W660_323 = sprts.W660_323;
                                    smartInfo.A = sprts.a;
                                    smartInfo.B = sprts.b;
                                    smartInfo.C = sprts.c;
                                    smartInfo.D = sprts.d;
                                    smartInfo.A4 = sprts.a4;
                                    smartInfo.B4 = sprts.b4;
                                    smartInfo.HRType = (byte)sprts.HRType;
                                    smartInfo.LRType = (byte)sprts.LRType;
                                    break;
                            }
                            //填充
                            info = SensorInfosMgr.GetSensorInfo(smartInfo);
                            // The built record is saved to the table. The sensor's
                            // BindingSensorInfo is not set here, so a later call builds and saves
                            // it again.
                            TableUUTSensor.AddSensor(info);
                        }
                    }
                }
                if (info != null)
                {
                    ushort size = 0;
                    string RType = string.Empty;
                    // Serialisation is used only to obtain RType and size for the reply.
                    byte[] buff = TemperatureSensorInfo.SerializeTemperatureSensorInfo(info, ref RType, ref size);
                    // Reply is type, id, name, SN, read-only flag as 1 or 0, RType and size, in
                    // that order.
                    ScpiListener.Entity.WriteToOutBuffer(String.Format("{0},{1},{2},{3},{4},{5},{6}",info.Type.ToString(), info.Id, info.Name,info.SN,(info.IsReadOnly?1:0), RType, size));
                    return true;
                }
            }
            // Reached when offline or when no info was produced, i.e. every path that did not
            // return true above.
            AddMessageToErrorQueue(CustomError.Execution_Error, commandInfo);
            return false;
        }
        //CONF:CONT:REF:SMART:SENS?"SPRT-Temperature Standard-0",@BASE64
        private static bool SetRefSmartSensor(CommandInfo commandInfo)
        {
            try
            {
                // Needs an online reference in smart-module mode. Otherwise it reports an
                // execution error before any parsing.
                if (!ExternalReferenceChannel.Entity.IsOnline || ExternalReferenceChannel.Entity.ReferenceCategory != ReferenceSensorCategory.BySmart)//agilent温度模块
                {
                    AddMessageToErrorQueue(ExecutionError.Execution_error, commandInfo);
                    return false;
                }
                string sensorType = GetSensorType(commandInfo.ParamInfo[0].Value);
                byte[] buff = Convert.FromBase64String(TrimQuoteStr(commandInfo.ParamInfo[1].Value));
                TemperatureSensorInfo sensorInfo = TemperatureSensorInfo.DeserializeTemperatureSensorInfo(sensorType, buff);
                // Marked read-only before storing, matching how the interface keeps probes from
                // the smart module.
                sensorInfo.IsReadOnly = true;  //agilent探头，keithley探头不会在数据库中存储(此处模仿界面逻辑)
                // The record is stored before the module write, so it stays in the table even when
                // SetPRTInfo fails.
                if (TableUUTSensor.GetSensor(sensorInfo.Id) != null)//数据库里面存在该sensor
                {
                    TableUUTSensor.UpdateSensor(sensorInfo);  //更新数据库里面的sensor
                }
                else
                {
                    TableUUTSensor.AddSensor(sensorInfo);//写入数据库
                }
                SmartReferenceSensorInfo info = SensorInfosMgr.GetSmartSensorInfo(sensorInfo);
                // After a successful module write, both the reference channel and Electricity's
                // external link restart their online state so they pick up the new probe.
                if (Electricity.Commands.SetPRTInfo(info))
                {
                    ExternalReferenceChannel.Entity.RestartOnline();
                    Electricity.Entity.RestartExtOnline();
                    return true;
                }
                AddMessageToErrorQueue(CustomError.Execution_Error, commandInfo);
                return false;
            }
            catch
            {
                AddMessageToErrorQueue(ExecutionError.Parameter_error, commandInfo);
                return false;
            }
        }

        //CONF:CONT:REF:O-S:SENS?"SPRT-Temperature Standard-0",@BASE64
        private static bool SetRefOrdinarySensor(CommandInfo commandInfo)
        {

            try
            {
                // Needs an online reference in device mode. Otherwise it reports an execution
                // error.
                if (!ExternalReferenceChannel.Entity.IsOnline || ExternalReferenceChannel.Entity.ReferenceCategory != ReferenceSensorCategory.ByDevice)
                {
                    AddMessageToErrorQueue(ExecutionError.Execution_error, commandInfo);
                    return false;
                }
                string sensorType = GetSensorType(commandInfo.ParamInfo[0].Value);
                byte[] buff = Convert.FromBase64String(TrimQuoteStr(commandInfo.ParamInfo[1].Value));
                TemperatureSensorInfo sensorInfo = TemperatureSensorInfo.DeserializeTemperatureSensorInfo(sensorType, buff);
                sensorInfo.IsReadOnly = false;
                if (TableUUTSensor.GetSensor(sensorInfo.Id) != null)//数据库里面存在该sensor
                {
                    TableUUTSensor.UpdateSensor(sensorInfo);  //更新数据库里面的sensor
                }
                else
                {
                    TableUUTSensor.AddSensor(sensorInfo);//写入数据库
                }
                // The probe replaces the channel's TemperatureParams with a new instance.
                // GetRefInfo's device branch reads this sensor back.
                TemperatureSensor sensor = SensorInfosMgr.GetSensor(sensorInfo);
                ExternalReferenceChannel.Entity.TemperatureParams = new ExternalRefTemperatureParams(sensor);
                return true;
            }
            catch
            {
                AddMessageToErrorQueue(ExecutionError.Parameter_error, commandInfo);
                return false;
            }
        }


        /// <summary>
        /// Reads the Electricity singleton on every access, so the commands below always see its
        /// current channels.
        /// </summary>
        private static Electricity _electricity
        {
            get { return SYLAVIO.Module.Electric.Electricity.Entity; }
        }

        //读取所有通道PV CONF:CONT:MEAS:ALL:PV?
        //读取所有通道SV CONF:CONT:MEAS:ALL:SV?
   
        private static bool MeasurePV(CommandInfo commandInfo)
        {
            // Order is controller, channel A, channel B, then external reference. MeasureSV uses
            // the same order for SV.
            string response = string.Format("{0},{1},{2},{3}", Controller.Entity.PV, _electricity.CHA.PV, _electricity.CHB.PV, ExternalReferenceChannel.Entity.PV);
            ScpiListener.Entity.WriteToOutBuffer(response);
            return true;
        }
        private static bool MeasureSV(CommandInfo commandInfo)
        {
            string response = string.Format("{0},{1},{2},{3}", Controller.Entity.SV, _electricity.CHA.SV, _electricity.CHB.SV, ExternalReferenceChannel.Entity.SV);
            ScpiListener.Entity.WriteToOutBuffer(response);
            return true;
        }
         
          //CONF:CONT:MEAS:CH?,2,1
        private static bool MeasureElectricity(CommandInfo commandInfo)
        {
            string response = string.Empty;
            // ra and rb stay NaN unless the channel item below supplies them. Suffix 3 never sets
            // them, so it always sends NaN for both.
            float ra = float.NaN;
            float rb = float.NaN;
            // The first numeric suffix picks the source: 1 is channel A, 2 is channel B, 3 is the
            // external reference. Any other value sends an empty reply and still returns true.
            if (commandInfo.NumericSuffix[0] == 1)
            {
                switch (_electricity.CHA.Item)
                {
                    case ElectricalChannelItem.R://电阻
                        ra = (float)_electricity.CHA.FV;
                        break;
                    case ElectricalChannelItem.TH3:
                    case ElectricalChannelItem.TH4:
                    case ElectricalChannelItem.TH4_REV:
                        float ateRa = float.NaN;
                        float ateRb = float.NaN;
                        // This call fills four values. Channel A takes the first pair, and the
                        // second pair goes into unused locals.
                        Electricity.Commands.GetThreeWireMeasureRaRb(ref ra, ref rb, ref ateRa, ref ateRb);
                        break;
                    case ElectricalChannelItem.TC:
                        SwitchChannel switchChanneltc = _electricity.CHA as SwitchChannel;
                        try
                        {
                            // A thermocouple item that is no switch channel has no switch actions:
                            // the null channel throws here and leaves ra and rb at NaN.
                            SwitchAction tcFirst = switchChanneltc.GetSwitchActionSecond();
                            // ra takes the value of the second switch action and rb the first,
                            // each converted to Celsius from its own temperature unit.
                            SwitchAction tcSecond = switchChanneltc.GetSwitchActionFirst();
                            ra = (float)TemperatureUnit.ConvertToCelsius((float)tcFirst.Value, tcFirst.Unit as TemperatureUnit);
                            rb = (float)TemperatureUnit.ConvertToCelsius((float)tcSecond.Value, tcSecond.Unit as TemperatureUnit);
                        }
                        catch { }
                        break;
                }
                // Reply is PV unit id, PV, SV unit id, SV, TV, ra, rb.
                response = string.Format("{0},{1},{2},{3},{4},{5},{6}", _electricity.CHA.Unit.Id, _electricity.CHA.PV, _electricity.CHA.SVUnit.Id, _electricity.CHA.SV, _electricity.CHA.TV, ra, rb);
            }
            else if (commandInfo.NumericSuffix[0] == 2)
            {
                switch (_electricity.CHB.Item)
                {
                    case ElectricalChannelItem.R://电阻
                        ra = (float)_electricity.CHB.FV;
                        break;
                    case ElectricalChannelItem.TH3:
                    case ElectricalChannelItem.TH4:
                    case ElectricalChannelItem.TH4_REV:
                        float ateRa = float.NaN;
                        float ateRb = float.NaN;
                        // Channel B passes its ra and rb as the second pair, the mirror of channel
                        // A's call.
                        Electricity.Commands.GetThreeWireMeasureRaRb(ref ateRa, ref ateRb, ref ra, ref rb);
                        break;
                    case ElectricalChannelItem.TC:
                        SwitchChannel switchChanneltc = _electricity.CHB as SwitchChannel;
                        try
                        {
                            // A thermocouple item that is no switch channel has no switch actions:
                            // the null channel throws here and leaves ra and rb at NaN.
                            SwitchAction tcFirst = switchChanneltc.GetSwitchActionSecond();
                            SwitchAction tcSecond = switchChanneltc.GetSwitchActionFirst();
                            ra = (float)TemperatureUnit.ConvertToCelsius((float)tcFirst.Value, tcFirst.Unit as TemperatureUnit);
                            rb = (float)TemperatureUnit.ConvertToCelsius((float)tcSecond.Value, tcSecond.Unit as TemperatureUnit);
                        }
                        catch { }
                        break;
                }
                response = string.Format("{0},{1},{2},{3},{4},{5},{6}", _electricity.CHB.Unit.Id, _electricity.CHB.PV, _electricity.CHB.SVUnit.Id, _electricity.CHB.SV, _electricity.CHB.TV, ra, rb);
            }
            else if (commandInfo.NumericSuffix[0] == 3)
            {
                // For the reference, the TV slot carries Electricity's CHRef PV.
                response = string.Format("{0},{1},{2},{3},{4},{5},{6}", ExternalReferenceChannel.Entity.Unit.Id, ExternalReferenceChannel.Entity.PV, ExternalReferenceChannel.Entity.SVUnit.Id, ExternalReferenceChannel.Entity.SV, _electricity.CHRef.PV, ra, rb);
            }

            ScpiListener.Entity.WriteToOutBuffer(response);
            return true;
        }

        //CONF:CONT:MEAS:CH:VALU? “SV”
        private static bool MeasureCHValue(CommandInfo commandInfo)
        {
            string response = string.Empty;
            // The quantity name is compared exactly and is case-sensitive. An unmatched name sends
            // an empty reply and still returns true.
            switch (commandInfo.ParamInfo[0].Value)
            {
                case "PV":
                    // Each reply is unit id and value for channel A, then the same for channel B.
                    // The other cases use the matching unit for SV, TV and FV.
                    response = string.Format("{0},{1},{2},{3}", _electricity.CHA.Unit.Id,_electricity.CHA.PV,_electricity.CHB.Unit.Id,_electricity.CHB.PV);
                    break;
                case "SV":
                    response = string.Format("{0},{1},{2},{3}", _electricity.CHA.SVUnit.Id, _electricity.CHA.SV, _electricity.CHB.SVUnit.Id, _electricity.CHB.SV);
                    break;
                case "TV":
                    response = string.Format("{0},{1},{2},{3}",_electricity.CHA.TVUnit.Id,_electricity.CHA.TV,_electricity.CHB.TVUnit.Id,_electricity.CHB.TV);
                    break;
                case "FV":
                    response = string.Format("{0},{1},{2},{3}", _electricity.CHA.FVUnit.Id,_electricity.CHA.FV, _electricity.CHB.FVUnit.Id,_electricity.CHB.FV);
                    break;
                  
            }
            ScpiListener.Entity.WriteToOutBuffer(response);
            return true;
        }
         #endregion
    }
}
