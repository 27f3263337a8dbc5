/*
 * Serves one group of SCPI commands. It reads identity, sensor and output parameters from a
 * connected HART device, reports whether HART is connected, serializes live data and device
 * information to Base64, and reads and writes stored instruments and their results. Every handler
 * takes the parsed CommandInfo and returns true on success. A successful handler writes its reply
 * as one string through ScpiListener.Entity.WriteToOutBuffer. A failing handler queues an error
 * through AddMessageToErrorQueue and returns false. The HART handlers share the static hartChannel
 * connection. The instrument handlers are gated by TASKEnable, delegate storage to SCPIManager,
 * and reply in the form "TypeName,Base64,checksum" built by ConvertToBase64.
 */
using System;
using System.IO;
using System.Text;
using SYLAVIO.Engineering.Core;
using SelreFen.Formulae;
using SYLAVIO.Module.Electric;
using SYLAVIO.BTLE;
using SYLAVIO.Core;
using SYLAVIO.DBAccess;
using SYLAVIO.LiveDataLog;
using SYLAVIO.Resources.Languages;
using SYLAVIO.UI.Base;
using SYLAVIO.Wlan.PKI;
using DRADETO.FieldBus.HART;
using SYLAVIO.DataDefine.DAO;
using SYLAVIO.Documenting;
using SYLAVIO.Documenting.Serialization.DIInstruments;
using SYLAVIO.Engineering.Hart;
using SYLAVIO.Resources.Themes;
using SYLAVIO.HardwareDefine.Battery;
using SelreFen.Protocols.SCPI;
using Settings = SYLAVIO.Core.Settings;
using SelreFen.Protocols.SCPI.Common.DataTypes;
using SelreFen.Protocols.SCPI.Common.Forms;
using SelreFen.Protocols.SCPI.Common.Tools.SyntxTree;
using SYLAVIO.MISC;
using SYLAVIO.Module.Controller;//hart表查询 在此引入c.controller
using Documenting=SYLAVIO.Documenting;
using SYLAVIO.CloudClient.LinkToServer;
using SelreFen.MqttR.Client.Serialization;
using System.Text.RegularExpressions;
using SYLAVIO.Documenting.Serialization.DIResults;
using SYLAVIO.Core.Language;
using ProtoBuf;
using SelreFen.Conversion;
using SelreFen.Diagnosis;
using SelreFen.IO.Log;

namespace SYLAVIO.SCPI
{
    public partial class SCPICommand
    {
        #region HART查询

        /// <summary>
        /// 查询HART设备信息.
        /// </summary>
        /// <param name="commandInfo"></param>
        /// <returns></returns>
        private static bool QueryHartDeviceInfo(CommandInfo commandInfo)//hart查询
        {
            // The HART-enabled setting is checked before the connection. A host with HART switched
            // off therefore always reports Function_Not_Support, even when no device is connected.
            if (!Settings.DRADETOHost.HARTEnable)
            {
                AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);
                return false;
            }

            // Every case below dereferences hartChannel.HART.OnlineHartDDDevice, so no case is
            // entered without a live connection.
            if (!hartChannel.IsHartConnected)//判断HART通道是否打开，HART已连接？
            {
                AddMessageToErrorQueue(CustomError.HART_NoInitialize, commandInfo);//增加HART未初始化错误
                return false;
            }
            var resultStringBld = new StringBuilder();///存储查询结果的字符串
            string result = null;
            const string separator = "|";
            // Set only by "all" or an empty parameter. It makes each case append a separator and
            // jump to the next field, instead of stopping after its own field.
            bool isAll = false;
            // Stays null until a read command is sent. The `IsGood ||` tests short-circuit, so
            // hartError is read only in a case that has just assigned it.
            HartError hartError = null;
            try
            {
                // The parameter is lowercased, so matching ignores case. The lookup is inside the
                // try block. A missing first parameter therefore throws there and ends in the
                // generic CommandExecutionError branch, not InvalidParameterReceived.
                switch (commandInfo.ParamInfo[0].Value.ToLower())
                {
                    case "all":
                    case "":
                        // "all" enters the chain at its first field. Each goto then moves to the
                        // next field in a fixed order. A single-field query starts at its own case
                        // and stops at that case's break.
                        isAll = true;
                        goto case "tag";
                    case "tag":
                        // FindParam returns the parameter object whose value is appended. A read
                        // command goes to the device only when that value is not already good, so
                        // a good value is returned without bus traffic.
                        DRADETO.FieldBus.HARTDD.Parser.Common.Param paTag = hartChannel.HART.OnlineHartDDDevice.FindParam("Tag");
                        if (!paTag.IsGood)
                            hartError = hartChannel.HART.OnlineHartDDDevice.SendCommand(paTag.ReadCommand, null);
                        // The field is appended when the value was already good or the read
                        // reported no error. On a failed read nothing is appended. In "all" mode
                        // the separator still follows, so the field is left as an empty slot: a
                        // failed manufacturer read gives a reply beginning "A||C".
                        if (paTag.IsGood || hartError.IsNoError)
                        {
                            result = paTag.ToString();
                            resultStringBld.Append(result);
                        }
                        if (isAll)
                        {
                            resultStringBld.Append(separator);
                            // The separator is appended before the jump. The next field therefore
                            // always starts after a "|" whether or not this field produced text.
                            goto case "manufacturer";
                        }
                        break;
                    // "manufacturer" and "mfr" are aliases for the same read.
                    case "manufacturer":
                    case "mfr":
                        DRADETO.FieldBus.HARTDD.Parser.Common.Param paManufactureID = hartChannel.HART.OnlineHartDDDevice.FindParam("ManufactureID");
                        if (!paManufactureID.IsGood)
                            hartError = hartChannel.HART.OnlineHartDDDevice.SendCommand(paManufactureID.ReadCommand, null);
                        if (paManufactureID.IsGood || hartError.IsNoError)
                        {
                            result = paManufactureID.ToString();
                            resultStringBld.Append(result);
                        }
                        if (isAll)
                        {
                            resultStringBld.Append(separator);
                            goto case "devicetype";
                        }
                        break;
                    case "devicetype":
                        DRADETO.FieldBus.HARTDD.Parser.Common.Param paDeviceType = hartChannel.HART.OnlineHartDDDevice.FindParam("DeviceType");
                        if (!paDeviceType.IsGood)
                            hartError = hartChannel.HART.OnlineHartDDDevice.SendCommand(paDeviceType.ReadCommand, null);
                        if (paDeviceType.IsGood || hartError.IsNoError)
                        {
                            result = paDeviceType.ToString();
                            resultStringBld.Append(result);
                        }
                        if (isAll)
                        {
                            resultStringBld.Append(separator);
                            goto case "deviceid";
                        }
                        break;
                    // Each case repeats the same read-if-not-good, append-on-success and
                    // chain-on-isAll pattern; only the parameter name and the next case differ.
                    case "deviceid":
                        DRADETO.FieldBus.HARTDD.Parser.Common.Param paDeviceID = hartChannel.HART.OnlineHartDDDevice.FindParam("DeviceID");
                        if (!paDeviceID.IsGood)
                            hartError = hartChannel.HART.OnlineHartDDDevice.SendCommand(paDeviceID.ReadCommand, null);
                        if (paDeviceID.IsGood || hartError.IsNoError)
                        {
                            result = paDeviceID.ToString();
                            resultStringBld.Append(result);
                        }
                        if (isAll)
                        {
                            resultStringBld.Append(separator);
                            goto case "date";
                        }
                        break;
                    case "date":
                        DRADETO.FieldBus.HARTDD.Parser.Common.Param paDate = hartChannel.HART.OnlineHartDDDevice.FindParam("Date");
                        if (!paDate.IsGood)
                            hartError = hartChannel.HART.OnlineHartDDDevice.SendCommand(paDate.ReadCommand, null);
                        if (paDate.IsGood || hartError.IsNoError)
                        {
                            result = paDate.ToString();
                            resultStringBld.Append(result);
                        }
                        if (isAll)
                        {
                            resultStringBld.Append(separator);
                            goto case "writeprotect";
                        }
                        break;
                    case "writeprotect":
                        DRADETO.FieldBus.HARTDD.Parser.Common.Param paWriteProtect = hartChannel.HART.OnlineHartDDDevice.FindParam("WriteProtect");
                        if (!paWriteProtect.IsGood)
                            hartError = hartChannel.HART.OnlineHartDDDevice.SendCommand(paWriteProtect.ReadCommand, null);
                        if (paWriteProtect.IsGood || hartError.IsNoError)
                        {
                            result = paWriteProtect.ToString();
                            resultStringBld.Append(result);
                        }
                        if (isAll)
                        {
                            resultStringBld.Append(separator);
                            goto case "message";
                        }
                        break;
                    case "message":
                        DRADETO.FieldBus.HARTDD.Parser.Common.Param paMessage = hartChannel.HART.OnlineHartDDDevice.FindParam("Message");
                        if (!paMessage.IsGood)
                            hartError = hartChannel.HART.OnlineHartDDDevice.SendCommand(paMessage.ReadCommand, null);
                        if (paMessage.IsGood || hartError.IsNoError)
                        {
                            result = paMessage.ToString();
                            // Only the Message and Descriptor fields have surrounding whitespace
                            // trimmed before they are appended. Every other field is appended
                            // exactly as ToString returns it.
                            resultStringBld.Append(result.Trim());
                        }
                        if (isAll)
                        {
                            resultStringBld.Append(separator);
                            goto case "descriptor";
                        }
                        break;
                    case "descriptor":
                        DRADETO.FieldBus.HARTDD.Parser.Common.Param paDescriptor = hartChannel.HART.OnlineHartDDDevice.FindParam("Descriptor");
                        if (!paDescriptor.IsGood)
                            hartError = hartChannel.HART.OnlineHartDDDevice.SendCommand(paDescriptor.ReadCommand, null);
                        if (paDescriptor.IsGood || hartError.IsNoError)
                        {
                            result = paDescriptor.ToString();
                            resultStringBld.Append(result.Trim());
                        }
                        if (isAll)
                        {
                            resultStringBld.Append(separator);
                            goto case "finalassemble";
                        }
                        break;
                    // "finalassemble" and "assemble" both read the parameter under the name
                    // FindParam is given here.
                    case "finalassemble":
                    case "assemble":
                        DRADETO.FieldBus.HARTDD.Parser.Common.Param paFinalAssemblyNumber = hartChannel.HART.OnlineHartDDDevice.FindParam("FinalAssamblyNumber");
                        if (!paFinalAssemblyNumber.IsGood)
                            hartError = hartChannel.HART.OnlineHartDDDevice.SendCommand(paFinalAssemblyNumber.ReadCommand, null);
                        if (paFinalAssemblyNumber.IsGood || hartError.IsNoError)
                        {
                            result = paFinalAssemblyNumber.ToString();
                            resultStringBld.Append(result);
                        }
                        if (isAll)
                        {
                            resultStringBld.Append(separator);
                            goto case "preambles";
                        }
                        break;
                    case "preambles":
                        DRADETO.FieldBus.HARTDD.Parser.Common.Param paPreambles = hartChannel.HART.OnlineHartDDDevice.FindParam("Preambles");
                        if (!paPreambles.IsGood)
                            hartError = hartChannel.HART.OnlineHartDDDevice.SendCommand(paPreambles.ReadCommand, null);
                        if (paPreambles.IsGood || hartError.IsNoError)
                        {
                            result = paPreambles.ToString();
                            resultStringBld.Append(result);
                        }
                        if (isAll)
                        {
                            resultStringBld.Append(separator);
                            goto case "universalrev";
                        }
                        break;
                    case "universalrev":
                        DRADETO.FieldBus.HARTDD.Parser.Common.Param paUniversalRevision = hartChannel.HART.OnlineHartDDDevice.FindParam("UniversalRevision");
                        if (!paUniversalRevision.IsGood)
                            hartError = hartChannel.HART.OnlineHartDDDevice.SendCommand(paUniversalRevision.ReadCommand, null);
                        if (paUniversalRevision.IsGood || hartError.IsNoError)
                        {
                            result = paUniversalRevision.ToString();
                            resultStringBld.Append(result);
                        }
                        if (isAll)
                        {
                            resultStringBld.Append(separator);
                            goto case "hardwarerev";
                        }
                        break;
                    case "hardwarerev":
                        DRADETO.FieldBus.HARTDD.Parser.Common.Param paHardwareRevision = hartChannel.HART.OnlineHartDDDevice.FindParam("HardwareRevision");
                        if (!paHardwareRevision.IsGood)
                            hartError = hartChannel.HART.OnlineHartDDDevice.SendCommand(paHardwareRevision.ReadCommand, null);
                        if (paHardwareRevision.IsGood || hartError.IsNoError)
                        {
                            result = paHardwareRevision.ToString();
                            resultStringBld.Append(result);
                        }
                        if (isAll)
                        {
                            resultStringBld.Append(separator);
                            goto case "softwarerev";
                        }
                        break;
                    case "softwarerev":
                        DRADETO.FieldBus.HARTDD.Parser.Common.Param paSoftwareRevision = hartChannel.HART.OnlineHartDDDevice.FindParam("SoftwareRevision");
                        if (!paSoftwareRevision.IsGood)
                            hartError = hartChannel.HART.OnlineHartDDDevice.SendCommand(paSoftwareRevision.ReadCommand, null);
                        if (paSoftwareRevision.IsGood || hartError.IsNoError)
                        {
                            result = paSoftwareRevision.ToString();
                            resultStringBld.Append(result);
                        }
                        if (isAll)
                        {
                            resultStringBld.Append(separator);
                            goto case "devicerev";
                        }
                        break;
                    case "devicerev":
                        DRADETO.FieldBus.HARTDD.Parser.Common.Param paDeviceRevision = hartChannel.HART.OnlineHartDDDevice.FindParam("DeviceRevision");
                        if (!paDeviceRevision.IsGood)
                            hartError = hartChannel.HART.OnlineHartDDDevice.SendCommand(paDeviceRevision.ReadCommand, null);
                        if (paDeviceRevision.IsGood || hartError.IsNoError)
                        {
                            result = paDeviceRevision.ToString();
                            resultStringBld.Append(result);
                        }
                        // Unlike every other case, this separator is appended whether or not isAll
                        // is set. A lone "devicerev" query therefore returns the revision followed
                        // by "|", and an "all" reply has 14 separators for its 14 fields, one
                        // after each field including the last.
                        resultStringBld.Append(separator);
                        break;

                    // An unrecognized parameter writes nothing and reports
                    // InvalidParameterReceived. Because this returns directly, the empty-result
                    // check below is not reached.
                    default:
                        AddMessageToErrorQueue(ExecutionError.InvalidParameterReceived, commandInfo);
                        return false;
                }
            }
            catch (Exception e)
            {
                // A HartException is reported as a HART communication error carrying the text of
                // its Error. Any other exception, including a missing parameter or a parameter
                // that cannot be found, becomes CommandExecutionError. Either way nothing is
                // written to the output buffer, even if fields were appended before the throw.
                if (e is HartException)//增加hart异常
                {
                    HartException ex = (HartException)e;
                    AddMessageToErrorQueue(CustomError.HART_Communication_error, commandInfo, ex.Error.Message);
                    return false;
                }
                AddMessageToErrorQueue(ExecutionError.CommandExecutionError, commandInfo);
                return false;
            }
            // This catches a single-field query whose read failed. An "all" reply always contains
            // separators, and a lone "devicerev" reply always ends in one, so neither reaches this
            // error even when every read fails.
            if (resultStringBld.Length <= 0)
            {
                AddMessageToErrorQueue(ExecutionError.CommandExecutionError, commandInfo);
                return false;
            }
            // The whole reply goes out as one string, for example 14 values joined and terminated
            // by "|" for "all".
            ScpiListener.Entity.WriteToOutBuffer(resultStringBld.ToString());
            return true;
        }



        /// <summary>
        /// 查询HART传感器信息.
        /// </summary>
        /// <param name="commandInfo"></param>
        /// <returns></returns>
        private static bool QueryHartDeviceSensorInfo(CommandInfo commandInfo)//hart查询
        {
            // Same gating as the device-info query: the HART setting is checked first, then the
            // connection.
            if (!Settings.DRADETOHost.HARTEnable)
            {
                AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);
                return false;
            }
            var resultStringBld = new StringBuilder();///存储查询结果的字符串
            string result = null;
            const string separator = "|";
            bool isAll = false;
            HartError hartError = null;
            // The connection check comes after the local setup but still before any parameter
            // access.
            if (!hartChannel.IsHartConnected)//判断HART通道是否打开，HART已连接？
            {
                AddMessageToErrorQueue(CustomError.HART_NoInitialize, commandInfo);//增加HART未初始化错误
                return false;
            }

            try
            {
                // As in the device-info query, matching ignores case, and an empty parameter means
                // "all".
                switch (commandInfo.ParamInfo[0].Value.ToLower())
                {
                    case "all":
                    case "":
                        // In "all" mode the order is serial number, unit, lower limit, upper
                        // limit, minimum span. That is five fields with four separators and no
                        // trailing "|".
                        isAll = true;
                        goto case "serialnumber";
                    case "serialnumber":
                    case "sn":
                        // "serialnumber" and "sn" are aliases. The value comes from the cached
                        // parameter when it is good; otherwise one read command is sent first.
                        DRADETO.FieldBus.HARTDD.Parser.Common.Param paSensorSN = hartChannel.HART.OnlineHartDDDevice.FindParam("SensorSN");
                        if (!paSensorSN.IsGood)
                            hartError = hartChannel.HART.OnlineHartDDDevice.SendCommand(paSensorSN.ReadCommand, null);
                        if (paSensorSN.IsGood || hartError.IsNoError)
                        {
                            result = paSensorSN.ToString();
                            resultStringBld.Append(result);
                        }
                        if (isAll)
                        {
                            resultStringBld.Append(separator);
                            goto case "unit";
                        }
                        break;
                    case "unit":
                        // This reads the same PVUnit parameter as the "unit" case of the output
                        // query, so both commands report the same unit.
                        DRADETO.FieldBus.HARTDD.Parser.Common.Param paPVUnit = hartChannel.HART.OnlineHartDDDevice.FindParam("PVUnit");
                        if (!paPVUnit.IsGood)
                            hartError = hartChannel.HART.OnlineHartDDDevice.SendCommand(paPVUnit.ReadCommand, null);
                        if (paPVUnit.IsGood || hartError.IsNoError)
                        {
                            result = paPVUnit.ToString();
                            resultStringBld.Append(result);
                        }
                        if (isAll)
                        {
                            resultStringBld.Append(separator);
                            goto case "lrl";
                        }
                        break;
                    case "lrl":
                        DRADETO.FieldBus.HARTDD.Parser.Common.Param paSensorLowerLimit = hartChannel.HART.OnlineHartDDDevice.FindParam("SensorLowerLimit");
                        if (!paSensorLowerLimit.IsGood)
                            hartError = hartChannel.HART.OnlineHartDDDevice.SendCommand(paSensorLowerLimit.ReadCommand, null);
                        if (paSensorLowerLimit.IsGood || hartError.IsNoError)
                        {
                            result = paSensorLowerLimit.ToString();
                            resultStringBld.Append(result);
                        }
                        if (isAll)
                        {
                            resultStringBld.Append(separator);
                            goto case "url";
                        }
                        break;
                    case "url":
                        DRADETO.FieldBus.HARTDD.Parser.Common.Param paSensorUpperLimit = hartChannel.HART.OnlineHartDDDevice.FindParam("SensorUpperLimit");
                        if (!paSensorUpperLimit.IsGood)
                            hartError = hartChannel.HART.OnlineHartDDDevice.SendCommand(paSensorUpperLimit.ReadCommand, null);
                        if (paSensorUpperLimit.IsGood || hartError.IsNoError)
                        {
                            result = paSensorUpperLimit.ToString();
                            resultStringBld.Append(result);
                        }
                        if (isAll)
                        {
                            resultStringBld.Append(separator);
                            goto case "minspan";
                        }
                        break;
                    case "minspan":
                        // Minimum span ends the chain. It has no isAll branch, so no separator
                        // follows it in an "all" reply.
                        DRADETO.FieldBus.HARTDD.Parser.Common.Param paSensorMinSpan = hartChannel.HART.OnlineHartDDDevice.FindParam("SensorMinSpan");
                        if (!paSensorMinSpan.IsGood)
                            hartError = hartChannel.HART.OnlineHartDDDevice.SendCommand(paSensorMinSpan.ReadCommand, null);
                        if (paSensorMinSpan.IsGood || hartError.IsNoError)
                        {
                            result = paSensorMinSpan.ToString();
                            resultStringBld.Append(result);
                        }
                        break;
                    default:
                        AddMessageToErrorQueue(ExecutionError.InvalidParameterReceived, commandInfo);
                        return false;
                }
            }
            catch (Exception e)
            {
                // A HartException becomes HART_Communication_error with its message; anything else
                // becomes CommandExecutionError.
                if (e is HartException)//增加hart异常
                {
                    HartException ex = (HartException)e;
                    AddMessageToErrorQueue(CustomError.HART_Communication_error, commandInfo, ex.Error.Message);
                    return false;
                }
                AddMessageToErrorQueue(ExecutionError.CommandExecutionError, commandInfo);
                return false;
            }
            // An empty builder here means a single-field query whose read failed. "all" always
            // yields at least its separators.
            if (resultStringBld.Length <= 0)
            {
                AddMessageToErrorQueue(ExecutionError.CommandExecutionError, commandInfo);
                return false;
            }
            ScpiListener.Entity.WriteToOutBuffer(resultStringBld.ToString());
            return true;
        }

        /// <summary>
        /// 查询HART输出信息.
        /// </summary>
        /// <param name="commandInfo"></param>
        /// <returns></returns>
        private static bool QueryHartDeviceOutputInfo(CommandInfo commandInfo)//hart查询
        {
            // The output query uses the same HART gate, then the connection check, as the other
            // two queries.
            if (!Settings.DRADETOHost.HARTEnable)
            {
                AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);
                return false;
            }

            var resultStringBld = new StringBuilder();///存储查询结果的字符串
            string result = null;
            const string separator = "|";
            bool isAll = false;
            HartError hartError = null;
            if (!hartChannel.IsHartConnected)//判断HART通道是否打开，HART已连接？
            {
                AddMessageToErrorQueue(CustomError.HART_NoInitialize, commandInfo);//增加HART未初始化错误
                return false;
            }
            try
            {
                // In "all" mode the order is unit, LRV, URV, damping, transfer function, alarm,
                // burst mode, burst command. That is eight fields with seven separators and no
                // trailing "|".
                switch (commandInfo.ParamInfo[0].Value.ToLower())
                {
                    case "all":
                    case "":
                        isAll = true;
                        goto case "unit";
                    case "unit":
                        // Unit is read only when the cached value is not good. Every later case in
                        // this method sends a read command unconditionally.
                        DRADETO.FieldBus.HARTDD.Parser.Common.Param paPVUnit = hartChannel.HART.OnlineHartDDDevice.FindParam("PVUnit");
                        if (!paPVUnit.IsGood)
                            hartError = hartChannel.HART.OnlineHartDDDevice.SendCommand(paPVUnit.ReadCommand, null);
                        if (paPVUnit.IsGood || hartError.IsNoError)
                        {
                            result = paPVUnit.ToString();
                            resultStringBld.Append(result);
                        }
                        if (isAll)
                        {
                            resultStringBld.Append(separator);
                            goto case "lrv";
                        }
                        break;
                    case "lrv":
                        DRADETO.FieldBus.HARTDD.Parser.Common.Param paLRV = hartChannel.HART.OnlineHartDDDevice.FindParam("LRV");
                        // This first read is sent even when the value is already good, so the
                        // cached value is refreshed from the device. A second read follows only if
                        // the value is still not good. hartError then holds the result of
                        // whichever read was sent last.
                        hartError = hartChannel.HART.OnlineHartDDDevice.SendCommand(paLRV.ReadCommand, null);//执行两次响应快些
                        if (!paLRV.IsGood)
                            hartError = hartChannel.HART.OnlineHartDDDevice.SendCommand(paLRV.ReadCommand, null);
                        if (paLRV.IsGood || hartError.IsNoError)
                        {
                            result = paLRV.ToString();
                            resultStringBld.Append(result);
                        }
                        if (isAll)
                        {
                            resultStringBld.Append(separator);
                            goto case "urv";
                        }
                        break;
                    case "urv":
                        DRADETO.FieldBus.HARTDD.Parser.Common.Param paURV = hartChannel.HART.OnlineHartDDDevice.FindParam("URV");
                        hartError = hartChannel.HART.OnlineHartDDDevice.SendCommand(paURV.ReadCommand, null);//执行两次响应快些
                        if (!paURV.IsGood)
                            hartError = hartChannel.HART.OnlineHartDDDevice.SendCommand(paURV.ReadCommand, null);
                        if (paURV.IsGood || hartError.IsNoError)
                        {
                            result = paURV.ToString();
                            resultStringBld.Append(result);
                        }
                        if (isAll)
                        {
                            resultStringBld.Append(separator);
                            goto case "damping";
                        }
                        break;
                    case "damping":
                        DRADETO.FieldBus.HARTDD.Parser.Common.Param paDamping = hartChannel.HART.OnlineHartDDDevice.FindParam("Damping");
                        hartError = hartChannel.HART.OnlineHartDDDevice.SendCommand(paDamping.ReadCommand, null);//执行两次响应快些
                        if (!paDamping.IsGood)
                            hartError = hartChannel.HART.OnlineHartDDDevice.SendCommand(paDamping.ReadCommand, null);
                        if (paDamping.IsGood || hartError.IsNoError)
                        {
                            result = paDamping.ToString();
                            resultStringBld.Append(result);
                        }
                        if (isAll)
                        {
                            resultStringBld.Append(separator);
                            goto case "transferfunction";
                        }
                        break;
                    case "transferfunction":
                    // "transferfunction" and "xfunc" are aliases.
                    case "xfunc":
                        DRADETO.FieldBus.HARTDD.Parser.Common.Param paTransferFunction = hartChannel.HART.OnlineHartDDDevice.FindParam("TransferFunction");
                        hartError = hartChannel.HART.OnlineHartDDDevice.SendCommand(paTransferFunction.ReadCommand, null);//执行两次响应快些
                        if (!paTransferFunction.IsGood)
                            hartError = hartChannel.HART.OnlineHartDDDevice.SendCommand(paTransferFunction.ReadCommand, null);
                        if (paTransferFunction.IsGood || hartError.IsNoError)
                        {
                            result = paTransferFunction.ToString();
                            resultStringBld.Append(result);
                        }
                        if (isAll)
                        {
                            resultStringBld.Append(separator);
                            goto case "alarm";
                        }
                        break;
                    case "alarm":
                        DRADETO.FieldBus.HARTDD.Parser.Common.Param paAlarmState = hartChannel.HART.OnlineHartDDDevice.FindParam("AlarmState");
                        hartError = hartChannel.HART.OnlineHartDDDevice.SendCommand(paAlarmState.ReadCommand, null);//执行两次响应快些
                        if (!paAlarmState.IsGood)
                            hartError = hartChannel.HART.OnlineHartDDDevice.SendCommand(paAlarmState.ReadCommand, null);
                        if (paAlarmState.IsGood || hartError.IsNoError)
                        {
                            result = paAlarmState.ToString();
                            resultStringBld.Append(result);
                        }
                        if (isAll)
                        {
                            resultStringBld.Append(separator);
                            goto case "burstmode";
                        }
                        break;
                    case "burstmode":
                        // The burst mode field uses the same unconditional read followed by a
                        // conditional retry as LRV and URV.
                        DRADETO.FieldBus.HARTDD.Parser.Common.Param paBurstModeCode = hartChannel.HART.OnlineHartDDDevice.FindParam("BurstModeCode");
                        hartError = hartChannel.HART.OnlineHartDDDevice.SendCommand(paBurstModeCode.ReadCommand, null);//执行两次响应快些
                        if (!paBurstModeCode.IsGood)
                            hartError = hartChannel.HART.OnlineHartDDDevice.SendCommand(paBurstModeCode.ReadCommand, null);
                        if (paBurstModeCode.IsGood || hartError.IsNoError)
                        {
                            result = paBurstModeCode.ToString();
                            resultStringBld.Append(result);
                        }
                        if (isAll)
                        {
                            resultStringBld.Append(separator);
                            goto case "burstcommand";
                        }
                        break;
                    case "burstcommand":
                        // Burst command ends the chain. There is no isAll branch, so the "all"
                        // reply ends here without a separator.
                        DRADETO.FieldBus.HARTDD.Parser.Common.Param paBurstCommand = hartChannel.HART.OnlineHartDDDevice.FindParam("BurstCommand");
                        hartError = hartChannel.HART.OnlineHartDDDevice.SendCommand(paBurstCommand.ReadCommand, null);//执行两次响应快些
                        if (!paBurstCommand.IsGood)
                            hartError = hartChannel.HART.OnlineHartDDDevice.SendCommand(paBurstCommand.ReadCommand, null);
                        if (paBurstCommand.IsGood || hartError.IsNoError)
                        {
                            result = paBurstCommand.ToString();
                            resultStringBld.Append(result);
                        }
                        break;
                    // Unknown parameters are reported as InvalidParameterReceived, and nothing is
                    // written.
                    default:
                        AddMessageToErrorQueue(ExecutionError.InvalidParameterReceived, commandInfo);
                        return false;
                }
            }
            catch (Exception e)
            {
                // The exception mapping is the same as in the other two HART queries.
                if (e is HartException)//增加hart异常
                {
                    HartException ex = (HartException)e;
                    AddMessageToErrorQueue(CustomError.HART_Communication_error, commandInfo, ex.Error.Message);
                    return false;
                }
                AddMessageToErrorQueue(ExecutionError.CommandExecutionError, commandInfo);
                return false;
            }
            // An empty builder means a single-field query produced no value.
            if (resultStringBld.Length <= 0)
            {
                AddMessageToErrorQueue(ExecutionError.CommandExecutionError, commandInfo);
                return false;
            }
            ScpiListener.Entity.WriteToOutBuffer(resultStringBld.ToString());
            return true;
        }

        /// <summary>
        /// 查询HART是否已连接，已连接返回1，否则返回0
        /// </summary>
        /// <param name="commandInfo">命令参数信息体</param>
        /// <returns></returns>
        private static bool QueryHartDeviceConnected(CommandInfo commandInfo)
        {
            // Only the HART setting is checked. A disabled host reports Function_Not_Support
            // rather than "0".
            if (!Settings.DRADETOHost.HARTEnable)
            {
                AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);
                return false;
            }
            // This reads the connection flag without touching the device, so it answers "0"
            // instead of raising HART_NoInitialize.
            string result = hartChannel.IsHartConnected ? "1" : "0";//hart通讯打开返1,否则0
            ScpiListener.Entity.WriteToOutBuffer(result);
            return true;
        }
        #endregion

        #region DebugCode
        /// <summary>
        /// 获取实时数据
        /// </summary>
        /// <param name="commandInfo"></param>
        /// <returns></returns>
        private static bool GetLiveData(CommandInfo commandInfo){
            // The live-data object is refreshed before it is serialized, so the payload reflects
            // the state at the time of the query.
            _liveData.InitialData();
            // The version is read after InitialData, so it belongs to the freshly built data.
            String version = _liveData.Version;
            var serializer = new ProtobufSerializer();
            var result = serializer.Serialize(_liveData);
            // The protobuf bytes are Base64-encoded so the binary payload fits in a text reply.
            String payload = Convert.ToBase64String(result);
            LogHelper.WriteInfo(typeof(SCPICommand), string.Format("DATA:Live?: {0},version: {1}",payload,version));
            // The reply is "version,payload". Base64 never contains a comma, so the first comma
            // separates the two parts.
            ScpiListener.Entity.WriteToOutBuffer(string.Format("{0},{1}",version,payload));
            return true;
        }
        /// <summary>
        /// 设置数据定时上传
        /// </summary>
        /// <param name="commandInfo"></param>
        /// <returns></returns>
        private static bool SetUpLoadLiveData(CommandInfo commandInfo){
            bool status = false;
            // Used when no second parameter, or an empty one, is given. It is also the lower bound
            // of the accepted range.
            int time = 1000;
            try
            {
                // Only the exact string "1" enables uploading. Any other value, including "ON" or
                // "true", disables it.
                status = commandInfo.ParamInfo[0].Value.Equals("1");
                // The interval is parsed only when a non-empty second parameter is present.
                // Otherwise the default of 1000 is passed on.
                if(commandInfo.ParamInfo.Length>1 && !String.IsNullOrEmpty( commandInfo.ParamInfo[1].Value))
                {
                    time = int.Parse(commandInfo.ParamInfo[1].Value);
                    // The accepted range is 1000 to 100000 inclusive. For example, "1,500" and
                    // "1,200000" are both rejected.
                    if(time<1000 || time>100000){
                        AddMessageToErrorQueue(ExecutionError.InvalidParameterReceived, commandInfo);
                        return false;
                    }
                }
            }catch{
                // A missing first parameter or a non-numeric or overflowing interval lands here
                // and is reported as an invalid parameter.
                AddMessageToErrorQueue(ExecutionError.InvalidParameterReceived, commandInfo);
                return false;
            }
            // Success depends on what DataLiveUpLoadStatusChanged returns. A false result becomes
            // CommandExecutionError, and nothing is written in either case.
            if (SYLAVIO.BTLE.BLE.Entity.DataLiveUpLoadStatusChanged(status, time))
            {
                return true;
            }
            AddMessageToErrorQueue(ExecutionError.CommandExecutionError, commandInfo);
            return false;
        }
        /// <summary>
        /// 获取设备信息
        /// </summary>
        /// <param name="commandInfo"></param>
        /// <returns></returns>
        private static bool GetDeviceInfo(CommandInfo commandInfo){
            // Refreshed before serialization, as with the live data.
            _deviceInfo.InitialData();
            var serializer = new ProtobufSerializer();
            var result = serializer.Serialize(_deviceInfo);
            String payload = Convert.ToBase64String(result);
            LogHelper.WriteInfo(typeof(SCPICommand), "DATA:DEViceinfo?: "+payload);
            // Unlike the live-data reply, this sends the Base64 payload alone, with no version
            // prefix.
            ScpiListener.Entity.WriteToOutBuffer(payload);
            return true;
        }
        /// <summary>
        /// Returns true only when the first parameter parses as a ushort (0 to 65535) and a second
        /// parameter exists. For example, "70000,1" throws an overflow that is caught and reported
        /// as an invalid parameter. The second value compares equal to "1" regardless of case.
        /// </summary>
        private static bool SetExceptionTestEnable(CommandInfo commandInfo){
            try
            {
                ushort configId = ushort.Parse(commandInfo.ParamInfo[0].Value);
                bool enabled = commandInfo.ParamInfo[1].Value.Equals("1",StringComparison.OrdinalIgnoreCase);
                return true;
                
            }
            catch
            {
                AddMessageToErrorQueue(ExecutionError.InvalidParameterReceived, commandInfo);
                
                return false;
            }
            
        }
        /// <summary>
        /// Calls StopTest directly, with no parameter or setting checks, and always reports
        /// success.
        /// </summary>
        private static bool SkipDehumidificationTest(CommandInfo commandInfo)
        {
            SYLAVIO.UI.Base.Application.Dehumidification.Dehumidification.Entity.StopTest();
            return true;
        }
        #endregion
        #region public method
        /// <summary>
        /// True when the whole value starts and ends with a double quote. "\"abc\"" and "\"\""
        /// match, but "abc" and a lone "\"" do not, because the pattern needs two quote characters.
        /// </summary>
        private static bool IsQuoStr(string value)
        {
            string pattern = @"^"".*""$";
            
            return  Regex.IsMatch(value, pattern, RegexOptions.IgnoreCase);
        }

        /// <summary>
        /// Serializes the instance with protobuf-net and returns it Base64-encoded. The out
        /// parameter receives a sum-type checksum of the same serialized bytes, so a receiver can
        /// decode the Base64 and verify the bytes against it.
        /// </summary>
        private static string ConvertToBase64(object instance,out ushort sumBody)
        {
            using (MemoryStream memoryStream = new MemoryStream())
            {
                //序列化实例。
                Serializer.Serialize(memoryStream, instance);

                // Serialize leaves the position at the end of the stream. Without rewinding, Read
                // would copy nothing and the buffer would stay zero-filled.
                memoryStream.Position = 0;
                // The buffer is sized to the full stream length, so the single Read covers the
                // whole serialized message.
                Byte[] bytes = new byte[memoryStream.Length];
                memoryStream.Read(bytes, 0, bytes.Length);

                var base64String = Convert.ToBase64String(bytes);

                var checksum = new SelreFen.CRC.CRCEntity(SelreFen.CRC.CRCCoding.Sum);
                // The checksum is taken over the raw bytes, not the Base64 text. The cast to
                // ushort keeps the value within 0 to 65535 whatever width Sum returns.
                sumBody = (ushort)checksum.Sum(bytes);
                memoryStream.Close();
                memoryStream.Dispose();
                return
                    base64String;
            }
        }
        /// <summary>
        /// Same serialization and checksum as ConvertToBase64, but it returns the bytes as hex
        /// text, two characters per byte, instead of Base64.
        /// </summary>
        private static string ConvertToHEX(object instance, out ushort sumBody)
        {
            using (MemoryStream memoryStream = new MemoryStream())
            {
                //序列化实例。
                Serializer.Serialize(memoryStream, instance);

                memoryStream.Position = 0;
                Byte[] bytes = new byte[memoryStream.Length];
                memoryStream.Read(bytes, 0, bytes.Length);

                //转换成16进制的字符串显示
                string hex = string.Empty;
                for (int i = 0; i < bytes.Length; i++)
                {
                    // Bytes are written as two lowercase hex digits each: {0x0A, 0x1F, 0x00}
                    // becomes "0a1f00".
                    hex += bytes[i].ToString("x2");
                }

                var checksum = new SelreFen.CRC.CRCEntity(SelreFen.CRC.CRCCoding.Sum);
                // The same checksum as in ConvertToBase64, taken over the raw bytes, so both
                // encodings of one instance carry the same value.
                sumBody = (ushort)checksum.Sum(bytes);
                memoryStream.Close();
                memoryStream.Dispose();
                return
                    hex;
            }
        }
        #endregion

        #region 获取仪表数据相关信息
        /// <summary>
        /// 获取数据库中仪表数.
        /// </summary>
        /// <param name="commandInfo">指令参数</param>
        /// <returns></returns>
        private static bool QueryInstrumentCount(CommandInfo commandInfo)
        {
            // Every instrument command is refused with Function_Not_Support unless the task
            // feature is enabled.
            if (!Settings.DRADETOHost.TASKEnable)//需要判断如果软件中没打开，就提示此功能不支持
            {
                AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);
                return false;
            }
             // The count is written as a plain decimal number.
             int count = SCPIManager.GetInstrumentCount();
           
           
            ScpiListener.Entity.WriteToOutBuffer(count.ToString());
            return true;
        }

        /// <summary>
        /// 获取数据库中根据仪表Guid从索引开始的索引数量的结果.
        /// </summary>
        /// <param name="commandInfo">指令参数</param>
        /// <returns></returns>
        private static bool QueryInstrumentResultCount(CommandInfo commandInfo)
        {
            if (!Settings.DRADETOHost.TASKEnable)//需要判断如果软件中没打开，就提示此功能不支持
            {
                AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);
                return false;
            }

            // The value is passed to the Guid constructor as given. Unlike QueryInstrumentInfo,
            // surrounding quotes are not stripped first.
            string guid = commandInfo.ParamInfo[0].Value;

            // The Guid constructor accepts only the standard textual GUID formats; any other
            // string throws before the database is queried.
            int count = SCPIManager.GetInstrumentResultCount(new Guid(guid));

            ScpiListener.Entity.WriteToOutBuffer(count.ToString());
            return true;
        }


        /// <summary>
        /// 按需求获取数据库中仪表头(参考数据在此命令前有请求仪表总数命令,不然会越界).
        /// </summary>
        /// <param name="commandInfo">指令参数</param>
        /// <returns></returns>
        private static bool QueryInstrumentHeader(CommandInfo commandInfo)
        {
            if (!Settings.DRADETOHost.TASKEnable)//需要判断如果软件中没打开，就提示此功能不支持
            {
                AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);
                return false;
            }
            //开始读取参数
            int index = int.Parse(commandInfo.ParamInfo[0].Value);
            // Both parameters are parsed with int.Parse, so non-numeric text throws here.
            int count = int.Parse(commandInfo.ParamInfo[1].Value);

            // A negative index or a count of zero or less is rejected. For example, "0,10" asks
            // for ten headers starting at the first, while "0,0" and "-1,5" are refused.
            if (count <= 0||index<0)
            {
                AddMessageToErrorQueue(ExecutionError.InvalidParameterReceived, commandInfo);
                return false;
            }

            // The requested range goes straight to SCPIManager; no bound against the stored count
            // is checked here.
            var dIInstrumentHeader=SCPIManager.LoadInstrumentHeaders(index, count);

            ushort checksum;
            // The whole header collection is serialized at once, and its checksum is returned
            // through the out parameter.
            var convertResult = ConvertToBase64(dIInstrumentHeader, out checksum);
            
            // nameof yields the literal "DIInstrumentHeader", so the reply is
            // "DIInstrumentHeader,<Base64>,<checksum>" with the checksum in decimal.
            ScpiListener.Entity.WriteToOutBuffer(string.Format("{0},{1},{2}", nameof(DIInstrumentHeader), convertResult, checksum));
            return true;
        }

        /// <summary>
        /// 按需求获取数据库中结果头(参考数据在此命令前有请求仪表结果总数命令,不然会越界).
        /// </summary>
        /// <param name="commandInfo">指令参数</param>
        /// <returns></returns>
        private static bool QueryInstrumentResultHeader(CommandInfo commandInfo)
        {
            if (!Settings.DRADETOHost.TASKEnable)
            {
                AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);
                return false;
            }

            //开始读取参数
            Guid guid = new Guid(commandInfo.ParamInfo[0].Value);
            // The instrument GUID comes first, then the start index and count, as in
            // QueryInstrumentHeader.
            int index = int.Parse(commandInfo.ParamInfo[1].Value);
            int count = int.Parse(commandInfo.ParamInfo[2].Value);

            // The same rule applies: index 0 or more, count 1 or more.
            if (count <= 0||index<0)
            {
                AddMessageToErrorQueue(ExecutionError.InvalidParameterReceived, commandInfo);
                return false;
            }

            // Results are loaded only for the instrument identified by the GUID.
            var diResults = SCPIManager.LoadInstrumentResultHeaders(guid, index, count);

            ushort checksum;
            var convertResult = ConvertToBase64(diResults, out checksum);

            // The reply is tagged with the literal "DIResult" and otherwise has the same layout as
            // the header reply.
            ScpiListener.Entity.WriteToOutBuffer(string.Format("{0},{1},{2}", nameof(DIResult), convertResult,checksum));
            return true;
        }

        /// <summary>
        /// 获取数据库中指定仪表Gui数据(参考数据在此命令前有请求仪表Gui命令,不然会越界).
        /// </summary>
        /// <param name="commandInfo">指令参数</param>
        /// <returns></returns>
        private static bool QueryInstrumentInfo(CommandInfo commandInfo)
        {
            if (!Settings.DRADETOHost.TASKEnable)
            {
                AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);
                return false;
            }

            //开始读取参数
            string guidStr = commandInfo.ParamInfo[0].Value;
            // The GUID may arrive with or without surrounding double quotes. Both forms load the
            // same instrument.
            DIInstrument instrument;
            // Trim removes every leading and trailing quote character, so "\"guid\"" becomes the
            // bare GUID text before parsing.
            if (IsQuoStr(guidStr))
                instrument = SCPIManager.LoadInstrument(new Guid(guidStr.Trim('\"')));
            else
                instrument = SCPIManager.LoadInstrument(new Guid(guidStr));
            //判断引号
            
            ushort checksum;

            // The loaded instrument is serialized with its checksum, as for the header lists.
            var convertResult = ConvertToBase64(instrument, out checksum);


            // GetType().Name gives the runtime type name of the loaded object, so a derived
            // instrument type is reported under its own name rather than DIInstrument.
            ScpiListener.Entity.WriteToOutBuffer(string.Format("{0},{1},{2}", instrument.GetType().Name, convertResult, checksum));
            return true;
        }
        #endregion

        #region 设置仪表数据相关信息
        /// <summary>
        /// 清除指定仪表的所有结果
        /// </summary>
        /// <param name="commandInfo">命令</param>
        /// <returns></returns>
        private static bool ClearInstrumentResults(CommandInfo commandInfo)
        {
            // Deletion is refused when the task feature is off.
            if (!Settings.DRADETOHost.TASKEnable)
            {
                AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);
                return false;
            }
            // The GUID must be in a standard format; quotes are not stripped here.
            Guid guid = new Guid(commandInfo.ParamInfo[0].Value);

            // All results of the instrument are removed. The command writes no reply text on
            // success.
            SCPIManager.DeleteInstrumentAllResult(guid);

            return true;
        }

        /// <summary>
        /// 增加仪表信息.
        /// </summary>
        /// <param name="commandInfo">命令</param>
        /// <returns></returns>
        private static bool AddInstrument(CommandInfo commandInfo)
        {
            // Adding or updating instruments requires the task feature.
            if (!Settings.DRADETOHost.TASKEnable)//需要判断如果软件中没打开，就提示此功能不支持
            {
                AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);
                return false;
            }
            // The first parameter names the serialized type. SCPIManager uses it to choose how to
            // deserialize the bytes.
            string diInstrumentType = commandInfo.ParamInfo[0].Value;
            // The second parameter carries the protobuf bytes as Base64, the same encoding
            // ConvertToBase64 produces for replies.
            var diInstrumentByte = Convert.FromBase64String(commandInfo.ParamInfo[1].Value);

            var diInstrument = SCPIManager.LoadDIInstrument(diInstrumentType, diInstrumentByte);//确保反序列化后结果不会为null

            // Instruments are matched by Id. An existing Id is updated in place and a new Id is
            // inserted, so sending the same instrument twice does not create a duplicate.
            if (SCPIManager.InstrumentExists(diInstrument.Id))
                SCPIManager.UpdateInstrument(diInstrument);
            else
                SCPIManager.AddInstrument(diInstrument);
            return true;
        }

        /// <summary>
        /// 获取识别数据库中仪表数量（搜索）.
        /// </summary>
        /// <param name="commandInfo">指令参数</param>
        /// <returns></returns>
        private static bool QueryInstrumentSearchCount(CommandInfo commandInfo)
        {
            if (!Settings.DRADETOHost.TASKEnable)//需要判断如果软件中没打开，就提示此功能不支持
            {
                AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);
                return false;
            }

            // The search text passes through TrimQuoteStr before it is used as the search
            // condition.
            string searchName = TrimQuoteStr(commandInfo.ParamInfo[0].Value);


            // Only the number of matching instruments is returned, not the instruments themselves.
            int count = SCPIManager.GetInstrumentCountByCondition(searchName);


            // Written as a plain decimal count, in the same form as QueryInstrumentCount.
            ScpiListener.Entity.WriteToOutBuffer(count.ToString());
            return true;
        }

        #endregion
    }
}
