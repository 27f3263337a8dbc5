using System;
using System.Linq;
using SelreFen.Protocols.SCPI;
using SYLAVIO.BTLE;
using SYLAVIO.Core;

namespace SYLAVIO.SCPI
{
    /// <summary>
    /// The BLE module's settings (BLESettingProfile): its name, on/off, the packets sent to the app, the
    /// live-data interval and the module commands BLE.BLEConfig sends.
    /// </summary>
    public partial class SCPICommand : SCPICommandRegister
    {
        #region BLE
        /// <summary>
        /// Answers a BLE setting; for a module command its parameters, as SYSTem:COMMunicate:BLE:CONFig
        /// takes them (e.g. SR gives 32008000 of "SR,32008000").
        /// </summary>
        private static bool GetBLEParams(CommandInfo commandInfo)
        {
            string key = commandInfo.ParamInfo[0].Value;
            string value = BLESettingProfile.Get(key);
            if (IsBLEModuleCommand(key))
                value = value.Substring(Math.Min(value.Length, BLEModuleCommandPrefix(key).Length + 1));
            ScpiListener.Entity.WriteToOutBuffer(value);
            return true;
        }

        /// <summary>
        /// Manufactor|User, password, setting, value[,v2][,v3]: keeps the setting and applies it: the name
        /// goes to the module, Enable opens or closes it, the module commands are sent again (BLEConfig).
        /// </summary>
        private static bool SetBLEParams(CommandInfo commandInfo)
        {
            bool manufactor = commandInfo.ParamInfo[0].Value.Equals("Manufactor", StringComparison.OrdinalIgnoreCase);
            if (manufactor ? !commandInfo.ParamInfo[1].Value.Equals(AuthorityManager.FacturerAdminPassword, StringComparison.OrdinalIgnoreCase)
                : !AuthorityManager.DataPassword.Equals(AuthorityManager.GetPasswordMD5(commandInfo.ParamInfo[1].Value), StringComparison.OrdinalIgnoreCase))
            {
                AddMessageToErrorQueue(CustomError.PasswordError, commandInfo);
                return false;
            }
            string key = commandInfo.ParamInfo[2].Value;
            string value = string.Join(",", commandInfo.ParamInfo.Skip(3).Select(p => p.Value).Where(v => v.Length > 0));
            int number;
            bool valid;
            switch (key)
            {
                case "Name":
                    valid = value.Length > 0 && value.Length <= 20 && !value.Contains(",");
                    break;
                case "Enable":
                    valid = value == "0" || value == "1";
                    break;
                case "PackSize":
                    valid = int.TryParse(value, out number) && number >= 1 && number <= 20;
                    break;
                case "PackIntervalMillisecond":
                    valid = int.TryParse(value, out number) && number >= 0 && number <= 1000;
                    break;
                case "TimeIntervalLivedataMillisecond":
                    valid = int.TryParse(value, out number) && number >= 1000 && number <= 100000;
                    break;
                default:
                    valid = value.Length > 0 && (key != "SS" || (value.Length == 8 && value.All(Uri.IsHexDigit)));
                    value = BLEModuleCommandPrefix(key) + "," + value;
                    break;
            }
            if (!valid)
            {
                AddMessageToErrorQueue(CustomError.Failed_to_set_BLE_Params, commandInfo);
                return false;
            }
            BLE ble = BLE.Entity;
            // In MLDP the module passes everything on to the app, so the name and the commands wait for the
            // next start; in command mode a module command the module refuses is not kept.
            bool commandMode = ble.IsInitialize && ble.IsModuleOpened && ble.Mode == WorkMode.CMD;
            if (IsBLEModuleCommand(key) && commandMode && ble.SendAPICommand(new BTLE.API.ATCommand(value)).Status != BTLE.API.ATResponse.FrameStatus.OK)
            {
                AddMessageToErrorQueue(CustomError.Failed_to_set_BLE_Params, commandInfo);
                return false;
            }
            BLESettingProfile.Set(key, value);
            if (!ble.IsInitialize)
                return true;
            if (key == "Name" && commandMode && !ble.SetName(value))
            {
                AddMessageToErrorQueue(CustomError.Failed_to_set_BLE_Params, commandInfo);
                return false;
            }
            if (key == "Enable" && !(value == "1" ? ble.OpenModule() : ble.CloseModule()))
            {
                AddMessageToErrorQueue(CustomError.Failed_to_set_BLE_Params, commandInfo);
                return false;
            }
            if (IsBLEModuleCommand(key) && commandMode)
                ble.BLEConfig();
            return true;
        }

        /// <summary>
        /// The settings that hold a module command (SR, ST, PC_1 ...), as against Name, Enable and the numbers.
        /// </summary>
        private static bool IsBLEModuleCommand(string key)
        {
            return key.ToUpperInvariant() == key;
        }

        /// <summary>
        /// The module command a setting holds: the key before its number (PC_1 -> PC).
        /// </summary>
        private static string BLEModuleCommandPrefix(string key)
        {
            return key.Split('_')[0];
        }
        #endregion
    }
}
