using Minoza.DataComponent;
using System;
using System.Collections.Generic;

namespace Minoza.BusinessCore.Pipeline
{
    /// <summary>
    /// Top view of the total focusing method output. DataType is always TfmTop.
    /// </summary>
    public class TotalFocusingMethodTopScanDataConfiguration : ITotalFocusingMethodScanConfiguration
    {
        public List<UInt32> SourceContextGroups { get; set; }
        public Int32 GroupDataID { get; set; }
        public TfmSourceColumnConfiguration ColumnIndex { get; }

        /// <summary>
        /// Gets or sets the destination of the data. Null if the output data should be sent to the CPU.
        /// </summary>
        public IGpuDestination Gpu { get; set; }

        /// <summary>
        /// Gets the type of the data.
        /// </summary>
        public GpuDataType DataType { get { return GpuDataType.TfmTop; } }

        /// <summary>
        /// Empty source context list, GroupDataID at Int32.MaxValue, and a new column configuration
        /// that is never replaced since ColumnIndex is get-only.
        /// </summary>
        public TotalFocusingMethodTopScanDataConfiguration()
        {
            SourceContextGroups = new List<uint>();
            GroupDataID = Int32.MaxValue;
            ColumnIndex = new TfmSourceColumnConfiguration();
        }
    }
}
