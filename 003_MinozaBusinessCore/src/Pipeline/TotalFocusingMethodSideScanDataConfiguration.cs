/*
 * Describes a request for TFM side data on the GPU: the source context groups, a group id that
 * starts at int.MaxValue, and a column holder created once so that its SourceChanged subscribers
 * stay attached.
 */
using System.Collections.Generic;
using Minoza.DataComponent;

namespace Minoza.BusinessCore.Pipeline
{
    public class TotalFocusingMethodSideScanDataConfiguration : ITotalFocusingMethodScanConfiguration
    {
        public List<uint> SourceContextGroups { get; set; }
        public int GroupDataID { get; set; }
        public TfmSourceColumnConfiguration ColumnIndex { get; }
        public GpuDataType DataType => GpuDataType.TfmSideData;
        public IGpuDestination Gpu { get; set; }

        public TotalFocusingMethodSideScanDataConfiguration()
        {
            SourceContextGroups = new List<uint>();
            GroupDataID = int.MaxValue;
            ColumnIndex = new TfmSourceColumnConfiguration();
        }
    }
}
