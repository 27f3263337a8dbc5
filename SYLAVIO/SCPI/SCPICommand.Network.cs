using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using SelreFen.Protocols.SCPI;
using SYLAVIO.Core.Settings;
using SYLAVIO.Wlan.BT.Lrd;
using SYLAVIO.Wlan.WIFI.Lrd;
using Net = SelreFen.OS.Net;

namespace SYLAVIO.SCPI
{
    /// <summary>
    /// Wi-Fi (through the WLAN module), Ethernet (the adapter's settings), the Bluetooth radio and the
    /// feature switches of the host profile.
    /// </summary>
    public partial class SCPICommand : SCPICommandRegister
    {
        #region WLAN
        /// <summary>
        /// Switches the Wi-Fi module on (when the WLAN feature is on) or off.
        /// </summary>
        private static bool SetWLANState(CommandInfo commandInfo)
        {
            if (!NetworkIsOn(commandInfo.ParamInfo[0].Value))
            {
                WLAN.Entity.Close();
                return true;
            }
            if (!DRADETOHost.WLANEnable)
            {
                AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);
                return false;
            }
            if (!WLAN.Entity.Open())
            {
                AddMessageToErrorQueue(CustomError.Open_WLAN_Failed, commandInfo);
                return false;
            }
            return true;
        }

        private static bool QueryWLANState(CommandInfo commandInfo)
        {
            ScpiListener.Entity.WriteToOutBuffer(WLAN.Entity.Enabled ? "1" : "0");
            return true;
        }

        private static bool SetWLANAddress(CommandInfo commandInfo)
        {
            return SetWLANStatic(commandInfo, a => WLAN.Entity.Address = a);
        }

        private static bool QueryWLANAddress(CommandInfo commandInfo)
        {
            return QueryWLAN(commandInfo, () => WLAN.Entity.Address);
        }

        private static bool SetWLANMask(CommandInfo commandInfo)
        {
            return SetWLANStatic(commandInfo, a => WLAN.Entity.Mask = a);
        }

        private static bool QueryWLANMask(CommandInfo commandInfo)
        {
            return QueryWLAN(commandInfo, () => WLAN.Entity.Mask);
        }

        private static bool SetWLANGateway(CommandInfo commandInfo)
        {
            return SetWLANStatic(commandInfo, a => WLAN.Entity.Gateway = a);
        }

        private static bool QueryWLANGateway(CommandInfo commandInfo)
        {
            return QueryWLAN(commandInfo, () => WLAN.Entity.Gateway);
        }

        private static bool QueryWLANMac(CommandInfo commandInfo)
        {
            return QueryWLAN(commandInfo, () => WLAN.Entity.Mac);
        }

        private static bool SetWLANDHCPState(CommandInfo commandInfo)
        {
            if (!WLANIsOpen(commandInfo, CustomError.Set_WLAN_address_mode_failed))
                return false;
            WLAN.Entity.Dhcp = NetworkIsOn(commandInfo.ParamInfo[0].Value);
            return true;
        }

        private static bool QueryWLANDHCPState(CommandInfo commandInfo)
        {
            return QueryWLAN(commandInfo, () => WLAN.Entity.Dhcp ? "1" : "0");
        }

        /// <summary>
        /// The network joined, "" when none; with ALL the networks in reach: "a","b".
        /// </summary>
        private static bool QueryWLANSSID(CommandInfo commandInfo)
        {
            return QueryWLAN(commandInfo, () => commandInfo.ParamInfo[0].Value == "ALL"
                ? string.Join(",", WLAN.Entity.Scan().Select(s => "\"" + s + "\""))
                : "\"" + WLAN.Entity.Ssid + "\"");
        }

        /// <summary>
        /// Joins "ssid","password"; the security is the one the network announces, so the third
        /// parameter is not needed by the module.
        /// </summary>
        private static bool ConnectWLAN(CommandInfo commandInfo)
        {
            if (!WLANIsOpen(commandInfo, CustomError.Communication_port_to_WIFI_module_is_not_open))
                return false;
            if (!WLAN.Entity.Connect(TrimQuoteStr(commandInfo.ParamInfo[0].Value), TrimQuoteStr(commandInfo.ParamInfo[1].Value)))
            {
                AddMessageToErrorQueue(CustomError.WLAN_is_not_connected, commandInfo);
                return false;
            }
            return true;
        }

        private static bool QueryWLANConnectState(CommandInfo commandInfo)
        {
            ScpiListener.Entity.WriteToOutBuffer(WLAN.Entity.Ssid != null ? "1" : "0");
            return true;
        }

        private static bool DisconnectWLAN(CommandInfo commandInfo)
        {
            if (!WLANIsOpen(commandInfo, CustomError.Communication_port_to_WIFI_module_is_not_open))
                return false;
            WLAN.Entity.Disconnect();
            return true;
        }

        private static bool QueryWLANdBm(CommandInfo commandInfo)
        {
            if (!WLANIsOpen(commandInfo, CustomError.Communication_port_to_WIFI_module_is_not_open))
                return false;
            if (WLAN.Entity.Ssid == null)
            {
                AddMessageToErrorQueue(CustomError.WLAN_is_not_connected, commandInfo);
                return false;
            }
            ScpiListener.Entity.WriteToOutBuffer(WLAN.Entity.Rssi.ToString(CultureInfo.InvariantCulture));
            return true;
        }

        private static bool WLANIsOpen(CommandInfo commandInfo, CustomError error)
        {
            if (WLAN.Entity.Enabled)
                return true;
            AddMessageToErrorQueue(error, commandInfo);
            return false;
        }

        private static bool QueryWLAN(CommandInfo commandInfo, Func<string> value)
        {
            if (!WLANIsOpen(commandInfo, CustomError.Communication_port_to_WIFI_module_is_not_open))
                return false;
            ScpiListener.Entity.WriteToOutBuffer(value());
            return true;
        }

        /// <summary>
        /// Gives the module a static address, mask or gateway (DHCP goes off).
        /// </summary>
        private static bool SetWLANStatic(CommandInfo commandInfo, Action<string> set)
        {
            string address = commandInfo.ParamInfo[0].Value;
            if (!WLANIsOpen(commandInfo, CustomError.Set_WLAN_address_failed))
                return false;
            if (!NetworkIsIPv4(address))
            {
                AddMessageToErrorQueue(CustomError.Set_WLAN_address_failed, commandInfo);
                return false;
            }
            set(address);
            return true;
        }
        #endregion

        #region Ethernet
        private static bool GetEthernetDHCPEnable(CommandInfo commandInfo)
        {
            ScpiListener.Entity.WriteToOutBuffer(Net.EthernetAdapter.DhcpEnabled ? "1" : "0");
            return true;
        }

        private static bool SetEthernetDHCPEnable(CommandInfo commandInfo)
        {
            Net.EthernetAdapter.DhcpEnabled = NetworkIsOn(commandInfo.ParamInfo[0].Value);
            return true;
        }

        private static bool GetEthernetAddress(CommandInfo commandInfo)
        {
            ScpiListener.Entity.WriteToOutBuffer(Net.EthernetAdapter.IPAddress);
            return true;
        }

        private static bool SetEthernetAddress(CommandInfo commandInfo)
        {
            return SetEthernetStatic(commandInfo, a => Net.EthernetAdapter.IPAddress = a);
        }

        private static bool GetEthernetMask(CommandInfo commandInfo)
        {
            ScpiListener.Entity.WriteToOutBuffer(Net.EthernetAdapter.SubnetMask);
            return true;
        }

        private static bool SetEthernetMask(CommandInfo commandInfo)
        {
            return SetEthernetStatic(commandInfo, a => Net.EthernetAdapter.SubnetMask = a);
        }

        private static bool GetEthernetGateway(CommandInfo commandInfo)
        {
            ScpiListener.Entity.WriteToOutBuffer(Net.EthernetAdapter.Gateway);
            return true;
        }

        private static bool SetEthernetGateway(CommandInfo commandInfo)
        {
            return SetEthernetStatic(commandInfo, a => Net.EthernetAdapter.Gateway = a);
        }

        private static bool GetEthernetPhysicalAddress(CommandInfo commandInfo)
        {
            ScpiListener.Entity.WriteToOutBuffer(Net.EthernetAdapter.PhysicalAddress);
            return true;
        }

        /// <summary>
        /// Keeps a static address, mask or gateway in the adapter's settings (DHCP goes off).
        /// </summary>
        private static bool SetEthernetStatic(CommandInfo commandInfo, Action<string> set)
        {
            if (!NetworkIsIPv4(commandInfo.ParamInfo[0].Value))
            {
                AddMessageToErrorQueue(ExecutionError.Illegal_parameter_value, commandInfo);
                return false;
            }
            set(commandInfo.ParamInfo[0].Value);
            return true;
        }
        #endregion

        #region BlueTooth
        private static bool QueryBlueToothState(CommandInfo commandInfo)
        {
            ScpiListener.Entity.WriteToOutBuffer(BT.Entity.RadioOn ? "1" : "0");
            return true;
        }

        private static bool SetBlueToothState(CommandInfo commandInfo)
        {
            bool on = NetworkIsOn(commandInfo.ParamInfo[0].Value);
            if (!BT.Entity.SetRadio(on))
            {
                AddMessageToErrorQueue(on ? CustomError.Open_BlueTooth_Failed : CustomError.Close_BlueTooth_Failed, commandInfo);
                return false;
            }
            if (!on)
                searchState = 0;
            return true;
        }

        private static bool QueryBlueToothName(CommandInfo commandInfo)
        {
            ScpiListener.Entity.WriteToOutBuffer(BT.Entity.LocalName);
            return true;
        }

        private static bool SetBlueToothName(CommandInfo commandInfo)
        {
            BT.Entity.LocalName = commandInfo.ParamInfo[0].Value;
            return true;
        }

        /// <summary>
        /// 1 starts a search: searchState is 1 while it runs and btDevices collects the devices found
        /// (address, name); 0 stops it.
        /// </summary>
        private static bool SearchBlueToothDevices(CommandInfo commandInfo)
        {
            if (commandInfo.ParamInfo[0].Value == "0")
            {
                BT.Entity.StopDiscovery();
                searchState = 0;
                return true;
            }
            lock (btDevices)
                btDevices.Clear();
            searchState = 1;
            if (!BT.Entity.StartDiscovery((address, name) => { lock (btDevices) btDevices[address] = name; }, () => searchState = 0))
            {
                searchState = 0;
                AddMessageToErrorQueue(CustomError.Internal_module_is_not_connected, commandInfo);
                return false;
            }
            return true;
        }
        #endregion

        #region 功能开关
        private static readonly string[] featureNames = { "HART", "TASK", "Electric", "WLAN", "BLE" };

        /// <summary>
        /// 1|HART, 2|TASK, 3|Electric, 4|WLAN, 5|BLE; 0|ALL or none: all, answered as a list.
        /// </summary>
        private static bool QueryFunctionEnable(CommandInfo commandInfo)
        {
            ScpiListener.Entity.WriteToOutBuffer(string.Join(",", FeatureSwitches(commandInfo.ParamInfo[0].Value).Select(p => (bool)p.GetValue(null) ? "1" : "0")));
            return true;
        }

        /// <summary>
        /// Sets the switches chosen as in the query; the host profile keeps them.
        /// </summary>
        private static bool SetFunctionEnable(CommandInfo commandInfo)
        {
            foreach (PropertyInfo feature in FeatureSwitches(commandInfo.ParamInfo[0].Value))
                feature.SetValue(null, commandInfo.ParamInfo[1].Value == "1");
            return true;
        }

        private static IEnumerable<PropertyInfo> FeatureSwitches(string selector)
        {
            int index;
            if (!int.TryParse(selector, NumberStyles.Integer, CultureInfo.InvariantCulture, out index))
                index = Array.IndexOf(featureNames, selector) + 1;
            return featureNames.Where((f, i) => index == 0 || index == i + 1).Select(f => typeof(DRADETOHost).GetProperty(f + "Enable"));
        }
        #endregion

        private static bool NetworkIsOn(string value)
        {
            return value == "1" || value == "ON";
        }

        /// <summary>
        /// A dotted IPv4 address: four numbers 0..255.
        /// </summary>
        private static bool NetworkIsIPv4(string value)
        {
            byte part;
            string[] parts = value.Split('.');
            return parts.Length == 4 && parts.All(p => p.Length > 0 && p.All(char.IsDigit) && byte.TryParse(p, NumberStyles.None, CultureInfo.InvariantCulture, out part));
        }

    }
}
