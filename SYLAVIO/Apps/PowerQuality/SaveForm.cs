/*
 * Lets the user review and edit the name, operator and note of a record before it is saved, and
 * returns the edited text through DataName, Operator and DataNote. Each list item opens a
 * KeypadBox and copies the accepted text both to the item's displayed tail text and to the
 * matching property. The bottom toolbar button closes the form with OK. The top one closes it with
 * Cancel only after the user confirms abandoning in a message box.
 */
using SYLAVIO.Resources;
using SYLAVIO.UI.Components;
using SYLAVIO.Windows.Forms;
using System;
using System.Windows.Forms;

namespace SYLAVIO.Apps.PowerQuality
{
    public partial class SaveForm : SYLAVIO.Windows.Forms.ucForm
    {
        public string Title
        {
            get
            {
                return titleBar.Title;
            }
            set
            {
                titleBar.Title = value;
            }
        }


        string _dataName;
        string _dataNote;
        string _operator;

        public string DataName { get => _dataName; set => _dataName = value; }
        public string DataNote { get => _dataNote; set => _dataNote = value; }
        public string Operator { get => _operator; set => _operator = value; }

        public SaveForm(string name, string person,string note)
        {
            InitializeComponent();
            SuspendLayout();
            // DialogResult is cleared on both buttons so that tapping them sets no result by
            // itself, and the Tapped handlers decide instead.
            toolBar.TopButton.DialogResult = DialogResult.None;
            toolBar.TopButton.Tapped += TopButton_Click;
            toolBar.BottomButton.DialogResult = DialogResult.None;
            toolBar.BottomButton.Tapped += BottomButton_Click;

            // The initial values go to both the properties and the displayed items, so a caller
            // reading the properties after OK gets the original text for any field left untouched.
            this.DataName = name;
            this.DataNote = note;
            this.Operator = person;

            liName.TailText = name;
            liNote.TailText = note;
            liOperator.TailText = person;
            
            ResumeLayout(false);
        }
        private void TopButton_Click(object sender, EventArgs e)
        {
            // Declining the prompt leaves DialogResult unset, and the form stays open.
            if (DialogResult.OK == IMessageBox.Show(StringsManager.GetString("DRADETO_Applications_MsgAskAbandon"),
                StringsManager.GetString("DRADETO_Applications_PowerQuality"),
                MessageBoxButtons.OKCancel, MessageBoxIcon.Warning))
            {
                DialogResult = DialogResult.Cancel;
            }
        }
        private void BottomButton_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
        }

        private void liName_Click(object sender, EventArgs e)
        {
            KeypadBox keyPad = new KeypadBox();
            // Entries are capped at 10 characters. A cancelled keypad leaves both the property and
            // the item's text as they were.
            keyPad.MaxLength = 10;
            keyPad.Title = liName.HeadText;
            if (keyPad.ShowDialog() == DialogResult.OK)
            {
                DataName = liName.TailText = keyPad.PadText;
            }
            keyPad.Dispose();
        }
        private void liOperator_Click(object sender, EventArgs e)
        {
            KeypadBox keyPad = new KeypadBox();
            // This follows the same pattern as the name item, writing the accepted text to
            // Operator.
            keyPad.MaxLength = 10;
            keyPad.Title = liOperator.HeadText;
            if (keyPad.ShowDialog() == DialogResult.OK)
            {
                Operator = liOperator.TailText = keyPad.PadText;
            }
            keyPad.Dispose();
        }
        private void liNote_Click(object sender, EventArgs e)
        {
            KeypadBox keyPad = new KeypadBox();
            // This follows the same pattern again, writing the accepted text to DataNote.
            keyPad.MaxLength = 10;
            keyPad.Title = liNote.HeadText;
            if (keyPad.ShowDialog() == DialogResult.OK)
            {
                DataNote = liNote.TailText = keyPad.PadText;
            }
            keyPad.Dispose();
        }
    }
}
