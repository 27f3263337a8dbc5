/*
 * Stores the step test records as one JSON list under the profiles folder. Every read loads the
 * whole file; every change loads the list, edits it and rewrites it under a single lock, so adds
 * and deletes within the process do not lose each other's records. A missing file, or one that
 * holds JSON null, reads as an empty list.
 */
using System.Collections.Generic;
using System.IO;

using Newtonsoft.Json;

using SYLAVIO.Core;

namespace SYLAVIO.Apps.StepTest
{
    /// <summary>
    /// 步进测试数据管理: the records of the runs, oldest first, kept as JSON in DATAFILE.
    /// </summary>
    public static class StepTestDataManager
    {
        public static readonly string DATAFILE_PATH = Path.Combine(FilePath.Profiles, "Applications", "StepTest");
        public static readonly string DATAFILE = Path.Combine(DATAFILE_PATH, "StepTest.json");

        private static readonly object locker = new object();

        public static List<StepTestInfo> LoadInfos()
        {
            // The lock is re-entrant on one thread, so AddInfo and DeleteInfo can call LoadInfos
            // while already holding it.
            lock (locker)
            {
                if (!File.Exists(DATAFILE))
                    return new List<StepTestInfo>();
                return JsonConvert.DeserializeObject<List<StepTestInfo>>(File.ReadAllText(DATAFILE)) ?? new List<StepTestInfo>();
            }
        }

        public static int GetCount()
        {
            return LoadInfos().Count;
        }

        public static void AddInfo(StepTestInfo info)
        {
            lock (locker)
            {
                List<StepTestInfo> infos = LoadInfos();
                infos.Add(info);
                SaveInfos(infos);
            }
        }

        public static void DeleteInfo(string guid)
        {
            lock (locker)
            {
                List<StepTestInfo> infos = LoadInfos();
                // Removes every record with that Guid; an unknown Guid still rewrites the file
                // unchanged.
                infos.RemoveAll(info => info.Guid == guid);
                SaveInfos(infos);
            }
        }

        private static void SaveInfos(List<StepTestInfo> infos)
        {
            // The folder is created before the first write, since the file may not exist yet.
            Directory.CreateDirectory(DATAFILE_PATH);
            File.WriteAllText(DATAFILE, JsonConvert.SerializeObject(infos));
        }
    }
}
