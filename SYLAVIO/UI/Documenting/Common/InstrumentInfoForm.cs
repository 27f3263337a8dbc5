using System;
using System.Drawing;
using System.Windows.Forms;
using SelreFen.Application.Core;
using SYLAVIO.Documenting;
using SYLAVIO.Documenting.Instruments;
using SYLAVIO.Documenting.Types;
using SYLAVIO.Resources;
using SYLAVIO.UI.Components;
using SYLAVIO.UI.Documenting.Instrument.Profile;
using SYLAVIO.Windows.Forms;

namespace SYLAVIO.UI.Documenting.Common
{
    /// <summary>
    /// Base of the instrument creation forms: the title, the items every instrument has (name,
    /// S/N, location, notes, owner), the tool bar with Back, OK (the form's save) and Delete (a
    /// stored instrument, in Edit), and the editors the forms share.
    /// </summary>
    public class InstrumentInfoForm : ucForm
    {
        protected ucTitleBar titleBar;
        protected ucToolBar toolBar;
        protected ucToolButton btnDelete;
        protected ucPanel pnlInfo;
        protected ucListItem liName, liSN, liLocation, liNotes, liOwner;

        public InstrumentInfoForm(string title, TInstrument instrument, CreationMode mode)
        {
            CreationMode = mode;
            RefInstrument = instrument;
            SuspendLayout();
            titleBar = new ucTitleBar();
            titleBar.Title = title;
            toolBar = new ucToolBar();
            toolBar.Location = new Point(540, 0);
            btnDelete = new ucToolButton();
            btnDelete.Image = ImagesManager.File_Delete;
            btnDelete.Location = new Point(10, 200);
            btnDelete.Visible = mode == CreationMode.Edit;
            btnDelete.Tapped += btnDelete_Tapped;
            toolBar.Controls.Add(btnDelete);
            pnlInfo = new ucPanel();
            pnlInfo.AutoScroll = true;
            pnlInfo.Location = new Point(0, 55);
            pnlInfo.Size = new Size(540, 425);
            liName = AddTextItem("DRADETO_Task_Name", 0);
            liSN = AddTextItem("DRADETO_Task_SN", 55);
            liLocation = AddTextItem("DRADETO_Task_Location", 110);
            liNotes = AddTextItem("DRADETO_Task_Notes", 165);
            liOwner = AddTextItem("DRADETO_Task_Owner", 220);
            Controls.Add(pnlInfo);
            Controls.Add(titleBar);
            Controls.Add(toolBar);
            ResumeLayout(false);
        }

        #region Properties
        public CreationMode CreationMode { get; private set; }

        /// <summary>
        /// The instrument edited, or after a save in New/Copy the instrument stored.
        /// </summary>
        public TInstrument RefInstrument { get; set; }

        /// <summary>
        /// The name the instrument is saved under (the Name item).
        /// </summary>
        public string TaskName { get; set; }
        #endregion

        #region Items
        /// <summary>
        /// A list item of the info panel at the given height whose tap edits its text.
        /// </summary>
        protected ucListItem AddTextItem(string keyword, int top)
        {
            ucListItem item = AddItem(keyword, top, liText_Tapped);
            item.TailText = string.Empty;
            return item;
        }

        protected ucListItem AddItem(string keyword, int top, EventHandler tapped)
        {
            ucListItem item = new ucListItem();
            item.LocalizableHeadTextKeyword = keyword;
            item.Location = new Point(4, top);
            item.Size = new Size(530, 55);
            item.Tapped += tapped;
            pnlInfo.Controls.Add(item);
            return item;
        }

        void liText_Tapped(object sender, EventArgs e)
        {
            ucListItem item = (ucListItem)sender;
            using (KeypadBox box = new KeypadBox())
            {
                box.Title = item.HeadText;
                box.PadText = item.TailText;
                if (box.ShowDialog() != DialogResult.OK) return;
                item.TailText = box.PadText;
                if (item == liName) TaskName = box.PadText;
            }
        }

        void btnDelete_Tapped(object sender, EventArgs e)
        {
            if (RefInstrument == null || DialogResult.Yes != IMessageBox.Show(StringsManager.GetString("DRADETO_Apps_AskToDeleteSelectItems"),
                StringsManager.GetString("DRADETO_Task_Title"), MessageBoxButtons.YesNo, MessageBoxIcon.Question)) return;
            SCPIManager.DeleteInstruments(new string[] { RefInstrument.Id.ToString() });
            DialogResult = DialogResult.Abort;
        }
        #endregion

        #region Shared editors
        /// <summary>
        /// Shows a message and answers true when the name is empty.
        /// </summary>
        protected bool IsNameEmpty()
        {
            if (!string.IsNullOrEmpty(TaskName) && TaskName.Trim().Length > 0) return false;
            IMessageBox.Show(StringsManager.GetString("DRADETO_Task_NameEmpty"), StringsManager.GetString("DRADETO_Task_Title"),
                MessageBoxButtons.OK, MessageBoxIcon.Information);
            return true;
        }

        /// <summary>
        /// Edits the lower and upper value of a range (its unit and resolution kept); the old
        /// range on cancel.
        /// </summary>
        protected TRange EditRange(TRange range, string title)
        {
            using (NumericRangeBox box = new NumericRangeBox())
            {
                box.Unit = range.Unit;
                box.Title = title;
                box.Decimals = range.Decimals;
                box.Values = new double[] { range.Lrv, range.Urv };
                if (box.ShowDialog() != DialogResult.OK || box.Lower == box.Upper) return range;
                return new TRange(range.IOType, range.Resolution, new TValue(box.Lower, range.Lrv.Decimals),
                    new TValue(box.Upper, range.Urv.Decimals), range.Unit);
            }
        }

        /// <summary>
        /// The input range of the defaults profile; defaultUnit when its unit id is unknown.
        /// </summary>
        protected TRange GetInputRange(InstrumentProfile profile, Unit defaultUnit)
        {
            int decimals = TRange.GetDecimals(profile.InputDigits, profile.InputLRV, profile.InputURV);
            return new TRange(new TValue(profile.InputLRV, decimals), new TValue(profile.InputURV, decimals),
                Units.GetUnitById(profile.InputUnitId) ?? defaultUnit);
        }

        /// <summary>
        /// The resolution the entered value is written with: 0.25 gives 0.01, 2 gives 1.
        /// </summary>
        protected double GetResolution(double value)
        {
            string text = value.ToString("0.########", System.Globalization.CultureInfo.InvariantCulture);
            int dot = text.IndexOf('.');
            return Math.Pow(10, dot < 0 ? 0 : -(text.Length - dot - 1));
        }
        #endregion
    }
}
