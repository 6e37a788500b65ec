using Minoza.Model.Setup;
using System.Collections.Generic;

namespace Minoza.Model.Display.Palette
{
    /// <summary>
    /// How the C-scan distance palette handles values outside its range.
    /// </summary>
    public enum CScanPaletteMode
    {
        Compression,
        Exclusion
    }

    /// <summary>
    /// A palette's colours and its extraction to a setup.
    /// </summary>
    public interface IPalette
    {
        /// <summary>
        /// Each colors in the list is associated with a value from the Palette. This value is calculated using an interpolation formula based on minimum and maximum Gate values.
        /// </summary>
        IReadOnlyList<IPaletteColor> MainColors { get; }

        /// <summary>
        /// Besides the main colors mentioned above, some out of range colors are associated with the gates to identify clipped signal values. There are four such colors in total. First two for color used when signal is clipped due to low values and other two are used when signal is clipped due to high values. 
        /// </summary>
        IReadOnlyList<IPaletteColor> SpecialColors { get; }

        /// <summary>
        /// Gives the palette's settings in a form that IPalettes.ApplySetup accepts.
        /// </summary>
        PaletteSetup ExtractSetup();
    }
}
