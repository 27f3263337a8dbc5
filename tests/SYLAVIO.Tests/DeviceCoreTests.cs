/*
 * Checks three core pieces: unit conversion through Celsius; the SQLite helper's parameterised
 * insert, update and query calls; and the simulated controller's target tracking with its settle
 * callback. The SQLite test works on a fresh temporary database file and deletes it at the end.
 * The controller test uses the shared Controller.Entity and the simulator clock, and clears its
 * setting override when done.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using SelreFen.Application.Core;
using SelreFen.Data.SQLite;
using SYLAVIO.Module.Controller;
using Stubs.Devices;
using Xunit;

namespace SYLAVIO.Tests
{
    public class DeviceCoreTests
    {
        [Fact]
        public void TemperatureUnitsConvertThroughCelsius()
        {
            // 212 F is 100 C, and -40 is the same in both scales. 32.018 F is 0.01 C, which is
            // 273.16 K. The last argument is the number of decimal places compared.
            Assert.Equal(212.0, TemperatureUnit.ConvertFromCelsius(100, TemperatureUnit.F), 9);
            Assert.Equal(-40.0, TemperatureUnit.F.ConvertToCelsius(-40), 9);
            Assert.Equal(273.16, Unit.Convert(32.018, TemperatureUnit.F, TemperatureUnit.K), 9);
            Assert.Same(ElectricUnit.mV, Unit.ParseText(ElectricUnit.mV.Id.ToString()));
            Assert.Same(TemperatureUnit.K, Unit.ParseText("K"));
            // Converting between an electric unit and a temperature unit throws rather than
            // returning a value.
            Assert.Throws<InvalidOperationException>(() => Unit.Convert(1, ElectricUnit.V, TemperatureUnit.C));
        }

        [Fact]
        public void SQLiteHelperInsertsAndUpdatesWithParameters()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db");
            SQLiteConnection.CreateFile(file);
            using (SQLiteConnection conn = new SQLiteConnection("Data Source=" + file))
            {
                conn.Open();
                SQLiteHelper.Execute(conn, "CREATE TABLE T (Guid VARCHAR(30) PRIMARY KEY, Name VARCHAR(30), Data BLOB)");
                using (SQLiteCommand cmd = new SQLiteCommand(conn))
                {
                    // Apostrophes like the one in it's, and later O'Neil, must pass through
                    // unchanged, which holds only if values go in as parameters. A null is stored
                    // as a null Data value.
                    SQLiteHelper.Insert(cmd, "T", new Dictionary<string, object> { { "Guid", "a" }, { "Name", "it's" }, { "Data", new byte[] { 1, 2 } } });
                    SQLiteHelper.Insert(cmd, "T", new Dictionary<string, object> { { "Guid", "b" }, { "Name", "x" }, { "Data", null } });
                    // The update also changes the key from a to c, so the lookup by c below finds
                    // the updated row, and the count stays at 2.
                    int changed = SQLiteHelper.Update(cmd, "T", new Dictionary<string, object> { { "Name", "O'Neil" }, { "Guid", "c" } },
                        new Dictionary<string, object> { { "Guid", "a" } });
                    Assert.Equal(1, changed);
                }
                // COUNT(*) comes back as a long, hence 2L.
                Assert.Equal(2L, SQLiteHelper.ExecuteScalar(conn, "SELECT COUNT(*) FROM T"));
                DataSet ds = SQLiteHelper.ExecuteDataSet(conn, "SELECT Guid, Name FROM T WHERE Guid=@g", new SQLiteParameter("@g", "c"));
                Assert.Equal("O'Neil", ds.Tables[0].Rows[0]["Name"]);
                Assert.Single(SQLiteHelper.ExecuteDataSet(conn, "SELECT * FROM T WHERE Name='x'", null).Tables[0].Rows);
                // The second drop must not throw, so DropTable copes with a table that is already
                // gone.
                SQLiteHelper.DropTable(conn, "T");
                SQLiteHelper.DropTable(conn, "T");
            }
            File.Delete(file);
        }

        [Fact]
        public void ControllerReachesItsTargetAndCallsBackOnceSettled()
        {
            DeviceSettings.Set("Simulation", "TimeScale", 0);
            Controller controller = Controller.Entity;
            double start = DeviceSimulator.SimTime;
            double arrivedAt = double.NaN, arrivedTarget = double.NaN;
            // Asks for 50 at full speed. As the asserts below read them, the last three arguments
            // mean 2 minutes of settling and a band of 0.5 either side, with the callback due once
            // the value has settled.
            controller.SetTargetValue(50, controller.MaxControlSpeed, 0,
                delegate(double target, int delay) { arrivedTarget = target; arrivedAt = DeviceSimulator.SimTime; }, 2, 0.5, 0.5);
            // At most 180 steps of 10 simulated seconds, that is 30 minutes. The loop ends as soon
            // as the callback has fired.
            for (int i = 0; i < 180 && double.IsNaN(arrivedAt); i++)
                DeviceSimulator.Step(10);

            Assert.Equal(50, arrivedTarget);
            Assert.True(controller.TargetArrived);
            Assert.InRange(controller.PV, 49.5, 50.5);
            // Not before the 2 minutes of settling within the band.
            Assert.True(arrivedAt - start >= 120);

            // Stopping drops a pending callback.
            bool called = false;
            controller.SetTargetValue(60, controller.MaxControlSpeed, 0, delegate(double t, int d) { called = true; }, 0, 0.5, 0.5);
            DeviceSimulator.Step(10);
            // Control is stopped 10 seconds into the new target, long before it could settle. The
            // 600 further seconds show that the dropped callback never fires.
            controller.SetMeasure();
            DeviceSimulator.Step(600);
            Assert.False(called);
            Assert.False(controller.IsControlling);
            DeviceSettings.ClearOverrides();
        }
    }
}
