using System;
using BaseUtil.Net;
using BaseUtil.Net.Math;
using BaseUtil.Net.Value;
using Minoza.BusinessCore.Setup;
using Minoza.BusinessCore.Setup.TotalFocusingMethod;
using Minoza.Model.Tool;
using Minoza.Model.UltrasoundTechnology.Gate;

namespace Minoza.BusinessCore.FullMatrixCapture.BoxGate;

/// <summary>
/// Manages a Box Gate.
/// </summary>
public class BoxGate : IEditableBoxGate
{
    [Flags]
    private enum SetActions
    {
        SetValue = 0, // Clip value to min/max.
        ForceChange = 1, // Never exit without effectively setting the gate.
        RaiseChanged = 2, // Raise changed event.
        ReplayData = 4 //Request for gate playback
    }

    internal const double DefaultThreshold = 10;
    private readonly ITotalFocusingMethodComputationZone _zone;
    private ISetupChangedEventRaiser _setupChangedEventRaiser;
    private bool _enabled;
    private double _threshold;
    private double _depthStart;
    private double _depthEnd;
    private double _indexStart;
    private double _indexEnd;
    private readonly ITfmDataSourceUpdater _tfmDataSourceUpdater;
    private bool _bindIndexToZone;

    /// <inheritdoc />
    public GateID Id { get; }

    /// <summary>
    /// Get or sets whether the gate is enabled.
    /// </summary>
    public bool Enabled
    {
        get => _enabled;
        set
        {
            if (_enabled == value) return;
            _enabled = value;

            // The data source is updated before listeners are told, so handlers see the new
            // activation state.
            _tfmDataSourceUpdater.UpdateDataSource();
            ActivationChanged?.Invoke();
            RaiseChanged();
        }
    }

    /// <summary>
    /// Gets or sets the energy threshold in percent of the observation range.
    /// </summary>
    public double Threshold
    {
        get => _threshold;
        set => SetThreshold(value, SetActions.RaiseChanged);
    }

    /// <summary>
    /// Gets or sets the depth start of the gate beginning in mm.
    /// </summary>
    public double DepthStart
    {
        get => _depthStart;
        set => SetDepthStart(value, SetActions.RaiseChanged | SetActions.ReplayData);
    }

    /// <summary>
    /// Gets or sets the depth end of the gate ending in mm.
    /// </summary>
    public double DepthEnd
    {
        get => _depthEnd;
        set => SetDepthEnd(value, SetActions.RaiseChanged | SetActions.ReplayData);
    }

    /// <summary>
    /// Gets or sets the index start of the gate beginning in mm.
    /// </summary>
    public double IndexStart
    {
        get => _indexStart;
        set => SetIndexStart(value, SetActions.RaiseChanged | SetActions.ReplayData);
    }

    /// <summary>
    /// Gets or sets the index end of the gate ending in mm.
    /// </summary>
    public double IndexEnd
    {
        get => _indexEnd;
        set => SetIndexEnd(value, SetActions.RaiseChanged | SetActions.ReplayData);
    }


    private double MinimumDepthWidth => _zone.DepthOffsetStep.Value;

    private double MinimumIndexWidth => _zone.IndexOffsetStep.Value;

    /// <summary>
    /// Gets the minimum threshold.
    /// </summary>
    public double MinimumThreshold => 0;

    /// <summary>
    /// Gets the maximum threshold.
    /// </summary>
    public double MaximumThreshold => 100;


    /// <summary>
    /// Gets the minimum depth beginning in mm.
    /// </summary>
    public double MinimumDepthStart => _zone.DepthOffsetMinimum.Value;

    /// <summary>
    /// Gets the maximum depth beginning in mm.
    /// </summary>
    public double MaximumDepthStart => _zone.DepthOffsetMaximum.Value - MinimumDepthWidth;

    /// <summary>
    /// Gets the minimum depth ending in mm.
    /// </summary>
    public double MinimumDepthEnd => _zone.DepthOffsetMinimum.Value + MinimumDepthWidth;


    /// <summary>
    /// Gets the maximum depth ending in mm.
    /// </summary>
    public double MaximumDepthEnd => _zone.DepthOffsetMaximum.Value;

    /// <summary>
    /// Gets the minimum beginning in mm.
    /// </summary>
    public double MinimumIndexStart => _zone.IndexOffsetMinimum.Value;

    /// <summary>
    /// Gets the maximum beginning in mm.
    /// </summary>
    public double MaximumIndexStart => _zone.IndexOffsetMaximum.Value - MinimumIndexWidth;

    /// <summary>
    /// Gets the minimum ending in mm.
    /// </summary>
    public double MinimumIndexEnd => _zone.IndexOffsetMinimum.Value + MinimumIndexWidth;

    /// <summary>
    /// Gets the maximum ending in mm.
    /// </summary>
    public double MaximumIndexEnd => _zone.IndexOffsetMaximum.Value;

    /// <summary>
    /// Gets or sets whether the index range boundaries are bound to the zone limits.
    /// </summary>
    public bool BindIndexToZone
    {
        get => _bindIndexToZone;
        set
        {
            // Only switching the binding on re-adjusts the gate. Switching it off keeps the
            // full-zone index values it already has.
            if (_bindIndexToZone == value) return;

            _bindIndexToZone = value;

            if (_bindIndexToZone)
                AdjustGateToZone(true);
        }
    }

    /// <summary>
    /// Raised whenever the gate is enabled or disabled.
    /// </summary>
    public event Action? ActivationChanged;

    /// <summary>
    /// Raised whenever the total focusing method gate state changed.
    /// </summary>
    public event Action? Changed;

    /// <summary>
    /// Raised whenever gate changes require data to be replayed.
    /// </summary>
    public event Action<BoxGateComponents>? DataPlaybackNeeded;

    /// <summary>
    /// Starts from all-zero fields, so AdjustGateToZone clips the gate into the zone; threshold
    /// stays 0 until InitializeDefaultValues or ApplySetup sets it.
    /// </summary>
    public BoxGate(ITotalFocusingMethodComputationZone zone, ISetupChangedEventRaiser setupChangedEventRaiser
        , GateID id, ITfmDataSourceUpdater tfmDataSourceUpdater, bool bindIndexToZone)
    {
        _zone = zone;
        _setupChangedEventRaiser = setupChangedEventRaiser;
        Id = id;
        _tfmDataSourceUpdater = tfmDataSourceUpdater;
        _bindIndexToZone = bindIndexToZone;

        AdjustGateToZone(false);
    }

    public void SetSetupChangedEventRaiser(ISetupChangedEventRaiser setupEventChangedRaiser)
    {
        _setupChangedEventRaiser = setupEventChangedRaiser;
    }

    /// <summary>
    /// Creates an instance of a gate configuration.
    /// </summary>
    public BoxGateSetup ExtractSetup()
        => new()
        {
            Id = (int)Id,
            Enabled = _enabled,
            Threshold = _threshold,
            DepthStart = _depthStart,
            DepthEnd = _depthEnd,
            IndexStart = _indexStart,
            IndexEnd = _indexEnd
        };

    /// <summary>
    /// Applies a gate configuration.
    /// </summary>
    public void ApplySetup(BoxGateSetup? setup, bool bindIndexToZone)
    {
        // Updated even when the setup is rejected below.
        _bindIndexToZone = bindIndexToZone;

        // A missing or foreign setup only disables the gate; the other fields keep their values
        // and no event is raised.
        if (setup == null)
        {
            _enabled = false;
            return;
        }

        if (setup.Id != (int)Id)
        {
            _enabled = false;
            return;
        }

        // Raw values are stored first and clipped by AdjustGateToZone at the end. Enabled is
        // assigned to the field, so the Enabled setter's data-source update and ActivationChanged
        // do not run.
        _depthStart = setup.DepthStart;
        _depthEnd = setup.DepthEnd;
        _indexStart = setup.IndexStart;
        _indexEnd = setup.IndexEnd;
        _enabled = setup.Enabled;

        SetThreshold(setup.Threshold, SetActions.SetValue);

        // Requests playback but raises no Changed event.
        AdjustGateToZone(false);
    }

    /// <summary>
    /// Neither clips nor raises events, and Enabled is left as is. Example: an index zone of 0..100
    /// gives 5..95, or 0..100 when bound. Depth always uses the 5% and 90% factors.
    /// </summary>
    public void InitializeDefaultValues()
    {
        _threshold = DefaultThreshold;

        // Depdending on the range, automatically gets a default range.
        double indexMinimum = _zone.IndexOffsetMinimum.Value;
        double indexSpan = _zone.IndexOffsetMaximum.Value - indexMinimum;

        double indexStartFactor = 0.05; // Start at 5% of the range.
        double indexWidthFactor = 0.9; // The width corresponds to 90% of the index span.

        if (_bindIndexToZone)
        {
            indexStartFactor = 0; // Aligned on 0 when bound to zone.
            indexWidthFactor = 1; // Full index range.
        }

        _indexStart = indexMinimum + indexSpan * indexStartFactor;
        _indexEnd = _indexStart + indexSpan * indexWidthFactor;

        double depthMinimum = _zone.DepthOffsetMinimum.Value;
        double depthSpan = _zone.DepthOffsetMaximum.Value - depthMinimum;

        double depthStartFactor = 0.05; // Start at 5% of the range.
        double depthWidthFactor = 0.9; // The width corresponds to 90% of the depth span.

        _depthStart = depthMinimum + depthSpan * depthStartFactor;
        _depthEnd = _depthStart + depthSpan * depthWidthFactor;
    }

    public void AdjustGateToZone(bool raiseChanged = false, bool replayData = true)
    {
        // ForceChange makes every setter re-clip and rewrite even when the value looks unchanged.
        // Depth start runs before depth end, and index start before index end, so each end is
        // checked against a start that is already in range.
        SetDepthStart(_depthStart, SetActions.ForceChange);
        SetDepthEnd(_depthEnd, SetActions.ForceChange);
        SetIndexStart(_indexStart, SetActions.ForceChange);

        // Only this last call raises notifications, so one adjustment gives at most one Changed
        // and one Index playback request, never a Depth one.
        SetActions setActions = SetActions.ForceChange |
                                (raiseChanged ? SetActions.RaiseChanged : 0) |
                                (replayData ? SetActions.ReplayData : 0);
        SetIndexEnd(_indexEnd, setActions);
    }

    private void SetThreshold(double value, SetActions setActions = SetActions.SetValue)
    {
        // Threshold changes never request data playback.
        double newThreshold = Clipping.Clip(value, MinimumThreshold, MaximumThreshold);

        if (Comparison.AreApproximatelyEqual(_threshold, newThreshold))
            return;

        _threshold = newThreshold;

        if (setActions.HasFlag(SetActions.RaiseChanged))
            RaiseChanged();
    }

    private void SetDepthStart(double value, SetActions setActions = SetActions.SetValue)
    {
        double newDepthStart = Clipping.Clip(value, MinimumDepthStart, MaximumDepthStart);

        if (!setActions.HasFlag(SetActions.ForceChange)
            && Comparison.AreApproximatelyEqual(_depthStart, newDepthStart))
        {
            return;
        }

        // Width must be read before _depthStart is overwritten. The end follows the start, but it
        // is clipped, so the width can shrink: zone 0..50 with step 1 and gate 10..20, then start
        // 45 gives end 50 instead of 55.
        double width = _depthEnd - _depthStart;
        _depthStart = newDepthStart;

        // Keeps the gate width between start and end.
        double newDepthEnd = _depthStart + width;
        _depthEnd = Clipping.Clip(newDepthEnd, _depthStart + MinimumDepthWidth, MaximumDepthEnd);

        if (setActions.HasFlag(SetActions.RaiseChanged))
            RaiseChanged();

        if (setActions.HasFlag(SetActions.ReplayData))
            RaiseDataPlaybackNeeded(BoxGateComponents.Depth);
    }

    private void SetDepthEnd(double value, SetActions setActions = SetActions.SetValue)
    {
        double newDepthEnd = Clipping.Clip(value, MinimumDepthEnd, MaximumDepthEnd);

        if (!setActions.HasFlag(SetActions.ForceChange)
            && Comparison.AreApproximatelyEqual(_depthEnd, newDepthEnd))
            return;

        _depthEnd = newDepthEnd;
        
        // Ensures that the end is greater than start.
        _depthStart = Math.Min(_depthStart, _depthEnd - MinimumDepthWidth);

        if (setActions.HasFlag(SetActions.RaiseChanged))
            RaiseChanged();

        if (setActions.HasFlag(SetActions.ReplayData))
            RaiseDataPlaybackNeeded(BoxGateComponents.Depth);
    }

    private void SetIndexStart(double value, SetActions setActions = SetActions.SetValue)
    {
        // When bound, any requested value is replaced by the zone limit, so the index always spans
        // the whole zone.
        if (_bindIndexToZone)
            value = MinimumIndexStart;

        double newIndexStart = Clipping.Clip(value, MinimumIndexStart, MaximumIndexStart);

        if (!setActions.HasFlag(SetActions.ForceChange)
            && Comparison.AreApproximatelyEqual(_indexStart, newIndexStart))
        {
            return;
        }

        double width = _indexEnd - _indexStart;
        _indexStart = newIndexStart;

        // Keeps the gate width between start and end.
        double newIndexEnd = _indexStart + width;
        _indexEnd = Clipping.Clip(newIndexEnd, _indexStart + MinimumIndexWidth, MaximumIndexEnd);

        if (setActions.HasFlag(SetActions.RaiseChanged))
            RaiseChanged();

        if (setActions.HasFlag(SetActions.ReplayData))
            RaiseDataPlaybackNeeded(BoxGateComponents.Index);
    }

    private void SetIndexEnd(double value, SetActions setActions = SetActions.SetValue)
    {
        // Bound gates ignore the requested value and take the zone maximum.
        if (_bindIndexToZone)
            value = MaximumIndexEnd;

        double newIndexEnd = Clipping.Clip(value, MinimumIndexEnd, MaximumIndexEnd);

        if (!setActions.HasFlag(SetActions.ForceChange)
            && Comparison.AreApproximatelyEqual(_indexEnd, newIndexEnd))
            return;

        _indexEnd = newIndexEnd;

        // Ensures that the end is greater than start.
        _indexStart = Math.Min(_indexStart, _indexEnd - MinimumIndexWidth);

        if (setActions.HasFlag(SetActions.RaiseChanged))
            RaiseChanged();

        if (setActions.HasFlag(SetActions.ReplayData))
            RaiseDataPlaybackNeeded(BoxGateComponents.Index);
    }

    private void RaiseChanged()
    {
        // The raiser may be null and can be replaced through SetSetupChangedEventRaiser.
        _setupChangedEventRaiser?.RaiseSetupChangedEvent();
        Changed?.Invoke();
    }

    private void RaiseDataPlaybackNeeded(BoxGateComponents gateComponents)
    {
        DataPlaybackNeeded?.Invoke(gateComponents);
    }
}
