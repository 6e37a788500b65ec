using System;

namespace Minoza.Model.Display.Palette
{
    /// <summary>
    /// One palette color given as red, green and blue bytes, each from 0 to 255.
    /// </summary>
    public interface IPaletteColor
    {
        Byte R { get; }
        Byte G { get; }
        Byte B { get; }
    }
}
