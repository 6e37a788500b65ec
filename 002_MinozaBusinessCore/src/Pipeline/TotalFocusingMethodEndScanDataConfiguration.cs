/*
 * Configuration for TfmEndData output: source context groups, a GPU destination, a column index
 * source and a cap on line segments. The cap starts at UnlimitedLineSegmentCount (int.MaxValue)
 * and rejects values below 1.
 */
using System;
using System.Collections.Generic;
using Minoza.DataComponent;

namespace Minoza.BusinessCore.Pipeline
{
    public class TotalFocusingMethodEndScanDataConfiguration :
        ITotalFocusingMethodScanConfiguration
    {
        public const int UnlimitedLineSegmentCount = int.MaxValue;

        private int _maximumLineSegmentsQuantity;

        public List<uint> SourceContextGroups { get; set; }

        public TfmSourceColumnConfiguration ColumnIndex { get; }

        public int GroupDataID { get; set; }

        /// <summary>
        /// Any value from 1 to int.MaxValue is accepted; 0 or a negative value throws and keeps the
        /// previous cap.
        /// </summary>
        public int MaximumLineSegmentsCount
        {
            get => _maximumLineSegmentsQuantity;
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

        public IGpuDestination Gpu { get; set; }

        public GpuDataType DataType => GpuDataType.TfmEndData;

        public TotalFocusingMethodEndScanDataConfiguration()
        {
            SourceContextGroups = new List<uint>();
            _maximumLineSegmentsQuantity = UnlimitedLineSegmentCount;
            // The constant equals int.MaxValue, so GroupDataID gets the same start value as the
            // other configurations.
            GroupDataID = UnlimitedLineSegmentCount;
            ColumnIndex = new TfmSourceColumnConfiguration();
        }
    }
}
