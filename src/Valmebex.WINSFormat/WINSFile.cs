using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using PrimeWorks.CommonData;

namespace Valmebex.WINSFormat
{
    /// <summary>A WINS V3 (Water Industry Standard) CSV data file</summary>
    public class WINSFile
    {
        private readonly Encoding encoding;

        /// <summary>Initializes a new instance of the WINSFile class.</summary>
        /// <param name="encoding">The text encoding to write the file in.</param>
        public WINSFile(Encoding encoding)
        {
            this.encoding = encoding;
            Channels = new List<ChannelData>();
            Title = string.Empty;
            Notes = string.Empty;
            ChannelType = string.Empty;
            // Defaults to true, so a Flow flag writes "Type,flow" and a ChannelType of
            // "Temperature" is written as "temperature" unless this is cleared.
            ForceLowerCaseChannelType = true;
        }

        /// <summary>Gets or sets the time stamp of the first reading row</summary>
        public DateTime ReadingsStart { get; set; }

        /// <summary>Gets the interval between reading rows</summary>
        public TimeSpan DataInterval { get; private set; }

        /// <summary>Gets or sets the title line</summary>
        public string Title { get; set; }

        /// <summary>Gets or sets the notes line</summary>
        public string Notes { get; set; }

        /// <summary>Gets or sets the type of the data, empty for Flow or Depth by the flags</summary>
        public string ChannelType { get; set; }

        /// <summary>Gets or sets whether the type is written in lower case</summary>
        public bool ForceLowerCaseChannelType { get; set; }

        /// <summary>Gets or sets the lines and columns to write</summary>
        public WINSFileDataFlags Flags { get; set; }

        /// <summary>Gets the channels of the file</summary>
        public List<ChannelData> Channels { get; private set; }

        /// <summary>Fills the file with the readings of a logging function stamped after start up to and including end</summary>
        /// <param name="function">The logging function to read.</param>
        /// <param name="start">Start time of the data.</param>
        /// <param name="end">End time of the data.</param>
        public void FromLoggingFunction(LoggingFunction function, DateTime start, DateTime end)
        {
            ChannelData channel = new ChannelData();
            channel.Units = function.DataUnits;
            DataInterval = function.Interval;
            // When no reading falls in the range, the start becomes one interval after start. The
            // channel then has no readings.
            ReadingsStart = start.Add(function.Interval);
            DateTime stamp = function.Start;
            foreach (double reading in function.Readings)
            {
                // Stamps are built by repeated addition from function.Start, so the range is
                // exclusive at start and inclusive at end. A reading stamped exactly at start
                // covers the interval before it.
                if (stamp > start && stamp <= end)
                {
                    if (channel.Readings.Count == 0)
                    {
                        ReadingsStart = stamp;
                    }

                    channel.Readings.Add(reading);
                }

                stamp = stamp.Add(function.Interval);
            }

            // This replaces any channels already held, so the file always has exactly one channel
            // after this call.
            Channels = new List<ChannelData> { channel };
        }

        /// <summary>Writes the file as CSV text</summary>
        /// <param name="path">The path to write to.</param>
        /// <returns>Returns true when successful otherwise false.</returns>
        public bool WriteFile(string path)
        {
            StringBuilder text = new StringBuilder();
            text.AppendLine(Title);
            text.AppendLine(Notes);
            // With no flags set, only the title, the notes and the heading row are written.
            if (Flags.HasFlag(WINSFileDataFlags.CustomDataType))
            {
                string type = ChannelType;
                if (type == string.Empty)
                {
                    // Flow is checked before Depth, so when both flags are set the type is "Flow".
                    type = Flags.HasFlag(WINSFileDataFlags.Flow) ? "Flow" : Flags.HasFlag(WINSFileDataFlags.Depth) ? "Depth" : string.Empty;
                }

                text.AppendLine("Type," + (ForceLowerCaseChannelType ? type.ToLowerInvariant() : type));
            }

            foreach (ChannelData channel in Channels)
            {
                if (Flags.HasFlag(WINSFileDataFlags.Calibration))
                {
                    text.AppendLine(channel.CalibrationDesc + "," + FormatValue(channel.Calibration));
                }

                if (Flags.HasFlag(WINSFileDataFlags.Total))
                {
                    text.AppendLine("Total," + FormatValue(channel.Total) + "," + channel.TotalUnits);
                }

                if (Flags.HasFlag(WINSFileDataFlags.Minimum))
                {
                    text.AppendLine("Minimum," + FormatValue(channel.Min) + "," + channel.MinUnits);
                }

                if (Flags.HasFlag(WINSFileDataFlags.Maximum))
                {
                    text.AppendLine("Maximum," + FormatValue(channel.Max) + "," + channel.MaxUnits);
                }

                // The heading row is written even when the Average flag is clear, so a file
                // without readings still ends with it.
                text.AppendLine(FormatRow("Date", "Time", "Average (" + channel.Units + ")"));
                if (Flags.HasFlag(WINSFileDataFlags.Average))
                {
                    // Every channel starts its rows at the same ReadingsStart and steps by the
                    // same DataInterval.
                    DateTime time = ReadingsStart;
                    foreach (double reading in channel.Readings)
                    {
                        text.AppendLine(FormatRow(time.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture), time.ToString("HH:mm:ss", CultureInfo.InvariantCulture), FormatValue(reading)));
                        time = time.Add(DataInterval);
                    }
                }
            }

            try
            {
                File.WriteAllText(path, text.ToString(), encoding);
                return true;
            }
            catch (IOException)
            {
                return false;
            }
        }

        /// <summary>Formats a value in the invariant culture, NO_VALUE as an empty field</summary>
        private static string FormatValue(double value)
        {
            // The invariant culture always writes a point as the decimal separator. A comma would
            // split the value into two CSV fields.
            return value == LoggingFunction.NO_VALUE ? string.Empty : value.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>Joins a heading or reading row, with the date and time only where their flags are set</summary>
        private string FormatRow(string date, string time, string average)
        {
            string row = string.Empty;
            if (Flags.HasFlag(WINSFileDataFlags.Date))
            {
                // Each column adds its own trailing comma, so with neither Date nor Time set the
                // row is the average alone.
                row = date + ",";
            }

            if (Flags.HasFlag(WINSFileDataFlags.Time))
            {
                row = row + time + ",";
            }

            return row + average;
        }
    }
}
