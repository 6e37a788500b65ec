/*
 * Holds the parameters of a conventional beam: a refracted angle, a reference point, and two
 * millimetre offsets whose values live on the probe positioning's scan and index offsets. Both
 * constructors finish by calling InitializeBeamOffsets, which builds the two offset wrappers and
 * then subscribes to the positioning's scan, index and skew change events so the wrappers re-raise
 * notifications. Dispose removes those handlers. ExtractSetup, ApplySetup and CompareSetupAndRaise
 * move the angle and reference point to and from a ConventionalBeamSetup, and
 * CopyFromSourceParameters chains ExtractSetup into ApplySetup.
 */
using System;

using BaseUtil.Net.Lock;
using BaseUtil.Net.Math;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Builder;

using Minoza.BusinessCore.Mechanical;
using Minoza.BusinessCore.Setup;
using Minoza.BusinessCore.Setup.Conventional;
using Minoza.BusinessCore.Specimen;
using IVelocity = Minoza.BusinessCore.Specimen.IVelocity;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.BusinessCore.FocalLaws
{
  public class ConventionalBeamGenerationParameters : IConventionalBeamGenerationParameters, IBeamGenerationParametersCopyable
  {
    /// <summary>
    /// These bounds are set on both offset wrappers as given. The positioning's own bounds do not
    /// change them.
    /// </summary>
    private const double MinimumBeamOffset = -1000.0;
    private const double MaximumBeamOffset = 1000.0;
    public const double DefaultReferencePoint = 0.0;

    private readonly INotificationLock _notificationLock;
    private readonly BoundedValue<double> _refractedAngle;
    /// <summary>
    /// These fields are not readonly because InitializeBeamOffsets assigns them, and it is a method
    /// rather than a constructor.
    /// </summary>
    private BoundedValue<double> _beamScanOffset;
    private BoundedValue<double> _beamIndexOffset;

    IProbe ICommonBeamGenerationParameters.Probe => Probe;

    public Minoza.BusinessCore.Conventional.IConventionalProbe Probe { get; set; }
    public IProbePositioning ProbePositioning { get; set; }
    public FormationType BeamFormationType { get; }
    public IVelocity Velocity { get; set; }
    public ISpecimen Specimen { get; set; }
    public IBoundedValue<double> RefractedAngle => _refractedAngle;
    public IBoundedValue<double> BeamScanOffset => _beamScanOffset;
    public IBoundedValue<double> BeamIndexOffset => _beamIndexOffset;
    public double ReferencePoint { get; set; }

    /// <summary>
    /// _notificationLock is set before InitializeBeamOffsets because the offset builder takes it.
    /// probePositioning must not be null, since InitializeBeamOffsets reads its offsets and
    /// subscribes to their events.
    /// </summary>
    public ConventionalBeamGenerationParameters(
      INotificationLock notificationLock,
      IVelocity velocity,
      ISpecimen specimen,
      IProbePositioning probePositioning,
      BoundedValue<double> refractedAngle,
      Minoza.BusinessCore.Conventional.IConventionalProbe probe)
    {
      Probe = probe;
      BeamFormationType = FormationType.Conventional;
      Velocity = velocity;
      Specimen = specimen;
      ProbePositioning = probePositioning;
      _refractedAngle = refractedAngle;
      ReferencePoint = DefaultReferencePoint;
      _notificationLock = notificationLock;

      InitializeBeamOffsets();
    }

    /// <summary>
    /// Probe, velocity and specimen come from the source. The refracted angle is rebuilt with the
    /// source's bounds, value, resolution and unit, so later changes to one angle leave the other
    /// alone. The reference point is reset to the default rather than copied, and the offsets bind
    /// to the probePositioning passed in.
    /// </summary>
    public ConventionalBeamGenerationParameters(
      ConventionalBeamGenerationParameters conventionalParameters,
      IProbePositioning probePositioning,
      INotificationLock notificationLock)
    {
      Probe = conventionalParameters.Probe;
      BeamFormationType = FormationType.Conventional;
      Velocity = conventionalParameters.Velocity;
      Specimen = conventionalParameters.Specimen;
      ProbePositioning = probePositioning;
      _notificationLock = notificationLock;

      var builder = new BoundedValueBuilder<double>(".ctor") { NotificationLock = _notificationLock };

      _refractedAngle = builder.Reset()
        .SetFullBoundary(conventionalParameters._refractedAngle.Minimum, conventionalParameters._refractedAngle.Maximum)
        .SetValue(conventionalParameters._refractedAngle.Value)
        .SetFixedResolution(conventionalParameters._refractedAngle.Resolution)
        .SetUnitType(conventionalParameters._refractedAngle.Unit)
        .BuildResult("RefractedAngle");

      ReferencePoint = DefaultReferencePoint;

      InitializeBeamOffsets();
    }

    /// <summary>
    /// The null check makes a second call do nothing. After Dispose the offset wrappers must not be
    /// read or written, because their getter and setter use ProbePositioning.
    /// </summary>
    public void Dispose()
    {
      if (ProbePositioning != null)
      {
        ProbePositioning.ScanOffset.ValueChanged -= OnProbeScanOffsetChanged;
        ProbePositioning.IndexOffset.ValueChanged -= OnProbeIndexOffsetChanged;
        ProbePositioning.Skew.ValueChanged -= OnProbeSkewChanged;
        ProbePositioning = null;
      }
    }

    /// <summary>
    /// Only the angle and reference point are captured. The offsets are not stored here; they
    /// belong to the positioning.
    /// </summary>
    public ConventionalBeamSetup ExtractSetup()
    {
      return new ConventionalBeamSetup
      {
        RefractedAngle = RefractedAngle.Value,
        PrimaryOffset = ReferencePoint
      };
    }

    public void CompareSetupAndRaise(ConventionalBeamSetup backup)
    {
      // A difference above 1e-14 raises a notification, while 30.0 against 30.0 stays silent. The
      // reference point is never compared.
      if (Math.Abs(_refractedAngle.Value - backup.RefractedAngle) > 1e-14)
      {
        _refractedAngle.NotifyValuePropertyChanged();
      }
    }

    public void ApplySetup(ConventionalBeamSetup newSetup)
    {
      RefractedAngle.Value = newSetup.RefractedAngle;
      ReferencePoint = newSetup.PrimaryOffset;
    }

    public void CopyFromSourceParameters(ICommonBeamGenerationParameters sourceParameters)
    {
      // The cast throws InvalidCastException if the source is any other parameters type.
      ConventionalBeamSetup setup = ((ConventionalBeamGenerationParameters)sourceParameters).ExtractSetup();
      ApplySetup(setup);
    }

    private void InitializeBeamOffsets()
    {
      var valueBuilder = new BoundedValueBuilder<double>(nameof(InitializeBeamOffsets)) { NotificationLock = _notificationLock };

      // A positioning resolution of about zero means no step, giving UnlimitedResolution.
      // Otherwise the step is copied, so a resolution of 0.5 gives FixedResolution(0.5).
      Resolution<double> resolutionStrategy = Comparison.AreApproximatelyEqual(ProbePositioning.ScanOffset.Resolution, 0)
        ? new UnlimitedResolution<double>()
        : new FixedResolution<double>(ProbePositioning.ScanOffset.Resolution);

      _beamScanOffset = valueBuilder.Reset()
        .SetFullBoundary(MinimumBeamOffset, MaximumBeamOffset)
        .SetValue(GetBeamScanOffset, SetBeamScanOffset)
        .SetResolutionStrategy(resolutionStrategy)
        .SetUnitType(UnitType.Millimeter)
        .SetReadOnly(false)
        .BuildResult("BeamScanOffset");

      resolutionStrategy = Comparison.AreApproximatelyEqual(ProbePositioning.IndexOffset.Resolution, 0)
        ? new UnlimitedResolution<double>()
        : new FixedResolution<double>(ProbePositioning.IndexOffset.Resolution);

      // Unlike the scan offset, this builder chain does not call SetReadOnly.
      _beamIndexOffset = valueBuilder.Reset()
        .SetFullBoundary(MinimumBeamOffset, MaximumBeamOffset)
        .SetValue(GetBeamIndexOffset, SetBeamIndexOffset)
        .SetResolutionStrategy(resolutionStrategy)
        .SetUnitType(UnitType.Millimeter)
        .BuildResult("BeamIndexOffset");

      // The subscriptions come after both wrappers are built, because the handlers call
      // NotifyValuePropertyChanged on them.
      ProbePositioning.ScanOffset.ValueChanged += OnProbeScanOffsetChanged;
      ProbePositioning.IndexOffset.ValueChanged += OnProbeIndexOffsetChanged;
      ProbePositioning.Skew.ValueChanged += OnProbeSkewChanged;
    }

    /// <summary>
    /// A skew change notifies both offsets.
    /// </summary>
    private void OnProbeSkewChanged(object sender, EventArgs e)
    {
      _beamScanOffset.NotifyValuePropertyChanged();
      _beamIndexOffset.NotifyValuePropertyChanged();
    }

    private void OnProbeScanOffsetChanged(object sender, EventArgs e)
    {
      _beamScanOffset.NotifyValuePropertyChanged();
    }

    private void OnProbeIndexOffsetChanged(object sender, EventArgs e)
    {
      _beamIndexOffset.NotifyValuePropertyChanged();
    }

    private double GetBeamScanOffset()
    {
      return ProbePositioning.ScanOffset.Value;
    }

    private void SetBeamScanOffset(double value)
    {
      // The handler is detached while writing, so the positioning's change event does not echo
      // back into a second notification for this same write. It is re-attached afterwards.
      ProbePositioning.ScanOffset.ValueChanged -= OnProbeScanOffsetChanged;
      ProbePositioning.ScanOffset.Value = value;
      ProbePositioning.ScanOffset.ValueChanged += OnProbeScanOffsetChanged;
    }

    private double GetBeamIndexOffset()
    {
      return ProbePositioning.IndexOffset.Value;
    }

    private void SetBeamIndexOffset(double value)
    {
      // This follows the same detach, write and re-attach order as SetBeamScanOffset, for the
      // index offset.
      ProbePositioning.IndexOffset.ValueChanged -= OnProbeIndexOffsetChanged;
      ProbePositioning.IndexOffset.Value = value;
      ProbePositioning.IndexOffset.ValueChanged += OnProbeIndexOffsetChanged;
    }
  }
}
