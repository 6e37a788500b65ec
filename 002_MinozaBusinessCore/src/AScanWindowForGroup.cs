/*
 * Keeps one group's A-scan acquisition window (start, range, point quantity and compression scale
 * factor) in step with the group's data-layer A-scan configuration, and pushes limits and change
 * notifications down to each context's window. Start, range and point quantity are delegate-backed
 * bounded values, so every read goes back to configuration rather than a cached copy. Setters take
 * tenth-of-nanosecond times or millimetre depths, convert them to the legacy microsecond unit and
 * then to seconds, and hand them to an AScanLength helper. Each public set runs inside
 * pipeline-restart, configuration-generation, beam-update and change-tracker scopes, recomputes
 * the allowed start interval, and raises scale-factor, start-depth and range-depth events when
 * those values moved. Two modes exist: automatic sampling ratio, where the caller's scale factor
 * is used and values are clipped, and fixed sampling ratio, where start and range are snapped to
 * the compressed point grid.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using BaseUtil.Net.Interval;
using BaseUtil.Net.Math;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Builder;
using FoundationCLI;
using FoundationCLI.Geometry3D;
using Minoza.BusinessCore;
using Minoza.BusinessCore.Capabilities;
using Minoza.BusinessCore.Configuration;
using Minoza.BusinessCore.Conventional;
using Minoza.BusinessCore.FocalLaws;
using Minoza.BusinessCore.Programming;
using Minoza.BusinessCore.Setup;
using Minoza.BusinessCore.Specimen;
using ISpecimen = Minoza.BusinessCore.Specimen.ISpecimen;
using Minoza.BusinessCore.Utils;
using Minoza.Model;
using Minoza.Model.Specimen;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.SingleElement;
using UltrasoundFoundation;
using AngleCorrectionType = UltrasoundFoundation.AngleCorrectionType;
using ConversionUtils = UltrasoundFoundation.ConversionUtils;
using PathCorrectionType = UltrasoundFoundation.PathCorrectionType;
using Math = System.Math;
using Minoza.BusinessCore.Programming.StateConstraints;

namespace Minoza.BusinessCore
{
    /// <summary>
    /// Group-level A-scan window; the per-context windows in the context collection receive start
    /// limits and value-change notifications from this object, and editing is allowed or refused
    /// through the GroupAScanWindow state constraint.
    /// </summary>
    public class AScanWindowForGroup : IAScanWindow, IAscanWindowReader, IConstraintChangeListener, IDisposable
    {
        #region Fields

        /// <summary>
        /// Rounding step, in microseconds, applied to the programmed start and range before they
        /// are converted to tenth-of-nanosecond values.
        /// </summary>
        private const double ThousandthOfNanoSecondInMicroSeconds = 0.00001;

        private readonly ConfigurationParameter _configParams;
        private readonly GroupIdentifier _groupId;
        /// <summary>
        /// Requested start, read from configuration through GetStartInTime; its bounds are the two
        /// _startInTime fields below, read on each access.
        /// </summary>
        private readonly BoundedValue<double> _startInTime;
        /// <summary>
        /// Programmed start with fixed bounds taken from the device's default start range.
        /// </summary>
        private readonly BoundedValue<long> _programmedStartInTime;
        /// <summary>
        /// Requested range; its bounds are recomputed on every read from the current start, scale
        /// factor and any range override.
        /// </summary>
        private readonly BoundedValue<double> _rangeInTime;
        private readonly BoundedValue<long> _programmedRangeInTime;
        /// <summary>
        /// Point quantity read from configuration; read-only, so it changes only through
        /// AScanLength and the setup methods.
        /// </summary>
        private readonly BoundedValue<int> _pointsQuantity;
        /// <summary>
        /// Compression factor between raw device points and stored points; it multiplies the raw
        /// point width in the range bounds and is reassigned by every set method.
        /// </summary>
        private int _scaleFactor;
        private readonly ContextCollection _contexts;
        private readonly DeviceCapabilities _deviceCapabilities;
        private readonly LineSegmentsFactory _lineSegmentsFactory;
        /// <summary>
        /// Turns device capabilities expressed in seconds, such as the A-scan time resolution and
        /// range limits, into tenth-of-nanosecond values.
        /// </summary>
        private readonly UnitConverter<double> _secTotenthOfNanoSecConverter;
        /// <summary>
        /// Invoked on every depth conversion, so depth values always use the refracted angle of the
        /// group's current first beam.
        /// </summary>
        private readonly Func<double> _getRefractedAngleOfFirstBeam;
        /// <summary>
        /// May be null; the using statements below then skip the scope, since C# allows disposing a
        /// null resource in using.
        /// </summary>
        private readonly IDataPipelineScopeFactory _restartPipelineScopeFactory;
        private readonly ScopableDelegateFactory _pipelineConfigGenerationScopeFactory;
        private readonly ScopableDelegateFactory _beamsUpdateGenerationScopeFactory;
        /// <summary>
        /// Tracks the bounded values above; every setter opens its scope around configuration
        /// writes.
        /// </summary>
        private readonly ValueChangeTracker _changeTracker;
        /// <summary>
        /// Factor that turns the legacy microsecond values into seconds before they reach
        /// AScanLength.
        /// </summary>
        private readonly double _microToSecond;
        /// <summary>
        /// Mirrors whether the GroupAScanWindow constraint is Enabled; kept current by
        /// OnStateConstraintsChanged.
        /// </summary>
        private readonly ObservableValue<bool> _canBeSet;
        private readonly IPhasedArrayConventionalContextGroup _group;
        /// <summary>
        /// Performs the actual writes of requested start, range, point quantity and gate
        /// configuration into the A-scan configuration.
        /// </summary>
        private readonly AScanLength _ascanLength;
        
        /// <summary>
        /// Current allowed start interval in tenths of a nanosecond; starts as the device default
        /// and is narrowed by UpdateAScanStartLimits.
        /// </summary>
        private double _startInTimeMinimum;
        private double _startInTimeMaximum;
        /// <summary>
        /// Null means no override; when set, they can only lower the range and point-quantity
        /// maxima.
        /// </summary>
        private long? _maximumRangeOverride;
        private uint? _maximumPointQuantityOverride;

        #endregion

        #region Constructors

        /// <summary>
        /// Leaves every field at its default value.
        /// </summary>
        internal AScanWindowForGroup()
        {
        }

        /// <summary>
        /// Order matters here: the scale factor and start limit fields are assigned before the
        /// bounded values that read them, the change tracker is built only after all tracked values
        /// exist, and AScanLength is created last because it receives this partly constructed
        /// window.
        /// </summary>
        internal AScanWindowForGroup(ConfigurationParameter configParams,
                                   GroupIdentifier groupId,
                                   Func<double> getRefractedAngleOfFirstBeam,
                                   DeviceCapabilities capabilities,
                                   ContextCollection contextCollection,
                                   IDataPipelineScopeFactory restartPipelineScopeFactory,
                                   ScopableDelegateFactory pipelineConfigGenerationScopeFactory,
                                   ScopableDelegateFactory beamsUpdateGenerationScopeFactory,
                                   LineSegmentsFactory lineSegmentsFactory,
                                   IPhasedArrayConventionalContextGroup group)
        {
            _configParams = configParams;
            _groupId = groupId;
            _getRefractedAngleOfFirstBeam = getRefractedAngleOfFirstBeam;
            _contexts = contextCollection;
            _restartPipelineScopeFactory = restartPipelineScopeFactory;
            _pipelineConfigGenerationScopeFactory = pipelineConfigGenerationScopeFactory;
            _beamsUpdateGenerationScopeFactory = beamsUpdateGenerationScopeFactory;
            _lineSegmentsFactory = lineSegmentsFactory;
            _deviceCapabilities = capabilities;
            _group = group;

            // Converts seconds into tenths of a nanosecond.
            _secTotenthOfNanoSecConverter = new UnitConverter<double>(UnitType.TenthOfNanosecond, UnitType.Second);
            _microToSecond = UnitUtils.GetConversionFactor(UnitType.Microsecond, UnitType.Second);

            var pointsQuantityBuilder = new BoundedValueBuilder<int>();
            var doubleBuilder = new BoundedValueBuilder<double>();
            var longBuilder = new BoundedValueBuilder<long>();
            // The bool builder comes from a shared pool, unlike the three builders created just
            // above.
            var boolBuilder = ValueBuilderPool.Instance.GetObservableValueBuilderInstance<bool>();
            
            // Initial scale factor comes from the stored configuration, not from the device
            // limits.
            _scaleFactor = AScanConfiguration.GetScaleFactor(groupId);
            // The bounds are evaluated once here, so a later range-limit override does not change
            // the bounds this value reports; only the value itself is read on each access.
            _pointsQuantity =
                pointsQuantityBuilder.Reset()
                    .SetFullBoundary(GetMinimumPointQuantity(), GetMaximumPointQuantity())
                    .SetValue(() => (int)AScanConfiguration.GetPointsQuantity(groupId))
                    .SetReadOnly(true)
                    .BuildResult("PointsQuantity");

            // Starts at the device's default start range; UpdateAScanStartLimits later replaces
            // these with limits derived from beam delays.
            _startInTimeMinimum = GetStartDefaultMinimumTime();
            _startInTimeMaximum = GetStartDefaultMaximumTime();
            _startInTime =
                doubleBuilder.Reset()
                    .SetDelegatedBoundary(() => _startInTimeMinimum, () => _startInTimeMaximum)
                    .SetValue(GetStartInTime)
                    .SetReadOnly(true)
                    .SetUnitType(UnitType.TenthOfNanosecond)
                    .BuildResult("StartInTime");

            // Bounds are fixed at construction and truncated to whole tenths of a nanosecond.
            _programmedStartInTime =
                longBuilder.Reset()
                    .SetFullBoundary((long)GetStartDefaultMinimumTime(), (long)GetStartDefaultMaximumTime())
                    .SetValue(GetProgrammedStartInTime)
                    .SetReadOnly(true)
                    .SetUnitType(UnitType.TenthOfNanosecond)
                    .BuildResult("ProgrammedStartInTime");

            // Delegated bounds make the allowed range follow the current start and scale factor
            // without explicit refreshes.
            _rangeInTime =
                doubleBuilder.Reset()
                    .SetDelegatedBoundary(GetRangeMinimumTime, GetRangeMaximumTime)
                    .SetValue(GetRangeInTime)
                    .SetReadOnly(true)
                    .SetUnitType(UnitType.TenthOfNanosecond)
                    .BuildResult("RangeInTime");

            _programmedRangeInTime =
                longBuilder.Reset()
                    .SetDelegatedBoundary(GetRangeProgrammedMinimumTime, GetRangeProgrammedMaximumTime)
                    .SetValue(GetProgrammedRangeInTime)
                    .SetReadOnly(true)
                    .SetUnitType(UnitType.TenthOfNanosecond)
                    .BuildResult("ProgrammedRangeInTime");
            // Initial editability comes from the current constraint state; later changes arrive
            // through OnStateConstraintsChanged.
            _canBeSet =
                boolBuilder.SetValue(StateConstraints.GetConstraint(ConstraintField.GroupAScanWindow) == Constraint.Enabled).BuildResult("CanBeSet_Value");

            _changeTracker = CreateChangeTracker(contextCollection, _startInTime, _rangeInTime, _programmedStartInTime, _programmedRangeInTime, _pointsQuantity);

            // Registers for constraint changes; Dispose removes the registration.
            _configParams.DataProgramming.Capabilities.Constraints.ConstraintChangeRegistry.AddChangeListener(this);
            _ascanLength = new AScanLength(group, capabilities, this);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Raised by the set methods only after all their scopes are disposed, and only when the
        /// value differs from the one captured before the change.
        /// </summary>
        public event Action ScaleFactorChanged;
        public event Action StartInDepthChanged;
        public event Action RangeInDepthChanged;
        /// <summary>
        /// Duration of one raw, uncompressed A-scan point in seconds.
        /// </summary>
        public double PointResolutionInSecond
        {
            get
            {
                return _deviceCapabilities.AscanTimeResolution;
            }
        }
        public double PointResolutionInTenthOfNanosecond
        {
            get
            {
                return _deviceCapabilities.AscanTimeResolutionInTenthOfNanosecond;
            }
        }
        /// <summary>
        /// Duration of one stored point: raw resolution times scale factor, e.g. 10 ns raw with
        /// scale factor 4 gives 40 ns.
        /// </summary>
        public double CompressedPointResolutionInSecond
        {
            get
            {
                return _deviceCapabilities.AscanTimeResolution * ScaleFactor;
            }
        }
        /// <summary>
        /// Returns 0 when the group has no contexts; otherwise converts the requested start with
        /// the first beam's refracted angle and the group's total velocity.
        /// </summary>
        public virtual double StartInDepth
        {
            get
            {
                if (_configParams.DataProgramming.Configuration.GetContextQuantity(_groupId) == 0)
                    return 0;
                return LegacyUnitConverter.ConvertToDepthFromLegacyUltrasoundUnit(
                    AScanConfiguration.GetRequestedAScanStart(_groupId),
                    _getRefractedAngleOfFirstBeam.Invoke(),
                    _group.Velocity.TotalVelocity.Value);
            }
        }
        /// <summary>
        /// Returns 100.0 when the group has no contexts; otherwise converts the requested range the
        /// same way as StartInDepth.
        /// </summary>
        public virtual double RangeInDepth
        {
            get
            {
                if (_configParams.DataProgramming.Configuration.GetContextQuantity(_groupId) == 0)
                    return 100.0;
                return LegacyUnitConverter.ConvertToDepthFromLegacyUltrasoundUnit(
                    AScanConfiguration.GetRequestedAScanRange(_groupId),
                    _getRefractedAngleOfFirstBeam.Invoke(),
                    _group.Velocity.TotalVelocity.Value);
            }
        }
        public IBoundedValue<int> PointsQuantity
        {
            get { return _pointsQuantity; }
        }
        /// <summary>
        /// The setter also writes the factor to configuration, whereas SetInTime and SetInDepth
        /// assign only the field.
        /// </summary>
        public int ScaleFactor
        {
            get { return _scaleFactor; }
            internal set
            {
                _scaleFactor = value;
                AScanConfiguration.SetScaleFactor(_groupId, value);
            }
        }
        public int ScaleFactorMinimum
        {
            get { return GetMinimumScaleFactor(); }
        }
        /// <summary>
        /// The upper limit depends on rectification: any rectification uses the compression-factor
        /// capability, no rectification uses its own capability.
        /// </summary>
        public int ScaleFactorMaximum
        {
            get { return GetMaximumScaleFactor(); }
        }
        public IBoundedValue<double> StartInTime
        {
            get { return _startInTime; }
        }
        public IBoundedValue<long> ProgrammedStartInTime
        {
            get { return _programmedStartInTime; }
        }
        public IBoundedValue<double> RangeInTime
        {
            get { return _rangeInTime; }
        }
        public IBoundedValue<long> ProgrammedRangeInTime
        {
            get { return _programmedRangeInTime; }
        }
        /// <summary>
        /// Always the same strategy, whatever FixedSamplingRatio holds.
        /// </summary>
        public AscanWindowProgrammingStrategy AscanWindowProgrammingStrategy
        {
            get { return AscanWindowProgrammingStrategy.FixedNumberOfPointAutoSamplingRatio; }
        }
        public IObservableValue<bool> CanBeSet
        {
            get { return _canBeSet; }
        }


        /// <summary>
        /// Zero encodes automatic sampling; any positive value is the fixed ratio that SetInTime
        /// then uses as the scale factor.
        /// </summary>
        internal uint FixedSamplingRatio { get; private set; }

        public bool IsFixedSamplingRatioUsed
        {
            get { return FixedSamplingRatio != 0; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Undoes the constructor's listener registration and releases the pooled observable.
        /// </summary>
        public void Dispose()
        {
            _configParams.DataProgramming.Capabilities.Constraints.ConstraintChangeRegistry.RemoveChangeListener(this);
            _canBeSet.Dispose();
        }

        /// <summary>
        /// Only allowed in fixed-ratio mode; the limits must exceed the current minimum range and
        /// minimum point quantity. After storing them, the current start and range are reapplied so
        /// they are clipped to the new maximum, since GetRangeMaximumTime consults the override.
        /// </summary>
        internal void ActivateRangeLimitOverride(long maximumRangeTenthOfNano, uint maximumPointQuantity)
        {
            if (!IsFixedSamplingRatioUsed)
            {
                throw new NotSupportedException("Can only override when fixed sampling ratio is used.");
            }
            if (Comparison.IsSmallerThanOrEqual(maximumRangeTenthOfNano, GetRangeMinimumTime()) ||
                maximumPointQuantity <= GetMinimumPointQuantity())
            {
                throw new InvalidEnumArgumentException("Cannot override with value lower than current minimum.");
            }

            _maximumRangeOverride = maximumRangeTenthOfNano;
            _maximumPointQuantityOverride = maximumPointQuantity;

            SetInTime(_startInTime.Value, _rangeInTime.Value, _scaleFactor);
        }

        /// <summary>
        /// Clears the overrides without reapplying the window, so the clipped range stays until the
        /// next set call.
        /// </summary>
        internal void DeactivateRangeLimitOverride()
        {
            _maximumRangeOverride = null;
            _maximumPointQuantityOverride = null;
        }

        internal IDataLayerAScanConfiguration AScanConfiguration
        {
            get { return _configParams.DataProgramming.Configuration.AScan; }
        }
        
        private IStateConstraints StateConstraints
        {
            get
            {
                return _configParams.DataProgramming.Capabilities.Constraints;
            }
        }

        /// <summary>
        /// Only changes the mode flag; the current start and range are not reapplied.
        /// </summary>
        internal void SetSamplingRatioToAutomatic()
        {
            FixedSamplingRatio = 0;
        }

        /// <summary>
        /// Zero is rejected because it is the value that means automatic mode. The window is
        /// re-snapped at once, without the scopes SetInTime opens.
        /// </summary>
        internal void SetSamplingRatio(uint samplingRatio)
        {
            if (samplingRatio == 0)
            {
                throw new ArgumentException("samplingRatio must not be 0");
            }
            FixedSamplingRatio = samplingRatio;

            SetInTimeWithFixedSamplingRatio(_startInTime.Value, _rangeInTime.Value, samplingRatio);
        }

        /// <summary>
        /// Main time-based setter. It captures depth values and scale factor first, writes
        /// everything inside the four nested scopes, recalculates DGS if the group supports it, and
        /// raises change events afterwards by comparing with the captured values.
        /// </summary>
        public void SetInTime(double startInTenthOfns, double rangeInTenthOfns, int scaleFactor, IDataLayerAScanConfiguration dstAscan = null)
        {
            var previousScaleFactor = ScaleFactor;
            var previousStartInDepth = StartInDepth;
            var previousRange = RangeInDepth;

            // In fixed-ratio mode this assignment is overwritten with the fixed ratio by
            // SetInTimeWithFixedSamplingRatio.
            _scaleFactor = scaleFactor;

            // Nested scopes are disposed in reverse order when the block ends; a null factory
            // skips its scope.
            using (_restartPipelineScopeFactory?.GetScopeFromAccessor(_restartPipelineScopeFactory.IsClearable, false, "SetInTime", "e:\\sr\\workspace\\b_freedom_mxu_zip_wrp_packages\\Components\\Business\\Source\\BusinessCore\\AScanWindowForGroup.cs", 259))
            using (_pipelineConfigGenerationScopeFactory?.GetScopeFromAccessor())
            using (_beamsUpdateGenerationScopeFactory?.GetScopeFromAccessor())
            using (_changeTracker.GetScope())
            {
                // Fixed ratio snaps start and range to the point grid; automatic mode only clips
                // them to the current bounds.
                if (IsFixedSamplingRatioUsed)
                {
                    _ascanLength.SetAScanGateConfiguration(dstAscan ?? AScanConfiguration);
                    SetInTimeWithFixedSamplingRatio(startInTenthOfns, rangeInTenthOfns, FixedSamplingRatio, dstAscan);
                }
                else
                {
                    _ascanLength.SetAScanGateConfiguration(dstAscan ?? AScanConfiguration);
                    // Clipping happens before the start is written, but the range bounds read the
                    // start still stored in configuration at that moment.
                    AdjustStartAndRangeTimeToBeWithinBounds(ref startInTenthOfns, ref rangeInTenthOfns);
                    SetStartInTime(startInTenthOfns);
                    SetRangeInTime(rangeInTenthOfns);
                }
                (_group as IDgsUpdater)?.RecalculateDgs();
            }

            if (previousScaleFactor != ScaleFactor)
            {
                ScaleFactorChanged?.Invoke();
            }

            // With double.Epsilon as tolerance, any difference at all raises the event.
            if (Comparison.AreNotEqual(previousStartInDepth, StartInDepth, double.Epsilon))
            {
                StartInDepthChanged?.Invoke();
            }
            if (Comparison.AreNotEqual(previousRange, RangeInDepth, double.Epsilon))
            {
                RangeInDepthChanged?.Invoke();
            }
        }

        /// <summary>
        /// Snaps start and range to whole compressed points. The start is floored to the point
        /// width; the range is floored too, turned into a point count, increased by one, floored to
        /// the device's sample-count resolution and rebuilt as points times point width. Example
        /// for the start: resolution 1e-8 s and ratio 2 give 200 tenths of a nanosecond per point,
        /// so a start of 12345 becomes 12200. The ratio is not stored in FixedSamplingRatio here,
        /// and no scopes are opened.
        /// </summary>
        public void SetInTimeWithFixedSamplingRatio(double startInTenthOfns, double rangeInTenthOfns, uint samplingRatio,
            IDataLayerAScanConfiguration dstAscan = null)
        {
            _scaleFactor = (int)samplingRatio;

            // 1e10 turns a duration in seconds into tenths of a nanosecond, the unit of the start
            // and range arguments.
            double nanosecondsToGateUnits = 1e10;
            var pointResolutionInGateUnits = _deviceCapabilities.AscanTimeResolution * nanosecondsToGateUnits * samplingRatio;
            var fixedSamplingRatioSamplesQuantityResolution = _deviceCapabilities.ConventionalCapabilities.SamplesResolution;

            startInTenthOfns = FloorToResolutionALaLegacy(startInTenthOfns, pointResolutionInGateUnits);
            rangeInTenthOfns = Rounding.FloorToResolution(rangeInTenthOfns, pointResolutionInGateUnits);

            var originalRangeInPoints = rangeInTenthOfns / pointResolutionInGateUnits;
            // The extra point counts both ends of the window; flooring then keeps the count a
            // multiple of the device's samples resolution.
            var pointQuantity = Rounding.FloorToResolution(originalRangeInPoints + 1, fixedSamplingRatioSamplesQuantityResolution);

            rangeInTenthOfns = pointQuantity * pointResolutionInGateUnits;

            _ascanLength.SetAScanGateConfiguration(dstAscan ?? AScanConfiguration);
            // Point quantity is written from the grid-aligned range before start and range are
            // clipped to their bounds.
            _ascanLength.SetPointsQuantity((uint)pointQuantity);
            AdjustStartAndRangeTimeToBeWithinBounds(ref startInTenthOfns, ref rangeInTenthOfns);
            SetStartInTime(startInTenthOfns);
            SetRangeInTime(rangeInTenthOfns);

            (_group as IDgsUpdater)?.RecalculateDgs();
        }

        /// <summary>
        /// Takes millimetre depths and a reference angle and forwards them to SetInDepth, which
        /// refuses fixed-ratio mode.
        /// </summary>
        public void SetInTime(double startInDepthmm, double rangeInDepthmm, double referenceAngle, int scaleFactor)
        {
            SetInDepth(startInDepthmm, rangeInDepthmm, referenceAngle, scaleFactor);
        }

        /// <summary>
        /// Sets the scale factor so one stored point spans one fifth of a pulser period, floored to
        /// a whole number. Example: 5 MHz gives a 200 ns period, 40 ns per point, and with a 10 ns
        /// raw resolution a factor of 4. Goes through the ScaleFactor setter, so configuration is
        /// updated but no events are raised. TOFD groups are left unchanged.
        /// </summary>
        public void SetDefaultComplianceScaleFactor()
        {
            if(_group.InspectionTechnique.Value == InspectionTechnique.Tofd)
                return;
            
            var frequencyInHz = UnitUtils.Convert(_group.PulserFrequency.Value, _group.PulserFrequency.Unit, UnitType.Hertz);
            ScaleFactor = (int)Rounding.FloorToResolution(1 / frequencyInHz / 5 / _deviceCapabilities.AscanTimeResolution, 1);
        }

        /// <summary>
        /// For TOFD groups, places the window from the lateral wave arrival minus 1 µs to the
        /// back-wall shear echo arrival plus 1 µs. Example: 0.06 m probe separation at 5900 m/s
        /// longitudinal gives about 10.17 µs; 0.02 m thickness at 3230 m/s shear gives sqrt(0.0036
        /// + 0.0016) / 3230 ≈ 22.33 µs. The start is about 91,695 and the range about 141,559
        /// tenths of a nanosecond. Returns silently when the technique is not TOFD, the material
        /// has no shear velocity, or no pitch-catch assembly is found.
        /// </summary>
        public void ConfigureForTofd(IPhasedArrayConventionalContextGroup group)
        {
            if (group.InspectionTechnique.Value != InspectionTechnique.Tofd)
            {
                return;
            }
            
            var specimen = group.BeamGenerationParameters.Specimen;
            if (!SpecimenHasShearVelocity(specimen))
            {
                return;
            }

            var probesAssembly = group.FindConventionalPitchCatchProbeAssemblyRelatedToGroup();
            if (probesAssembly == null)
            {
                return;
            }

            var probeCenterSeparationInMeters = UnitUtils.Convert(probesAssembly.ProbeCenterSeparation.Value,
                probesAssembly.ProbeCenterSeparation.Unit,
                UnitType.Meter);

            var marginInSeconds = 1e-06;

            var positionLateralWaveInSeconds = GetPositionLateralWaveInSeconds(specimen, probeCenterSeparationInMeters) - marginInSeconds;
            var positionBackwallShearInSeconds = GetPositionBackwallShearInSeconds(specimen, probeCenterSeparationInMeters) +
                                                 marginInSeconds;
            var rangeInSeconds = positionBackwallShearInSeconds - positionLateralWaveInSeconds;
            
            // Seconds times 1e10 gives tenths of a nanosecond, truncated toward zero by the cast.
            var start = (long) (positionLateralWaveInSeconds * 1e10);
            var range = (long) (rangeInSeconds * 1e10);

            // Scale factor 1 keeps every raw point; the long values widen to double for SetInTime.
            SetInTime(start, range, 1);
        }
        
        /// <summary>
        /// Only raises a change notification for the programmed start; nothing is recomputed.
        /// </summary>
        public void NotifyStartChanged()
        {
            _programmedStartInTime.NotifyValuePropertyChanged();
        }

        private static bool SpecimenHasShearVelocity(ISpecimen specimen)
        {
            var material = specimen.GetPart().MaterialClass;
            return material.HasShearVelocity.Value;
        }
        
        private static double GetPositionLateralWaveInSeconds(ISpecimen specimen, double probeCenterSeparationInMeters)
        {
            return probeCenterSeparationInMeters / ConvertVelocityInMetersPerSecond(specimen.GetPart().MaterialClass.LongitudinalVelocity);
        }

        private static double ConvertVelocityInMetersPerSecond(IObservableValue<double> velocity)
        {
            return UnitUtils.Convert(velocity.Value, velocity.Unit, UnitType.MeterPerSecond);
        }

        /// <summary>
        /// The shear echo travels from one probe to the back wall and up to the other, so the path
        /// is sqrt(separation² + (2 × thickness)²), hence the factor 4 on thickness squared.
        /// </summary>
        private static double GetPositionBackwallShearInSeconds(ISpecimen specimen, double probeCenterSeparationInMeters)
        {
            return Math.Sqrt(probeCenterSeparationInMeters * probeCenterSeparationInMeters + GetThicknessInMeters(specimen) * GetThicknessInMeters(specimen) * 4) /
                   ConvertVelocityInMetersPerSecond(specimen.GetPart().MaterialClass.ShearWaveVelocity);
        }
        private int GetMaximumScaleFactor()
        {
            if (AScanConfiguration.GetRectification(_groupId) != RectificationType.NoRectification)
            {
                return (int)_deviceCapabilities.ConventionalCapabilities.AScanCompressionFactor.UpperBoundary;
            }
            return (int)_deviceCapabilities.ConventionalCapabilities.AScanNoRectificationCompressionFactor.UpperBoundary;
        }

        /// <summary>
        /// The lower limit comes from phased-array capabilities, while the upper limit comes from
        /// conventional capabilities.
        /// </summary>
        private int GetMinimumScaleFactor()
        {
            return (int)_deviceCapabilities.PhasedArrayCapabilities.UTTechnologyCapabilities.AScanCompressionFactor.LowerBoundary;
        }

        /// <summary>
        /// Bars use their radius as thickness, pipes and curved plates use the pipe thickness, and
        /// any other part type uses the plate thickness.
        /// </summary>
        private static double GetThicknessInMeters(ISpecimen specimen)
        {
            var thickness = specimen.PartType.Value switch
            {
                PartType.Bar => specimen.Bar.Radius,
                PartType.Pipe or PartType.CurvedPlate => specimen.Pipe.Thickness,
                _ => specimen.Plate.Thickness
            };

            return UnitUtils.Convert(thickness.Value, thickness.Unit, UnitType.Meter);
        }
        
        /// <summary>
        /// Depth-based counterpart of SetInTime. It first checks that the GroupAScanWindow
        /// constraint allows changes, which the time setter does not, and throws in fixed-ratio
        /// mode. Depth clipping uses the time bounds converted to depth.
        /// </summary>
        private void SetInDepth(double startInDepthmm, double rangeInDepthmm, double referenceAngle, int scaleFactor)
        {
            StateConstraintUtility.ValidateMutable(StateConstraints, ConstraintField.GroupAScanWindow);
            if (IsFixedSamplingRatioUsed)
            {
                throw new InvalidOperationException("Can set start/range in time only");
            }

            var previousScaleFactor = ScaleFactor;
            var previousStartInDepth = StartInDepth;
            var previousRange = RangeInDepth;

            _scaleFactor = scaleFactor;
            using (_restartPipelineScopeFactory?.GetScopeFromAccessor(_restartPipelineScopeFactory.IsClearable, false, "SetInDepth", "e:\\sr\\workspace\\b_freedom_mxu_zip_wrp_packages\\Components\\Business\\Source\\BusinessCore\\AScanWindowForGroup.cs", 418))
            using (_pipelineConfigGenerationScopeFactory?.GetScopeFromAccessor())
            using (_beamsUpdateGenerationScopeFactory?.GetScopeFromAccessor())
            using (_changeTracker.GetScope())
            {
                _ascanLength.SetAScanGateConfiguration(AScanConfiguration);
                // Clips against bounds computed before any new value is written.
                AdjustStartAndRangeDepthToBeWithinBounds(ref startInDepthmm, ref rangeInDepthmm);
                // Unlike SetRangeInTime, the depth setters do not call UpdateAScanStartLimits.
                SetStartInDepthForAngle(startInDepthmm, referenceAngle);
                SetRangeInDepthForAngle(rangeInDepthmm, referenceAngle);
                (_group as IDgsUpdater)?.RecalculateDgs();
            }
            
            if (previousScaleFactor != ScaleFactor)
            {
                ScaleFactorChanged?.Invoke();
            }

            if (Comparison.AreNotEqual(previousStartInDepth, StartInDepth, double.Epsilon))
            {
                StartInDepthChanged?.Invoke();
            }
            if (Comparison.AreNotEqual(previousRange, RangeInDepth, double.Epsilon))
            {
                RangeInDepthChanged?.Invoke();
            }
        }

        /// <summary>
        /// Recomputes the allowed start interval, moves the current start inside it if needed, then
        /// stores the interval, notifies observers and sends it to every context window that
        /// exists. Example: an interval of [-20000, 5000000] with a current start of 6000000 resets
        /// the start to 5000000.
        /// </summary>
        public void UpdateAScanStartLimits()
        {
            var interval = MicrosecToTenthOfNanoSec(GetAScanStartLimits());
            var currentStart = _startInTime.Value;
            var safeStart = Math.Min(Math.Max(interval.LowerBoundary, currentStart), interval.UpperBoundary);
            // Differences up to 0.01 tenth of a nanosecond do not trigger a reset.
            if (!Comparison.AreApproximatelyEqual(currentStart, safeStart, 0.01))
            {
                // SetInTime calls SetRangeInTime, which calls back here; the second pass finds the
                // start already inside and stops. The stack check throws
                // InsufficientExecutionStackException instead of overflowing if the nesting grows
                // too deep.
                RuntimeHelpers.EnsureSufficientExecutionStack();
                SetInTime(safeStart, _rangeInTime.Value, _scaleFactor);
            }

            // The fields feed the delegated bounds of _startInTime, so the notifications below
            // report the new values.
            _startInTimeMinimum = interval.LowerBoundary;
            _startInTimeMaximum = interval.UpperBoundary;
            _startInTime.NotifyMinimumPropertyChanged();
            _startInTime.NotifyMaximumPropertyChanged();

            foreach (var context in _contexts.Values)
            {
                context.AscanWindow?.SetAScanStartLimits(interval.LowerBoundary, interval.UpperBoundary);
            }
        }

        private Limits GetAScanStartLimits()
        {
            // Device capability bounds are in seconds; this factor brings them to microseconds,
            // the unit of the returned limits.
            var unitsConversionFactor = UnitUtils.GetConversionFactor(UnitType.Second, UnitType.Microsecond);

            var allContextsParams = _configParams.DataProgramming;
            var groupParams = AScanConfiguration;
            var contextsNumbers = Enumerable.Range(0, (int)allContextsParams.Configuration.GetContextQuantity(_groupId))
                .Select(i => (uint)i).ToList();
            var beamDelays = contextsNumbers.Select(contextId => allContextsParams.GetBeamDelay(_groupId, contextId))
                .ToList();

            // The programmed range of context 0 stands for every context in the upper limit.
            var range = groupParams.GetProgrammedAScanRange(_groupId, 0);

            var deviceCapabilitiesMinimumStart =
                _deviceCapabilities.ConventionalCapabilities.AScanStart.LowerBoundary * unitsConversionFactor;
            var deviceCapabilitiesMaximumRange =
                _deviceCapabilities.ConventionalCapabilities.AScanRange.UpperBoundary * unitsConversionFactor;

            double firstPart;
            double secondPart;

            if (!groupParams.GetAScanSynchronization(_groupId).IsMainBang)
            {
                var cscanConfig = allContextsParams.Configuration.CScanGate;

                var gateIStarts = contextsNumbers.Select(contextId => cscanConfig.GetGateStart(_groupId, contextId, 0))
                    .ToList();

                // ReSharper disable once PossibleMultipleEnumeration
                if (Comparison.IsSmallerThan(_deviceCapabilities.ConventionalCapabilities.AScanStart.LowerBoundary, 0))
                {
                    var minimumDelay = contextsNumbers.Min(contextId => beamDelays[(int)contextId] + gateIStarts[(int)contextId]);
                    // A start at or above the negative of the smallest offset keeps start plus
                    // offset at or above zero for every context, without going below the device
                    // minimum.
                    secondPart = Math.Max(deviceCapabilitiesMinimumStart, -minimumDelay);
                }
                else
                {
                    // When the device allows no negative start, the minimum is zero.
                    secondPart = 0.0;
                }

                // Upper bound so that start + range + offset stays within the device maximum range
                // for each context, so the largest offset is used, as under main bang.
                var maximumDelay = contextsNumbers.Max(contextId => beamDelays[(int)contextId] + gateIStarts[(int)contextId] + cscanConfig.GetGateWidth(_groupId, contextId, 0));
                firstPart = deviceCapabilitiesMaximumRange - range - maximumDelay;
            }
            else
            {
                var wedgeDelay = allContextsParams.GetWedgeDelay(_groupId);

                // One wedge delay applies to the whole group, so it shifts both extremes equally.
                var minimumDelayTime = beamDelays.Min() + wedgeDelay;
                var maximumDelayTime = beamDelays.Max() + wedgeDelay;

                secondPart = -minimumDelayTime;
                firstPart = deviceCapabilitiesMaximumRange - range - maximumDelayTime;
            }
            
            // Minimum is rounded up and maximum rounded down to the raw point width, so both
            // limits lie on the grid inside the computed interval. Example: width 0.01 µs, -1.234
            // becomes -1.23 and 99.876 becomes 99.87.
            var resolution = _deviceCapabilities.AscanTimeResolution * unitsConversionFactor;
            return new Limits
            {
                Minimum = CeilToResolutionALaLegacy(secondPart, resolution),
                Maximum = FloorToResolutionALaLegacy(firstPart, resolution)
            };
        }

        /// <summary>
        /// The 1e-11 is added in units of the resolution step, so a value a tiny fraction below a
        /// grid point is treated as on it.
        /// </summary>
        private static double FloorToResolutionALaLegacy(double value, double resolution)
        {
            // Due to possible inaccuracies, calculations may sometimes return an absolute end value
            // of something like "63999.99999999999990", which will cause the precision to fail (63999 / 1000 == 63)
            // To solve that, we use a precision of 1e-11
            return Math.Floor(value / resolution + Math.Pow(10, -11)) * resolution;
        }

        /// <summary>
        /// Mirror of the floor version: subtracting 1e-11 steps keeps a value a tiny fraction above
        /// a grid point from rounding up to the next one.
        /// </summary>
        private static double CeilToResolutionALaLegacy(double value, double resolution)
        {
            // Ditto
            
            return Math.Ceiling(value / resolution - Math.Pow(10, -11)) * resolution;
        }

        /// <summary>
        /// Converts both ends of the microsecond limits into tenths of a nanosecond.
        /// </summary>
        private static SimpleInterval<double> MicrosecToTenthOfNanoSec(Limits interval)
        {
            var factor = UnitUtils.GetConversionFactor(UnitType.Microsecond, UnitType.TenthOfNanosecond);
            return new SimpleInterval<double>(interval.Minimum * factor, interval.Maximum * factor);
        }

        /// <summary>
        /// Number of compressed points that fit between the current start and the device's maximum
        /// range. Example: 10,000,000 tenths of a nanosecond available, 100 per raw point and scale
        /// factor 4 give 25,000.
        /// </summary>
        private int GetPointQuantityAvailable()
        {
            return (int)Math.Floor(GetRangeInTimeAvailableInPointQuantity() / _scaleFactor);
        }

        private double GetRangeInTimeAvailableInPointQuantity()
        {
            // Rounds to whole raw points before the caller divides by the scale factor.
            return Math.Round(GetRangeInTimeMaximumAvailable() /
                                 _secTotenthOfNanoSecConverter.Convert(_deviceCapabilities.AscanTimeResolution));
        }

        private double GetRangeInTimeMaximumAvailable()
        {
            return _secTotenthOfNanoSecConverter.Convert(_deviceCapabilities.ConventionalCapabilities.AScanRange.UpperBoundary) -
                   _startInTime.Value;
        }

        /// <summary>
        /// Number of beam legs the current range covers; starts at one and is refreshed from the
        /// range after each range write.
        /// </summary>
        private int _legQuantityValue = 1;

        /// <summary>
        /// Without readjustRange only the stored count changes; with it the range is rebuilt from
        /// the new count.
        /// </summary>
        private void SetLegQuantity(int legQuantity, bool readjustRange = false)
        {
            _legQuantityValue = legQuantity;
            if (readjustRange)
            {
                AdjustRangeFromLegQuantity();
            }
        }

        /// <summary>
        /// Derives the leg count from the current range and writes it only on a change; all callers
        /// shown keep the default, so the range is not rebuilt.
        /// </summary>
        private void AdjustLegQuantityValue(bool readjustRange = false)
        {
            var newLegQuantity = GetLegQuantityFromAScanRange();
            if (newLegQuantity != _legQuantityValue)
            {
                SetLegQuantity((int) newLegQuantity, readjustRange);
            }
        }

        /// <summary>
        /// Adds up the segment lengths of the first context's beam path for the current leg count
        /// and divides by velocity to get a one-way time, then converts it to tenths of a
        /// nanosecond.
        /// </summary>
        private double GetHalfPathRangeInTenthOfNanoSecondsFromLegQuantity()
        {
            var beamPositioning = _contexts[_contexts.FirstContextId].BeamPositioning;
            var range = _lineSegmentsFactory.GetSegmentsFromBeamPositioning(beamPositioning, (uint)_legQuantityValue)
                .Sum(l => ((ISegment)l).Length);
            var time = range / _group.Velocity.TotalVelocity.Value;
            var converter = new UnitConverter<double>(UnitType.TenthOfNanosecond, UnitType.Second);
            return converter.Convert(time);
        }

        /// <summary>
        /// Sets the range to twice the one-way leg time. readjustLegQuantity is false so the range
        /// write does not recompute the leg count it was derived from. No pipeline-restart scope is
        /// opened here, unlike in SetInTime.
        /// </summary>
        private void AdjustRangeFromLegQuantity()
        {
            var previousScaleFactor = ScaleFactor;
            var previousStartInDepth = StartInDepth;
            var previousRange = RangeInDepth;
            using (_pipelineConfigGenerationScopeFactory?.GetScopeFromAccessor())
            using (_beamsUpdateGenerationScopeFactory?.GetScopeFromAccessor())
            using (_changeTracker.GetScope())
            {
                var halfPathRange = GetHalfPathRangeInTenthOfNanoSecondsFromLegQuantity();
                SetRangeInTime(2 * halfPathRange, false);
            }

            if (previousScaleFactor != ScaleFactor)
            {
                ScaleFactorChanged?.Invoke();
            }

            if (Comparison.AreNotEqual(previousStartInDepth, StartInDepth, double.Epsilon))
            {
                StartInDepthChanged?.Invoke();
            }
            if (Comparison.AreNotEqual(previousRange, RangeInDepth, double.Epsilon))
            {
                RangeInDepthChanged?.Invoke();
            }
        }

        /// <summary>
        /// Leg count is the number of segments the first context's beam path needs to cover half
        /// the current range.
        /// </summary>
        private uint GetLegQuantityFromAScanRange()
        {
            var beamPositioning = _contexts[_contexts.FirstContextId].BeamPositioning;
            var halfPathRange = GetHalfPathRangeInMeter();

            return (uint)_lineSegmentsFactory.GetSegmentsFromBeamPositioning(beamPositioning, halfPathRange).Count;
        }

        /// <summary>
        /// Half the round-trip distance. Example: 5900 m/s over a 20 µs range gives 0.059 m.
        /// </summary>
        private double GetHalfPathRangeInMeter()
        {
            var velocityOft = _group.Velocity.TotalVelocity.Value;
            var rangeInSecond = new UnitConverter<double>(UnitType.Second, RangeInTime.Unit).Convert(RangeInTime.Value);
            return velocityOft * rangeInSecond / 2.0;
        }

        /// <summary>
        /// Clamps to the bounds as read right now; the range bounds depend on the start already in
        /// configuration.
        /// </summary>
        private void AdjustStartAndRangeTimeToBeWithinBounds(ref double startInTenthOfns, ref double rangeInTenthOfns)
        {
            startInTenthOfns = Clipping.Clip(startInTenthOfns, StartInTime.Minimum, StartInTime.Maximum);
            rangeInTenthOfns = Clipping.Clip(rangeInTenthOfns, RangeInTime.Minimum, RangeInTime.Maximum);
        }

        /// <summary>
        /// Depth bounds are derived from the time bounds, so both clip against the same limits.
        /// </summary>
        private void AdjustStartAndRangeDepthToBeWithinBounds(ref double startInmm, ref double rangeInmm)
        {
            startInmm = Clipping.Clip(startInmm, GetStartMinimumDepth(), GetStartMaximumDepth());
            rangeInmm = Clipping.Clip(rangeInmm, GetRangeMinimumDepth(), GetRangeMaximumDepth());
        }

        /// <summary>
        /// Depth and reference angle become a legacy microsecond value, then seconds for
        /// AScanLength. The leg count is refreshed afterwards, but the start limits are not.
        /// </summary>
        private void SetRangeInDepthForAngle(double rangeInmm, double referenceAngle)
        {
            var rangeInMicrosecond = LegacyUnitConverter.ConvertFromDepthToLegacyUltrasoundUnit(rangeInmm, referenceAngle,
                                                                                                _group.Velocity.TotalVelocity.Value);
            _ascanLength.SetRequestedAScanRange(rangeInMicrosecond * _microToSecond);
            AdjustLegQuantityValue();
        }

        /// <summary>
        /// Does nothing when the group has no contexts.
        /// </summary>
        private void SetStartInDepthForAngle(double startInmm, double referenceAngle)
        {
            if (_configParams.DataProgramming.Configuration.GetContextQuantity(_groupId) == 0)
                return;
            var startInMicrosecond = LegacyUnitConverter.ConvertFromDepthToLegacyUltrasoundUnit(startInmm, referenceAngle,
                                                                                                _group.Velocity.TotalVelocity.Value);
            
            _ascanLength.SetRequestedAScanStart(startInMicrosecond * _microToSecond);
        }

        /// <summary>
        /// No-op with zero contexts. The start limits are recomputed afterwards because their upper
        /// bound subtracts the programmed range.
        /// </summary>
        private void SetRangeInTime(double rangeInTenthOfns, bool readjustLegQuantity = true)
        {
            if (_configParams.DataProgramming.Configuration.GetContextQuantity(_groupId) == 0)
                return;
            var rangeInMicrosecond = LegacyUnitConverter.ConvertFromTimeToLegacyUltrasoundUnit(rangeInTenthOfns);

            _ascanLength.SetRequestedAScanRange(rangeInMicrosecond * _microToSecond);
            if (readjustLegQuantity)
            {
                AdjustLegQuantityValue();
            }

            UpdateAScanStartLimits();
        }

        private double GetRangeInTime()
        {
            // With no contexts the range reads as 600000 tenths of a nanosecond, i.e. 60 µs.
            if (_configParams.DataProgramming.Configuration.GetContextQuantity(_groupId) == 0)
                return 600000L;
            return LegacyUnitConverter.ConvertToTimeFromLegacyUltrasoundUnit(AScanConfiguration.GetRequestedAScanRange(_groupId));
        }

        private long GetProgrammedRangeInTime()
        {
            if (_configParams.DataProgramming.Configuration.GetContextQuantity(_groupId) == 0)
                return 600000;
            // The programmed range is rounded to the microsecond step in
            // ThousandthOfNanoSecondInMicroSeconds before conversion, then truncated to a whole
            // tenth of a nanosecond.
            return (long)LegacyUnitConverter.ConvertToTimeFromLegacyUltrasoundUnit(
                Rounding.RoundToResolutionLikeMXU42(
                    AScanConfiguration.GetProgrammedAScanRange(_groupId),
                    ThousandthOfNanoSecondInMicroSeconds));
        }

        private void SetStartInTime(double startInTenthOfns)
        {
            if (_configParams.DataProgramming.Configuration.GetContextQuantity(_groupId) == 0)
                return;
            // The start is truncated to whole tenths of a nanosecond before conversion, whereas
            // SetRangeInTime converts its double range directly.
            var startInMicrosecond = LegacyUnitConverter.ConvertFromTimeToLegacyUltrasoundUnit((long)startInTenthOfns);
            _ascanLength.SetRequestedAScanStart(startInMicrosecond * _microToSecond);
        }

        /// <summary>
        /// Reports 0 for a group with no contexts, matching StartInDepth.
        /// </summary>
        private double GetStartInTime()
        {
            if (_configParams.DataProgramming.Configuration.GetContextQuantity(_groupId) == 0)
                return 0;
            return LegacyUnitConverter.ConvertToTimeFromLegacyUltrasoundUnit(AScanConfiguration.GetRequestedAScanStart(_groupId));
        }

        /// <summary>
        /// Same rounding and truncation as the programmed range.
        /// </summary>
        private long GetProgrammedStartInTime()
        {
            if (_configParams.DataProgramming.Configuration.GetContextQuantity(_groupId) == 0)
                return 0;
            return (long)LegacyUnitConverter.ConvertToTimeFromLegacyUltrasoundUnit(
                Rounding.RoundToResolutionLikeMXU42(
                    AScanConfiguration.GetProgrammedAScanStart(_groupId),
                    ThousandthOfNanoSecondInMicroSeconds));
        }

        /// <summary>
        /// Fewest raw points that span the device's minimum range, rounded up. Example: 1e-7 s
        /// minimum and 1e-8 s per point give 10.
        /// </summary>
        private int GetMinimumPointQuantity()
        {
            return (int)Math.Ceiling(_deviceCapabilities.ConventionalCapabilities.AScanRange.LowerBoundary /
                                    _deviceCapabilities.AscanTimeResolution);
        }

        /// <summary>
        /// An override can only lower the maximum, never raise it above the device limit.
        /// </summary>
        private int GetMaximumPointQuantity()
        {
            var originalMaximum = GetMaximumPointQuantityNoOverride();
            if (!_maximumPointQuantityOverride.HasValue)
            {
                return originalMaximum;
            }

            return Math.Min(originalMaximum, (int)_maximumPointQuantityOverride.Value);
        }

        private int GetMaximumPointQuantityNoOverride()
        {
            return (int)_deviceCapabilities.ConventionalCapabilities.AScanPointQuantity.UpperBoundary;
        }

        private double GetStartDefaultMinimumTime()
        {
            return _secTotenthOfNanoSecConverter.Convert(_deviceCapabilities.ConventionalCapabilities.AScanStart.LowerBoundary);
        }

        private double GetStartDefaultMaximumTime()
        {
            return _secTotenthOfNanoSecConverter.Convert(_deviceCapabilities.ConventionalCapabilities.AScanStart.UpperBoundary);
        }

        /// <summary>
        /// Truncates the double minimum to a whole tenth of a nanosecond for the programmed value's
        /// bounds.
        /// </summary>
        private long GetRangeProgrammedMinimumTime()
        {
            return (long)GetRangeMinimumTime();
        }

        /// <summary>
        /// Minimum range time is the smaller of the device's minimum point quantity and the
        /// available point count rounded up to the point-quantity resolution, times raw point width
        /// and scale factor. Example: 16 points, 100 tenths of a nanosecond per point and scale
        /// factor 2 give 3200, when at least 16 points are available.
        /// </summary>
        private double GetRangeMinimumTime()
        {
            var pointQuantityMinimum = _deviceCapabilities.PhasedArrayCapabilities.PointQuantityMinimum;
            var minimumPointQuantity = Math.Min(
                CeilPointQuantityToResolution(
                    _deviceCapabilities.PhasedArrayCapabilities.PointQuantityResolution,
                    GetPointQuantityAvailable()),
                pointQuantityMinimum);
            return _secTotenthOfNanoSecConverter.Convert(_deviceCapabilities.AscanTimeResolution) * minimumPointQuantity * _scaleFactor;
        }

        private long GetRangeProgrammedMaximumTime()
        {
            return (long)GetRangeMaximumTime();
        }

        /// <summary>
        /// The override only takes effect if it is below the computed maximum.
        /// </summary>
        private double GetRangeMaximumTime()
        {
            var originalMaximum = GetRangeMaximumTimeNoOverride();
            if (_maximumRangeOverride == null)
            {
                return originalMaximum;
            }
            return Math.Min(originalMaximum, _maximumRangeOverride.Value);
        }

        /// <summary>
        /// Same structure as the minimum, using the device's maximum point quantity and the
        /// available count adjusted by FloorPointQuantityToResolution.
        /// </summary>
        private double GetRangeMaximumTimeNoOverride()
        {
            var pointQuantityMaximum = _deviceCapabilities.PhasedArrayCapabilities.PointQuantityMaximum;
            var maximumPointQuantity = Math.Min(
                FloorPointQuantityToResolution(
                    _deviceCapabilities.PhasedArrayCapabilities.PointQuantityResolution,
                    GetPointQuantityAvailable()),
                pointQuantityMaximum);
            return _secTotenthOfNanoSecConverter.Convert(_deviceCapabilities.AscanTimeResolution) * maximumPointQuantity * _scaleFactor;
        }

        /// <summary>
        /// Aligned values are returned unchanged. Otherwise the result is pointQuantity -
        /// (resolution + remainder); for 103 with resolution 4 the remainder is 3 and the result is
        /// 96.
        /// </summary>
        private double FloorPointQuantityToResolution(uint pointQuantityResolution, double pointQuantity)
        {
            double pointQuantityInResolution = pointQuantity;
            var mod = pointQuantity % pointQuantityResolution;
            if (!Comparison.AreApproximatelyEqual(mod, 0))
            {
                pointQuantityInResolution = pointQuantity - (pointQuantityResolution + mod);
            }
            return pointQuantityInResolution;
        }

        /// <summary>
        /// Rounds up to the next multiple of the resolution. Example: 103 with resolution 4 gives
        /// 104, and 100 stays 100. Approximate comparison lets floating-point remainders close to
        /// zero count as aligned.
        /// </summary>
        internal double CeilPointQuantityToResolution(uint pointQuantityResolution, double pointQuantity)
        {
            var pointQuantityInResolution = pointQuantity;
            var mod = pointQuantity % pointQuantityResolution;
            if (!Comparison.AreApproximatelyEqual(mod, 0))
            {
                pointQuantityInResolution = pointQuantity + (pointQuantityResolution - mod);
            }
            return pointQuantityInResolution;
        }

        /// <summary>
        /// Turns a full-path time with no angle correction into a half-path true depth in
        /// millimetres, using the group's total velocity and the first beam's current refracted
        /// angle. The three methods below do the same for the other time bounds.
        /// </summary>
        private double GetStartMinimumDepth()
        {
            return ConversionUtils.Convert<double>(StartInTime.Minimum,
                UnitType.TenthOfNanosecond,
                PathCorrectionType.Full,
                AngleCorrectionType.None,
                UnitType.Millimeter,
                PathCorrectionType.Half,
                AngleCorrectionType.TrueDepth,
                _group.Velocity.TotalVelocity.Value, UnitType.MeterPerSecond,
                _getRefractedAngleOfFirstBeam.Invoke(), UnitType.Degree);
        }

        /// <summary>
        /// Upper start bound as true depth.
        /// </summary>
        private double GetStartMaximumDepth()
        {
            return ConversionUtils.Convert<double>(StartInTime.Maximum,
                UnitType.TenthOfNanosecond,
                PathCorrectionType.Full,
                AngleCorrectionType.None,
                UnitType.Millimeter,
                PathCorrectionType.Half,
                AngleCorrectionType.TrueDepth,
                _group.Velocity.TotalVelocity.Value, UnitType.MeterPerSecond,
                _getRefractedAngleOfFirstBeam.Invoke(), UnitType.Degree);
        }

        /// <summary>
        /// Lower range bound as true depth.
        /// </summary>
        private double GetRangeMinimumDepth()
        {
            return ConversionUtils.Convert<double>(RangeInTime.Minimum,
                UnitType.TenthOfNanosecond,
                PathCorrectionType.Full,
                AngleCorrectionType.None,
                UnitType.Millimeter,
                PathCorrectionType.Half,
                AngleCorrectionType.TrueDepth,
                _group.Velocity.TotalVelocity.Value, UnitType.MeterPerSecond,
                _getRefractedAngleOfFirstBeam.Invoke(), UnitType.Degree);
        }

        /// <summary>
        /// Upper range bound as true depth.
        /// </summary>
        private double GetRangeMaximumDepth()
        {
            return ConversionUtils.Convert<double>(RangeInTime.Maximum,
                UnitType.TenthOfNanosecond,
                PathCorrectionType.Full,
                AngleCorrectionType.None,
                UnitType.Millimeter,
                PathCorrectionType.Half,
                AngleCorrectionType.TrueDepth,
                _group.Velocity.TotalVelocity.Value, UnitType.MeterPerSecond,
                _getRefractedAngleOfFirstBeam.Invoke(), UnitType.Degree);
        }

        /// <summary>
        /// Registers one callback per tracked value. Each callback re-raises that value's own
        /// change notification and forwards it to the matching time and depth values of every
        /// context window. Point quantity notifies only itself.
        /// </summary>
        private static ValueChangeTracker CreateChangeTracker(ContextCollection contexts, ObservableValue<double> startInTime, ObservableValue<double> rangeInTime, ObservableValue<long> programmedStartInTime, ObservableValue<long> programmedRangeInTime, ObservableValue<int> pointQuantity)
        {
            var tracker = new ValueChangeTracker();
            tracker.Add(startInTime, () =>
            {
                startInTime.NotifyValuePropertyChanged();
                // A null context collection limits the callbacks to the group's own values.
                if (contexts != null)
                {
                    foreach (var context in contexts.Values)
                    {
                        context.AscanWindow.StartInTime.NotifyValuePropertyChanged();
                        context.AscanWindow.StartInDepth.NotifyValuePropertyChanged();
                    }
                }
            });
            
            tracker.Add(programmedStartInTime, () =>
            {
                programmedStartInTime.NotifyValuePropertyChanged();
                if (contexts != null)
                {
                    foreach (var context in contexts.Values)
                    {
                        context.AscanWindow.ProgrammedStartInDepth.NotifyValuePropertyChanged();
                    }
                }
            });
            
            tracker.Add(rangeInTime, () =>
            {
                rangeInTime.NotifyValuePropertyChanged();
                if (contexts != null)
                {
                    foreach (var context in contexts.Values)
                    {
                        context.AscanWindow.RangeInTime.NotifyValuePropertyChanged();
                        context.AscanWindow.RangeInDepth.NotifyValuePropertyChanged();
                    }
                }
            });
            
            tracker.Add(programmedRangeInTime, () =>
            {
                programmedRangeInTime.NotifyValuePropertyChanged();
                if (contexts != null)
                {
                    foreach (var context in contexts.Values)
                    {
                        context.AscanWindow.ProgrammedRangeInDepth.NotifyValuePropertyChanged();
                    }
                }
            });
            
            tracker.Add(pointQuantity, pointQuantity.NotifyValuePropertyChanged);
            return tracker;
        }

        /// <summary>
        /// Keeps CanBeSet in line with the GroupAScanWindow constraint, assigning only when it
        /// really changes, and always returns true.
        /// </summary>
        public bool OnStateConstraintsChanged(IStateConstraints newConstraints)
        {
            var isEnabled = newConstraints.GetConstraint(ConstraintField.GroupAScanWindow) == Constraint.Enabled;

            if (_canBeSet.Value != isEnabled) _canBeSet.Value = isEnabled;

            return true;
        }

        /// <summary>
        /// Only the point quantity is compared with the backup; start and range raise their
        /// notifications through the change tracker during sets.
        /// </summary>
        public void CompareSetupAndRaise(ContextGroupSetup backup)
        {
            if (PointsQuantity.Value != backup.AScanPointQuantity)
            {
                _pointsQuantity.NotifyValuePropertyChanged();
            }
        }

        /// <summary>
        /// Applies a stored setup. The window goes through SetInTime with the setup start and the
        /// programmed range, with the scale factor raised to at least 1. The point quantity is then
        /// written directly. Finally the programmed start and range are written for each context
        /// after passing through a converter built from Microsecond to TenthOfNanosecond.
        /// </summary>
        public void ApplySetup(
            long newSetupAScanStartInTenthOfNs,
            long newSetupAScanRangeInTenthOfNs,
            double programmedStartInTenthOfNs,
            double programmedRangeInTenthOfNs,
            uint scaleFactor,
            uint pointQuantity)
        {
            SetInTime(newSetupAScanStartInTenthOfNs, programmedRangeInTenthOfNs, (int)Math.Max(1, scaleFactor));
            // Written after SetInTime so the setup's point quantity replaces any value that
            // SetInTime derived.
            _ascanLength.SetPointsQuantity(pointQuantity);

            var nanoToTensOfNano = new UnitConverter<double>(UnitType.Microsecond, UnitType.TenthOfNanosecond);
                            
            foreach (var context in _contexts.Values)
            {
                AScanConfiguration.SetProgrammedAScanRange(_groupId, context.ID, nanoToTensOfNano.Convert(programmedRangeInTenthOfNs));
                AScanConfiguration.SetProgrammedAScanStart(_groupId, context.ID, nanoToTensOfNano.Convert(programmedStartInTenthOfNs));
            }
        }

        #endregion
    }
}
