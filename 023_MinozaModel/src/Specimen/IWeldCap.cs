using BaseUtil.Net.Value.Presentation;

namespace Minoza.Model.Specimen
{
    /// <summary>
    /// A cap of a weld (either the upper one or the lower one).
    /// </summary>
    public interface IWeldCap
    {
        /// <summary>
        /// The cap height, in meters.
        /// </summary>
        INumericProperty<double> Height { get; }

        /// <summary>
        /// The cap width, in meters.
        /// </summary>
        INumericProperty<double> Width { get; }
    }
}
