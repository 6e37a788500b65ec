/*
 * A solid and its top, side and end contours, each held as an observable value property, alongside
 * a TransformationMatrix property.
 */
using BaseUtil.Net.Value.Presentation;
using FoundationCLI.Geometry3D;

namespace Minoza.Model
{
    public interface ITransformableSolid
    {
        IValueProperty<ISolid> Solid { get; }
        IValueProperty<IContour> Top { get; }
        IValueProperty<IContour> Side { get; }
        IValueProperty<IContour> End { get; }

        IValueProperty<TransformationMatrix> TransformationMatrix { get; }
    }
}
