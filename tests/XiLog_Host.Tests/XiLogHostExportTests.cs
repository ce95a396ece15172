/*
 * Exports sites through XiLogHostExport.ExportWINS into temporary folders and checks the expected
 * CSV lines, the expected file names, and the false result when one channel's file cannot be
 * written. Export wraps a single channel in a site, adds a second channel, and reads the one file
 * back. Channel and Function build the data: 96 quarter-hour averages and short daily functions
 * whose readings run 0.5, 1.5 and so on.
 */
using System;
using System.IO;
using PrimeWorks.CommonData;
using Valmebex.Logger.XiLog.Shared;
using Xunit;

namespace XiLog_Host.Tests
{
    public class XiLogHostExportTests
    {
        private static readonly DateTime Day = new DateTime(2026, 12, 1);

        [Fact]
        public void ExportWINS_WritesAFlowChannel()
        {
            XiLogExportChannelData channel = Channel(Day, LoggingFunctionEnum.FlowSpot);
            channel.Total = Function(Day, TimeSpan.FromDays(1), 2, "m3");
            channel.Minimum = Function(Day, TimeSpan.FromDays(1), 2, "l/s");
            channel.Maximum = channel.Minimum;
            channel.Calibration = 1.25;
            channel.OutputCalibration = true;

            string[] lines = Export("Outfall", channel, "Site Flow1 12-01.csv");

            Assert.Equal(new[] { " XiLog Water Industry Standard Data File", "Outfall", "Type,flow", "FCAL,1.25", "Total,1.5,m3", "Minimum,0.5,l/s", "Maximum,0.5,l/s", "Date,Time,Average (l/s)", "01/12/2026,00:00:00,0.5" }, lines[..9]);
            // The last of the 96 averages has index 95, so its value is 95.5.
            Assert.Equal("01/12/2026,23:45:00,95.5", lines[^1]);
            // Eight lines come before the readings (title, notes, type, calibration, total,
            // minimum, maximum, heading), and 8 plus 96 readings gives 104.
            Assert.Equal(104, lines.Length);
        }

        [Fact]
        public void ExportWINS_WritesACustomTypeWithDetailedTimeAndMissingNotesAndValues()
        {
            XiLogExportChannelData channel = Channel(Day.AddHours(6), LoggingFunctionEnum.LevelSpot);
            channel.CustomDataTypeString = "Temperature";
            channel.DetailedTime = true;

            // With DetailedTime set and the channel starting at 06:00, the expected file name also
            // carries the time.
            string[] lines = Export(string.Empty, channel, "Site Flow1 12-01 06-00-00.csv");

            // With empty notes and no Total, Minimum or Maximum functions set, the expected lines
            // hold a fixed notes sentence and empty value and unit fields.
            Assert.Equal(new[] { "Site not found in XiLog Host site database. No notes are available for this site.", "Type,Temperature", "Total,,", "Minimum,,", "Maximum,,", "Date,Time,Average (l/s)", "01/12/2026,06:00:00,0.5" }, lines[1..8]);
        }

        [Fact]
        public void ExportWINS_ReturnsFalseWhenAnEarlierChannelCannotBeWritten()
        {
            XiLogExportSiteData site = new XiLogExportSiteData();
            site.Channels.Add(Channel(Day, LoggingFunctionEnum.FlowSpot));
            site.Channels.Add(Channel(Day.AddDays(1), LoggingFunctionEnum.FlowSpot));
            DirectoryInfo folder = Directory.CreateTempSubdirectory();
            // A folder at the first channel's file path makes that write fail, yet the second
            // channel's file is still expected to be written.
            folder.CreateSubdirectory(" Flow1 12-01.csv");

            Assert.False(XiLogHostExport.ExportWINS("XiLog", site, folder.FullName));
            Assert.True(File.Exists(Path.Combine(folder.FullName, " Flow1 12-02.csv")));
            folder.Delete(true);
        }

        // Exports a site holding the channel and a channel with no Average, which writes no file.
        private static string[] Export(string notes, XiLogExportChannelData channel, string fileName)
        {
            XiLogExportSiteData site = new XiLogExportSiteData();
            site.Name = "Site";
            site.Notes = notes;
            site.Channels.Add(channel);
            site.Channels.Add(new XiLogExportChannelData(Day, Day));
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

            Assert.True(XiLogHostExport.ExportWINS("XiLog", site, folder));
            // A single file shows that the second channel, which has no Average, produced no file.
            Assert.Single(Directory.GetFiles(folder));
            string[] lines = File.ReadAllLines(Path.Combine(folder, fileName));
            Directory.Delete(folder, true);
            return lines;
        }

        private static XiLogExportChannelData Channel(DateTime start, LoggingFunctionEnum type)
        {
            XiLogExportChannelData channel = new XiLogExportChannelData(start, start.AddDays(1));
            channel.Channel = "Flow1";
            channel.Type = type;
            // The averages start 15 minutes after the channel start, so 96 of them cover one day.
            channel.Average = Function(start.AddMinutes(15), TimeSpan.FromMinutes(15), 96, "l/s");
            return channel;
        }

        private static LoggingFunction Function(DateTime start, TimeSpan interval, int count, string units)
        {
            LoggingFunction function = new LoggingFunction(start, interval);
            function.DataUnits = units;
            for (int i = 0; i < count; i++)
            {
                // Reading i holds i + 0.5, so each expected value points back to its index, e.g.
                // 95.5 is index 95.
                function.Readings.Add(i + 0.5);
            }

            return function;
        }
    }
}
