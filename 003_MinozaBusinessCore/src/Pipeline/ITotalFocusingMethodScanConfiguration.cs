/*
 * Total focusing method scan configuration: GPU data type, an int group data id, a settable GPU
 * destination, the source context groups, and the column source.
 */
using System.Collections.Generic;
using Minoza.DataComponent;


namespace Minoza.BusinessCore.Pipeline
{
    public interface ITotalFocusingMethodScanConfiguration
    {
        GpuDataType DataType { get; }
        int GroupDataID { get; }
        IGpuDestination Gpu { get; set; }

        List<uint> SourceContextGroups { get; set; }

        TfmSourceColumnConfiguration ColumnIndex { get; }
    }
}
