/*
 * Configuration for TfmSideData output: source context groups, a GPU destination, and a
 * TfmSourceColumnConfiguration created once with the object; GroupDataID starts at int.MaxValue.
 */
using System.Collections.Generic;
using Minoza.DataComponent;

namespace Minoza.BusinessCore.Pipeline
{
    public class TotalFocusingMethodSideScanDataConfiguration :
        ITotalFocusingMethodScanConfiguration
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
