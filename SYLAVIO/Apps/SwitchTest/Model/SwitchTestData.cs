using System.Collections.Generic;

namespace SYLAVIO.Apps.SwitchTest.Model
{
    /// <summary>
    /// The open and close actions recorded during a test, one list per channel; a channel that was
    /// not enabled has no list (null).
    /// </summary>
    public class SwitchTestData
    {
        public List<SwitchActionRecord> ChaActions { get; set; }

        public List<SwitchActionRecord> ChbActions { get; set; }

        /// <summary>
        /// For the JSON reader, which sets the lists that were stored.
        /// </summary>
        public SwitchTestData() { }

        public SwitchTestData(bool chaEnable, bool chbEnable)
        {
            if (chaEnable)
                ChaActions = new List<SwitchActionRecord>();
            if (chbEnable)
                ChbActions = new List<SwitchActionRecord>();
        }
    }
}
