/*
 * Gives callers access to a GPU destination object from the data layer.
 */
namespace Minoza.Model
{
    public interface IGpuDestinationAccessor
    {
        DataComponent.IGpuDestination GpuDestination { get; }
    }
}
