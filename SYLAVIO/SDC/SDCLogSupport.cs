using System;
using System.Windows.Forms;

using SDCModule;
using System.Runtime.InteropServices;
using System.Diagnostics;

namespace SYLAVIO.SDC
{
  public delegate void ChangeStatusEventHandler(String statusMessage);

  public class SDCLogSupport : SDCModule.SDCSupportModule.ISDCLogSupport
  {
    private System.Windows.Forms.StatusBar SDCStatus;

    public ChangeStatusEventHandler ChangeStatusEvent;

    /// <summary>
    /// Invoke this function at the Setup stage
    /// </summary>
    public void LogSetup()
    {
      // Setup permits the channels GeneralLog routes (bits 4, 5 and 8); exit passes zero.
      SDCLogSupport.PermitLog(0x00000130);
    }


    /// <summary>
    /// Invoke this function at the Exit stage
    /// </summary>
    public void LogExit()
    {
      SDCLogSupport.PermitLog(0x00000000);
    }


    [DllImport("SDCDll.dll", EntryPoint = "PermitLog")]
    private static extern void PermitLog(UInt32 logFlag);

    /// <summary>
    /// Receive the log from SDCModule
    /// </summary>
    private SDCModule.SDCSupportModule.GeneralLogEventHandler generalLogHandler;
    public SDCModule.SDCSupportModule.GeneralLogEventHandler GeneralLogEvent
    {
      get { return this.generalLogHandler; }
      set { this.generalLogHandler = value; }
    }


    public SDCLogSupport(System.Windows.Forms.StatusBar statusBar)
    {
      // The object subscribes its own receiver here, so GeneralLogEvent holds a handler once
      // construction ends.
      this.GeneralLogEvent += new SDCSupportModule.GeneralLogEventHandler(this.GeneralLog);
      SDCStatus = statusBar;
    }

    /// <summary>
    /// General log receiver that receives log from SDCModule dynamic link library.
    /// </summary>
    public int GeneralLog(int channel, IntPtr generalStringPtr, IntPtr specialStringPtr)
    {
      String generalString = Marshal.PtrToStringUni(generalStringPtr);
      if (generalString.Length > 0)
      {
        GeneralLog(channel, generalString);
      }

      return 0;
    }

    /// <summary>
    /// General log receiver that receives any message in this system.
    /// </summary>
    public void GeneralLog(int channel, String logString)
    {
      // Each channel bit is tested on its own, so one message can reach several outputs; channel
      // 0x130 reaches all three.
      if ((logString.Length > 0) && ((channel & (1 << 8)) != 0))
      {
        Debug.WriteLine(logString);
      }

      if ((logString.Length > 0) && (channel & (1 << 5)) != 0)
      {
        MessageBox.Show(logString, "SDCModule ERROR");
      }

      // Unlike the other outputs, the status bar receives empty strings too.
      if ((channel & (1 << 4)) != 0)
      {
        if (this.ChangeStatusEvent != null && this.SDCStatus != null)
        {
          // Invoke runs the handler on the status bar's owning thread and blocks until it returns.
          this.SDCStatus.Invoke(ChangeStatusEvent, new Object[] { logString });
        }
      }
    }
  }
}
