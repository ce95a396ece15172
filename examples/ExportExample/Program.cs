using System;
using System.IO;
using PrimeWorks.CommonData;
using Valmebex.Logger.XiLog.Shared;

// Exports a day of a site's flow and depth channels to WINS files in the folder named by the first argument.
DateTime day = new DateTime(2026, 12, 1);
// args[0] below throws IndexOutOfRangeException when the program is run with no argument.
XiLogExportSiteData site = new XiLogExportSiteData();
site.Name = "Mill Lane";
site.Notes = "Outfall to river";

XiLogExportChannelData flow = Channel("Flow", LoggingFunctionEnum.FlowSpot, "l/s");
// 1728 m3 over a day averages 20 l/s: 1,728,000 l / 86,400 s.
flow.Total = Daily(1728, "m3");
flow.Minimum = Daily(11, "l/s");
flow.Maximum = Daily(29, "l/s");
flow.Calibration = 1.02;
flow.OutputCalibration = true;
site.Channels.Add(flow);
site.Channels.Add(Channel("Depth", LoggingFunctionEnum.LevelSpot, "mm"));

string folder = args[0];
Console.WriteLine("Exported: " + XiLogHostExport.ExportWINS("XiLog", site, folder));
// This lists every CSV file in the folder, including any that were there before this export.
foreach (string file in Directory.GetFiles(folder, "*.csv"))
{
    Console.WriteLine(Path.GetFileName(file));
}

// A channel of 15-minute averages over the day, each stamped at the end of its 15 minutes.
XiLogExportChannelData Channel(string name, LoggingFunctionEnum type, string units)
{
    XiLogExportChannelData channel = new XiLogExportChannelData(day, day.AddDays(1));
    channel.Channel = name;
    channel.Type = type;
    // The first reading is stamped at 00:15 and the 96th at 00:00 the next day, so the readings
    // cover exactly the day.
    channel.Average = new LoggingFunction(day.AddMinutes(15), TimeSpan.FromMinutes(15));
    channel.Average.DataUnits = units;
    for (int i = 0; i < 96; i++)
    {
        // The values rise from 10.4 at i = 0 to 20 at i = 48, then fall to 10.6 at i = 95.
        channel.Average.Readings.Add(20 - Math.Abs(i - 48) / 5.0);
    }

    return channel;
}

// A daily function holding the day before and the day exported, each stamped at the end of its day.
LoggingFunction Daily(double value, string units)
{
    LoggingFunction function = new LoggingFunction(day, TimeSpan.FromDays(1));
    function.DataUnits = units;
    // The first reading is stamped at the start of the day, so it covers the day before. The
    // second is stamped at the end and covers the exported day.
    function.Readings.AddRange(new[] { value, value });
    return function;
}
