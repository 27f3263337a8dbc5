/*
 * Exports one power quality record to the USB disk mounted at \Hard Disk, starting once that
 * folder appears. A 500 ms timer polls for the folder, and OnLoad also makes one direct poll. The
 * first poll that finds the folder stops the timer and runs the export, which copies the screen
 * image and writes the volt and frequency samples as tab-separated text. USB attach and detach
 * notifications restart or stop the polling and change the prompt. Closing the form stops the
 * timer and drops the notification subscription.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using SYLAVIO.Windows.Forms;
using SelreFen.OS;
using SelreFen.Application.Core;
using SYLAVIO.UI.Components;
using SYLAVIO.Resources;

namespace SYLAVIO.Apps.PowerQuality
{
  public partial class ExportUForm : ucForm
  {
    /// <summary>
    /// Record supplied by the caller; its name, operator and note, joined by underscores, form both
    /// exported file names.
    /// </summary>
    PowerInfo dataInfo = null;
    Timer timer = null;
    /// <summary>
    /// Consecutive polls that did not find the disk; reset to zero when polling stops or a USB
    /// notification arrives.
    /// </summary>
    int tickCount = 0;

    public ExportUForm(PowerInfo _dataInfo)
    {
      InitializeComponent();
      dataInfo = _dataInfo;
    }

    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);

      timer = new Timer();
      timer.Interval = 500;
      timer.Tick += new EventHandler(timer_Tick);
      timer.Enabled = true;

      DeviceMonitor.OnUSBDetectNotification += new OnUSBDetectNotificationHandler(DeviceMonitor_OnUSBDetectNotification);

      // Polls once right away, so a disk that is already inserted is exported without waiting 500
      // ms for the first tick.
      timer_Tick(new object(), new EventArgs());
    }

    private void timer_Tick(object sender, EventArgs e)
    {
      if (Directory.Exists("\\Hard Disk"))
      {
        tickCount = 0;
        // The timer is stopped before exporting so later ticks cannot start a second export while
        // its message boxes are open.
        timer.Enabled = false;

        lblMsg.Visible = false;
        liExportFile_Click();
      }
      else
      {
        tickCount++;
        // Gives up on the 21st miss in a row, about ten seconds counting the direct call from
        // OnLoad, and leaves the label showing the not-found text.
        if (tickCount > 20)
        {
          timer.Enabled = false;
          lblMsg.LocalizableTextKeyword = "DRADETO_Apps_USBNotFound";

          tickCount = 0;
        }
      }
    }

    void DeviceMonitor_OnUSBDetectNotification(object sender, string diskName, bool bAttached)
    {
      UIHelper.UIThreadSafe(this, delegate()
      {
        // Attaching restarts polling with a fresh miss count so a tick can find the new disk;
        // detaching stops polling and shows the removal text again.
        tickCount = 0;

        if (bAttached)
        {
          lblMsg.LocalizableTextKeyword = "DRADETO_Apps_Exporting";
          timer.Enabled = true;
        }
        else
        {
          lblMsg.LocalizableTextKeyword = "DRADETO_Apps_USBRemoved";
          timer.Enabled = false;

          lblMsg.Visible = true;
        }
      });
    }

    protected override void OnClosing(CancelEventArgs e)
    {
      timer.Enabled = false;

      // A new delegate instance still removes the handler, because delegates with the same target
      // and method compare equal. Without this, the static event would keep the closed form
      // reachable.
      DeviceMonitor.OnUSBDetectNotification -= new OnUSBDetectNotificationHandler(DeviceMonitor_OnUSBDetectNotification);
    }

    private void liExportFile_Click()
    {
      if (Directory.Exists("\\Hard Disk"))
      {
        try
        {
          // Png
          string saveImagePath =
                      string.Format(@"{0}{1}_{2}_{3}.png",
                      @"\Hard Disk\",
                      dataInfo.Name,
                      dataInfo.Operator,
                      dataInfo.Note);

          // Csv
          string fileName =
                 string.Format(@"{0}{1}_{2}_{3}.csv",
                 @"\Hard Disk\",
                 dataInfo.Name,
                 dataInfo.Operator,
                 dataInfo.Note);

          

          #region Export Csv

          // An empty image file is created first, so a .png exists even when the record has no
          // screen image; if there is one, the copy overwrites it.
          if (!File.Exists(saveImagePath))
          {
            File.Create(saveImagePath).Close();
          }

          if (File.Exists(dataInfo.ScreenImagePath))
          {
            File.Copy(dataInfo.ScreenImagePath, saveImagePath, true);
          }

          // A previous export of the same record is deleted, so the file holds only this run's
          // rows.
          if(File.Exists(fileName))
          {
            File.Delete(fileName);
          }

          // Encoding.Unicode writes UTF-16 with a byte-order mark; every row, the header included,
          // ends in a tab followed by \n.
          StreamWriter writer = new StreamWriter(File.Open(fileName, FileMode.Create, FileAccess.Write), System.Text.Encoding.Unicode);
          
          List<string> strList = new List<string>();
          string csvHeadString = string.Empty;
          
          csvHeadString += "Volt" + "\t";
          csvHeadString += "Frequency" + "\t";
          
          csvHeadString += "\n";

          strList.Add(csvHeadString);

          // Rows pair the two series by index, so only the shorter one's length is written, and a
          // series whose flag is false counts as empty. For example, 120 volt and 118 frequency
          // samples give 118 rows, and missing frequency data gives the header alone.
          int length = Math.Min(dataInfo.IsHasFrequencyData ? (dataInfo.FrequencyData.Count) : 0, dataInfo.IsHasVoltData ? (dataInfo.VoltData.Count) : 0);

          for (int i = 0; i < length; i++)
          {
            string line = string.Empty;
            line += dataInfo.VoltData[i] + "\t";
            line += dataInfo.FrequencyData[i] + "\t";

            strList.Add(line + "\n");
          }

          for (int i = 0; i < strList.Count; i++)
          {
            writer.Write(strList[i]);
          }

          writer.Flush();
          writer.Close();

          

          #endregion

          IMessageBox.Show(StringsManager.GetString("DRADETO_Apps_ExportSuccess"),
            StringsManager.GetString("DRADETO_Applications_PowerQuality"),
            MessageBoxButtons.OK,
            MessageBoxIcon.Information,
            5000);
        }
        catch
        {
          IMessageBox.Show(StringsManager.GetString("DRADETO_Apps_ExportFailed"),
          StringsManager.GetString("DRADETO_Applications_PowerQuality"),
          MessageBoxButtons.OK,
          MessageBoxIcon.Error);
          // Any failure while naming, copying or writing leaves DialogResult unset, so the form
          // stays open.
          return;
        }
      }
      else
      {
        IMessageBox.Show(StringsManager.GetString("DRADETO_Apps_USBNotFound"),
          StringsManager.GetString("DRADETO_Applications_PowerQuality"),
          MessageBoxButtons.OK,
          MessageBoxIcon.Information);

        return;
      }

      // Reached only after a successful export; setting DialogResult ends a modal ShowDialog with
      // OK for the caller.
      this.DialogResult = DialogResult.OK;
    }
  }
}
