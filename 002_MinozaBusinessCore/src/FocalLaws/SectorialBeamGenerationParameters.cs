/*
 * Holds sectorial phased-array beam parameters on top of PhasedArrayBeamGenerationParameters. It
 * adds a ScanAngles object (first, last and step refracted angles, plus skew angles) next to the
 * inherited scan elements and focus depth. Both constructors wire the same way: they give
 * ScanAngles a maximum-angle callback, hook wedge, velocity and parameter change events, decide
 * whether the angles are read-only, and register the three refracted angles as read-only
 * candidates under the phased-array constraint field. ExtractSetup, ApplySetup and
 * CompareSetupAndRaise move values to and from a SectorialBeamFormationSetup. GetMinimumVelocity
 * applies Snell's law to the wedge velocity and the steeper end angle.
 */
using System;

using BaseUtil.Net.Lock;
using BaseUtil.Net.Math;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Builder;

using Minoza.BusinessCore.Mechanical;
using Minoza.BusinessCore.PhasedArray;
using Minoza.BusinessCore.Programming;
using Minoza.BusinessCore.Programming.StateConstraints;
using Minoza.BusinessCore.Setup;
using Minoza.BusinessCore.Setup.FocalLaws;
using Minoza.BusinessCore.Specimen;
using Minoza.Model.UltrasoundTechnology.MultiElement;

namespace Minoza.BusinessCore.FocalLaws
{
  internal class SectorialBeamGenerationParameters
    : PhasedArrayBeamGenerationParameters, ISectorialBeamGenerationParameters
  {
    private readonly ScanAngles _scanAngles;

    public IBoundedValue<double> FirstBeamRefractedAngle
    {
      get => _scanAngles.FirstBeamRefractedAngle;
    }

    public IBoundedValue<double> LastBeamRefractedAngle
    {
      get => _scanAngles.LastBeamRefractedAngle;
    }

    public IBoundedValue<double> BeamRefractedAngleStep
    {
      get => _scanAngles.BeamRefractedAngleStep;
    }

    public IBoundedValue<int> FirstElement
    {
      get => _scanElements.FirstElement;
    }

    public IBoundedValue<int> ElementAperture
    {
      get => _scanElements.ElementAperture;
    }

    /// <summary>
    /// The skew angles are plain doubles. Their setters go through ScanAngles methods rather than
    /// through a bounded value.
    /// </summary>
    public double FirstBeamSkewAngle
    {
      get => _scanAngles.FirstBeamSkewAngle;
      set => _scanAngles.SetFirstBeamSkewAngle(value);
    }

    public double LastBeamSkewAngle
    {
      get => _scanAngles.LastBeamSkewAngle;
      set => _scanAngles.SetLastBeamSkewAngle(value);
    }

    public double BeamSkewAngleStep
    {
      get => _scanAngles.BeamSkewAngleStep;
      set => _scanAngles.SetBeamSkewAngleStep(value);
    }

    internal ScanAngles ScanAngles => _scanAngles;

    /// <summary>
    /// formationType defaults to Sectorial, but callers may pass another type, which goes to the
    /// base constructor.
    /// </summary>
    public SectorialBeamGenerationParameters(
      INotificationLock notificationLock,
      IPhasedArrayProbe probe,
      IProbePositioning probePositioning,
      IVelocity velocity,
      ISpecimen specimen,
      ScanAngles scanAngles,
      ScanElements scanElements,
      FocusingType focusingDepthType,
      ConfigurationParameter configParams,
      Minoza.Model.State state,
      Minoza.Model.UltrasoundTechnology.FormationType formationType = Minoza.Model.UltrasoundTechnology.FormationType.Sectorial)
      : base(notificationLock, formationType, probe, probePositioning, velocity, specimen, scanElements, focusingDepthType, configParams, state)
    {
      // The base constructor has already run when this null check happens.
      if (scanAngles == null)
      {
        throw new ArgumentNullException(nameof(scanAngles));
      }

      _scanAngles = scanAngles;
      // The callback is bound to this instance, so ScanAngles asks this object for its angle
      // limit.
      _scanAngles.SetMaximumAngleDelegate(GetMaximumAngle);
      RegisterEvents();
      VerifyAndSetAnglesAreReadonly();
      // These three registrations are repeated unchanged in the copy constructor, so a change to
      // one should be mirrored in the other.
      ConfigurationParameters.DataProgramming.Capabilities.Constraints.SetReadOnlyFor(
      _scanAngles.BeamRefractedAngleStep,
      Minoza.BusinessCore.Programming.ConstraintField.PhasedArrayTechnology);
      ConfigurationParameters.DataProgramming.Capabilities.Constraints.SetReadOnlyFor(
      _scanAngles.FirstBeamRefractedAngle,
      Minoza.BusinessCore.Programming.ConstraintField.PhasedArrayTechnology);
      ConfigurationParameters.DataProgramming.Capabilities.Constraints.SetReadOnlyFor(
      _scanAngles.LastBeamRefractedAngle,
      Minoza.BusinessCore.Programming.ConstraintField.PhasedArrayTechnology);
    }

    public SectorialBeamGenerationParameters(SectorialBeamGenerationParameters other)
      : base(other)
    {
      // The source's ScanAngles is copied into a new object. The callback and event handlers are
      // then bound to this instance, not to the source.
      _scanAngles = new ScanAngles(other.ScanAngles);
      _scanAngles.SetMaximumAngleDelegate(GetMaximumAngle);
      RegisterEvents();
      VerifyAndSetAnglesAreReadonly();

      ConfigurationParameters.DataProgramming.Capabilities.Constraints.SetReadOnlyFor(
        _scanAngles.BeamRefractedAngleStep,
        Minoza.BusinessCore.Programming.ConstraintField.PhasedArrayTechnology);
      ConfigurationParameters.DataProgramming.Capabilities.Constraints.SetReadOnlyFor(
        _scanAngles.FirstBeamRefractedAngle,
        Minoza.BusinessCore.Programming.ConstraintField.PhasedArrayTechnology);
      ConfigurationParameters.DataProgramming.Capabilities.Constraints.SetReadOnlyFor(
        _scanAngles.LastBeamRefractedAngle,
        Minoza.BusinessCore.Programming.ConstraintField.PhasedArrayTechnology);
    }

    /// <summary>
    /// FocusDistance and FocusAngle are always captured, but ApplySetup only restores them when the
    /// focusing type is Projection.
    /// </summary>
    public SectorialBeamFormationSetup ExtractSetup()
    {
      return new SectorialBeamFormationSetup
      {
        BeamRefractedAngleStep = BeamRefractedAngleStep.Value,
        FirstBeamRefractedAngle = FirstBeamRefractedAngle.Value,
        LastBeamRefractedAngle = LastBeamRefractedAngle.Value,
        FirstElement = FirstElement.Value,
        ElementAperture = ElementAperture.Value,
        FocusDepth = FocusDepth.Value,
        FocusingDepthType = FocusingDepthType.Convert(),
        SkewAngle = SkewAngle,
        FocusDistance = FocusDistance,
        FocusAngle = FocusAngle
      };
    }

    /// <summary>
    /// Angles and focus depth are compared approximately, and element counts exactly. Each field
    /// that differs raises its own notification. Skew, focusing type and the projection values are
    /// not compared.
    /// </summary>
    public void CompareSetupAndRaise(SectorialBeamFormationSetup backup)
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

      if (_scanElements.ElementAperture.Value != backup.ElementAperture)
      {
        _scanElements.ElementAperture.NotifyValuePropertyChanged();
      }

      if (!Comparison.AreApproximatelyEqual(_focusDepth.Value, backup.FocusDepth))
      {
        _focusDepth.NotifyValuePropertyChanged();
      }
    }

    public void ApplySetup(SectorialBeamFormationSetup newSetup)
    {
      // The focusing type is set first because the check at the end uses it to decide whether
      // focus distance and angle are applied.
      FocusingDepthType = SetupEnumsConverter.Convert(newSetup.FocusingDepthType);
      _focusDepth.SetValue(newSetup.FocusDepth);
      // The three angles are set in a single call without notifications, and CompareSetupAndRaise
      // can raise them afterwards against a backup.
      _scanAngles.SetAllValuesAtOnceWithoutNotifying(newSetup.FirstBeamRefractedAngle, newSetup.LastBeamRefractedAngle, newSetup.BeamRefractedAngleStep);
      _scanElements.SetAllSectorialValuesAtOnce(newSetup.FirstElement, newSetup.ElementAperture);
      SkewAngle = newSetup.SkewAngle;
      if (FocusingDepthType == FocusingType.Projection)
      {
        FocusDistance = newSetup.FocusDistance;
        FocusAngle = newSetup.FocusAngle;
      }
    }

    /// <summary>
    /// Without a probe or wedge, the result is the lower bound of the total velocity.
    /// </summary>
    public override double GetMinimumVelocity()
    {
      if (Probe?.Wedge == null)
      {
        return Velocity.TotalVelocity.Minimum;
      }

      // This picks the angle with the larger magnitude. For first -30 and last 60 it picks 60, and
      // on a tie it picks the last angle.
      double angleForVelocity = System.Math.Abs(FirstBeamRefractedAngle.Value) > System.Math.Abs(LastBeamRefractedAngle.Value) ? FirstBeamRefractedAngle.Value : LastBeamRefractedAngle.Value;

      return SnellLaw.GetMinimumVelocityAccordingToSnellLaw(Probe.Wedge.Velocity, angleForVelocity);
    }

    /// <summary>
    /// The cast throws InvalidCastException if the source is not sectorial parameters.
    /// </summary>
    protected override void RealCopyFromSourceParameters(ICommonBeamGenerationParameters sourceParameters)
    {
      SectorialBeamFormationSetup setup = ((SectorialBeamGenerationParameters)sourceParameters).ExtractSetup();
      ApplySetup(setup);
    }

    private void RegisterEvents()
    {
      _wedgeChanged += OnWedgeOrVelocityChanged;
      _velocityChanged += OnWedgeOrVelocityChanged;
      _scanAngles.FirstBeamRefractedAngle.ValueChanged += OnParameterChanged;
      _scanAngles.LastBeamRefractedAngle.ValueChanged += OnParameterChanged;
      _scanAngles.BeamRefractedAngleStep.ValueChanged += OnParameterChanged;
      _scanElements.FirstElement.ValueChanged += OnParameterChanged;
      _scanElements.ElementAperture.ValueChanged += OnParameterChanged;
    }

    /// <summary>
    /// The three guards wrap both the limit update and the read-only check. The using blocks
    /// dispose in reverse order: step, then last, then first.
    /// </summary>
    private void OnWedgeOrVelocityChanged()
    {
      using (new NotifyIfObservableValueChanged<double>(ScanAngles.FirstBeamRefractedAngle))
      using (new NotifyIfObservableValueChanged<double>(ScanAngles.LastBeamRefractedAngle))
      using (new NotifyIfObservableValueChanged<double>(ScanAngles.BeamRefractedAngleStep))
      {
        ScanAngles.UpdateBeamRefractedAngleLimitsAndValues();
        VerifyAndSetAnglesAreReadonly();
      }
    }

    /// <summary>
    /// When the angles are read-only, they are reset to the sectorial defaults before the flag is
    /// set. The flag itself is set without raising notifications.
    /// </summary>
    private void VerifyAndSetAnglesAreReadonly()
    {
      bool anglesAreReadonly = AreAnglesReadOnly();
      if (anglesAreReadonly)
      {
        ScanAngles.ResetAnglesToSectorialDefaults();
      }

      ScanAngles.SetAnglesAreReadonlyWithNoNotifications(anglesAreReadonly);
    }
  }
}
