using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using SelreFen.Application.Core;
using SYLAVIO.Documenting;
using SYLAVIO.Documenting.Instruments;
using SYLAVIO.Documenting.Results;
using SYLAVIO.Documenting.Runtime;
using SYLAVIO.Documenting.Serialization.DIInstruments;
using SYLAVIO.Documenting.Serialization.DIResults;
using SYLAVIO.Documenting.Tasks;
using SYLAVIO.Resources;
using SYLAVIO.UI.Components;
using SYLAVIO.UI.Documenting.Common;
using SYLAVIO.UI.Documenting.Instrument.Creation;
using SYLAVIO.UI.Documenting.Results;
using SYLAVIO.UI.Documenting.Test;
using SYLAVIO.Windows.Forms;

namespace SYLAVIO.UI.Documenting
{
    /// <summary>
    /// The lists of the documenting store in three tabs. Instruments: New picks a category and
    /// creates one, a tap opens it for editing (Delete is in its form), after Copy the next tap
    /// opens it as a copy. Tasks: New takes a name and the instruments picked, a tap runs the
    /// task's test (double-contact switch). Results: a tap shows the result.
    /// </summary>
    public class DocumentingForm : ucForm
    {
        private readonly ucTabControl tabControl = new ucTabControl();
        private readonly ucTabPage pgInstruments = new ucTabPage();
        private readonly ucTabPage pgTasks = new ucTabPage();
        private readonly ucTabPage pgResults = new ucTabPage();
        private readonly ucToolButton btnNew = new ucToolButton();
        private readonly ucToolButton btnCopy = new ucToolButton();
        private bool copyNext;

        public DocumentingForm()
        {
            SuspendLayout();
            pgInstruments.LocalizableTitleKeyword = "DRADETO_Task_Instruments";
            pgTasks.LocalizableTitleKeyword = "DRADETO_Task_Tasks";
            pgResults.LocalizableTitleKeyword = "DRADETO_Apps_Results";
            tabControl.Bounds = new Rectangle(0, 0, 540, 480);
            foreach (ucTabPage page in new[] { pgInstruments, pgTasks, pgResults })
            {
                page.Bounds = new Rectangle(0, 55, 540, 425);
                page.AutoScroll = true;
            }
            tabControl.Controls.Add(pgInstruments);
            tabControl.Controls.Add(pgTasks);
            tabControl.Controls.Add(pgResults);
            tabControl.SelectedIndexChanged += delegate { btnCopy.Visible = tabControl.SelectedIndex == 0; };
            ucToolBar toolBar = new ucToolBar();
            toolBar.Location = new Point(540, 0);
            toolBar.TitleButtons = TitleButtons.Top;
            btnNew.Image = ImagesManager.File_New;
            btnNew.Location = new Point(10, 120);
            btnNew.Tapped += btnNew_Tapped;
            btnCopy.Image = ImagesManager.File_Copy;
            btnCopy.Location = new Point(10, 220);
            btnCopy.Tapped += delegate { copyNext = !copyNext; btnCopy.IsUpBorder = copyNext; };
            toolBar.Controls.Add(btnNew);
            toolBar.Controls.Add(btnCopy);
            Controls.Add(tabControl);
            Controls.Add(toolBar);
            ResumeLayout(false);
            RefreshLists();
        }

        #region Lists
        /// <summary>
        /// Fills the three lists from the store.
        /// </summary>
        public void RefreshLists()
        {
            Fill(pgInstruments, SCPIManager.LoadInstrumentHeaders(0, SCPIManager.GetInstrumentCount())
                .Select(h => Item(h.Name, h.SN, h.Id, liInstrument_Tapped)));
            Fill(pgTasks, SCPIManager.LoadTaskHeaders(0, SCPIManager.GetTaskCount())
                .Select(t => Item(t.Name, t.UutNames, t.Id, liTask_Tapped)));
            Fill(pgResults, SCPIManager.LoadResultHeaders(0, SCPIManager.GetResultCount())
                .Select(r => Item(r.TaskName, DateTimeEx.ToDateTimeString(r.ExecuteDateTime, " "), r.Id, liResult_Tapped)));
        }

        private static ucListItem Item(string head, string tail, Guid id, EventHandler tapped)
        {
            ucListItem item = new ucListItem();
            item.HeadText = head;
            item.TailText = tail;
            item.BindingObject = id;
            item.ItemStyle = ListItemStyle.Navigation;
            item.Size = new Size(530, 55);
            item.Tapped += tapped;
            return item;
        }

        private static void Fill(ucPanel page, IEnumerable<ucListItem> items)
        {
            page.SuspendLayout();
            foreach (Control old in page.Controls.Cast<Control>().ToList())
                old.Dispose();
            int top = 0;
            foreach (ucListItem item in items)
            {
                item.Location = new Point(4, top);
                page.Controls.Add(item);
                top += 55;
            }
            page.ResumeLayout(false);
        }
        #endregion

        #region Handlers
        void btnNew_Tapped(object sender, EventArgs e)
        {
            if (tabControl.SelectedIndex == 0)
            {
                using (CategoryForm form = new CategoryForm())
                    form.ShowDialog();
            }
            else if (tabControl.SelectedIndex == 1)
                NewTask();
            RefreshLists();
        }

        /// <summary>
        /// A task of a name and the instruments picked one by one (Back ends the picking), with
        /// the default test conditions: 23 °C, 50 %RH, one repeat, 5 °C/min.
        /// </summary>
        private void NewTask()
        {
            string name;
            using (KeypadBox box = new KeypadBox())
            {
                box.Title = StringsManager.GetString("DRADETO_Task_Name");
                if (box.ShowDialog() != DialogResult.OK || box.PadText.Trim().Length == 0) return;
                name = box.PadText;
            }
            List<DIInstrumentHeader> headers = SCPIManager.LoadInstrumentHeaders(0, SCPIManager.GetInstrumentCount());
            List<TInstrument> picked = new List<TInstrument>();
            while (headers.Count > 0)
            {
                using (RadioListForm select = new RadioListForm(string.Format("{0} ({1})", StringsManager.GetString("DRADETO_Task_Instruments"), picked.Count),
                    headers.Select(h => h.Name).ToArray(), -1, false))
                {
                    if (select.ShowDialog() != DialogResult.OK || select.SelectedIndex < 0) break;
                    TInstrument instrument = InstrumentManager.Load(headers[select.SelectedIndex].Id);
                    if (instrument != null && !picked.Any(p => p.Id == instrument.Id)) picked.Add(instrument);
                }
            }
            if (picked.Count == 0) return;
            TTestInfo testInfo = new TTestInfo(23, TemperatureUnit.C, 50, new TProcessSetting(1),
                new TStandardSettings(0, 0.5f, 60, 0.5f, 5f, true, 0.05f, 60));
            SCPIManager.AddTask(new TTask(name, string.Empty, testInfo, picked));
        }

        void liInstrument_Tapped(object sender, EventArgs e)
        {
            TInstrument instrument = InstrumentManager.Load((Guid)((ucListItem)sender).BindingObject);
            InstrumentInfoForm form = instrument != null ? CategoryForm.CreateCreationForm(instrument, copyNext ? CreationMode.Copy : CreationMode.Edit) : null;
            copyNext = btnCopy.IsUpBorder = false;
            if (form == null) return;
            using (form)
                form.ShowDialog();
            RefreshLists();
        }

        void liTask_Tapped(object sender, EventArgs e)
        {
            TTask task = SCPIManager.LoadTask((Guid)((ucListItem)sender).BindingObject);
            if (task == null || task.Instruments.Count == 0 || !(task.Instruments[0] is DoubleContactSwitchInstrument)) return;
            using (DoubleContactSwitchTestForm form = new DoubleContactSwitchTestForm(task.Name, new TRunningInfo(task)))
                form.ShowDialog();
            RefreshLists();
        }

        void liResult_Tapped(object sender, EventArgs e)
        {
            TResult result = ResultManager.Load((Guid)((ucListItem)sender).BindingObject);
            if (result == null) return;
            using (ResultInfoForm form = new ResultInfoForm(result))
                form.ShowDialog();
        }
        #endregion
    }
}
