using System.Collections.Generic;
using System.Text;
using SelreFen.Protocols.SCPI;
using Stubs.Devices;

namespace SYLAVIO.SCPI
{
    /// <summary>
    /// The error queue, the command trace, the out buffer and the forward to the external temperature modules.
    /// </summary>
    public partial class SCPICommand : SCPICommandRegister
    {
        private static readonly List<string> traceRecords = new List<string>();
        private static bool traceRunning = false;

        private static bool QueryErrorMessage(CommandInfo commandInfo)
        {
            ScpiListener.Entity.WriteToOutBuffer(ScpiListener.Entity.GetNextError());
            return true;
        }

        #region 命令搜集
        private static bool StartTrace(CommandInfo commandInfo)
        {
            lock (traceRecords)
            {
                traceRecords.Clear();
                traceRunning = true;
            }
            ScpiListener.Entity.CommandReceived = RecordTrace;
            return true;
        }

        private static bool StopTrace(CommandInfo commandInfo)
        {
            lock (traceRecords)
                traceRunning = false;
            return true;
        }

        private static bool QueryTraceState(CommandInfo commandInfo)
        {
            ScpiListener.Entity.WriteToOutBuffer(traceRunning ? "1" : "0");
            return true;
        }

        /// <summary>
        /// The count of the recorded commands and the commands: 2,"MEAS:PV?","SYST:ERR?".
        /// </summary>
        private static bool QueryTraceCatalog(CommandInfo commandInfo)
        {
            StringBuilder result = new StringBuilder();
            lock (traceRecords)
            {
                result.Append(traceRecords.Count);
                foreach (string record in traceRecords)
                    result.AppendFormat(",\"{0}\"", record.Replace("\"", "\"\""));
            }
            ScpiListener.Entity.WriteToOutBuffer(result.ToString());
            return true;
        }

        /// <summary>
        /// The recorded command of TRACe&lt;n&gt;, counted from 1.
        /// </summary>
        private static bool QueryTraceData(CommandInfo commandInfo)
        {
            int index = commandInfo.NumericSuffix[0];
            lock (traceRecords)
            {
                if (index < 1 || index > traceRecords.Count)
                {
                    AddMessageToErrorQueue(ExecutionError.data_out_of_range, commandInfo);
                    return false;
                }
                ScpiListener.Entity.WriteToOutBuffer(string.Format("\"{0}\"", traceRecords[index - 1].Replace("\"", "\"\"")));
            }
            return true;
        }

        private static void RecordTrace(string line)
        {
            lock (traceRecords)
                if (traceRunning)
                    traceRecords.Add(line);
        }
        #endregion

        /// <summary>
        /// Answers the given number of test characters, to try the link.
        /// </summary>
        private static bool WriteOutBuffers(CommandInfo commandInfo)
        {
            int count;
            if (!int.TryParse(commandInfo.ParamInfo[0].Value, out count) || count < 0)
            {
                AddMessageToErrorQueue(ExecutionError.Illegal_parameter_value, commandInfo);
                return false;
            }
            StringBuilder data = new StringBuilder(count);
            for (int i = 0; i < count; i++)
                data.Append((char)('0' + i % 10));
            ScpiListener.Entity.WriteToOutBuffer(data.ToString());
            return true;
        }

        private static bool OutBufferClear(CommandInfo commandInfo)
        {
            ScpiListener.Entity.ReadStringFromOutBuffer();
            return true;
        }

        /// <summary>
        /// Sends a command to the external temperature module on a channel and puts its answer in the out buffer.
        /// </summary>
        private static void FwTemperatureModuleCommand(byte channel, string command)
        {
            ScpiListener.Entity.WriteToOutBuffer(TemperatureModule.Request(channel, command));
        }
    }
}
