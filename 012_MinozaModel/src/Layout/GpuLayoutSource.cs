using Minoza.DataComponent;

namespace Minoza.Model.Layout
{
    /// <summary>
    /// Provides convenience to access the GPU-related objects (Destination) at the source level.
    /// </summary>
    public static class GpuLayoutSource
    {
        /// <summary>
        /// <see cref="IGpuDestination"/>
        /// </summary>
        public static IGpuDestination GpuDestination { get; set; }
    }
}
