/*
 * Creates internal cursors for an axis and usage, fed by a numeric property or a position
 * accessor.
 */
using BaseUtil.Net.Value.Presentation;

using Minoza.Model.Data;
using Minoza.Model.Layout.Axes;
using Minoza.Model.Layout.Overlays.Cursors;
using Minoza.Model.Position;

namespace Minoza.Model.Layout.Factories
{
    internal interface ICursorFactory
    {
        bool TryCreate (IDisplayAxis sourceAxis, CursorUsage usage, INumericProperty<double> source, out IInternalCursor cursor);

        /// <summary>
        /// The boolean says whether the cursor takes over ownership of the accessor.
        /// </summary>
        bool TryCreate (IDisplayAxis sourceAxis, CursorUsage usage, IPositionAccessor source, bool takeAccessorOwnership,
                        out IInternalCursor cursor);
    }
}
