// Stand-in for the calibrator's beeper: there is no sound device here, so a beep is only counted
// and written to the trace. The error beep is an alarm: none while the alarm beeper is off.
using System.Diagnostics;
using System.Threading;

namespace SYLAVIO.Core
{
    /// <summary>
    /// The beeps the program gives.
    /// </summary>
    public static class Sound
    {
        private static int errorCount;

        /// <summary>
        /// How many error beeps were given since the start.
        /// </summary>
        public static int ErrorCount
        {
            get { return errorCount; }
        }

        /// <summary>
        /// The error beep.
        /// </summary>
        public static void Error()
        {
            if (!SYLAVIO.Core.Settings.SystemSettings.AlarmBeeper)
                return;
            Interlocked.Increment(ref errorCount);
            Trace.WriteLine("Sound: error beep");
        }
    }
}
