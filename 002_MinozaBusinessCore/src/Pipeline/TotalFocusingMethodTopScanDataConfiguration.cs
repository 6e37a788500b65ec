/*
 * Configuration for TfmTopData output: source context groups, a GPU destination, and a
 * TfmSourceColumnConfiguration created once with the object; GroupDataID starts at int.MaxValue.
 */
using System.Collections.Generic;
using Minoza.DataComponent;

namespace Minoza.BusinessCore.Pipeline
{
    public class TotalFocusingMethodTopScanDataConfiguration : ITotalFocusingMethodScanConfiguration
    {
        public List<uint> SourceContextGroups { get; set; }

        public int GroupDataID { get; set; }

        public TfmSourceColumnConfiguration ColumnIndex { get; }

        public IGpuDestination Gpu { get; set; }

        public GpuDataType DataType => GpuDataType.TfmTopData;

        public TotalFocusingMethodTopScanDataConfiguration()
        {
            SourceContextGroups = new List<uint>();
            GroupDataID = int.MaxValue;
            ColumnIndex = new TfmSourceColumnConfiguration();
        }
    }
}
