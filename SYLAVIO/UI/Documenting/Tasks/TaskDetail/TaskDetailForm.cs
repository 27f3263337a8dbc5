/*
 * Shows the details of a task run as a single label of text. GetDetailText builds that text from
 * the result's task and from one or two results, and the form only lays out the title bar, tool
 * bar and label. Because GetDetailText is static, the text can also be built without a form.
 */
using System.Drawing;
using SelreFen.Application.Core;
using System.Text;
using System.Windows.Forms;
using SYLAVIO.Documenting.Instruments;
using SYLAVIO.Documenting.Results;
using SYLAVIO.Documenting.Tasks;
using SYLAVIO.Resources;
using SYLAVIO.UI.Components;
using SYLAVIO.Windows.Forms;

namespace SYLAVIO.UI.Documenting.Tasks.TaskDetail
{
    /// <summary>
    /// The task a result was run from: its name, notes, instruments and test conditions, and the
    /// run (operator, time, result types).
    /// </summary>
    public class TaskDetailForm : ucForm
    {
        /// <summary>
        /// With a single result, the run part lists only this run.
        /// </summary>
        public TaskDetailForm(TResult result)
            : this(result, null)
        {
        }

        public TaskDetailForm(TResult result, TResult otherResult)
        {
            ucTitleBar titleBar = new ucTitleBar();
            titleBar.Title = result.TaskName;
            ucToolBar toolBar = new ucToolBar();
            toolBar.Location = new Point(540, 0);
            toolBar.TitleButtons = TitleButtons.Top;
            ucLabel lblDetail = new ucLabel();
            lblDetail.Bounds = new Rectangle(10, 60, 520, 410);
            lblDetail.Alignment = Alignment.TopLeft;
            lblDetail.Text = GetDetailText(result, otherResult);
            Controls.AddRange(new Control[] { lblDetail, titleBar, toolBar });
        }

        /// <summary>
        /// One "label: value" line each.
        /// </summary>
        public static string GetDetailText(TResult result, TResult otherResult)
        {
            StringBuilder text = new StringBuilder();
            TTask task = result.Task;
            text.AppendLine(result.TaskName);
            // Without a task, only the task name and the run lines are written.
            if (task != null)
            {
                text.AppendLine(task.Notes);
                foreach (TInstrument instrument in task.Instruments)
                    text.AppendFormat("{0} {1} {2}\n", instrument.Name, instrument.SN, instrument.InputInfo);
                if (task.TestInfo != null)
                    text.AppendFormat("{0}: {1} {2}\n{3}: {4} %\n{5}: {6}\n", StringsManager.GetString("DRADETO_Task_Temperature"), task.TestInfo.Temperature,
                        task.TestInfo.TemperatureUnit.Name, StringsManager.GetString("DRADETO_Task_Humidity"), task.TestInfo.Humidity,
                        StringsManager.GetString("DRADETO_Task_Repeats"), task.TestInfo.ProcessSetting.Repeats);
            }
            // Writes one line per run, with result first. A null otherResult is skipped, so a
            // single result gives one line.
            foreach (TResult run in new[] { result, otherResult })
            {
                if (run != null)
                    text.AppendFormat("{0}: {1}  {2}: {3}  {4}\n", StringsManager.GetString("DRADETO_Task_ResultType"), run.ResultType,
                        StringsManager.GetString("DRADETO_RecordCommonOperator"), run.Operator, DateTimeEx.ToDateTimeString(run.ExecuteDateTime, " "));
            }
            return text.ToString();
        }
    }
}
