using System;
using System.Collections.Generic;

namespace PrimeWorks.CommonData
{
    /// <summary>Types of logging function a channel can be exported as</summary>
    public enum LoggingFunctionEnum
    {
        /// <summary>Flow readings</summary>
        FlowSpot,

        /// <summary>Level (depth) readings</summary>
        LevelSpot
    }

    /// <summary>Readings logged at a fixed interval, each stamped at the end of the interval it covers</summary>
    public class LoggingFunction
    {
        /// <summary>Value that no real reading takes, stored where there is no reading</summary>
        public const double NO_VALUE = double.MinValue;

        /// <summary>Initializes a new instance of the LoggingFunction class.</summary>
        /// <param name="start">Time stamp of the first reading.</param>
        /// <param name="interval">Logging interval of the readings.</param>
        public LoggingFunction(DateTime start, TimeSpan interval)
        {
            Start = start;
            Interval = interval;
            Readings = new List<double>();
            DataUnits = string.Empty;
        }

        /// <summary>Gets the time stamp of the first reading</summary>
        public DateTime Start { get; private set; }

        /// <summary>Gets the logging interval of the readings</summary>
        public TimeSpan Interval { get; private set; }

        /// <summary>Gets the readings, oldest first: reading i is stamped Start + i x Interval</summary>
        public List<double> Readings { get; private set; }

        /// <summary>Gets or sets the units of the readings e.g. l/s</summary>
        public string DataUnits { get; set; }

        /// <summary>Gets the reading whose interval (stamp - Interval, stamp] contains a time</summary>
        /// <param name="time">The time to find the reading for.</param>
        /// <param name="value">The reading, or NO_VALUE when there is none.</param>
        /// <returns>Returns true when a reading contains the time otherwise false.</returns>
        public bool GetReadingContaining(DateTime time, out double value)
        {
            // Division truncates toward zero, so a time before Start gets a negative remainder and
            // is never rounded up. With Start at 00:15 and a 15 minute interval, 00:14 gives index
            // 0 and 00:00 gives -1. A zero Interval throws DivideByZeroException.
            long ticks = (time - Start).Ticks;
            long index = ticks / Interval.Ticks;
            // A time strictly inside an interval belongs to the reading stamped at that interval's
            // end. With Start at 00:15, 00:16 gives index 1, while 00:15 itself stays at 0.
            if (ticks % Interval.Ticks > 0)
            {
                index++;
            }

            if (index < 0 || index >= Readings.Count)
            {
                value = NO_VALUE;
                return false;
            }

            // The cast is safe because the range check above keeps the index below Readings.Count.
            value = Readings[(int)index];
            return true;
        }
    }
}
