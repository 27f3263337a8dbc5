/*
 * Holds the program's single command interpreter behind Entity: the registered commands and units,
 * an answer buffer, an error queue and the status registers. Execute locks syncRoot and switches
 * the thread to the invariant culture. It passes the line to the trace and the pre-hook, then
 * splits it at ";" outside quotes and runs each command. Run takes the first registered command
 * whose header and parameters both match and calls its handler through Invoke. Handlers answer
 * with WriteToOutBuffer, and errors pass through QueueError, which logs, beeps, queues the message
 * and sets the event bit. The collected answers are sent to the client once the whole line has
 * run.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Threading;
using SelreFen.Comm.Core;
using SelreFen.Protocols.SCPI.ScpiListener;

namespace SelreFen.Protocols.SCPI
{
    public partial class SCPICommandRegister
    {
        /// <summary>
        /// Runs the received command lines of every client, one line at a time, against the registered
        /// commands, keeps the error queue and the status registers, and sends each line's answer back.
        /// </summary>
        public class ScpiListener
        {
            /// <summary>
            /// The constructor is private, so this is the only instance.
            /// </summary>
            private static readonly ScpiListener entity = new ScpiListener();

            private readonly object syncRoot = new object();
            private readonly List<SCommand> commands = new List<SCommand>();
            private readonly List<UnitInfo> units = new List<UnitInfo>();
            private readonly List<string> errorQueue = new List<string>();
            private readonly StringBuilder outBuffer = new StringBuilder();
            /// <summary>
            /// Counts every error ever queued, overflowed ones included. It never goes down, which
            /// lets Invoke compare it before and after a handler runs.
            /// </summary>
            private int errorCount;

            private ScpiListener()
            {
                // The queue holds at most 10 entries unless changed.
                MaxCountOfErrorQueue = 10;
            }

            /// <summary>
            /// The one listener of the program.
            /// </summary>
            public static ScpiListener Entity
            {
                get { return entity; }
            }

            public int MaxCountOfErrorQueue { get; set; }

            public StatusByteEnableRegister StatusByteEnable { get; set; }

            public StandardEventStatusEnableRegister StandardEventStatusEnable { get; set; }

            public StandardEventStatusRegister StandardEventStatus { get; set; }

            public QuestionableDataStatusEnableRegister QuestionableDataStatusEnable { get; set; }

            public OperationStatusEnableRegister OperationStatusEnable { get; set; }

            public Action<Type, string> LogInfo { get; set; }

            public Action<Type, string> LogError { get; set; }

            /// <summary>
            /// Sees each received line before it is parsed; true when it has answered the line itself.
            /// </summary>
            public Func<string, IClient, bool> ProcessCommandHandle { get; set; }

            /// <summary>
            /// The error beep.
            /// </summary>
            public Action BeepAction { get; set; }

            /// <summary>
            /// Sees every received line (the command trace).
            /// </summary>
            public Action<string> CommandReceived { get; set; }

            /// <summary>
            /// Rounds half away from zero.
            /// </summary>
            public static int DecimalRound(float value)
            {
                // 2.5f gives 3 and -2.5f gives -3, where Math.Round's default would give 2 and -2.
                return (int)Math.Round(value, MidpointRounding.AwayFromZero);
            }

            public void AddCommands(SCommand[] newCommands)
            {
                // Shares the lock with Execute, so the command list does not change while a line
                // runs.
                lock (syncRoot)
                {
                    commands.AddRange(newCommands);
                }
            }

            public void AddUnits(UnitInfo[] newUnits)
            {
                lock (syncRoot)
                {
                    units.AddRange(newUnits);
                }
            }

            /// <summary>
            /// Adds an answer of the running command.
            /// </summary>
            public void WriteToOutBuffer(string text)
            {
                // Only useful during Execute. Execute clears the buffer before the commands run,
                // then sends and empties it afterwards.
                outBuffer.Append(text);
            }

            /// <summary>
            /// Gives the answers written so far and empties the buffer.
            /// </summary>
            public string ReadStringFromOutBuffer()
            {
                string text = outBuffer.ToString();
                // Setting Length to 0 empties the builder.
                outBuffer.Length = 0;
                return text;
            }

            /// <summary>
            /// Queues an error ("code,\"text;command\"") and sets its event bit.
            /// </summary>
            public void AddItemToErrorQueue(string message, ErrorType type)
            {
                lock (errorQueue)
                {
                    // When the queue is full, the newest entry is overwritten instead of the queue
                    // growing. With depth 10, an eleventh error leaves nine originals plus the
                    // -350 marker, and later errors keep rewriting the marker.
                    if (errorQueue.Count >= MaxCountOfErrorQueue)
                    {
                        errorQueue[errorQueue.Count - 1] = "-350,\"Queue overflow\"";
                    }
                    else
                    {
                        errorQueue.Add(message);
                    }

                    errorCount++;
                }

                // Any type other than the three named ones sets QueryError.
                switch (type)
                {
                    case ErrorType.CommandError:
                        StandardEventStatus |= StandardEventStatusRegister.CommandError;
                        break;
                    case ErrorType.ExecutionError:
                        StandardEventStatus |= StandardEventStatusRegister.ExecutionError;
                        break;
                    case ErrorType.DeviceOperationError:
                        StandardEventStatus |= StandardEventStatusRegister.DeviceDependentError;
                        break;
                    default:
                        StandardEventStatus |= StandardEventStatusRegister.QueryError;
                        break;
                }
            }

            /// <summary>
            /// Takes the oldest error from the queue; 0,"No error" when it is empty.
            /// </summary>
            public string GetNextError()
            {
                lock (errorQueue)
                {
                    if (errorQueue.Count == 0)
                    {
                        return "0,\"No error\"";
                    }

                    // First in, first out: the oldest error is returned first.
                    string message = errorQueue[0];
                    errorQueue.RemoveAt(0);
                    return message;
                }
            }

            /// <summary>
            /// Runs a received line (commands separated by ";") for a client and sends it the answers.
            /// </summary>
            public void Execute(string line, IClient client)
            {
                line = line.Trim();
                // A whitespace-only line does nothing, not even the trace.
                if (line.Length == 0)
                {
                    return;
                }

                lock (syncRoot)
                {
                    CultureInfo culture = Thread.CurrentThread.CurrentCulture;
                    // Handlers parse and format numbers with "." whatever the machine culture. The
                    // finally block restores the thread's culture on every exit, the early returns
                    // included.
                    Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
                    try
                    {
                        if (CommandReceived != null)
                        {
                            CommandReceived(line);
                        }

                        try
                        {
                            // When the hook returns true it has answered the line itself; nothing
                            // is parsed and nothing is sent from here.
                            if (ProcessCommandHandle != null && ProcessCommandHandle(line, client))
                            {
                                return;
                            }
                        }
                        catch (Exception ex)
                        {
                            // A throwing hook queues -200 with the line and the exception message,
                            // and the line is not parsed.
                            QueueError(-200, "Execution error", ErrorType.ExecutionError, line + ";" + ex.Message);
                            return;
                        }

                        // Discards any answer text written outside a line.
                        outBuffer.Length = 0;
                        foreach (string command in Split(line, ';'))
                        {
                            int start = outBuffer.Length;
                            Run(command.Trim());
                            // Answers are joined with ";" only when an earlier command wrote
                            // something and this one does too. For three commands where only the
                            // first and third answer, the client gets "a;c".
                            if (start > 0 && outBuffer.Length > start)
                            {
                                outBuffer.Insert(start, ';');
                            }
                        }

                        string answer = ReadStringFromOutBuffer();
                        // An empty answer is not sent, and a null client runs the line without any
                        // reply.
                        if (answer.Length > 0 && client != null)
                        {
                            client.Send(answer);
                        }
                    }
                    finally
                    {
                        Thread.CurrentThread.CurrentCulture = culture;
                    }
                }
            }

            private void Run(string command)
            {
                if (command.Length == 0)
                {
                    return;
                }

                int blank = command.IndexOfAny(new[] { ' ', '\t' });
                // A leading ":" is removed, so ":MEAS" and "MEAS" match the same header. Only the
                // first space or tab separates the header from the parameters.
                string headerPart = (blank < 0 ? command : command.Substring(0, blank)).TrimStart(':');
                string paramPart = blank < 0 ? string.Empty : command.Substring(blank + 1).Trim();
                // A comma inside quotes stays within one token, and each token is trimmed. No
                // parameters gives an empty array, not one empty token.
                string[] tokens = paramPart.Length == 0 ? new string[0] : Split(paramPart, ',').ConvertAll(t => t.Trim()).ToArray();

                SCommand headerMatch = null;
                // Registration order decides between overlapping patterns: the first full match
                // wins.
                foreach (SCommand candidate in commands)
                {
                    int[] suffix;
                    if (!candidate.MatchHeader(headerPart, out suffix))
                    {
                        continue;
                    }

                    // Remembers that some header matched, so the error can be -104 instead of
                    // -113.
                    headerMatch = candidate;
                    ParamInfo[] parameters = candidate.MatchParameters(tokens, units);
                    if (parameters != null)
                    {
                        Invoke(candidate, new CommandInfo { HeaderPart = headerPart, ParamPart = paramPart, ParamInfo = parameters, NumericSuffix = suffix });
                        return;
                    }
                }

                if (headerMatch == null)
                {
                    QueueError(-113, "Undefined header", ErrorType.CommandError, headerPart);
                }
                else
                {
                    QueueError(-104, "Data type error", ErrorType.CommandError, command);
                }
            }

            private void Invoke(SCommand command, CommandInfo commandInfo)
            {
                // A handler may queue its own error. Comparing the counts avoids adding a second,
                // generic -200 on top of it.
                int errorsBefore = errorCount;
                string text = (commandInfo.HeaderPart + " " + commandInfo.ParamPart).Trim();
                try
                {
                    if (!command.Handler(commandInfo) && errorCount == errorsBefore)
                    {
                        QueueError(-200, "Execution error", ErrorType.ExecutionError, text);
                    }
                }
                catch (Exception ex)
                {
                    QueueError(-200, "Execution error", ErrorType.ExecutionError, text + ";" + ex.Message);
                }
            }

            private void QueueError(int code, string text, ErrorType type, string command)
            {
                // Code -113, text "Undefined header" and command "FOO" give -113,"Undefined
                // header;FOO".
                string message = string.Format("{0},\"{1};{2}\"", code, text, command);
                if (LogError != null)
                {
                    LogError(typeof(ScpiListener), message);
                }

                if (BeepAction != null)
                {
                    // Beeps for every error queued through here. A direct call to
                    // AddItemToErrorQueue does not beep.
                    BeepAction();
                }

                AddItemToErrorQueue(message, type);
            }

            /// <summary>
            /// Splits a text at a separator that stands outside double quotes.
            /// </summary>
            private static List<string> Split(string text, char separator)
            {
                // SOUR "a;b";*OPC split at ";" gives SOUR "a;b" and *OPC. There is always at least
                // one part, and an empty text gives one empty part.
                List<string> parts = new List<string>();
                bool quoted = false;
                int start = 0;
                for (int i = 0; i < text.Length; i++)
                {
                    if (text[i] == '"')
                    {
                        quoted = !quoted;
                    }
                    else if (text[i] == separator && !quoted)
                    {
                        parts.Add(text.Substring(start, i - start));
                        start = i + 1;
                    }
                }

                parts.Add(text.Substring(start));
                return parts;
            }
        }
    }
}
