/*
 * Holds a palette as two color lists, main and special, built from or written back to a
 * PaletteSetup of hex strings. ApplySetup turns each setup string into a PaletteColor, and
 * ExtractSetup reverses it, so a palette can be saved and restored.
 */
using System;
using System.Collections.Generic;

using Minoza.Model.Setup;

namespace Minoza.Model.Display.Palette
{
    public class Palette : IPalette
    {
        private readonly List<PaletteColor> _mainColors;

        private readonly List<PaletteColor> _specialColors;

        public IReadOnlyList<IPaletteColor> MainColors
        {
            get { return _mainColors; }
        }

        public IReadOnlyList<IPaletteColor> SpecialColors
        {
            get { return _specialColors; }
        }

        /// <summary>
        /// The given lists are stored by reference, so later changes to them show through
        /// MainColors and SpecialColors.
        /// </summary>
        public Palette(List<PaletteColor> mainColors, List<PaletteColor> specialColors)
        {
            _mainColors = mainColors;
            _specialColors = specialColors;
        }

        public Palette(PaletteSetup setup)
        {
            // Empty lists come first, so a null setup yields an empty palette rather than null
            // lists.
            _mainColors = new List<PaletteColor>();
            _specialColors = new List<PaletteColor>();
            ApplySetup(setup);
        }

        /// <summary>
        /// A null setup is ignored; otherwise colors are appended to the existing lists, so calling
        /// this again adds a second set.
        /// </summary>
        public void ApplySetup(PaletteSetup setup)
        {
            if (setup == null)
            {
                return;
            }

            if (setup.MainColors == null)
            {
                throw new ArgumentException("Palette setup doesn't have any MainColors");
            }

            if (setup.SpecialColors == null)
            {
                throw new ArgumentNullException("SpecialColors");
            }

            setup.MainColors.ForEach(paletteColorSetup => { _mainColors.Add(new PaletteColor(paletteColorSetup)); });

            // An empty special list gets three defaults: black (0,0,0), white (255,255,255) and
            // mid gray (128,128,128).
            if (setup.SpecialColors.Count == 0)
            {
                _specialColors.Add(new PaletteColor(0, 0, 0));
                _specialColors.Add(new PaletteColor(255, 255, 255));
                _specialColors.Add(new PaletteColor(128, 128, 128));
            }
            else
            {
                setup.SpecialColors.ForEach(paletteColorSetup => { _specialColors.Add(new PaletteColor(paletteColorSetup)); });
            }
        }

        public PaletteSetup ExtractSetup()
        {
            List<string> mainColorsHex = GetColorsSetupList(_mainColors);
            List<string> specialColorsHex = GetColorsSetupList(_specialColors);

            return new PaletteSetup {MainColors = mainColorsHex, SpecialColors = specialColorsHex};
        }

        private static List<string> GetColorsSetupList(List<PaletteColor> colors)
        {
            List<string> colorsSetup = new List<string>();
            // Each color becomes a six-digit lowercase hex string, kept in list order.
            colors.ForEach(color => { colorsSetup.Add(color.ExtractHexString()); });
            return colorsSetup;
        }
    }
}
