using BaseUtil.Net.Value.Presentation;

namespace Minoza.Model.Specimen
{
    /// <summary>
    /// A section of weld that has an angle.
    /// </summary>
    public interface IAngularWeldSection : IWeldSection
    {
        /// <summary>
        /// The weld angle, in degree.
        /// </summary>
        INumericProperty<double> Angle { get; }
    }
}
