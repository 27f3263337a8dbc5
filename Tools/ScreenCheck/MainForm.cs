/*
 * Switches between the dead-pixel, drawer and audio test forms when another process sends this
 * window a test id with WM_COPYDATA. The id picks which singleton form is shown, the other two are
 * hidden, and a three-byte state whose first byte is 0, 1 or 2 for the chosen test is written to
 * shared memory through MappedMemoryWriter. All other messages are passed to the previous window
 * procedure.
 */
using System;
using System.Text;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Security.AccessControl;
using SelreFen.OS;
using SelreFen.OS.IPC;
using SYLAVIO.Windows.Forms;

namespace Tools.ScreenCheck
{
    public class MainForm : SYLAVIO.UI.Base.ucWndProcForm
    {
        #region - Constructor -

        public MainForm()
        {
            InitializeComponent();
        }

        #endregion
        #region - Override Methods -
       
        protected override IntPtr DefWndProc(IntPtr hWnd, WM msg, IntPtr wParam, IntPtr lParam)
        {
            if (msg == WM.WM_COPYDATA)
            {
                // lParam points to a COPYDATASTRUCT; cbData bytes are copied from lpData into a
                // managed array before decoding.
                COPYDATASTRUCT cds = (COPYDATASTRUCT)Marshal.PtrToStructure(lParam, typeof(COPYDATASTRUCT));
                
                byte[] msgBytes = new byte[cds.cbData];

                Marshal.Copy(cds.lpData, msgBytes, 0, msgBytes.Length);

                // Decoded with the system default code page, as Program's --send encodes it; ids
                // must match exactly, case included.
                string testId = Encoding.Default.GetString(msgBytes, 0, msgBytes.Length);

                if (!string.IsNullOrEmpty(testId) && testId.Equals("DEAD_PIXEL_TEST"))
                {
                    DeadPixelsForm.Entity.Show();
                    AudioTestForm.Entity.Hide();
                    DrawerForm.Entity.Hide();

                    byte[] state = new byte[3];
                    MappedMemoryWriter.Write(state);
                }
                else if (!string.IsNullOrEmpty(testId) && testId.Equals("DRAWER_TEST"))
                {
                    DeadPixelsForm.Entity.Hide();
                    AudioTestForm.Entity.Hide();
                    DrawerForm.Entity.Show();

                    byte[] state = new byte[3];
                    state[0] = 1;
                    MappedMemoryWriter.Write(state);
                }
                else if (!string.IsNullOrEmpty(testId) && testId.Equals("AUDIO_TEST"))
                {
                    DeadPixelsForm.Entity.Hide();
                    AudioTestForm.Entity.Show();
                    DrawerForm.Entity.Hide();

                    byte[] state = new byte[3];
                    state[0] = 2;
                    MappedMemoryWriter.Write(state);
                }
                     
                // Every WM_COPYDATA is answered with zero, including unknown or empty ids, which
                // change no form and write no state.
                return IntPtr.Zero;
            }
            else
                return Native.CallWindowProc(prevWndProc, hWnd, msg, wParam, lParam);
         }


        #endregion

        #region - Component Properties - 

        private System.ComponentModel.IContainer components = null;

        #endregion
        #region - Release Resource -

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion
        #region - Component Designer generated code -

        /// <summary>
        /// The window title set here is the name Program's --send option passes to CopyDataSender
        /// to reach this form.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "MainForm";
            this.Text = "ScreenAndAudioChecker";
            this.ResumeLayout(false);

        }

        #endregion
    }
}
