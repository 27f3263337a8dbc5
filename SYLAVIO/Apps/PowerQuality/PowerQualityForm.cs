/*
 * Lets the user set the supply voltage and frequency for a power quality test, run the test, and
 * view saved results. On load, the two list items are filled from live readings rounded to tens,
 * or with 220 V and 50 Hz when a reading is NaN. Tapping an item edits its value in a NumericBox
 * within fixed limits. The start button checks the live readings and a limit of 100 stored
 * records, then passes the two item values to TestRunningForm and opens the results view when the
 * test returns OK.
 */
using System;
using System.Drawing;
using System.Data;
using System.Text;
using System.Windows.Forms;
using SYLAVIO.Windows.Forms;
using SYLAVIO.UI.Components;
using SelreFen.Application.Core;
using SYLAVIO.Module.Controller;
using SYLAVIO.Core;
using SYLAVIO.Resources;

namespace SYLAVIO.Apps.PowerQuality
{
  public partial class PowerQualityForm : ucForm
  {
    public PowerQualityForm()
    {
      InitializeComponent();

      SuspendLayout();

      // DialogResult None keeps the start button from closing this form, so tapping it only runs
      // OnGoTest_Click.
      toolBar.BottomButton.DialogResult = DialogResult.None;
      toolBar.BottomButton.Tapped += new EventHandler(OnGoTest_Click);
      toolBar.BottomButton.Image = ImagesManager.Start;

      titleBar.Title = StringsManager.GetString("DRADETO_Applications_PowerQuality");

      btnResults.Image = ImagesManager.ResultView;

      ResumeLayout(false);
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
        components.Dispose();
      base.Dispose(disposing);
    }

    void OnGoTest_Click(object sender, EventArgs e)
    {
      float supplyVoltage = LiveData.ControlRelatedData.SupplyVoltage;
      float acFrequency = LiveData.DiagnosisData.ACFrequency;

      // Both live readings must be numbers before a test may start, even though the test itself
      // uses the values shown in the list items.
      if (!float.IsNaN(supplyVoltage) &&
          !float.IsNaN(acFrequency))
      {
        // At 100 or more stored records, no new test is started.
        if (PowerQualityDataManager.GetCount() >= 100)
        {
          IMessageBox.Show(StringsManager.GetString("DRADETO_Apps_Msg_OverLimit"),
            StringsManager.GetString("DRADETO_Applications_PowerQuality"),
            MessageBoxButtons.OK,
            MessageBoxIcon.Warning);
        }
        else
        {
          try
          {
            // The item texts are parsed here; text that does not parse, or any exception while the
            // test dialog runs, is reported only by the error sound.
            using (TestRunningForm trf = new TestRunningForm(new PowerTestConfig(float.Parse(this.liACVolt.TailText), float.Parse(this.liACFrequency.TailText))))
            {
              if (trf.ShowDialog() == DialogResult.OK)
              {
                this.btnResults_Click(sender, e);
              }
            }
          }
          catch (Exception)
          {
            Sound.Error();
          }
        }
      }
      else
      {
        IMessageBox.Show(StringsManager.GetString("DRADETO_Applications_PowerQuality_InfoError"),
            StringsManager.GetString("DRADETO_Applications_PowerQuality"),
            MessageBoxButtons.OK,
            MessageBoxIcon.Warning);
      }
    }

    private void PowerQualityForm_Load(object sender, EventArgs e)
    {
      this.SuspendLayout();

      this.liACFrequency.TailAdditionalText = "Hz";
      this.liACVolt.TailAdditionalText = "V";

      float supplyVoltage = LiveData.ControlRelatedData.SupplyVoltage;
      float acFrequency = LiveData.DiagnosisData.ACFrequency;

      if (!float.IsNaN(supplyVoltage) &&
        !float.IsNaN(acFrequency))
      {
        // Rounds to the nearest ten, with Math.Round sending midpoints to even. For example, 231.4
        // V gives 230, 59.8 Hz gives 60, and 225 V gives 220.
        float volt = (int)(Math.Round(supplyVoltage / 10.0f, 0)) * 10;
        float hz = (int)(Math.Round(acFrequency / 10.0f, 0)) * 10;

        this.liACVolt.TailText = SelreFen.Conversion.TextConverter.Format(volt, 2);
        this.liACFrequency.TailText = SelreFen.Conversion.TextConverter.Format(hz, 2);
      }
      else
      {
        // Without live readings, the items fall back to 220 V and 50 Hz.
        this.liACVolt.TailText = String.Format("{0}", 220);
        this.liACFrequency.TailText = String.Format("{0}", 50);

        this.ResumeLayout(false);
        return;
      }

      this.ResumeLayout(false);
    }

    private void liACVolt_Click(object sender, EventArgs e)
    {
      using (NumericBox box = new NumericBox())
      {
        box.Title = liACVolt.HeadText;
        try
        {
          // The editor starts at the current value, or at 220 when the text does not parse. Its
          // limits, shown in a message such as (90~254) followed by the volt unit name, bound what
          // can be entered.
          box.Value = (float)Math.Round(float.Parse(liACVolt.TailText), 2);
        }
        catch
        {
          box.Value = 220;
        }
        box.LowLimit = 90;
        box.HighLimit = 254;
        box.Decimals = 2;
        box.Message = String.Format("({0}~{1}){2}",
            box.LowLimit,
            box.HighLimit,
            ElectricUnit.V.Name);

        box.TextSelected = true;

        if (box.ShowDialog() == DialogResult.OK)
        {
          // Only an OK result changes the item, so cancelling keeps the old value.
          this.liACVolt.TailText = box.ValueText;
        }
      }
    }

    private void liACFrequency_Click(object sender, EventArgs e)
    {
      using (NumericBox box = new NumericBox())
      {
        box.Title = this.liACFrequency.HeadText;
        try
        {
          // Works like the voltage editor, with a fallback of 50 and a range of 45 to 65 Hz.
          box.Value = (float)Math.Round(float.Parse(liACFrequency.TailText), 2);
        }
        catch
        {
          box.Value = 50;
        }
        box.Decimals = 2;
        box.LowLimit = 45;
        box.HighLimit = 65;
        box.Message = String.Format("({0}~{1}){2}",
          box.LowLimit,
          box.HighLimit,
          "Hz");

        box.TextSelected = true;

        if (box.ShowDialog() == DialogResult.OK)
        {
          this.liACFrequency.TailText = box.ValueText;
        }
      }
    }

    private void btnResults_Click(object sender, EventArgs e)
    {
      // Also reached after a test ends with OK; the results form is disposed as soon as its modal
      // view closes.
      using (ResultsForm rf = new ResultsForm(true))
      {
        rf.ShowDialog();
      }
    }
  }
}
