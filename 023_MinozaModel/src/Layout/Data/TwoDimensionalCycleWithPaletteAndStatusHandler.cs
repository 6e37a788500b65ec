/*
 * Delegate type for callbacks that receive one status-carrying two-dimensional cycle and return
 * nothing.
 */
namespace Minoza.Model.Layout.Data
{
    public delegate void TwoDimensionalCycleWithPaletteAndStatusHandler(ITwoDimensionalCycleWithPaletteAndStatus cycle);
}
