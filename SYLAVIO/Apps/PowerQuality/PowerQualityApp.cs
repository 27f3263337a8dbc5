#region using..

using System.Collections.Generic;
using System.Drawing;

using SelreFen.Application.Core;
using SYLAVIO.Resources;
using SYLAVIO.Apps.AppBase;

using System.Data.SQLite;

using Newtonsoft.Json;
#endregion

namespace SYLAVIO.Apps.PowerQuality
{
    public class PowerQualityApp : ApplicationBase
    {
        #region override parent members

        /// <summary>
        /// SCPI finds the app by this name (APPLication:DATas:* POWer).
        /// </summary>
        public override string AppName { get { return StringsManager.GetString("DRADETO_Applications_PowerQuality"); } }

        public override Image AppImage { get { return ImagesManager.PowerQuality; } }

        public override void Open()
        {
            // The database is opened before the settings screen and closed after the modal screen
            // returns.
            PowerQualityDataManager.InitializeDatabase();

            using (PowerQualityForm form = new PowerQualityForm())
            {
                form.ShowDialog();
            }

            PowerQualityDataManager.ConnectionClose();
        }

        public override void FactoryRestore(Roles role)
        {
            // FactoryReset deletes the photo folder and drops the table; the table is made again at
            // once, so the remote calls find it (empty) before the app is opened again.
            PowerQualityDataManager.InitializeDatabase();
            PowerQualityDataManager.FactoryReset(role);
            PowerQualityDataManager.ConnectionClose();
            PowerQualityDataManager.InitializeDatabase();
            PowerQualityDataManager.ConnectionClose();
        }

        public override int GetDatasCount()
        {
            // The remote calls use a connection of their own, so an open app screen is not
            // disturbed.
            SQLiteConnection sqliteConnection = new SQLiteConnection("Data Source=" + PowerQualityDataManager.DBSource + ";Pooling=true;FailIfMissing=false");
            sqliteConnection.Open();

            int count = PowerQualityDataManager.GetCount(sqliteConnection);

            PowerQualityDataManager.ConnectionClose(sqliteConnection);

            return count;
        }

        public override string GetDataConfigInfo(int index)
        {
            var infos = new List<PowerInfo>();

            SQLiteConnection sqliteConnection = new SQLiteConnection("Data Source=" + PowerQualityDataManager.DBSource + ";Pooling=true;FailIfMissing=false");
            sqliteConnection.Open();

            // A failed page load leaves the list empty, so an empty string is returned.
            try
            { infos = PowerQualityDataManager.LoadHeadPage(sqliteConnection, index, 1); }
            catch
            {

            }

            string jsonStr = string.Empty;

            if (infos.Count > 0)
            {
                // The page holds only the header; the samples are in the record's blob.
                PowerInfo info = PowerQualityDataManager.LoadInfo(sqliteConnection, infos[0].Guid);

                jsonStr = JsonConvert.SerializeObject(info);
            }

            PowerQualityDataManager.ConnectionClose(sqliteConnection);

            return jsonStr;
        }

        public override void DeleteData(string guid)
        {
            SQLiteConnection sqliteConnection = new SQLiteConnection("Data Source=" + PowerQualityDataManager.DBSource + ";Pooling=true;FailIfMissing=false");
            sqliteConnection.Open();

            PowerQualityDataManager.DeleteInfo(sqliteConnection, guid);

            PowerQualityDataManager.ConnectionClose(sqliteConnection);
        }
        #endregion
    }
}
