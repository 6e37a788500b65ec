/*
 * Delegate type for callbacks that receive one two-dimensional palette cycle and return nothing.
 */
namespace Minoza.Model.Layout.Data
{
    public delegate void TwoDimensionalCycleWithPaletteHandler(ITwoDimensionalCycleWithPalette twoDimensionalCycle);
}
