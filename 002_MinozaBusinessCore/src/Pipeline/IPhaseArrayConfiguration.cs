/*
 * Identifies phased-array data by GPU data type, group data id and GPU destination.
 */
namespace Minoza.BusinessCore.Pipeline
{
    using Minoza.DataComponent;

    public interface IPhaseArrayConfiguration
    {
        GpuDataType DataType { get; }

        uint GroupDataID { get; }

        IGpuDestination Gpu { get; }
    }
}
