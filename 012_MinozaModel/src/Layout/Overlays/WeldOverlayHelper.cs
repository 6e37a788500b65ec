/*
 * Owns a weld overlay, the updater that fills it, and two observable flags for overlay and
 * center-line visibility. BindToConfiguration must come before any visibility update, because
 * those updates dereference the stored group, showWeld and showCenterLine. Binding forwards the
 * geometry inputs to the updater, computes both flags once, then subscribes to changes of the
 * probe assembly, showWeld and showCenterLine. Each flag is true only when its show switch is on
 * and the probe's skew angle is approximately 90 or 270. UnbindConfiguration drops the triggers
 * and the updater binding, and Dispose releases everything owned.
 */
namespace Minoza.Model.Layout.Overlays;

using System;
using BaseUtil.Net.Disposable;
using BaseUtil.Net.Math;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.Display;
using Minoza.Model.Layout.Axes;
using Minoza.Model.Specimen;
using Minoza.Model.UltrasoundTechnology;

public sealed class WeldOverlayHelper : IDisposable
{
    private readonly BaseUtil.Net.Value.Presentation.ValueProperty<bool> _isWeldOverlayVisibleProperty;
    private readonly BaseUtil.Net.Value.Presentation.ValueProperty<bool> _isCenterLineVisibleProperty;
    private readonly WeldOverlayUpdater _weldOverlayUpdater = new();
    /// <summary>
    /// Filled by _weldOverlayUpdater once bound and exposed to callers only as IWeldOverlay.
    /// </summary>
    private readonly WeldOverlay _weldOverlay = new();
    private readonly DisposableComposite _disposables = new();
    private ObservableValue<bool> _isWeldOverlayVisible; //disposed in Dispose()
    private ObservableValue<bool> _isCenterLineVisible; //disposed in Dispose()
    /// <summary>
    /// Trigger on the current probe's skew angle; it lives outside _disposables and is replaced on
    /// every visibility update so it follows whichever probe assembly is current then.
    /// </summary>
    private IDisposable? _skewAngleObserver;
    private IGroup? _group;
    private IValueProperty<bool>? _showWeld;
    private IValueProperty<bool>? _showCenterLine;

    public WeldOverlayHelper()
    {
        // The overlay starts hidden and the center line visible until the first bind recomputes
        // both.
        this._isWeldOverlayVisible =
            ValueBuilderPool.Instance.GetObservableValueBuilderInstance<bool>()
                .SetValue(false)
                .BuildResult();

        this._isWeldOverlayVisibleProperty = PropertyBuilderPool.Instance.GetValuePropertyBuilderInstance<bool>()
            .SetSourceValue(this._isWeldOverlayVisible)
            .BuildResult();

        this._isCenterLineVisible =
            ValueBuilderPool.Instance.GetObservableValueBuilderInstance<bool>()
                .SetValue(true)
                .BuildResult();

        this._isCenterLineVisibleProperty = PropertyBuilderPool.Instance.GetValuePropertyBuilderInstance<bool>()
            .SetSourceValue(this._isCenterLineVisible)
            .BuildResult();
    }

    public IWeldOverlay WeldOverlay => this._weldOverlay;

    public IValueProperty<bool> IsWeldOverlayVisible => this._isWeldOverlayVisibleProperty;

    public IValueProperty<bool> IsCenterLineVisible => this._isCenterLineVisibleProperty;

    /// <summary>
    /// Initializes the weld overlay with the provided configuration parameters and calls the BindToConfiguration()
    /// method with the additional default parameters showMultipleLegs=null, specimen=null, contexts=null and
    /// angleCorrectedBeamFormationPositioningProvider=null.
    /// </summary>
    public void BindToConfiguration(
        INumericProperty<double> horizontalAxisStart,
        INumericProperty<double> horizontalAxisRange,
        IAxis verticalAxis,
        ITransformableWeldSolid weldSolid,
        ICustomWeldOverlay? customWeldOverlay,
        IGroup group,
        IValueProperty<bool> showWeld,
        IValueProperty<bool> showCenterLine,
        UnitSystem unitSystem)
    {
        // Passes null for showMultipleLegs, specimen, contexts and the angle-corrected positioning
        // provider.
        this.BindToConfiguration(
            horizontalAxisStart,
            horizontalAxisRange,
            verticalAxis,
            weldSolid,
            customWeldOverlay,
            group,
            showWeld,
            showCenterLine,
            null,
            null,
            null,
            null,
            unitSystem);
    }

    public void BindToConfiguration(
        INumericProperty<double> horizontalAxisStart,
        INumericProperty<double> horizontalAxisRange,
        IAxis verticalAxis,
        ITransformableWeldSolid weldSolid,
        ICustomWeldOverlay? customWeldOverlay,
        IGroup group,
        IValueProperty<bool> showWeld,
        IValueProperty<bool> showCenterLine,
        IValueProperty<bool>? showMultipleLegs,
        ISpecimen? specimen,
        IValueProperty<IContextCollection>? contexts,
        IBeamFormationPositioningProvider? angleCorrectedBeamFormationPositioningProvider,
        UnitSystem unitSystem)
    {
        if (verticalAxis is null)
        {
            throw new ArgumentNullException(nameof(verticalAxis));
        }

        this._group = group;
        this._showWeld = showWeld;
        this._showCenterLine = showCenterLine;

        this._weldOverlayUpdater.BindToConfiguration(
            this._weldOverlay,
            weldSolid,
            customWeldOverlay,
            showMultipleLegs,
            contexts,
            specimen,
            angleCorrectedBeamFormationPositioningProvider,
            this._group.FormationSettings,
            horizontalAxisStart,
            horizontalAxisRange,
            verticalAxis,
            unitSystem);

        // Computed once here so both flags match the configuration at bind time, before any of the
        // triggers below react to a change.
        this.UpdateWeldOverlayVisibility();
        this.UpdateCenterLine();

        // A new probe assembly recomputes visibility, which also moves the skew-angle trigger onto
        // the new assembly's angle.
        this._disposables.Add(
            PropertyChangeActionTriggerFactory.CreateValueActionTrigger(
                this._group.SourceProbeAssembly,
                _ => this.UpdateWeldOverlayVisibility()));
        this._disposables.Add(
            PropertyChangeActionTriggerFactory.CreateValueActionTrigger(this._showWeld, _ => this.UpdateWeldOverlayVisibility()));
        this._disposables.Add(
            PropertyChangeActionTriggerFactory.CreateValueActionTrigger(this._showCenterLine, _ => this.UpdateCenterLine()));
    }

    public void UnbindConfiguration()
    {
        // The skew-angle observer is disposed separately because it is not held in _disposables.
        this._disposables.Clear();
        this._weldOverlayUpdater.UnbindConfiguration();
        this._skewAngleObserver?.Dispose();
    }

    public void SetUnitSystem(UnitSystem unitSystem)
    {
        this._weldOverlayUpdater.SetUnitSystem(unitSystem);
    }

    private void DisableWeldOverlayVisibility() => this._isWeldOverlayVisible.Value = false;

    private void UpdateWeldOverlayVisibility()
    {
        this.DisableWeldOverlayVisibility();

        // Skew angle of the pulser in the currently selected probe assembly.
        var skewAngle = this._group!.SourceProbeAssembly.Value.Pulser.MechanicalSettings.SkewAngle;

        this._skewAngleObserver?.Dispose();
        this._skewAngleObserver = PropertyChangeActionTriggerFactory.CreateValueActionTrigger(
            skewAngle,
            _ => this.UpdateWeldOverlayVisibility());

        this._isWeldOverlayVisible.Value = this.GetWeldOverlayVisibility(skewAngle);

        // The center line depends on the same skew angle, so it is refreshed with the overlay.
        this.UpdateCenterLine();
    }

    private void UpdateCenterLine()
    {
        var skewAngle = this._group!.SourceProbeAssembly.Value.Pulser.MechanicalSettings.SkewAngle;
        // A skew of 90 or 270, within the approximate-equality tolerance, allows the center line;
        // 0 or 180 hides it whatever showCenterLine says.
        var isSkewAngle90or270 = skewAngle.Value.AreApproximatelyEqual(90) || skewAngle.Value.AreApproximatelyEqual(270);
        this._isCenterLineVisible.Value = this._showCenterLine!.Value && isSkewAngle90or270;
    }

    private bool GetWeldOverlayVisibility(IValueProperty<double> skewAngle)
        => this._showWeld!.Value && (skewAngle.Value.AreApproximatelyEqual(90) || skewAngle.Value.AreApproximatelyEqual(270));

    public void Dispose()
    {
        // Each presentation property is disposed before the observable value it wraps.
        this._weldOverlayUpdater?.Dispose();

        this._isWeldOverlayVisibleProperty?.Dispose();
        this._isWeldOverlayVisible?.Dispose();

        this._isCenterLineVisibleProperty?.Dispose();
        this._isCenterLineVisible?.Dispose();

        this._skewAngleObserver?.Dispose();
        this._disposables?.Dispose();
    }
}
