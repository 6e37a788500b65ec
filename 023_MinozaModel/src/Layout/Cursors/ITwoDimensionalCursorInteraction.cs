/*
 * Adds to a control interaction a cursor usage and the axis type that supplies its position.
 */
using Minoza.Model.Data;
using Minoza.Model.Layout.Controls;

namespace Minoza.Model.Layout.Cursors
{
    public interface ITwoDimensionalCursorInteraction : IControlInteraction
    {
        CursorUsage Usage { get; }
        AxisType PositionSourceAxisType { get; }
    }
}
