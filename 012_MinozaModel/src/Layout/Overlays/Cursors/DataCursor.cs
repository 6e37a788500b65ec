/*
 * Keeps a one-segment two-dimensional cursor of the Data usage in step with a numeric data
 * property and the start and end of its horizontal and vertical axes. With vertical orientation
 * the segment is a vertical line at the data value spanning the vertical axis; otherwise it is a
 * horizontal line spanning the horizontal axis. The segment is rebuilt whenever the value or any
 * axis bound changes. Update drops the old observers, rebinds axes and source, redraws, then
 * subscribes again, so it can retarget the cursor repeatedly. Move writes back to the source only
 * when movable, and Dispose releases the observers and the owned cursor.
 */
namespace Minoza.Model.Layout.Overlays.Cursors
{
using System;
using System.Collections.Generic;
using BaseUtil.Net.Disposable;
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.Data;
using Minoza.Model.Display.Colors;
using Minoza.Model.Layout;
using Minoza.Model.Layout.Axes;

internal class DataCursor : IDisposable
{
    /// <summary>
    /// Selects the coordinate that carries the data value: Vertical puts it on X, anything else on
    /// Y.
    /// </summary>
    private readonly Orientation _orientation;

    // Values
    private INumericProperty<double> _cursorDataSource;
    /// <summary>
    /// Holds the value triggers created in AddObservers; it is cleared on each rebind and disposed
    /// with the cursor.
    /// </summary>
    private readonly DisposableComposite _observers = new DisposableComposite();
    /// <summary>
    /// Used only for the reference comparison in IsSourceAxisMatch.
    /// </summary>
    private IAxis _sourceAxis;

    public DataCursor(IAxis horizontalAxis, IAxis verticalAxis, Orientation orientation, INumericProperty<double> cursorDataSource, IAxis sourceAxis, AxisType positionSourceAxisType)
    {
        _orientation = orientation;
        _cursorDataSource = cursorDataSource;
        _sourceAxis = sourceAxis;
        // The data source is handed to the cursor through UpdateAxis in the Update call below.
        this.Cursor = new TwoDimensionalCursor(horizontalAxis, verticalAxis, UltrasoundColors.DataCursorColor, CursorUsage.Data, positionSourceAxisType, null);

        // UnbindConfiguration is virtual, so a derived override runs here before the derived
        // constructor body, and it must tolerate fields that are not yet set.
        this.Update(horizontalAxis, verticalAxis, cursorDataSource, sourceAxis, positionSourceAxisType);
    }

    public TwoDimensionalCursor TwoDimensionalCursor => this.Cursor;

    /// <summary>
    /// Movable only while the data source is writable; derived classes may narrow this further.
    /// </summary>
    internal virtual bool IsMovable => !_cursorDataSource.IsReadOnly;

    protected TwoDimensionalCursor Cursor { get; }

    public void Dispose()
    {
        this.Dispose(true);
        GC.SuppressFinalize(this);
    }

    public void Update(
        IAxis horizontalAxis,
        IAxis verticalAxis,
        INumericProperty<double> cursorDataSource,
        IAxis sourceAxis,
        AxisType positionSourceAxisType)
    {
        // Clearing first stops triggers bound to the previous source and axes from redrawing after
        // the rebind.
        this.UnbindConfiguration();

        _cursorDataSource = cursorDataSource;
        _sourceAxis = sourceAxis;

        // This must come before UpdateDataCursorPosition, which reads the cursor's XAxis and YAxis
        // bounds.
        this.Cursor.UpdateAxis(horizontalAxis, verticalAxis, positionSourceAxisType, _cursorDataSource);

        this.UpdateDataCursorPosition();
        // Observers are attached after the redraw, to the source and to the axes the cursor now
        // holds.
        this.AddObservers();
    }

    public virtual void UnbindConfiguration()
    {
        // Overrides must still call this base version so the value triggers are released.
        _observers.Clear();
    }

    private void AddObservers()
    {
        _observers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(_cursorDataSource, this.OnCursorDataSourceChanged));
        _observers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(this.Cursor.YAxis.Start, this.OnVerticalAxisChange));
        _observers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(this.Cursor.YAxis.End, this.OnVerticalAxisChange));
        _observers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(this.Cursor.XAxis.Start, this.OnHorizontalAxisChange));
        _observers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(this.Cursor.XAxis.End, this.OnHorizontalAxisChange));
    }

    protected virtual void Dispose(bool disposing)
    {
        if (disposing)
        {
            _observers.Dispose();
            // The cursor is created in the constructor, so it is disposed here.
            this.Cursor.Dispose();
        }
    }

    public bool IsSourceAxisMatch(IAxis axis)
    {
        // Compares by reference, not by axis contents.
        return _sourceAxis == axis;
    }

    public void Move(double at)
    {
        // A move on a cursor that is not movable is silently ignored. Otherwise the write reaches
        // OnCursorDataSourceChanged through the observer and redraws the segment.
        if (!this.IsMovable)
        {
            return;
        }

        _cursorDataSource.Value = at;
    }

    private void UpdateDataCursorPosition()
    {
        // Example: vertical, value 12.5, Y axis 0 to 40 gives (12.5, 0) to (12.5, 40); horizontal
        // with X axis 0 to 100 gives (0, 12.5) to (100, 12.5).
        var position = _cursorDataSource.Value;
        var isVerticalOrientation = _orientation == Orientation.Vertical;

        var cursorSegments = new Dictionary<int, TwoDimensionalSegment>
                                  {
                                      [0] = new TwoDimensionalSegment
                                                {
                                                    Start = new TwoDimensionalPoint
                                                                {
                                                                    X = isVerticalOrientation
                                                                            ? position
                                                                            : this.Cursor.XAxis.Start.Value,
                                                                    Y = isVerticalOrientation
                                                                            ? this.Cursor.YAxis.Start.Value
                                                                            : position
                                                                },
                                                    End = new TwoDimensionalPoint
                                                              {
                                                                  X = isVerticalOrientation
                                                                          ? position
                                                                          : this.Cursor.XAxis.End.Value,
                                                                  Y = isVerticalOrientation
                                                                          ? this.Cursor.YAxis.End.Value
                                                                          : position
                                                              }
                                                }
                                  };

        // Replaces the whole segment set with the single entry at key 0.
        this.Cursor.SegmentsInternal.Swap(cursorSegments);
    }

    /// <summary>
    /// All three handlers ignore their argument and recompute from the current source and axis
    /// values.
    /// </summary>
    private void OnCursorDataSourceChanged(double dataPosition)
    {
        this.UpdateDataCursorPosition();
    }

    private void OnVerticalAxisChange(double value)
    {
        this.UpdateDataCursorPosition();
    }

    private void OnHorizontalAxisChange(double value)
    {
        this.UpdateDataCursorPosition();
    }
}
}
