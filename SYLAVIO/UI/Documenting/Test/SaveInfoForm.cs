/*
 * Collects the operator and notes after a run and, on OK, saves the run. Tapping an item opens a
 * keypad. The bottom button builds a TResult from the run's contact results, stores it through
 * ResultManager, marks the task executed and sends the task to SCPIManager. Result stays null
 * until then.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using SelreFen.Application.Core;
using SYLAVIO.Core.Settings;
using SYLAVIO.Documenting;
using SYLAVIO.Documenting.Results;
using SYLAVIO.Documenting.Runtime;
using SYLAVIO.Module.Controller;
using SYLAVIO.Resources;
using SYLAVIO.UI.Components;
using SYLAVIO.Windows.Forms;

namespace SYLAVIO.UI.Documenting.Test
{
    /// <summary>
    /// Saves a finished run: the operator and notes are entered, OK stores the result of the run
    /// (one execution) and marks the task executed.
    /// </summary>
    public class SaveInfoForm : ucForm
    {
        private readonly TRunningInfo runningInfo;
        private readonly ucListItem liOperator = new ucListItem();
        private readonly ucListItem liNotes = new ucListItem();

        /// <summary>
        /// passed holds one flag per check. The label says passed only when all flags are true,
        /// which an empty array also gives.
        /// </summary>
        public SaveInfoForm(TRunningInfo runningInfo, bool[] passed)
        {
            this.runningInfo = runningInfo;
            ucTitleBar titleBar = new ucTitleBar();
            titleBar.LocalizableTitleKeyword = "DRADETO_Applications_SaveData";
            ucToolBar toolBar = new ucToolBar();
            toolBar.Location = new Point(540, 0);
            // None keeps the form open; the handler sets DialogResult itself once the result is
            // saved.
            toolBar.BottomButton.DialogResult = DialogResult.None;
            toolBar.BottomButton.Tapped += BottomButton_Click;
            liOperator.LocalizableHeadTextKeyword = "DRADETO_RecordCommonOperator";
            liNotes.LocalizableHeadTextKeyword = "DRADETO_Task_Notes";
            liOperator.Bounds = new Rectangle(4, 60, 530, 55);
            liNotes.Bounds = new Rectangle(4, 115, 530, 55);
            liOperator.Tapped += liText_Tapped;
            liNotes.Tapped += liText_Tapped;
            // Both texts start empty, so an item that was never edited is saved as an empty
            // string.
            liOperator.TailText = liNotes.TailText = string.Empty;
            ucLabel lblPassed = new ucLabel();
            lblPassed.Bounds = new Rectangle(4, 190, 530, 55);
            lblPassed.Text = StringsManager.GetString(passed.All(p => p) ? "DRADETO_Task_Passed" : "DRADETO_Task_NotPassed");
            Controls.AddRange(new Control[] { liOperator, liNotes, lblPassed, titleBar, toolBar });
        }

        /// <summary>
        /// The result stored by OK.
        /// </summary>
        public TResult Result { get; private set; }

        void liText_Tapped(object sender, EventArgs e)
        {
            // Both items share this handler, so the tapped item comes from sender. The keypad
            // opens with the item's current text, and a cancel leaves it unchanged.
            ucListItem item = (ucListItem)sender;
            using (KeypadBox box = new KeypadBox())
            {
                box.Title = item.HeadText;
                box.PadText = item.TailText;
                if (box.ShowDialog() == DialogResult.OK)
                    item.TailText = box.PadText;
            }
        }

        void BottomButton_Click(object sender, EventArgs e)
        {
            // The calibrator's block is the standard of the run.
            List<TStandard> standards = new List<TStandard> { new TStandard(DRADETOHost.SerialNumber,
                string.Format("({0} ~ {1}) {2}", Controller.Entity.LRV, Controller.Entity.URV, Controller.Entity.TemperatureUnit.Name)) };
            // The process list is empty; only the contact result lists are converted and stored.
            TResultData data = new TResultData(new List<TProcessResultPointList>(),
                runningInfo.ContactRunningResultPointListArray.Select(list => list.ConvertToContactResultPointList()).ToList());
            // The task must hold at least one instrument; the first one is recorded as the
            // result's instrument, and a new Guid identifies the result.
            Result = new TResult(runningInfo.Task, runningInfo.Task.Instruments[0], data, TResultType.Actual, Guid.NewGuid(),
                liOperator.TailText, liNotes.TailText, standards);
            ResultManager.Add(Result);
            runningInfo.Task.IsExecuted = true;
            // Both task changes are made before the update, so the task sent to SCPIManager
            // carries them.
            runningInfo.Task.UpdateTime = DateTimeEx.Now;
            SCPIManager.UpdateTask(runningInfo.Task);
            DialogResult = DialogResult.OK;
        }
    }
}
