/*
 * Configures and reads the instrument's two electrical input channels, plus the external reference
 * probe, for the remote command interface. A numeric suffix of 1 selects group CHA and any other
 * selects CHB. An item name is mapped to an ElectricalChannelItem, joined with its set-up
 * (existing or default) and loaded through _electricity.LoadChannels. A load that fails is
 * reported as a disconnected module. The query handlers build comma-separated "low,high,unitId"
 * ranges and item names from the same channels. The all-channel commands walk
 * ConnectedElectricalChannels, joining each channel's answer with ';'.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using SelreFen.Application.Core;
using SelreFen.Formulae.Temperature;
using SelreFen.Formulae.Temperature.RTDS;
using SelreFen.Formulae.Temperature.TCS;
using SelreFen.Protocols.SCPI;
using SelreFen.SensorLib;
using SelreFen.SensorLib.DataAccess;
using SelreFen.SensorLib.Enums;
using SYLAVIO.Module.Controller;
using SYLAVIO.Module.Electric;
using SYLAVIO.Module.Electric.Enums;
using SYLAVIO.Module.Electric.Parameters;

namespace SYLAVIO.SCPI
{
    /// <summary>
    /// The electrical channels: the item of each channel, the thermocouple and resistance
    /// thermometer set-up, ranges, the readings of all channels, the 24 V loop supply and the test
    /// mode. They load the channels of Electricity.Entity, which every screen reads.
    /// </summary>
    public partial class SCPICommand
    {
        #region 通道项目 SENS:ELEC:CHITem

        /// <summary>
        /// The items of the remote interface's vocabulary (Current|Switch|RTD|TC|Volt|HART|None).
        /// </summary>
        private static readonly Dictionary<string, ElectricalChannelItem> electricItems = new Dictionary<string, ElectricalChannelItem>
        {
            { "Current", ElectricalChannelItem.电流接收 },
            { "Switch", ElectricalChannelItem.开关量测量 },
            { "RTD", ElectricalChannelItem.热电阻 },
            { "TC", ElectricalChannelItem.热电偶 },
            { "Volt", ElectricalChannelItem.电压接收 },
            { "HART", ElectricalChannelItem.HART测控 },
            { "None", ElectricalChannelItem.无效 }
        };

        private static ChannelGroup GetChannelGroup(CommandInfo commandInfo)
        {
            // Suffix 1 selects CHA; 2 and any other value select CHB.
            return commandInfo.NumericSuffix[0] == 1 ? ChannelGroup.CHA : ChannelGroup.CHB;
        }

        /// <summary>
        /// The set-up an item is loaded with: the one it had, or its default.
        /// </summary>
        private static ElectricChannelParams GetItemParams(ElectricalChannel channel, ChannelGroup group)
        {
            // A set-up already held by the channel is reused, so switching items keeps an earlier
            // TC or RTD configuration. The defaults are: 2-wire current, 3-wire dry contact,
            // 4-wire Pt100(385), type K with automatic cold junction, the 12 V voltage range and
            // 2-wire HART. "None" gets null.
            if (channel.ChannelParams != null)
                return channel.ChannelParams;
            switch (channel.Item)
            {
                case ElectricalChannelItem.电流接收: return new mAParams(group, Wires.Two);
                case ElectricalChannelItem.开关量测量: return new SwitchParams(group, Wires.Three, SwitchCategory.DryContact);
                case ElectricalChannelItem.热电阻: return new RTDParams(group, Wires.Four, RTD.Pt100_385.Name, string.Empty, RTD.Pt100_385);
                case ElectricalChannelItem.热电偶: return new TCParams(group, TC.K, true, 0);
                case ElectricalChannelItem.电压接收: return new VoltageParams(group, VoltageType.Volt12);
                case ElectricalChannelItem.HART测控: return new HartParams(group, Wires.Two);
                default: return null;
            }
        }

        /// <summary>
        /// Loads the item on the channels of the groups; HART only with the HART feature on.
        /// </summary>
        private static bool LoadElectricityItem(CommandInfo commandInfo, ElectricalChannelItem item, params ChannelGroup[] groups)
        {
            // The HART check runs before any group is touched, so a refused HART load changes
            // neither channel.
            if (item == ElectricalChannelItem.HART测控 && !SYLAVIO.Core.Settings.DRADETOHost.HARTEnable)
            {
                AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);
                return false;
            }
            // Groups load in order. If CHA succeeds and CHB fails, CHA keeps the new item and the
            // command still reports failure.
            foreach (ChannelGroup group in groups)
            {
                ElectricalChannel channel = ElectricalChannel.GetChannel(item, group);
                if (!_electricity.LoadChannels(channel, GetItemParams(channel, group)))
                {
                    AddMessageToErrorQueue(CustomError.Internal_module_is_not_connected, commandInfo);
                    return false;
                }
            }
            return true;
        }

        private static bool SetElectricityItem(CommandInfo commandInfo)
        {
            ElectricalChannelItem item;
            if (!electricItems.TryGetValue(commandInfo.ParamInfo[0].Value, out item))
            {
                AddMessageToErrorQueue(ExecutionError.Illegal_parameter_value, commandInfo);
                return false;
            }
            return LoadElectricityItem(commandInfo, item, GetChannelGroup(commandInfo));
        }

        private static bool SetElectricityItems(CommandInfo commandInfo)
        {
            ElectricalChannelItem item;
            if (!electricItems.TryGetValue(commandInfo.ParamInfo[0].Value, out item))
            {
                AddMessageToErrorQueue(ExecutionError.Illegal_parameter_value, commandInfo);
                return false;
            }
            return LoadElectricityItem(commandInfo, item, ChannelGroup.CHA, ChannelGroup.CHB);
        }

        /// <summary>
        /// The name of a channel's item in the remote interface's vocabulary; None for others.
        /// </summary>
        private static string GetElectricityItemName(ElectricalChannel channel)
        {
            // The milliamp measurement item reports as Current. Items with no entry in the map
            // fall back to "None" through DefaultIfEmpty.
            ElectricalChannelItem item = channel.Item == ElectricalChannelItem.电流测MA ? ElectricalChannelItem.电流接收 : channel.Item;
            return electricItems.Where(x => x.Value == item).Select(x => x.Key).DefaultIfEmpty("None").First();
        }

        private static bool GetElectricityItem(CommandInfo commandInfo)
        {
            // Reply order: channel 1 item, then channel 2 item, for example "TC,None".
            ScpiListener.Entity.WriteToOutBuffer(string.Format("{0},{1}", GetElectricityItemName(_electricity.CHA), GetElectricityItemName(_electricity.CHB)));
            return true;
        }

        #endregion

        #region 热电偶与热电阻配置 SENS:ELEC:TCCHannel, RTDChannel

        private static bool SetTCConfiguration(CommandInfo commandInfo)
        {
            string type = TrimQuoteStr(commandInfo.ParamInfo[0].Value);
            // The thermocouple type is matched by name, ignoring case, among TC.InnerTCs.
            TC tc = TC.InnerTCs.FirstOrDefault(x => string.Equals(x.Name, type, StringComparison.OrdinalIgnoreCase));
            double cjc;
            if (tc == null || !double.TryParse(commandInfo.ParamInfo[2].Value, NumberStyles.Float, CultureInfo.InvariantCulture, out cjc))
            {
                AddMessageToErrorQueue(ExecutionError.Illegal_parameter_value, commandInfo);
                return false;
            }
            // NaN is checked explicitly because "NaN" parses and fails every comparison. The fixed
            // cold-junction value must lie in -50..100 inclusive: 25 passes, 120 is out of range.
            if (double.IsNaN(cjc) || cjc < -50 || cjc > 100)
            {
                AddMessageToErrorQueue(ExecutionError.data_out_of_range, commandInfo);
                return false;
            }
            ChannelGroup group = GetChannelGroup(commandInfo);
            // Parameter 1 selects the cold-junction mode: exactly "Auto" is automatic, any other
            // text uses the fixed value.
            if (!_electricity.LoadChannels(ElectricalChannel.GetChannel(ElectricalChannelItem.TC, group), new TCParams(group, tc, commandInfo.ParamInfo[1].Value == "Auto", cjc)))
            {
                AddMessageToErrorQueue(CustomError.Internal_module_is_not_connected, commandInfo);
                return false;
            }
            return true;
        }

        private static bool GetTCConfiguration(CommandInfo commandInfo)
        {
            ChannelGroup group = GetChannelGroup(commandInfo);
            ElectricalChannel channel = ElectricalChannel.GetChannel(ElectricalChannelItem.TC, group);
            // The channel's own set-up is used, or the default when none has been loaded yet.
            TCParams tc = (TCParams)GetItemParams(channel, group);
            ScpiListener.Entity.WriteToOutBuffer(string.Format(CultureInfo.InvariantCulture, "\"{0}\",{1},{2}", tc.Sensor.Name, tc.IsAutoCJC ? "Auto" : "Fixed", tc.FixedCJC));
            return true;
        }

        /// <summary>
        /// Loads a resistance thermometer on channel 1/2: an official curve ("Pt100(385)", the second
        /// field then free), or a sensor of the library given by its kind (RTD, CVD, SPRT ...) and its
        /// id or name.
        /// </summary>
        private static bool SetRTDConfiguration(CommandInfo commandInfo)
        {
            string kind = TrimQuoteStr(commandInfo.ParamInfo[0].Value);
            string name = TrimQuoteStr(commandInfo.ParamInfo[1].Value);
            // An official curve name is tried first. Only when that fails and the kind parses
            // (case-insensitively) as a SensorType is the sensor library searched.
            TemperatureSensor sensor = RTD.GetRTDByOfficialName(kind, true);
            SensorType type;
            if (sensor == null && Enum.TryParse(kind, true, out type))
            {
                // A library entry matches when its id text equals the name in lower case, or its
                // name equals the name exactly.
                TemperatureSensorInfo info = TableUUTSensor.GetSensorInfo().FirstOrDefault(x => x.Type == type && (x.Id.ToString() == name.ToLowerInvariant() || x.Name == name));
                sensor = info == null ? null : SensorInfosMgr.GetSensor(info);
            }
            if (sensor == null)
            {
                AddMessageToErrorQueue(ExecutionError.Illegal_parameter_value, commandInfo);
                return false;
            }
            return LoadRTD(commandInfo, kind, name, sensor);
        }

        /// <summary>
        /// Loads a resistance thermometer on an official curve with its own R0, not kept in the library.
        /// </summary>
        private static bool SetTemporaryRTDConfig(CommandInfo commandInfo)
        {
            RTD curve = RTD.GetRTDByOfficialName(TrimQuoteStr(commandInfo.ParamInfo[0].Value), true);
            double r0;
            if (curve == null || !double.TryParse(commandInfo.ParamInfo[1].Value, NumberStyles.Float, CultureInfo.InvariantCulture, out r0))
            {
                AddMessageToErrorQueue(ExecutionError.Illegal_parameter_value, commandInfo);
                return false;
            }
            // R0 must be above 0 and at most 10000: 0 and 10001 are rejected, 10000 is accepted.
            if (!(r0 > 0 && r0 <= 10000))
            {
                AddMessageToErrorQueue(ExecutionError.data_out_of_range, commandInfo);
                return false;
            }
            // The R0 text becomes the sensor name, so ("Pt100(385)", 1000) is stored as kind
            // "Pt100(385)" and name "1000".
            return LoadRTD(commandInfo, curve.Name, r0.ToString(CultureInfo.InvariantCulture), new RTD(curve, r0, curve.Name, null, null, true));
        }

        private static bool LoadRTD(CommandInfo commandInfo, string kind, string name, TemperatureSensor sensor)
        {
            ChannelGroup group = GetChannelGroup(commandInfo);
            // Parameter 2 is the wire count, cast straight to Wires. GetRTDConfiguration writes it
            // back as the same integer.
            Wires wires = (Wires)int.Parse(commandInfo.ParamInfo[2].Value);
            if (!_electricity.LoadChannels(ElectricalChannel.GetChannel(ElectricalChannelItem.热电阻, group), new RTDParams(group, wires, kind, name, sensor)))
            {
                AddMessageToErrorQueue(CustomError.Internal_module_is_not_connected, commandInfo);
                return false;
            }
            return true;
        }

        private static bool GetRTDConfiguration(CommandInfo commandInfo)
        {
            ChannelGroup group = GetChannelGroup(commandInfo);
            RTDParams rtd = (RTDParams)GetItemParams(ElectricalChannel.GetChannel(ElectricalChannelItem.热电阻, group), group);
            // Reply: quoted kind, quoted name, wire count, for example "\"Pt100(385)\",\"\",4" for
            // the default.
            ScpiListener.Entity.WriteToOutBuffer(string.Format("\"{0}\",\"{1}\",{2}", rtd.SensorKind, rtd.SensorName, (int)rtd.Wire));
            return true;
        }

        #endregion

        #region 通道范围与信息 SENS:ELEC:CHINfo, RANGe

        /// <summary>
        /// '&lt;low&gt;,&lt;high&gt;,&lt;unitId&gt;' of a channel: what its input takes, the sensor's
        /// range for a sensor, the range of the connected HART device; the switch reads 0..1 without unit.
        /// </summary>
        private static string GetChannelRange(ElectricalChannel channel)
        {
            // Both bounds start as NaN, so an item with no case here, or a HART channel with no
            // device, reports "NaN,NaN,..." in invariant formatting.
            double low = double.NaN, high = double.NaN;
            int unitId = channel.Unit.Id;
            TemperatureUnit temperature = Controller.Entity.TemperatureUnit;
            switch (channel.Item)
            {
                case ElectricalChannelItem.电流接收:
                case ElectricalChannelItem.电流测MA:
                    low = -30; high = 30; break;
                case ElectricalChannelItem.电压接收:
                    // The voltage range is symmetric: Volt12 gives -12,12 and any other type gives
                    // -30,30.
                    high = ((VoltageChannel)channel).VoltageParams.Type == VoltageType.Volt12 ? 12 : 30;
                    low = -high; break;
                case ElectricalChannelItem.电压测MV:
                    low = -100; high = 100; break;
                case ElectricalChannelItem.热电阻测量:
                    low = 0; high = 4000; break;
                case ElectricalChannelItem.热电偶:
                    TC tc = ((TCParams)GetItemParams(channel, channel.IsInCHAGroup ? ChannelGroup.CHA : ChannelGroup.CHB)).Sensor;
                    // Sensor limits are held in Celsius and converted to the controller's
                    // temperature unit.
                    low = temperature.ConvertFromCelsius(tc.TMin); high = temperature.ConvertFromCelsius(tc.TMax); break;
                case ElectricalChannelItem.热电阻:
                    TemperatureSensor rtd = ((RTDParams)GetItemParams(channel, channel.IsInCHAGroup ? ChannelGroup.CHA : ChannelGroup.CHB)).Sensor;
                    low = temperature.ConvertFromCelsius(rtd.TMin); high = temperature.ConvertFromCelsius(rtd.TMax); break;
                case ElectricalChannelItem.开关量测量:
                    // A switch reads 0..1, and unit id 0 marks it as having no unit.
                    low = 0; high = 1; unitId = 0; break;
                case ElectricalChannelItem.HART测控:
                    ElectricalHartChannel hart = (ElectricalHartChannel)channel;
                    if (hart.IsHartConnected)
                    {
                        // The bounds come from the connected device's LRV/URV parameters. A value
                        // that does not parse leaves that bound at 0, the out value TryParse sets
                        // on failure.
                        double.TryParse(hart.HART.OnlineHartDDDevice.FindParam("LRV").ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out low);
                        double.TryParse(hart.HART.OnlineHartDDDevice.FindParam("URV").ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out high);
                    }
                    break;
                default:
                    unitId = 0; break;
            }
            return string.Format(CultureInfo.InvariantCulture, "{0},{1},{2}", low, high, unitId);
        }

        private static bool GetCurrentChannelInfo(CommandInfo commandInfo)
        {
            ScpiListener.Entity.WriteToOutBuffer(GetChannelRange(commandInfo.NumericSuffix[0] == 1 ? _electricity.CHA : _electricity.CHB));
            return true;
        }

        private static bool GetItemRange(CommandInfo commandInfo)
        {
            ElectricalChannelItem item;
            if (!electricItems.TryGetValue(commandInfo.ParamInfo[0].Value, out item))
            {
                AddMessageToErrorQueue(ExecutionError.Illegal_parameter_value, commandInfo);
                return false;
            }
            // This reports the range the item would have on that group's channel, without calling
            // LoadChannels.
            ScpiListener.Entity.WriteToOutBuffer(GetChannelRange(ElectricalChannel.GetChannel(item, GetChannelGroup(commandInfo))));
            return true;
        }

        #endregion

        #region 所有电通道 MEAS:AELectricity?, AEINfo?

        /// <summary>
        /// The suffixes of MEAS:ELEC# of the connected channels: 1 and 2 while the module answers and
        /// the channel has an item, 3 while a reference probe is plugged in.
        /// </summary>
        private static IEnumerable<int> ConnectedElectricalChannels()
        {
            // The sequence is computed each time it is enumerated, so each command sees the
            // connection state at that moment.
            if (_electricity.IsOnline && _electricity.CHA.Item != ElectricalChannelItem.无效)
                yield return 1;
            if (_electricity.IsOnline && _electricity.CHB.Item != ElectricalChannelItem.无效)
                yield return 2;
            if (ExternalReferenceChannel.Entity.IsOnline)
                yield return 3;
        }

        private static bool MeasureAllElectricity(CommandInfo commandInfo)
        {
            string separator = string.Empty;
            foreach (int suffix in ConnectedElectricalChannels())
            {
                // MeasureElectricity writes its reading to the output buffer itself. The separator
                // therefore goes out before each reading except the first, giving "a;b;c", or an
                // empty reply when nothing is connected.
                ScpiListener.Entity.WriteToOutBuffer(separator);
                // A CommandInfo with no parameters and only the suffix is built so that
                // MeasureElectricity answers exactly as for MEAS:ELEC<suffix>.
                MeasureElectricity(new CommandInfo { HeaderPart = commandInfo.HeaderPart, ParamPart = string.Empty, ParamInfo = new ParamInfo[0], NumericSuffix = new int[] { suffix } });
                separator = ";";
            }
            return true;
        }

        /// <summary>
        /// '&lt;item&gt;,&lt;low&gt;,&lt;high&gt;,&lt;unitId&gt;' of each connected channel, ';' between;
        /// the reference probe is the item REF over the controller's range.
        /// </summary>
        private static bool GetAllElecInfo(CommandInfo commandInfo)
        {
            List<string> groups = new List<string>();
            foreach (int suffix in ConnectedElectricalChannels())
            {
                if (suffix == 3)
                    groups.Add(string.Format(CultureInfo.InvariantCulture, "REF,{0},{1},{2}", Controller.Entity.LRV, Controller.Entity.URV, ExternalReferenceChannel.Entity.Unit.Id));
                else
                {
                    ElectricalChannel channel = suffix == 1 ? _electricity.CHA : _electricity.CHB;
                    // For example, channel 1 on the 12 V range gives "Volt,-12,12,<unit id>".
                    groups.Add(GetElectricityItemName(channel) + "," + GetChannelRange(channel));
                }
            }
            ScpiListener.Entity.WriteToOutBuffer(string.Join(";", groups));
            return true;
        }

        #endregion

        #region 24V 与测试模式 OUTP:24V, SENS:ELEC:TEST

        private static bool Set24VState(CommandInfo commandInfo)
        {
            string value = commandInfo.ParamInfo[0].Value;
            // Only exactly "1" or "ON" switches the supply on; any other value switches it off.
            if (!_electricity.SetSupply24V(value == "1" || value == "ON"))
            {
                AddMessageToErrorQueue(CustomError.Internal_module_is_not_connected, commandInfo);
                return false;
            }
            return true;
        }

        /// <summary>
        /// 1 while the 24 V loop supply is on; the optional Boolean of the query is taken and has no
        /// effect.
        /// </summary>
        private static bool Get24VState(CommandInfo commandInfo)
        {
            // The reply comes from the module's recorded supply state, not from the command's
            // argument.
            ScpiListener.Entity.WriteToOutBuffer(_electricity.Supply24VEnabled ? "1" : "0");
            return true;
        }

        private static bool SetTestMode(CommandInfo commandInfo)
        {
            if (!_electricity.IsOnline)
            {
                AddMessageToErrorQueue(CustomError.Internal_module_is_not_connected, commandInfo);
                return false;
            }
            float code;
            // The code is parsed as a float and rounded to an integer. Both an unparsable value
            // and a code refused by SetTestMode are reported as out of range.
            if (!float.TryParse(commandInfo.ParamInfo[0].Value, NumberStyles.Float, CultureInfo.InvariantCulture, out code)
                || !Electricity.Commands.SetTestMode(ScpiListener.DecimalRound(code)))
            {
                AddMessageToErrorQueue(ExecutionError.data_out_of_range, commandInfo);
                return false;
            }
            return true;
        }

        #endregion
    }
}
