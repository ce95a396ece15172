using System.Collections.Generic;

namespace Valmebex.WINSFormat
{
    /// <summary>Data of one channel of a WINS file</summary>
    public class ChannelData
    {
        /// <summary>Total value of the channel</summary>
        public double Total;

        /// <summary>Maximum value of the channel</summary>
        public double Max;

        /// <summary>Minimum value of the channel</summary>
        public double Min;

        /// <summary>Initializes a new instance of the ChannelData class.</summary>
        public ChannelData()
        {
            // Total, Max and Min start at 0, not NO_VALUE, and the units strings start as null. A
            // caller that leaves them unset writes 0 with empty units.
            Readings = new List<double>();
        }

        /// <summary>Gets the average readings of the channel</summary>
        public List<double> Readings { get; private set; }

        /// <summary>Gets or sets the units of the average readings</summary>
        public string Units { get; set; }

        /// <summary>Gets or sets the name of the calibration e.g. FCAL</summary>
        public string CalibrationDesc { get; set; }

        /// <summary>Gets or sets the calibration value</summary>
        public double Calibration { get; set; }

        /// <summary>Gets or sets the units of the total value</summary>
        public string TotalUnits { get; set; }

        /// <summary>Gets or sets the units of the maximum value</summary>
        public string MaxUnits { get; set; }

        /// <summary>Gets or sets the units of the minimum value</summary>
        public string MinUnits { get; set; }
    }
}
