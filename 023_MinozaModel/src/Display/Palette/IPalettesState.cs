using Minoza.Model.Display.Palette;
using BaseUtil.Net.Value.Presentation;

namespace Minoza.Model.Display.Palette
{
    /// <summary>
    /// Numeric start, end and range values for the amplitude palette and the distance palette, plus
    /// a choice between compression and exclusion for the distance palette.
    /// </summary>
    public interface IPalettesState
    {
        INumericProperty<double> AmplitudePaletteStart { get; }
        INumericProperty<double> AmplitudePaletteEnd { get; }
        INumericProperty<double> AmplitudePaletteRange { get; }

        INumericProperty<double> DistancePaletteStart { get; }
        INumericProperty<double> DistancePaletteEnd { get; }
        INumericProperty<double> DistancePaletteRange { get; }
        IChoiceProperty<CScanPaletteMode> DistancePaletteMode { get; }
    }
}
