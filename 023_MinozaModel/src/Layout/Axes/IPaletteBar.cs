/*
 * Exposes the palette shown by a palette bar as an observable value.
 */
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.Display.Palette;

namespace Minoza.Model.Layout.Axes
{
    public interface IPaletteBar
    {
        IValueProperty<IPalette> ModelPalette { get; }
    }
}
