/*
 * Defines a selectable control interaction that has an observable numeric value and a caption kind
 * taken from the enum declared before it.
 */
using BaseUtil.Net.Value.Presentation;

namespace Minoza.Model.Layout.Controls
{
    public enum InteractionCaptionType
    {
        Undefined,
        IndexSection,
    }

    public interface IControlInteraction
    {
        INumericProperty<double> Value { get; }
        InteractionCaptionType InteractionCaption { get; }
        bool IsSelected { get; set; }
    }
}
