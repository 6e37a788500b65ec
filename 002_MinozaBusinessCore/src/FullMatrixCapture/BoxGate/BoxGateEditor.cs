/*
 * Exposes one box gate of the currently selected full matrix capture group as bindable properties.
 * UpdateGate finds the group whose ID matches the selector's value, and picks its gate B when the
 * id is B, otherwise gate A. Every property reads and writes through that gate via lambdas, so
 * values are fetched on demand rather than copied. Changing the gate id or the selected group
 * rebinds the gate, recolors every property and re-notifies all listeners. Dispose must be called
 * to detach from the group selector.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using BaseUtil.Net;
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.Display;
using Minoza.Model.Display.Colors;
using Minoza.Model.Tool;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.Gate;

namespace Minoza.BusinessCore.FullMatrixCapture.BoxGate;

/// <summary>
/// Manages a Box Gate.
/// </summary>
public sealed class BoxGateEditor : IBoxGateEditor, IDisposable
{
    private readonly SimpleValueProperty<bool> _enabled;
    private readonly SimpleNumericProperty<double> _threshold;
    private readonly SimpleNumericProperty<double> _depthStart;
    private readonly SimpleNumericProperty<double> _depthEnd;
    private readonly SimpleNumericProperty<double> _indexStart;
    private readonly SimpleNumericProperty<double> _indexEnd;

    private readonly IReadOnlyValueProperty<IGroup?> _groupSelector;
    private readonly IReadOnlyList<IContextGroup>? _businessGroups;

    // May be null.
    private IEditableBoxGate? _boxGate;

    /// <summary>
    /// Chooses the gate: B selects EditableBoxGateB, and any other value selects EditableBoxGateA.
    /// </summary>
    private GateID _gateId;

    public IValueProperty<bool> Enabled => _enabled;
    public INumericProperty<double> Threshold => _threshold;
    public INumericProperty<double> DepthStart => _depthStart;
    public INumericProperty<double> DepthEnd => _depthEnd;
    public INumericProperty<double> IndexStart => _indexStart;
    public INumericProperty<double> IndexEnd => _indexEnd;

    public BoxGateEditor(IReadOnlyValueProperty<IGroup?> groupSelector, IReadOnlyList<IContextGroup>? businessGroups
        , GateID gateId, UnitSystem unitSystem)
    {
        _groupSelector = groupSelector;
        _businessGroups = businessGroups;
        _gateId = gateId;

        // UpdateGate requires the selector's value and the business group list to be non-null, or
        // it throws. It can still leave _boxGate null when no matching full matrix capture group
        // exists, and the property lambdas would then throw when read.
        UpdateGate();

        UnitParameters<double> unitParameters = GetUnitParameters(unitSystem);

        Color color = GetColor();

        _enabled = InitializeEnabled(color);
        _threshold = InitializeThreshold(color);        
        _depthStart = InitializeDepthStart(unitParameters, color);
        _depthEnd = InitializeDepthEnd(unitParameters, color);
        _indexStart = InitializeIndexStart(unitParameters, color);
        _indexEnd = InitializeIndexEnd(unitParameters, color);

        // Subscribed only after all six properties exist, because the handler ends in NotifyAll,
        // which dereferences them.
        _groupSelector.PropertyChanged += OnGroupSelectorPropertyChanged;
    }

    public void Dispose()
    {
        _groupSelector.PropertyChanged -= OnGroupSelectorPropertyChanged;
    }

    public void SetGateId(GateID gateId)
    {
        // Same id means the same gate, so there is no rebinding or notification.
        if (gateId == _gateId)
            return;

        _gateId = gateId;

        // The gate is swapped before notifying so that listeners re-read values, limits and
        // read-only state from the new gate.
        UpdateGate();
        UpdateColor();

        NotifyAll();
    }

    private void NotifyAll()
    {
        _enabled.NotifyAllPropertyChanged();
        _threshold.NotifyAllPropertyChanged();
        _depthStart.NotifyAllPropertyChanged();
        _depthEnd.NotifyAllPropertyChanged();
        _indexStart.NotifyAllPropertyChanged();
        _indexEnd.NotifyAllPropertyChanged();
    }

    private SimpleValueProperty<bool> InitializeEnabled(Color color)
    {
        // Enabled itself is never read-only. Toggling it re-notifies the values and the read-only
        // state of the other five properties, whose editability depends on it.
        return new(() => _boxGate!.Enabled,
            value =>
            {
                _boxGate!.Enabled = value;

                _threshold.NotifyValuePropertyChanged();
                _depthStart.NotifyValuePropertyChanged();
                _depthEnd.NotifyValuePropertyChanged();
                _indexStart.NotifyValuePropertyChanged();
                _indexEnd.NotifyValuePropertyChanged();

                _threshold.NotifyIsReadonlyPropertyChanged();
                _depthStart.NotifyIsReadonlyPropertyChanged();
                _depthEnd.NotifyIsReadonlyPropertyChanged();
                _indexStart.NotifyIsReadonlyPropertyChanged();
                _indexEnd.NotifyIsReadonlyPropertyChanged();
            },
            () => false, color: color);
    }

    private SimpleNumericProperty<double> InitializeDepthStart(UnitParameters<double> unitParameters, Color color)
    {
        return new(() => _boxGate!.DepthStart,
            value =>
            {
                _boxGate!.DepthStart = value;
                // Moving the start can shift the end, so the end is re-notified. With start 10 and
                // end 30, setting start 15 makes the box gate move the end to 35, unless the
                // maximum end clips it.
                _depthEnd.NotifyValuePropertyChanged();
            },
            () => _boxGate!.MinimumDepthStart, () => _boxGate!.MaximumDepthStart,
            () => !_boxGate!.Enabled, unitParameters, color);
    }

    private SimpleNumericProperty<double> InitializeDepthEnd(UnitParameters<double> unitParameters, Color color)
    {
        return new(() => _boxGate!.DepthEnd,
            value =>
            {
                // A new end can pull the start down to keep at least the minimum width, so the
                // start is re-notified.
                _boxGate!.DepthEnd = value;
                _depthStart.NotifyValuePropertyChanged();
            },
            () => _boxGate!.MinimumDepthEnd, () => _boxGate!.MaximumDepthEnd, IsControlReadonly,
            unitParameters, color);
    }

    private SimpleNumericProperty<double> InitializeIndexStart(UnitParameters<double> unitParameters, Color color)
    {
        return new(() => _boxGate!.IndexStart,
            value =>
            {
                _boxGate!.IndexStart = value;
                _indexEnd.NotifyValuePropertyChanged();
            },
            () => _boxGate!.MinimumIndexStart, () => _boxGate!.MaximumIndexStart,
            IsIndexControlReadonly, unitParameters, color);
    }

    private SimpleNumericProperty<double> InitializeIndexEnd(UnitParameters<double> unitParameters, Color color)
    {
        return new(() => _boxGate!.IndexEnd,
            value =>
            {
                _boxGate!.IndexEnd = value;
                _indexStart.NotifyValuePropertyChanged();
            },
            () => _boxGate!.MinimumIndexEnd, () => _boxGate!.MaximumIndexEnd,
            IsIndexControlReadonly, unitParameters, color);
    }

    private SimpleNumericProperty<double> InitializeThreshold(Color color)
    {
        return new(() => _boxGate!.Threshold,
            value => _boxGate!.Threshold = value,
            () => _boxGate!.MinimumThreshold, () => _boxGate!.MaximumThreshold,
            IsControlReadonly, DefaultUnitParameters.GetStandardPercentParameters(), color);
    }

    // Called by UI, private to avoid it being invoked by constructor before Enabled is set.
    private bool IsIndexControlReadonly()
    {
        // Index bounds are also locked when bound to the zone, because the box gate then forces
        // index start and end to the zone limits whatever is written.
        return !_boxGate!.Enabled || _boxGate.BindIndexToZone;
    }
    // Called by UI, private to avoid it being invoked by constructor before Enabled is set.
    private bool IsControlReadonly()
    {
        return !_boxGate!.Enabled;
    }

    private static UnitParameters<double> GetUnitParameters(UnitSystem unitSystem)
    {
        if (unitSystem == UnitSystem.Imperial)
            return DefaultUnitParameters.GetStandardInchParameters();

        return DefaultUnitParameters.GetStandardMillimetersParameters();
    }

    private Color GetColor()
    {
        return UltrasoundColors.GetGateColor(_gateId);
    }

    private void UpdateGate()
    {
        // The null-forgiving operator means an empty group selection throws here.
        uint groupId = _groupSelector.Value!.ID;

        // The as cast yields null for a group that is not a total focusing method group, which
        // leaves _boxGate null.
        IInternalTotalFocusingMethodContextGroup? tfmGroup = _businessGroups!
            // ReSharper disable once PossibleMultipleEnumeration
            .FirstOrDefault(g => g.ID == groupId) as IInternalTotalFocusingMethodContextGroup;

        // Detaches from the previous gate first, so activation changes on a gate that is no longer
        // edited stop refreshing this editor.
        if (_boxGate != null)
            _boxGate.ActivationChanged -= OnBoxGateActivationChanged;

        if (_gateId == GateID.B)
            _boxGate = tfmGroup?.EditableBoxGateB;
        else
            _boxGate = tfmGroup?.EditableBoxGateA;

        if (_boxGate != null)
            _boxGate.ActivationChanged += OnBoxGateActivationChanged;
    }

    /// <summary>
    /// Activation can change outside this editor, for example when a setup is applied, so the
    /// Enabled property is refreshed here.
    /// </summary>
    private void OnBoxGateActivationChanged()
    {
        _enabled.NotifyAllPropertyChanged();
    }

    private void UpdateColor()
    {
        Color color = GetColor();

        _enabled.Color = color;
        _threshold.Color = color;
        _indexStart.Color = color;
        _indexEnd.Color = color;
        _depthStart.Color = color;
        _depthEnd.Color = color;
    }

    private void OnGroupSelectorPropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        // Only changes of the selected group matter, and other property notifications are ignored.
        if (e.PropertyName != nameof(IReadOnlyValueProperty<IGroup?>.Value))
            return;

        if (_groupSelector?.Value == null)
            return;

        if (_businessGroups == null)
            return;

        // Groups of another technology are ignored, so the editor keeps its previous gate and id.
        if (_groupSelector.Value.GroupTechnology.Value != Model.UltrasoundTechnology.Technology.FullMatrixCaptureUltrasound)
            return;

        // The gate id comes from the newly selected group, replacing any id set through SetGateId.
        _gateId = _groupSelector.Value.CurrentGateId;

        UpdateGate();
        UpdateColor();

        NotifyAll();
    }
}
