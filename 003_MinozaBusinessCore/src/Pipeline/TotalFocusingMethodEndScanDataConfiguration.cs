using Minoza.DataComponent;
using System;
using System.Collections.Generic;

namespace Minoza.BusinessCore.Pipeline
{
    /// <summary>
    /// End view of the total focusing method output. DataType is always TfmEnd.
    /// </summary>
    public class TotalFocusingMethodEndScanDataConfiguration : ITotalFocusingMethodScanConfiguration
    {
        public List<UInt32> SourceContextGroups { get; set; }
        public TfmSourceColumnConfiguration ColumnIndex { get; }
        public Int32 GroupDataID { get; set; }
        /// <summary>
        /// Sentinel meaning no limit on line segments, and the default for
        /// MaximumLineSegmentsCount.
        /// </summary>
        public const Int32 UnlimitedLineSegmentCount = Int32.MaxValue;

        private Int32 _maximumLineSegmentsQuantity;
        public Int32 MaximumLineSegmentsCount
        { 
            get
            {
                return _maximumLineSegmentsQuantity; 
            }
            set
            { 
                // The minimum of 1 is enforced whether or not a destination is set.
                if (value < 1)
                {
                    throw new ArgumentOutOfRangeException("Minimum valid value is 1.");
                }
                _maximumLineSegmentsQuantity = value;
            }
        }

        /// <summary>
        /// Gets or sets the destination of the data. Null if the output data should be sent to the CPU.
        /// </summary>
        public IGpuDestination Gpu { get; set; }

        /// <summary>
        /// Gets the type of the data.
        /// </summary>
        public GpuDataType DataType { get { return GpuDataType.TfmEnd; } }

        /// <summary>
        /// The segment count starts unlimited. GroupDataID also starts at Int32.MaxValue, since the
        /// constant holds that value.
        /// </summary>
        public TotalFocusingMethodEndScanDataConfiguration()
        {
            SourceContextGroups = new List<uint>();
            _maximumLineSegmentsQuantity = UnlimitedLineSegmentCount;
            GroupDataID = UnlimitedLineSegmentCount;
            ColumnIndex = new TfmSourceColumnConfiguration();
        }
    }
}
