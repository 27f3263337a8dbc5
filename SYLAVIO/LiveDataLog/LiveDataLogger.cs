/*
 * Start creates a System.Threading.Timer that runs Write on a thread-pool thread at once and then
 * every 1000 ms, until Stop disposes it and clears the field. IsRunning only tests whether that
 * field is set. Write creates the folder when needed and appends one line per tick, reading the
 * controller's values at that moment.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using SYLAVIO.Core;
using SYLAVIO.Module.Controller;

namespace SYLAVIO.LiveDataLog
{
    /// <summary>
    /// While on, writes the controller's live readings (time, reading, target) once a second to
    /// LiveData/yyyyMMdd.txt of the diagnosis log folder.
    /// </summary>
    public static class LiveDataLogger
    {
        private static Timer timer;

        public static bool IsRunning
        {
            get { return timer != null; }
        }

        public static void Start()
        {
            // Calling Start again while the timer is running keeps the existing timer, so only one
            // logging timer ever runs.
            if (timer == null)
                timer = new Timer(Write, null, 0, 1000);
        }

        public static void Stop()
        {
            if (timer != null)
            {
                timer.Dispose();
                timer = null;
            }
        }

        private static void Write(object state)
        {
            string folder = Path.Combine(FilePath.DiagnosisLog, "LiveData");
            Directory.CreateDirectory(folder);
            Controller controller = Controller.Entity;
            // The file name comes from the current date, so a new file starts each day. Each line
            // holds the time, the internal reference temperature and the target value, separated
            // by commas and formatted with the invariant culture.
            File.AppendAllText(Path.Combine(folder, SelreFen.Application.Core.DateTimeEx.Now.ToString("yyyyMMdd") + ".txt"),
                string.Format(CultureInfo.InvariantCulture, "{0:HH:mm:ss},{1},{2}{3}", SelreFen.Application.Core.DateTimeEx.Now, controller.IntRefTemperature, controller.TargetValue, Environment.NewLine));
        }
    }
}
