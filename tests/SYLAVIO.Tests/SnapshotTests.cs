/*
 * Covers the snapshot app end to end: the settings form and its rows, the viewer, export to the
 * USB disk, clearing, factory restore, the remote count, data and delete calls, and capture by the
 * snapshot key. Every test works on relative folders and on the static SnapshotProfile.
 * Storage_Card holds the store, and Hard Disk stands for the USB disk. The constructor and Dispose
 * therefore bring both back to factory state around each test. Forms are shown modelessly, read
 * through their private fields, and driven with taps, raised mouse events and callbacks that run
 * when a dialog appears.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using SelreFen.Application.Core;
using SYLAVIO.Apps.Snapshot;
using SYLAVIO.Core;
using SYLAVIO.Core.FunctionKeys;
using SYLAVIO.Core.Snapshot;
using SYLAVIO.Resources;
using SYLAVIO.UI.Components;
using SYLAVIO.Windows.Forms;
using Xunit;
using static SYLAVIO.Tests.FormDriver;

namespace SYLAVIO.Tests
{
    /// <summary>
    /// The snapshot app (007): the settings screen, the viewer, the export and the remote data over
    /// the store Storage_Card/SnapshotImages, and the capture by the snapshot key.
    /// </summary>
    public class SnapshotTests : IDisposable
    {
        /// <summary>
        /// The viewer, clear, export and capture all work on this store.
        /// </summary>
        const string Store = "Storage_Card/SnapshotImages";
        /// <summary>
        /// Tests create or delete the Hard Disk folder to plug or unplug the USB disk.
        /// </summary>
        const string UsbStore = "Hard Disk/SnapshotImages";

        /// <summary>
        /// xUnit builds a new instance for each test, so this runs before every test. It sets
        /// English texts for the message checks, creates the store's parent folder, applies factory
        /// settings with no images, and removes the USB disk.
        /// </summary>
        public SnapshotTests()
        {
            StringsManager.SetCurrentLanguage("en-US");
            Directory.CreateDirectory("Storage_Card");
            new SnapshotApp().FactoryRestore(Roles.SYLAVIO_USER);
            if (Directory.Exists("Hard Disk"))
                Directory.Delete("Hard Disk", true);
        }

        /// <summary>
        /// Runs after every test and undoes the same state. It also clears any automatic message
        /// box answer, so one cannot answer dialogs of later tests.
        /// </summary>
        public void Dispose()
        {
            IMessageBox.AutoAnswer = null;
            new SnapshotApp().FactoryRestore(Roles.SYLAVIO_USER);
            if (Directory.Exists("Hard Disk"))
                Directory.Delete("Hard Disk", true);
        }

        #region Jobs (007-J1..J19)

        [Fact]
        public void OpenShowsTheSettingsScreenWithCaptureOff()
        {
            bool? on = null, pathShown = null;
            // The callback runs once the settings form is up. It reads the enabled and path rows,
            // where index 0 means on, and then closes the form.
            WhenShown<Snapshot>(f =>
            {
                on = Field<ucListOptionsItem>(f, "liEnabled").SelectedIndex == 0;
                pathShown = Field<ucListOptionsItem>(f, "liStoragePath").Visible;
                f.Close();
            });

            new SnapshotApp().Open();

            Assert.False(on);
            Assert.False(pathShown);
        }

        [Fact]
        public void ViewerShowsTheSnapshotsAndSwipesBetweenThemStoppingAtTheEnds()
        {
            // Two images give the viewer a first and a last.
            SaveImage(Store, "a.png");
            SaveImage(Store, "b.png");
            using (SnapshotView view = Shown(new SnapshotView()))
            {
                ucLabel title = Field<ucLabel>(view, "lblTitle"), number = Field<ucLabel>(view, "lblNO");
                string first = title.Text;
                // The listing order is not fixed, so the first title is only checked to be one of
                // the two.
                Assert.Contains(first, new[] { "a.png", "b.png" });
                Assert.Equal("(1/2)", number.Text);

                ucFlipPanel panel = Field<ucFlipPanel>(view, "flipPanel");
                // A drag to the left moves to the next image.
                Swipe(panel, -200);
                Assert.Equal("(2/2)", number.Text);
                Assert.NotEqual(first, title.Text);
                // The picture box shows the very Image object held second in imgs.
                Assert.Same(Field<System.Collections.Generic.List<Image>>(view, "imgs")[1], Field<ucPictureBox>(view, "pbImage").Image);
                // At the last image, a further left drag stays put.
                Swipe(panel, -200);
                Assert.Equal("(2/2)", number.Text);
                Swipe(panel, 200);
                Assert.Equal("(1/2)", number.Text);
                Assert.Equal(first, title.Text);
            }
        }

        [Fact]
        public void ControlsHideThenATapShowsThemAndBackClosesTheViewer()
        {
            using (SnapshotView view = Shown(new SnapshotView()))
            {
                ucButton back = Field<ucButton>(view, "btnBack");
                // The tick is called directly instead of waiting for the timer; one tick hides the
                // controls.
                Call(view, "timer_Tick", null, EventArgs.Empty);
                Assert.False(back.Visible);

                // A tap on the picture brings back both the button and the title.
                Tap(Field<ucPictureBox>(view, "pbImage"));
                Assert.True(back.Visible && Field<ucLabel>(view, "lblTitle").Visible);

                Tap(back);
                Assert.Equal(DialogResult.OK, view.DialogResult);
            }
        }

        [Fact]
        public void TurningCaptureOnShowsTheRowsAndIsKept()
        {
            using (Snapshot form = Shown(new Snapshot()))
            {
                // Index 0 is on, and choosing it writes SnapshotProfile at once, with no save
                // step.
                Field<ucListOptionsItem>(form, "liEnabled").SelectedIndex = 0;

                Assert.True(SnapshotProfile.Enabled);
                Assert.True(Field<ucListItem>(form, "liStorageCapacity").Visible);
                Assert.True(Field<ucListItem>(form, "liFilePrefix").Visible);
                // The start number row stays hidden while files are named by time, which is name
                // index 0.
                Assert.False(Field<ucListItem>(form, "liStartIndex").Visible);
            }
        }

        [Fact]
        public void UsbDiskPathHidesStorageAmountClearAndExportAlsoWhenCaptureIsTurnedOnAgain()
        {
            SnapshotProfile.Enabled = true;
            using (Snapshot form = Shown(new Snapshot()))
            {
                ucListOptionsItem enabled = Field<ucListOptionsItem>(form, "liEnabled"), path = Field<ucListOptionsItem>(form, "liStoragePath");
                // Path index 1 is the USB disk.
                path.SelectedIndex = 1;
                // Turning capture off and on again must not bring back the rows that the USB path
                // hides.
                enabled.SelectedIndex = 1;
                enabled.SelectedIndex = 0;

                Assert.Equal(1, SnapshotProfile.StoragePathIdx);
                Assert.False(Field<ucListItem>(form, "liStorageCapacity").Visible);
                // The prefix row moves up to sit right under the path row, filling the gap left by
                // the hidden storage row.
                Assert.Equal(path.Bottom, Field<ucListItem>(form, "liFilePrefix").Top);
                Assert.False(Field<ucToolButton>(form, "btnClear").Visible);
                Assert.False(Field<ucToolButton>(form, "btnExportToUsb").Visible);
            }
        }

        [Fact]
        public void StorageAmountIsKeyedInTheNumericBox()
        {
            SnapshotProfile.Enabled = true;
            using (Snapshot form = Shown(new Snapshot()))
            {
                // Enter keys 25 into the numeric box the row opens, and both the profile and the
                // row's tail text take it.
                Enter(Field<ucListItem>(form, "liStorageCapacity"), "25");

                Assert.Equal(25, SnapshotProfile.StorageCapacity);
                Assert.Equal("25", Field<ucListItem>(form, "liStorageCapacity").TailText);
            }
        }

        [Fact]
        public void FilePrefixIsKeyedInTheKeypadAndMayBeEmptied()
        {
            SnapshotProfile.Enabled = true;
            using (Snapshot form = Shown(new Snapshot()))
            {
                ucListItem prefix = Field<ucListItem>(form, "liFilePrefix");
                // The callback is registered before the tap that opens the keypad. It presses c
                // and _ and confirms with OK.
                WhenShown<KeypadBox>(k => { k.Press("c"); k.Press("_"); k.DialogResult = DialogResult.OK; });
                Tap(prefix);
                Assert.Equal("c_", SnapshotProfile.FilePrefix);

                // Two backspaces remove both characters. An empty prefix is kept as empty, not
                // refused.
                WhenShown<KeypadBox>(k => { k.Press("←"); k.Press("←"); k.DialogResult = DialogResult.OK; });
                Tap(prefix);
                Assert.Equal(string.Empty, SnapshotProfile.FilePrefix);
                Assert.Equal(string.Empty, prefix.TailText);
            }
        }

        [Fact]
        public void NamingByNumberShowsTheStartNumberRow()
        {
            SnapshotProfile.Enabled = true;
            using (Snapshot form = Shown(new Snapshot()))
            {
                Field<ucListOptionsItem>(form, "liFileName").SelectedIndex = 1;

                Assert.Equal(1, SnapshotProfile.FileNameIdx);
                Assert.True(Field<ucListItem>(form, "liStartIndex").Visible);
            }
        }

        [Fact]
        public void StartNumberIsKeyedInTheNumericBox()
        {
            SnapshotProfile.Enabled = true;
            // Naming by number is set before the form opens, so the start row is shown from the
            // start.
            SnapshotProfile.FileNameIdx = 1;
            using (Snapshot form = Shown(new Snapshot()))
            {
                Enter(Field<ucListItem>(form, "liStartIndex"), "40");

                Assert.Equal(40, SnapshotProfile.StartIdx);
            }
        }

        [Fact]
        public void ViewButtonOpensTheViewerAndTheSettingsStayOpen()
        {
            SaveImage(Store, "a.png");
            using (Snapshot form = Shown(new Snapshot()))
            {
                string title = null;
                // The viewer callback reads the viewer's title and taps back, which ends the
                // viewer.
                WhenShown<SnapshotView>(v => { title = Field<ucLabel>(v, "lblTitle").Text; Tap(Field<ucButton>(v, "btnBack")); });
                Tap(Field<ucToolBar>(form, "toolBar").BottomButton);

                Assert.Equal("a.png", title);
                // None shows that the viewer's back button did not close the settings form itself.
                Assert.Equal(DialogResult.None, form.DialogResult);
            }
        }

        [Fact]
        public void ExportCopiesTheImagesToTheUsbDisk()
        {
            SaveImage(Store, "a.png");
            SaveImage(Store, "b.png");
            Directory.CreateDirectory("Hard Disk");
            string said = null;
            // Every message box is answered OK, and its text is kept.
            IMessageBox.AutoAnswer = text => { said = text; return DialogResult.OK; };
            using (Snapshot form = Shown(new Snapshot()))
                Tap(Field<ucToolButton>(form, "btnExportToUsb"));

            Assert.Equal("Export succeeded.", said);
            // The copied names are sorted, since the file listing order is not fixed.
            Assert.Equal(new[] { "a.png", "b.png" }, Directory.GetFiles(UsbStore).Select(Path.GetFileName).OrderBy(n => n));
        }

        [Fact]
        public void ClearAsksFirstAndEmptiesTheStoreOnlyOnOk()
        {
            SaveImage(Store, "a.png");
            string asked = null;
            using (Snapshot form = Shown(new Snapshot()))
            {
                // Cancel comes first, after which the file must still be there.
                IMessageBox.AutoAnswer = text => { asked = text; return DialogResult.Cancel; };
                Tap(Field<ucToolButton>(form, "btnClear"));
                Assert.Equal("Clear all snapshots?", asked);
                Assert.True(File.Exists(Store + "/a.png"));

                IMessageBox.AutoAnswer = text => DialogResult.OK;
                Tap(Field<ucToolButton>(form, "btnClear"));
                // OK removes the store folder itself, not only its files.
                Assert.False(Directory.Exists(Store));
            }
        }

        [Fact]
        public void FactoryRestoreRemovesTheImagesAndGivesTheDefaultSettings()
        {
            SaveImage(Store, "a.png");
            SnapshotProfile.Enabled = true;
            SnapshotProfile.FilePrefix = "x";

            new SnapshotApp().FactoryRestore(Roles.SYLAVIO_USER);

            Assert.False(Directory.Exists(Store));
            Assert.False(SnapshotProfile.Enabled);
            Assert.Equal(string.Empty, SnapshotProfile.FilePrefix);
        }

        [Fact]
        public void RemoteCountTakesOnlyImageFiles()
        {
            SaveImage(Store, "a.png");
            SaveImage(Store, "b.jpg");
            File.WriteAllText(Store + "/notes.txt", "x");

            // Of the three files, only a.png and b.jpg count; the text file does not, giving 2.
            Assert.Equal(2, new SnapshotApp().GetDatasCount());
        }

        [Fact]
        public void RemoteDataIsTheImageAsBase64JpegAndEmptyForABadIndex()
        {
            SaveImage(Store, "a.png");
            SnapshotApp app = new SnapshotApp();

            // Index 1 is the first image. Its base64 text decodes to a JPEG even though the file
            // is a PNG.
            byte[] jpeg = Convert.FromBase64String(app.GetDataConfigInfo(1));
            using (Image image = Image.FromStream(new MemoryStream(jpeg)))
                Assert.Equal(ImageFormat.Jpeg.Guid, image.RawFormat.Guid);
            // With one image stored, index 2 is out of range and yields an empty string.
            Assert.Equal(string.Empty, app.GetDataConfigInfo(2));
        }

        [Fact]
        public void RemoteDeleteRemovesTheNamedPng()
        {
            SaveImage(Store, "a.png");
            SaveImage(Store, "b.png");

            // The name is given without extension: a.png is removed and b.png stays.
            new SnapshotApp().DeleteData("a");

            Assert.Equal(new[] { "b.png" }, Directory.GetFiles(Store).Select(Path.GetFileName));
        }

        [Fact]
        public void SnapshotKeySavesTheScreenNamedByThePrefixAndTheTimeOrTheNumber()
        {
            SnapshotProfile.Enabled = true;
            SnapshotProfile.FilePrefix = "cal_";
            // The time is taken before the first capture, as fixed-width digits that compare in
            // order with the stamp in the file name.
            string before = DateTime.Now.ToString("yyyyMMddHHmmss");
            using (Snapshot form = Shown(new Snapshot()))
            {
                // The first capture is named by prefix and time, cal_ followed by 14 digits.
                PressSnapshotKey();
                SnapshotProfile.FilePrefix = string.Empty;
                // Then name index 1 numbers files from StartIdx, so 7 gives 7.png and moves
                // StartIdx to 8.
                SnapshotProfile.FileNameIdx = 1;
                SnapshotProfile.StartIdx = 7;
                PressSnapshotKey();
            }

            // Sorted, 7.png comes before the cal_ name, since digits sort before letters.
            string[] names = Directory.GetFiles(Store).Select(Path.GetFileName).OrderBy(n => n).ToArray();
            Assert.Equal(2, names.Length);
            Assert.Equal("7.png", names[0]);
            Assert.Matches("^cal_[0-9]{14}\\.png$", names[1]);
            // Characters 4 to 17 are the stamp after the four-character prefix, and it must be no
            // earlier than before.
            Assert.True(string.CompareOrdinal(names[1].Substring(4, 14), before) >= 0);
            Assert.Equal(8, SnapshotProfile.StartIdx);
            // The saved shot is 640 by 480 pixels.
            using (Image shot = Image.FromFile(Store + "/7.png"))
                Assert.Equal(new Size(640, 480), shot.Size);
        }

        #endregion

        #region Rules the jobs rest on

        [Fact]
        public void CaptureSavesNothingWhenOffWhenTheStoreIsFullOrWithoutTheUsbDisk()
        {
            // With capture off, as the constructor's restore leaves it, nothing is saved.
            Assert.Null(SnapshotManager.Capture());

            SnapshotProfile.Enabled = true;
            // A capacity of 1 with one image already stored means the store is full.
            SnapshotProfile.StorageCapacity = 1;
            SaveImage(Store, "a.png");
            int beeps = Sound.ErrorCount;
            Assert.Null(SnapshotManager.Capture());

            // Path 1 points to the USB disk, which the constructor removed.
            SnapshotProfile.StoragePathIdx = 1;
            Assert.Null(SnapshotManager.Capture());
            // The full store and the missing disk each give one error beep; capture being off
            // gives none.
            Assert.Equal(beeps + 2, Sound.ErrorCount);
            // Only the image the test saved itself is in the store.
            Assert.Single(Directory.GetFiles(Store));
        }

        [Fact]
        public void ViewerSkipsFilesThatAreNoImagesAndNamesTheImageShown()
        {
            SaveImage(Store, "a.png");
            // A text file with an image extension cannot be loaded and is skipped, so only one
            // image is counted.
            File.WriteAllText(Store + "/b.png", "no image");
            using (SnapshotView view = Shown(new SnapshotView()))
            {
                Assert.Equal("a.png", Field<ucLabel>(view, "lblTitle").Text);
                Assert.Equal("(1/1)", Field<ucLabel>(view, "lblNO").Text);
            }
        }

        [Fact]
        public void ClosingTheViewerFreesItsImagesAndItsTimer()
        {
            SaveImage(Store, "a.png");
            // The view is not in a using block, because Dispose is the step under test.
            SnapshotView view = Shown(new SnapshotView());
            Image image = Field<System.Collections.Generic.List<Image>>(view, "imgs")[0];
            bool timerFreed = false;
            Field<Timer>(view, "timer").Disposed += (s, e) => timerFreed = true;

            view.Dispose();

            // A disposed Image throws when its size is read, so this shows the viewer disposed the
            // images it loaded.
            Assert.ThrowsAny<Exception>(() => image.Width);
            Assert.True(timerFreed);
        }

        [Fact]
        public void ViewerReadsTheUsbDiskOnlyWhileCaptureIsOn()
        {
            SaveImage(Store, "local.png");
            SaveImage(UsbStore, "usb.png");
            // With capture off, the USB path is ignored and the local store is read.
            SnapshotProfile.StoragePathIdx = 1;
            using (SnapshotView view = Shown(new SnapshotView()))
                Assert.Equal("local.png", Field<ucLabel>(view, "lblTitle").Text);

            // Once capture is on, the same path index makes the viewer read the USB store.
            SnapshotProfile.Enabled = true;
            using (SnapshotView view = Shown(new SnapshotView()))
                Assert.Equal("usb.png", Field<ucLabel>(view, "lblTitle").Text);
        }

        #endregion

        #region Helpers

        private static void SaveImage(string folder, string name)
        {
            Directory.CreateDirectory(folder);
            // A blank 16 by 12 PNG is enough for every check on names and counts.
            using (Bitmap image = new Bitmap(16, 12))
                image.Save(folder + "/" + name, ImageFormat.Png);
        }

        /// <summary>
        /// The snapshot key as it reaches the program: its key-up through the message filter.
        /// </summary>
        private static void PressSnapshotKey()
        {
            Message m = Message.Create(IntPtr.Zero, 0x0101, (IntPtr)(int)Keys.PrintScreen, IntPtr.Zero);
            // A true return means the filter handled the key and kept it from being dispatched
            // further.
            Assert.True(new FunctionKeysManager().PreFilterMessage(ref m));
        }

        private static T Shown<T>(T form) where T : Form
        {
            // Show is modeless, so the test goes on while the form is up, and the caller's using
            // disposes it.
            form.Show();
            return form;
        }

        /// <summary>
        /// A horizontal drag over the panel by dx pixels (negative: to the left).
        /// </summary>
        private static void Swipe(Control panel, int dx)
        {
            // The press and release sit at equal distances on either side of x 320 on row 240. For
            // dx -200, the press is at 420 and the release at 220.
            Raise(panel, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 320 - dx / 2, 240, 0));
            Raise(panel, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 320 + dx / 2, 240, 0));
        }

        #endregion
    }
}
