using BaseUtil.Net.Value.Presentation;
using Minoza.Model.Layout.Axes;

namespace Minoza.Model.Layout
{
    /// <summary>
    /// The envelope of the signal drawn over a view: the span of the reference axis between two
    /// angles.
    /// </summary>
    public interface IEnvelopeOverlay
    {
        IAxis ReferenceAxis { get; }

        IValueProperty<bool> IsVisible { get; }

        double StartAngle { get; }

        double EndAngle { get; }
    }
}
