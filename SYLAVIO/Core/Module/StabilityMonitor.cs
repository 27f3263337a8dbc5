/*
 * Decides whether a stream of timed readings has settled. Add keeps the readings of the last
 * WindowSeconds in a queue and drops the oldest ones until the rest span no more than Band. It
 * also tracks since, the time the current steady run began, and Stabled turns true once that run
 * has lasted WindowSeconds. Clear and a NaN reading both reset the run.
 */
using System.Collections.Generic;

namespace SYLAVIO.Core.Module
{
    /// <summary>
    /// Tells whether a reading has settled: all readings of the last window lie within the band
    /// (largest minus smallest), and the readings cover the whole window.
    /// </summary>
    internal class StabilityMonitor
    {
        /// <summary>
        /// Pairs of time and value, oldest first; also the lock object for every member that
        /// changes state.
        /// </summary>
        private readonly Queue<KeyValuePair<double, double>> samples = new Queue<KeyValuePair<double, double>>();
        /// <summary>
        /// Start time of the current run within Band; NaN when no run has started.
        /// </summary>
        private double since = double.NaN;

        public StabilityMonitor(double windowSeconds, double band)
        {
            WindowSeconds = windowSeconds;
            Band = band;
        }

        public double WindowSeconds { get; set; }

        public double Band { get; set; }

        public bool Stabled { get; private set; }

        public void Clear()
        {
            lock (samples)
            {
                samples.Clear();
                since = double.NaN;
                Stabled = false;
            }
        }

        /// <summary>
        /// Expects ascending times, since trimming only looks at the front of the queue.
        /// </summary>
        public bool Add(double time, double value)
        {
            lock (samples)
            {
                if (double.IsNaN(value))
                {
                    samples.Clear();
                    since = double.NaN;
                    return Stabled = false;
                }
                samples.Enqueue(new KeyValuePair<double, double>(time, value));
                // Always keeps the newest reading, so the queue is never empty below.
                while (samples.Count > 1 && samples.Peek().Key < time - WindowSeconds)
                    samples.Dequeue();
                double min = double.MaxValue, max = double.MinValue;
                foreach (KeyValuePair<double, double> s in samples)
                {
                    if (s.Value < min) min = s.Value;
                    if (s.Value > max) max = s.Value;
                }
                if (max - min > Band)
                {
                    // Starts over from the readings that still fit together.
                    while (samples.Count > 1)
                    {
                        samples.Dequeue();
                        min = double.MaxValue; max = double.MinValue;
                        foreach (KeyValuePair<double, double> s in samples)
                        {
                            if (s.Value < min) min = s.Value;
                            if (s.Value > max) max = s.Value;
                        }
                        if (max - min <= Band)
                            break;
                    }
                    since = samples.Peek().Key;
                }
                else if (double.IsNaN(since))
                {
                    since = samples.Peek().Key;
                }
                // With WindowSeconds 10 and Band 0.5, readings from time 0 to 10 that stay within
                // 0.3 give since 0 and true at 10. A jump at time 5 moves since to 5, so true
                // comes only at 15.
                return Stabled = time - since >= WindowSeconds;
            }
        }
    }
}
