/*
 * Renders a test result as a list of page bitmaps, each a bordered table of text rows.
 * InitializePages chooses a set of row builders by instrument type, joins all their LineInfo rows
 * in print order, cuts them into page-sized chunks with SplitLineInfos and draws each chunk. A
 * LineInfo is a row of TxtInfo cells, and each cell carries its own text, colour and width. Every
 * row layout adds up to 660 times scaleX, which is the width of the frame drawn around each page,
 * so cells end on the right border. All members are static and share no state between calls.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using SYLAVIO.Core.Module;
using SYLAVIO.Documenting.Errors;
using SYLAVIO.Documenting.Instruments;
using SYLAVIO.Documenting.Results;
using SYLAVIO.Resources;
using SYLAVIO.Resources.Themes;
using SYLAVIO.Windows.Forms;
using SelreFen.Application.Core;
using SelreFen.Conversion;
using SelreFen.OS;

namespace SYLAVIO.UI.Documenting.Print
{

    /// <summary>
    /// Static helper that turns a TResult into print pages. The nested LineInfo and TxtInfo types
    /// hold one table row and one cell, and LineInfo.DrawLines is the only code that draws a row.
    /// </summary>
    public class PrintManager
    {
        #region Constructor

        /// <summary>
        /// The class keeps no state, and every other member is static, so printing does not need an
        /// instance.
        /// </summary>
        public PrintManager() { }

        #endregion Constructor

        /// <summary>
        /// Returns one Bitmap per page, each pageSize in pixels. scaleX and scaleY multiply every
        /// fixed distance, so a 1:1 base layout is stretched to the target resolution. All rows are
        /// built first, then split into pages, then drawn, and the caller owns the returned
        /// bitmaps. Example with scaleY 1 and a page 1169 high: top is 50, bottom is 1119, 1069 px
        /// can be drawn on, and with 40 px rows 26 rows fit on each page.
        /// </summary>
        public static List<Bitmap> InitializePages(TResult result, int scaleX, int scaleY, Size pageSize)
        {
            List<Bitmap> bitmap = new List<Bitmap>();

            // y坐标起始值
            int bottom = pageSize.Height - 50 * scaleY;
            // The top margin matches the y each page starts drawing at below. The bottom margin
            // only limits how many rows SplitLineInfos puts on a page.
            int top = 50 * scaleY;

            // 列宽
            int columnWidth = 165 * scaleX;
            // x坐标起始值
            int left = 55 * scaleX;
            // right is left plus four 165 columns, which is 715 at scale 1. Every row layout built
            // in this class adds its cell widths up to 660*scaleX, so the last cell ends exactly
            // on this frame line.
            int right = 55 * scaleX + columnWidth * 4;

            // Every row has this one fixed height, including rows whose cells hold two text lines
            // joined by a newline, so that text has to fit in 40*scaleY.
            int rowHeight = 40 * scaleY;

            Color textClr = Color.FromArgb(0, 0, 0);  // 文本颜色
            // The pen width grows with scaleY only, so horizontal and vertical strokes share one
            // width even when scaleX differs.
            Pen myPen = new Pen(textClr, 2f * scaleY);  // 画笔
            // The font size also follows scaleY, which keeps text height in step with row height.
            Font myFont = new Font("Arial", 12 * scaleY);// 字体

            // A flat list of every row on every page, in the order the table is printed.
            List<LineInfo> allLineInfos = new List<LineInfo>();

            // Switch instruments get the switch summary plus the switch contact detail. Any other
            // instrument goes through the general builders, which may add process detail tables
            // and contact detail.
            if (result.DUTInstrument is SwitchInstrument)
            {
                // The switch summary builder adds, in this order, basic info, one summary block
                // per setpoint and the standards table.
                allLineInfos = GetSwitchLinesInfo(result, scaleX);

                // Contact detail is added only when there are contact lists.
                // GetSwitchContactLinesInfo reads list 0, and it also reads list 1 whenever there
                // is more than one list.
                if (result.ResultData.ContactResultPointLists.Count > 0)
                {
                    // The contact detail rows go after the standards table built above.
                    List<LineInfo> resultSwitchDataLineInfos = GetSwitchContactLinesInfo(result, scaleX);
                    if (resultSwitchDataLineInfos.Count > 0)
                        allLineInfos.AddRange(resultSwitchDataLineInfos);
                }
            }
            else
            {
                // For a non-switch instrument this adds the header block, the indication and
                // setpoint summaries and the standards list.
                allLineInfos = GetGeneralLinesInfo(result, scaleX);

                // Slot 0 of ProcessResultPointLists is the main channel. A missing or null slot 0
                // skips all process detail here, including slot 1.
                if (result.ResultData.ProcessResultPointLists.Count > 0 && result.ResultData.ProcessResultPointLists[0] != null)
                {
                    // The main channel's detail table uses the instrument's ErrorInfo, its input
                    // unit and its output unit.
                    List<LineInfo> resultDataLineInfos = GetGeneralResultDataLineInfo(result, scaleX, result.DUTInstrument.ErrorInfo, result.ResultData.ProcessResultPointLists[0], result.DUTInstrument.InputInfo.UnitText, result.DUTInstrument.OutputInfo.UnitText);
                    if (resultDataLineInfos.Count > 0)
                        allLineInfos.AddRange(resultDataLineInfos);

                    // Slot 1 is read through DigitGaugeInstrument's AnalogErrorInfo and
                    // AnalogOutputInfo, which gives a second detail table for the analog output
                    // right after the first.
                    if (result.ResultData.ProcessResultPointLists.Count > 1 && result.ResultData.ProcessResultPointLists[1] != null)
                    {
                        List<LineInfo> analogResultDataLineInfos = GetGeneralResultDataLineInfo(result, scaleX, (result.DUTInstrument as DigitGaugeInstrument).AnalogErrorInfo, result.ResultData.ProcessResultPointLists[1], result.DUTInstrument.InputInfo.UnitText, (result.DUTInstrument as DigitGaugeInstrument).AnalogOutputInfo.UnitText);
                        if (analogResultDataLineInfos.Count > 0)
                            allLineInfos.AddRange(analogResultDataLineInfos);
                    }
                }

                // Contact detail comes after the process tables. GetContactResultDataLineInfo
                // handles one or two setpoints and adds its own error summary rows.
                if (result.ResultData.ContactResultPointLists.Count > 0)
                {
                    List<LineInfo> contactResultDataLineInfos = GetContactResultDataLineInfo(result, scaleX);
                    if (contactResultDataLineInfos.Count > 0)
                        allLineInfos.AddRange(contactResultDataLineInfos);
                }
            }

            // The space available is bottom minus top, so each page holds (bottom - top) /
            // rowHeight whole rows, and the leftover strip stays blank.
            List<List<LineInfo>> splitLineInfos = SplitLineInfos(allLineInfos, bottom - top, rowHeight);

            // Both summary builders always add the basic info rows, so there is at least one chunk
            // and therefore at least one page.
            foreach (List<LineInfo> item in splitLineInfos)
            {
                // Every page restarts at the top margin, and y then moves down one rowHeight per
                // row.
                int y = 50 * scaleY;

                #region Draw

               
                // Each page gets a new bitmap. It is added to the returned list and is not
                // disposed here.
                Bitmap image = new Bitmap(pageSize.Width, pageSize.Height);
                // This Graphics draws on the current page's bitmap only and is disposed once the
                // page is finished.
                Graphics g = Graphics.FromImage(image);

                // A new bitmap starts transparent, so clearing it to white gives a printable
                // background.
                g.Clear(Color.White);
                

                // 绘制外框
                g.DrawLine(myPen, left, y, right, y);
                // y坐标终点值
                int rowsBottom = y + rowHeight * item.Count;
                // The side borders run from the top line to the bottom of the last row on this
                // page, so a short last page gets a short frame. The row bottom lines close the
                // frame.
                g.DrawLine(myPen, left, y, left, rowsBottom);
                g.DrawLine(myPen, right, y, right, rowsBottom);

                foreach (LineInfo lineInfo in item)
                {
                    // Each row draws its own cells, inner separators and bottom line. Passing left
                    // and right lets it end its separators and bottom line at the frame.
                    lineInfo.DrawLines(g, left, y, right, rowHeight, myPen, myFont);
                    y += rowHeight;
                }

                // The Graphics is released before the next page starts, so only one Graphics is
                // open at a time.
                g.Dispose();
                #endregion

                bitmap.Add(image);
            }

            // The pen and font are shared by every page, so they are freed only after the last
            // page has been drawn.
            myPen.Dispose();
            myFont.Dispose();
            return bitmap;
        }

        /// <summary>
        /// Cuts the lines into consecutive chunks of drawYHeight / rowHeight rows and keeps their
        /// order. Example: 60 lines at 26 rows per page give chunks of 26, 26 and 8. An empty input
        /// returns a single empty chunk.
        /// </summary>
        private static List<List<LineInfo>> SplitLineInfos(List<LineInfo> lines, int drawYHeight, int rowHeight)
        {
            List<List<LineInfo>> splitLines = new List<List<LineInfo>>();
            // Integer division drops a partial row, so no row crosses the bottom margin. If the
            // height is under one row this value is 0: the first chunk stays empty and every line
            // then gets a chunk of its own.
            int linesCount = drawYHeight / rowHeight;
            // count is the 1-based number of the chunk being filled. Chunk count-1 takes the lines
            // with index below count*linesCount.
            int count = 1;
            splitLines.Add(new List<LineInfo>());

            for (int i = 0; i < lines.Count; i++)
            {

                // Lines arrive one at a time, so when the index reaches the end of the current
                // chunk exactly one new chunk is opened. For example, with 26 rows per page, index
                // 26 opens chunk 2.
                if (i < count * linesCount)
                {
                    splitLines[count - 1].Add(lines[i]);
                }
                else
                {
                    count += 1;
                    splitLines.Add(new List<LineInfo>());
                    splitLines[count - 1].Add(lines[i]);
                }
            }

            return splitLines;
        }

        /// <summary>
        /// Builds the summary part for non-switch instruments. It adds a header block of fixed
        /// four-column rows, then the indication results for each process channel, the per-setpoint
        /// contact results and the standards list. Every row adds up to 4 * columnWidth.
        /// </summary>
        private static List<LineInfo> GetGeneralLinesInfo(TResult result, int scaleX)
        {
            Color textClr = Color.FromArgb(0, 0, 0);  // 文本颜色
            // Four equal 165 columns make the 660 base width, and merged cells use multiples of
            // it.
            int columnWidth = 165 * scaleX;

            List<LineInfo> lineInfos = new List<LineInfo>();

            #region Task_BasicInfo

            // Section title rows span all four columns.
            lineInfos.Add(new LineInfo(new TxtInfo(StringsManager.GetString("DRADETO_Task_BasicInfo"), textClr, columnWidth * 4)));
            // Label-value pairs: cells 1 and 3 hold localized labels, and cells 2 and 4 hold the
            // values.
            lineInfos.Add(new LineInfo(new TxtInfo(StringsManager.GetString("DRADETO_Task_SN"), textClr, columnWidth),
                                        new TxtInfo(result.DUTInstrument.SN, textClr, columnWidth),
                                        new TxtInfo(StringsManager.GetString("DRADETO_Task_Range"), textClr, columnWidth),
                                        new TxtInfo(result.DUTInstrument.InputInfo.ToString(), textClr, columnWidth)));
            // The owner value takes the remaining three columns because it has no partner field.
            lineInfos.Add(new LineInfo(new TxtInfo(StringsManager.GetString("DRADETO_Task_Owner"), textClr, columnWidth),
                                        new TxtInfo(result.DUTInstrument.Owner, textClr, columnWidth * 3)));
            // Temperature prints as the value followed by the unit's Name with no space between
            // them. Humidity always gets the %RH suffix.
            lineInfos.Add(new LineInfo(new TxtInfo(StringsManager.GetString("DRADETO_Task_Temperature"), textClr, columnWidth),
                                        new TxtInfo(string.Format("{0}{1}", result.Task.TestInfo.Temperature, result.Task.TestInfo.TemperatureUnit.Name), textClr, columnWidth),
                                        new TxtInfo(StringsManager.GetString("DRADETO_Task_Humidity"), textClr, columnWidth),
                                        new TxtInfo(string.Format("{0}%RH", result.Task.TestInfo.Humidity), textClr, columnWidth)));
            lineInfos.Add(new LineInfo(new TxtInfo(StringsManager.GetString("DRADETO_RecordCommonOperator"), textClr, columnWidth),
                                        new TxtInfo(result.Operator, textClr, columnWidth),
                                        new TxtInfo(StringsManager.GetString("DRADETO_Task_ExecDateTime"), textClr, columnWidth),
                                        new TxtInfo(result.ExecuteDateTime.ToDateTimeString(), textClr, columnWidth)));
            // The result type's enum description is used as a resource key, so the printed text is
            // localized.
            lineInfos.Add(new LineInfo(new TxtInfo(StringsManager.GetString("DRADETO_Task_ResultType"), textClr, columnWidth),
                                        new TxtInfo(StringsManager.GetString(result.ResultType.GetEnumDescription()), textClr, columnWidth * 3)));

            #endregion Task_BasicInfo

            #region Task_Result_IndicationTestResults

            if (result.ResultData.ProcessResultPointLists.Count > 0)
            {
                // Slot 0 is the main channel, and its errors are judged with the instrument's
                // ErrorInfo.
                TProcessResultPointList resultList = result.ResultData.ProcessResultPointLists[0];
                IError ierror = result.DUTInstrument.ErrorInfo;
                // A null slot 0 is skipped here as in InitializePages.
                if (resultList != null && resultList.Count > 0)
                {
                    // CalculateErrors returns the maximum error, the maximum hysteresis and the
                    // repeatability for the whole channel. Each has an IsOver flag that turns its
                    // value red.
                    MultiErrorResults errorResults = ierror.CalculateErrors(resultList);

                    lineInfos.Add(new LineInfo(new TxtInfo(StringsManager.GetString("DRADETO_Task_Result_IndicationTestResults"), textClr, columnWidth * 4)));

                    // When the maximum error carries no error definition, both the tolerance cell
                    // and the maximum error cell show dashes.
                    if (errorResults.MaxError.Error != null)
                    {
                        // For a reading-type error, the tolerance text spans three columns and no
                        // separate maximum error cell is printed.
                        if (errorResults.MaxError.Error is TReadingError)
                            lineInfos.Add(new LineInfo(new TxtInfo(StringsManager.GetString("DRADETO_Task_Tolerance"), textClr, columnWidth),
                                                     new TxtInfo(errorResults.MaxError.Error.ToString(), textClr, columnWidth * 3)));
                        else
                            lineInfos.Add(new LineInfo(new TxtInfo(StringsManager.GetString("DRADETO_Task_Tolerance"), textClr, columnWidth),
                                                         new TxtInfo(errorResults.MaxError.Error.ToString(), textClr, columnWidth),
                                                         new TxtInfo(StringsManager.GetString("DRADETO_Task_MaxError"), textClr, columnWidth),
                                                         new TxtInfo(errorResults.MaxError.ResultErrorText, errorResults.MaxError.IsOver ? Color.Red : textClr, columnWidth)));
                    }
                    else
                        lineInfos.Add(new LineInfo(new TxtInfo(StringsManager.GetString("DRADETO_Task_Tolerance"), textClr, columnWidth),
                                                        new TxtInfo("-----", textClr, columnWidth),
                                                        new TxtInfo(StringsManager.GetString("DRADETO_Task_MaxError"), textClr, columnWidth),
                                                        new TxtInfo("-----", textClr, columnWidth)));

                    // Once a channel has points, the hysteresis and repeatability row is always
                    // added, and each value is red when it is over its limit.
                    lineInfos.Add(new LineInfo(new TxtInfo(StringsManager.GetString("DRADETO_Task_Result_MaxHysteresis"), textClr, columnWidth),
                                                        new TxtInfo(errorResults.MaxHysteresis.ResultErrorText, errorResults.MaxHysteresis.IsOver ? Color.Red : textClr, columnWidth),
                                                        new TxtInfo(StringsManager.GetString("DRADETO_Task_Result_Repeatbility"), textClr, columnWidth),
                                                        new TxtInfo(errorResults.RepeatabilityError.ResultErrorText, errorResults.RepeatabilityError.IsOver ? Color.Red : textClr, columnWidth)));
                }
                // The analog channel repeats the same summary using the DigitGaugeInstrument's
                // AnalogErrorInfo. Its title row uses the same resource text as the main
                // channel's.
                if (result.ResultData.ProcessResultPointLists.Count > 1 && result.ResultData.ProcessResultPointLists[1] != null)
                {
                    resultList = result.ResultData.ProcessResultPointLists[1];
                    ierror = (result.DUTInstrument as DigitGaugeInstrument).AnalogErrorInfo;

                    // An empty analog list adds no rows, not even a title.
                    if (resultList.Count > 0)
                    {
                        MultiErrorResults errorResults = ierror.CalculateErrors(resultList);
                        lineInfos.Add(new LineInfo(new TxtInfo(StringsManager.GetString("DRADETO_Task_Result_IndicationTestResults"), textClr, columnWidth * 4)));

                        if (errorResults.MaxError.Error != null)
                        {
                            if (errorResults.MaxError.Error is TReadingError)
                                lineInfos.Add(new LineInfo(new TxtInfo(StringsManager.GetString("DRADETO_Task_Tolerance"), textClr, columnWidth),
                                                         new TxtInfo(errorResults.MaxError.Error.ToString(), textClr, columnWidth * 3)));
                            else
                                lineInfos.Add(new LineInfo(new TxtInfo(StringsManager.GetString("DRADETO_Task_Tolerance"), textClr, columnWidth),
                                                             new TxtInfo(errorResults.MaxError.Error.ToString(), textClr, columnWidth),
                                                             new TxtInfo(StringsManager.GetString("DRADETO_Task_MaxError"), textClr, columnWidth),
                                                             new TxtInfo(errorResults.MaxError.ResultErrorText, errorResults.MaxError.IsOver ? Color.Red : textClr, columnWidth)));
                        }
                        else
                            lineInfos.Add(new LineInfo(new TxtInfo(StringsManager.GetString("DRADETO_Task_Tolerance"), textClr, columnWidth),
                                                            new TxtInfo("-----", textClr, columnWidth),
                                                            new TxtInfo(StringsManager.GetString("DRADETO_Task_MaxError"), textClr, columnWidth),
                                                            new TxtInfo("-----", textClr, columnWidth)));

                        lineInfos.Add(new LineInfo(new TxtInfo(StringsManager.GetString("DRADETO_Task_Result_MaxHysteresis"), textClr, columnWidth),
                                                            new TxtInfo(errorResults.MaxHysteresis.ResultErrorText, errorResults.MaxHysteresis.IsOver ? Color.Red : textClr, columnWidth),
                                                            new TxtInfo(StringsManager.GetString("DRADETO_Task_Result_Repeatbility"), textClr, columnWidth),
                                                            new TxtInfo(errorResults.RepeatabilityError.ResultErrorText, errorResults.RepeatabilityError.IsOver ? Color.Red : textClr, columnWidth)));
                    }
                }
            }

            #endregion Task_Result_IndicationTestResults

            #region Task_Result_SetpointTestResults

            // Adds one block per contact list, in list order: a title naming the setpoint, then
            // the tolerance and setpoint error row, then the deadband and repeatability row.
            if (result.ResultData.ContactResultPointLists.Count > 0)
            {
                foreach (TContactResultPointList resultSwitchData in result.ResultData.ContactResultPointLists)
                {
                    // Every contact list here is judged with the instrument's main ErrorInfo
                    // through CalculateContactErrors.
                    IError ierror = result.DUTInstrument.ErrorInfo;
                    // The setpoint comes from the list's own data. The title prints it with that
                    // value's decimal count, followed by the input unit.
                    TValue setpointValue = TContactResultPointList.GetSetpointValue(resultSwitchData.List);
                    SwitchErrorResults errorResults = ierror.CalculateContactErrors(resultSwitchData.List);

                    lineInfos.Add(new LineInfo(new TxtInfo(string.Format("({0}{1}){2}", TextConverter.Format(setpointValue, setpointValue.Decimals, false), result.DUTInstrument.InputInfo.UnitText, StringsManager.GetString("DRADETO_Task_Result_SetpointTestResults")), textClr, columnWidth * 4)));

                    // The tolerance text is shown as it is, and only the setpoint error can turn
                    // red.
                    lineInfos.Add(new LineInfo(new TxtInfo(StringsManager.GetString("DRADETO_Task_Tolerance"), textClr, columnWidth),
                                                    new TxtInfo(errorResults.SetpointError.ToleranceText, textClr, columnWidth),
                                                    new TxtInfo(StringsManager.GetString("DRADETO_Task_SwitchTest_SetpointError"), textClr, columnWidth),
                                                    new TxtInfo(errorResults.SetpointError.ResultErrorText, errorResults.SetpointError.IsOver ? Color.Red : textClr, columnWidth)));

                    lineInfos.Add(new LineInfo(new TxtInfo(StringsManager.GetString("DRADETO_Task_SwitchTest_DeadBand"), textClr, columnWidth),
                                                    new TxtInfo(errorResults.Deadband.ResultErrorText, errorResults.Deadband.IsOver ? Color.Red : textClr, columnWidth),
                                                    new TxtInfo(StringsManager.GetString("DRADETO_Task_Result_Repeatbility"), textClr, columnWidth),
                                                    new TxtInfo(errorResults.RepeatabilityError.ResultErrorText, errorResults.RepeatabilityError.IsOver ? Color.Red : textClr, columnWidth)));
                }
            }

            #endregion Task_Result_SetpointTestResults


            #region Task_Result_Standards

            // Standards are listed only when there is at least one: a header row, a column label
            // row, then one row per standard with its serial number and its range text across
            // three columns.
            if (result.Standards.Count > 0)
            {
                lineInfos.Add(new LineInfo(new TxtInfo(StringsManager.GetString("DRADETO_Task_Result_Standards"), textClr, columnWidth * 4)));

                lineInfos.Add(new LineInfo(new TxtInfo(StringsManager.GetString("DRADETO_Task_StandardSN"), textClr, columnWidth),
                                           new TxtInfo(StringsManager.GetString("DRADETO_Task_StandardInfo"), textClr, columnWidth * 3)));

                for (int i = 0; i < result.Standards.Count; i++)
                {

                    lineInfos.Add(new LineInfo(new TxtInfo(result.Standards[i].Sn, textClr, columnWidth),
                                               new TxtInfo(result.Standards[i].Range, textClr, columnWidth * 3)));
                }
            }

            #endregion Task_Result_Standards


            return lineInfos;
        }

        /// <summary>
        /// Builds the detail table for one process channel: a title with the result error unit, a
        /// column header row, then up to three repeats, each with a heading row and one row per
        /// point or per reading. There are three layouts: transmitter (set, corrected, output,
        /// absolute error, result error), reading tolerance (set, corrected, output, error,
        /// tolerance) and a plain four-column one.
        /// </summary>
        private static List<LineInfo> GetGeneralResultDataLineInfo(TResult result, int scaleX, IError ierror, TProcessResultPointList processResultPointList, string inputUnit, string outputUnit)
        {
            Color textClr = Color.FromArgb(0, 0, 0);  // 文本颜色
            List<LineInfo> lineInfos = new List<LineInfo>();

            int column1Width, column2Width, column3Width, column4Width, column5Width;
            // Together, hasTolerance and column5Width choose the layout that every data row below
            // uses.
            bool hasTolerance = false;


            // These channel-wide errors are computed only to decide the layout; the error for each
            // point is computed again in the loop below.
            MultiErrorResults errorResults = ierror.CalculateErrors(processResultPointList);
            // Only reading-type errors carry a per-point tolerance, so only that case adds a
            // tolerance column; a transmitter keeps its absolute and result error columns.
            if (errorResults.MaxError.Error != null && errorResults.MaxError.Error is TReadingError && !(result.DUTInstrument is TransmitterInstrument))
                hasTolerance = true;

            //Task_Result_DetailData
            if (result.DUTInstrument is TransmitterInstrument)
            {
                // Four 135 columns plus one 120 column make 660, the same width as the frame.
                column4Width = 135 * scaleX;
                column1Width = column4Width;
                column2Width = column4Width;
                column3Width = column4Width;
                column5Width = 120 * scaleX;

                // The cast to TErrorInfo supplies the unit texts, and the title gets the result
                // error unit appended after a space.
                lineInfos.Add(new LineInfo(new TxtInfo(StringsManager.GetString("DRADETO_Task_Result_DetailData") + string.Format(" {0}", ((TErrorInfo)ierror).ResultErrorUnitText), textClr,
                                                       column1Width + column2Width + column3Width + column4Width + column5Width)));

                // Each header cell holds a label and a unit on two lines, separated by the
                // newline.
                lineInfos.Add(new LineInfo(new TxtInfo(String.Format("{0}\n{1}", StringsManager.GetString("DRADETO_Task_Setpoint"), inputUnit), textClr, column1Width),
                                             new TxtInfo(String.Format("{0}\n{1}", StringsManager.GetString("DRADETO_Calibration_Corrected"), inputUnit), textClr, column2Width),
                                             new TxtInfo(String.Format("{0}\n{1}", StringsManager.GetString("DRADETO_Task_Output_Indication"), outputUnit), textClr, column3Width),
                                             new TxtInfo(String.Format("{0}\n{1}", StringsManager.GetString("DRADETO_Task_Error"), ((TErrorInfo)ierror).AbsoluteErrorUnitText), textClr, column4Width),
                                             new TxtInfo(String.Format("{0}\n{1}", StringsManager.GetString("DRADETO_Task_Error"), ((TErrorInfo)ierror).ResultErrorUnitText), textClr, column5Width)));

            }
            else
            {
                if (hasTolerance)
                {
                    // These are the same widths as the transmitter layout. Only the last two
                    // header cells differ: the error is in the result unit and column 5 is the
                    // tolerance.
                    column4Width = 135 * scaleX;
                    column1Width = column4Width;
                    column2Width = column4Width;
                    column3Width = column4Width;
                    column5Width = 120 * scaleX;

                    lineInfos.Add(new LineInfo(new TxtInfo(StringsManager.GetString("DRADETO_Task_Result_DetailData") + string.Format(" {0}", ((TErrorInfo)ierror).ResultErrorUnitText), textClr,
                                                          column1Width + column2Width + column3Width + column4Width + column5Width)));

                    lineInfos.Add(new LineInfo(new TxtInfo(String.Format("{0}\n{1}", StringsManager.GetString("DRADETO_Task_Setpoint"), inputUnit), textClr, column1Width),
                                                 new TxtInfo(String.Format("{0}\n{1}", StringsManager.GetString("DRADETO_Calibration_Corrected"), inputUnit), textClr, column2Width),
                                                 new TxtInfo(String.Format("{0}\n{1}", StringsManager.GetString("DRADETO_Task_Output_Indication"), outputUnit), textClr, column3Width),
                                                 new TxtInfo(String.Format("{0}\n{1}", StringsManager.GetString("DRADETO_Task_Error"), ((TErrorInfo)ierror).ResultErrorUnitText), textClr, column4Width),
                                                 new TxtInfo(String.Format("{0}\n{1}", StringsManager.GetString("DRADETO_Task_Tolerance"), ((TErrorInfo)ierror).ResultErrorUnitText), textClr, column5Width)));
                }
                else
                {

                    // Without a tolerance column, four 165-wide columns fill the 660 width.
                    // column5Width = 0 also marks this layout for the row builders below.
                    column4Width = 165 * scaleX;
                    column1Width = column4Width;
                    column2Width = column4Width;
                    column3Width = column4Width;
                    column5Width = 0;
                    string resultErrorUnit = ((TErrorInfo)ierror).ResultErrorUnitText;

                    // Here the title spans four columns, because column5Width is 0 and is left out
                    // of the sum.
                    lineInfos.Add(new LineInfo(new TxtInfo(StringsManager.GetString("DRADETO_Task_Result_DetailData") + string.Format(" {0}", ((TErrorInfo)ierror).ResultErrorUnitText), textClr,
                                                          column1Width + column2Width + column3Width + column4Width)));

                    lineInfos.Add(new LineInfo(new TxtInfo(String.Format("{0}\n{1}", StringsManager.GetString("DRADETO_Task_Setpoint"), inputUnit), textClr, column1Width),
                                                 new TxtInfo(String.Format("{0}\n{1}", StringsManager.GetString("DRADETO_Calibration_Corrected"), inputUnit), textClr, column2Width),
                                                 new TxtInfo(String.Format("{0}\n{1}", StringsManager.GetString("DRADETO_Task_Output_Indication"), outputUnit), textClr, column3Width),
                                                 new TxtInfo(String.Format("{0}\n{1}", StringsManager.GetString("DRADETO_Task_Error"), resultErrorUnit), textClr, column4Width)));
                }
            }

            //Task_Result_DetailDataList
            for (int i = 0; i < processResultPointList.Count && i < 3; i++)
            {
                // The loop above stops at three, so at most three repeats are printed and any
                // further repeat lists in the channel are left off the page.
                List<TProcessResultPoint> resultDataList = processResultPointList[i];

                // The repeat heading spans the whole table width. With column5Width at 0 the sum
                // is still 660.
                lineInfos.Add(new LineInfo(new TxtInfo(string.Format("{0} {1}", StringsManager.GetString("DRADETO_Task_Repeats"), i + 1), textClr, column1Width + column2Width + column3Width + column4Width + column5Width)));
                foreach (TProcessResultPoint resultData in resultDataList)
                {
                    // Computes one ErrorResult per point from its set, input and output values.
                    // Every reading row of that point reuses it, so the error cell and its colour
                    // are the same on each of those rows.
                    ErrorResult resultError = ierror.CalculateError(resultData.SetValue, resultData.InputValue, resultData.OutputValue);
                    // A point with stored per-reading values prints one row per reading, using
                    // index 0 to ReadingCount - 1 in both value arrays. Otherwise a single row
                    // shows the point's InputValue and OutputValue.
                    if (resultData.ReadingCount > 0 && resultData.InputProcessValues != null && resultData.OutputProcessValues != null)
                    {
                        // column5Width is zero only in the four-column layout. So a non-zero width
                        // without a tolerance means the transmitter layout, with absolute error
                        // and result error.
                        if (!hasTolerance && column5Width != 0)
                        {
                            // Transmitter layout: each reading row shows both the absolute error
                            // and the result error. An over-limit value takes the theme's
                            // AlarmTextClr, not the Color.Red used in the summary rows.
                            for (int j = 0; j < resultData.ReadingCount; j++)
                                lineInfos.Add(new LineInfo(new TxtInfo(resultData.SetValue.ToString(), textClr, column1Width),
                                                         new TxtInfo(resultData.InputProcessValues[j].ToString(), textClr, column2Width),
                                                         new TxtInfo(resultData.OutputProcessValues[j].ToString(), textClr, column3Width),
                                                         new TxtInfo(resultError.AbsErrorValue.ToString(), resultError.IsOver ? ThemesManager.Theme.AlarmTextClr : textClr, column4Width),
                                                         new TxtInfo(resultError.ResultErrorValueText, resultError.IsOver ? ThemesManager.Theme.AlarmTextClr : textClr, column5Width)));
                        }
                        else if (hasTolerance && column5Width != 0)
                        {
                            // Tolerance layout: the error goes in column 4, and the point's
                            // tolerance goes in column 5 in the normal text colour.
                            for (int j = 0; j < resultData.ReadingCount; j++)
                                lineInfos.Add(new LineInfo(new TxtInfo(resultData.SetValue.ToString(), textClr, column1Width),
                                                         new TxtInfo(resultData.InputProcessValues[j].ToString(), textClr, column2Width),
                                                         new TxtInfo(resultData.OutputProcessValues[j].ToString(), textClr, column3Width),
                                                         new TxtInfo(resultError.ResultErrorValueText, resultError.IsOver ? ThemesManager.Theme.AlarmTextClr : textClr, column4Width),
                                                         new TxtInfo(resultError.Tolerance.ToString(), textClr, column5Width)));
                        }
                        else
                        {
                            // Four-column layout: no fifth cell is passed, so the row has four
                            // cells.
                            for (int j = 0; j < resultData.ReadingCount; j++)
                                lineInfos.Add(new LineInfo(new TxtInfo(resultData.SetValue.ToString(), textClr, column1Width),
                                                         new TxtInfo(resultData.InputProcessValues[j].ToString(), textClr, column2Width),
                                                         new TxtInfo(resultData.OutputProcessValues[j].ToString(), textClr, column3Width),
                                                         new TxtInfo(resultError.ResultErrorValueText, resultError.IsOver ? ThemesManager.Theme.AlarmTextClr : textClr, column4Width)));
                        }
                    }
                    else
                    {
                        // The same three layouts apply to a single-row point, using the point's
                        // own input and output values.
                        if (!hasTolerance && column5Width != 0)
                            lineInfos.Add(new LineInfo(new TxtInfo(resultData.SetValue.ToString(), textClr, column1Width),
                                                     new TxtInfo(resultData.InputValue.ToString(), textClr, column2Width),
                                                     new TxtInfo(resultData.OutputValue.ToString(), textClr, column3Width),
                                                     new TxtInfo(resultError.AbsErrorValue.ToString(), resultError.IsOver ? ThemesManager.Theme.AlarmTextClr : textClr, column4Width),
                                                     new TxtInfo(resultError.ResultErrorValueText, resultError.IsOver ? ThemesManager.Theme.AlarmTextClr : textClr, column5Width)));
                        else if (hasTolerance && column5Width != 0)
                            lineInfos.Add(new LineInfo(new TxtInfo(resultData.SetValue.ToString(), textClr, column1Width),
                                                     new TxtInfo(resultData.InputValue.ToString(), textClr, column2Width),
                                                     new TxtInfo(resultData.OutputValue.ToString(), textClr, column3Width),
                                                     new TxtInfo(resultError.ResultErrorValueText, resultError.IsOver ? ThemesManager.Theme.AlarmTextClr : textClr, column4Width),
                                                     new TxtInfo(resultError.Tolerance.ToString(), textClr, column5Width)));
                        else
                            lineInfos.Add(new LineInfo(new TxtInfo(resultData.SetValue.ToString(), textClr, column1Width),
                                                     new TxtInfo(resultData.InputValue.ToString(), textClr, column2Width),
                                                     new TxtInfo(resultData.OutputValue.ToString(), textClr, column3Width),
                                                     new TxtInfo(resultError.ResultErrorValueText, resultError.IsOver ? ThemesManager.Theme.AlarmTextClr : textClr, column4Width)));
                    }
                }
            }

            return lineInfos;
        }

        /// <summary>
        /// Builds the contact detail for a non-switch instrument: a title, a setpoint row, an
        /// open/close header, one row per repeat for up to two setpoints, then the setpoint error
        /// and deadband rows, plus a repeatability row when there is more than one repeat.
        /// </summary>
        private static List<LineInfo> GetContactResultDataLineInfo(TResult result, int scaleX)
        {
            Color textClr = Color.FromArgb(0, 0, 0);  // 文本颜色
            List<LineInfo> lineInfos = new List<LineInfo>();

            int count = result.ResultData.ContactResultPointLists.Count;
            // Without contact lists the result is empty, so nothing is added to the page.
            if (count <= 0)
            {
                return lineInfos;
            }

            int column1Width, column2Width, column3Width, column4Width, column5Width;
            string outputUnit = result.DUTInstrument.OutputInfo.UnitText;

            // One setpoint uses three columns, 250+205+205 = 660. Columns 4 and 5 are set to 0 so
            // the shared five-cell rows below still work: their empty cells draw nothing and add
            // no width.
            if (count == 1)
            {
                // Task_Result_DetailData
                column1Width = 250 * scaleX;
                column2Width = column3Width = 205 * scaleX;
                column4Width = column5Width = 0;

                lineInfos.Add(new LineInfo(new TxtInfo(StringsManager.GetString("DRADETO_Task_Result_DetailData"), textClr,
                                                       column1Width + column2Width + column3Width)));
                // The setpoint value cell merges columns 2 and 3.
                lineInfos.Add(new LineInfo(new TxtInfo(String.Format("{0}\n{1}", StringsManager.GetString("DRADETO_Task_Setpoint"), outputUnit), textClr, column1Width),
                                           new TxtInfo(TContactResultPointList.GetSetpointValue(result.ResultData.ContactResultPointLists[0].List).ToString(), textClr,
                                                       column2Width + column3Width)));
                lineInfos.Add(new LineInfo(new TxtInfo(StringsManager.GetString("DRADETO_Task_Repeats"), textClr, column1Width),
                                              new TxtInfo(String.Format("{0}\n{1}", StringsManager.GetString("DRADETO_Task_SwitchTest_Open"), outputUnit), textClr, column2Width),
                                              new TxtInfo(String.Format("{0}\n{1}", StringsManager.GetString("DRADETO_Task_SwitchTest_Close"), outputUnit), textClr, column3Width)));
            }
            else
            {
                // Task_Result_DetailData
                column1Width = 160 * scaleX;
                // Two setpoints use 160 plus four 125 columns, which makes 660. The first
                // setpoint's open and close values use columns 2 and 3, and the second's use
                // columns 4 and 5.
                column4Width = column3Width = column2Width = column5Width = 125 * scaleX;
                lineInfos.Add(new LineInfo(new TxtInfo(StringsManager.GetString("DRADETO_Task_Result_DetailData"), textClr,
                                                       column1Width + column2Width + column3Width + column4Width + column5Width)));

                // Because of the early return, only two or more lists reach this point, so lists 0
                // and 1 are both read here. Lists after the second do not appear in this table.
                if (count > 0)
                {
                    lineInfos.Add(new LineInfo(new TxtInfo(String.Format("{0}\n{1}", StringsManager.GetString("DRADETO_Task_Setpoint"), outputUnit), textClr, column1Width),
                                               new TxtInfo(TContactResultPointList.GetSetpointValue(result.ResultData.ContactResultPointLists[0].List).ToString(), textClr,
                                                           column2Width + column3Width),
                                               new TxtInfo(TContactResultPointList.GetSetpointValue(result.ResultData.ContactResultPointLists[1].List).ToString(), textClr,
                                                           column4Width + column5Width)));
                }
                else
                {
                    lineInfos.Add(new LineInfo(new TxtInfo(String.Format("{0}\n{1}", StringsManager.GetString("DRADETO_Task_Setpoint"), outputUnit), textClr, column1Width),
                                               new TxtInfo(string.Empty, textClr, column2Width + column3Width),
                                               new TxtInfo(string.Empty, textClr, column4Width + column5Width)));
                }

                lineInfos.Add(new LineInfo(new TxtInfo(StringsManager.GetString("DRADETO_Task_Repeats"), textClr, column1Width),
                                              new TxtInfo(String.Format("{0}\n{1}", StringsManager.GetString("DRADETO_Task_SwitchTest_Open"), outputUnit), textClr, column2Width),
                                              new TxtInfo(String.Format("{0}\n{1}", StringsManager.GetString("DRADETO_Task_SwitchTest_Close"), outputUnit), textClr, column3Width),
                                              new TxtInfo(String.Format("{0}\n{1}", StringsManager.GetString("DRADETO_Task_SwitchTest_Open"), outputUnit), textClr, column4Width),
                                              new TxtInfo(String.Format("{0}\n{1}", StringsManager.GetString("DRADETO_Task_SwitchTest_Close"), outputUnit), textClr, column5Width)));
            }

            // 获取最大一组数据的条数
            int maxResultCount = 1;
            // maxResultCount starts at 1, so at least one numbered row is printed even when every
            // list is empty. Otherwise it becomes the largest Count among the lists.
            foreach (TContactResultPointList item in result.ResultData.ContactResultPointLists)
            {
                if (maxResultCount < item.Count)
                    maxResultCount = item.Count;
            }

            // Row i shows the i-th On and Off action values for each setpoint. A missing point
            // gives an empty cell, so lists of different lengths still line up by repeat number.
            for (int i = 0; i < maxResultCount; i++)
            {
                TContactResultPoint resultDataOn = null;
                TContactResultPoint resultDataOff = null;

                TContactResultPoint resultDataOn2 = null;
                TContactResultPoint resultDataOff2 = null;
                if (result.ResultData.ContactResultPointLists.Count > 0)
                {
                    // The indexer takes a repeat index and a switch state, and its result is
                    // null-checked in the cells below.
                    resultDataOn = result.ResultData.ContactResultPointLists[0][i, SwitchStatus.On];
                    resultDataOff = result.ResultData.ContactResultPointLists[0][i, SwitchStatus.Off];
                }

                if (result.ResultData.ContactResultPointLists.Count > 1)
                {
                    resultDataOn2 = result.ResultData.ContactResultPointLists[1][i, SwitchStatus.On];
                    resultDataOff2 = result.ResultData.ContactResultPointLists[1][i, SwitchStatus.Off];
                }

                // With one setpoint, the column 4 and 5 cells are empty and zero wide.
                lineInfos.Add(new LineInfo(new TxtInfo((i + 1).ToString(), textClr, column1Width),
                                           new TxtInfo(resultDataOn != null ? resultDataOn.ActionValue.ToString() : string.Empty, textClr, column2Width),
                                           new TxtInfo(resultDataOff != null ? resultDataOff.ActionValue.ToString() : string.Empty, textClr, column3Width),
                                           new TxtInfo(resultDataOn2 != null ? resultDataOn2.ActionValue.ToString() : string.Empty, textClr, column4Width),
                                           new TxtInfo(resultDataOff2 != null ? resultDataOff2.ActionValue.ToString() : string.Empty, textClr, column5Width)));
            }

            // The summary errors stay null when a setpoint is absent, which gives empty cells in
            // the normal colour.
            SwitchErrorResults errorResults = null;
            SwitchErrorResults errorResults2 = null;
            if (result.ResultData.ContactResultPointLists.Count > 0)
            {
                IError ierror = result.DUTInstrument.ErrorInfo;
                // Both setpoints are judged with the main ErrorInfo through
                // CalculateContactErrors.
                errorResults = ierror.CalculateContactErrors(result.ResultData.ContactResultPointLists[0].List);
            }

            if (result.ResultData.ContactResultPointLists.Count > 1)
            {
                IError ierror = result.DUTInstrument.ErrorInfo;
                errorResults2 = ierror.CalculateContactErrors(result.ResultData.ContactResultPointLists[1].List);
            }

            // Task_Result_DetailData
            lineInfos.Add(new LineInfo(new TxtInfo(String.Format("{0}\n{1}", StringsManager.GetString("DRADETO_Task_SwitchTest_SetpointError"), outputUnit), textClr, column1Width),
                                       new TxtInfo(errorResults != null ? errorResults.SetpointError.ToString() : string.Empty,
                                                  errorResults != null && errorResults.SetpointError.IsOver ? Color.Red : textClr,
                                                  column2Width + column3Width),
                                       new TxtInfo(errorResults2 != null ? errorResults2.SetpointError.ToString() : string.Empty,
                                                  errorResults2 != null && errorResults2.SetpointError.IsOver ? Color.Red : textClr,
                                                  column4Width + column5Width)));
            // The deadband row follows the same two-part layout as the setpoint error row.
            lineInfos.Add(new LineInfo(new TxtInfo(String.Format("{0}\n{1}", StringsManager.GetString("DRADETO_Task_SwitchTest_DeadBand"), outputUnit), textClr, column1Width),
                                       new TxtInfo(errorResults != null ? errorResults.Deadband.ToString() : string.Empty,
                                                  errorResults != null && errorResults.Deadband.IsOver ? Color.Red : textClr,
                                                  column2Width + column3Width),
                                       new TxtInfo(errorResults2 != null ? errorResults2.Deadband.ToString() : string.Empty,
                                                  errorResults2 != null && errorResults2.Deadband.IsOver ? Color.Red : textClr,
                                                  column4Width + column5Width)));
            // Repeatability needs more than one repeat, so with a single repeat this row is left
            // out.
            if (maxResultCount > 1)
                lineInfos.Add(new LineInfo(new TxtInfo(String.Format("{0}\n{1}", StringsManager.GetString("DRADETO_Task_Result_Repeatbility"), outputUnit), textClr, column1Width),
                                           new TxtInfo(errorResults != null ? errorResults.RepeatabilityError.ToString() : string.Empty,
                                                       errorResults != null && errorResults.RepeatabilityError.IsOver ? Color.Red : textClr,
                                                       column2Width + column3Width),
                                           new TxtInfo(errorResults2 != null ? errorResults2.RepeatabilityError.ToString() : string.Empty,
                                                       errorResults2 != null && errorResults2.RepeatabilityError.IsOver ? Color.Red : textClr,
                                                       column4Width + column5Width)));

            return lineInfos;
        }

        /// <summary>
        /// Builds the summary part for switch instruments: the same header block as the general
        /// path, then one setpoint block per contact list, then the standards list.
        /// </summary>
        private static List<LineInfo> GetSwitchLinesInfo(TResult result, int scaleX)
        {
            Color textClr = Color.FromArgb(0, 0, 0);  // 文本颜色
            List<LineInfo> lineInfos = new List<LineInfo>();

            int columnWidth = 165 * scaleX;

            //Task_BasicInfo
            lineInfos.Add(new LineInfo(new TxtInfo(StringsManager.GetString("DRADETO_Task_BasicInfo"), textClr, columnWidth * 4)));
            lineInfos.Add(new LineInfo(new TxtInfo(StringsManager.GetString("DRADETO_Task_SN"), textClr, columnWidth),
                                       new TxtInfo(result.DUTInstrument.SN, textClr, columnWidth),
                                       new TxtInfo(StringsManager.GetString("DRADETO_Task_Range"), textClr, columnWidth),
                                       new TxtInfo(result.DUTInstrument.InputInfo.ToString(), textClr, columnWidth)));
            lineInfos.Add(new LineInfo(new TxtInfo(StringsManager.GetString("DRADETO_Task_Owner"), textClr, columnWidth),
                                       new TxtInfo(result.DUTInstrument.Owner, textClr, columnWidth * 3)));
            lineInfos.Add(new LineInfo(new TxtInfo(StringsManager.GetString("DRADETO_Task_Temperature"), textClr, columnWidth),
                                       new TxtInfo(string.Format("{0}{1}", result.Task.TestInfo.Temperature, result.Task.TestInfo.TemperatureUnit.Name), textClr, columnWidth),
                                       new TxtInfo(StringsManager.GetString("DRADETO_Task_Humidity"), textClr, columnWidth),
                                       new TxtInfo(string.Format("{0}%RH", result.Task.TestInfo.Humidity), textClr, columnWidth)));
            lineInfos.Add(new LineInfo(new TxtInfo(StringsManager.GetString("DRADETO_RecordCommonOperator"), textClr, columnWidth),
                                        new TxtInfo(result.Operator, textClr, columnWidth),
                                        new TxtInfo(StringsManager.GetString("DRADETO_Task_ExecDateTime"), textClr, columnWidth),
                                        new TxtInfo(result.ExecuteDateTime.ToDateTimeString(), textClr, columnWidth)));
            lineInfos.Add(new LineInfo(new TxtInfo(StringsManager.GetString("DRADETO_Task_ResultType"), textClr, columnWidth),
                                        new TxtInfo(StringsManager.GetString(result.ResultType.GetEnumDescription()), textClr, columnWidth * 3)));

            // If the as cast gives null, the setpoint blocks below are skipped.
            SwitchInstrument instrument = result.DUTInstrument as SwitchInstrument;

            //Task_Result_SetpointTestResults
            if (result.ResultData.ContactResultPointLists.Count > 0 && instrument != null)
            {
                // This is non-null only for a double-contact switch, which has its own error info
                // and switch type for its second contact.
                DoubleContactSwitchInstrument doubleContact = instrument as DoubleContactSwitchInstrument;
                foreach (TContactResultPointList resultSwitchData in result.ResultData.ContactResultPointLists)
                {
                    // The second contact of a double-contact switch is judged with its own error
                    // and switch type, as on the screen.
                    bool second = doubleContact != null && result.ResultData.ContactResultPointLists.IndexOf(resultSwitchData) == 1;
                    // Only the list at index 1 uses the second-contact settings. List 0 and any
                    // later lists use the instrument's main ErrorInfo.
                    IError ierror = second ? doubleContact.SecondErrorInfo : result.DUTInstrument.ErrorInfo;
                    TValue setpointValue = TContactResultPointList.GetSetpointValue(resultSwitchData.List);
                    // CalculateSwitchErrors also takes the switch type, unlike the
                    // CalculateContactErrors call in the general path.
                    SwitchErrorResults errorResults = ierror.CalculateSwitchErrors(resultSwitchData.List, second ? doubleContact.SecondSwitchType : instrument.SwitchType);

                    // The title row holds the setpoint in its own decimals, then the input unit,
                    // then the localized section name, across all four columns.
                    lineInfos.Add(new LineInfo(new TxtInfo(string.Format("({0}{1}){2}", TextConverter.Format(setpointValue, setpointValue.Decimals, false), result.DUTInstrument.InputInfo.UnitText, StringsManager.GetString("DRADETO_Task_Result_SetpointTestResults")), textClr, columnWidth * 4)));

                    // Only the setpoint error, deadband and repeatability values can turn red; the
                    // tolerance text always uses the normal colour.
                    lineInfos.Add(new LineInfo(new TxtInfo(StringsManager.GetString("DRADETO_Task_Tolerance"), textClr, columnWidth),
                                               new TxtInfo(errorResults.SetpointError.ToleranceText, textClr, columnWidth),
                                               new TxtInfo(StringsManager.GetString("DRADETO_Task_SwitchTest_SetpointError"), textClr, columnWidth),
                                               new TxtInfo(errorResults.SetpointError.ResultErrorText, errorResults.SetpointError.IsOver ? Color.Red : textClr, columnWidth)));

                    lineInfos.Add(new LineInfo(new TxtInfo(StringsManager.GetString("DRADETO_Task_SwitchTest_DeadBand"), textClr, columnWidth),
                                               new TxtInfo(errorResults.Deadband.ResultErrorText, errorResults.Deadband.IsOver ? Color.Red : textClr, columnWidth),
                                               new TxtInfo(StringsManager.GetString("DRADETO_Task_Result_Repeatbility"), textClr, columnWidth),
                                               new TxtInfo(errorResults.RepeatabilityError.ResultErrorText, errorResults.RepeatabilityError.IsOver ? Color.Red : textClr, columnWidth)));
                }
            }

            //Task_Result_Standards
            if (result.Standards.Count > 0)
            {
                // The standards table matches the one in the general path: a header, a label row,
                // then one row per standard.
                lineInfos.Add(new LineInfo(new TxtInfo(StringsManager.GetString("DRADETO_Task_Result_Standards"), textClr, columnWidth * 4)));

                lineInfos.Add(new LineInfo(new TxtInfo(StringsManager.GetString("DRADETO_Task_StandardSN"), textClr, columnWidth),
                                           new TxtInfo(StringsManager.GetString("DRADETO_Task_StandardInfo"), textClr, columnWidth * 3)));

                for (int i = 0; i < result.Standards.Count; i++)
                {

                    lineInfos.Add(new LineInfo(new TxtInfo(result.Standards[i].Sn, textClr, columnWidth),
                                               new TxtInfo(result.Standards[i].Range, textClr, columnWidth * 3)));
                }

            }

            return lineInfos;
        }

        /// <summary>
        /// Builds the contact detail for switch instruments. It reads each dictionary in a list's
        /// List directly and picks points by ProcessIndex and SWState. Unlike
        /// GetContactResultDataLineInfo, it adds no error summary rows, because GetSwitchLinesInfo
        /// already printed them.
        /// </summary>
        private static List<LineInfo> GetSwitchContactLinesInfo(TResult result, int scaleX)
        {
            Color textClr = Color.FromArgb(0, 0, 0);  // 文本颜色

            List<LineInfo> lineInfos = new List<LineInfo>();

            // InitializePages calls this only when at least one contact list exists.
            int count = result.ResultData.ContactResultPointLists.Count;

            int column1Width, column2Width, column3Width, column4Width, column5Width;
            string outputUnit = result.DUTInstrument.OutputInfo.UnitText;

            // A single setpoint uses three columns, 250+205+205, and leaves columns 4 and 5
            // unused.
            if (count == 1)
            {
                // Task_Result_DetailData
                column1Width = 250 * scaleX;
                column2Width = column3Width = 205 * scaleX;
                column4Width = column5Width = 0;

                lineInfos.Add(new LineInfo(new TxtInfo(StringsManager.GetString("DRADETO_Task_Result_DetailData"), textClr,
                                                       column1Width + column2Width + column3Width)));
                lineInfos.Add(new LineInfo(new TxtInfo(String.Format("{0}\n{1}", StringsManager.GetString("DRADETO_Task_Setpoint"), outputUnit), textClr, column1Width),
                                           new TxtInfo(TContactResultPointList.GetSetpointValue(result.ResultData.ContactResultPointLists[0].List).ToString(), textClr,
                                                       column2Width + column3Width)));
                lineInfos.Add(new LineInfo(new TxtInfo(StringsManager.GetString("DRADETO_Task_Repeats"), textClr, column1Width),
                                              new TxtInfo(String.Format("{0}\n{1}", StringsManager.GetString("DRADETO_Task_SwitchTest_Open"), outputUnit), textClr, column2Width),
                                              new TxtInfo(String.Format("{0}\n{1}", StringsManager.GetString("DRADETO_Task_SwitchTest_Close"), outputUnit), textClr, column3Width)));

                // Only one list exists in this branch, so this loop runs once.
                foreach (TContactResultPointList item in result.ResultData.ContactResultPointLists)
                {
                    // Row numbers restart at 1 for each contact list.
                    int i = 0;
                    foreach (Dictionary<int, TContactResultPoint> valueList in item.List)
                    {
                        // Each dictionary is one repeat. Its values are searched for the
                        // ProcessIndex 0 point in each switch state, and a point that is not found
                        // leaves its cell empty.
                        TContactResultPoint resultDataOn = valueList.Values.ToList().Find(x => x.ProcessIndex == 0 && x.SWState == SwitchStatus.On);
                        TContactResultPoint resultDataOff = valueList.Values.ToList().Find(x => x.ProcessIndex == 0 && x.SWState == SwitchStatus.Off);
                        lineInfos.Add(new LineInfo(new TxtInfo((i + 1).ToString(), textClr, column1Width),
                                                    new TxtInfo(resultDataOn != null ? resultDataOn.ActionValue.ToString() : string.Empty, textClr, column2Width),
                                                    new TxtInfo(resultDataOff != null ? resultDataOff.ActionValue.ToString() : string.Empty, textClr, column3Width)));
                        i++;
                    }
                }
            }
            else
            {
                // Task_Result_DetailData
                column1Width = 160 * scaleX;
                // 160 plus four 125 columns makes 660.
                column4Width = column3Width = column2Width = column5Width = 125 * scaleX;
                lineInfos.Add(new LineInfo(new TxtInfo(StringsManager.GetString("DRADETO_Task_Result_DetailData"), textClr,
                                                       column1Width + column2Width + column3Width + column4Width + column5Width)));

                // When called from InitializePages, this branch sees two or more lists, so lists 0
                // and 1 supply the two setpoint values.
                if (count > 0)
                {
                    lineInfos.Add(new LineInfo(new TxtInfo(String.Format("{0}\n{1}", StringsManager.GetString("DRADETO_Task_Setpoint"), outputUnit), textClr, column1Width),
                                               new TxtInfo(TContactResultPointList.GetSetpointValue(result.ResultData.ContactResultPointLists[0].List).ToString(), textClr,
                                                           column2Width + column3Width),
                                               new TxtInfo(TContactResultPointList.GetSetpointValue(result.ResultData.ContactResultPointLists[1].List).ToString(), textClr,
                                                           column4Width + column5Width)));
                }
                else
                {
                    lineInfos.Add(new LineInfo(new TxtInfo(String.Format("{0}\n{1}", StringsManager.GetString("DRADETO_Task_Setpoint"), outputUnit), textClr, column1Width),
                                               new TxtInfo(string.Empty, textClr, column2Width + column3Width),
                                               new TxtInfo(string.Empty, textClr, column4Width + column5Width)));
                }


                lineInfos.Add(new LineInfo(new TxtInfo(StringsManager.GetString("DRADETO_Task_Repeats"), textClr, column1Width),
                                              new TxtInfo(String.Format("{0}\n{1}", StringsManager.GetString("DRADETO_Task_SwitchTest_Open"), outputUnit), textClr, column2Width),
                                              new TxtInfo(String.Format("{0}\n{1}", StringsManager.GetString("DRADETO_Task_SwitchTest_Close"), outputUnit), textClr, column3Width),
                                              new TxtInfo(String.Format("{0}\n{1}", StringsManager.GetString("DRADETO_Task_SwitchTest_Open"), outputUnit), textClr, column4Width),
                                              new TxtInfo(String.Format("{0}\n{1}", StringsManager.GetString("DRADETO_Task_SwitchTest_Close"), outputUnit), textClr, column5Width)));

                // Every contact list is walked, and each one produces its own rows numbered from 1
                // under the same header. Each row fills all four value columns from that list's
                // dictionaries.
                foreach (TContactResultPointList item in result.ResultData.ContactResultPointLists)
                {
                    int i = 0;
                    foreach (Dictionary<int, TContactResultPoint> valueList in item.List)
                    {
                        TContactResultPoint resultDataOn = valueList.Values.ToList().Find(x => x.ProcessIndex == 0 && x.SWState == SwitchStatus.On);
                        TContactResultPoint resultDataOff = valueList.Values.ToList().Find(x => x.ProcessIndex == 0 && x.SWState == SwitchStatus.Off);

                        // In the two-setpoint layout, as under the header and on the screen,
                        // ProcessIndex 0 fills columns 2 (On) and 3 (Off) and ProcessIndex 1
                        // columns 4 and 5.
                        TContactResultPoint resultDataOn2 = valueList.Values.ToList().Find(x => x.ProcessIndex == 1 && x.SWState == SwitchStatus.On);
                        TContactResultPoint resultDataOff2 = valueList.Values.ToList().Find(x => x.ProcessIndex == 1 && x.SWState == SwitchStatus.Off);
                        lineInfos.Add(new LineInfo(new TxtInfo((i + 1).ToString(), textClr, column1Width),
                                                    new TxtInfo(resultDataOn != null ? resultDataOn.ActionValue.ToString() : string.Empty, textClr, column2Width),
                                                    new TxtInfo(resultDataOff != null ? resultDataOff.ActionValue.ToString() : string.Empty, textClr, column3Width),
                                                    new TxtInfo(resultDataOn2 != null ? resultDataOn2.ActionValue.ToString() : string.Empty, textClr, column4Width),
                                                    new TxtInfo(resultDataOff2 != null ? resultDataOff2.ActionValue.ToString() : string.Empty, textClr, column5Width)));
                        // i counts the dictionaries of the current list only.
                        i++;
                    }
                }

            }

            return lineInfos;
        }

        /// <summary>
        /// One table row: an ordered set of cells, each carrying its own width, so rows with
        /// different column splits can share a page.
        /// </summary>
        public class LineInfo
        {
            public int ColumnCount { get; private set; }

            public TxtInfo[] LineStrings { get; private set; }

            /// <summary>
            /// Cells are kept in the order given and are drawn left to right. ColumnCount is taken
            /// from the number of arguments.
            /// </summary>
            public LineInfo(params TxtInfo[] lines)
            {
                ColumnCount = lines.Length;
                LineStrings = lines;
            }

            /// <summary>
            /// Draws the row between y and y + rowHeight, starting at x1. Each non-empty cell's
            /// text is centred in its rectangle, a separator follows each cell that ends left of
            /// x5, and a bottom line runs from x1 to x5. The line above the row comes from the
            /// previous row or the page frame.
            /// </summary>
            public void DrawLines(Graphics g, int x1, int y, int x5, int rowHeight, Pen linePen, Font font)
            {
                int lineBottom = y + rowHeight;
                int x = x1;

                for (int i = 0; i < ColumnCount; i++)
                {
                    // Empty or null text draws nothing, but the cell still takes its width. This
                    // is how the blank and zero-width cells in the layouts work.
                    if (!string.IsNullOrEmpty(LineStrings[i].Txt))
                    {
                        Rectangle rect = new Rectangle(x, y, LineStrings[i].ColumnWidth, rowHeight);
                        GraphicsHelper.DrawString(g, LineStrings[i].Txt, font, LineStrings[i].TxtClr, rect, Alignment.MiddleCenter, true);
                    }

                    // x moves on by the cell width whether or not text was drawn, so a zero width
                    // leaves x where it was.
                    x += LineStrings[i].ColumnWidth;
                    // A cell that ends at or past x5 gets no separator, because the frame's right
                    // border is already there. At scale 1, four 165 cells starting at x1 = 55 put
                    // separators at 220, 385 and 550, and the last cell ends at 715 = x5.
                    if (x < x5)
                    {
                        g.DrawLine(linePen, x, y, x, lineBottom);
                    }
                }

                // The bottom line runs the full frame width even when the cells end short of x5.
                g.DrawLine(linePen, x1, lineBottom, x5, lineBottom);
            }
        }

        /// <summary>
        /// One cell: its text, its colour and its width in pixels, all set once in the constructor.
        /// </summary>
        public class TxtInfo
        {
            public string Txt { get; private set; }

            public Color TxtClr { get; private set; }

            public int ColumnWidth { get; private set; }

            /// <summary>
            /// columnWidth is in page pixels and already includes scaleX, as every caller in this
            /// class multiplies it in.
            /// </summary>
            public TxtInfo(string txt, Color clr, int columnWidth)
            {
                Txt = txt;
                TxtClr = clr;
                ColumnWidth = columnWidth;
            }
        }

    }
}
