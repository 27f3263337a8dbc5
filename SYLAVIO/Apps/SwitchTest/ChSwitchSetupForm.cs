/*
 * Lets the user turn one switch channel on or off and, while it is on, pick its switch category.
 * The constructor fills the rows from a SwitchParams and the given enable flag, and user edits are
 * then kept in isEnable and ChSwitchType. The two rows are linked, since choosing OFF hides the
 * category row. The bottom toolbar button only sets DialogResult to OK, after which IsEnable and
 * ChSwitchType hold the values to read.
 */
#region using..

using System;
using System.Collections.Generic;
using System.Windows.Forms;
using SYLAVIO.Resources;
using SYLAVIO.UI.Components;
using SYLAVIO.Windows.Forms;
using SYLAVIO.Core;

using SYLAVIO.Module.Electric;
using SYLAVIO.Module.Electric.Enums;

using SYLAVIO.Module.Electric.Parameters;

#endregion
namespace SYLAVIO.Apps.SwitchTest {
    public partial class ChSwitchSetupForm : ucForm {
        /// <summary>
        /// True while the ON option (index 0) is selected; it follows every change of the option
        /// row.
        /// </summary>
        public bool IsEnable {
            get {
                return this.isEnable;
            }
        }

        /// <summary>
        /// Starts as the SwitchParams type and changes only when a category is confirmed in the
        /// picker.
        /// </summary>
        public SYLAVIO.Module.Electric.Enums.SwitchCategory ChSwitchType {
            get; private set;
        }

        public string Title {
            get {
                return this.titleBar.Title;
            }
            set {
                this.titleBar.Title = value;
            }
        }

        private bool isEnable;

        SwitchChannel sChannel = null;
        ElectricalChannel noneChannel = null;

        List<SwitchCategory> types = new List<SwitchCategory>();

        public ChSwitchSetupForm(SwitchParams param, bool enable) {
            this.InitializeComponent();

            this.sChannel = ((param.Group == ChannelGroup.CHA) ? ElectricalChannel.CHA_Switch :
                                                                      ElectricalChannel.CHB_Switch) as SwitchChannel;

            this.noneChannel = param.Group == ChannelGroup.CHA ? ElectricalChannel.CHA_None : ElectricalChannel.CHB_None;

            this.SuspendLayout();

            // The button's own result is cleared so the form's result is set only by OnOkClick.
            this.toolBar.BottomButton.DialogResult = DialogResult.None;
            this.toolBar.BottomButton.Tapped += new EventHandler(this.OnOkClick);

            this.SetSwitchParams(param, enable);

            // The picker shows these four categories in this order, and its selected index maps
            // back through this list.
            types.Add(SwitchCategory.AC_SW);
            types.Add(SwitchCategory.DC_SW);
            types.Add(SwitchCategory.ON_OFF);
            types.Add(SwitchCategory.SOS);

            this.ResumeLayout(false);
        }

        private void OnOkClick(object sender, EventArgs e) {

            this.DialogResult = DialogResult.OK;
        }

        private void SetSwitchParams(SwitchParams sParams, bool enable)  {
            this.isEnable = enable;

            this.liSwitchType.Visible = this.isEnable;
            // Index 0 is ON and 1 is OFF, matching the order of the designer's options.
            this.liChannelOpen.SelectedIndex = this.isEnable ? 0 : 1;
            // The shown type is the one returned unless the user picks another.
            this.ChSwitchType = sParams.SwitchType;
            this.liSwitchType.TailText = SwitchParams.GetSwitchTypeName(sParams.SwitchType);
        }

        // Events
        private void liSwitchType_Click(object sender, EventArgs e) {
            List<string> typeNames = new List<string>();

            foreach (var type in types) {
                typeNames.Add(SwitchParams.GetSwitchTypeName(type));
            }

            // If ChSwitchType is not one of the four listed categories, IndexOf passes -1 as the
            // first selection. Cancelling the picker leaves both the type and the row text
            // unchanged.
            using (RadioListForm form = new RadioListForm(liSwitchType.HeadText, typeNames.ToArray(), types.IndexOf(this.ChSwitchType), false)) {
                if (form.ShowDialog() == DialogResult.OK) {
                    this.ChSwitchType = types[form.SelectedIndex];
                    liSwitchType.TailText = typeNames[form.SelectedIndex];
                }
            }
        }

        private void liChannelOpen_OnOptionsSelectedChanged(object sender, EventArgs e) {
            this.isEnable = liChannelOpen.SelectedIndex == 0;
            liSwitchType.Visible = this.isEnable;
        }
    }
}
