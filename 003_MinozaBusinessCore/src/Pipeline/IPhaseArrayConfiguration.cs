/*
 * Read-only description of a phased-array data stream: its GPU data type, group data id and GPU
 * destination.
 */
using Minoza.DataComponent;


namespace Minoza.BusinessCore.Pipeline
{
    public interface IPhaseArrayConfiguration
    {
        GpuDataType DataType { get; }
        uint GroupDataID { get; }
        IGpuDestination Gpu { get; }
    }
}
