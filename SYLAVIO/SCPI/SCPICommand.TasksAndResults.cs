/*
 * Serves the SCPI queries and commands that read, add, search and delete stored tasks, results and
 * instrument headers. Every handler checks Settings.DRADETOHost.TASKEnable first, reads its
 * arguments from commandInfo.ParamInfo by position, and passes them to
 * SYLAVIO.Documenting.SCPIManager. Queries write one reply to ScpiListener.Entity's output buffer:
 * either a plain decimal count, or "TypeName,Base64,length" built by ConvertToBase64. Commands
 * that change the store write no reply. A handler returns false only after queuing an error,
 * either when the feature is disabled or when paging values are out of range. A parse failure
 * throws out of the handler and is not turned into a queued error.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;

using Newtonsoft.Json;

using SYLAVIO.Communication.Comm;
using SYLAVIO.Core;
using SYLAVIO.Documenting.Serialization.DIInstruments;
using SYLAVIO.Documenting.Serialization.DIResults;
using SYLAVIO.Documenting.Serialization.DITasks;
using SYLAVIO.Module.Controller;
using SYLAVIO.Module.Controller.FieldBusAction;
using SYLAVIO.Module.Electric;
using SYLAVIO.Module.SDC;
using SYLAVIO.Module.Wlan;
using SYLAVIO.UI.DRADETO;
using SYLAVIO.UI.Base;
using SYLAVIO.UI.Forms.DRADETO.DRADETOEditor;
using SYLAVIO.UI.FormSetup;
using SYLAVIO.UI.FormTest;
using SYLAVIO.UI.HART;
using SYLAVIO.UI.HCF;
using SYLAVIO.UI.Instrument;
using SYLAVIO.UI.Meter;
using SYLAVIO.UI.SetupProtocol;
using SYLAVIO.UI.Test;
using SYLAVIO.UV.Base;
using SYLAVIO.UV.Errors.Wireless;
using SYLAVIO.Wlan;

using Windows;

using SelreFen.Application.Core;
using SelreFen.Bluetooth;
using SelreFen.Comm;
using SelreFen.Formulae;
using SelreFen.IO.Log;
using SelreFen.IO.Profile;
using SelreFen.IO.Zip;
using SelreFen.Protocols;
using SelreFen.Protocols.SCPI;
using Settings = SYLAVIO.Core.Settings;
using SelreFen.SensorLib;
using SelreFen.UI.Controls;
using SelreFen.UI.Fields.FieldBus;
using SelreFen.UI.Log;

using SYLAVIO.CloudClient;
using SYLAVIO.CloudClient.Data;
using SYLAVIO.CloudClient.LinkToServer;
using SYLAVIO.CloudClient.UI;

namespace SYLAVIO.SCPI
{
    public partial class SCPICommand
    {
        /// <summary>
        /// Version record exchanged as JSON. The property names are the JSON keys, so renaming one
        /// changes the wire format.
        /// </summary>
        public class DDLibInfo
        {
            /// <summary>
            /// With Json.NET defaults, a key missing from the input leaves VID and PID at 0 and
            /// both strings at null, without raising an error.
            /// </summary>
            public int VID { get; set; }
            public int PID { get; set; }
            public string Version { get; set; }
            public string VersionDate { get; set; }

            /// <summary>
            /// Returns null for the JSON literal null. Invalid JSON throws from Json.NET.
            /// </summary>
            public static DDLibInfo Deserialize(string dataStr)
            {
                return JsonConvert.DeserializeObject<DDLibInfo>(dataStr);
            }

            /// <summary>
            /// A null record serializes to the text null, which Deserialize turns back into null,
            /// so the pair round-trips for null as well.
            /// </summary>
            public static string Serialize(DDLibInfo ddLibInfo)
            {
                return JsonConvert.SerializeObject(ddLibInfo);
            }
        }

        static CaptchaBoxEventHandler captchaHandler = null;
        /// <summary>
        /// The regex is unanchored and case-insensitive, and the trailing ".*" adds nothing. Any
        /// title that contains DRADETO_Menu, DRADETO_Setup or DRADETO_Edit anywhere counts as an DRADETO window,
        /// e.g. "xatc_editor" makes this return false.
        /// </summary>
        private static bool IsNotDradetoWindow(string wndTxt) => !Regex.IsMatch(wndTxt, @"DRADETO_(Menu|Setup|Edit).*", RegexOptions.IgnoreCase);

        private static byte searchState = 0;
        private static Dictionary<string, string> btDevices = new Dictionary<string, string>();

        private static string programName = string.Empty;

        static string test = string.Empty;
        static string valueBuffer = string.Empty;
        private static bool isForwardShow = false;

        private static bool isToolingUpdating = false;

        static SYLAVIO.Module.Electric.ElectricalHartChannel hartChannel = SYLAVIO.Module.Electric.ElectricalChannel.CHA_HART;

        private static SYLAVIO.CloudClient.LinkToServer.LiveData _liveData = new SYLAVIO.CloudClient.LinkToServer.LiveData();

        private static SYLAVIO.CloudClient.LinkToServer.DeviceInfo _deviceInfo = new SYLAVIO.CloudClient.LinkToServer.DeviceInfo();


        #region QueryInstrumentSearch
        /// <summary>
        /// Returns one page of instrument headers that match a name filter. Parameter 0 is the
        /// name, passed through TrimQuoteStr; parameters 1 and 2 are the start index and the page
        /// size.
        /// </summary>
        static bool QueryInstrumentSearchHeader(CommandInfo commandInfo)
        {
            // The enable check comes before any parameter is read. A disabled device therefore
            // reports Function_Not_Support even for malformed arguments.
            if (!Settings.DRADETOHost.TASKEnable)
            {
                AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);
                return false;
            }

            string name = TrimQuoteStr(commandInfo.ParamInfo[0].Value);
            // A non-numeric index or amount throws from int.Parse. Nothing in this handler catches
            // it.
            int beginIdx = int.Parse(commandInfo.ParamInfo[1].Value);
            int amount = int.Parse(commandInfo.ParamInfo[2].Value);

            string encodeStr = String.Empty;
            // Index and amount go to the search page as given. Unlike the plain header queries,
            // they are not range-checked.
            List<DIInstrumentHeader> searchHeaders = SYLAVIO.Documenting.SCPIManager.LoadInstrumentSearchPage(beginIdx, amount, name);
            // The out value is filled by ConvertToBase64. As a ushort it can never exceed 65535,
            // whatever the size of the encoded page.
            ushort length = 0;
            encodeStr = ConvertToBase64(searchHeaders, out length);
            // The reply is "TypeName,Base64,length", where length is the value ConvertToBase64
            // reports.
            ScpiListener.Entity.WriteToOutBuffer(String.Format("{0},{1},{2}", typeof(DIInstrumentHeader).Name, encodeStr, length));
            return true;
        }
        #endregion

        #region QueryTaskCount
        /// <summary>
        /// Replies with the total number of stored tasks as bare decimal text, with none of the
        /// type-name prefix that the header queries use.
        /// </summary>
        static bool QueryTaskCount(CommandInfo commandInfo)
        {
            if (!Settings.DRADETOHost.TASKEnable)
            {
                AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);
                return false;
            }

            int count = SYLAVIO.Documenting.SCPIManager.GetTaskCount();
            ScpiListener.Entity.WriteToOutBuffer(count.ToString());
            return true;
        }
        #endregion

        #region AddTask
        /// <summary>
        /// Parameter 0 is a Base64 encoding of a serialized task that LoadDITask turns into a
        /// DITask. Nothing is written to the output buffer, so a success gives the client no reply
        /// to read.
        /// </summary>
        static bool AddTask(CommandInfo commandInfo)
        {
            if (!Settings.DRADETOHost.TASKEnable)
            {
                AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);
                return false;
            }

            // Malformed Base64 throws FormatException before anything is stored.
            byte[] pData = Convert.FromBase64String(commandInfo.ParamInfo[0].Value);
            DITask taskInfo = SYLAVIO.Documenting.SCPIManager.LoadDITask(pData);

            // Adding is an upsert keyed on the task Id: a task already stored under that Id is
            // updated, not duplicated.
            if (SYLAVIO.Documenting.SCPIManager.TaskExists(taskInfo.Id))
                SYLAVIO.Documenting.SCPIManager.UpdateTask(taskInfo);
            else
                SYLAVIO.Documenting.SCPIManager.AddTask(taskInfo);

            return true;
        }
        #endregion

        #region QueryTaskResultCount
        /// <summary>
        /// Counts only the results of the one task named by the GUID in parameter 0.
        /// QueryResultCount, by contrast, counts results without a task filter.
        /// </summary>
        static bool QueryTaskResultCount(CommandInfo commandInfo)
        {
            if (!Settings.DRADETOHost.TASKEnable)
            {
                AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);
                return false;
            }

            string guidStr = commandInfo.ParamInfo[0].Value;
            // The GUID must be bare here. Quotes are not stripped as they are in QueryTaskInfo,
            // and a malformed value throws from the Guid constructor.
            int count = SYLAVIO.Documenting.SCPIManager.GetTaskResultCount(new Guid(guidStr));
            ScpiListener.Entity.WriteToOutBuffer(count.ToString());
            return true;
        }
        #endregion

        #region QueryTaskHeader
        /// <summary>
        /// Returns one page of task headers with no filter. For example, "0,10" asks for the first
        /// ten tasks, while "5,0" or "-1,10" queues Parameter_error.
        /// </summary>
        static bool QueryTaskHeader(CommandInfo commandInfo)
        {
            if (!Settings.DRADETOHost.TASKEnable)
            {
                AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);
                return false;
            }

            // Both values are parsed before the range check. "-1" therefore reaches the check and
            // is rejected there, while "abc" throws from int.Parse first.
            int beginIdx = int.Parse(commandInfo.ParamInfo[0].Value);
            int amount = int.Parse(commandInfo.ParamInfo[1].Value);
            // A page needs a positive amount and a non-negative start. Otherwise Parameter_error
            // is queued and nothing is written to the output buffer.
            if (amount <= 0 || beginIdx < 0)
            {
                AddMessageToErrorQueue(ExecutionError.Parameter_error, commandInfo);
                return false;
            }

            List<DITask> taskInfos = SYLAVIO.Documenting.SCPIManager.LoadTaskHeaders(beginIdx, amount);
            ushort length = 0;
            string encodeStr = ConvertToBase64(taskInfos, out length);
            ScpiListener.Entity.WriteToOutBuffer(String.Format("{0},{1},{2}", typeof(DITask).Name, encodeStr, length));
            return true;
        }
        #endregion

        #region QueryTaskResultHeader
        /// <summary>
        /// Returns one page of the result headers that belong to a single task. The arguments are
        /// the task GUID, then the start index and the page size.
        /// </summary>
        static bool QueryTaskResultHeader(CommandInfo commandInfo)
        {
            if (!Settings.DRADETOHost.TASKEnable)
            {
                AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);
                return false;
            }

            // The GUID is parsed before the paging values, so a malformed GUID throws even when
            // the paging values are also invalid. Quotes are not stripped here.
            Guid taskGuid = new Guid(commandInfo.ParamInfo[0].Value);
            int beginIdx = int.Parse(commandInfo.ParamInfo[1].Value);
            int amount = int.Parse(commandInfo.ParamInfo[2].Value);
            if (amount <= 0 || beginIdx < 0)
            {
                AddMessageToErrorQueue(ExecutionError.Parameter_error, commandInfo);
                return false;
            }

            List<DIResult> resultInfos = SYLAVIO.Documenting.SCPIManager.LoadTaskResultHeaders(taskGuid, beginIdx, amount);
            ushort length = 0;
            string encodeStr = ConvertToBase64(resultInfos, out length);
            ScpiListener.Entity.WriteToOutBuffer(String.Format("{0},{1},{2}", typeof(DIResult).Name, encodeStr, length));
            return true;
        }
        #endregion

        #region QueryTaskInfo
        /// <summary>
        /// Returns one full task, looked up by its GUID, encoded the same way as the header pages.
        /// </summary>
        static bool QueryTaskInfo(CommandInfo commandInfo)
        {
            if (!Settings.DRADETOHost.TASKEnable)
            {
                AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);
                return false;
            }

            string guidStr = commandInfo.ParamInfo[0].Value;
            DITask taskInfo;
            // The GUID is accepted either bare or wrapped in double quotes. Trim strips every
            // leading and trailing quote.
            if (IsQuoStr(guidStr))
                taskInfo = SYLAVIO.Documenting.SCPIManager.LoadTask(new Guid(guidStr.Trim('\"')));
            else
                taskInfo = SYLAVIO.Documenting.SCPIManager.LoadTask(new Guid(guidStr));
            ushort length = 0;
            string encodeStr = ConvertToBase64(taskInfo, out length);
            // The runtime type name is reported, so a subtype returned by LoadTask is named as
            // itself, not as DITask.
            ScpiListener.Entity.WriteToOutBuffer(String.Format("{0},{1},{2}", taskInfo.GetType().Name, encodeStr, length));
            return true;
        }
        #endregion

        #region ClearTaskResults
        /// <summary>
        /// Parameter 0 must be a bare GUID. No reply is written, so a success is silent, just as it
        /// is for AddTask.
        /// </summary>
        static bool ClearTaskResults(CommandInfo commandInfo)
        {
            if (!Settings.DRADETOHost.TASKEnable)
            {
                AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);
                return false;
            }

            // Removes every result of the task in one call. The task record itself is not deleted
            // here.
            Guid taskGuid = new Guid(commandInfo.ParamInfo[0].Value);
            SYLAVIO.Documenting.SCPIManager.DeleteTaskAllResult(taskGuid);
            return true;
        }
        #endregion

        #region QueryTaskSearch
        /// <summary>
        /// Counts the tasks that match the name filter, using the same TrimQuoteStr handling as
        /// QueryTaskSearchHeader. A client that sends the same name to both gets a count that
        /// matches the pages it can then request.
        /// </summary>
        static bool QueryTaskSearchCount(CommandInfo commandInfo)
        {
            if (!Settings.DRADETOHost.TASKEnable)
            {
                AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);
                return false;
            }

            string name = TrimQuoteStr(commandInfo.ParamInfo[0].Value);

            int count = SYLAVIO.Documenting.SCPIManager.GetTaskCountByCondition(name);
            ScpiListener.Entity.WriteToOutBuffer(count.ToString());
            return true;
        }

        /// <summary>
        /// Returns one page of task headers that match the name filter. The arguments are the name,
        /// the start index and the page size, and the start and size are not range-checked.
        /// </summary>
        static bool QueryTaskSearchHeader(CommandInfo commandInfo)
        {
            if (!Settings.DRADETOHost.TASKEnable)
            {
                AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);
                return false;
            }

            string name = TrimQuoteStr(commandInfo.ParamInfo[0].Value);
            int beginIdx = int.Parse(commandInfo.ParamInfo[1].Value);
            int amount = int.Parse(commandInfo.ParamInfo[2].Value);

            string encodeStr = String.Empty;
            // Same paging contract as QueryInstrumentSearchHeader, with DITask records in the
            // reply.
            List<DITask> searchHeaders = SYLAVIO.Documenting.SCPIManager.LoadTaskSearchPage(beginIdx, amount, name);
            ushort length = 0;
            encodeStr = ConvertToBase64(searchHeaders, out length);
            ScpiListener.Entity.WriteToOutBuffer(String.Format("{0},{1},{2}", typeof(DITask).Name, encodeStr, length));
            return true;
        }
        #endregion

        #region AddDIResult
        /// <summary>
        /// Parameter 0 is a Base64 encoding of a serialized result, which LoadDIResult decodes.
        /// Nothing is written back on success.
        /// </summary>
        static bool AddResult(CommandInfo commandInfo)
        {
            if (!Settings.DRADETOHost.TASKEnable)
            {
                AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);
                return false;
            }

            // Results are always added, never checked for an existing Id the way AddTask does.
            byte[] pData = Convert.FromBase64String(commandInfo.ParamInfo[0].Value);
            DIResult resultInfo = SYLAVIO.Documenting.SCPIManager.LoadDIResult(pData);
            SYLAVIO.Documenting.SCPIManager.AddResult(resultInfo);
            return true;
        }
        #endregion

        #region QueryResultCount
        /// <summary>
        /// Replies with the number of results in the store as bare decimal text, with no task
        /// filter applied.
        /// </summary>
        static bool QueryResultCount(CommandInfo commandInfo)
        {
            if (!Settings.DRADETOHost.TASKEnable)
            {
                AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);
                return false;
            }

            int count = SYLAVIO.Documenting.SCPIManager.GetResultCount();
            ScpiListener.Entity.WriteToOutBuffer(count.ToString());
            return true;
        }
        #endregion

        #region QueryResultHeader
        /// <summary>
        /// Returns one page of result headers across the whole store. It rejects a page size of 0
        /// or less, or a negative start, with Parameter_error, the same way QueryTaskHeader does.
        /// </summary>
        static bool QueryResultHeader(CommandInfo commandInfo)
        {
            if (!Settings.DRADETOHost.TASKEnable)
            {
                AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);
                return false;
            }

            int beginIdx = int.Parse(commandInfo.ParamInfo[0].Value);
            int amount = int.Parse(commandInfo.ParamInfo[1].Value);
            if (amount <= 0 || beginIdx < 0)
            {
                AddMessageToErrorQueue(ExecutionError.Parameter_error, commandInfo);
                return false;
            }

            List<DIResult> resultInfos = SYLAVIO.Documenting.SCPIManager.LoadResultHeaders(beginIdx, amount);
            ushort length = 0;
            string encodeStr = ConvertToBase64(resultInfos, out length);
            ScpiListener.Entity.WriteToOutBuffer(String.Format("{0},{1},{2}", typeof(DIResult).Name, encodeStr, length));
            return true;
        }
        #endregion

        #region QueryResultInfo
        /// <summary>
        /// Mirrors QueryTaskInfo for results. The GUID may be bare or quoted, and the reply names
        /// the runtime type of the loaded result.
        /// </summary>
        static bool QueryResultInfo(CommandInfo commandInfo)
        {
            if (!Settings.DRADETOHost.TASKEnable)
            {
                AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);
                return false;
            }

            string guidStr = commandInfo.ParamInfo[0].Value;
            DIResult resultInfo;
            if (IsQuoStr(guidStr))
                resultInfo = SYLAVIO.Documenting.SCPIManager.LoadResult(new Guid(guidStr.Trim('\"')));
            else
                resultInfo = SYLAVIO.Documenting.SCPIManager.LoadResult(new Guid(guidStr));
            ushort length = 0;
            string encodeStr = ConvertToBase64(resultInfo, out length);
            ScpiListener.Entity.WriteToOutBuffer(String.Format("{0},{1},{2}", resultInfo.GetType().Name, encodeStr, length));
            return true;
        }
        #endregion

        #region QueryResultSearchCount
        /// <summary>
        /// Counts the results that match the trimmed name filter. It is the count that goes with
        /// QueryResultSearchHeader.
        /// </summary>
        static bool QueryResultSearchCount(CommandInfo commandInfo)
        {
            if (!Settings.DRADETOHost.TASKEnable)
            {
                AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);
                return false;
            }

            string name = TrimQuoteStr(commandInfo.ParamInfo[0].Value);

            int count = SYLAVIO.Documenting.SCPIManager.GetResultCountByCondition(name);
            ScpiListener.Entity.WriteToOutBuffer(count.ToString());
            return true;
        }
        #endregion

        #region QueryResultSearchHeader
        /// <summary>
        /// Returns one page of result headers that match the name filter. The start index and page
        /// size go to LoadResultSearchPage unchecked.
        /// </summary>
        static bool QueryResultSearchHeader(CommandInfo commandInfo)
        {
            if (!Settings.DRADETOHost.TASKEnable)
            {
                AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);
                return false;
            }

            string name = TrimQuoteStr(commandInfo.ParamInfo[0].Value);
            int beginIdx = int.Parse(commandInfo.ParamInfo[1].Value);
            int amount = int.Parse(commandInfo.ParamInfo[2].Value);

            string encodeStr = String.Empty;
            // Same paging contract as QueryInstrumentSearchHeader, with DIResult records in the
            // reply.
            List<DIResult> searchHeaders = SYLAVIO.Documenting.SCPIManager.LoadResultSearchPage(beginIdx, amount, name);
            ushort length = 0;
            encodeStr = ConvertToBase64(searchHeaders, out length);
            ScpiListener.Entity.WriteToOutBuffer(String.Format("{0},{1},{2}", typeof(DIResult).Name, encodeStr, length));
            return true;
        }
        #endregion

        #region ExecuteDelete

        /// <summary>
        /// Deletes instruments, tasks or results: either a comma-separated id list or ALL of one
        /// kind.
        /// </summary>
        static bool ExecuteDelete(CommandInfo commandInfo)
        {
            if (!Settings.DRADETOHost.TASKEnable)
            {
                AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);
                return false;

            }
            // The kind is matched case-insensitively against instrument, task and result. Any
            // other kind deletes nothing, and the handler still returns true.
            if (commandInfo.ParamInfo[0].Value.ToLower() == "instrument")
            {
                string idStr = commandInfo.ParamInfo[1].Value;
                if (IsQuoStr(idStr))
                {
                    // A quoted argument is always read as an id list, even "ALL". Only the bare
                    // word ALL, in any case, deletes everything. Split keeps blanks and spaces, so
                    // "a, b" yields "a" and " b".
                    string[] ids = idStr.Trim('\"').Split(',');
                    SYLAVIO.Documenting.SCPIManager.DeleteInstruments(ids);
                }
                else if (idStr.ToUpper() == "ALL")
                {
                    SYLAVIO.Documenting.SCPIManager.DeleteAllInstruments();
                }
                else
                {
                    // An unquoted list is split the same way as a quoted one. For example, id1,id2
                    // and "id1,id2" delete the same two instruments.
                    string[] ids = idStr.Split(',');
                    SYLAVIO.Documenting.SCPIManager.DeleteInstruments(ids);
                }
            }
            else if (commandInfo.ParamInfo[0].Value.ToLower() == "task")
            {
                // The task branch has the same three cases as the instrument branch: a quoted
                // list, bare ALL, or a bare list.
                string idStr = commandInfo.ParamInfo[1].Value;
                if (IsQuoStr(idStr))
                {
                    string[] ids = idStr.Trim('\"').Split(',');
                    SYLAVIO.Documenting.SCPIManager.DeleteTasks(ids);
                }
                else if (idStr.ToUpper() == "ALL")
                {
                    SYLAVIO.Documenting.SCPIManager.DeleteAllTasks();
                }
                else
                {
                    string[] ids = idStr.Split(',');
                    SYLAVIO.Documenting.SCPIManager.DeleteTasks(ids);
                }
            }
            else if (commandInfo.ParamInfo[0].Value.ToLower() == "result")
            {
                // The result branch follows the same three cases, with the DeleteResults and
                // DeleteAllResults calls.
                string idStr = commandInfo.ParamInfo[1].Value;
                if (IsQuoStr(idStr))
                {
                    string[] ids = idStr.Trim('\"').Split(',');
                    SYLAVIO.Documenting.SCPIManager.DeleteResults(ids);
                }
                else if (idStr.ToUpper() == "ALL")
                {
                    SYLAVIO.Documenting.SCPIManager.DeleteAllResults();
                }
                else
                {
                    string[] ids = idStr.Split(',');
                    SYLAVIO.Documenting.SCPIManager.DeleteResults(ids);
                }
            }

            // The handler returns true whichever branch ran, including when the kind matched none
            // of them. The caller therefore cannot tell an unknown kind from a completed delete.
            return true;
        }

        #endregion
    }
}
