/*
 * Holds the settings for a compound phased-array beam: an element range (first, last, aperture)
 * inherited through the base class, and a span of refracted angles with a step. Both constructors
 * link the angle set to this object's GetMaximumAngle, subscribe to wedge, velocity and value
 * changes, then decide whether the angles are read-only before marking them read-only for the
 * phased-array constraint field. ExtractSetup takes a snapshot into a CompoundBeamFormationSetup
 * and ApplySetup writes one back. CompareSetupAndRaise compares live values with a snapshot and
 * raises change notifications only for the values that differ.
 */
namespace Minoza.BusinessCore.FocalLaws;

using System;

using BaseUtil.Net.Math;
using BaseUtil.Net.Value;

using Mechanical;

using Model;
using Model.UltrasoundTechnology;
using Model.UltrasoundTechnology.MultiElement;

using PhasedArray;
using Programming;
using Programming.StateConstraints;

using Setup;
using Setup.FocalLaws;

using Specimen;
using IVelocity = Minoza.BusinessCore.Specimen.IVelocity;

internal class CompoundBeamGenerationParameters : PhasedArrayBeamGenerationParameters, ICompoundBeamGenerationParameters
{
    private readonly ScanAngles _scanAngles;

    public IBoundedValue<double> FirstBeamRefractedAngle => _scanAngles.FirstBeamRefractedAngle;

    public IBoundedValue<double> LastBeamRefractedAngle => _scanAngles.LastBeamRefractedAngle;

    public IBoundedValue<double> BeamRefractedAngleStep => _scanAngles.BeamRefractedAngleStep;

    public IBoundedValue<int> FirstElement => _scanElements.FirstElement;

    public IBoundedValue<int> LastElement => _scanElements.LastElement;

    public IBoundedValue<int> ElementAperture => _scanElements.ElementAperture;

    internal ScanAngles ScanAngles => _scanAngles;

    /// <summary>
    /// The base constructor always receives FormationType.Compound and runs first, so the null
    /// check on scanAngles happens only after the base object is built.
    /// </summary>
    public CompoundBeamGenerationParameters(BaseUtil.Net.Lock.INotificationLock notificationLock, IPhasedArrayProbe phasedArrayProbe, IProbePositioning probePositioning, IVelocity velocity, ISpecimen specimen, ScanElements scanElements, ScanAngles scanAngles, FocusingType focusingDepthType, ConfigurationParameter configParams, State state)
        : base(notificationLock, FormationType.Compound, phasedArrayProbe, probePositioning, velocity, specimen, scanElements, focusingDepthType, configParams, state)
    {
        if (scanAngles == null)
        {
            throw new ArgumentNullException(nameof(scanAngles));
        }

        _scanAngles = scanAngles;
        // Installs the callback so that angle-limit updates inside ScanAngles ask this object for
        // the maximum angle; it is set before anything below can update limits.
        _scanAngles.SetMaximumAngleDelegate(GetMaximumAngle);

        // Handlers are registered before the read-only check, which may reset the angles to
        // compound defaults.
        RegisterEvents();
        VerifyAndSetAnglesAreReadonly();

        // Each of the three angle values is marked read-only in the capability constraints under
        // the PhasedArrayTechnology field, whatever the outcome of the read-only check above.
        ConfigurationParameters.DataProgramming.Capabilities.Constraints.SetReadOnlyFor(_scanAngles.BeamRefractedAngleStep, ConstraintField.PhasedArrayTechnology);
        ConfigurationParameters.DataProgramming.Capabilities.Constraints.SetReadOnlyFor(_scanAngles.FirstBeamRefractedAngle, ConstraintField.PhasedArrayTechnology);
        ConfigurationParameters.DataProgramming.Capabilities.Constraints.SetReadOnlyFor(_scanAngles.LastBeamRefractedAngle, ConstraintField.PhasedArrayTechnology);
    }

    /// <summary>
    /// A new ScanAngles is built from the source's angles and linked to this instance's
    /// GetMaximumAngle, so angle limits are resolved against this object and not the source.
    /// </summary>
    public CompoundBeamGenerationParameters(CompoundBeamGenerationParameters other)
        : base(other)
    {
        _scanAngles = new ScanAngles(other._scanAngles);
        _scanAngles.SetMaximumAngleDelegate(GetMaximumAngle);

        RegisterEvents();
        VerifyAndSetAnglesAreReadonly();

        ConfigurationParameters.DataProgramming.Capabilities.Constraints.SetReadOnlyFor(_scanAngles.BeamRefractedAngleStep,
                                                                                        ConstraintField.PhasedArrayTechnology);
        ConfigurationParameters.DataProgramming.Capabilities.Constraints.SetReadOnlyFor(_scanAngles.FirstBeamRefractedAngle, ConstraintField.PhasedArrayTechnology);
        ConfigurationParameters.DataProgramming.Capabilities.Constraints.SetReadOnlyFor(_scanAngles.LastBeamRefractedAngle, ConstraintField.PhasedArrayTechnology);
    }

    /// <summary>
    /// Values are read at call time; FocusingDepthType is converted to the setup enum through
    /// SetupEnumsConverter, and ApplySetup converts it back.
    /// </summary>
    public CompoundBeamFormationSetup ExtractSetup()
    {
        CompoundBeamFormationSetup compoundSetup = new()
                                                   {
                                                       FirstElement = FirstElement.Value,
                                                       LastElement = LastElement.Value,
                                                       ElementAperture = ElementAperture.Value,
                                                       FirstBeamRefractedAngle = FirstBeamRefractedAngle.Value,
                                                       LastBeamRefractedAngle = LastBeamRefractedAngle.Value,
                                                       BeamRefractedAngleStep = BeamRefractedAngleStep.Value,
                                                       FocusDepth = FocusDepth.Value,
                                                       FocusingDepthType = SetupEnumsConverter.Convert(FocusingDepthType)
                                                   };
        return compoundSetup;
    }

    /// <summary>
    /// Angles and focus depth are compared with approximate equality and element numbers exactly;
    /// only values that differ from the snapshot raise NotifyValuePropertyChanged, so listeners
    /// hear only about real changes.
    /// </summary>
    public void CompareSetupAndRaise(CompoundBeamFormationSetup backup)
    {
        if (!Comparison.AreApproximatelyEqual(_scanAngles.FirstBeamRefractedAngle.Value, backup.FirstBeamRefractedAngle))
        {
            _scanAngles.FirstBeamRefractedAngle.NotifyValuePropertyChanged();
        }

        if (!Comparison.AreApproximatelyEqual(_scanAngles.LastBeamRefractedAngle.Value, backup.LastBeamRefractedAngle))
        {
            _scanAngles.LastBeamRefractedAngle.NotifyValuePropertyChanged();
        }

        if (!Comparison.AreApproximatelyEqual(_scanAngles.BeamRefractedAngleStep.Value, backup.BeamRefractedAngleStep))
        {
            _scanAngles.BeamRefractedAngleStep.NotifyValuePropertyChanged();
        }

        if (_scanElements.FirstElement.Value != backup.FirstElement)
        {
            _scanElements.FirstElement.NotifyValuePropertyChanged();
        }

        if (_scanElements.LastElement.Value != backup.LastElement)
        {
            _scanElements.LastElement.NotifyValuePropertyChanged();
        }

        if (_scanElements.ElementAperture.Value != backup.ElementAperture)
        {
            _scanElements.ElementAperture.NotifyValuePropertyChanged();
        }

        //since focus depth is not set if paths are not using focus depth type depth, we need to check if the focus depth is different
        if (!Comparison.AreApproximatelyEqual(_focusDepth.Value, backup.FocusDepth))
        {
            _focusDepth.NotifyValuePropertyChanged();
        }
    }

    /// <summary>
    /// Focus depth is written first. Angles and elements then go through all-at-once setters so
    /// that each group of three is written together rather than one value at a time, and the
    /// focusing type is set last.
    /// </summary>
    public void ApplySetup(CompoundBeamFormationSetup newSetup)
    {
        _focusDepth.SetValue(newSetup.FocusDepth);
        _scanAngles.SetAllValuesAtOnce(newSetup.FirstBeamRefractedAngle, newSetup.LastBeamRefractedAngle, newSetup.BeamRefractedAngleStep);
        _scanElements.SetAllCompoundValuesAtOnce(newSetup.FirstElement, newSetup.LastElement, newSetup.ElementAperture);
        FocusingDepthType = SetupEnumsConverter.Convert(newSetup.FocusingDepthType);
    }

    /// <summary>
    /// Without a wedge the velocity's own lower bound is returned. With a wedge, the end angle of
    /// larger magnitude keeps its sign: first -30 and last 45 gives 45, first -60 and last 45 gives
    /// -60, and a tie picks the last angle.
    /// </summary>
    public override double GetMinimumVelocity()
    {
        if (Probe.Wedge == null)
        {
            return Velocity.TotalVelocity.Minimum;
        }

        double maxAngle = Math.Abs(FirstBeamRefractedAngle.Value) > Math.Abs(LastBeamRefractedAngle.Value) ? FirstBeamRefractedAngle.Value : LastBeamRefractedAngle.Value;
        return SnellLaw.GetMinimumVelocityAccordingToSnellLaw(Probe.Wedge.Velocity, maxAngle);
    }

    /// <summary>
    /// The source must be a CompoundBeamGenerationParameters or the cast throws
    /// InvalidCastException; values travel through a setup snapshot and ApplySetup.
    /// </summary>
    protected override void RealCopyFromSourceParameters(ICommonBeamGenerationParameters sourceParameters)
    {
        CompoundBeamFormationSetup setup = ((CompoundBeamGenerationParameters)sourceParameters).ExtractSetup();
        ApplySetup(setup);
    }

    private void RegisterEvents()
    {
        // Wedge and velocity changes both lead to the same recomputation of angle limits and the
        // read-only state.
        _wedgeChanged += OnWedgeOrVelocityChanged;
        _velocityChanged += OnWedgeOrVelocityChanged;

        _scanAngles.FirstBeamRefractedAngle.ValueChanged += OnParameterChanged;
        _scanAngles.LastBeamRefractedAngle.ValueChanged += OnParameterChanged;
        _scanAngles.BeamRefractedAngleStep.ValueChanged += OnParameterChanged;
        _scanElements.FirstElement.ValueChanged += OnParameterChanged;
        _scanElements.ElementAperture.ValueChanged += OnParameterChanged;
        _scanElements.LastElement.ValueChanged += OnParameterChanged;
    }

    /// <summary>
    /// The three notify scopes are created before the update and disposed in reverse order when the
    /// method returns, after both the limit update and the read-only check have run.
    /// </summary>
    private void OnWedgeOrVelocityChanged()
    {
        using var firstRefractionNotifyLock = new NotifyIfObservableValueChanged<double>(ScanAngles.FirstBeamRefractedAngle);
        using var lastRefractionNotifyLock = new NotifyIfObservableValueChanged<double>(ScanAngles.LastBeamRefractedAngle);
        using var stepNotifyLock = new NotifyIfObservableValueChanged<double>(ScanAngles.BeamRefractedAngleStep);

        ScanAngles.UpdateBeamRefractedAngleLimitsAndValues();
        VerifyAndSetAnglesAreReadonly();
    }

    /// <summary>
    /// When the angles are read-only they are first reset to compound defaults; the read-only flag
    /// is then set without notifications in either case.
    /// </summary>
    private void VerifyAndSetAnglesAreReadonly()
    {
        bool anglesAreReadOnly = AreAnglesReadOnly();

        if (anglesAreReadOnly)
        {
            ScanAngles.ResetAnglesToCompoundDefaults();
        }
        ScanAngles.SetAnglesAreReadonlyWithNoNotifications(anglesAreReadOnly);
    }
}
