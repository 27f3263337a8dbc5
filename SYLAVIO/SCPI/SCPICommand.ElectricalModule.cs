using System;
using System.Globalization;
using SelreFen.Protocols.SCPI;
using SYLAVIO.Module.Electric;
using SYLAVIO.Module.Electric.Enums;

namespace SYLAVIO.SCPI
{
    /// <summary>
    /// The electrical module's service: power, device type, serial number, tag, copyright text, dates,
    /// power status, switch actions, item diagnosis, boot loader, category and its raw commands. The
    /// values are the module's own, reached through Electricity.SendCommand.
    /// </summary>
    public partial class SCPICommand : SCPICommandRegister
    {
        #region 电测模块诊断
        private static bool SetElectricityPowerEnable(CommandInfo commandInfo)
        {
            if (!Electricity.Enabled)
            {
                AddMessageToErrorQueue(CustomError.Internal_module_is_not_connected, commandInfo);
                return false;
            }
            Electricity.Entity.PowerEnabled = commandInfo.ParamInfo[0].Value == "1";
            return true;
        }

        private static bool GetElectricityDeviceType(CommandInfo commandInfo)
        {
            return AskElectricBoard(commandInfo, "R:DEVTYPE");
        }

        private static bool GetElectricitySN(CommandInfo commandInfo)
        {
            return AskElectricBoard(commandInfo, "R:SN");
        }

        private static bool SetElectricitySN(CommandInfo commandInfo)
        {
            return AskElectricBoard(commandInfo, "W:SN=" + TrimQuoteStr(commandInfo.ParamInfo[0].Value));
        }

        private static bool GetElectricityTag(CommandInfo commandInfo)
        {
            return AskElectricBoard(commandInfo, "R:TAG");
        }

        private static bool SetElectricityTag(CommandInfo commandInfo)
        {
            return AskElectricBoard(commandInfo, "W:TAG=" + TrimQuoteStr(commandInfo.ParamInfo[0].Value));
        }

        private static bool GetElectricityCopyRightInfo(CommandInfo commandInfo)
        {
            return AskElectricBoard(commandInfo, "R:CRINFO");
        }

        private static bool SetElectricityCopyRightInfo(CommandInfo commandInfo)
        {
            return AskElectricBoard(commandInfo, "W:CRINFO=" + TrimQuoteStr(commandInfo.ParamInfo[0].Value));
        }

        private static bool GetManufactureDate(CommandInfo commandInfo)
        {
            return AskElectricBoard(commandInfo, "R:MFRDATE");
        }

        private static bool SetManufactureDate(CommandInfo commandInfo)
        {
            return SetElectricityDate(commandInfo, "MFRDATE");
        }

        private static bool GetProductionDate(CommandInfo commandInfo)
        {
            return AskElectricBoard(commandInfo, "R:LFRDATE");
        }

        private static bool SetProductionDate(CommandInfo commandInfo)
        {
            return SetElectricityDate(commandInfo, "LFRDATE");
        }

        /// <summary>
        /// Bit 0: the module's supply is on; bits 1..4: its 24 V, 12 V, 5 V and 3.3 V rails are good.
        /// </summary>
        private static bool GetElectricPowerStatus(CommandInfo commandInfo)
        {
            return AskElectricBoard(commandInfo, "R:PWRSTAT");
        }

        /// <summary>
        /// Forgets the switch actions recorded on channel A (suffix 1) or B (2) while it reads a switch.
        /// </summary>
        private static bool ClearElectricitySTActions(CommandInfo commandInfo)
        {
            if (!Electricity.Entity.IsOnline)
            {
                AddMessageToErrorQueue(CustomError.Internal_module_is_not_connected, commandInfo);
                return false;
            }
            SwitchChannel channel = (commandInfo.NumericSuffix[0] == 1 ? Electricity.Entity.CHA : Electricity.Entity.CHB) as SwitchChannel;
            if (channel != null)
                channel.ClearSwitchActions();
            return true;
        }

        /// <summary>
        /// Puts the module into the diagnosis of an item, by its ElectricalChannelCode.
        /// </summary>
        private static bool SetElectricItemDiagnosis(CommandInfo commandInfo)
        {
            double code = double.Parse(commandInfo.ParamInfo[0].Value, CultureInfo.InvariantCulture);
            if (code < 0 || code > byte.MaxValue || code != Math.Floor(code) || !Enum.IsDefined(typeof(ElectricalChannelCode), (byte)code))
            {
                AddMessageToErrorQueue(ExecutionError.Illegal_parameter_value, commandInfo);
                return false;
            }
            return AskElectricBoard(commandInfo, "W:IDIAG=" + code);
        }

        /// <summary>
        /// 1 when the module's boot loader answers, else 0.
        /// </summary>
        private static bool CheckElectricityLoader(CommandInfo commandInfo)
        {
            string version = Electricity.Entity.SendCommand("R:LOADER");
            ScpiListener.Entity.WriteToOutBuffer(version == null || version == "ERR" ? "0" : "1");
            return true;
        }

        /// <summary>
        /// The category code: 0 normal, 1 auxiliary (ElectricCategory).
        /// </summary>
        private static bool GetElectricityCategory(CommandInfo commandInfo)
        {
            string answer = Electricity.Entity.SendCommand("R:CATEGORY");
            if (!IsBoardAnswer(commandInfo, answer, null))
                return false;
            ScpiListener.Entity.WriteToOutBuffer(((int)Electricity.Entity.Category).ToString(CultureInfo.InvariantCulture));
            return true;
        }

        private static bool SetElectricityCategory(CommandInfo commandInfo)
        {
            double code = double.Parse(commandInfo.ParamInfo[0].Value, CultureInfo.InvariantCulture);
            if (code != Math.Floor(code) || !Enum.IsDefined(typeof(ElectricCategory), (int)code))
            {
                AddMessageToErrorQueue(ExecutionError.Illegal_parameter_value, commandInfo);
                return false;
            }
            return AskElectricBoard(commandInfo, "W:CATEGORY=" + (ElectricCategory)(int)code);
        }

        /// <summary>
        /// Sends the quoted line to the module as it is and writes its answer, "ERR" included.
        /// </summary>
        private static bool SendElectricityCommand(CommandInfo commandInfo)
        {
            string answer = Electricity.Entity.SendCommand(TrimQuoteStr(commandInfo.ParamInfo[0].Value));
            if (!IsBoardAnswer(commandInfo, answer, null))
                return false;
            ScpiListener.Entity.WriteToOutBuffer(answer);
            return true;
        }
        #endregion

        #region 模块板
        /// <summary>
        /// A command to the electrical module; a value it refuses is Illegal_parameter_value.
        /// </summary>
        private static bool AskElectricBoard(CommandInfo commandInfo, string command)
        {
            return AskBoard(commandInfo, Electricity.Entity.SendCommand, command, () => AddMessageToErrorQueue(ExecutionError.Illegal_parameter_value, commandInfo));
        }

        /// <summary>
        /// Writes a date (any invariant date text) as yyyy-MM-dd; other text is Illegal_parameter_value.
        /// </summary>
        private static bool SetElectricityDate(CommandInfo commandInfo, string name)
        {
            DateTime date;
            if (!DateTime.TryParse(commandInfo.ParamInfo[0].Value, CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
            {
                AddMessageToErrorQueue(ExecutionError.Illegal_parameter_value, commandInfo);
                return false;
            }
            return AskElectricBoard(commandInfo, string.Format("W:{0}={1:yyyy-MM-dd}", name, date));
        }
        #endregion
    }
}
