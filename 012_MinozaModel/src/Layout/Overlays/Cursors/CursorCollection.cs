/*
 * Holds the internal cursors as an observable list and also exposes them as a read-only list of
 * ICursor, with the indexer, count and enumeration forwarded to the underlying list. MoveAllAt
 * selects the writable cursors of one usage and sets each to the X or Y of a point, depending on
 * its line orientation. When a playback command manager was supplied, its cursor-change event is
 * disabled around the moves and re-enabled afterwards, and readings are replayed for reference or
 * measure cursors.
 */
namespace Minoza.Model.Layout.Overlays.Cursors
{
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Lock;
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.Data;
using Minoza.Model.Layout.Cursors;
using Minoza.Model.Playback;

internal class CursorCollection : LocalObservableList<IInternalCursor>, IObservableReadOnlyList<ICursor>
{
    /// <summary>
    /// May be null; every use below is null-checked, so the collection also works without playback.
    /// </summary>
    private readonly IPlaybackCommandManager _playbackCommandManager;

    /// <summary>
    /// A null notification lock is passed to the base list, and playbackCommandManager may be null.
    /// </summary>
    public CursorCollection(IPlaybackCommandManager playbackCommandManager)
        : base((INotificationLock)null)
    {
        _playbackCommandManager = playbackCommandManager;
    }

    /// <summary>
    /// These explicit implementations let the IInternalCursor list be read as
    /// IReadOnlyList&lt;ICursor&gt;, which compiles only because IInternalCursor converts to
    /// ICursor.
    /// </summary>
    ICursor IReadOnlyList<ICursor>.this[int index] => this[index];

    int IReadOnlyCollection<ICursor>.Count => this.Count;

    IEnumerator<ICursor> IEnumerable<ICursor>.GetEnumerator()
    {
        return this.GetEnumerator();
    }

    public void MoveAllAt(CursorUsage usage, Point pointPosition)
    {
        // Only cursors with a writable value are moved; read-only cursors of the same usage stay
        // put. The query is lazy, so it is evaluated inside the loop, after the event is disabled.
        var cursors = this.FindAll(usage, false);

        _playbackCommandManager?.DisableCursorChangesEvent();

        MoveAllAt(cursors, pointPosition);

        if (_playbackCommandManager != null)
        {
            _playbackCommandManager.EnableCursorChangesEvent();

            // Update playback data if first or second cursor was moved...
            if (usage == CursorUsage.Reference || usage == CursorUsage.Measure)
            {
                _playbackCommandManager.PlayAllWithMinimumThicknessReadings();
            }
        }
    }

    /// <summary>
    /// The public lookup ignores read-only state, unlike the private overload below; it is lazy and
    /// reflects the list when enumerated.
    /// </summary>
    public IEnumerable<ICursor> FindAll(CursorUsage usage)
    {
        return ((IEnumerable<ICursor>)this).Where(cursor => cursor.Usage == usage);
    }

    private IEnumerable<ICursor> FindAll(CursorUsage usage, bool isReadOnly)
    {
        return ((IEnumerable<ICursor>)this).Where(cursor => cursor.Usage == usage && cursor.Value.IsReadOnly == isReadOnly);
    }

    private static void MoveAllAt(IEnumerable<ICursor> cursors, Point pointPosition)
    {
        foreach (var cursor in cursors)
        {
            MoveAt(cursor, pointPosition);
        }
    }

    /// <summary>
    /// Each ICursor passed here is also used as an ILineIndicator for its orientation.
    /// </summary>
    private static void MoveAt(ILineIndicator cursor, Point pointPosition)
    {
        var position = ChoosePosition(cursor.LineOrientation, pointPosition);
        cursor.Value.Value = position;
    }

    /// <summary>
    /// Example: for the point (120, 45), a vertical cursor gets 120, and a horizontal cursor (or
    /// any other orientation) gets 45.
    /// </summary>
    private static double ChoosePosition(Orientation cursorOrientation, Point pointPosition)
    {
        return cursorOrientation == Orientation.Vertical ? pointPosition.X : pointPosition.Y;
    }
}
}
