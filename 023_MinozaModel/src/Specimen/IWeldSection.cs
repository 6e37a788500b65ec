using BaseUtil.Net.Value.Presentation;

namespace Minoza.Model.Specimen
{
    /// <summary>
    /// A section of the weld in the 2D object.
    /// </summary>
    public interface IWeldSection
    {
        /// <summary>
        /// The weld height, in meters.
        /// </summary>
        INumericProperty<double> Height { get; }
    }
}
