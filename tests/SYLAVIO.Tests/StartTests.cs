using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using SYLAVIO.Apps.AppBase;
using SYLAVIO.Resources;
using Xunit;

namespace SYLAVIO.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartLoadsTheLanguageFileSoKeysGiveTheirTexts()
        {
            Program.Start();

            Assert.Equal("en-US", StringsManager.GetCurrentLanguage());
            Assert.Equal("Thermal Calculator", StringsManager.GetString("DRADETO_Applications_ThermalCalculator"));
            Assert.Equal("NoSuchKey", StringsManager.GetString("NoSuchKey"));
        }

        private class CountingApp : ApplicationBase
        {
            public int Opened;
            public bool Enabled = true;
            public override string AppName { get { return "Counting"; } }
            public override Image AppImage { get { return null; } }
            public override bool Enable { get { return Enabled; } }
            public override void Open() { Opened++; Enabled = false; }
        }

        [Fact]
        public void TheMainWindowShowsATileForEachAppAndATapOpensIt()
        {
            var app = new CountingApp();
            Applications.Register(app);
            using (var window = new MainWindow())
            {
                Button[] tiles = window.Controls[0].Controls.Cast<Button>().ToArray();
                Assert.Equal(Applications.Apps.Select(a => a.AppName), tiles.Select(t => t.Text));
                Button tile = tiles.Last();

                window.Show();
                tile.PerformClick();
                Assert.Equal(1, app.Opened);
                // The app is disabled now, and its tile shows it once the app has closed.
                Assert.False(tile.Enabled);
            }
        }
    }
}
