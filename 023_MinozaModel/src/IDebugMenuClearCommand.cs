/*
 * Debug command interface with one method that clears data by a GpuDataType mask.
 */
namespace Minoza.Model
{
    using Minoza.DataComponent;

    public interface IDebugMenuClearCommand
    {
        void ClearAll(GpuDataType dataTypeMask);
    }
}
