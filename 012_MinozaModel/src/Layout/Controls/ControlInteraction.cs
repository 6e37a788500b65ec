using BaseUtil.Net.Value.Presentation;

namespace Minoza.Model.Layout.Controls
{
    /// <summary>
    /// A control the user selects and drags to change the bound value; the owner binds and unbinds
    /// the value.
    /// </summary>
    internal sealed class ControlInteraction : IControlInteraction
    {
        public ControlInteraction(InteractionCaptionType interactionCaption)
        {
            InteractionCaption = interactionCaption;
        }

        public INumericProperty<double> Value { get; set; }

        public InteractionCaptionType InteractionCaption { get; }

        public bool IsSelected { get; set; }
    }
}
