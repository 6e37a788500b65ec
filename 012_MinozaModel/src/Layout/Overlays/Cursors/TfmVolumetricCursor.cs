/*
 * Base for cursors drawn on a volumetric view. It owns a two-dimensional cursor built from the
 * reference axes of an index and a depth display axis, and it calls the derived
 * UpdateCursorSegments whenever the cursor value or the computation zone changes. Update retargets
 * the zone, value and axes, redraws, then re-subscribes. The constructor only subscribes, so
 * derived classes draw their first segments themselves.
 */
namespace Minoza.Model.Layout.Overlays.Cursors
{
using System;
using BaseUtil.Net.Disposable;
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.Data;
using Minoza.Model.Display.Colors;
using Minoza.Model.Layout;
using Minoza.Model.Layout.Axes;
using Minoza.Model.Specimen;
using Minoza.Model.UltrasoundTechnology.TotalFocusingMethod;

internal abstract class TfmVolumetricCursor : IDisposable
{
    /// <summary>
    /// Holds the value trigger on the cursor value; it is cleared on each re-registration.
    /// </summary>
    private readonly DisposableComposite _disposables = new DisposableComposite();
    private readonly TwoDimensionalCursor _cursor;
    /// <summary>
    /// Fixed for the cursor's lifetime; Update does not replace the specimen.
    /// </summary>
    private readonly IInternalSpecimen _specimen;

    // Fields
    private IComputationZone _computationZone;
    private INumericProperty<double> _cursorValue;

    protected TfmVolumetricCursor(IDisplayAxis indexAxis, IDisplayAxis depthAxis, INumericProperty<double> cursorValue, IComputationZone computationZone, IInternalSpecimen specimen, CursorUsage cursorUsage, Color color, AxisType axisType)
    {
        _computationZone = computationZone;
        _specimen = specimen;
        _cursorValue = cursorValue;
        _cursor = new TwoDimensionalCursor(indexAxis.ReferenceAxis, depthAxis.ReferenceAxis, color, cursorUsage, axisType, _cursorValue);

        // No drawing happens here; derived constructors run afterwards and build the first
        // segments.
        this.RegisterToEvents();
    }

    public TwoDimensionalCursor TwoDimensionalCursor => _cursor;

    protected IComputationZone ComputationZone => _computationZone;

    protected INumericProperty<double> CursorValue => _cursorValue;

    protected IInternalSpecimen Specimen => _specimen;

    protected TwoDimensionalCursor Cursor => _cursor;

    public virtual void Update(IDisplayAxis indexAxis, IDisplayAxis depthAxis, INumericProperty<double> cursorValue, IComputationZone computationZone)
    {
        _computationZone = computationZone;
        _cursorValue = cursorValue;

        // The existing position source axis type is kept, so only the axes and the value change.
        _cursor.UpdateAxis(indexAxis.ReferenceAxis, depthAxis.ReferenceAxis, _cursor.PositionSourceAxisType, _cursorValue);
        this.UpdateCursorSegments();

        // Rebuilding the trigger makes value changes on the new property redraw the cursor.
        this.UnregisterFromEvents();
        this.RegisterToEvents();
    }

    public void Dispose()
    {
        this.Dispose(true);
        GC.SuppressFinalize(this);
    }

    public void UpdateSegments()
    {
        this.UpdateCursorSegments();
    }

    protected virtual void Dispose(bool disposing)
    {
        if (disposing)
        {
            this.UnregisterFromEvents();
        }
    }

    /// <summary>
    /// Called from Update, UpdateSegments and both change handlers; the implementations shown
    /// replace the whole segment set each time.
    /// </summary>
    protected abstract void UpdateCursorSegments();

    public void MoveCursor(double position)
    {
        // The write fires the value trigger, which runs OnCursorChanged and redraws.
        _cursorValue.Value = position;
    }

    private void UnregisterFromEvents()
    {
        _disposables.Clear();

        _computationZone.ComputationZoneChanged -= this.OnComputationZoneChanged;
    }

    private void RegisterToEvents()
    {
        _disposables.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(_cursorValue, this.OnCursorChanged));
        _computationZone.ComputationZoneChanged += this.OnComputationZoneChanged;
    }

    private void OnCursorChanged(double newValue)
    {
        this.UpdateCursorSegments();
    }

    private void OnComputationZoneChanged(object sender, EventArgs args)
    {
        this.UpdateCursorSegments();
    }
}
}
