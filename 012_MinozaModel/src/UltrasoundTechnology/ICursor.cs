using BaseUtil.Net.Value.Presentation;

namespace Minoza.Model.UltrasoundTechnology
{
    /// <summary>
    /// A cursor is a NumericProperty to get/set the cursor in meter or seconds.
    /// </summary>
    public interface ICursor
    {
        /// <summary>
        /// The cursor value in meter or seconds.
        /// </summary>
        INumericProperty<double> Position { get; }
    }
}
