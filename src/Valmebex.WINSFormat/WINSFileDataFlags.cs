using System;

namespace Valmebex.WINSFormat
{
    /// <summary>Lines and columns written to a WINS file</summary>
    [Flags]
    public enum WINSFileDataFlags
    {
        /// <summary>Date column</summary>
        Date = 1,

        /// <summary>Time column</summary>
        Time = 2,

        /// <summary>Average readings</summary>
        Average = 4,

        /// <summary>Total line</summary>
        Total = 8,

        /// <summary>Minimum line</summary>
        Minimum = 16,

        /// <summary>Maximum line</summary>
        Maximum = 32,

        /// <summary>Type line</summary>
        CustomDataType = 64,

        /// <summary>Flow data</summary>
        Flow = 128,

        /// <summary>Calibration line</summary>
        Calibration = 256,

        /// <summary>Depth data</summary>
        Depth = 512
    }
}
