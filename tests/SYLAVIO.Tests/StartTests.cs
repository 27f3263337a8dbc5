using System.Drawing;
using System.IO;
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

        [Fact]
        public void TheLanguageRootPathIsTheLangFolderBesideTheProgram()
        {
            // The path is written with Windows separators.
            string path = StringsManager.LangRootPath.Replace('\\', Path.DirectorySeparatorChar);

            Assert.True(File.Exists(Path.Combine(path, "en-US.xml")), path);
        }

        private class CountingApp : ApplicationBase
        {
            public int Opened;
            public bool Enabled = true;
            public string Name = "Counting";
            public override string AppName { get { return Name; } }
            public override Image AppImage { get { return null; } }
            public override bool Enable { get { return Enabled; } }
            public override void Open() { Opened++; Enabled = false; Name = "Counted"; }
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
                // The app is disabled now and has another name (as after a change of language), and its
                // tile shows both once the app has closed.
                Assert.False(tile.Enabled);
                Assert.Equal("Counted", tile.Text);
                // With the main window alone on the screen, a language sent with a return home renames at once.
                app.Name = "Renamed";
                ScpiDriver.Query("DISP:LANG en-US,1");
                Assert.Equal("Renamed", tile.Text);
            }
        }
    }
}
