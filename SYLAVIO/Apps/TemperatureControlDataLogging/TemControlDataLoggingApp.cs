#region using..

using System.Collections.Generic;
using System.Drawing;
using System.IO;

using SelreFen.Application.Core;
using SYLAVIO.Resources;
using SYLAVIO.Apps.AppBase;

using System.Data.SQLite;

using Newtonsoft.Json;
#endregion

namespace SYLAVIO.Apps.TemperatureControlDataLogging
{
    public class TemControlDataLoggingApp : ApplicationBase
    {
        #region override parent members

        /// <summary>
        /// SCPI finds the app by this name (APPLication:DATas:* CONTrolcurve).
        /// </summary>
        public override string AppName { get { return StringsManager.GetString("DRADETO_Applications_TemperatureControlDataLogging"); } }

        public override Image AppImage { get { return ImagesManager.TemperatureControlDataLogging; } }

        public override void Open()
        {
            // The database is opened before the settings screen and closed after the modal screen
            // returns.
            TemControlDataManager.InitializeDatabase();

            using (TemControlDataLoggingForm form = new TemControlDataLoggingForm())
            {
                form.ShowDialog();
            }

            TemControlDataManager.ConnectionClose();
        }

        public override void FactoryRestore(Roles role)
        {
            TemControlDataManager.InitializeDatabase();

            // Count is used as the page size so one call loads every stored session; their files
            // go with them.
            int count = TemControlDataManager.GetCount();
            foreach (TemControlDataLoggingInfo info in TemControlDataManager.LoadInfos(0, count))
            {
                DeleteFiles(info);
            }

            // The table is dropped and made again at once, so the remote calls find it (empty)
            // before the app is opened again.
            TemControlDataManager.FactoryReset(role);
            TemControlDataManager.ConnectionClose();
            TemControlDataManager.InitializeDatabase();
            TemControlDataManager.ConnectionClose();
        }

        public override int GetDatasCount()
        {
            // The remote calls use a connection of their own, so an open app screen is not
            // disturbed.
            SQLiteConnection sqliteConnection = new SQLiteConnection("Data Source=" + TemControlDataManager.DBSource + ";Pooling=true;FailIfMissing=false");
            sqliteConnection.Open();

            int count = TemControlDataManager.GetCount(sqliteConnection);

            TemControlDataManager.ConnectionClose(sqliteConnection);

            return count;
        }

        public override string GetDataConfigInfo(int index)
        {
            var infos = new List<TemControlDataLoggingInfo>();

            SQLiteConnection sqliteConnection = new SQLiteConnection("Data Source=" + TemControlDataManager.DBSource + ";Pooling=true;FailIfMissing=false");
            sqliteConnection.Open();

            // A failed page load leaves the list empty, so an empty string is returned.
            try
            { infos = TemControlDataManager.LoadInfos(sqliteConnection, index, 1); }
            catch
            {

            }

            string jsonStr = string.Empty;

            if (infos.Count > 0)
            {
                TemControlDataLoggingInfo info = TemControlDataManager.LoadInfo(sqliteConnection, infos[0].Guid);

                jsonStr = JsonConvert.SerializeObject(info);
            }

            TemControlDataManager.ConnectionClose(sqliteConnection);

            return jsonStr;
        }

        public override void DeleteData(string guid)
        {
            SQLiteConnection sqliteConnection = new SQLiteConnection("Data Source=" + TemControlDataManager.DBSource + ";Pooling=true;FailIfMissing=false");
            sqliteConnection.Open();

            // As the results list does, the row goes with its data file and screenshot.
            DeleteFiles(TemControlDataManager.LoadInfo(sqliteConnection, guid));
            TemControlDataManager.DeleteInfo(sqliteConnection, guid);

            TemControlDataManager.ConnectionClose(sqliteConnection);
        }
        #endregion

        private static void DeleteFiles(TemControlDataLoggingInfo info)
        {
            if (File.Exists(info.DataFilePath))
                File.Delete(info.DataFilePath);
            if (File.Exists(info.DataImagePath))
                File.Delete(info.DataImagePath);
        }
    }
}
