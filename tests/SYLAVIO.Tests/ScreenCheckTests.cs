/*
 * Checks the screen and audio test forms. A request sent from a second process opens the matching
 * form, and each form's outcome lands in a three-byte state kept in a shared memory file. The
 * dead-pixel, drawer and audio forms are driven by raised events and taps. Their effect is read
 * back from real screen pixels, the wave-out volume and the state bytes. Forms are reached through
 * their Entity instances and disposed at the end of each test.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using SYLAVIO.Core.Platform;
using SYLAVIO.Windows.Forms;
using Tools.ScreenCheck;
using Xunit;
using static SYLAVIO.Tests.FormDriver;

namespace SYLAVIO.Tests
{
    public class ScreenCheckTests
    {
        /// <summary>
        /// Under /dev/shm the shared memory appears as an ordinary file, so State can read it with
        /// File.ReadAllBytes.
        /// </summary>
        private const string SharedMemory = "/dev/shm/DRADETO_Screen_Audio_Check_Memory";

        [Fact]
        public void RequestFromAnotherProcessOpensThatTestAndResetsTheState()
        {
            using (MainForm host = new MainForm())
            {
                host.Show();
                Send("DRAWER_TEST");
                Assert.True(DrawerForm.Entity.Visible);
                Assert.False(DeadPixelsForm.Entity.Visible);
                Assert.False(AudioTestForm.Entity.Visible);
                Assert.Equal(new byte[] { 1, 0, 0 }, State());

                // an unknown id changes nothing
                Send("NO_SUCH_TEST");
                Assert.True(DrawerForm.Entity.Visible);
                Assert.Equal(new byte[] { 1, 0, 0 }, State());
                // The drawer form opened by the request is disposed here, since the using block
                // owns only the host.
                DrawerForm.Entity.Dispose();
            }
        }

        [Fact]
        public void DeadPixelTapsStepTheColoursThenFailedIsWritten()
        {
            using (DeadPixelsForm form = DeadPixelsForm.Entity)
            {
                form.Show();
                Application.DoEvents();
                // Each click shows the next colour, read from the screen at 200,200: red, green,
                // black, then blue.
                foreach (Color color in new[] { Color.Red, Color.Green, Color.Black, Color.Blue })
                {
                    Raise(form, "OnClick", EventArgs.Empty);
                    Assert.Equal(color.ToArgb(), ScreenColor(200, 200));
                }
                // The failed button stays hidden while colours remain; the fifth click brings it
                // up.
                Assert.False(form.Controls["btnFailed"].Visible);

                Raise(form, "OnClick", EventArgs.Empty);
                Assert.True(form.Controls["btnFailed"].Visible);
                Tap(form.Controls["btnFailed"]);
                Assert.Equal(new byte[] { 0, 1, 0 }, State());
            }
        }

        [Fact]
        public void ARepaintWithoutATapKeepsTheLastDeadPixelColour()
        {
            using (DeadPixelsForm form = DeadPixelsForm.Entity)
            {
                form.Show();
                Application.DoEvents();
                for (int i = 0; i < 4; i++)
                    Raise(form, "OnClick", EventArgs.Empty);
                // uncovered or resized while blue shows
                form.Refresh();
                // Refresh forces a repaint, which has to draw the last colour again instead of the
                // first.
                Assert.Equal(Color.Blue.ToArgb(), ScreenColor(200, 200));
            }
        }

        [Fact]
        public void DrawerDrawsMovesClearWipesAndSucceedIsWritten()
        {
            using (DrawerForm form = DrawerForm.Entity)
            {
                form.Show();
                Application.DoEvents();
                // The stroke starts at 300,100. The repeated 300 is a move without distance before
                // the line runs to 400, so pixel 350,100 lies on the line.
                Raise(form, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 300, 100, 0));
                foreach (int x in new[] { 300, 300, 400 })
                    Raise(form, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, x, 100, 0));
                Assert.Equal(Color.Blue.ToArgb(), ScreenColor(350, 100));

                Tap(form.Controls["btnClear"]);
                // After Clear, the same pixel is back to the form's background colour.
                Assert.Equal(form.BackColor.ToArgb(), ScreenColor(350, 100));
                Tap(form.Controls["btnPassed"]);
                Assert.Equal(new byte[] { 1, 1, 1 }, State());
            }
        }

        [Fact]
        public void AudioBarStartsAtTheVolumeAndStepsItThenSucceedIsWritten()
        {
            Multimedia.SetWaveOutVolumePercent(50);
            using (AudioTestForm form = AudioTestForm.Entity)
            {
                ucProgressBar bar = (ucProgressBar)form.Controls["progressBar"];
                // The bar opens at the wave-out volume set before the form was created, 50.
                Assert.Equal(50f, bar.Value);

                // Each button steps the volume by 10: down gives 40, and two ups then give 60.
                Tap(form.Controls["btnDown"]);
                Assert.Equal(40u, Multimedia.GetWaveOutVolumePercent());
                Tap(form.Controls["btnUp"]);
                Tap(form.Controls["btnUp"]);
                Assert.Equal(60u, Multimedia.GetWaveOutVolumePercent());

                Tap(form.Controls["btnPassed"]);
                Assert.Equal(new byte[] { 2, 1, 1 }, State());
            }
        }

        /// <summary>
        /// Sends the test id as another process does, handling this process's messages meanwhile.
        /// </summary>
        private static void Send(string testId)
        {
            ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + typeof(MainForm).Assembly.Location + "\" --send " + testId);
            info.UseShellExecute = false;
            using (Process sender = Process.Start(info))
            {
                // Waiting in 10 ms steps while pumping messages lets this process's host form
                // handle the request while the sender runs. An exit code other than 0 fails the
                // test.
                while (!sender.WaitForExit(10))
                    Application.DoEvents();
                Assert.Equal(0, sender.ExitCode);
            }
        }

        private static byte[] State()
        {
            byte[] state = new byte[3];
            // Only the first three bytes are taken as the state, whatever the file's length.
            Array.Copy(File.ReadAllBytes(SharedMemory), state, 3);
            return state;
        }

        private static int ScreenColor(int x, int y)
        {
            // One pixel is copied from the screen at x,y, so the check sees what is actually
            // painted there, not the form's own state.
            using (Bitmap pixel = new Bitmap(1, 1))
            {
                using (Graphics g = Graphics.FromImage(pixel))
                    g.CopyFromScreen(x, y, 0, 0, new Size(1, 1));
                return pixel.GetPixel(0, 0).ToArgb();
            }
        }
    }
}
