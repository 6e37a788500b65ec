using BaseUtil.Net.Value;


namespace Minoza.BusinessCore
{
    /// <summary>
    /// Represents a generator component in a B-Scan.
    /// </summary>
    public interface IPlateGenerator
    {
        /// <summary>
        /// Computed in the stub must be coherent with Z axis of the specimen.
        /// </summary>
        IBoundedValue<double> Thickness { get; }

    }
}
