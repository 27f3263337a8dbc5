/*
 * Handles SCPI commands for the electrical channels and for HART. The wiring commands map numeric
 * suffix 1 to CHA and any other suffix to CHB. They build new parameters and load them through the
 * module, or read the present parameters back as text. The cold-junction commands read and write
 * reference values through the module's commands and then reinitialize its cold-junction channels.
 * Every HART command first requires HART to be enabled in the host settings; all but the search
 * also require channel A to be in HART mode. They then work through the shared hartChannel and its
 * device list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using SYLAVIO.Module.Electric;
using SYLAVIO.Module.Electric.Parameters;
using SYLAVIO.Core.Module;
using SYLAVIO.Core;
using SYLAVIO.Module.Electric.Enums;
using SelreFen.Protocols.SCPI;
using Settings = SYLAVIO.Core.Settings;

using System.Diagnostics;
using DRADETO.FieldBus.HART;
using DRADETO.FieldBus.HART.Device;
using DRADETO.FieldBus.HARTDD.Parser.Common;
using DRADETO.FieldBus.HART.OnlineDD;
using SelreFen.Application.Core;

namespace SYLAVIO.SCPI
{
    public partial class SCPICommand
    {
        #region 接线方式 SNS:WiringMethod:Volt[1, 2]

        /// <summary>
        /// 设置冲量通道的接线方式（量程）
        /// </summary>
        /// <param name="commandInfo">命令的相关选择</param>
        /// <returns>执行状态:true--成功;false--失败</returns>
        private static bool SetVoltConfiguration(CommandInfo commandInfo)
        {
            // Only the exact text Volt30 selects Volt30; any other value, in any case, falls back
            // to Volt12 without an error.
            VoltageType vt = VoltageType.Volt12;
            switch (commandInfo.ParamInfo[0].Value)
            {
                case "Volt30": vt = VoltageType.Volt30; break;
            }
            VoltageChannel ec = ElectricalChannel.GetChannel(ElectricalChannelItem.Voltage, ((commandInfo.NumericSuffix[0] == 1) ? ChannelGroup.CHA : ChannelGroup.CHB)) as VoltageChannel;
            // The group passed to the new parameters is taken from the channel itself, which
            // matches the suffix used to look it up. The module's load result is returned, and
            // this method queues no error of its own.
            return _electricity.LoadChannels(ec, new VoltageParams(ec.IsInCHAGroup ? ChannelGroup.CHA : ChannelGroup.CHB, vt));
        }

        /// <summary>
        /// 获取电压通道的接线方式
        /// </summary>
        /// <param name="commandInfo">命令的相关信息</param>
        /// <returns>执行状态:true--成功;false--失败</returns>
        private static bool GetVoltConfiguration(CommandInfo commandInfo)
        {
            // Reads the range from the channel's present VoltageParams; nothing is sent to the
            // module.
            VoltageChannel ec = ElectricalChannel.GetChannel(ElectricalChannelItem.Voltage, ((commandInfo.NumericSuffix[0] == 1) ? ChannelGroup.CHA : ChannelGroup.CHB)) as VoltageChannel;
            // Any type other than Volt12 is reported as Volt30.
            string vt = (ec.VoltageParams.Type == VoltageType.Volt12) ? "Volt12" : "Volt30";
            ScpiListener.Entity.WriteToOutBuffer(vt);
            return true;
        }
        #endregion

        #region 开关量通道的接线方式 SNS:WiringMethod:Switch[1, 2]


        /// <summary>
        /// 获取开关量通道的接线方式（有源无源跟输入方式）
        /// </summary>
        /// <param name="commandInfo">命令的相关选择</param>
        /// <returns>执行状态:true--成功;false--失败</returns>
        private static Boolean GetSwitchConfiguration(CommandInfo commandInfo)
        {
            SwitchChannel sc = ElectricalChannel.GetChannel(ElectricalChannelItem.Switch, ((commandInfo.NumericSuffix[0] == 1) ? ChannelGroup.CHA : ChannelGroup.CHB)) as SwitchChannel;

            // DryContact is the reply for DryContact itself and for any category not listed below.
            string scType = "DryContact";
            switch (sc.SwitchParams.SwitchType)
            {
                case SwitchCategory.WetContact: scType = "WetContact"; break;
                case SwitchCategory.NPN: scType = "NPN"; break;
                case SwitchCategory.PNP: scType = "PNP"; break;
            }
            ScpiListener.Entity.WriteToOutBuffer(scType);
            return true;
        }

        /// <summary>
        /// 设置开关量通道的接线方式（有源无源跟输入方式）
        /// </summary>
        /// <param name="commandInfo">命令的相关选择</param>
        /// <returns>执行状态:true--成功;false--失败</returns>
        /// <remarks>日期:2013-04-25</remarks>
        private static Boolean SetSwitchConfiguration(CommandInfo commandInfo)
        {
            SwitchCategory scType = SwitchCategory.DryContact;

            // The match is exact and case-sensitive. Unknown text leaves DryContact selected and
            // still loads the channel.
            switch (commandInfo.ParamInfo[0].Value)
            {
                case "DryContact": scType = SwitchCategory.DryContact; break;
                case "WetContact": scType = SwitchCategory.WetContact; break;
                case "NPN": scType = SwitchCategory.NPN; break;
                case "PNP": scType = SwitchCategory.PNP; break;
                default: break;
            }

            // Switch channels are always set up as three-wire, whatever the request.
            SwitchParams sp = new SwitchParams((commandInfo.NumericSuffix[0] == 1) ? ChannelGroup.CHA : ChannelGroup.CHB, Wires.Three, scType);
            SwitchChannel sc = ElectricalChannel.GetChannel(ElectricalChannelItem.Switch, ((commandInfo.NumericSuffix[0] == 1) ? ChannelGroup.CHA : ChannelGroup.CHB)) as SwitchChannel;
            return _electricity.LoadChannels(sc, sp);
        }

        #endregion

        #region 电通道相关

        /// <summary>
        /// 设置电通道清零
        /// </summary>
        /// <param name="commandInfo">命令解析信息</param>
        /// <returns>正常返回true/异常返回false</returns>
        /// <remarks>日期:2012-08-02</remarks>
        private static bool SetElectricalChannelZero(CommandInfo commandInfo)
        {
            bool setFlag = false;
            // Only the exact values 1 and ON start zeroing; anything else, including 0, OFF or a
            // lower-case on, cancels it.
            if (commandInfo.ParamInfo[0].Value == "1" || commandInfo.ParamInfo[0].Value == "ON")
            {
                setFlag = true;
            }

            bool retVal = false;
            /* Check Arguments */
            switch (commandInfo.NumericSuffix[0])
            {
                // The code is read from a new copy made by Clone, and only that copy's ChannelCode
                // is used.
                case 1:
                    /* Execute Command */
                    retVal = setFlag
                             ? Electricity.Entity.Zero(Electricity.Entity.CHA.ChannelParams.Clone().ChannelCode)
                             : Electricity.Entity.CancelZero(Electricity.Entity.CHA.ChannelParams.Clone().ChannelCode);
                    break;
                case 2:
                    /* Execute Command */
                    retVal = setFlag
                             ? Electricity.Entity.Zero(Electricity.Entity.CHB.ChannelParams.Clone().ChannelCode)
                             : Electricity.Entity.CancelZero(Electricity.Entity.CHB.ChannelParams.Clone().ChannelCode);
                    break;
                // Suffixes other than 1 and 2 are rejected before any module call.
                default:
                    AddMessageToErrorQueue(ExecutionError.Param_Wrong_Type, commandInfo);
                    return false;
            }
            /* Return Result */
            return retVal;
        }
        #endregion

        #region 冷端参考源代码切换指令

        /// <summary>
        ///  查询冷端参考节点值
        /// </summary>
        /// <param name="commandInfo">命令解析信息</param>
        /// <returns>正常返回true/异常返回false</returns>
        /// <remarks>日期:2012-08-02</remarks>
        private static bool GetCJCR0(CommandInfo commandInfo)
        {
            float cjc1 = float.NaN;
            float cjc2 = float.NaN;
            float cjc3 = float.NaN;
            float rtd = float.NaN;
            float internalCJC1 = float.NaN;
            float internalCJC2 = float.NaN;
            // All six values are read, but only the three cold-junction values and the RTD value
            // are sent, comma-separated in that order. The two internal values are not reported.
            if (SYLAVIO.Module.Electric.Electricity.Commands.GetCJCRTDR0(out cjc1, out cjc2, out cjc3, out rtd, out internalCJC1, out internalCJC2))
            {
                string buffer = string.Format("{0},{1},{2},{3}", cjc1, cjc2, cjc3, rtd);
                ScpiListener.Entity.WriteToOutBuffer(buffer);
                return true;
            }
            else
            {
                AddMessageToErrorQueue(CustomError.Execution_Error, commandInfo);
                return false;
            }
        }



        /// <summary>
        ///  设置冷端参考节点值
        /// </summary>
        /// <param name="commandInfo">命令解析信息</param>
        /// <returns>正常返回true/异常返回false</returns>
        /// <remarks>日期:2012-08-02</remarks>
        private static bool SetCJCR0(CommandInfo commandInfo)
        {
            try
            {
                //权限检验！
                CalibrationRole type;
                // The role text is compared ignoring case. Manufactor gives the Factory role,
                // checked against the factory admin password as plain text. Any other text gives
                // the Field role, checked by comparing the MD5 of the given password with the
                // stored data password.
                if (commandInfo.ParamInfo[0].Value.Equals("Manufactor", StringComparison.OrdinalIgnoreCase))
                {
                    type = CalibrationRole.Factory;
                    if (commandInfo.ParamInfo[1].Value.Equals(AuthorityManager.FacturerAdminPassword, StringComparison.OrdinalIgnoreCase))
                    { }
                    else
                    {
                        AddMessageToErrorQueue(CustomError.PasswordError, commandInfo);
                        return false;
                    }
                }
                else
                {
                    type = CalibrationRole.Field;
                    if (AuthorityManager.DataPassword.Equals(AuthorityManager.GetPasswordMD5(commandInfo.ParamInfo[1].Value), StringComparison.OrdinalIgnoreCase))
                    { }
                    else
                    {
                        AddMessageToErrorQueue(CustomError.PasswordError, commandInfo);
                        return false;
                    }
                }
                // A value that float.Parse rejects throws. The catch below reports it, like any
                // other exception in this method, as a wrong parameter type.
                float setPos = float.Parse(commandInfo.ParamInfo[2].Value);
                if (SYLAVIO.Module.Electric.Electricity.Commands.SetCJCRTDR0(GetCJCChannelCode(commandInfo.NumericSuffix[0], type), setPos))
                {
                    // A factory write is repeated on the field code for the same suffix, so the
                    // field value starts equal to the factory one. The result of that second write
                    // is not checked.
                    if (type != CalibrationRole.Field)
                    {
                        // 如果是厂家标定，则进行计量保护
                        SYLAVIO.Module.Electric.Electricity.Commands.SetCJCRTDR0(GetCJCChannelCode(commandInfo.NumericSuffix[0], CalibrationRole.Field), setPos);
                    }

                    // The cold-junction channels are reinitialized only after a successful write.
                    Electricity.Entity.InitializeCJCChannels();
                    return true;
                }
                AddMessageToErrorQueue(CustomError.Execution_Error, commandInfo);
                // A failed write queues an execution error, distinct from the parameter error
                // raised in the catch.
                return false;
            }
            catch
            {
                AddMessageToErrorQueue(ExecutionError.Param_Wrong_Type, commandInfo);
                return false;
            }
        }

        /// <summary>
        /// 得到冷端外部补偿通道
        /// </summary>
        /// <param name="ch"></param>
        /// <param name="role"></param>
        /// <returns></returns>
        /// <remarks>日期:2012-08-09</remarks>
        private static byte GetCJCChannelCode(int ch, CalibrationRole role)
        {
            // Trace: suffix 0 gives 5 for Field and 4 otherwise, suffix 1 gives 2 or 0, and suffix
            // 2 gives 3 or 1. Any other suffix keeps 3 whatever the role.
            byte code = 0x03;
            switch (ch)
            {
                case 0: code = (byte)(role == CalibrationRole.Field ? 5 : 4); break;
                case 1: code = (byte)(role == CalibrationRole.Field ? 2 : 0); break;
                case 2: code = (byte)(role == CalibrationRole.Field ? 3 : 1); break;
            }
            return code;
        }

        #endregion

        #region 外部冷端的启用与禁用

        /// <summary>
        /// 获取用户设置是否测量外部冷端
        /// </summary>
        /// <param name="commandInfo">命令解析信息</param>
        /// <returns>正常返回true/异常返回false</returns>
        /// <remarks>日期:2012-10-11</remarks>
        private static bool GetElectricityAttached(CommandInfo commandInfo)
        {
            // Replies 1 when the attached channels are enabled in the settings and 0 when they are
            // not.
            string buffer = ElectricitySettings.ElectricChannelsAttached ? "1" : "0";
            ScpiListener.Entity.WriteToOutBuffer(buffer);
            return true;
        }

        /// <summary>
        /// 是否启动测量外部冷端配置指令
        /// </summary>
        /// <param name="commandInfo"></param>
        /// <returns></returns>
        /// <remarks>日期:2012-10-11</remarks>
        private static bool SetElectricityAttached(CommandInfo commandInfo)
        {
            bool attached = ElectricitySettings.ElectricChannelsAttached;
            try
            {
                // Only the exact texts 1 and 0 are accepted. Any other value throws into the catch
                // and is reported as a wrong parameter type, leaving the setting unchanged.
                if (commandInfo.ParamInfo[0].Value.Equals("1"))
                {
                    attached = true;
                }
                else if (commandInfo.ParamInfo[0].Value.Equals("0"))
                {
                    attached = false;
                }
                else
                {
                    throw new Exception();
                }
                bool result = true;
                // Enabling reloads channel A with its present parameters, and the setting is
                // stored only if that load succeeds. Disabling loads nothing and always stores
                // false.
                if (attached == true)
                {
                    result = result && Electricity.Entity.LoadAttachedChannels(Electricity.Entity.CHA, Electricity.Entity.CHA.ChannelParams);
                }

                if (result)
                {
                    ElectricitySettings.ElectricChannelsAttached = attached;
                }
                return result;
            }
            catch
            {
                AddMessageToErrorQueue(ExecutionError.Param_Wrong_Type, commandInfo);
                return false;
            }
        }

        #endregion

        #region HURAT 通讯 SYSTem:HART
        /// <summary>
        /// 开始循环读取设备列表
        /// </summary>
        /// <param name="commandInfo"></param>
        /// <returns></returns>
        /// <remarks>日期:2013-12-14</remarks>
        private static bool SetHartToSearch(CommandInfo commandInfo)
        {
            // With HART support off in the host settings, the command is refused before any
            // parameter is read.
            if (!Settings.DRADETOHost.HARTEnable)
            {
                AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);
                return false;
            }
            // Without start and end parameters, the search covers polling addresses 0 to 15.
            byte start = 0;
            byte end = 15;
            bool search = true;

            // The mode text is matched exactly and case-sensitively against Start, Stop and Zero.
            if (commandInfo.ParamInfo[0].Value == "Start")
            {
                if (!String.IsNullOrEmpty(commandInfo.ParamInfo[1].Value))
                {
                    try
                    {
                        // byte.Parse throws on text that is not a whole number from 0 to 255, and
                        // that is reported as a wrong parameter type.
                        start = byte.Parse(commandInfo.ParamInfo[1].Value);
                    }
                    catch
                    {
                        AddMessageToErrorQueue(ExecutionError.Param_Wrong_Type, commandInfo);
                        return false;
                    }
                }

                if (!String.IsNullOrEmpty(commandInfo.ParamInfo[2].Value))
                {
                    try
                    {
                        end = byte.Parse(commandInfo.ParamInfo[2].Value);
                    }
                    catch
                    {
                        AddMessageToErrorQueue(ExecutionError.Param_Wrong_Type, commandInfo);
                        return false;
                    }
                }

                // Addresses above 15 are rejected, and reversed bounds are swapped: Start with 10
                // and 3 polls addresses 3 to 10. An empty bound keeps its default, so Start with
                // an empty start and 5 polls 0 to 5.
                if (start > 15 || end > 15)
                {
                    AddMessageToErrorQueue(ExecutionError.Param_Wrong_Type, commandInfo);
                    return false;
                }

                if (start > end)
                {
                    byte t = start;
                    start = end;
                    end = t;
                }
            }
            else if (commandInfo.ParamInfo[0].Value == "Stop")
            {
                // Stop ignores any start and end parameters.
                search = false;
            }
            else if (commandInfo.ParamInfo[0].Value == "Zero")     //Zero:只在Zero地址搜索
            {
                // Zero ignores the other parameters and polls only address 0.
                start = 0;
                end = 0;
            }
            else
            {
                AddMessageToErrorQueue(ExecutionError.Param_Wrong_Type, commandInfo);
                return false;
            }

            if (search)
            {
                // The known devices are cleared before every new poll begins.
                SYLAVIO.Module.Electric.ElectricalChannel.CHA_HART.HART.ClearAllConnectedDevices();
                hartChannel.StartToPollDevice(start, end);
            }
            else
            {
                // Stop ends HART reading without clearing the device list.
                hartChannel.StopToReadHart();
            }

            return true;
        }

        /// <summary>
        /// 查询连接到的设备列表
        /// </summary>
        /// <param name="commandInfo"></param>
        /// <returns></returns>
        /// <remarks>日期:2013-12-14</remarks>
        private static bool QueryHartDevices(CommandInfo commandInfo)
        {
            if (!Settings.DRADETOHost.HARTEnable)
            {
                AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);
                return false;
            }
            // The device list is read only when channel A is in HART mode.
            if (SYLAVIO.Module.Electric.Electricity.Entity.CHA.Item != ElectricalChannelItem.HART)
            {
                AddMessageToErrorQueue(CustomError.HART_NoInitialize, commandInfo);
                return false;
            }
            List<HartUniversalDevice> list = hartChannel.HART.Devices;
            StringBuilder reply = new StringBuilder();
            // The reply starts with the device count and then adds ;address,type for each device,
            // for example 2;0,<type>;5,<type>. With no devices it is just 0.
            reply.Append(list.Count);
            if (list != null && list.Count > 0)
            {
                foreach (HartUniversalDevice dev in list)
                {
                    reply.Append(';');
                    reply.Append(dev.IdentifierInfo.Polling_Address);
                    reply.Append(',');
                    reply.Append(dev.DeviceType);
                }
            }
            ScpiListener.Entity.WriteToOutBuffer(reply.ToString());
            return true;
        }

        /// <summary>
        /// 连接到指定设备
        /// </summary>
        /// <param name="commandInfo"></param>
        /// <returns></returns>
        /// <remarks>日期:2013-12-14</remarks>
        private static bool SetHartToConnectDevice(CommandInfo commandInfo)
        {
            if (!Settings.DRADETOHost.HARTEnable)
            {
                AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);
                return false;
            }
            if (SYLAVIO.Module.Electric.Electricity.Entity.CHA.Item != ElectricalChannelItem.HART)
            {
                AddMessageToErrorQueue(CustomError.HART_NoInitialize, commandInfo);
                return false;
            }
            //从commandInfo.ParamInfo得到轮询地址如：5。然后去查询hart设备列表，
            //如果存在就对当前的hart类设置并且开始读hart
            HartUniversalDevice selected = null;
            // addr keeps 0 if parsing throws, but the catch returns before it is used.
            byte addr = 0;
            try
            {
                // The polling address must be 0 to 15 and belong to a device already in the list
                // from the last search; otherwise a wrong parameter type is reported.
                addr = byte.Parse(commandInfo.ParamInfo[0].Value);
                if (addr <= 15)
                {
                    List<HartUniversalDevice> list = hartChannel.HART.Devices;
                    foreach (HartUniversalDevice dev in list)
                    {
                        if (addr == dev.IdentifierInfo.Polling_Address)
                        {
                            selected = dev;
                            break;
                        }
                    }
                }
            }
            catch
            {
                AddMessageToErrorQueue(ExecutionError.Param_Wrong_Type, commandInfo);
                return false;
            }
            // This test also catches an address that parsed but is over 15, since the list search
            // was skipped and selected stayed null.
            if (addr > 15 || selected == null)
            {
                AddMessageToErrorQueue(ExecutionError.Param_Wrong_Type, commandInfo);
                return false;
            }
            // Reading starts only after the connection succeeds. A failed connection returns false
            // without queuing an error.
            if (hartChannel.ConnectToHartDevice(selected, false))
            {
                hartChannel.StartToReadHart();
                return true;
            }
            return false;
        }

        /// <summary>
        /// 读取设备参数
        /// </summary>
        /// <param name="commandInfo"></param>
        /// <remarks>日期:2013-12-14</remarks>
        private static bool QueryHartDeviceParameters(CommandInfo commandInfo)
        {
            if (!Settings.DRADETOHost.HARTEnable)
            {
                AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);
                return false;
            }
            if (SYLAVIO.Module.Electric.Electricity.Entity.CHA.Item != ElectricalChannelItem.HART)
            {
                AddMessageToErrorQueue(CustomError.HART_NoInitialize, commandInfo);
                return false;
            }
            // The first and last characters are cut off, which removes the quotes around the
            // parameter name, so "PV" becomes PV.
            string paramName = commandInfo.ParamInfo[0].Value.Substring(1, commandInfo.ParamInfo[0].Value.Length - 2);

            // Parameters are looked up by name in the online device description of the connected
            // device.
            Param param = hartChannel.HART.OnlineHartDDDevice.FindParam(paramName);

            // A name the device description does not know gives the reply Null, and the command
            // still succeeds.
            ScpiListener.Entity.WriteToOutBuffer(param == null ? "Null" : param.ToString());
            return true;
        }

        /// <summary>
        ///  设置设备参数
        /// </summary>
        /// <param name="commandInfo"></param>
        /// <returns></returns>
        /// <remarks>日期:2013-12-14</remarks>
        private static bool SetHartDeviceParameters(CommandInfo commandInfo)
        {
            if (!Settings.DRADETOHost.HARTEnable)
            {
                AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);
                return false;
            }
            if (SYLAVIO.Module.Electric.Electricity.Entity.CHA.Item != ElectricalChannelItem.HART)
            {
                AddMessageToErrorQueue(CustomError.HART_NoInitialize, commandInfo);
                return false;
            }
            string paramName = commandInfo.ParamInfo[0].Value.Substring(1, commandInfo.ParamInfo[0].Value.Length - 2);

            Param param = hartChannel.HART.OnlineHartDDDevice.FindParam(paramName);
            // A parameter that is missing or not writable is reported as not found.
            if (param == null || param.IsCanWrite == false)
            {
                AddMessageToErrorQueue(CustomError.HART_NotFoundParam, commandInfo);
                return false;
            }
            // The value is set on writeParam, the result of Clone, and that object's write command
            // carries it to the device.
            Param writeParam = param.Clone();
            string paramValue = string.Empty;
            // Quotes are stripped only from a string-typed value; numbers and other types are
            // passed as written.
            if (commandInfo.ParamInfo[1].Type == ParameterType.String)
            {
                paramValue = commandInfo.ParamInfo[1].Value.Substring(1, commandInfo.ParamInfo[1].Value.Length - 2);
            }
            else
            {
                paramValue = commandInfo.ParamInfo[1].Value;
            }
            // A result of 0 is treated as failure, and nothing is sent.
            if (writeParam.SetValue(paramValue) == 0)
            {
                AddMessageToErrorQueue(ExecutionError.Execution_Error, commandInfo);
                return false;
            }
            // The request data comes from the write command after SetValue has changed writeParam.
            HartError hartError = hartChannel.HART.OnlineHartDDDevice.SendCommand(writeParam.WriteCommand, writeParam.WriteCommand.GetRequestData());
            // Any HART error in the response is reported as an execution error.
            if (!hartError.IsNoError)
            {
                AddMessageToErrorQueue(ExecutionError.Execution_Error, commandInfo);
                return false;
            }
            return true;
        }

        /// <summary>
        /// 查询工程量设置
        /// </summary>
        /// <param name="commandInfo"></param>
        /// <returns></returns>
        /// <remarks>日期:2013-12-14</remarks>
        private static bool QueryHartDeviceProcessVariable(CommandInfo commandInfo)
        {
            if (!Settings.DRADETOHost.HARTEnable)
            {
                AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);
                return false;
            }
            if (SYLAVIO.Module.Electric.Electricity.Entity.CHA.Item != ElectricalChannelItem.HART)
            {
                AddMessageToErrorQueue(CustomError.HART_NoInitialize, commandInfo);
                return false;
            }
            string pv = string.Empty;
            // Each process item maps back to the same short text the query and set commands
            // accept, for example PVAO to AO and PercentOfRange to %. An unlisted item gives an
            // empty reply.
            switch (hartChannel.ProcessItem)
            {
                case HartProcessItem.PV: pv = "PV"; break;
                case HartProcessItem.PVAO: pv = "AO"; break;
                case HartProcessItem.PercentOfRange: pv = "%"; break;
                case HartProcessItem.SV: pv = "SV"; break;
                case HartProcessItem.TV: pv = "TV"; break;
                case HartProcessItem.FV: pv = "FV"; break;
                case HartProcessItem.LoopCurrent: pv = "LoopCurrent"; break;
                default:  break;
            }
            ScpiListener.Entity.WriteToOutBuffer(pv);
            return true;
        }

        /// <summary>
        /// 查询过程值
        /// </summary>
        /// <param name="commandInfo"></param>
        /// <returns></returns>
        /// <remarks>日期:2013-12-14</remarks>
        private static bool QueryHartDeviceProcessValue(CommandInfo commandInfo)
        {
            if (!Settings.DRADETOHost.HARTEnable)
            {
                AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);
                return false;
            }
            if (SYLAVIO.Module.Electric.Electricity.Entity.CHA.Item != ElectricalChannelItem.HART)
            {
                AddMessageToErrorQueue(CustomError.HART_NoInitialize, commandInfo);
                return false;
            }
            HartProcessItem item = HartProcessItem.PV;
            switch (commandInfo.ParamInfo[0].Value)
            {
                case "PV": item = HartProcessItem.PV; break;
                case "AO": item = HartProcessItem.PVAO; break;
                case "%": item = HartProcessItem.PercentOfRange; break;
                case "SV": item = HartProcessItem.SV; break;
                case "TV": item = HartProcessItem.TV; break;
                case "FV": item = HartProcessItem.FV; break;
                case "LoopCurrent": item = HartProcessItem.LoopCurrent; break;
                // Unknown text changes nothing and replies with the present value text and unit.
                default:
                    ScpiListener.Entity.WriteToOutBuffer(string.Format("{0},{1}", hartChannel.PVText, hartChannel.UnitName));
                    return true;
            }
            // The device is read directly only when the item changes. When it already matches, the
            // channel's present PVText and unit are sent.
            if (hartChannel.ProcessItem != item)
            {
                if (!hartChannel.SetProcessItem(item, false))
                {
                    AddMessageToErrorQueue(ExecutionError.Execution_Error, commandInfo);
                    return false;
                }
                if (item != HartProcessItem.LoopCurrent)
                {
                    // The device-description parameter is looked up by the enum member's name, for
                    // example PVAO for AO, so the member names must match the description's
                    // parameter names.
                    Param param = hartChannel.HART.OnlineHartDDDevice.FindParam(item.ToString());
                    if (param == null)
                    {
                        AddMessageToErrorQueue(CustomError.HART_NotFoundParam, commandInfo);
                        return false;
                    }
                    HartError hartError = hartChannel.HART.OnlineHartDDDevice.SendCommand(param.ReadCommand, null);
                    // If the read command returns a HART error, control falls through to the final
                    // reply with PVText and unit instead of failing.
                    if (hartError.IsNoError)
                    {
                        // The parameter's text is parsed as a float before it is sent with the
                        // channel's unit.
                        float value = float.Parse(param.ToString());
                        ScpiListener.Entity.WriteToOutBuffer(string.Format("{0},{1}", value, hartChannel.UnitName));
                        return true;
                    }
                }
                else
                {
                    // Loop current needs no device-description read; the channel's LoopCurrent
                    // value is sent with mA as its unit.
                    ScpiListener.Entity.WriteToOutBuffer(string.Format("{0},{1}", hartChannel.LoopCurrent, "mA"));
                    return true;
                }
            }
            // Reached when the item was already selected or the device read failed.
            ScpiListener.Entity.WriteToOutBuffer(string.Format("{0},{1}", hartChannel.PVText, hartChannel.UnitName));
            return true;
        }

        /// <summary>
        /// 配置工程量设置
        /// </summary>
        /// <param name="commandInfo"></param>
        /// <returns></returns>
        /// <remarks>日期:2013-12-14</remarks>
        private static bool SetHartDeviceProcessVariable(CommandInfo commandInfo)
        {
            if (!Settings.DRADETOHost.HARTEnable)
            {
                AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);
                return false;
            }
            if (SYLAVIO.Module.Electric.Electricity.Entity.CHA.Item != ElectricalChannelItem.HART)
            {
                AddMessageToErrorQueue(CustomError.HART_NoInitialize, commandInfo);
                return false;
            }
            string pv = string.Empty;
            // The text is upper-cased before matching, so the short forms are found in any case.
            // Any text that matches no case goes unchanged to Enum.Parse with case ignored, so
            // full member names such as LoopCurrent or PercentOfRange are accepted too.
            switch (commandInfo.ParamInfo[0].Value.ToUpper())
            {
                case "PV": pv = "PV"; break;
                case "AO": pv = "PVAO"; break;
                case "%": pv = "PercentOfRange"; break;
                case "SV": pv = "SV"; break;
                case "TV": pv = "TV"; break;
                case "FV": pv = "FV"; break;
                case "LoopCurrent": pv = "LoopCurrent"; break;
                default: pv = commandInfo.ParamInfo[0].Value; break;
            }
            HartProcessItem item = (HartProcessItem)Enum.Parse(typeof(HartProcessItem), pv, true);
            // Unlike the query, this command only changes the item and writes no reply.
            if (!hartChannel.SetProcessItem(item, false))
            {
                AddMessageToErrorQueue(ExecutionError.Execution_Error, commandInfo);
                return false;
            }
            return true;
        }

        #endregion

    }
}
