using System;
using System.Collections.Generic;
using PrimeWorks.CommonData;
using Valmebex.WINSFormat;
using System.IO;

namespace Valmebex.Logger.XiLog.Shared
{
    /// <summary>
    /// Class containing the data of a site required to export it to WINS
    /// </summary>
    public class XiLogExportSiteData
    {
        /// <summary>
        /// Initializes a new instance of the XiLogExportSiteData class.
        /// </summary>
        public XiLogExportSiteData()
        {
            // Defaults avoid null checks during export. An empty name still produces a file name,
            // starting with a space.
            Channels = new List<XiLogExportChannelData>();
            Notes = string.Empty;
            Name = string.Empty;
        }

        /// <summary>
        /// List of flow and depth channels to export for this site 
        /// </summary>
        public List<XiLogExportChannelData> Channels { get; set; }

        /// <summary>
        /// Notes stored against the site in XiLog host
        /// </summary>
        public string Notes { get; set; }

        /// <summary>
        /// Name of the site.
        /// </summary>
        public string Name { get; set; }
    }

    /// <summary>
    /// Class containing the data required to export an individual data channel to WINS
    /// </summary>
    public class XiLogExportChannelData
    {
        /// <summary>
        /// Initializes a new instance of the XiLogExportChannelData class.
        /// </summary>
        /// <param name="start">Start time for the data in this channel.</param>
        /// <param name="end">End time for the data in this channel.</param>
        public XiLogExportChannelData(DateTime start, DateTime end)
        {
            // CustomDataTypeString and the logging functions stay null until set, and a null
            // Average means the channel is not exported.
            Channel = string.Empty;
            Start = start;
            End = end;
        }
        
        /// <summary>
        /// Gets or sets the start date and time of the data to export to WINS
        /// </summary>
        public DateTime Start { get; set; }

        /// <summary>
        /// Gets or sets the end date and time of the data to export to WINS
        /// </summary>
        public DateTime End { get; set; }

        /// <summary>
        /// Gets or sets the console name of the channel to export to WINS
        /// </summary>
        public string Channel { get; set; }

        /// <summary>
        /// Gets or sets the WINS CustomDataType to export the channel as e.g. Temperature etc.
        /// </summary>
        public string CustomDataTypeString { get; set; }

        /// <summary>
        /// Gets or sets the LoggingFunction for the average value of the channel to export to WINS
        /// </summary>
        public LoggingFunction Average { get; set; }

        /// <summary>
        /// Gets or sets the LoggingFunction for the total value of the channel to export to WINS
        /// </summary>
        public LoggingFunction Total { get; set; }

        /// <summary>
        /// Gets or sets the LoggingFunction for the minimum value of the channel to export to WINS
        /// </summary>
        public LoggingFunction Minimum { get; set; }

        /// <summary>
        /// Gets or sets the LoggingFunction for the maximum value of the channel to export to WINS
        /// </summary>
        public LoggingFunction Maximum { get; set; }

        /// <summary>
        /// Gets or sets the calibration number to be used for the channel to export to WINS
        /// </summary>
        public double Calibration { get; set; }

        /// <summary>
        /// Gets or sets whether or not to output the calibration value for the channel to export to WINS
        /// </summary>
        public bool OutputCalibration { get; set; }

        /// <summary>
        /// Gets or sets whether or not to detail the timestamp of the channel to export to WINS
        /// </summary>
        public bool DetailedTime { get; set; }

        /// <summary>
        /// Gets or sets the WINS file LoggingFunctionType for the WINS file, flow and depth values only are supported.
        /// </summary>
        public LoggingFunctionEnum Type { get; set; }
    }

    /// <summary>
    /// Provides means to export XiLog Host data to the WINS V3 flat file format
    /// </summary>
    public class XiLogHostExport
    {
        /// <summary>
        /// Exports a XiLogHostSite to a WINS format file
        /// </summary>
        /// <param name="sourceName">Name of the data source</param>
        /// <param name="siteData">The KnownSite object to export.</param>
        /// <param name="path">The path to export to.</param>
        /// <returns>Returns true when successful otherwise false.</returns>
        public static bool ExportWINS(string sourceName, XiLogExportSiteData siteData, string path)
        {
            bool success = true;
            foreach (XiLogExportChannelData channel in siteData.Channels)
            {
                // Channels without an average function are skipped. They write no file and do not
                // affect the result, so an empty channel list returns true.
                if (channel.Average != null)
                {
                    WINSFile winsFile = new WINSFile(System.Text.Encoding.UTF8);                    
                    winsFile.FromLoggingFunction(channel.Average, channel.Start, channel.End);                    
                    // Runs after FromLoggingFunction, which sets both values, and moves the
                    // reported start back one interval. For example, with a 15 minute interval a
                    // start of 00:15 becomes 00:00. The detailed file name below uses this shifted
                    // time.
                    winsFile.ReadingsStart = winsFile.ReadingsStart.Subtract(winsFile.DataInterval);
                    winsFile.Title = string.Format(" {0} Water Industry Standard Data File", sourceName);
                    // An empty notes string is replaced by a fixed message. Any other value,
                    // including null, is passed through unchanged.
                    winsFile.Notes = siteData.Notes == "" ? "Site not found in XiLog Host site database. No notes are available for this site." : siteData.Notes;
                    string timeAppendage = string.Empty;

                    if (channel.DetailedTime)
                    {
                        // Hyphens replace colons because colons are not allowed in Windows file
                        // names, giving for example "03-07 00-00-00". Month and day come from the
                        // channel start, not the shifted start.
                        timeAppendage = string.Format("{0}-{1} {2}", channel.Start.Month.ToString("D2"), channel.Start.Day.ToString("D2"), winsFile.ReadingsStart.ToString("HH-mm-ss"));           
                    }
                    else
                    {
                        // Without the time, every export of this channel on the same day gets the
                        // same file name.
                        timeAppendage = string.Format("{0}-{1}", channel.Start.Month.ToString("D2"), channel.Start.Day.ToString("D2"));
                    }
                    
                    string outputPath = Path.Combine(path, string.Format("{0} {1} {2}.csv", siteData.Name, channel.Channel, timeAppendage));
                    winsFile.Flags = WINSFileDataFlags.Date | WINSFileDataFlags.Time |
                                        WINSFileDataFlags.Average | WINSFileDataFlags.Total |
                                        WINSFileDataFlags.Minimum | WINSFileDataFlags.Maximum |
                                        WINSFileDataFlags.CustomDataType;
                    
                    // Only flow channels get the Flow flag and, optionally, the Calibration flag.
                    // Level channels get Depth, and any other type gets neither.
                    if (channel.Type == LoggingFunctionEnum.FlowSpot)
                    {
                        winsFile.Flags = winsFile.Flags | WINSFileDataFlags.Flow;
                        if (channel.OutputCalibration)
                        {
                            winsFile.Flags = winsFile.Flags | WINSFileDataFlags.Calibration;
                        }
                    }
                    else if (channel.Type == LoggingFunctionEnum.LevelSpot)
                    {
                        winsFile.Flags = winsFile.Flags | WINSFileDataFlags.Depth;
                    }
                    
                    // Must run after FromLoggingFunction, because it fills in the channel that
                    // call creates.
                    AddWINSChannelData(siteData, channel, winsFile);
                    // A null or empty custom type leaves the channel type as FromLoggingFunction
                    // set it. A given type keeps its own casing.
                    if (!string.IsNullOrEmpty(channel.CustomDataTypeString))
                    {
                        winsFile.ChannelType = channel.CustomDataTypeString;
                        winsFile.ForceLowerCaseChannelType = false;
                    }
                    try
                    {
                        // Creates the target folder so WriteFile can write into it. Both a missing
                        // folder and a throwing write count as failure.
                        if (!Directory.Exists(Path.GetDirectoryName(outputPath)))
                        {
                            Directory.CreateDirectory(Path.GetDirectoryName(outputPath));
                        }

                        // A failed write clears success for the whole site, but the remaining
                        // channels are still exported.
                        success &= winsFile.WriteFile(outputPath);
                    }
                    catch (Exception)
                    {
                        success = false;
                    }
                }
            }

            return success;
        }
        
        /// <summary>
        /// Adds channel data to a WINSV3 file instance
        /// </summary>
        /// <param name="siteData">Site data being exported</param>
        /// <param name="channel">Channel data being exported</param>
        /// <param name="winsFile">The WINS file to add the channel data to.</param>
        private static void AddWINSChannelData(XiLogExportSiteData siteData, XiLogExportChannelData channel, WINSFile winsFile)
        {
            // Only the first channel is filled in, so FromLoggingFunction must have created at
            // least one.
            ChannelData channelData = winsFile.Channels[0];
            if (channel.Type == LoggingFunctionEnum.FlowSpot)
            {
                // The calibration label and value are always set for flow channels.
                // OutputCalibration only controls the header flag.
                channelData.CalibrationDesc = "FCAL";
                channelData.Calibration = channel.Calibration;
            }
            
            if (channel.Total != null)
            {
                // The total is read at the channel end, while the maximum and minimum are read at
                // the start. Units are only set when a reading is found; otherwise the value
                // becomes NO_VALUE.
                if (channel.Total.GetReadingContaining(channel.End, out channelData.Total))
                {
                    channelData.TotalUnits = channel.Total.DataUnits;
                }
                else
                {
                    channelData.Total = LoggingFunction.NO_VALUE;
                }
            }
            else
            {
                channelData.Total = LoggingFunction.NO_VALUE;
            }

            if (channel.Maximum != null)
            {
                if (channel.Maximum.GetReadingContaining(channel.Start, out channelData.Max))
                {
                    channelData.MaxUnits = channel.Maximum.DataUnits;
                }
                else
                {
                    channelData.Max = LoggingFunction.NO_VALUE;
                }
            }
            else
            {
                channelData.Max = LoggingFunction.NO_VALUE;
            }

            if (channel.Minimum != null)
            {
                if (channel.Minimum.GetReadingContaining(channel.Start, out channelData.Min))
                {
                    channelData.MinUnits = channel.Minimum.DataUnits;
                }
                else
                {
                    channelData.Min = LoggingFunction.NO_VALUE;
                }
            }
            else
            {
                channelData.Min = LoggingFunction.NO_VALUE;
            }
        }
    }
}
