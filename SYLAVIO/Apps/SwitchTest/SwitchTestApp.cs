/*
 * Registers the switch test with the host: name, icon and enabled state come from shared managers,
 * and data work goes to SwitchTestDataManager. Open and FactoryRestore use the manager's own
 * connection, opening it with InitializeDatabase and closing it with ConnectionClose around their
 * work. GetDatasCount, GetDataConfigInfo and DeleteData each open a separate SQLite connection to
 * DBSource, pass it to the manager and close it before returning.
 */
#region using..

using System.Collections.Generic;
using SYLAVIO.Core;
using System.Drawing;

using SelreFen.Application.Core;
using SelreFen.OS;
using SYLAVIO.Resources;
using SYLAVIO.Apps.AppBase;
using SYLAVIO.Core.Settings;

using System.Data.SQLite;
using SelreFen.Conversion;

using Newtonsoft.Json;
using SelreFen.Data.SQLite;
#endregion

namespace SYLAVIO.Apps.SwitchTest
{
    public class SwitchTestApp : ApplicationBase
    {
        #region override parent members

        public override string AppName { get { return StringsManager.GetString("DRADETO_Applications_SwitchTest"); } }

        public override Image AppImage { get { return ImagesManager.SwitchTest; } }

        /// <summary>
        /// Available only while the host's ElectricEnable flag is set.
        /// </summary>
        public override bool Enable { get { return DRADETOHost.ElectricEnable; } }

        public override void Open()
        {
            SwitchTestDataManager.InitializeDatabase();

            // 앱은 모달이다.
            using (SwitchTestForm form = new SwitchTestForm())
            {
                form.ShowDialog();
            }

            // Runs only after the modal form has closed, so the database stays open for the whole
            // session.
            SwitchTestDataManager.ConnectionClose();
        }

        public override void FactoryRestore(Roles role)
        {
            SwitchTestDataManager.InitializeDatabase();

            int count = SwitchTestDataManager.GetCount();
            // All headers are read as one page of GetCount entries from index 0, so every stored
            // result is deleted before FactoryReset runs.
            var infos = new List<SwitchInfo>(SwitchTestDataManager.LoadHeadPage(0, count));

            foreach (SwitchInfo info in infos)
            {
                SwitchTestDataManager.DeleteInfo(info.Guid);
            }

            SwitchTestDataManager.FactoryReset(role);
            SwitchTestDataManager.ConnectionClose();
        }

        public override int GetDatasCount()
        {
            // FailIfMissing=false lets SQLite create the database file when it does not exist
            // instead of failing to open.
            SQLiteConnection sqliteConnection = new SQLiteConnection("Data Source=" + SwitchTestDataManager.DBSource + ";Pooling=true;FailIfMissing=false");
            sqliteConnection.Open();

            int count = SwitchTestDataManager.GetCount(sqliteConnection);

            SwitchTestDataManager.ConnectionClose(sqliteConnection);

            return count;
        }

        public override string GetDataConfigInfo(int index)
        {
            var infos = new List<SwitchInfo>();

            SQLiteConnection sqliteConnection = new SQLiteConnection("Data Source=" + SwitchTestDataManager.DBSource + ";Pooling=true;FailIfMissing=false");
            sqliteConnection.Open();

            // Any error while reading the header leaves infos empty, so the method returns an
            // empty string.
            try
            { infos = SwitchTestDataManager.LoadHeadPage(sqliteConnection, index, 1); }
            catch
            {

            }

            string jsonStr = string.Empty;

            if (infos.Count > 0)
            {
                // The page entry is used only for its Guid; the object serialized is the one
                // LoadInfo reads with it.
                SwitchInfo info = SwitchTestDataManager.LoadInfo(sqliteConnection, infos[0].Guid);

                jsonStr = JsonConvert.SerializeObject(info);
            }

            SwitchTestDataManager.ConnectionClose(sqliteConnection);

            return jsonStr;
        }

        public override void DeleteData(string guid)
        {
            SQLiteConnection sqliteConnection = new SQLiteConnection("Data Source=" + SwitchTestDataManager.DBSource + ";Pooling=true;FailIfMissing=false");
            sqliteConnection.Open();

            // Uses this method's own connection, not the one Open and FactoryRestore use.
            SwitchTestDataManager.DeleteInfo(sqliteConnection, guid);

            SwitchTestDataManager.ConnectionClose(sqliteConnection);
        }
        #endregion
    }
}
