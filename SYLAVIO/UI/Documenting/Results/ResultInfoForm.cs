/*
 * Shows one test result as stacked ucTable controls on a 540-pixel-wide panel or tab page beside a
 * toolbar, and also builds CSV text and files with matching layouts through static methods. When
 * ResultManager.LoadOtherResult finds a companion result, that result is shown too. The
 * constructor chooses the layout and calls InitialResultPnl or InitialRTDDialPartResultPnl for
 * each panel. These call the Create…TableControls builders in order, start each new table one
 * pixel above the previous table's bottom, attach the tables with ShowControls and restore the
 * panel's scroll state through the shared tableScrollInfo field. The toolbar opens a task detail
 * dialog, probes the printer before a print preview of the result on the selected tab, and exports
 * CSV files through the static Export, which recomputes every error figure from the stored point
 * lists through the instrument's IError objects.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using SYLAVIO.Core.Module;
using SYLAVIO.Core.Serialization;
using SYLAVIO.Documenting;
using SYLAVIO.Documenting.Errors;
using SYLAVIO.Documenting.Instruments;
using SYLAVIO.Documenting.Results;
using SYLAVIO.Documenting.Serialization.DIResults;
using SYLAVIO.Documenting.Types;
using SYLAVIO.Resources;
using SYLAVIO.UI.Base;
using SYLAVIO.UI.Components;
using SYLAVIO.UI.Documenting.Print;
using SYLAVIO.UI.Documenting.Tasks.TaskDetail;
using SYLAVIO.Windows.Forms;
using SelreFen.Application.Core;
using SelreFen.Conversion;
using SelreFen.OS;
using SelreFen.OS.Native;

#endregion

namespace SYLAVIO.UI.Documenting.Results
{
    /// <summary>
    /// Borderless 640 by 480 form built on ucForm. The content uses the left 540 pixels and the
    /// toolbar the rest. Each table builder returns a list holding one table, already sized to its
    /// content and parented to the target, so callers read the last entry's Bottom to place the
    /// next table.
    /// </summary>
    public class ResultInfoForm : ucForm 
    {
        /// <summary>
        /// Designer-created toolbar placed at x 540. The constructor sets up its bottom button to
        /// open the task detail dialog.
        /// </summary>
        private ucToolBar toolBar;
        /// <summary>
        /// Opens the print preview after a printer probe. tabControl_SelectedIndexChanged sets its
        /// visibility from the selected tab index.
        /// </summary>
        private ucToolButton btnPrint;
        /// <summary>
        /// Runs the static Export for _result once the export folder is found.
        /// </summary>
        private ucToolButton btnExport;
        /// <summary>
        /// Scroll state read from a panel right after its scroll bar is initialized, and written
        /// back after its tables are shown. Both panels share it, and each panel initialization
        /// overwrites it before using it, so after construction it holds the state of the panel
        /// built last.
        /// </summary>
        private SCROLLINFO tableScrollInfo;
        /// <summary>
        /// Designer container, disposed in Dispose. InitializeComponent never assigns it, so it
        /// stays null here, which the null check in Dispose allows for.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// Disposes the designer container only when disposing is true, that is on an explicit
        /// Dispose rather than from a finalizer, and then passes the call on to ucForm.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: a 640 by 480 borderless client with the toolbar at x 540 holding two 80
        /// by 80 buttons, export at y 235 above print at y 315. AutoScaleMode.Dpi with a 96 DPI
        /// base scales these pixel sizes on screens of other densities. The button images and the
        /// bottom button are set in the constructor, not here.
        /// </summary>
        private void InitializeComponent()
        {
            this.toolBar = new ucToolBar();
            this.btnPrint = new ucToolButton();
            this.btnExport = new ucToolButton();
            this.toolBar.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolBar
            // 
            this.toolBar.AutoScroll = true;
            this.toolBar.Controls.Add(this.btnPrint);
            this.toolBar.Controls.Add(this.btnExport);
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = TitleButtons.Bottom;
            // 
            // btnPrint
            // 
            this.btnPrint.IsUpBorder = true;
            this.btnPrint.Location = new System.Drawing.Point(10, 315);
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.Size = new System.Drawing.Size(80, 80);
            this.btnPrint.TabIndex = 2;
            this.btnPrint.TransParent = false;
            this.btnPrint.Tapped += new System.EventHandler(this.btnPrint_Tapped);
            // 
            // btnExport
            // 
            this.btnExport.IsUpBorder = true;
            this.btnExport.Location = new System.Drawing.Point(10, 235);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(80, 80);
            this.btnExport.TabIndex = 3;
            this.btnExport.TransParent = false;
            this.btnExport.Tapped += new System.EventHandler(this.btnExport_Tapped);
            // 
            // ResultInfoForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.toolBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "ResultInfoForm";
            this.Text = "ResultInfoForm";
            this.toolBar.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #region Properties

        /// <summary>
        /// Result passed to the constructor. It is printed by default and exported by
        /// btnExport_Tapped.
        /// </summary>
        private TResult _result = null;
        /// <summary>
        /// Companion result loaded in the constructor, or null. When it is not null, the layout
        /// switches to two tabs, TaskDetailForm receives both results and printing can pick it from
        /// the second tab.
        /// </summary>
        private TResult _otherResult = null;
        /// <summary>
        /// Panel that shows _result: the first tab page or, in the single-panel layout, a plain
        /// panel.
        /// </summary>
        private ucPanel pnlResult = null;
        /// <summary>
        /// Second tab page. It holds _otherResult or, for an RTD dial gauge without a companion,
        /// the dial part of _result. It stays null in the single-panel layout.
        /// </summary>
        private ucPanel pnlOtherResult = null;
        /// <summary>
        /// Null in the single-panel layout, which btnPrint_Tapped checks before it reads
        /// SelectedIndex.
        /// </summary>
        private ucTabControl tabControl = null;
        /// <summary>
        /// Height in pixels passed to AddRow for title, info and header rows. Point rows use the
        /// AddRow overload that takes no height, and the contact summary rows pass 45. It is
        /// protected and not readonly, and every builder reads it each time it adds such a row.
        /// </summary>
        protected int rowHeight = 40;
        #endregion

        /// <summary>
        /// Loads the companion result, sets the toolbar images and handlers, then builds one of
        /// three layouts: a single scrolling panel, two tabs for the result and its companion, or,
        /// for an RTD dial gauge without a companion, two tabs with the main and dial parts of the
        /// same result. result must not be null, because its Id is read first.
        /// </summary>
        public ResultInfoForm(TResult result)
        {
            InitializeComponent();

            _result = result;
            // The lookup type keeps Actual as Actual and maps any other ResultType to Standard, so
            // a Standard result also searches with Standard. Export repeats the same expression,
            // so the form and the export find the same companion.
            _otherResult = ResultManager.LoadOtherResult(_result.Id, _result.ResultType == TResultType.Actual ? TResultType.Actual : TResultType.Standard, _result.ExecutionId);

            // Layout stays suspended until ResumeLayout(false) at the end, so adding the tab
            // control or panel and its tables doesn't lay the form out again after each addition.
            this.SuspendLayout();

            // Set to None so the tap isn't tied to a dialog result. BottomButton_Tapped handles it
            // and opens the task detail dialog.
            toolBar.BottomButton.DialogResult = DialogResult.None;
            toolBar.BottomButton.Image = ImagesManager.Start;
            toolBar.BottomButton.Tapped += BottomButton_Tapped;
            btnPrint.Image = ImagesManager.File_Print;
            btnExport.Image = ImagesManager.Export;

            // Without a companion, an RTD dial gauge still gets two tabs and every other
            // instrument gets a single panel.
            if(_otherResult == null)
            {
                // An RTD dial gauge keeps a second reading set in each point's
                // SecondlyResultPoint, and InitialRTDDialPartResultPnl shows it on the second tab.
                if (_result.DUTInstrument is RTDDialGaugeInstrument)
                {

                    // Pages start 55 pixels below the tab control's top and are 425 tall, so they
                    // end at its 480-pixel height. AutoScroll lets long tables scroll inside each
                    // page.
                    ucTabPage page1 = new ucTabPage();
                    page1.TitleText = _result.DUTInstrument.Name;
                    page1.Location = new System.Drawing.Point(0, 55);
                    page1.Size = new System.Drawing.Size(540, 425);
                    page1.AutoScroll = true;
                    ucTabPage page2 = new ucTabPage();
                    // Both tabs describe the same instrument, so the second title adds a suffix to
                    // tell them apart.
                    page2.TitleText = _result.DUTInstrument.Name + " Dial";
                    page2.Location = new System.Drawing.Point(0, 55);
                    page2.Size = new System.Drawing.Size(540, 425);
                    page2.AutoScroll = true;

                    tabControl = new ucTabControl();
                    tabControl.Controls.Add(page1);
                    tabControl.Controls.Add(page2);
                    tabControl.HeadAlignment = HorizontalAlignment.Center;
                    tabControl.Location = new System.Drawing.Point(0, 0);
                    // The first tab is selected before the handler is attached, so this assignment
                    // never reaches tabControl_SelectedIndexChanged.
                    tabControl.SelectedIndex = 0;
                    tabControl.Size = new System.Drawing.Size(540, 480);
                    // Parenting to the form places the tab control at the form's top left, to the
                    // left of the toolbar at x 540.
                    tabControl.Parent = this;
                    tabControl.SelectedIndexChanged += new System.EventHandler(tabControl_SelectedIndexChanged);
                    // The tab pages themselves act as the panels that the Initial… methods clear
                    // and fill.
                    pnlResult = tabControl.TabPages[0];
                    pnlOtherResult = tabControl.TabPages[1];
                    InitialResultPnl(_result, pnlResult);
                    // The second page gets the dial-part tables of the same result instead of a
                    // second result.
                    InitialRTDDialPartResultPnl(_result, pnlOtherResult);
                }
                else
                {
                    // Single-panel layout: fills the whole 540 by 480 content area. AutoScroll and
                    // the form parent are set only after the tables are built.
                    pnlResult = new ucPanel();
                    pnlResult.Location = new System.Drawing.Point(0, 0);
                    pnlResult.Size = new System.Drawing.Size(540, 480);
                    InitialResultPnl(_result, pnlResult);
                    pnlResult.AutoScroll = true;
                    pnlResult.Parent = this;
                }
            }
            else
            {


                // Companion layout: page 1 shows _result and page 2 shows _otherResult. Each page
                // is titled with its own instrument name and filled by the same InitialResultPnl.
                ucTabPage page1 = new ucTabPage();
                page1.TitleText = _result.DUTInstrument.Name;
                page1.Location = new System.Drawing.Point(0, 55);
                page1.Size = new System.Drawing.Size(540, 425);
                page1.AutoScroll = true;
                ucTabPage page2 = new ucTabPage();
                page2.TitleText = _otherResult.DUTInstrument.Name;
                page2.Location = new System.Drawing.Point(0, 55);
                page2.Size = new System.Drawing.Size(540, 425);
                page2.AutoScroll = true;

                tabControl = new ucTabControl();
                tabControl.Controls.Add(page1);
                tabControl.Controls.Add(page2);
                tabControl.HeadAlignment = HorizontalAlignment.Center;
                tabControl.Location = new System.Drawing.Point(0, 0);
                tabControl.SelectedIndex = 0;
                tabControl.Size = new System.Drawing.Size(540, 480);
                tabControl.Parent = this;
                tabControl.SelectedIndexChanged += new System.EventHandler(tabControl_SelectedIndexChanged);
                pnlResult = tabControl.TabPages[0];
                pnlOtherResult = tabControl.TabPages[1];
                InitialResultPnl(_result, pnlResult);
                InitialResultPnl(_otherResult, pnlOtherResult);
            }

            // Resumes without forcing an immediate layout pass.
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Shows the print button on the first tab and hides it on any other tab. Nothing changes
        /// when sender isn't a TabControl.
        /// </summary>
        void tabControl_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            TabControl control = sender as TabControl;
            if(control != null)
            {
                btnPrint.Visible = control.SelectedIndex == 0;
            }
        }

        /// <summary>
        /// Fills pnl with the dial-part tables of an RTD dial gauge result, stacked top to bottom:
        /// a general table whose indication figures come from the secondary readings, detail tables
        /// for process lists 0 and 1, then the contact detail table. Each table's top is the
        /// previous table's Bottom minus 1, so adjoining borders overlap by one pixel; with a
        /// 400-pixel general table at y 0, the first detail table starts at 399.
        /// </summary>
        protected virtual void InitialRTDDialPartResultPnl(TResult result, ucPanel pnl)
        {
            List<Control> controls = null;

            pnl.SuspendLayout();
            // Clearing first means a later call replaces the tables instead of stacking more under
            // them.
            pnl.Controls.Clear();

            // controls is still null here, so the tables are built on every call.
            if (controls == null)
            {
                // 创建通用表格
                controls = CreateRTDDialPartGeneralTableControls(0, 0, pnl, result);
                // An empty list gives 0 as the start position for the next table.
                int top = controls.Count > 0 ? controls[controls.Count - 1].Bottom : 0;

                // 创建第一部分的结果数据表格
                if (result.ResultData.ProcessResultPointLists.Count > 0 && result.ResultData.ProcessResultPointLists[0] != null)
                {
                    // ierror only chooses the column layout and header units. The per-point errors
                    // inside use the instrument's DialErrorInfo.
                    var dataTables = CreateResultRTDDialPartDataTableControls(result, 0, top - 1, pnl, result.DUTInstrument.ErrorInfo, result.ResultData.ProcessResultPointLists[0], result.DUTInstrument.InputInfo.UnitText, result.DUTInstrument.OutputInfo.UnitText);
                    if (dataTables.Count > 0) controls.AddRange(dataTables);
                    top = controls.Count > 0 ? controls[controls.Count - 1].Bottom : 0;

                    // 创建第二部分的结果数据表格
                    if (result.ResultData.ProcessResultPointLists.Count > 1 && result.ResultData.ProcessResultPointLists[1] != null)
                    {
                        // A second list is read as analog output, so the instrument must be a
                        // DigitGaugeInstrument. Otherwise either as cast yields null and the
                        // member access throws NullReferenceException.
                        var analogDataTables = CreateResultRTDDialPartDataTableControls(result, 0, top - 1, pnl, (result.DUTInstrument as DigitGaugeInstrument).AnalogErrorInfo, result.ResultData.ProcessResultPointLists[1], result.DUTInstrument.InputInfo.UnitText, (result.DUTInstrument as DigitGaugeInstrument).AnalogOutputInfo.UnitText);
                        if (dataTables.Count > 0) controls.AddRange(analogDataTables);
                        top = controls.Count > 0 ? controls[controls.Count - 1].Bottom : 0;
                    }
                }

                // 创建触点结果表格
                if (result.ResultData.ContactResultPointLists.Count > 0)
                {
                    // The contact table goes last, below all process tables, at the bottom reached
                    // so far.
                    var contacts = CreateContactResultDataTableControls(0, top - 1, pnl, result);
                    if (contacts.Count > 0) controls.AddRange(contacts);
                }

                // The scroll bar is set up after every table exists, and its state is captured
                // before ShowControls reattaches the tables.
                pnl.InitializeScrollBar();
                tableScrollInfo = pnl.GetScrollInfo();
            }

            ShowControls(controls, true, pnl);

            // Restores the captured scroll state after the tables are shown, then resumes layout
            // without forcing a pass.
            pnl.SetScrollInfo(tableScrollInfo);
            pnl.ResumeLayout(false);
        }

        /// <summary>
        /// Fills pnl with the tables for one result. Switch instruments get the switch general
        /// table and the switch contact detail table; every other instrument gets the general
        /// table, up to two process detail tables and the contact detail table. Each branch clears
        /// the panel, stacks the tables with a one-pixel overlap, then initializes the scroll bar,
        /// attaches the tables and restores the scroll state, in that order.
        /// </summary>
        protected virtual void InitialResultPnl(TResult result, ucPanel pnl)
        {
            List<Control> controls = null;
            // Tested first, so a switch result never reaches the process-list tables of the else
            // branch.
            if (result.DUTInstrument is SwitchInstrument)
            {
                pnl.SuspendLayout();
                pnl.Controls.Clear();
                if (controls == null)
                {
                    controls = CreateSwitchGeneralTableControls(0, 0, pnl, result);
                    // Start position for the contact table: the general table's Bottom, or 0 for
                    // an empty list.
                    int top = controls.Count > 0 ? controls[controls.Count - 1].Bottom : 0;
                    if (result.ResultData.ContactResultPointLists.Count > 0)
                    {
                        // Built only when at least one contact list exists; otherwise the panel
                        // holds the general table alone.
                        var contacts = CreateSwitchContactResultDataTableControls(0, top - 1, pnl, result);
                        if (contacts.Count > 0) controls.AddRange(contacts);
                    }
                    pnl.InitializeScrollBar();
                    tableScrollInfo = pnl.GetScrollInfo();
                }
                ShowControls(controls, true, pnl);
                pnl.SetScrollInfo(tableScrollInfo);
                pnl.ResumeLayout(false);
            }
            else
            {
                pnl.SuspendLayout();
                pnl.Controls.Clear();

                if (controls == null)
                {
                    // 创建通用表格
                    controls = CreateGeneralTableControls(0, 0, pnl, result);
                    // The first detail table starts one pixel above this Bottom.
                    int top = controls.Count > 0 ? controls[controls.Count - 1].Bottom : 0;

                    // 创建第一部分的结果数据表格
                    if (result.ResultData.ProcessResultPointLists.Count > 0 && result.ResultData.ProcessResultPointLists[0] != null)
                    {
                        // The first process list uses the instrument's main ErrorInfo with its
                        // input and output units. A null entry at index 0 skips both process
                        // tables.
                        var dataTables = CreateResultDataTableControls(result, 0, top - 1, pnl, result.DUTInstrument.ErrorInfo, result.ResultData.ProcessResultPointLists[0], result.DUTInstrument.InputInfo.UnitText, result.DUTInstrument.OutputInfo.UnitText);
                        if (dataTables.Count > 0) controls.AddRange(dataTables);
                        top = controls.Count > 0 ? controls[controls.Count - 1].Bottom : 0;

                        // 创建第二部分的结果数据表格
                        if (result.ResultData.ProcessResultPointLists.Count > 1 && result.ResultData.ProcessResultPointLists[1] != null)
                        {
                            // The second list uses the analog error info and analog output unit.
                            // The instrument must then be a DigitGaugeInstrument, or the as cast
                            // yields null and the access throws.
                            var analogDataTables = CreateResultDataTableControls(result, 0, top - 1, pnl, (result.DUTInstrument as DigitGaugeInstrument).AnalogErrorInfo, result.ResultData.ProcessResultPointLists[1], result.DUTInstrument.InputInfo.UnitText, (result.DUTInstrument as DigitGaugeInstrument).AnalogOutputInfo.UnitText);
                            if (dataTables.Count > 0) controls.AddRange(analogDataTables);
                            top = controls.Count > 0 ? controls[controls.Count - 1].Bottom : 0;
                        }
                    }

                    // 创建触点结果表格
                    if (result.ResultData.ContactResultPointLists.Count > 0)
                    {
                        // The contact table goes below whichever process tables were added.
                        var contacts = CreateContactResultDataTableControls(0, top - 1, pnl, result);
                        if (contacts.Count > 0) controls.AddRange(contacts);
                    }

                    pnl.InitializeScrollBar();
                    tableScrollInfo = pnl.GetScrollInfo();
                }

                ShowControls(controls, true, pnl);

                pnl.SetScrollInfo(tableScrollInfo);
                pnl.ResumeLayout(false);
            }
        }

        /// <summary>
        /// Builds the summary table for switch results: basic info rows, one setpoint block per
        /// contact list with setpoint error, deadband and repeatability, then the standards.
        /// Columns of 135, 135, 135 and 133 pixels give 538, two short of the 540 panel. Column
        /// heads are hidden with height 0, so title rows are ordinary rows merged across the full
        /// width.
        /// </summary>
        public List<Control> CreateSwitchGeneralTableControls(int left, int top, Control parent, TResult result)
        {
            List<Control> controls = new List<Control>();
            ucTable table = new ucTable();

            table.ColumnHeadHeight = 0;
            table.PaddingTop = 0;
            table.Location = new Point(left, top);
            table.AddColumn(string.Empty, 135);
            table.AddColumn(string.Empty, 135);
            table.AddColumn(string.Empty, 135);
            table.AddColumn(string.Empty, 133);

            TableRow row = table.AddRow(rowHeight, StringsManager.GetString("DRADETO_Task_BasicInfo"));
            // MergeCells takes the start cell, a row span and a column span. One row across all
            // four columns makes a title bar.
            table.MergeCells(row[0], 1, 4);

            // Info rows alternate labels and values: columns 0 and 2 hold labels, columns 1 and 3
            // hold values.
            table.AddRow(rowHeight, StringsManager.GetString("DRADETO_Task_SN"), result.DUTInstrument.SN, StringsManager.GetString("DRADETO_Task_Range"), result.DUTInstrument.InputInfo.ToString());
            // A double-contact switch shows its second range beside the owner. Other instruments
            // get the owner value merged across the three remaining columns.
            if (result.DUTInstrument is DoubleContactSwitchInstrument)
            {
                DoubleContactSwitchInstrument instrument = result.DUTInstrument as DoubleContactSwitchInstrument;
                row = table.AddRow(rowHeight, StringsManager.GetString("DRADETO_Task_Owner"), result.DUTInstrument.Owner, StringsManager.GetString("DRADETO_Task_Range"), instrument.SecondInputInfo.ToString());
            }
            else
            {
                row = table.AddRow(rowHeight, StringsManager.GetString("DRADETO_Task_Owner"), result.DUTInstrument.Owner);
                table.MergeCells(row[1], 1, 3);
            }
            // The temperature is followed directly by the unit name, and the humidity by %RH. A
            // temperature of 23 with unit name C and a humidity of 45 give 23C and 45%RH.
            table.AddRow(rowHeight, StringsManager.GetString("DRADETO_Task_Temperature"), string.Format("{0}{1}", result.Task.TestInfo.Temperature, result.Task.TestInfo.TemperatureUnit.Name), StringsManager.GetString("DRADETO_Task_Humidity"), string.Format("{0}%RH", result.Task.TestInfo.Humidity));
            table.AddRow(rowHeight, StringsManager.GetString("DRADETO_RecordCommonOperator"), result.Operator, StringsManager.GetString("DRADETO_Task_ExecDateTime"), DateTimeEx.ToDateTimeString(result.ExecuteDateTime, " "));

            // The result type is shown through its enum description, which is used as a
            // string-resource key.
            row = table.AddRow(rowHeight, StringsManager.GetString("DRADETO_Task_ResultType"), StringsManager.GetString(EnumDescription.GetEnumDescription(result.ResultType)));
            table.MergeCells(row[1], 1, 3);

            // A non-switch instrument gives null here and skips the contact blocks.
            SwitchInstrument switchInstrument = result.DUTInstrument as SwitchInstrument;

            if (result.ResultData.ContactResultPointLists.Count > 0 && switchInstrument != null)
            {
                // Adds a block of three rows for each contact list: a title, then tolerance and
                // setpoint error, then deadband and repeatability.
                foreach (TContactResultPointList contactList in result.ResultData.ContactResultPointLists)
                {
                    IError error = result.DUTInstrument.ErrorInfo;
                    SwitchType switchType = switchInstrument.SwitchType;

                    // For a double-contact switch, the list equal to the second entry uses the
                    // second error info and second switch type; every other list uses the main
                    // ones. The lookup reads index 1, so a double-contact result needs at least
                    // two contact lists.
                    if (result.DUTInstrument is DoubleContactSwitchInstrument && contactList.Equals(result.ResultData.ContactResultPointLists[1]))
                    {
                        error = (result.DUTInstrument as DoubleContactSwitchInstrument).SecondErrorInfo;
                        switchType = (result.DUTInstrument as DoubleContactSwitchInstrument).SecondSwitchType;
                    }

                    TValue setpoint = TContactResultPointList.GetSetpointValue(contactList.List);
                    // Switch errors here depend on the switch type, unlike the
                    // CalculateContactErrors call that the non-switch tables use.
                    SwitchErrorResults errorResults = error.CalculateSwitchErrors(contactList.List, switchType);

                    // Block title: the setpoint formatted with its own Decimals and followed by
                    // the input unit in parentheses, then the label. A setpoint shown as 1.50 with
                    // unit text bar gives (1.50bar) followed by the label.
                    row = table.AddRow(rowHeight, string.Format("({0}{1}){2}", TextConverter.Format(setpoint, setpoint.Decimals), result.DUTInstrument.InputInfo.UnitText, StringsManager.GetString("DRADETO_Task_Result_SetpointTestResults")));
                    table.MergeCells(row[0], 1, 4);

                    TableRow r1 = table.AddRow(rowHeight, StringsManager.GetString("DRADETO_Task_Tolerance"), errorResults.SetpointError.ToleranceText, StringsManager.GetString("DRADETO_Task_SwitchTest_SetpointError"), errorResults.SetpointError.ResultErrorText);
                    TableRow r2 = table.AddRow(rowHeight, StringsManager.GetString("DRADETO_Task_SwitchTest_DeadBand"), errorResults.Deadband.ResultErrorText, StringsManager.GetString("DRADETO_Task_Result_Repeatbility"), errorResults.RepeatabilityError.ResultErrorText);
                    // Red marks a value over tolerance: the setpoint error in column 3 of the
                    // first row, and the deadband in column 1 and repeatability in column 3 of the
                    // second row. Color.Empty leaves the default color.
                    table.SetTableCellColor(r1.Number, 3, errorResults.SetpointError.IsOver ? Color.Red : Color.Empty);
                    table.SetTableCellColor(r2.Number, 1, errorResults.Deadband.IsOver ? Color.Red : Color.Empty);
                    table.SetTableCellColor(r2.Number, 3, errorResults.RepeatabilityError.IsOver ? Color.Red : Color.Empty);
                }
            }

            // 显示标准器
            if (result.Standards.Count > 0)
            {
                // Standards section: a title row, a header row, then one row per standard with its
                // serial number and its range merged across three columns.
                row = table.AddRow(rowHeight, StringsManager.GetString("DRADETO_Task_Result_Standards"));
                table.MergeCells(row[0], 1, 4);
                row = table.AddRow(rowHeight, StringsManager.GetString("DRADETO_Task_StandardSN"), StringsManager.GetString("DRADETO_Task_StandardInfo"));
                table.MergeCells(row[1], 1, 3);
                for (int i = 0; i < result.Standards.Count; i++)
                {
                    row = table.AddRow(rowHeight, result.Standards[i].Sn, result.Standards[i].Range);
                    table.MergeCells(row[1], 1, 3);
                }
            }

            // The table is sized to its total column width and row height, and scrolling is left
            // to the panel. Clicks are forwarded to the parent.
            table.Size = new Size(table.TotalWidth, table.TotalHeight);
            table.Parent = parent;
            table.IsForwardingClickToParent = true;
            controls.Add(table);

            return controls;
        }

        /// <summary>
        /// Detail table of a switch result's contact readings. It has a title row, a setpoint row,
        /// an open/close header row, then one numbered row per repeat of each list.
        /// </summary>
        public List<Control> CreateSwitchContactResultDataTableControls(int left, int top, Control parent, TResult result)
        {
            List<Control> controls = new List<Control>();

            int listCount = result.ResultData.ContactResultPointLists.Count;

            ucTable table = new ucTable();
            table.Location = new Point(left, top);
            table.ColumnHeadHeight = 0;
            table.PaddingTop = 0;

            TableRow row;

            // One contact list gives three columns of 220, 160 and 158 pixels. More lists give
            // five columns of 140, 100, 100, 100 and 98. Both layouts total 538 pixels.
            if (listCount == 1)
            {
                table.AddColumn(string.Empty, 220);
                table.AddColumn(string.Empty, 160);
                table.AddColumn(string.Empty, 158);

                row = table.AddRow(rowHeight, StringsManager.GetString("DRADETO_Task_Result_DetailData"));
                table.MergeCells(row[0], 1, 3);
            }
            else
            {
                table.AddColumn(string.Empty, 140);
                table.AddColumn(string.Empty, 100);
                table.AddColumn(string.Empty, 100);
                table.AddColumn(string.Empty, 100);
                table.AddColumn(string.Empty, 98);

                row = table.AddRow(rowHeight, StringsManager.GetString("DRADETO_Task_Result_DetailData"));
                table.MergeCells(row[0], 1, 5);
            }

            // The setpoint and readings in this table carry the output unit, while the summary
            // block titles use the input unit.
            string outputUnit = result.DUTInstrument.OutputInfo.UnitText;

            // The first list's setpoint goes to column 1 and the second's to column 3. Each is
            // merged with the column after it, so it spans that list's open/close pair.
            row = table.AddRow(rowHeight,
                string.Format("{0}\n{1}", StringsManager.GetString("DRADETO_Task_Setpoint"), outputUnit),
                listCount >= 1 ? TContactResultPointList.GetSetpointValue(result.ResultData.ContactResultPointLists[0].List).ToString() : string.Empty,
                string.Empty,
                listCount >= 2 ? TContactResultPointList.GetSetpointValue(result.ResultData.ContactResultPointLists[1].List).ToString() : string.Empty);
            table.MergeCells(row[1], 1, 2);
            table.MergeCells(row[3], 1, 2);
            // The header names two open/close pairs under the repeats label.
            table.AddRow(rowHeight, StringsManager.GetString("DRADETO_Task_Repeats"),
                string.Format("{0}\n{1}", StringsManager.GetString("DRADETO_Task_SwitchTest_Open"), outputUnit),
                string.Format("{0}\n{1}", StringsManager.GetString("DRADETO_Task_SwitchTest_Close"), outputUnit),
                string.Format("{0}\n{1}", StringsManager.GetString("DRADETO_Task_SwitchTest_Open"), outputUnit),
                string.Format("{0}\n{1}", StringsManager.GetString("DRADETO_Task_SwitchTest_Close"), outputUnit));

            // Rows are added list by list, and the shown number restarts at 1 for every list. Each
            // dictionary in a list is one repeat.
            foreach (TContactResultPointList resultPointlist in result.ResultData.ContactResultPointLists)
            {
                int i = 0;
                foreach (Dictionary<int, TContactResultPoint> points in resultPointlist.List)
                {
                    row = table.AddRow((i + 1).ToString());

                    foreach (TContactResultPoint point in points.Values)
                    {
                        // The column comes from the point's process index and state. Index 0 open
                        // goes to column 1, index 0 close to 2, index 1 open to 3 and index 1
                        // close to 4. Values land in the row just added for this repeat.
                        int col = 1 + point.ProcessIndex * 2;
                        if (point.SWState == SwitchStatus.Close)
                            col++;
                        table.SetCellText(row.Number, col, point.ActionValue.ToString());
                    }
                    i++;
                }
            }

            table.Size = new Size(table.TotalWidth, table.TotalHeight);
            table.Parent = parent;
            table.IsForwardingClickToParent = true;
            controls.Add(table);

            return controls;
        }

        /// <summary>
        /// General table for the dial part of an RTD dial gauge result: basic info rows without a
        /// double-contact variant, indication results recomputed from each point's secondary
        /// reading, an optional second indication block from process list 1, then the standards.
        /// When process lists exist, the instrument must be an RTDDialGaugeInstrument, because
        /// DialErrorInfo is read from the as cast without a null check.
        /// </summary>
        public List<Control> CreateRTDDialPartGeneralTableControls(int left, int top, Control parent, TResult result)
        {
            List<Control> controls = new List<Control>();

            ucTable table = new ucTable();
            table.PaddingTop = 0;
            table.ColumnHeadHeight = 0;
            table.Location = new Point(left, top);
            table.AddColumn(string.Empty, 135);
            table.AddColumn(string.Empty, 135);
            table.AddColumn(string.Empty, 135);
            table.AddColumn(string.Empty, 133);

            TableRow row;

            row = table.AddRow(rowHeight, StringsManager.GetString("DRADETO_Task_BasicInfo"));
            table.MergeCells(row[0], 1, 4);

            table.AddRow(rowHeight, StringsManager.GetString("DRADETO_Task_SN"), result.DUTInstrument.SN,
                StringsManager.GetString("DRADETO_Task_Range"), result.DUTInstrument.InputInfo.ToString());

            row = table.AddRow(rowHeight, StringsManager.GetString("DRADETO_Task_Owner"), result.DUTInstrument.Owner);
            table.MergeCells(row[1], 1, 3);

            table.AddRow(rowHeight, StringsManager.GetString("DRADETO_Task_Temperature"), string.Format("{0}{1}", result.Task.TestInfo.Temperature, result.Task.TestInfo.TemperatureUnit.Name),
                StringsManager.GetString("DRADETO_Task_Humidity"), string.Format("{0}%RH", result.Task.TestInfo.Humidity));
            table.AddRow(rowHeight, StringsManager.GetString("DRADETO_RecordCommonOperator"), result.Operator,
                StringsManager.GetString("DRADETO_Task_ExecDateTime"), DateTimeEx.ToDateTimeString(result.ExecuteDateTime, " "));


            row = table.AddRow(rowHeight, StringsManager.GetString("DRADETO_Task_ResultType"), StringsManager.GetString(EnumDescription.GetEnumDescription(result.ResultType)));
            table.MergeCells(row[1], 1, 3);

            // Indication blocks appear only when process lists exist. An empty first list adds no
            // block of its own.
            if (result.ResultData.ProcessResultPointLists.Count > 0)
            {
                TProcessResultPointList processPointList = result.ResultData.ProcessResultPointLists[0];
                RTDDialGaugeInstrument rtdInstrument = result.DUTInstrument as RTDDialGaugeInstrument;
                IError error = rtdInstrument.DialErrorInfo;
                if (processPointList.Count > 0)
                {
                    // The new list is built from the process list, then each slot [i][j] is
                    // replaced with the SecondlyResultPoint of the matching point. CalculateErrors
                    // then works on the secondary readings with the dial error info.
                    TProcessResultPointList dialPointList = new TProcessResultPointList(processPointList);
                    for (int i = 0; i < processPointList.Lists.Count; i++)
                    {
                        for (int j = 0; j < processPointList.Lists[i].Count; j++ )
                        {
                            dialPointList.Lists[i][j] = processPointList[i][j].SecondlyResultPoint;
                        }
                    }
                    // One call yields the maximum error, maximum hysteresis and repeatability for
                    // the whole list.
                    MultiErrorResults results = error.CalculateErrors(dialPointList);

                    row = table.AddRow(rowHeight, StringsManager.GetString("DRADETO_Task_Result_IndicationTestResults"));
                    table.MergeCells(row[0], 1, 4);
                    TableRow r1 = null;
                    // The tolerance row takes one of three forms. A null error gives dashes for
                    // both tolerance and maximum error. A TReadingError shows only the tolerance,
                    // merged over three columns. Any other error shows the tolerance and the
                    // maximum error, the latter red when over.
                    if (results.MaxError.Error != null)
                    {
                        if (results.MaxError.Error is TReadingError)
                        {
                            r1 = table.AddRow(rowHeight, StringsManager.GetString("DRADETO_Task_Tolerance"), results.MaxError.Error.ToString());
                            table.MergeCells(r1[1], 1, 3);
                        }
                        else
                        {
                            r1 = table.AddRow(rowHeight, StringsManager.GetString("DRADETO_Task_Tolerance"), results.MaxError.Error.ToString(), StringsManager.GetString("DRADETO_Task_MaxError"), results.MaxError.ResultErrorText);
                            table.SetTableCellColor(r1.Number, 3, results.MaxError.IsOver ? Color.Red : Color.Empty);
                        }
                    }
                    else
                    {
                        r1 = table.AddRow(rowHeight, StringsManager.GetString("DRADETO_Task_Tolerance"), "-----", StringsManager.GetString("DRADETO_Task_MaxError"), "-----");

                    }
                    // Hysteresis in column 1 and repeatability in column 3 turn red when over.
                    TableRow r2 = table.AddRow(rowHeight, StringsManager.GetString("DRADETO_Task_Result_MaxHysteresis"), results.MaxHysteresis.ResultErrorText, StringsManager.GetString("DRADETO_Task_Result_Repeatbility"), results.RepeatabilityError.ResultErrorText);
                    table.SetTableCellColor(r2.Number, 1, results.MaxHysteresis.IsOver ? Color.Red : Color.Empty);
                    table.SetTableCellColor(r2.Number, 3, results.RepeatabilityError.IsOver ? Color.Red : Color.Empty);
                }
                // The second list is evaluated as recorded, with the analog error info rather than
                // with secondary readings.
                if (result.ResultData.ProcessResultPointLists.Count > 1 && result.ResultData.ProcessResultPointLists[1] != null)
                {
                    processPointList = result.ResultData.ProcessResultPointLists[1];
                    error = (result.DUTInstrument as DigitGaugeInstrument).AnalogErrorInfo;
                    if (processPointList.Count > 0)
                    {
                        MultiErrorResults results = error.CalculateErrors(processPointList);

                        row = table.AddRow(rowHeight, StringsManager.GetString("DRADETO_Task_Result_IndicationTestResults"));
                        table.MergeCells(row[0], 1, 4);
                        TableRow r1 = null;
                        if (results.MaxError.Error != null)
                        {
                            if (results.MaxError.Error is TReadingError)
                            {
                                r1 = table.AddRow(rowHeight, StringsManager.GetString("DRADETO_Task_Tolerance"), results.MaxError.Error.ToString());
                                table.MergeCells(r1[1], 1, 3);
                            }
                            else
                            {
                                r1 = table.AddRow(rowHeight, StringsManager.GetString("DRADETO_Task_Tolerance"), results.MaxError.Error.ToString(), StringsManager.GetString("DRADETO_Task_MaxError"), results.MaxError.ResultErrorText);
                                table.SetTableCellColor(r1.Number, 3, results.MaxError.IsOver ? Color.Red : Color.Empty);
                            }
                        }
                        else
                        {
                            r1 = table.AddRow(rowHeight, StringsManager.GetString("DRADETO_Task_Tolerance"), "-----", StringsManager.GetString("DRADETO_Task_MaxError"), "-----");
                        }

                        TableRow r2 = table.AddRow(rowHeight, StringsManager.GetString("DRADETO_Task_Result_MaxHysteresis"), results.MaxHysteresis.ResultErrorText, StringsManager.GetString("DRADETO_Task_Result_Repeatbility"), results.RepeatabilityError.ResultErrorText);
                        table.SetTableCellColor(r2.Number, 1, results.MaxHysteresis.IsOver ? Color.Red : Color.Empty);
                        table.SetTableCellColor(r2.Number, 3, results.RepeatabilityError.IsOver ? Color.Red : Color.Empty);
                    }
                }
            }

            // 显示标准器
            if (result.Standards.Count > 0)
            {
                row = table.AddRow(rowHeight, StringsManager.GetString("DRADETO_Task_Result_Standards"));
                table.MergeCells(row[0], 1, 4);
                row = table.AddRow(rowHeight, StringsManager.GetString("DRADETO_Task_StandardSN"), StringsManager.GetString("DRADETO_Task_StandardInfo"));
                table.MergeCells(row[1], 1, 3);

                for (int i = 0; i < result.Standards.Count; i++)
                {
                    row = table.AddRow(rowHeight, result.Standards[i].Sn, result.Standards[i].Range);
                    table.MergeCells(row[1], 1, 3);
                }
            }

            table.Size = new Size(table.TotalWidth, table.TotalHeight);
            table.Parent = parent;
            table.IsForwardingClickToParent = true;
            controls.Add(table);

            return controls;
        }

        /// <summary>
        /// 创建一次流程的结果数据显示表格。
        /// </summary>
        public List<Control> CreateResultRTDDialPartDataTableControls(TResult result, int left, int top, Control parent, IError ierror, TProcessResultPointList processResultPointList, string inputUnit, string outputUnit)
        {
            // Dial-part detail table for one process list. A TReadingError as maximum error gives
            // five columns (four of 110 plus 98), adding a tolerance column; otherwise there are
            // four (135, 135, 135, 133). Up to three repeats follow, each with a title and the
            // secondary reading of every point. The header units come from ierror, which must be a
            // TErrorInfo.
            List<Control> controls = new List<Control>();

            ucTable table = new ucTable();
            table.PaddingTop = 0;
            table.ColumnHeadHeight = 0;
            table.Location = new Point(left, top);

            bool existResultError = false;
            // Errors over the whole list are computed once, only to choose the layout.
            MultiErrorResults errorResults = ierror.CalculateErrors(processResultPointList);
            if (errorResults.MaxError.Error != null && errorResults.MaxError.Error is TReadingError)
            {
                existResultError = true;
            }

            TableRow row = null;

            if (existResultError)
            {
                table.AddColumn(string.Empty, 110);
                table.AddColumn(string.Empty, 110);
                table.AddColumn(string.Empty, 110);
                table.AddColumn(string.Empty, 110);
                table.AddColumn(string.Empty, 98);

                row = table.AddRow(rowHeight, StringsManager.GetString("DRADETO_Task_Result_DetailData") + string.Format(" {0}", (ierror as TErrorInfo).ResultErrorUnitText));
                table.MergeCells(row[0], 1, 5);

                table.AddRow(rowHeight, string.Format("{0}\n{1}", StringsManager.GetString("DRADETO_Task_Setpoint"), inputUnit),
                    string.Format("{0}\n{1}", StringsManager.GetString("DRADETO_Calibration_Corrected"), inputUnit),
                    string.Format("{0}\n{1}", StringsManager.GetString("DRADETO_Task_Output_Indication"), outputUnit),
                    string.Format("{0}\n{1}", StringsManager.GetString("DRADETO_Task_Error"), (ierror as TErrorInfo).ResultErrorUnitText),
                    string.Format("{0}\n{1}", StringsManager.GetString("DRADETO_Task_Tolerance"), (ierror as TErrorInfo).ResultErrorUnitText));
            }
            else
            {
                table.AddColumn(string.Empty, 135);
                table.AddColumn(string.Empty, 135);
                table.AddColumn(string.Empty, 135);
                table.AddColumn(string.Empty, 133);

                row = table.AddRow(rowHeight, StringsManager.GetString("DRADETO_Task_Result_DetailData") + string.Format(" {0}", (ierror as TErrorInfo).ResultErrorUnitText));
                table.MergeCells(row[0], 1, 4);
                string unit = (ierror as TErrorInfo).ResultErrorUnitText;

                table.AddRow(rowHeight, string.Format("{0}\n{1}", StringsManager.GetString("DRADETO_Task_Setpoint"), inputUnit),
                    string.Format("{0}\n{1}", StringsManager.GetString("DRADETO_Calibration_Corrected"), inputUnit),
                    string.Format("{0}\n{1}", StringsManager.GetString("DRADETO_Task_Output_Indication"), outputUnit),
                    string.Format("{0}\n{1}", StringsManager.GetString("DRADETO_Task_Error"), unit));
            }

            // The per-point errors below use the dial error info rather than ierror.
            RTDDialGaugeInstrument rtdInstrument = result.DUTInstrument as RTDDialGaugeInstrument;
            IError error = rtdInstrument.DialErrorInfo;

            if (result.DUTInstrument is RTDDialGaugeInstrument)
            {
                // At most three repeats are listed, so a list with five repeats shows repeats 1 to
                // 3.
                for (int index = 0; index < processResultPointList.Count && index < 3; index++)
                {
                    List<TProcessResultPoint> points = processResultPointList[index];
                    row = table.AddRow(rowHeight, string.Format("{0} {1}", StringsManager.GetString("DRADETO_Task_Repeats"), index + 1));
                    // The repeat title spans every column, four or five.
                    table.MergeCells(row[0], 1, table.ColumnHead.Count);
                    foreach (TProcessResultPoint point in points)
                    {
                        var p = point.SecondlyResultPoint;
                        if (p == null)
                        {
                            // A point without a secondary reading ends the current repeat. The
                            // next repeat still starts.
                            break;
                        }
                        // With several readings, the first row holds the set value and first
                        // reading, and each further reading gets its own row with a blank set
                        // value. The set-value and error cells are merged downward over
                        // ReadingCount rows: with ReadingCount 3 the point takes three rows and
                        // column 0 spans all three. A reading list shorter than ReadingCount
                        // leaves blank cells.
                        if (p.ReadingCount > 1 && p.InputProcessValues != null && p.OutputProcessValues != null)
                        {

                            row = table.AddRow(p.SetValue.ToString(), p.InputProcessValues[0].ToString(), p.OutputProcessValues[0].ToString());

                            for (int i = 1; i < p.ReadingCount; i++)
                            {
                                table.AddRow(string.Empty, i < p.InputProcessValues.Count ? p.InputProcessValues[i].ToString() : string.Empty,
                                    i < p.OutputProcessValues.Count ? p.OutputProcessValues[i].ToString() : string.Empty);
                            }

                            table.MergeCells(row[0], p.ReadingCount, 1);
                            table.MergeCells(row[3], p.ReadingCount, 1);
                            if (table.ColumnHead.Count >= 5) table.MergeCells(row[4], p.ReadingCount, 1);
                        }
                        else
                        {
                            row = table.AddRow(p.SetValue.ToString(), p.InputValue.ToString(), p.OutputValue.ToString());
                        }

                        // The error comes from the point's InputValue and OutputValue. It is
                        // written to row, the point's first row, so it fills the merged cell.
                        ErrorResult pointError = error.CalculateError(p.SetValue, p.InputValue, p.OutputValue);
                        // Five columns with a TReadingError put the result error in column 3 and
                        // the tolerance, in default color, in column 4. Four columns put the
                        // result error alone in column 3. Values over tolerance use the theme's
                        // alarm color.
                        if (table.ColumnHead.Count >= 5 && !existResultError)
                        {
                            table.SetCellText(row.Number, 3, pointError.AbsErrorValue.ToString(), pointError.IsOver ? ThemesManager.Theme.AlarmTextClr : TableCell.DefaultForeColor);
                            table.SetCellText(row.Number, 4, pointError.ResultErrorValueText, pointError.IsOver ? ThemesManager.Theme.AlarmTextClr : TableCell.DefaultForeColor);
                        }
                        else if (table.ColumnHead.Count >= 5 && existResultError)
                        {
                            table.SetCellText(row.Number, 3, pointError.ResultErrorValueText, pointError.IsOver ? ThemesManager.Theme.AlarmTextClr : TableCell.DefaultForeColor);
                            table.SetCellText(row.Number, 4, pointError.Tolerance.ToString(), TableCell.DefaultForeColor);
                        }
                        else
                        {
                            table.SetCellText(row.Number, 3, pointError.ResultErrorValueText, pointError.IsOver ? ThemesManager.Theme.AlarmTextClr : TableCell.DefaultForeColor);
                        }
                    }
                }
            }

            table.Size = new Size(table.TotalWidth, table.TotalHeight);
            table.Parent = parent;
            table.IsForwardingClickToParent = true;
            controls.Add(table);

            return controls;
        }

        /// <summary>
        /// 创建结果通用表格。
        /// </summary>
        public List<Control> CreateGeneralTableControls(int left, int top, Control parent, TResult result)
        {
            // General result table for non-switch results: basic info, one indication block per
            // non-empty process list, one setpoint block per contact list, then the standards, in
            // four columns totalling 538 pixels.
            List<Control> controls = new List<Control>();
            ucTable table = new ucTable();
            table.PaddingTop = 0;
            table.ColumnHeadHeight = 0;
            table.Location = new Point(left, top);
            table.AddColumn(string.Empty, 135);
            table.AddColumn(string.Empty, 135);
            table.AddColumn(string.Empty, 135);
            table.AddColumn(string.Empty, 133);

            TableRow row = table.AddRow(rowHeight, StringsManager.GetString("DRADETO_Task_BasicInfo"));
            table.MergeCells(row[0], 1, 4);
            table.AddRow(rowHeight, StringsManager.GetString("DRADETO_Task_SN"), result.DUTInstrument.SN, StringsManager.GetString("DRADETO_Task_Range"), result.DUTInstrument.InputInfo.ToString());

            // Double-contact instruments show their second range beside the owner; others merge
            // the owner value across three columns.
            if (result.DUTInstrument is DoubleContactSwitchInstrument)
            {
                DoubleContactSwitchInstrument instrument = result.DUTInstrument as DoubleContactSwitchInstrument;
                row = table.AddRow(rowHeight, StringsManager.GetString("DRADETO_Task_Owner"), result.DUTInstrument.Owner, StringsManager.GetString("DRADETO_Task_Range"), instrument.SecondInputInfo.ToString());
            }
            else
            {
                row = table.AddRow(rowHeight, StringsManager.GetString("DRADETO_Task_Owner"), result.DUTInstrument.Owner);
                table.MergeCells(row[1], 1, 3);
            }
            table.AddRow(rowHeight, StringsManager.GetString("DRADETO_Task_Temperature"), string.Format("{0}{1}", result.Task.TestInfo.Temperature, result.Task.TestInfo.TemperatureUnit.Name),
                StringsManager.GetString("DRADETO_Task_Humidity"), string.Format("{0}%RH", result.Task.TestInfo.Humidity));
            table.AddRow(rowHeight, StringsManager.GetString("DRADETO_RecordCommonOperator"), result.Operator,
                StringsManager.GetString("DRADETO_Task_ExecDateTime"), DateTimeEx.ToDateTimeString(result.ExecuteDateTime, " "));


            row = table.AddRow(rowHeight, StringsManager.GetString("DRADETO_Task_ResultType"), StringsManager.GetString(EnumDescription.GetEnumDescription(result.ResultType)));
            table.MergeCells(row[1], 1, 3);

            // Each indication block is a title, a tolerance row and a hysteresis and repeatability
            // row. Empty process lists add no block.
            if (result.ResultData.ProcessResultPointLists.Count > 0)
            {
                TProcessResultPointList processPointList = result.ResultData.ProcessResultPointLists[0];
                IError error = result.DUTInstrument.ErrorInfo;
                if (processPointList.Count > 0)
                {
                    MultiErrorResults results = error.CalculateErrors(processPointList);

                    row = table.AddRow(rowHeight, StringsManager.GetString("DRADETO_Task_Result_IndicationTestResults"));
                    table.MergeCells(row[0], 1, 4);
                    TableRow r1 = null;
                    // Same three tolerance row forms as in the dial general table: dashes for a
                    // null error, the tolerance alone for a TReadingError, tolerance plus a
                    // coloured maximum error otherwise.
                    if (results.MaxError.Error != null)
                    {
                        if (results.MaxError.Error is TReadingError)
                        {
                            r1 = table.AddRow(rowHeight, StringsManager.GetString("DRADETO_Task_Tolerance"), results.MaxError.Error.ToString());
                            table.MergeCells(r1[1], 1, 3);
                        }
                        else
                        {
                            r1 = table.AddRow(rowHeight, StringsManager.GetString("DRADETO_Task_Tolerance"), results.MaxError.Error.ToString(), StringsManager.GetString("DRADETO_Task_MaxError"), results.MaxError.ResultErrorText);
                            table.SetTableCellColor(r1.Number, 3, results.MaxError.IsOver ? Color.Red : Color.Empty);
                        }
                    }
                    else
                    {
                        r1 = table.AddRow(rowHeight, StringsManager.GetString("DRADETO_Task_Tolerance"), "-----", StringsManager.GetString("DRADETO_Task_MaxError"), "-----");

                    }
                    TableRow r2 = table.AddRow(rowHeight, StringsManager.GetString("DRADETO_Task_Result_MaxHysteresis"), results.MaxHysteresis.ResultErrorText, StringsManager.GetString("DRADETO_Task_Result_Repeatbility"), results.RepeatabilityError.ResultErrorText);
                    table.SetTableCellColor(r2.Number, 1, results.MaxHysteresis.IsOver ? Color.Red : Color.Empty);
                    table.SetTableCellColor(r2.Number, 3, results.RepeatabilityError.IsOver ? Color.Red : Color.Empty);
                }
                // A second list that isn't null is evaluated with the analog error info, so the
                // instrument must be a DigitGaugeInstrument.
                if (result.ResultData.ProcessResultPointLists.Count > 1 && result.ResultData.ProcessResultPointLists[1] != null)
                {
                    processPointList = result.ResultData.ProcessResultPointLists[1];
                    error = (result.DUTInstrument as DigitGaugeInstrument).AnalogErrorInfo;
                    if (processPointList.Count > 0)
                    {
                        MultiErrorResults results = error.CalculateErrors(processPointList);

                        row = table.AddRow(rowHeight, StringsManager.GetString("DRADETO_Task_Result_IndicationTestResults"));
                        table.MergeCells(row[0], 1, 4);
                        TableRow r1 = null;
                        if (results.MaxError.Error != null)
                        {
                            if (results.MaxError.Error is TReadingError)
                            {
                                r1 = table.AddRow(rowHeight, StringsManager.GetString("DRADETO_Task_Tolerance"), results.MaxError.Error.ToString());
                                table.MergeCells(r1[1], 1, 3);
                            }
                            else
                            {
                                r1 = table.AddRow(rowHeight, StringsManager.GetString("DRADETO_Task_Tolerance"), results.MaxError.Error.ToString(), StringsManager.GetString("DRADETO_Task_MaxError"), results.MaxError.ResultErrorText);
                                table.SetTableCellColor(r1.Number, 3, results.MaxError.IsOver ? Color.Red : Color.Empty);
                            }
                        }
                        else
                        {
                            r1 = table.AddRow(rowHeight, StringsManager.GetString("DRADETO_Task_Tolerance"), "-----", StringsManager.GetString("DRADETO_Task_MaxError"), "-----");
                        }

                        TableRow r2 = table.AddRow(rowHeight, StringsManager.GetString("DRADETO_Task_Result_MaxHysteresis"), results.MaxHysteresis.ResultErrorText, StringsManager.GetString("DRADETO_Task_Result_Repeatbility"), results.RepeatabilityError.ResultErrorText);
                        table.SetTableCellColor(r2.Number, 1, results.MaxHysteresis.IsOver ? Color.Red : Color.Empty);
                        table.SetTableCellColor(r2.Number, 3, results.RepeatabilityError.IsOver ? Color.Red : Color.Empty);
                    }
                }
            }

            // One three-row block per contact list follows the indication blocks.
            if (result.ResultData.ContactResultPointLists.Count > 0)
            {
                foreach (TContactResultPointList contactList in result.ResultData.ContactResultPointLists)
                {
                    IError error = result.DUTInstrument.ErrorInfo;

                    // The list equal to index 1 of a double-contact switch uses SecondErrorInfo.
                    // Reading index 1 needs at least two lists in that case.
                    if (result.DUTInstrument is DoubleContactSwitchInstrument && contactList.Equals(result.ResultData.ContactResultPointLists[1]))
                    {
                        error = (result.DUTInstrument as DoubleContactSwitchInstrument).SecondErrorInfo;
                    }

                    TValue setpoint = TContactResultPointList.GetSetpointValue(contactList.List);
                    // Contact errors are computed here without a switch type.
                    SwitchErrorResults errorResults = error.CalculateContactErrors(contactList.List);

                    row = table.AddRow(rowHeight, string.Format("({0}{1}){2}", TextConverter.Format(setpoint, setpoint.Decimals), result.DUTInstrument.InputInfo.UnitText, StringsManager.GetString("DRADETO_Task_Result_SetpointTestResults")));
                    table.MergeCells(row[0], 1, 4);

                    TableRow r1 = table.AddRow(rowHeight, StringsManager.GetString("DRADETO_Task_Tolerance"), errorResults.SetpointError.ToleranceText, StringsManager.GetString("DRADETO_Task_SwitchTest_SetpointError"), errorResults.SetpointError.ResultErrorText);
                    TableRow r2 = table.AddRow(rowHeight, StringsManager.GetString("DRADETO_Task_SwitchTest_DeadBand"), errorResults.Deadband.ResultErrorText, StringsManager.GetString("DRADETO_Task_Result_Repeatbility"), errorResults.RepeatabilityError.ResultErrorText);
                    table.SetTableCellColor(r1.Number, 3, errorResults.SetpointError.IsOver ? Color.Red : Color.Empty);
                    table.SetTableCellColor(r2.Number, 1, errorResults.Deadband.IsOver ? Color.Red : Color.Empty);
                    table.SetTableCellColor(r2.Number, 3, errorResults.RepeatabilityError.IsOver ? Color.Red : Color.Empty);
                }
            }

            // 显示标准器
            if (result.Standards.Count > 0)
            {
                row = table.AddRow(rowHeight, StringsManager.GetString("DRADETO_Task_Result_Standards"));
                table.MergeCells(row[0], 1, 4);
                row = table.AddRow(rowHeight, StringsManager.GetString("DRADETO_Task_StandardSN"), StringsManager.GetString("DRADETO_Task_StandardInfo"));
                table.MergeCells(row[1], 1, 3);
                for (int i = 0; i < result.Standards.Count; i++)
                {
                    row = table.AddRow(rowHeight, result.Standards[i].Sn, result.Standards[i].Range);
                    table.MergeCells(row[1], 1, 3);
                }
            }

            table.Size = new Size(table.TotalWidth, table.TotalHeight);
            table.Parent = parent;
            table.IsForwardingClickToParent = true;
            controls.Add(table);

            return controls;
        }

        /// <summary>
        /// 创建一次流程的结果数据显示表格。
        /// </summary>
        public List<Control> CreateResultDataTableControls(TResult result, int left, int top, Control parent, IError ierror, TProcessResultPointList processResultPointList, string inputUnit, string outputUnit)
        {
            // Detail table for one process list, with errors from ierror. Transmitters always get
            // five columns showing absolute error and result error. Other instruments get five
            // columns with a tolerance column when the maximum error is a TReadingError, and four
            // columns otherwise. Up to three repeats follow. ierror must be a TErrorInfo for the
            // header units.
            List<Control> controls = new List<Control>();

            ucTable table = new ucTable();
            table.PaddingTop = 0;
            table.ColumnHeadHeight = 0;
            table.Location = new Point(left, top);

            bool existResultError = false;
            MultiErrorResults errorResults = ierror.CalculateErrors(processResultPointList);
            // Transmitters never take the tolerance layout, whatever their maximum error.
            if (errorResults.MaxError.Error != null && errorResults.MaxError.Error is TReadingError && !(result.DUTInstrument is TransmitterInstrument))
            {
                existResultError = true;
            }

            TableRow row = null;

            if (result.DUTInstrument is TransmitterInstrument)
            {
                table.AddColumn(string.Empty, 110);
                table.AddColumn(string.Empty, 110);
                table.AddColumn(string.Empty, 110);
                table.AddColumn(string.Empty, 110);
                table.AddColumn(string.Empty, 98);

                // In the transmitter header the two error columns carry the absolute-error unit
                // and the result-error unit.
                row = table.AddRow(rowHeight, StringsManager.GetString("DRADETO_Task_Result_DetailData") + string.Format(" {0}", (ierror as TErrorInfo).ResultErrorUnitText));
                table.MergeCells(row[0], 1, 5);

                table.AddRow(rowHeight, string.Format("{0}\n{1}", StringsManager.GetString("DRADETO_Task_Setpoint"), inputUnit),
                    string.Format("{0}\n{1}", StringsManager.GetString("DRADETO_Calibration_Corrected"), inputUnit),
                    string.Format("{0}\n{1}", StringsManager.GetString("DRADETO_Task_Output_Indication"), outputUnit),
                    string.Format("{0}\n{1}", StringsManager.GetString("DRADETO_Task_Error"), (ierror as TErrorInfo).AbsoluteErrorUnitText),
                    string.Format("{0}\n{1}", StringsManager.GetString("DRADETO_Task_Error"), (ierror as TErrorInfo).ResultErrorUnitText));
            }
            else
            {
                if (existResultError)
                {
                    table.AddColumn(string.Empty, 110);
                    table.AddColumn(string.Empty, 110);
                    table.AddColumn(string.Empty, 110);
                    table.AddColumn(string.Empty, 110);
                    table.AddColumn(string.Empty, 98);

                    row = table.AddRow(rowHeight, StringsManager.GetString("DRADETO_Task_Result_DetailData") + string.Format(" {0}", (ierror as TErrorInfo).ResultErrorUnitText));
                    table.MergeCells(row[0], 1, 5);

                    table.AddRow(rowHeight, string.Format("{0}\n{1}", StringsManager.GetString("DRADETO_Task_Setpoint"), inputUnit),
                        string.Format("{0}\n{1}", StringsManager.GetString("DRADETO_Calibration_Corrected"), inputUnit),
                        string.Format("{0}\n{1}", StringsManager.GetString("DRADETO_Task_Output_Indication"), outputUnit),
                        string.Format("{0}\n{1}", StringsManager.GetString("DRADETO_Task_Error"), (ierror as TErrorInfo).ResultErrorUnitText),
                        string.Format("{0}\n{1}", StringsManager.GetString("DRADETO_Task_Tolerance"), (ierror as TErrorInfo).ResultErrorUnitText));
                }
                else
                {
                    table.AddColumn(string.Empty, 135);
                    table.AddColumn(string.Empty, 135);
                    table.AddColumn(string.Empty, 135);
                    table.AddColumn(string.Empty, 133);

                    row = table.AddRow(rowHeight, StringsManager.GetString("DRADETO_Task_Result_DetailData") + string.Format(" {0}", (ierror as TErrorInfo).ResultErrorUnitText));
                    table.MergeCells(row[0], 1, 4);
                    string unit = (ierror as TErrorInfo).ResultErrorUnitText;

                    table.AddRow(rowHeight, string.Format("{0}\n{1}", StringsManager.GetString("DRADETO_Task_Setpoint"), inputUnit),
                        string.Format("{0}\n{1}", StringsManager.GetString("DRADETO_Calibration_Corrected"), inputUnit),
                        string.Format("{0}\n{1}", StringsManager.GetString("DRADETO_Task_Output_Indication"), outputUnit),
                        string.Format("{0}\n{1}", StringsManager.GetString("DRADETO_Task_Error"), unit));
                }
            }

            // Only the first three repeats appear; index stops at Count or 3, whichever comes
            // first.
            for (int index = 0; index < processResultPointList.Count && index < 3; index++)
            {
                List<TProcessResultPoint> points = processResultPointList[index];
                row = table.AddRow(rowHeight, string.Format("{0} {1}", StringsManager.GetString("DRADETO_Task_Repeats"), index + 1));
                table.MergeCells(row[0], 1, table.ColumnHead.Count);
                foreach (TProcessResultPoint point in points)
                {
                    // A point with several readings takes ReadingCount rows with its set-value and
                    // error cells merged downward; a single reading takes one row.
                    if (point.ReadingCount > 1 && point.InputProcessValues != null && point.OutputProcessValues != null)
                    {

                        row = table.AddRow(point.SetValue.ToString(), point.InputProcessValues[0].ToString(), point.OutputProcessValues[0].ToString());

                        for (int i = 1; i < point.ReadingCount; i++)
                        {
                            table.AddRow(string.Empty, i < point.InputProcessValues.Count ? point.InputProcessValues[i].ToString() : string.Empty,
                                i < point.OutputProcessValues.Count ? point.OutputProcessValues[i].ToString() : string.Empty);
                        }

                        table.MergeCells(row[0], point.ReadingCount, 1);
                        table.MergeCells(row[3], point.ReadingCount, 1);
                        if (table.ColumnHead.Count >= 5) table.MergeCells(row[4], point.ReadingCount, 1);
                    }
                    else
                    {
                        row = table.AddRow(point.SetValue.ToString(), point.InputValue.ToString(), point.OutputValue.ToString());
                    }

                    // The error comes from the point's set, input and output values through ierror
                    // and is written into the point's first row.
                    ErrorResult pointError = ierror.CalculateError(point.SetValue, point.InputValue, point.OutputValue);
                    // Transmitter layout: column 3 gets the absolute error and column 4 the result
                    // error. Tolerance layout: the result error and the tolerance. Four columns:
                    // the result error only. Values over tolerance use the alarm color; the
                    // tolerance keeps the default color.
                    if (table.ColumnHead.Count >= 5 && !existResultError)
                    {
                        table.SetCellText(row.Number, 3, pointError.AbsErrorValue.ToString(), pointError.IsOver ? ThemesManager.Theme.AlarmTextClr : TableCell.DefaultForeColor);
                        table.SetCellText(row.Number, 4, pointError.ResultErrorValueText, pointError.IsOver ? ThemesManager.Theme.AlarmTextClr : TableCell.DefaultForeColor);
                    }
                    else if (table.ColumnHead.Count >= 5 && existResultError)
                    {
                        table.SetCellText(row.Number, 3, pointError.ResultErrorValueText, pointError.IsOver ? ThemesManager.Theme.AlarmTextClr : TableCell.DefaultForeColor);
                        table.SetCellText(row.Number, 4, pointError.Tolerance.ToString(), TableCell.DefaultForeColor);
                    }
                    else
                    {
                        table.SetCellText(row.Number, 3, pointError.ResultErrorValueText, pointError.IsOver ? ThemesManager.Theme.AlarmTextClr : TableCell.DefaultForeColor);
                    }
                }
            }

            table.Size = new Size(table.TotalWidth, table.TotalHeight);
            table.Parent = parent;
            table.IsForwardingClickToParent = true;
            controls.Add(table);

            return controls;
        }

        public List<Control> CreateContactResultDataTableControls(int left, int top, Control parent, TResult result)
        {
            // Contact detail table for non-switch and dial results. The readings of list k,
            // counted from 0, go to columns 2k+1 and 2k+2. Three summary rows, or two with a
            // single repeat, close the table.
            List<Control> controls = new List<Control>();

            int listCount = result.ResultData.ContactResultPointLists.Count;
            // With no contact lists it returns an empty list, so callers add no table.
            if (listCount <= 0) return controls;

            ucTable table = new ucTable();
            table.PaddingTop = 0;
            table.Location = new Point(left, top);
            table.ColumnHeadHeight = 0;

            TableRow row;

            if (listCount == 1)
            {
                table.AddColumn(string.Empty, 220);
                table.AddColumn(string.Empty, 160);
                table.AddColumn(string.Empty, 158);

                row = table.AddRow(rowHeight, StringsManager.GetString("DRADETO_Task_Result_DetailData"));
                table.MergeCells(row[0], 1, 3);
            }
            else
            {
                table.AddColumn(string.Empty, 140);
                table.AddColumn(string.Empty, 100);
                table.AddColumn(string.Empty, 100);
                table.AddColumn(string.Empty, 100);
                table.AddColumn(string.Empty, 98);

                row = table.AddRow(rowHeight, StringsManager.GetString("DRADETO_Task_Result_DetailData"));
                table.MergeCells(row[0], 1, 5);
            }

            string outputUnit = result.DUTInstrument.OutputInfo.UnitText;

            row = table.AddRow(rowHeight,
                string.Format("{0}\n{1}", StringsManager.GetString("DRADETO_Task_Setpoint"), outputUnit),
                listCount >= 1 ? TContactResultPointList.GetSetpointValue(result.ResultData.ContactResultPointLists[0].List).ToString() : string.Empty,
                string.Empty,
                listCount >= 2 ? TContactResultPointList.GetSetpointValue(result.ResultData.ContactResultPointLists[1].List).ToString() : string.Empty);
            table.MergeCells(row[1], 1, 2);
            table.MergeCells(row[3], 1, 2);
            // The repeats header names one open/close pair for one list and two pairs otherwise.
            if (listCount == 1)
            {
                table.AddRow(rowHeight, StringsManager.GetString("DRADETO_Task_Repeats"),
                    string.Format("{0}\n{1}", StringsManager.GetString("DRADETO_Task_SwitchTest_Open"), outputUnit),
                    string.Format("{0}\n{1}", StringsManager.GetString("DRADETO_Task_SwitchTest_Close"), outputUnit));
            }
            else
            {
                table.AddRow(rowHeight, StringsManager.GetString("DRADETO_Task_Repeats"),
                    string.Format("{0}\n{1}", StringsManager.GetString("DRADETO_Task_SwitchTest_Open"), outputUnit),
                    string.Format("{0}\n{1}", StringsManager.GetString("DRADETO_Task_SwitchTest_Close"), outputUnit),
                    string.Format("{0}\n{1}", StringsManager.GetString("DRADETO_Task_SwitchTest_Open"), outputUnit),
                    string.Format("{0}\n{1}", StringsManager.GetString("DRADETO_Task_SwitchTest_Close"), outputUnit));
            }

            // maxRepeats is the largest list Count and at least 1, so lists of 3 and 2 repeats
            // give 3 rows, and lists with no repeats still give one numbered row.
            int maxRepeats = 1;
            foreach (TContactResultPointList resultPointlist in result.ResultData.ContactResultPointLists)
            {
                if (maxRepeats < resultPointlist.Count) maxRepeats = resultPointlist.Count;
            }

            int firstRepeatRow = 0;
            for (int i = 0; i < maxRepeats; i++)
            {
                row = table.AddRow((i + 1).ToString());
                // The first repeat row's number, so repeat i of any list goes to row
                // firstRepeatRow + i.
                if (i == 0) firstRepeatRow = row.Number;
            }

            int col = 1;
            foreach (TContactResultPointList resultPointlist in result.ResultData.ContactResultPointLists)
            {
                // Every list is filled across all maxRepeats rows, and a cell stays empty wherever
                // the indexer returns no point.
                for (int i = 0; i < maxRepeats; i++)
                {
                    // Opening
                    TContactResultPoint point1 = resultPointlist[i, SwitchStatus.Open];
                    if (point1 != null) table.SetCellText(firstRepeatRow + i, col, point1.ActionValue.ToString());
                    // Closing
                    TContactResultPoint point2 = resultPointlist[i, SwitchStatus.Close];
                    if (point2 != null) table.SetCellText(firstRepeatRow + i, col + 1, point2.ActionValue.ToString());
                }
                col += 2;
            }

            // Summary rows are 45 pixels high to fit the two-line label. Their values are written
            // after the table is parented, with rows counted from the end of the table.
            row = table.AddRow(45, string.Format("{0}\n{1}", StringsManager.GetString("DRADETO_Task_SwitchTest_SetpointError"), outputUnit));
            table.MergeCells(row[1], 1, 2);
            table.MergeCells(row[3], 1, 2);

            row = table.AddRow(45, string.Format("{0}\n{1}", StringsManager.GetString("DRADETO_Task_SwitchTest_DeadBand"), outputUnit));
            table.MergeCells(row[1], 1, 2);
            table.MergeCells(row[3], 1, 2);

            // The repeatability row is added only when there is more than one repeat.
            if (maxRepeats > 1)
            {
                row = table.AddRow(45, string.Format("{0}\n{1}", StringsManager.GetString("DRADETO_Task_Result_Repeatbility"), outputUnit));
                table.MergeCells(row[1], 1, 2);
                table.MergeCells(row[3], 1, 2);

            }

            table.Size = new Size(table.TotalWidth, table.TotalHeight);
            table.Parent = parent;
            table.IsForwardingClickToParent = true;
            controls.Add(table);

            // The summary values are addressed from the bottom of the table, so the summary rows
            // must stay the last rows added. With a repeatability row (deadbandRowFromEnd 2), the
            // setpoint error goes to RowCount − 3, the deadband to RowCount − 2 and the
            // repeatability to RowCount − 1. Without that row (deadbandRowFromEnd 1), the setpoint
            // error goes to RowCount − 2 and the deadband to RowCount − 1. summaryColumn steps 1,
            // 3, … so that each value lands in the first cell of a contact's merged column pair.
            int summaryColumn = 1;
            int deadbandRowFromEnd = 1;
            foreach (TContactResultPointList resultPointlist in result.ResultData.ContactResultPointLists)
            {
                // The second list of a double-contact switch uses SecondErrorInfo, as in the
                // general table.
                IError error = result.DUTInstrument.ErrorInfo;
                if (result.DUTInstrument is DoubleContactSwitchInstrument && resultPointlist.Equals(result.ResultData.ContactResultPointLists[1]))
                {
                    error = (result.DUTInstrument as DoubleContactSwitchInstrument).SecondErrorInfo;
                }

                SwitchErrorResults errorResults = error.CalculateContactErrors(resultPointlist.List);

                if (maxRepeats > 1)
                {
                    deadbandRowFromEnd = 2;
                    // Summary cells show each result's ToString, red when over, while the general
                    // table shows ResultErrorText.
                    table.SetCellText(table.RowCount - 1, summaryColumn, errorResults.RepeatabilityError.ToString(), errorResults.RepeatabilityError.IsOver ? Color.Red : TableCell.DefaultForeColor);
                }
                table.SetCellText(table.RowCount - deadbandRowFromEnd - 1, summaryColumn, errorResults.SetpointError.ToString(), errorResults.SetpointError.IsOver ? Color.Red : TableCell.DefaultForeColor);
                table.SetCellText(table.RowCount - deadbandRowFromEnd, summaryColumn, errorResults.Deadband.ToString(), errorResults.Deadband.IsOver ? Color.Red : TableCell.DefaultForeColor);
                summaryColumn += 2;
            }

            return controls;
        }

        /// <summary>
        /// Attaches the controls to parent and shows them. With show false, it detaches them
        /// (parent null) and hides them. A null list is ignored.
        /// </summary>
        public void ShowControls(List<Control> controls, bool show, Control parent)
        {
            if (controls != null)
            {
                Control newParent = null;
                if (show)
                    newParent = parent;
                foreach (Control control in controls)
                {
                    control.Parent = newParent;
                    control.Visible = show;
                }
            }
        }

        #region

        /// <summary>
        /// Opens the task detail dialog modally for the result and, when one was loaded, its
        /// companion. The dialog form is disposed once it closes.
        /// </summary>
        private void BottomButton_Tapped(object sender, EventArgs e)
        {
            if (_otherResult != null)
            {
                using (TaskDetailForm form = new TaskDetailForm(_result,_otherResult))
                {
                    form.ShowDialog();
                }
            }
            else
            {
                using (TaskDetailForm form = new TaskDetailForm(_result))
                {
                    form.ShowDialog();
                }
            }
        }

        /// <summary>
        /// Probes the printer and then opens a preview; nothing is sent to the printer in this
        /// method. The device context is opened only to read the scale and page size, and it is
        /// closed again after the probe.
        /// </summary>
        private void btnPrint_Tapped(object sender, EventArgs e)
        {
            // Default scale and page size. The callback overwrites them through out arguments, and
            // the preview uses them only after a successful probe.
            IntPtr hdc = IntPtr.Zero;
            int scaleX = 3;
            int scaleY = 3;
            Size pageSize = new Size(2330, 3283);

            // The callback returns OK only when the printer both opens and initializes. The result
            // is then tested against OK below.
            DialogResult result = IWaitingMessageBox.Show(StringsManager.GetString("DRADETO_Printer_MsgConnect"), "", false, new IWaitingMessageBox.BackgroundCallback((box) =>
            {
                //连接打印机
                if (PrintHelper.OpenPrinterDC(new DEVMODE()
                {
                    dmSize = (short)System.Runtime.InteropServices.Marshal.SizeOf(typeof(DEVMODE)),
                    dmFields = DM.DM_ORIENTATION | DM.DM_PAPERSIZE | DM.DM_PRINTQUALITY | DM.DM_COLOR,
                    dmPrintQuality = -4,
                    dmOrientation = PrintHelper.DMORIENT_PORTRAIT,
                    dmPaperSize = PrintHelper.DMPAPER_A4,
                    dmColor = PrintHelper.DMCOLOR_MONOCHROME,
                }, out hdc))
                {
                    //初始化打印机
                    if (PrintHelper.InitializePrinter(hdc, out scaleX, out scaleY, out pageSize))
                    {
                        // The device context is closed whether initialization succeeds or fails;
                        // when opening fails, there is nothing to close.
                        PrintHelper.ClosePrinterDC(hdc);
                        return DialogResult.OK;
                    }
                    PrintHelper.ClosePrinterDC(hdc);
                }

                return DialogResult.Cancel;
            }));
            if (result == DialogResult.OK)
            {
                // Prints the result on the visible tab. The second tab with a companion selects
                // _otherResult; anything else keeps _result, including both tabs of a dial gauge
                // without a companion.
                TResult resultToPrint = _result;

                if (tabControl != null && tabControl.SelectedIndex>0 && _otherResult!=null)
                {
                    if (tabControl.SelectedIndex == 1 && _otherResult != null)
                    {
                        resultToPrint = _otherResult;
                    }
                }
                // The preview receives the probed scale and page size.
                using (PrintPreviewForm f = new PrintPreviewForm(resultToPrint, scaleX, scaleY, pageSize))
                {
                    f.ShowDialog();
                }
            }
            else
            {
                // Any failed probe ends here with the not-online message.
                IMessageBox.Show(StringsManager.GetString("DRADETO_Printer_MsgNotOnline"), "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        public static void Export(TResult result)
        {
            // Finds the companion with the same lookup as the constructor, then writes CSV files
            // under Hard Disk named TaskName_ResultTypeText_ExecutionId.csv. A task T1 with
            // execution id 7 gives Hard Disk\T1_<type text>_7.csv. Exceptions from the lookup or
            // the writing are not caught here.
            TResult otherResult = ResultManager.LoadOtherResult(result.Id, result.ResultType == TResultType.Actual ? TResultType.Actual : TResultType.Standard, result.ExecutionId);
            // With a companion, the companion's file is written first and the result's file
            // second.
            if(otherResult != null)
            {
                // Encoding.UTF8 makes StreamWriter start each file with a UTF-8 byte order mark,
                // and append false replaces an existing file.
                using (StreamWriter sw = new StreamWriter(string.Format("Hard Disk\\{0}_{1}_{2}.csv", otherResult.TaskName, StringsManager.GetString(EnumDescription.GetEnumDescription(otherResult.ResultType)), otherResult.ExecutionId), false, Encoding.UTF8))
                {
                    sw.Write(GetResultCsvData(otherResult));
                    sw.Flush();
                }

                using (StreamWriter sw = new StreamWriter(string.Format("Hard Disk\\{0}_{1}_{2}.csv", result.TaskName, StringsManager.GetString(EnumDescription.GetEnumDescription(result.ResultType)), result.ExecutionId), false, Encoding.UTF8))
                {
                    sw.Write(GetResultCsvData(result));
                    sw.Flush();
                }
            }
            else
            {
                // Without a companion, an RTD dial gauge gets a second file with _RTD_ before the
                // execution id that holds the dial part.
                if (result.DUTInstrument is RTDDialGaugeInstrument)
                {
                    using (StreamWriter sw = new StreamWriter(string.Format("Hard Disk\\{0}_{1}_{2}.csv", result.TaskName, StringsManager.GetString(EnumDescription.GetEnumDescription(result.ResultType)), result.ExecutionId), false, Encoding.UTF8))
                    {
                        sw.Write(GetResultCsvData(result));
                        sw.Flush();
                    }

                    using (StreamWriter sw = new StreamWriter(string.Format("Hard Disk\\{0}_{1}_RTD_{2}.csv", result.TaskName, StringsManager.GetString(EnumDescription.GetEnumDescription(result.ResultType)), result.ExecutionId), false, Encoding.UTF8))
                    {
                        sw.Write(GetResultCsvDataRTD(result));
                        sw.Flush();
                    }
                }
                else
                {
                    using (StreamWriter sw = new StreamWriter(string.Format("Hard Disk\\{0}_{1}_{2}.csv", result.TaskName, StringsManager.GetString(EnumDescription.GetEnumDescription(result.ResultType)), result.ExecutionId), false, Encoding.UTF8))
                    {
                        sw.Write(GetResultCsvData(result));
                        sw.Flush();
                    }
                }
            }

        }

        /// <summary>
        /// 创建一次流程的结果数据显示表格。
        /// </summary>
        public static string CreateResultDataTableCsv(TResult result, IError ierror, TProcessResultPointList processResultPointList, string inputUnit, string outputUnit)
        {
            // CSV form of CreateResultDataTableControls with the same column choice: a title line,
            // a header line, then up to three repeats. Label and unit are joined by a space
            // instead of a line break, and values are joined with commas as they are, without
            // quoting.
            int columns = 0;
            StringBuilder sb = new StringBuilder();

            bool existResultError = false;
            // The whole-list errors only choose between the layouts.
            MultiErrorResults errorResults = ierror.CalculateErrors(processResultPointList);
            if (errorResults.MaxError.Error != null && errorResults.MaxError.Error is TReadingError && !(result.DUTInstrument is TransmitterInstrument))
            {
                existResultError = true;
            }

            if (result.DUTInstrument is TransmitterInstrument)
            {
                columns = 5;
                sb.Append(StringsManager.GetString("DRADETO_Task_Result_DetailData") + string.Format(" {0}", (ierror as TErrorInfo).ResultErrorUnitText) + "\n");
                sb.Append(string.Format("{0} {1}", StringsManager.GetString("DRADETO_Task_Setpoint"), inputUnit) + ","
                    + string.Format("{0} {1}", StringsManager.GetString("DRADETO_Calibration_Corrected"), inputUnit) + ","
                    + string.Format("{0} {1}", StringsManager.GetString("DRADETO_Task_Output_Indication"), outputUnit) + ","
                    + string.Format("{0} {1}", StringsManager.GetString("DRADETO_Task_Error"), (ierror as TErrorInfo).AbsoluteErrorUnitText) + ","
                    + string.Format("{0} {1}", StringsManager.GetString("DRADETO_Task_Error"), (ierror as TErrorInfo).ResultErrorUnitText) + "\n");
            }
            else
            {
                if (existResultError)
                {
                    columns = 5;

                    sb.Append(StringsManager.GetString("DRADETO_Task_Result_DetailData") + string.Format(" {0}", (ierror as TErrorInfo).ResultErrorUnitText) + "\n");

                    sb.Append(string.Format("{0} {1}", StringsManager.GetString("DRADETO_Task_Setpoint"), inputUnit) + ","
                        + string.Format("{0} {1}", StringsManager.GetString("DRADETO_Calibration_Corrected"), inputUnit) + ","
                        + string.Format("{0} {1}", StringsManager.GetString("DRADETO_Task_Output_Indication"), outputUnit) + ","
                        + string.Format("{0} {1}", StringsManager.GetString("DRADETO_Task_Error"), (ierror as TErrorInfo).ResultErrorUnitText) + ","
                        + string.Format("{0} {1}", StringsManager.GetString("DRADETO_Task_Tolerance"), (ierror as TErrorInfo).ResultErrorUnitText) + "\n");
                }
                else
                {
                    columns = 4;
                    sb.Append(StringsManager.GetString("DRADETO_Task_Result_DetailData") + string.Format(" {0}", (ierror as TErrorInfo).ResultErrorUnitText) + "\n");
                    string unit = (ierror as TErrorInfo).ResultErrorUnitText;

                    sb.Append(string.Format("{0} {1}", StringsManager.GetString("DRADETO_Task_Setpoint"), inputUnit) + ","
                        + string.Format("{0} {1}", StringsManager.GetString("DRADETO_Calibration_Corrected"), inputUnit) + ","
                        + string.Format("{0} {1}", StringsManager.GetString("DRADETO_Task_Output_Indication"), outputUnit) + ","
                        + string.Format("{0} {1}", StringsManager.GetString("DRADETO_Task_Error"), unit)  + "\n");
                }
            }

            for (int index = 0; index < processResultPointList.Count && index < 3; index++)
            {
                List<TProcessResultPoint> points = processResultPointList[index];
                sb.Append(string.Format("{0} {1}\n", StringsManager.GetString("DRADETO_Task_Repeats"), index + 1));
                foreach (TProcessResultPoint point in points)
                {
                    // A point with several readings writes its first line with the set value, the
                    // first readings and the error fields, then one line per further reading with
                    // an empty set value and no error fields. ReadingCount 3 gives three lines.
                    if (point.ReadingCount > 1 && point.InputProcessValues != null && point.OutputProcessValues != null)
                    {
                        sb.Append(point.SetValue.ToString() + "," 
                            + point.InputProcessValues[0].ToString() + "," 
                            + point.OutputProcessValues[0].ToString() + ",");

                        ErrorResult pointError = ierror.CalculateError(point.SetValue, point.InputValue, point.OutputValue);
                        // columns mirrors the on-screen column count and picks the same error
                        // fields as the table.
                        if (columns >= 5 && !existResultError)
                        {
                            sb.Append(pointError.AbsErrorValue.ToString() + "," + pointError.ResultErrorValueText + "\n");
                        }
                        else if (columns >= 5 && existResultError)
                        {
                            sb.Append(pointError.ResultErrorValueText + "," + pointError.Tolerance.ToString() + "\n");
                        }
                        else
                        {
                            sb.Append(pointError.ResultErrorValueText + "\n");
                        }

                        for (int i = 1; i < point.ReadingCount; i++)
                        {
                            sb.Append(string.Empty + "," + (i < point.InputProcessValues.Count ? point.InputProcessValues[i].ToString() : string.Empty) + ","
                                + (i < point.OutputProcessValues.Count ? point.OutputProcessValues[i].ToString() : string.Empty) + "\n");
                        }
                    }
                    else
                    {
                        sb.Append(point.SetValue.ToString() + ","
                            + point.InputValue.ToString() + ","
                            + point.OutputValue.ToString() + ",");

                        ErrorResult pointError = ierror.CalculateError(point.SetValue, point.InputValue, point.OutputValue);
                        if (columns >= 5 && !existResultError)
                        {
                            sb.Append(pointError.AbsErrorValue.ToString() + "," + pointError.ResultErrorValueText + "\n");
                        }
                        else if (columns >= 5 && existResultError)
                        {
                            sb.Append(pointError.ResultErrorValueText + "," + pointError.Tolerance.ToString() + "\n");
                        }
                        else
                        {
                            sb.Append(pointError.ResultErrorValueText + "\n");
                        }
                    }
                }
            }

            return sb.ToString();
        }

        public static string GetResultCsvData(TResult result)
        {
            // CSV form of the general and contact tables for one result. Switch results get info,
            // setpoint blocks with switch errors, standards and the contact detail. Other results
            // get info, indication blocks, contact setpoint blocks, standards, the process detail
            // and the contact detail. Every line ends with a line feed.
            StringBuilder sb = new StringBuilder();

            // Switch results never reach the process-list sections of the else branch.
            if (result.DUTInstrument is SwitchInstrument)
            {

                sb.Append(StringsManager.GetString("DRADETO_Task_BasicInfo") + "\n");
                sb.Append(StringsManager.GetString("DRADETO_Task_SN") + "," + result.DUTInstrument.SN + "," + StringsManager.GetString("DRADETO_Task_Range") + "," + result.DUTInstrument.InputInfo.ToString() + "\n");

                if (result.DUTInstrument is DoubleContactSwitchInstrument)
                {
                    DoubleContactSwitchInstrument instrument = result.DUTInstrument as DoubleContactSwitchInstrument;
                    sb.Append(StringsManager.GetString("DRADETO_Task_Owner") + "," + result.DUTInstrument.Owner + "," + StringsManager.GetString("DRADETO_Task_Range") + "," + instrument.SecondInputInfo.ToString() + "\n");
                }
                else
                {
                    sb.Append(StringsManager.GetString("DRADETO_Task_Owner") + "," + result.DUTInstrument.Owner + "\n");
                }
                sb.Append(StringsManager.GetString("DRADETO_Task_Temperature") + "," + string.Format("{0}{1}", result.Task.TestInfo.Temperature, result.Task.TestInfo.TemperatureUnit.Name) + ","
                    + StringsManager.GetString("DRADETO_Task_Humidity") + "," + string.Format("{0}%RH", result.Task.TestInfo.Humidity) + "\n");
                sb.Append(StringsManager.GetString("DRADETO_RecordCommonOperator") + "," + result.Operator + ","
                    + StringsManager.GetString("DRADETO_Task_ExecDateTime") + "," + DateTimeEx.ToDateTimeString(result.ExecuteDateTime, " ") + "\n");

                sb.Append(StringsManager.GetString("DRADETO_Task_ResultType") + "," + StringsManager.GetString(EnumDescription.GetEnumDescription(result.ResultType)) + "\n");

                SwitchInstrument switchInstrument = result.DUTInstrument as SwitchInstrument;

                if (result.ResultData.ContactResultPointLists.Count > 0 && switchInstrument != null)
                {
                    foreach (TContactResultPointList contactList in result.ResultData.ContactResultPointLists)
                    {
                        IError error = result.DUTInstrument.ErrorInfo;
                        SwitchType switchType = switchInstrument.SwitchType;

                        if (result.DUTInstrument is DoubleContactSwitchInstrument && contactList.Equals(result.ResultData.ContactResultPointLists[1]))
                        {
                            error = (result.DUTInstrument as DoubleContactSwitchInstrument).SecondErrorInfo;
                            switchType = (result.DUTInstrument as DoubleContactSwitchInstrument).SecondSwitchType;
                        }

                        TValue setpoint = TContactResultPointList.GetSetpointValue(contactList.List);
                        SwitchErrorResults errorResults = error.CalculateSwitchErrors(contactList.List, switchType);

                        sb.Append(string.Format("({0}{1}){2}", TextConverter.Format(setpoint, setpoint.Decimals), result.DUTInstrument.InputInfo.UnitText, StringsManager.GetString("DRADETO_Task_Result_SetpointTestResults")) + "\n");
                        sb.Append(StringsManager.GetString("DRADETO_Task_Tolerance") + "," + errorResults.SetpointError.ToleranceText + "," + StringsManager.GetString("DRADETO_Task_SwitchTest_SetpointError") + "," + errorResults.SetpointError.ResultErrorText + "\n");
                        sb.Append(StringsManager.GetString("DRADETO_Task_SwitchTest_DeadBand") + "," + errorResults.Deadband.ResultErrorText + "," + StringsManager.GetString("DRADETO_Task_Result_Repeatbility") + "," + errorResults.RepeatabilityError.ResultErrorText + "\n");
                    }
                }

                // 显示标准器
                if (result.Standards.Count > 0)
                {
                    sb.Append(StringsManager.GetString("DRADETO_Task_Result_Standards") + "\n");
                    
                    // In the switch branch, the standards header ends with two extra blank fields.
                    sb.Append(StringsManager.GetString("DRADETO_Task_StandardSN") + "," + StringsManager.GetString("DRADETO_Task_StandardInfo") + ", , \n");
                    for (int i = 0; i < result.Standards.Count; i++)
                    {
                        sb.Append(result.Standards[i].Sn + "," + result.Standards[i].Range + "\n");
                    }
                }

                // The contact detail has a setpoint line, a repeats header, one line per repeat
                // and the summary lines, matching CreateContactResultDataTableControls.
                if (result.ResultData.ContactResultPointLists.Count > 0)
                {
                    int listCount = result.ResultData.ContactResultPointLists.Count;

                    if (listCount == 1)
                    {
                        sb.Append(StringsManager.GetString("DRADETO_Task_Result_DetailData") + "\n");
                    }
                    else
                    {
                        sb.Append(StringsManager.GetString("DRADETO_Task_Result_DetailData") + "\n");
                    }

                    string outputUnit = result.DUTInstrument.OutputInfo.UnitText;

                    // The setpoints of the first two lists are written with an empty field between
                    // them, so each lines up with its open/close pair.
                    sb.Append(string.Format("{0} {1}", StringsManager.GetString("DRADETO_Task_Setpoint"), outputUnit) + ","
                        + (listCount >= 1 ? TContactResultPointList.GetSetpointValue(result.ResultData.ContactResultPointLists[0].List).ToString() : string.Empty) + ", ,"
                        + (listCount >= 2 ? TContactResultPointList.GetSetpointValue(result.ResultData.ContactResultPointLists[1].List).ToString() : string.Empty) + "\n");
                    if (listCount == 1)
                    {
                        sb.Append(StringsManager.GetString("DRADETO_Task_Repeats") + ","
                    + string.Format("{0} {1}", StringsManager.GetString("DRADETO_Task_SwitchTest_Open"), outputUnit) + ","
                    + string.Format("{0} {1}", StringsManager.GetString("DRADETO_Task_SwitchTest_Close"), outputUnit) + "\n");
                    }
                    else
                    {
                        sb.Append(StringsManager.GetString("DRADETO_Task_Repeats") + ","
                    + string.Format("{0} {1}", StringsManager.GetString("DRADETO_Task_SwitchTest_Open"), outputUnit) + ","
                    + string.Format("{0} {1}", StringsManager.GetString("DRADETO_Task_SwitchTest_Close"), outputUnit) + ","
                    + string.Format("{0} {1}", StringsManager.GetString("DRADETO_Task_SwitchTest_Open"), outputUnit) + ","
                    + string.Format("{0} {1}", StringsManager.GetString("DRADETO_Task_SwitchTest_Close"), outputUnit) + "\n");
                    }

                    // maxRepeats is the largest list Count and at least 1.
                    int maxRepeats = 1;
                    foreach (TContactResultPointList resultPointlist in result.ResultData.ContactResultPointLists)
                    {
                        if (maxRepeats < resultPointlist.Count) maxRepeats = resultPointlist.Count;
                    }

                    // Each repeat line starts with its number and lists the open and close values
                    // of every list, each followed by a comma. Repeat 1 of two lists gives
                    // 1,a,b,c,d, with a trailing comma, and points the indexer doesn't return
                    // leave empty fields.
                    for (int i = 0; i < maxRepeats; i++)
                    {
                        sb.Append((i + 1).ToString() + ",");
                        foreach (TContactResultPointList resultPointlist in result.ResultData.ContactResultPointLists)
                        {
                            TContactResultPoint point = resultPointlist[i, SwitchStatus.Open];
                            sb.Append(point != null ? point.ActionValue.ToString() : string.Empty);
                            sb.Append(",");

                            point = resultPointlist[i, SwitchStatus.Close];
                            sb.Append(point != null ? point.ActionValue.ToString() : string.Empty);
                            sb.Append(",");
                        }
                        sb.Append("\n");
                    }
                    string setpointErrorLine = string.Empty;
                    string deadbandLine = string.Empty;
                    string repeatabilityLine = string.Empty;
                    // Each summary line holds a label, then one value per list. The repeatability
                    // line is written only when there is more than one repeat.
                    if (maxRepeats > 1)
                    {
                        setpointErrorLine += (string.Format("{0} {1}", StringsManager.GetString("DRADETO_Task_SwitchTest_SetpointError"), outputUnit) + ",");
                        deadbandLine += (string.Format("{0} {1}", StringsManager.GetString("DRADETO_Task_SwitchTest_DeadBand"), outputUnit) + ",");
                        repeatabilityLine += (string.Format("{0} {1}", StringsManager.GetString("DRADETO_Task_Result_Repeatbility"), outputUnit) + ",");
                        foreach (TContactResultPointList resultPointlist in result.ResultData.ContactResultPointLists)
                        {
                            IError error = result.DUTInstrument.ErrorInfo;
                            // The second list of a double-contact switch uses SecondErrorInfo,
                            // which needs at least two lists.
                            if (result.DUTInstrument is DoubleContactSwitchInstrument && resultPointlist.Equals(result.ResultData.ContactResultPointLists[1]))
                            {
                                error = (result.DUTInstrument as DoubleContactSwitchInstrument).SecondErrorInfo;
                            }

                            SwitchErrorResults errorResults = error.CalculateContactErrors(resultPointlist.List);

                            repeatabilityLine = repeatabilityLine + (errorResults.RepeatabilityError.ToString() + ",");
                            setpointErrorLine =  setpointErrorLine +(errorResults.SetpointError.ToString() + ",");
                            deadbandLine = deadbandLine + (errorResults.Deadband.ToString() + ",");
                        }
                        sb.Append(setpointErrorLine + "\n");
                        sb.Append(deadbandLine + "\n");
                        sb.Append(repeatabilityLine + "\n");
                    }
                    else
                    {
                        setpointErrorLine += (string.Format("{0} {1}", StringsManager.GetString("DRADETO_Task_SwitchTest_SetpointError"), outputUnit) + ",");
                        deadbandLine += (string.Format("{0} {1}", StringsManager.GetString("DRADETO_Task_SwitchTest_DeadBand"), outputUnit) + ",");
                        foreach (TContactResultPointList resultPointlist in result.ResultData.ContactResultPointLists)
                        {
                            IError error = result.DUTInstrument.ErrorInfo;
                            if (result.DUTInstrument is DoubleContactSwitchInstrument && resultPointlist.Equals(result.ResultData.ContactResultPointLists[1]))
                            {
                                error = (result.DUTInstrument as DoubleContactSwitchInstrument).SecondErrorInfo;
                            }

                            SwitchErrorResults errorResults = error.CalculateContactErrors(resultPointlist.List);
                            setpointErrorLine = setpointErrorLine + (errorResults.SetpointError.ToString() + ",");
                            deadbandLine = deadbandLine + (errorResults.Deadband.ToString() + ",");
                        }

                        sb.Append(setpointErrorLine + "\n");
                        sb.Append(deadbandLine + "\n");
                    }
                }
            }
            else
            {
                sb.Append(StringsManager.GetString("DRADETO_Task_BasicInfo") + "\n");
                sb.Append(StringsManager.GetString("DRADETO_Task_SN") + "," + result.DUTInstrument.SN + "," + StringsManager.GetString("DRADETO_Task_Range") + "," + result.DUTInstrument.InputInfo.ToString() + "\n");

                if (result.DUTInstrument is DoubleContactSwitchInstrument)
                {
                    DoubleContactSwitchInstrument instrument = result.DUTInstrument as DoubleContactSwitchInstrument;
                    sb.Append(StringsManager.GetString("DRADETO_Task_Owner") + "," + result.DUTInstrument.Owner + "," + StringsManager.GetString("DRADETO_Task_Range") + "," + instrument.SecondInputInfo.ToString() + "\n");
                }
                else
                {
                    sb.Append(StringsManager.GetString("DRADETO_Task_Owner") + "," + result.DUTInstrument.Owner + "\n");
                }
                // Here the comma after the temperature is part of the format string, and %RH plus
                // the line feed ends the line.
                sb.Append(StringsManager.GetString("DRADETO_Task_Temperature") + "," + string.Format("{0}{1},", result.Task.TestInfo.Temperature, result.Task.TestInfo.TemperatureUnit.Name) + 
                    StringsManager.GetString("DRADETO_Task_Humidity") + "," + string.Format("{0}%RH\n", result.Task.TestInfo.Humidity));
                sb.Append(StringsManager.GetString("DRADETO_RecordCommonOperator") + "," + result.Operator + ","
                    + StringsManager.GetString("DRADETO_Task_ExecDateTime") + "," + DateTimeEx.ToDateTimeString(result.ExecuteDateTime, " ") + "\n");

                sb.Append(StringsManager.GetString("DRADETO_Task_ResultType") + "," + StringsManager.GetString(EnumDescription.GetEnumDescription(result.ResultType)) + "\n");

                // Indication sections use ErrorInfo for list 0 and, for a second list that isn't
                // null, the analog error info.
                if (result.ResultData.ProcessResultPointLists.Count > 0)
                {
                    TProcessResultPointList processPointList = result.ResultData.ProcessResultPointLists[0];
                    IError error = result.DUTInstrument.ErrorInfo;
                    if (processPointList.Count > 0)
                    {
                        MultiErrorResults results = error.CalculateErrors(processPointList);

                        sb.Append(StringsManager.GetString("DRADETO_Task_Result_IndicationTestResults") + "\n");
                        if (results.MaxError.Error != null)
                        {
                            if (results.MaxError.Error is TReadingError)
                            {
                                sb.Append(StringsManager.GetString("DRADETO_Task_Tolerance") + "," + results.MaxError.Error.ToString() + "\n");
                            }
                            else
                            {
                                sb.Append(StringsManager.GetString("DRADETO_Task_Tolerance") + "," + results.MaxError.Error.ToString() 
                                    + "," + StringsManager.GetString("DRADETO_Task_MaxError") + "," + results.MaxError.ResultErrorText + "\n");
                            }
                        }
                        else
                        {
                            sb.Append(StringsManager.GetString("DRADETO_Task_Tolerance") + ",-----,"
                                + StringsManager.GetString("DRADETO_Task_MaxError") + ",-----\n");
                        }
                        sb.Append(StringsManager.GetString("DRADETO_Task_Result_MaxHysteresis") + "," + results.MaxHysteresis.ResultErrorText + "," 
                            + StringsManager.GetString("DRADETO_Task_Result_Repeatbility") + "," + results.RepeatabilityError.ResultErrorText + "\n");
                    }
                    if (result.ResultData.ProcessResultPointLists.Count > 1 && result.ResultData.ProcessResultPointLists[1] != null)
                   {
                        processPointList = result.ResultData.ProcessResultPointLists[1];
                        error = (result.DUTInstrument as DigitGaugeInstrument).AnalogErrorInfo;
                        if (processPointList.Count > 0)
                        {
                            MultiErrorResults results = error.CalculateErrors(processPointList);
                            sb.Append( StringsManager.GetString("DRADETO_Task_Result_IndicationTestResults") + "\n");
                            if (results.MaxError.Error != null)
                            {
                                if (results.MaxError.Error is TReadingError)
                                {
                                    sb.Append(StringsManager.GetString("DRADETO_Task_Tolerance") + "," + results.MaxError.Error.ToString() + "\n");
                                }
                                else
                                {
                                    sb.Append(StringsManager.GetString("DRADETO_Task_Tolerance") + "," + results.MaxError.Error.ToString() + "," 
                                        + StringsManager.GetString("DRADETO_Task_MaxError") + "," + results.MaxError.ResultErrorText + "\n");
                                }
                            }
                            else
                            {
                                sb.Append(StringsManager.GetString("DRADETO_Task_Tolerance") + ",-----," + StringsManager.GetString("DRADETO_Task_MaxError") + ",-----\n");
                            }
                            sb.Append(StringsManager.GetString("DRADETO_Task_Result_MaxHysteresis") + "," + results.MaxHysteresis.ResultErrorText
                                + "," + StringsManager.GetString("DRADETO_Task_Result_Repeatbility") + "," + results.RepeatabilityError.ResultErrorText + "\n");
                        }
                    }
                }

                if (result.ResultData.ContactResultPointLists.Count > 0)
                {
                    foreach (TContactResultPointList contactList in result.ResultData.ContactResultPointLists)
                    {
                        IError error = result.DUTInstrument.ErrorInfo;

                        if (result.DUTInstrument is DoubleContactSwitchInstrument && contactList.Equals(result.ResultData.ContactResultPointLists[1]))
                        {
                            error = (result.DUTInstrument as DoubleContactSwitchInstrument).SecondErrorInfo;
                        }

                        TValue setpoint = TContactResultPointList.GetSetpointValue(contactList.List);
                        SwitchErrorResults errorResults = error.CalculateContactErrors(contactList.List);

                        sb.Append(string.Format("({0}{1}){2}", TextConverter.Format(setpoint, setpoint.Decimals), result.DUTInstrument.InputInfo.UnitText, StringsManager.GetString("DRADETO_Task_Result_SetpointTestResults")) + "\n");

                        sb.Append(StringsManager.GetString("DRADETO_Task_Tolerance") + "," + errorResults.SetpointError.ToleranceText + ","
                            + StringsManager.GetString("DRADETO_Task_SwitchTest_SetpointError") + "," + errorResults.SetpointError.ResultErrorText + "\n");
                        sb.Append(StringsManager.GetString("DRADETO_Task_SwitchTest_DeadBand") + "," + errorResults.Deadband.ResultErrorText + ","
                            + StringsManager.GetString("DRADETO_Task_Result_Repeatbility") + "," + errorResults.RepeatabilityError.ResultErrorText + "\n");
                    }
                }

                // 显示标准器
                if (result.Standards.Count > 0)
                {
                    sb.Append(StringsManager.GetString("DRADETO_Task_Result_Standards") + "\n");
                    sb.Append(StringsManager.GetString("DRADETO_Task_StandardSN") + "," + StringsManager.GetString("DRADETO_Task_StandardInfo") + "\n");
                    for (int i = 0; i < result.Standards.Count; i++)
                    {
                        sb.Append(result.Standards[i].Sn + "," + result.Standards[i].Range + "\n");
                    }
                }

                // The process detail sections follow the summary and standards, each built by
                // CreateResultDataTableCsv.
                if (result.ResultData.ProcessResultPointLists.Count > 0 && result.ResultData.ProcessResultPointLists[0] != null)
                {
                    sb.Append(CreateResultDataTableCsv(result, result.DUTInstrument.ErrorInfo, result.ResultData.ProcessResultPointLists[0], result.DUTInstrument.InputInfo.UnitText, result.DUTInstrument.OutputInfo.UnitText));
                    if (result.ResultData.ProcessResultPointLists.Count > 1 && result.ResultData.ProcessResultPointLists[1] != null)
                    {
                        // The second list again needs a DigitGaugeInstrument for its analog error
                        // info and unit.
                        sb.Append(CreateResultDataTableCsv(result, (result.DUTInstrument as DigitGaugeInstrument).AnalogErrorInfo, result.ResultData.ProcessResultPointLists[1], result.DUTInstrument.InputInfo.UnitText, (result.DUTInstrument as DigitGaugeInstrument).AnalogOutputInfo.UnitText));
                    }
                }

                if (result.ResultData.ContactResultPointLists.Count > 0)
                {
                    int listCount = result.ResultData.ContactResultPointLists.Count;

                    if (listCount <= 0) return sb.ToString();

                    if (listCount == 1)
                    {
                        sb.Append(StringsManager.GetString("DRADETO_Task_Result_DetailData") + "\n");
                    }
                    else
                    {
                        sb.Append(StringsManager.GetString("DRADETO_Task_Result_DetailData") + "\n");
                    }

                    string outputUnit = result.DUTInstrument.OutputInfo.UnitText;

                    sb.Append(string.Format("{0} {1}", StringsManager.GetString("DRADETO_Task_Setpoint"), outputUnit) + ","
                        + (listCount >= 1 ? TContactResultPointList.GetSetpointValue(result.ResultData.ContactResultPointLists[0].List).ToString() : string.Empty) + ", ,"
                        + (listCount >= 2 ? TContactResultPointList.GetSetpointValue(result.ResultData.ContactResultPointLists[1].List).ToString() : string.Empty) + "\n");
                    if (listCount == 1)
                    {
                        sb.Append(StringsManager.GetString("DRADETO_Task_Repeats") + ","
                    + string.Format("{0} {1}", StringsManager.GetString("DRADETO_Task_SwitchTest_Open"), outputUnit) + ","
                    + string.Format("{0} {1}", StringsManager.GetString("DRADETO_Task_SwitchTest_Close"), outputUnit) + "\n");
                    }
                    else
                    {
                        sb.Append(StringsManager.GetString("DRADETO_Task_Repeats") + ","
                    + string.Format("{0} {1}", StringsManager.GetString("DRADETO_Task_SwitchTest_Open"), outputUnit) + ","
                    + string.Format("{0} {1}", StringsManager.GetString("DRADETO_Task_SwitchTest_Close"), outputUnit) + ","
                    + string.Format("{0} {1}", StringsManager.GetString("DRADETO_Task_SwitchTest_Open"), outputUnit) + ","
                    + string.Format("{0} {1}", StringsManager.GetString("DRADETO_Task_SwitchTest_Close"), outputUnit) + "\n");
                    }

                    int maxRepeats = 1;
                    foreach (TContactResultPointList resultPointlist in result.ResultData.ContactResultPointLists)
                    {
                        if (maxRepeats < resultPointlist.Count) maxRepeats = resultPointlist.Count;
                    }

                    for (int i = 0; i < maxRepeats; i++)
                    {
                        sb.Append((i + 1).ToString() + ",");
                        foreach (TContactResultPointList resultPointlist in result.ResultData.ContactResultPointLists)
                        {
                            TContactResultPoint point = resultPointlist[i, SwitchStatus.Open];
                            sb.Append(point != null ? point.ActionValue.ToString() : string.Empty);
                            sb.Append(",");

                            point = resultPointlist[i, SwitchStatus.Close];
                            sb.Append(point != null ? point.ActionValue.ToString() : string.Empty);
                            sb.Append(",");
                        }
                        sb.Append("\n");
                    }
                    string setpointErrorLine = string.Empty;
                    string deadbandLine = string.Empty;
                    string repeatabilityLine = string.Empty;
                    // With more than one repeat the summary adds a repeatability line after the
                    // deadband line.
                    if (maxRepeats > 1)
                    {
                        setpointErrorLine += (string.Format("{0} {1}", StringsManager.GetString("DRADETO_Task_SwitchTest_SetpointError"), outputUnit) + ",");
                        deadbandLine += (string.Format("{0} {1}", StringsManager.GetString("DRADETO_Task_SwitchTest_DeadBand"), outputUnit) + ",");
                        repeatabilityLine += (string.Format("{0} {1}", StringsManager.GetString("DRADETO_Task_Result_Repeatbility"), outputUnit) + ",");
                        foreach (TContactResultPointList resultPointlist in result.ResultData.ContactResultPointLists)
                        {
                            IError error = result.DUTInstrument.ErrorInfo;
                            if (result.DUTInstrument is DoubleContactSwitchInstrument && resultPointlist.Equals(result.ResultData.ContactResultPointLists[1]))
                            {
                                error = (result.DUTInstrument as DoubleContactSwitchInstrument).SecondErrorInfo;
                            }

                            SwitchErrorResults errorResults = error.CalculateContactErrors(resultPointlist.List);

                            repeatabilityLine = repeatabilityLine + (errorResults.RepeatabilityError.ToString() + ",");
                            setpointErrorLine = setpointErrorLine + (errorResults.SetpointError.ToString() + ",");
                            deadbandLine = deadbandLine + (errorResults.Deadband.ToString() + ",");
                        }
                        sb.Append(setpointErrorLine + "\n");
                        sb.Append(deadbandLine + "\n");
                        sb.Append(repeatabilityLine + "\n");
                    }
                    else
                    {
                        setpointErrorLine += (string.Format("{0} {1}", StringsManager.GetString("DRADETO_Task_SwitchTest_SetpointError"), outputUnit) + ",");
                        deadbandLine += (string.Format("{0} {1}", StringsManager.GetString("DRADETO_Task_SwitchTest_DeadBand"), outputUnit) + ",");
                        foreach (TContactResultPointList resultPointlist in result.ResultData.ContactResultPointLists)
                        {
                            IError error = result.DUTInstrument.ErrorInfo;
                            if (result.DUTInstrument is DoubleContactSwitchInstrument && resultPointlist.Equals(result.ResultData.ContactResultPointLists[1]))
                            {
                                error = (result.DUTInstrument as DoubleContactSwitchInstrument).SecondErrorInfo;
                            }

                            SwitchErrorResults errorResults = error.CalculateContactErrors(resultPointlist.List);
                            setpointErrorLine = setpointErrorLine + (errorResults.SetpointError.ToString() + ",");
                            deadbandLine = deadbandLine + (errorResults.Deadband.ToString() + ",");
                        }

                        sb.Append(setpointErrorLine + "\n");
                        sb.Append(deadbandLine + "\n");
                    }
                }
            }
            return sb.ToString();
        }

        #endregion

        /// <summary>
        /// Export needs the removable disk mounted at Hard Disk (the folder it writes to); without it, only a message
        /// appears. Any exception from Export, including on file creation, shows the export-failed
        /// message instead of leaving the handler.
        /// </summary>
        private void btnExport_Tapped(object sender, EventArgs e)
        {
            try
            {
                // The relative path resolves against the process's current directory.
                if (Directory.Exists("Hard Disk"))
                {
                    // Export can write one or two files. The success message follows only when it
                    // returns without throwing.
                    Export(_result);
                    IMessageBox.Show(StringsManager.GetString("DRADETO_Apps_ExportSuccess"), StringsManager.GetString("DRADETO_Apps_ExportData"), MessageBoxButtons.OK, MessageBoxIcon.Information, 5000);
                }
                else
                {
                    IMessageBox.Show(StringsManager.GetString("DRADETO_Apps_USBNotFound"), StringsManager.GetString("DRADETO_Apps_ExportData"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }
            }
            catch
            {
                IMessageBox.Show(StringsManager.GetString("DRADETO_Apps_ExportFailed"), StringsManager.GetString("DRADETO_Apps_ExportData"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        public static string GetResultCsvDataRTD(TResult result)
        {
            // CSV of the dial part of an RTD dial gauge result: the dial general section, dial
            // detail sections for process lists 0 and 1, then the contact detail. Export writes it
            // to the _RTD_ file.
            StringBuilder sb = new StringBuilder();

            sb.Append(CreateRTDDialPartGeneralTableCsv(result));
            if (result.ResultData.ProcessResultPointLists.Count > 0 && result.ResultData.ProcessResultPointLists[0] != null)
            {
                sb.Append(CreateResultRTDDialPartDataTableCsv(result, result.DUTInstrument.ErrorInfo, result.ResultData.ProcessResultPointLists[0], result.DUTInstrument.InputInfo.UnitText, result.DUTInstrument.OutputInfo.UnitText));
                if (result.ResultData.ProcessResultPointLists.Count > 1 && result.ResultData.ProcessResultPointLists[1] != null)
                {
                    sb.Append(CreateResultRTDDialPartDataTableCsv(result, (result.DUTInstrument as DigitGaugeInstrument).AnalogErrorInfo, result.ResultData.ProcessResultPointLists[1], result.DUTInstrument.InputInfo.UnitText, (result.DUTInstrument as DigitGaugeInstrument).AnalogOutputInfo.UnitText));
                }
            }

            if (result.ResultData.ContactResultPointLists.Count > 0)
            {
                int listCount = result.ResultData.ContactResultPointLists.Count;

                if (listCount <= 0) return sb.ToString();

                if (listCount == 1)
                {
                    sb.Append(StringsManager.GetString("DRADETO_Task_Result_DetailData") + "\n");
                }
                else
                {
                    sb.Append(StringsManager.GetString("DRADETO_Task_Result_DetailData") + "\n");
                }

                string outputUnit = result.DUTInstrument.OutputInfo.UnitText;

                sb.Append(string.Format("{0} {1}", StringsManager.GetString("DRADETO_Task_Setpoint"), outputUnit) + ","
                    + (listCount >= 1 ? TContactResultPointList.GetSetpointValue(result.ResultData.ContactResultPointLists[0].List).ToString() : string.Empty) + ", ,"
                    + (listCount >= 2 ? TContactResultPointList.GetSetpointValue(result.ResultData.ContactResultPointLists[1].List).ToString() : string.Empty) + "\n");
                
                    // Here the repeats header names two open/close pairs, whatever the list count.
                    sb.Append(StringsManager.GetString("DRADETO_Task_Repeats") + ","
                + string.Format("{0} {1}", StringsManager.GetString("DRADETO_Task_SwitchTest_Open"), outputUnit) + ","
                + string.Format("{0} {1}", StringsManager.GetString("DRADETO_Task_SwitchTest_Close"), outputUnit) + ","
                + string.Format("{0} {1}", StringsManager.GetString("DRADETO_Task_SwitchTest_Open"), outputUnit) + ","
                + string.Format("{0} {1}", StringsManager.GetString("DRADETO_Task_SwitchTest_Close"), outputUnit) + "\n");
                

                // maxRepeats is the largest list Count and at least 1; repeat lines and summary
                // lines follow as in GetResultCsvData.
                int maxRepeats = 1;
                foreach (TContactResultPointList resultPointlist in result.ResultData.ContactResultPointLists)
                {
                    if (maxRepeats < resultPointlist.Count) maxRepeats = resultPointlist.Count;
                }

                for (int i = 0; i < maxRepeats; i++)
                {
                    sb.Append((i + 1).ToString() + ",");
                    foreach (TContactResultPointList resultPointlist in result.ResultData.ContactResultPointLists)
                    {
                        TContactResultPoint point = resultPointlist[i, SwitchStatus.Open];
                        sb.Append(point != null ? point.ActionValue.ToString() : string.Empty);
                        sb.Append(",");

                        point = resultPointlist[i, SwitchStatus.Close];
                        sb.Append(point != null ? point.ActionValue.ToString() : string.Empty);
                        sb.Append(",");
                    }
                    sb.Append("\n");
                }
                string setpointErrorLine = string.Empty;
                string deadbandLine = string.Empty;
                string repeatabilityLine = string.Empty;
                if (maxRepeats > 1)
                {
                    setpointErrorLine += (string.Format("{0} {1}", StringsManager.GetString("DRADETO_Task_SwitchTest_SetpointError"), outputUnit) + ",");
                    deadbandLine += (string.Format("{0} {1}", StringsManager.GetString("DRADETO_Task_SwitchTest_DeadBand"), outputUnit) + ",");
                    repeatabilityLine += (string.Format("{0} {1}", StringsManager.GetString("DRADETO_Task_Result_Repeatbility"), outputUnit) + ",");
                    foreach (TContactResultPointList resultPointlist in result.ResultData.ContactResultPointLists)
                    {
                        IError error = result.DUTInstrument.ErrorInfo;
                        if (result.DUTInstrument is DoubleContactSwitchInstrument && resultPointlist.Equals(result.ResultData.ContactResultPointLists[1]))
                        {
                            error = (result.DUTInstrument as DoubleContactSwitchInstrument).SecondErrorInfo;
                        }

                        SwitchErrorResults errorResults = error.CalculateContactErrors(resultPointlist.List);

                        repeatabilityLine = repeatabilityLine + (errorResults.RepeatabilityError.ToString() + ",");
                        setpointErrorLine = setpointErrorLine + (errorResults.SetpointError.ToString() + ",");
                        deadbandLine = deadbandLine + (errorResults.Deadband.ToString() + ",");
                    }
                    sb.Append(setpointErrorLine + "\n");
                    sb.Append(deadbandLine + "\n");
                    sb.Append(repeatabilityLine + "\n");
                }
                else
                {
                    setpointErrorLine += (string.Format("{0} {1}", StringsManager.GetString("DRADETO_Task_SwitchTest_SetpointError"), outputUnit) + ",");
                    deadbandLine += (string.Format("{0} {1}", StringsManager.GetString("DRADETO_Task_SwitchTest_DeadBand"), outputUnit) + ",");
                    foreach (TContactResultPointList resultPointlist in result.ResultData.ContactResultPointLists)
                    {
                        IError error = result.DUTInstrument.ErrorInfo;
                        if (result.DUTInstrument is DoubleContactSwitchInstrument && resultPointlist.Equals(result.ResultData.ContactResultPointLists[1]))
                        {
                            error = (result.DUTInstrument as DoubleContactSwitchInstrument).SecondErrorInfo;
                        }

                        SwitchErrorResults errorResults = error.CalculateContactErrors(resultPointlist.List);
                        setpointErrorLine = setpointErrorLine + (errorResults.SetpointError.ToString() + ",");
                        deadbandLine = deadbandLine + (errorResults.Deadband.ToString() + ",");
                    }

                    sb.Append(setpointErrorLine + "\n");
                    sb.Append(deadbandLine + "\n");
                }
            }

            return sb.ToString();
        }
        /// <summary>
        /// 创建一次流程的结果数据显示表格。
        /// </summary>
        public static string CreateResultRTDDialPartDataTableCsv(TResult result, IError ierror, TProcessResultPointList processResultPointList, string inputUnit, string outputUnit)
        {
            // CSV form of the dial detail table: five columns when the maximum error is a
            // TReadingError and four otherwise, then up to three repeats of secondary readings.
            int columns = 0;

            StringBuilder sb = new StringBuilder();

            bool existResultError = false;
            MultiErrorResults errorResults = ierror.CalculateErrors(processResultPointList);
            if (errorResults.MaxError.Error != null && errorResults.MaxError.Error is TReadingError)
            {
                existResultError = true;
            }

            if (existResultError)
            {
                columns = 5;
                sb.Append(StringsManager.GetString("DRADETO_Task_Result_DetailData") + string.Format(" {0}", (ierror as TErrorInfo).ResultErrorUnitText) + "\n");
                sb.Append(string.Format("{0} {1}", StringsManager.GetString("DRADETO_Task_Setpoint"), inputUnit) + ","
                        + string.Format("{0} {1}", StringsManager.GetString("DRADETO_Calibration_Corrected"), inputUnit) + ","
                        + string.Format("{0} {1}", StringsManager.GetString("DRADETO_Task_Output_Indication"), outputUnit) + ","
                        + string.Format("{0} {1}", StringsManager.GetString("DRADETO_Task_Error"), (ierror as TErrorInfo).ResultErrorUnitText) + ","
                        + string.Format("{0} {1}", StringsManager.GetString("DRADETO_Task_Tolerance"), (ierror as TErrorInfo).ResultErrorUnitText) + "\n");
            }
            else
            {
                columns = 4;
                sb.Append(StringsManager.GetString("DRADETO_Task_Result_DetailData") + string.Format(" {0}", (ierror as TErrorInfo).ResultErrorUnitText) + "\n");
                string unit = (ierror as TErrorInfo).ResultErrorUnitText;

                sb.Append(string.Format("{0} {1}", StringsManager.GetString("DRADETO_Task_Setpoint"), inputUnit) + ","
                        + string.Format("{0} {1}", StringsManager.GetString("DRADETO_Calibration_Corrected"), inputUnit) + ","
                        + string.Format("{0} {1}", StringsManager.GetString("DRADETO_Task_Output_Indication"), outputUnit) + ","
                        + string.Format("{0} {1}", StringsManager.GetString("DRADETO_Task_Error"), unit) + "\n");
            }


            RTDDialGaugeInstrument rtdInstrument = result.DUTInstrument as RTDDialGaugeInstrument;
            // Per-point errors use the dial error info rather than ierror, which only chooses the
            // layout.
            IError error = rtdInstrument.DialErrorInfo;

            if (result.DUTInstrument is RTDDialGaugeInstrument)
            {
                for (int index = 0; index < processResultPointList.Count && index < 3; index++)
                {
                    List<TProcessResultPoint> points = processResultPointList[index];
                    sb.Append(string.Format("{0} {1}\n", StringsManager.GetString("DRADETO_Task_Repeats"), index + 1));

                    foreach (TProcessResultPoint point in points)
                    {
                        var p = point.SecondlyResultPoint;
                        // A missing secondary reading ends the current repeat's points; the next
                        // repeat still starts.
                        if (p == null)
                        {
                            break;
                        }
                        if (p.ReadingCount > 1 && p.InputProcessValues != null && p.OutputProcessValues != null)
                        {
                            sb.Append(p.SetValue.ToString() + ","
                            + p.InputProcessValues[0].ToString() + "," 
                            + p.OutputProcessValues[0].ToString() + ",");

                            // The error uses the secondary point's InputValue and OutputValue, as
                            // in the on-screen table.
                            ErrorResult pointError = error.CalculateError(p.SetValue, p.InputValue, p.OutputValue);
                            if (columns >= 5 && !existResultError)
                            {
                                sb.Append(pointError.AbsErrorValue.ToString() + "," + pointError.ResultErrorValueText + "\n");
                            }
                            else if (columns >= 5 && existResultError)
                            {
                                sb.Append(pointError.ResultErrorValueText + "," + pointError.Tolerance.ToString() + "\n");
                            }
                            else
                            {
                                sb.Append(pointError.ResultErrorValueText + "\n");
                            }

                            for (int i = 1; i < p.ReadingCount; i++)
                            {
                                sb.Append(string.Empty + "," + (i < p.InputProcessValues.Count ? p.InputProcessValues[i].ToString() : string.Empty) + "," 
                                    + (i < p.OutputProcessValues.Count ? p.OutputProcessValues[i].ToString() : string.Empty) + "\n");
                            }
                        }
                        else
                        {
                            sb.Append(p.SetValue.ToString() + "," 
                            + p.InputValue.ToString() + "," 
                            + p.OutputValue.ToString() + ",");

                            ErrorResult pointError = error.CalculateError(p.SetValue, p.InputValue, p.OutputValue);
                            if (columns >= 5 && !existResultError)
                            {
                                sb.Append(pointError.AbsErrorValue.ToString() + "," + pointError.ResultErrorValueText + "\n");
                            }
                            else if (columns >= 5 && existResultError)
                            {
                                sb.Append(pointError.ResultErrorValueText + "," + pointError.Tolerance.ToString() + "\n");
                            }
                            else
                            {
                                sb.Append(pointError.ResultErrorValueText + "\n");
                            }
                        }
                    }
                }
            }
            return sb.ToString();
        }


        public static string CreateRTDDialPartGeneralTableCsv(TResult result)
        {
            // CSV form of CreateRTDDialPartGeneralTableControls: info lines, indication figures
            // from the secondary readings and, for a second list, from the analog error info, then
            // the standards.
            StringBuilder sb = new StringBuilder();

            sb.Append(StringsManager.GetString("DRADETO_Task_BasicInfo") + "\n");
            sb.Append(StringsManager.GetString("DRADETO_Task_SN") + "," + result.DUTInstrument.SN + ","
                + StringsManager.GetString("DRADETO_Task_Range") + "," + result.DUTInstrument.InputInfo.ToString() + "\n");

            sb.Append(StringsManager.GetString("DRADETO_Task_Owner") + "," + result.DUTInstrument.Owner + "\n");

            sb.Append(StringsManager.GetString("DRADETO_Task_Temperature") + "," 
                + string.Format("{0}{1}", result.Task.TestInfo.Temperature, result.Task.TestInfo.TemperatureUnit.Name) + ","
                + StringsManager.GetString("DRADETO_Task_Humidity") + "," + string.Format("{0}%RH", result.Task.TestInfo.Humidity) + "\n");

            sb.Append(StringsManager.GetString("DRADETO_RecordCommonOperator") + "," + result.Operator + ","
                    + StringsManager.GetString("DRADETO_Task_ExecDateTime") + "," + DateTimeEx.ToDateTimeString(result.ExecuteDateTime, " ") + "\n");
                
            sb.Append(StringsManager.GetString("DRADETO_Task_ResultType") + "," + StringsManager.GetString(EnumDescription.GetEnumDescription(result.ResultType)) + "\n");

            if (result.ResultData.ProcessResultPointLists.Count > 0)
            {
                TProcessResultPointList processPointList = result.ResultData.ProcessResultPointLists[0];
                RTDDialGaugeInstrument rtdInstrument = result.DUTInstrument as RTDDialGaugeInstrument;
                IError error = rtdInstrument.DialErrorInfo;
                if (processPointList.Count > 0)
                {
                    // Built as in the on-screen version: each slot is replaced with the point's
                    // SecondlyResultPoint before the errors are computed.
                    TProcessResultPointList dialPointList = new TProcessResultPointList(processPointList);
                    for (int i = 0; i < processPointList.Lists.Count; i++)
                    {
                        for (int j = 0; j < processPointList.Lists[i].Count; j++)
                        {
                            dialPointList.Lists[i][j] = processPointList[i][j].SecondlyResultPoint;
                        }
                    }
                    MultiErrorResults results = error.CalculateErrors(dialPointList);

                    sb.Append(StringsManager.GetString("DRADETO_Task_Result_IndicationTestResults") + "\n");
                    if (results.MaxError.Error != null)
                    {
                        if (results.MaxError.Error is TReadingError)
                        {
                            sb.Append(StringsManager.GetString("DRADETO_Task_Tolerance") + "," + results.MaxError.Error.ToString() + "\n");
                        }
                        else
                        {
                            sb.Append(StringsManager.GetString("DRADETO_Task_Tolerance") + "," + results.MaxError.Error.ToString() + "," 
                                + StringsManager.GetString("DRADETO_Task_MaxError") + "," + results.MaxError.ResultErrorText + "\n");
                        }
                    }
                    else
                    {
                        sb.Append(StringsManager.GetString("DRADETO_Task_Tolerance") + ",-----,"
                            + StringsManager.GetString("DRADETO_Task_MaxError") + ",-----\n");
                    }
                    sb.Append(StringsManager.GetString("DRADETO_Task_Result_MaxHysteresis") + "," + results.MaxHysteresis.ResultErrorText + ","
                        + StringsManager.GetString("DRADETO_Task_Result_Repeatbility") + "," + results.RepeatabilityError.ResultErrorText + "\n");
                }
                // A second list that isn't null is evaluated as recorded with the analog error
                // info of a DigitGaugeInstrument.
                if (result.ResultData.ProcessResultPointLists.Count > 1 && result.ResultData.ProcessResultPointLists[1] != null)
                {
                    processPointList = result.ResultData.ProcessResultPointLists[1];
                    error = (result.DUTInstrument as DigitGaugeInstrument).AnalogErrorInfo;
                    if (processPointList.Count > 0)
                    {
                        MultiErrorResults results = error.CalculateErrors(processPointList);

                        sb.Append(StringsManager.GetString("DRADETO_Task_Result_IndicationTestResults") + "\n");
                        if (results.MaxError.Error != null)
                        {
                            if (results.MaxError.Error is TReadingError)
                            {
                                sb.Append(StringsManager.GetString("DRADETO_Task_Tolerance") + "," + results.MaxError.Error.ToString() + "\n");
                            }
                            else
                            {
                                sb.Append(StringsManager.GetString("DRADETO_Task_Tolerance") + "," + results.MaxError.Error.ToString() + ","
                                    + StringsManager.GetString("DRADETO_Task_MaxError") + "," + results.MaxError.ResultErrorText + "\n");
                            }
                        }
                        else
                        {
                            sb.Append(StringsManager.GetString("DRADETO_Task_Tolerance") + ",-----," + StringsManager.GetString("DRADETO_Task_MaxError") + ",-----\n");
                        }

                        sb.Append(StringsManager.GetString("DRADETO_Task_Result_MaxHysteresis") + "," + results.MaxHysteresis.ResultErrorText
                            + "," + StringsManager.GetString("DRADETO_Task_Result_Repeatbility") + "," + results.RepeatabilityError.ResultErrorText + "\n");
                    }
                }
            }

            // 显示标准器
            if (result.Standards.Count > 0)
            {
                // Standards section: a title line, a header line, then one serial-number and range
                // line per standard.
                sb.Append(StringsManager.GetString("DRADETO_Task_Result_Standards") + "\n");
                sb.Append(StringsManager.GetString("DRADETO_Task_StandardSN") + "," + StringsManager.GetString("DRADETO_Task_StandardInfo") + "\n");

                for (int i = 0; i < result.Standards.Count; i++)
                {
                    sb.Append(result.Standards[i].Sn + "," + result.Standards[i].Range + "\n");
                }
            }
            return sb.ToString();
        }
    }
}
