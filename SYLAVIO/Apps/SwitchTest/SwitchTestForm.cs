using System;
using System.Windows.Forms;
using SYLAVIO.Windows.Forms;
using SYLAVIO.UI.Components;
using SYLAVIO.Resources;
using SYLAVIO.Core;
using SYLAVIO.Module.Electric;
using SYLAVIO.Module.Electric.Enums;
using SYLAVIO.Module.Electric.Parameters;
using SYLAVIO.Apps.SwitchTest.Model;

namespace SYLAVIO.Apps.SwitchTest
{
    public partial class SwitchTestForm : ucForm
    {
        /// <summary>
        /// The channels and switch types the next test runs with; each channel row edits its half.
        /// </summary>
        private SwitchTestConfig config = new SwitchTestConfig();

        /// <summary>
        /// Setup screen of the switch test: one row per switch channel (off, or its switch type),
        /// the start button and the results button.
        /// </summary>
        public SwitchTestForm()
        {
            InitializeComponent();

            SuspendLayout();

            // The bottom button has DialogResult.None, so tapping it runs the test without closing
            // this form.
            toolBar.BottomButton.DialogResult = DialogResult.None;
            toolBar.BottomButton.Tapped += new EventHandler(OnGoTest_Click);
            toolBar.BottomButton.Image = ImagesManager.Start;

            titleBar.Title = StringsManager.GetString("DRADETO_Applications_SwitchTest");

            btnResults.Image = ImagesManager.ResultView;

            // The setup starts from the channels as the electric module has them: a channel is on
            // when its switch input is the loaded channel, and its type is the one last loaded.
            config.ChaSwitchEnable = Electricity.Entity.CHA == ElectricalChannel.CHA_Switch;
            config.ChaSwitchType = (ElectricalChannel.CHA_Switch as SwitchChannel).SwitchParams.SwitchType;
            config.ChbSwitchEnable = Electricity.Entity.CHB == ElectricalChannel.CHB_Switch;
            config.ChbSwitchType = (ElectricalChannel.CHB_Switch as SwitchChannel).SwitchParams.SwitchType;
            ShowChannel(liChA, config.ChaSwitchEnable, config.ChaSwitchType);
            ShowChannel(liChB, config.ChbSwitchEnable, config.ChbSwitchType);

            ResumeLayout(false);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        private void ShowChannel(ucListItem item, bool enable, SwitchCategory type)
        {
            item.TailText = enable ? SwitchParams.GetSwitchTypeName(type) : StringsManager.GetString("DRADETO_Off");
        }

        /// <summary>
        /// ChSwitchSetupForm only picks; the channel is loaded here: the switch input with the
        /// picked type when on, the channel's None item when off.
        /// </summary>
        private void SetupChannel(ucListItem item, ChannelGroup group)
        {
            bool isCHA = group == ChannelGroup.CHA;
            SwitchParams param = new SwitchParams(group, Wires.Three, isCHA ? config.ChaSwitchType : config.ChbSwitchType);

            using (ChSwitchSetupForm form = new ChSwitchSetupForm(param, isCHA ? config.ChaSwitchEnable : config.ChbSwitchEnable))
            {
                form.Title = item.HeadText;
                if (form.ShowDialog() == DialogResult.OK)
                {
                    bool loaded = form.IsEnable
                        ? Electricity.Entity.LoadChannels(isCHA ? ElectricalChannel.CHA_Switch : ElectricalChannel.CHB_Switch, new SwitchParams(group, Wires.Three, form.ChSwitchType))
                        : Electricity.Entity.LoadChannels(isCHA ? ElectricalChannel.CHA_None : ElectricalChannel.CHB_None, null);
                    // A module that does not answer keeps the channel as it was.
                    if (!loaded)
                    {
                        Sound.Error();
                        return;
                    }

                    if (isCHA)
                    {
                        config.ChaSwitchEnable = form.IsEnable;
                        config.ChaSwitchType = form.ChSwitchType;
                    }
                    else
                    {
                        config.ChbSwitchEnable = form.IsEnable;
                        config.ChbSwitchType = form.ChSwitchType;
                    }
                    ShowChannel(item, form.IsEnable, form.ChSwitchType);
                }
            }
        }

        private void liChA_Click(object sender, EventArgs e)
        {
            SetupChannel(liChA, ChannelGroup.CHA);
        }

        private void liChB_Click(object sender, EventArgs e)
        {
            SetupChannel(liChB, ChannelGroup.CHB);
        }

        void OnGoTest_Click(object sender, EventArgs e)
        {
            if (!config.ChaSwitchEnable && !config.ChbSwitchEnable)
            {
                IMessageBox.Show(StringsManager.GetString("DRADETO_Applications_SwitchTest_NoChannel"),
                    StringsManager.GetString("DRADETO_Applications_SwitchTest"),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
            }
            // Stored results are capped at 100, as in the other apps' stores.
            else if (SwitchTestDataManager.GetCount() >= 100)
            {
                IMessageBox.Show(StringsManager.GetString("DRADETO_Apps_Msg_OverLimit"),
                    StringsManager.GetString("DRADETO_Applications_SwitchTest"),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
            }
            else
            {
                using (TestRunningForm trf = new TestRunningForm(config))
                {
                    if (trf.ShowDialog() == DialogResult.OK)
                    {
                        // A saved test goes straight to the results list.
                        btnResults_Click(sender, e);
                    }
                }
            }
        }

        private void btnResults_Click(object sender, EventArgs e)
        {
            using (ResultsForm rf = new ResultsForm())
            {
                rf.ShowDialog();
            }
        }
    }
}
