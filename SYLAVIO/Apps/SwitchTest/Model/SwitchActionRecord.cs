using SYLAVIO.Core.Module;
using SYLAVIO.Resources;

namespace SYLAVIO.Apps.SwitchTest.Model
{
    /// <summary>
    /// One action of a switch input: when it came (seconds after the start of the test), whether
    /// the contact opened or closed, and the value the channel gave with it.
    /// </summary>
    public class SwitchActionRecord
    {
        public double Seconds { get; set; }

        public SwitchStatus Status { get; set; }

        public double Value { get; set; }

        public string UnitName { get; set; }

        public static string GetStatusText(SwitchStatus status)
        {
            return StringsManager.GetString(status == SwitchStatus.Open ? "DRADETO_Task_SwitchTest_Open" : "DRADETO_Task_SwitchTest_Close");
        }

        /// <summary>
        /// One row of the action lists, e.g. "12.5 s  Open  25.00 °C".
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0:F1} s  {1}  {2:F2} {3}", Seconds, GetStatusText(Status), Value, UnitName);
        }
    }
}
