using BaseUtil.Net.Value.Presentation;

namespace Minoza.Model.Specimen
{
    /// <summary>
    /// A counterbore of a specimen.
    /// </summary>
    public interface ICounterbore
    {
        /// <summary>
        /// The offset of the counterbore slope from the outside wall, in meters.
        /// </summary>
        INumericProperty<double> SlopeOffset { get; }

        /// <summary>
        /// The width of the counterbore slope.
        /// </summary>
        INumericProperty<double> SlopeWidth { get; }

        /// <summary>
        /// The height of the counterbore slope.
        /// </summary>
        INumericProperty<double> SlopeHeight { get; }

        /// <summary>
        /// The angle of the counterbore slope relative to the inspected material surface, in radian.
        /// </summary>
        INumericProperty<double> SlopeAngle { get; }
    }
}
