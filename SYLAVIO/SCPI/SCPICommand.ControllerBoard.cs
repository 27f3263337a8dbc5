/*
 * Implements the SCPI handlers that query and set the controller board by sending it text commands
 * through Controller.Entity.SendBoardCommand. Reads start with "R:", writes start with "W:", and
 * the answer to a read is written to ScpiListener's output buffer. Most handlers go through
 * AskControllerBoard, then AskBoard, then IsBoardAnswer, which treat a null answer as a board that
 * is not connected and "ERR" as a refusal that maps to an error chosen by the caller. Every
 * handler returns true on success, or false after it has queued an error.
 */
using System;
using System.Globalization;
using System.Linq;
using SelreFen.CRC;
using SelreFen.Protocols.SCPI;
using SYLAVIO.Module.Controller;

namespace SYLAVIO.SCPI
{
    /// <summary>
    /// The controller board's service: serial number, tag, FeRAM, power, room temperature, comparison
    /// resistors, soft cut-down, boot loader, top/external control, range transfer, run info and its
    /// raw commands. The values are the board's own, reached through Controller.SendBoardCommand.
    /// </summary>
    public partial class SCPICommand : SCPICommandRegister
    {
        #region 控制板诊断
        private static bool GetControllerRangeTransfer(CommandInfo commandInfo)
        {
            // The answer is echoed to the output because the command starts with "R:".
            return AskControllerBoard(commandInfo, "R:RANGE");
        }

        private static bool SetControllerRangeTransfer(CommandInfo commandInfo)
        {
            // All parameter values are joined with commas, so parameters 1, 2 and 3 send
            // "W:RANGE=1,2,3". Because this is a write, nothing is output on success.
            return AskControllerBoard(commandInfo, "W:RANGE=" + string.Join(",", commandInfo.ParamInfo.Select(p => p.Value)));
        }

        /// <summary>
        /// Block 0: simulated seconds and ticks; 1: block, external probe and room temperature (°C);
        /// 2: mains voltage and frequency.
        /// </summary>
        private static bool GetControllerRunInfo(CommandInfo commandInfo)
        {
            double block = double.Parse(commandInfo.ParamInfo[0].Value, CultureInfo.InvariantCulture);
            // A fractional block such as 1.5 is rejected before anything is sent. A value written
            // as "2.0" passes and is sent as "R:RUNINFO=2".
            if (block != Math.Floor(block))
            {
                AddMessageToErrorQueue(ExecutionError.data_out_of_range, commandInfo);
                return false;
            }
            // If the board refuses, for example because the block number is unknown, the error is
            // data_out_of_range rather than Illegal_parameter_value.
            return AskBoard(commandInfo, Controller.Entity.SendBoardCommand, "R:RUNINFO=" + block, () => AddMessageToErrorQueue(ExecutionError.data_out_of_range, commandInfo));
        }

        private static bool SetControllerPowerEnable(CommandInfo commandInfo)
        {
            // This only sets a controller property and never contacts the board. Only the exact
            // text "1" enables; any other value disables.
            Controller.Entity.BoardPowerEnabled = commandInfo.ParamInfo[0].Value == "1";
            return true;
        }

        /// <summary>
        /// The bytes from an address as Base64 or hex text, then the sum of the bytes:
        /// "&lt;data&gt;,&lt;sum&gt;".
        /// </summary>
        private static bool GetFeRAMData(CommandInfo commandInfo)
        {
            int address, length;
            // The address (parameter 1) and the length (parameter 2) must both be whole
            // non-negative ints, or nothing is sent.
            if (!TryParseFramNumber(commandInfo, 1, out address) || !TryParseFramNumber(commandInfo, 2, out length))
                return false;
            string hex = Controller.Entity.SendBoardCommand(string.Format("R:FRAM={0},{1}", address, length));
            if (!IsBoardAnswer(commandInfo, hex, () => AddMessageToErrorQueue(ExecutionError.data_out_of_range, commandInfo)))
                return false;
            // The board answers in hex text, two characters per byte, so "0A1F" becomes {0x0A,
            // 0x1F}. Because the count rounds down, a trailing odd character is ignored.
            byte[] bytes = Enumerable.Range(0, hex.Length / 2).Select(i => Convert.ToByte(hex.Substring(2 * i, 2), 16)).ToArray();
            // Only the exact text "B64" selects Base64. Any other format returns the board's hex
            // text unchanged.
            string data = commandInfo.ParamInfo[0].Value == "B64" ? Convert.ToBase64String(bytes) : hex;
            // The CRCEntity Sum result is cast to ushort, so only its low 16 bits are reported
            // after the comma.
            ScpiListener.Entity.WriteToOutBuffer(string.Format("{0},{1}", data, (ushort)new CRCEntity(CRCCoding.Sum).Sum(bytes)));
            return true;
        }

        /// <summary>
        /// Writes the quoted Base64 or hex bytes at an address.
        /// </summary>
        private static bool SetFeRamData(CommandInfo commandInfo)
        {
            int address;
            // There is no length parameter here, because the length follows from the decoded data.
            if (!TryParseFramNumber(commandInfo, 1, out address))
                return false;
            // Parameter 2 has its quotes removed and its surrounding whitespace trimmed before
            // decoding.
            string text = TrimQuoteStr(commandInfo.ParamInfo[2].Value).Trim();
            byte[] bytes;
            try
            {
                // Hex text of odd length passes a count of -1 to Enumerable.Range, which throws an
                // ArgumentException that is caught below. So "ABC" gives parameter_error, and so
                // does a non-hex digit, through FormatException.
                bytes = commandInfo.ParamInfo[0].Value == "B64" ? Convert.FromBase64String(text)
                    : Enumerable.Range(0, text.Length % 2 == 0 ? text.Length / 2 : -1).Select(i => Convert.ToByte(text.Substring(2 * i, 2), 16)).ToArray();
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException)
            {
                AddMessageToErrorQueue(ExecutionError.parameter_error, commandInfo);
                return false;
            }
            // The bytes are sent as uppercase hex whatever the input format, so the hex input
            // "0a1f" is sent as "0A1F".
            return AskBoard(commandInfo, Controller.Entity.SendBoardCommand, string.Format("W:FRAM={0},{1}", address, string.Concat(bytes.Select(b => b.ToString("X2")))),
                () => AddMessageToErrorQueue(ExecutionError.data_out_of_range, commandInfo));
        }

        private static bool GetControllerSN(CommandInfo commandInfo)
        {
            return AskControllerBoard(commandInfo, "R:SN");
        }

        private static bool SetControllerSN(CommandInfo commandInfo)
        {
            // The quotes are stripped before sending. If the board refuses the serial number, the
            // error is Illegal_parameter_value.
            return AskControllerBoard(commandInfo, "W:SN=" + TrimQuoteStr(commandInfo.ParamInfo[0].Value));
        }

        private static bool GetControllerTag(CommandInfo commandInfo)
        {
            return AskControllerBoard(commandInfo, "R:TAG");
        }

        private static bool SetControllerTag(CommandInfo commandInfo)
        {
            return AskControllerBoard(commandInfo, "W:TAG=" + TrimQuoteStr(commandInfo.ParamInfo[0].Value));
        }

        /// <summary>
        /// The room temperature the board measures, in the controller's unit.
        /// </summary>
        private static bool GetRoomTemp(CommandInfo commandInfo)
        {
            string answer = Controller.Entity.SendBoardCommand("R:ROOM");
            double celsius;
            // No refusal action is given, so "ERR" passes this check, then fails the parse below
            // and becomes Execution_Error.
            if (!IsBoardAnswer(commandInfo, answer, null))
                return false;
            if (!double.TryParse(answer, NumberStyles.Float, CultureInfo.InvariantCulture, out celsius))
            {
                AddMessageToErrorQueue(ExecutionError.Execution_Error, commandInfo);
                return false;
            }
            // The board reports degrees Celsius. The value is converted to the configured unit,
            // rounded to 3 decimals and formatted with the invariant culture, so the decimal point
            // is always '.'.
            ScpiListener.Entity.WriteToOutBuffer(Math.Round(Controller.Entity.TemperatureUnit.ConvertFromCelsius(celsius), 3).ToString(CultureInfo.InvariantCulture));
            return true;
        }

        private static bool GetComparisonRTD(CommandInfo commandInfo)
        {
            // Parameter 0 is the resistor's key. A refusal is reported as Key_name_not_found
            // rather than Illegal_parameter_value.
            return AskBoard(commandInfo, Controller.Entity.SendBoardCommand, "R:CMP=" + commandInfo.ParamInfo[0].Value, () => AddMessageToErrorQueue(CustomError.Key_name_not_found, commandInfo));
        }

        private static bool SetComparisonRTD(CommandInfo commandInfo)
        {
            // Sends the key and the new value as "W:CMP=key,value".
            return AskControllerBoard(commandInfo, string.Format("W:CMP={0},{1}", commandInfo.ParamInfo[0].Value, commandInfo.ParamInfo[1].Value));
        }

        private static bool SetSoftCutDownEnable(CommandInfo commandInfo)
        {
            // The value is passed to the board unchecked; only a board refusal is reported.
            return AskControllerBoard(commandInfo, "W:SOFTCUT=" + commandInfo.ParamInfo[0].Value);
        }

        /// <summary>
        /// 1 when the board's boot loader answers, else 0.
        /// </summary>
        private static bool CheckControllerLoader(CommandInfo commandInfo)
        {
            string version = Controller.Entity.SendBoardCommand("R:LOADER");
            // IsBoardAnswer is bypassed, so a missing board queues no error: both null and "ERR"
            // simply output "0", and the command still succeeds.
            ScpiListener.Entity.WriteToOutBuffer(version == null || version == "ERR" ? "0" : "1");
            return true;
        }

        private static bool GetTopExtControlEnable(CommandInfo commandInfo)
        {
            return AskControllerBoard(commandInfo, "R:TOPEXT");
        }

        private static bool SetTopExtControlEnable(CommandInfo commandInfo)
        {
            // Same refusal handling as the read: a value the board rejects becomes
            // Illegal_parameter_value.
            return AskControllerBoard(commandInfo, "W:TOPEXT=" + commandInfo.ParamInfo[0].Value);
        }

        /// <summary>
        /// Sends the quoted line to the board as it is and writes its answer, "ERR" included.
        /// </summary>
        private static bool SendControllerCommand(CommandInfo commandInfo)
        {
            string answer = Controller.Entity.SendBoardCommand(TrimQuoteStr(commandInfo.ParamInfo[0].Value));
            // No refusal action is given, so "ERR" is written to the output instead of being
            // queued. Only a missing answer is an error.
            if (!IsBoardAnswer(commandInfo, answer, null))
                return false;
            ScpiListener.Entity.WriteToOutBuffer(answer);
            return true;
        }
        #endregion

        #region 模块板
        /// <summary>
        /// A command to the controller board; a value it refuses is Illegal_parameter_value.
        /// </summary>
        private static bool AskControllerBoard(CommandInfo commandInfo, string command)
        {
            // This is the default mapping for commands whose refusal means the parameter was
            // wrong.
            return AskBoard(commandInfo, Controller.Entity.SendBoardCommand, command, () => AddMessageToErrorQueue(ExecutionError.Illegal_parameter_value, commandInfo));
        }

        /// <summary>
        /// Sends a command with send; the answer of a read ("R:") is the reply.
        /// </summary>
        private static bool AskBoard(CommandInfo commandInfo, Func<string, string> send, string command, Action refused)
        {
            string answer = send(command);
            if (!IsBoardAnswer(commandInfo, answer, refused))
                return false;
            // The prefix test is case-sensitive. A write succeeds without producing any output.
            if (command.StartsWith("R:"))
                ScpiListener.Entity.WriteToOutBuffer(answer);
            return true;
        }

        /// <summary>
        /// No answer is Internal_module_is_not_connected; "ERR" calls refused (when given).
        /// </summary>
        private static bool IsBoardAnswer(CommandInfo commandInfo, string answer, Action refused)
        {
            if (answer == null)
            {
                AddMessageToErrorQueue(CustomError.Internal_module_is_not_connected, commandInfo);
                return false;
            }
            // When refused is null, "ERR" counts as a valid answer and is left to the caller.
            if (answer == "ERR" && refused != null)
            {
                refused();
                return false;
            }
            return true;
        }

        private static bool TryParseFramNumber(CommandInfo commandInfo, int index, out int value)
        {
            // Parameter index selects which value is parsed, and the invariant culture fixes '.'
            // as the decimal point.
            double number = double.Parse(commandInfo.ParamInfo[index].Value, CultureInfo.InvariantCulture);
            value = (int)number;
            // The comparison with the cast-back value rejects fractions: 3.5 truncates to 3, and
            // 3.5 != 3. It also rejects -1 and values above int.MaxValue such as 2147483648.
            if (number >= 0 && number <= int.MaxValue && number == value)
                return true;
            AddMessageToErrorQueue(ExecutionError.data_out_of_range, commandInfo);
            return false;
        }
        #endregion
    }
}
