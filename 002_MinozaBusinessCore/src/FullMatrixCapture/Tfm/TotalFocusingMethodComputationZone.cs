/*
 * Holds a total-focusing-method computation zone of a specimen: a single scan position plus an
 * index interval and a depth interval, each with a point count and a step, all in meters. The
 * unrounded internal values are the source of truth. The public bounded values read them through
 * getters that round to 1e-5 m; for the index bounds, the getters also shift by the index-axis
 * translation and mirror at 180 degrees. Writes go back through setters that rerun the count and
 * step calculation for the active UpdateStrategy, keep min + (count - 1) * step equal to max on
 * both axes, refresh the step limits and raise ComputationZoneChanged. DisableInternalEventsForGUI
 * turns that recalculation off. Volumetric bounds come from the zone corners passed through the
 * specimen's position converter, and ExtractSetup and ApplySetup move the internal values to and
 * from a setup object after checking the interval invariant.
 */
using System;
using BaseUtil.Net.Interval;
using BaseUtil.Net.Lock;
using BaseUtil.Net.Math;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Builder;
using BaseUtil.Net.Value.Data;
using Minoza.BusinessCore.Capabilities;
using Minoza.BusinessCore.FullMatrixCapture.Fmc;
using Minoza.BusinessCore.FullMatrixCapture.TfmDelayCalculator;
using Minoza.BusinessCore.Programming;
using Minoza.BusinessCore.Programming.StateConstraints;
using Minoza.BusinessCore.Setup.TotalFocusingMethod;
using Minoza.BusinessCore.Specimen;
using ISpecimen = Minoza.BusinessCore.Specimen.ISpecimen;
using Minoza.BusinessCore.Utils;
using Minoza.Model.Specimen;
using FoundationCLI.Geometry3D;

namespace Minoza.BusinessCore.FullMatrixCapture.Tfm
{
    /// <summary>
    /// Rotation is limited to 0 or 180 degrees, and the index and depth axes share one count range
    /// taken from the device capabilities; the constructor and SetRotationNoEvents reject anything
    /// else.
    /// </summary>
    internal class TotalFocusingMethodComputationZone : ITotalFocusingMethodComputationZone
    {
        /// <summary>
        /// Length resolution in meters for every length bounded value. Rounding, flooring and
        /// ceiling of bounds and steps all use it, and the comparer built from it treats values
        /// within half of it as equal.
        /// </summary>
        private const double DefaultResolution = 1e-05;
        /// <summary>
        /// Initial point count on both axes, used by the constructor and by ResetZone before any
        /// recalculation has run.
        /// </summary>
        private const int DefaultCount = 256;
        /// <summary>
        /// Initial internal depth minimum; it equals the resolution, which is also the lower limit
        /// given to every depth bounded value.
        /// </summary>
        private const double DefaultDepthOffsetMinimumValue = 1e-05;
        /// <summary>
        /// Initial internal index minimum, set before any index bounded value exists.
        /// </summary>
        private const double DefaultIndexOffsetMinimumValue = 1e-3;
        /// <summary>
        /// The only rotation besides 0 that is accepted; at this value the index axis is mirrored
        /// when internal bounds are shown or edited.
        /// </summary>
        private const int InvertedSkew = 180;
        private const int DefaultSkew = 0;

        /// <summary>
        /// Lower and upper count limits from the device. Both axes use them, which is only valid
        /// because the constructor requires the index and depth count intervals to be identical.
        /// </summary>
        private readonly int _minimalCapsCount;
        private readonly int _maximalCapsCount;
        /// <summary>
        /// Set by UpdateLimitsIndexOffsetStep while it moves the limits of _step, so that
        /// SetIndexOffsetStepAuto and SetIndexOffsetStepFixed return at once if the step setter is
        /// reached during that change.
        /// </summary>
        private bool _isAdjustingLimits;
        /// <summary>
        /// Backing fields for the internal zone bounds in meters, untransformed and unrounded; the
        /// properties below refresh the volumetric bounds on every write.
        /// </summary>
        private double _internalIndexOffsetMinimumValue;
        private double _internalIndexOffsetMaximumValue;
        private double _internalDepthOffsetMinimumValue;
        private double _internalDepthOffsetMaximumValue;
        /// <summary>
        /// Current counts; each count bounded value reads and writes these fields directly, and
        /// every recalculation method overwrites them.
        /// </summary>
        private int _indexOffsetCountValue;
        private int _depthOffsetCountValue;
        /// <summary>
        /// The depth count is kept a multiple of this value: rounded up by the auto and step-driven
        /// calculations and rounded down by the fixed-step calculation.
        /// </summary>
        private readonly int _depthOffsetCountResolution;
        /// <summary>
        /// Offset added to the index bounds only when they are shown through the bounded values;
        /// the internal bounds and the exported setup do not include it.
        /// </summary>
        private double _translationAlongIndexAxis;
        /// <summary>
        /// When false, the bound and step setters only store the new value and skip count and step
        /// recalculation, limit updates and the ComputationZoneChanged event.
        /// </summary>
        private bool _enableSetterCalculation = true;

        /// <summary>
        /// Public faces of the zone. The index bounds expose transformed values, while the depth
        /// bounds expose the internal values rounded to the resolution.
        /// </summary>
        private readonly BoundedValue<double> _scanOffset;
        private readonly BoundedValue<double> _indexOffsetMinimum;
        private readonly BoundedValue<double> _indexOffsetMaximum;
        private readonly BoundedValue<double> _volumetricIndexOffsetMinimum;
        private readonly BoundedValue<double> _volumetricIndexOffsetMaximum;
        /// <summary>
        /// _indexOffsetStep and _step both show InternalIndexOffsetStepValue. _indexOffsetStep is
        /// built read-only with a setter that only stores the value. _step's setter runs the full
        /// recalculation.
        /// </summary>
        private readonly BoundedValue<double> _indexOffsetStep;
        private readonly BoundedValue<int> _indexOffsetCount;
        private readonly BoundedValue<double> _depthOffsetMinimum;
        private readonly BoundedValue<double> _depthOffsetMaximum;
        private readonly BoundedValue<double> _volumetricDepthOffsetMinimum;
        private readonly BoundedValue<double> _volumetricDepthOffsetMaximum;
        private readonly BoundedValue<double> _depthOffsetStep;
        private readonly BoundedValue<int> _depthOffsetCount;
        private readonly BoundedValue<double> _step;

        /// <summary>
        /// Replaced by SetSpecimen. It is read by SetDepthOffsetMaximum for the thickness cap and
        /// by the bounding box code for the part type, outer radius and volumetric position
        /// converter.
        /// </summary>
        private ISpecimen _specimen;
        /// <summary>
        /// Supplies the result of GetStatus; the constructor requires it to be non-null.
        /// </summary>
        private readonly Func<IComputationZoneStatus> _getStatus;
        /// <summary>
        /// Invoked after the ComputationZoneChanged event with the skew flag; it may be null, and
        /// the call is skipped then.
        /// </summary>
        private readonly Action<bool> _onComputationZoneChanged;

        public event ComputationZoneChanged ComputationZoneChanged;

        /// <summary>
        /// Step of the scan interval written into the exported setup; it is 1 from construction
        /// unless ApplySetup or CopyFrom changes it.
        /// </summary>
        internal double InternalScanOffsetStepValue { get; private set; }

        /// <summary>
        /// Setting any of the four internal bounds recomputes the volumetric bounds and notifies
        /// their bounded values. A single recalculation that rewrites a bound several times
        /// therefore notifies several times.
        /// </summary>
        internal double InternalIndexOffsetMinimumValue
        {
            get => _internalIndexOffsetMinimumValue;
            private set
            {
                _internalIndexOffsetMinimumValue = value;
                UpdateVolumetric(true);
            }
        }
        internal double InternalIndexOffsetMaximumValue
        {
            get => _internalIndexOffsetMaximumValue;
            private set
            {
                _internalIndexOffsetMaximumValue = value;
                UpdateVolumetric(true);
            }
        }

        /// <summary>
        /// Cached volumetric bounds, filled by UpdateVolumetric from the Y (index) and Z (depth)
        /// extents of the bounding box.
        /// </summary>
        internal double InternalVolumetricIndexOffsetMinimumValue { get; private set; }
        internal double InternalVolumetricIndexOffsetMaximumValue { get; private set; }
        internal double InternalIndexOffsetStepValue { get; private set; }

        internal double InternalDepthOffsetMinimumValue
        {
            get => _internalDepthOffsetMinimumValue;
            private set
            {
                _internalDepthOffsetMinimumValue = value;
                UpdateVolumetric(true);
            }
        }
        internal double InternalDepthOffsetMaximumValue
        {
            get => _internalDepthOffsetMaximumValue;
            private set
            {
                _internalDepthOffsetMaximumValue = value;
                UpdateVolumetric(true);
            }
        }
        internal double InternalVolumetricDepthOffsetMinimumValue { get; private set; }
        internal double InternalVolumetricDepthOffsetMaximumValue { get; private set; }
        internal double InternalDepthOffsetStepValue { get; private set; }

        /// <summary>
        /// Writing this only raises notifications on the two displayed index bounds, and only when
        /// the value differs beyond the approximate comparison. It raises no ComputationZoneChanged
        /// and does not recompute counts or steps.
        /// </summary>
        internal double TranslationAlongIndexAxis
        {
            get => _translationAlongIndexAxis;
            set => SetTranslationAlongIndexAxisWithEvents(value);
        }

        /// <summary>
        /// Only 0 or 180 degrees. It decides how displayed index bounds map to internal ones in
        /// both directions.
        /// </summary>
        internal double Rotation { get; private set; }

        /// <summary>
        /// Chooses the Auto or Fixed recalculation in every bound and step setter; any other value
        /// makes those setters throw NotImplementedException.
        /// </summary>
        internal UpdateStrategy UpdateStrategy { get; set; }

        public IBoundedValue<double> ScanOffset => _scanOffset;
        public IBoundedValue<double> IndexOffsetMinimum => _indexOffsetMinimum;
        public IBoundedValue<double> IndexOffsetMaximum => _indexOffsetMaximum;
        public IBoundedValue<double> VolumetricIndexOffsetMinimum => _volumetricIndexOffsetMinimum;
        public IBoundedValue<double> VolumetricIndexOffsetMaximum => _volumetricIndexOffsetMaximum;
        public IBoundedValue<double> IndexOffsetStep => _indexOffsetStep;
        public IBoundedValue<int> IndexOffsetCount => _indexOffsetCount;
        public IBoundedValue<double> DepthOffsetMinimum => _depthOffsetMinimum;
        public IBoundedValue<double> DepthOffsetMaximum => _depthOffsetMaximum;
        public IBoundedValue<double> VolumetricDepthOffsetMinimum => _volumetricDepthOffsetMinimum;
        public IBoundedValue<double> VolumetricDepthOffsetMaximum => _volumetricDepthOffsetMaximum;
        public IBoundedValue<double> DepthOffsetStep => _depthOffsetStep;
        public IBoundedValue<int> DepthOffsetCount => _depthOffsetCount;
        public IBoundedValue<double> Step => _step;

        /// <summary>
        /// Construction order matters. Each step-limit helper reads a count bounded value, so
        /// counts are built before steps. The internal bound setters also call UpdateVolumetric
        /// before any bounded value exists, which is why the volumetric code tolerates null bounds
        /// at this stage.
        /// </summary>
        public TotalFocusingMethodComputationZone(IStateConstraints stateConstraints,
            DeviceCapabilities deviceCapabilities,
            INotificationLock notificationLock,
            ComputationZoneUpdateStrategy strategy,
            ISpecimen specimen,
            double translationAlongScanAxis,
            double rotation,
            Func<IComputationZoneStatus> getStatus,
            Action<bool> onComputationZoneChanged)
        {
            // Only specimen, notificationLock and getStatus are checked here;
            // onComputationZoneChanged may be null.
            if (specimen is null)
            {
                throw new ArgumentNullException(nameof(specimen));
            }
            if (notificationLock is null)
            {
                throw new ArgumentNullException(nameof(notificationLock));
            }
            if (getStatus is null)
            {
                throw new ArgumentNullException(nameof(getStatus));
            }
            _specimen = specimen;
            _getStatus = getStatus;
            _onComputationZoneChanged = onComputationZoneChanged;
            var indexCoutBoundaries = deviceCapabilities.FullMatrixCaptureCapabilities.TotalFocusingMethodCapabilities.CountInIndexComputationZoneInterval;
            var depthCountBoundaries = deviceCapabilities.FullMatrixCaptureCapabilities.TotalFocusingMethodCapabilities.CountInDepthComputationZoneInterval;
            var countInDepthResolution = deviceCapabilities.FullMatrixCaptureCapabilities.TotalFocusingMethodCapabilities.CountInDepthComputationZoneResolution;
            // One count range serves both axes, so index and depth intervals with different limits
            // are rejected.
            if (indexCoutBoundaries.LowerBoundary != depthCountBoundaries.LowerBoundary ||
                indexCoutBoundaries.UpperBoundary != depthCountBoundaries.UpperBoundary)
            {
                throw new NotSupportedException(
                    "The minimal and maximal count along each axis of the zone should be the same");
            }

            _minimalCapsCount = (int)indexCoutBoundaries.LowerBoundary;
            _maximalCapsCount = (int)indexCoutBoundaries.UpperBoundary;
            _depthOffsetCountResolution = (int)countInDepthResolution;
            _isAdjustingLimits = false;

            // Rotation must be 0 or 180 within the approximate comparison; the value is then
            // stored as given.
            if (!Comparison.AreApproximatelyEqual(rotation, 0) &&
                !Comparison.AreApproximatelyEqual(rotation, InvertedSkew))
            {
                throw new NotSupportedException(
                    "The rotation of the TFM computation zone can only be equal to 0 or 180 degrees.");
            }
            Rotation = rotation;
            // Example: a plate 0.4 m long, 0.1 m wide and 0.03 m thick gives a scan range of plus
            // or minus 0.2 m and index bounds within plus or minus 0.05 m. The initial index and
            // depth maxima are min(0.03, 0.05) = 0.03 m.
            var scanLength = GeometryUtils.GetLengthIn(specimen, UnitType.Meter);
            var indexWidth = GeometryUtils.GetWidthInMeterWhenAssimilableToPlate(specimen);
            var depthHeight = GeometryUtils.GetThicknessInMeterWhenAssimilableToPlate(specimen);

            var builder = new BoundedValueBuilder<double>
            {
                NotificationLock = notificationLock
            };
            // Two doubles within 5e-6 m of each other compare as equal in every length bounded
            // value built below.
            var doubleValueComparer = new DoubleValueComparer(DefaultResolution / 2);
            var intBuilder = new BoundedValueBuilder<int>
            {
                NotificationLock = notificationLock
            };
            double fullScanMinimum =
                Rounding.RoundToResolution(scanLength / 2, DefaultResolution);
            double fullIndexMinMax =
                Rounding.RoundToResolution(indexWidth / 2, DefaultResolution);
            // The scan offset is a single value within plus or minus half the specimen length;
            // ExtractSetup writes it as both ends of the scan interval.
            _scanOffset = builder.SetFullBoundary(-fullScanMinimum, fullScanMinimum)
                .SetFixedResolution(DefaultResolution)
                .SetUnitType(UnitType.Meter)
                .SetValue(translationAlongScanAxis)
                .SetValueComparer(doubleValueComparer)
                .BuildResult(nameof(TotalFocusingMethodComputationZone) + "." + nameof(_scanOffset));
            InternalScanOffsetStepValue = 1d;

            // TFM specific
            InternalIndexOffsetMinimumValue = DefaultIndexOffsetMinimumValue;
            // The initial index maximum is capped by the plate thickness as well as by half the
            // width, the same cap the depth maximum receives further down.
            InternalIndexOffsetMaximumValue = Math.Min(depthHeight, fullIndexMinMax);
            // The displayed minimum is computed by GetIndexOffsetMinimum and written through
            // SetFromTransformedIndexOffsetMinimumValue. An edit is therefore converted back to
            // internal coordinates before any recalculation runs.
            _indexOffsetMinimum = builder.SetFullBoundary(-fullIndexMinMax, fullIndexMinMax)
                .SetValue(GetIndexOffsetMinimum, SetFromTransformedIndexOffsetMinimumValue)
                .SetFixedResolution(DefaultResolution)
                .SetUnitType(UnitType.Meter)
                .SetValueComparer(doubleValueComparer)
                .BuildResult(nameof(TotalFocusingMethodComputationZone) + "." + nameof(_indexOffsetMinimum));
            // Registers the bound with the state constraints under the computation-zone group.
            StateConstraintUtility.SetReadOnlyFor(stateConstraints, _indexOffsetMinimum, ConstraintField.GroupComputationZone);

            _indexOffsetMaximum = builder.SetFullBoundary(-fullIndexMinMax, fullIndexMinMax)
                .SetValue(GetIndexOffsetMaximum, SetFromTransformedIndexOffsetMaximumValue)
                .SetFixedResolution(DefaultResolution)
                .SetUnitType(UnitType.Meter)
                .SetValueComparer(doubleValueComparer)
                .BuildResult(nameof(TotalFocusingMethodComputationZone) + "." + nameof(_indexOffsetMaximum));
            StateConstraintUtility.SetReadOnlyFor(stateConstraints, _indexOffsetMaximum, ConstraintField.GroupComputationZone);

            // Volumetric index bounds are recomputed from the bounding box every time they are
            // read.
            _volumetricIndexOffsetMinimum = builder.SetFullBoundary(-fullIndexMinMax, fullIndexMinMax)
                .SetValue(GetInternalVolumetricIndexOffsetMinimumValue, (value) => { InternalVolumetricIndexOffsetMinimumValue = value; })
                .SetFixedResolution(DefaultResolution)
                .SetUnitType(UnitType.Meter)
                .SetValueComparer(doubleValueComparer)
                .BuildResult(nameof(TotalFocusingMethodComputationZone) + "." + nameof(_indexOffsetMinimum));
            StateConstraintUtility.SetReadOnlyFor(stateConstraints, _indexOffsetMinimum, ConstraintField.GroupComputationZone);

            _volumetricIndexOffsetMaximum = builder.SetFullBoundary(-fullIndexMinMax, fullIndexMinMax)
                .SetValue(GetInternalVolumetricIndexOffsetMaximumValue, (value) => { InternalVolumetricIndexOffsetMaximumValue = value; })
                .SetFixedResolution(DefaultResolution)
                .SetUnitType(UnitType.Meter)
                .SetValueComparer(doubleValueComparer)
                .BuildResult(nameof(TotalFocusingMethodComputationZone) + "." + nameof(_indexOffsetMaximum));
            StateConstraintUtility.SetReadOnlyFor(stateConstraints, _indexOffsetMaximum, ConstraintField.GroupComputationZone);


            _indexOffsetCountValue = DefaultCount;
            // The index count is built read-only over the device count range with a resolution of
            // 1; only this class's calculations change _indexOffsetCountValue.
            _indexOffsetCount = intBuilder.SetFullBoundary((int)indexCoutBoundaries.LowerBoundary,
                    (int)indexCoutBoundaries.UpperBoundary)
                .SetValue(() => _indexOffsetCountValue, value => { _indexOffsetCountValue = value; })
                .SetFixedResolution(1)
                .SetReadOnly(true)
                .BuildResult(nameof(TotalFocusingMethodComputationZone) + "." + nameof(_indexOffsetCount));
            // The initial step spreads the span over count - 1 intervals. Example: from 0.001 to
            // 0.03 m with 256 points, 0.029 / 255 ≈ 1.137e-4 m.
            InternalIndexOffsetStepValue =
                (InternalIndexOffsetMaximumValue - InternalIndexOffsetMinimumValue) / (_indexOffsetCountValue - 1);
            // These read the limits of _indexOffsetCount, so they can only run after that bounded
            // value has been built.
            double minimumIndexOffsetStep = GetMinimumIndexOffsetStep();
            double maximumIndexOffsetStep = GetMaximumIndexOffsetStep();
            // The displayed step is rounded to the resolution and never shown below it, so a span
            // too small for the count still shows 1e-5 m.
            _indexOffsetStep = builder.SetFullBoundary(minimumIndexOffsetStep, maximumIndexOffsetStep)
                .SetValue(() => Math.Max(Rounding.RoundToResolution(InternalIndexOffsetStepValue, DefaultResolution), DefaultResolution),
                    value => { InternalIndexOffsetStepValue = value; })
                .SetFixedResolution(DefaultResolution)
                .SetUnitType(UnitType.Meter)
                .SetValueComparer(doubleValueComparer)
                .SetReadOnly(true)
                .BuildResult(nameof(TotalFocusingMethodComputationZone) + "." + nameof(_indexOffsetStep));

            // TFM specific
            InternalDepthOffsetMinimumValue = DefaultDepthOffsetMinimumValue;
            // Depth bounded values start with a 1e-5 to 100 m range; AdjustZoneLimits later moves
            // the upper limit to the specimen thickness.
            _depthOffsetMinimum = builder.SetFullBoundary(DefaultResolution, 100)
                .SetValue(
                    () => Rounding.RoundToResolution(InternalDepthOffsetMinimumValue, DefaultResolution),
                    SetDepthOffsetMinimum)
                .SetFixedResolution(DefaultResolution)
                .SetUnitType(UnitType.Meter)
                .SetValueComparer(doubleValueComparer)
                .BuildResult(nameof(TotalFocusingMethodComputationZone) + "." + nameof(_depthOffsetMinimum));
            StateConstraintUtility.SetReadOnlyFor(stateConstraints, _depthOffsetMinimum, ConstraintField.GroupComputationZone);

            // The initial depth maximum is the rounded thickness capped by half the width,
            // matching the index maximum set above.
            InternalDepthOffsetMaximumValue = Math.Min(Rounding.RoundToResolution(depthHeight, DefaultResolution), fullIndexMinMax);
            _depthOffsetMaximum = builder.SetFullBoundary(DefaultResolution, 100)
                .SetValue(
                    () => Rounding.RoundToResolution(InternalDepthOffsetMaximumValue, DefaultResolution),
                    SetDepthOffsetMaximum)
                .SetFixedResolution(DefaultResolution)
                .SetUnitType(UnitType.Meter)
                .SetValueComparer(doubleValueComparer)
                .BuildResult(nameof(TotalFocusingMethodComputationZone) + "." + nameof(_depthOffsetMaximum));
            StateConstraintUtility.SetReadOnlyFor(stateConstraints, _depthOffsetMaximum, ConstraintField.GroupComputationZone);

            _volumetricDepthOffsetMinimum = builder.SetFullBoundary(DefaultResolution, 100)
                .SetValue(GetInternalVolumetricDepthOffsetMinimumValue, (value) => { InternalVolumetricDepthOffsetMinimumValue = value; })
                .SetFixedResolution(DefaultResolution)
                .SetUnitType(UnitType.Meter)
                .SetValueComparer(doubleValueComparer)
                .BuildResult(nameof(TotalFocusingMethodComputationZone) + "." + nameof(_depthOffsetMinimum));
            StateConstraintUtility.SetReadOnlyFor(stateConstraints, _depthOffsetMinimum, ConstraintField.GroupComputationZone);

            _volumetricDepthOffsetMaximum = builder.SetFullBoundary(DefaultResolution, 100)
                .SetValue(GetInternalVolumetricDepthOffsetMaximumValue, (value) => { InternalVolumetricDepthOffsetMaximumValue = value; })
                .SetFixedResolution(DefaultResolution)
                .SetUnitType(UnitType.Meter)
                .SetValueComparer(doubleValueComparer)
                .BuildResult(nameof(TotalFocusingMethodComputationZone) + "." + nameof(_depthOffsetMaximum));
            StateConstraintUtility.SetReadOnlyFor(stateConstraints, _depthOffsetMaximum, ConstraintField.GroupComputationZone);

            _depthOffsetCountValue = DefaultCount;
            // The displayed depth count is rounded to the device's depth count resolution, while
            // the stored count is kept as computed.
            _depthOffsetCount = intBuilder.SetFullBoundary((int)depthCountBoundaries.LowerBoundary,
                    (int)depthCountBoundaries.UpperBoundary)
                .SetValue(() => Rounding.RoundToResolution(_depthOffsetCountValue, (int)countInDepthResolution), value => { _depthOffsetCountValue = value; })
                .SetFixedResolution((int)countInDepthResolution)
                .SetReadOnly(true)
                .BuildResult(nameof(TotalFocusingMethodComputationZone) + "." + nameof(_depthOffsetCount));
            // The initial depth step follows the same rule as the index step: span / (count - 1).
            InternalDepthOffsetStepValue =
                (InternalDepthOffsetMaximumValue - InternalDepthOffsetMinimumValue) / (_depthOffsetCountValue - 1);
            // The step limits come from the span divided by the largest and the smallest allowed
            // count.
            _depthOffsetStep = builder.SetFullBoundary(GetMinimumDepthOffsetStep(), GetMaximumDepthOffsetStep())
                .SetValue(() => Math.Max(Rounding.RoundToResolution(InternalDepthOffsetStepValue, DefaultResolution), DefaultResolution),
                    value => { InternalDepthOffsetStepValue = value; })
                .SetFixedResolution(DefaultResolution)
                .SetUnitType(UnitType.Meter)
                .SetValueComparer(doubleValueComparer)
                .SetReadOnly(true)
                .BuildResult(nameof(TotalFocusingMethodComputationZone) + "." + nameof(_depthOffsetStep));

            // _step is the editable index step. Its setter SetIndexOffsetStep reruns the
            // calculation for the active strategy.
            _step = builder
                .SetFullBoundary(GetMinimumIndexOffsetStep(), GetMaximumIndexOffsetStep())
                .SetValue(() => Rounding.RoundToResolution(InternalIndexOffsetStepValue, DefaultResolution), SetIndexOffsetStep)
                .SetFixedResolution(DefaultResolution)
                .SetUnitType(UnitType.Meter)
                .SetValueComparer(doubleValueComparer)
                .BuildResult(nameof(TotalFocusingMethodComputationZone) + "." + nameof(_step));
            StateConstraintUtility.SetReadOnlyFor(stateConstraints, _step, ConstraintField.GroupComputationZone);

            // Both fixed-step strategies map to the same internal strategy; whether programming
            // follows an update is not recorded here.
            switch (strategy)
            {
                case ComputationZoneUpdateStrategy.FixedStepAndProgrammingOnUpdate:
                    UpdateStrategy = UpdateStrategy.FixedStep;
                    break;
                case ComputationZoneUpdateStrategy.FixedStepAndNoProgrammingOnUpdate:
                    UpdateStrategy = UpdateStrategy.FixedStep;
                    break;
                case ComputationZoneUpdateStrategy.AutoStepAndNoProgrammingOnUpdate:
                    UpdateStrategy = UpdateStrategy.AutoStep;
                    break;
                default:
                    throw new NotSupportedException($"Unsupported {nameof(ComputationZoneUpdateStrategy)}");
            }


        }

        /// <summary>
        /// Rounds the internal bounds first and then transforms them, so the displayed value stays
        /// on the 1e-5 m grid.
        /// </summary>
        private double GetIndexOffsetMinimum()
        {
            return GetTransformedIndexOffsetMinimumValue(Rounding.RoundToResolution(InternalIndexOffsetMinimumValue, DefaultResolution), Rounding.RoundToResolution(InternalIndexOffsetMaximumValue, DefaultResolution));
        }

        private double GetIndexOffsetMaximum()
        {
            return GetTransformedIndexOffsetMaximumValue(Rounding.RoundToResolution(InternalIndexOffsetMinimumValue, DefaultResolution), Rounding.RoundToResolution(InternalIndexOffsetMaximumValue, DefaultResolution));
        }

        /// <summary>
        /// The scan offset goes through its bounded value. Translation and rotation are changed
        /// silently, and the index bound notifications are then raised once for both. Only a
        /// rotation change, and only with raiseZoneChangedEvent true, raises
        /// ComputationZoneChanged; a change of translation alone does not.
        /// </summary>
        public void Move(double translationAlongScanAxis, double translationAlongIndexAxis, double rotation,
            bool raiseZoneChangedEvent)
        {
            ScanOffset.Value = translationAlongScanAxis;
            bool translationChanged = SetTranslationAlongIndexAxisNoEvents(translationAlongIndexAxis);
            bool rotationChanged = SetRotationNoEvents(rotation);
            if (translationChanged || rotationChanged)
            {
                RaiseIndexOffsetEvents();
            }

            if (rotationChanged && raiseZoneChangedEvent)
            {
                RaiseComputationZoneChanged(false);
            }
        }

        /// <summary>
        /// Lets a GUI write bounds and steps without each write triggering recalculation or change
        /// events. EnableInternalEventsForGUI restores the normal path but does not replay
        /// calculations skipped in between.
        /// </summary>
        public void DisableInternalEventsForGUI()
        {
            _enableSetterCalculation = false;
        }

        public void EnableInternalEventsForGUI()
        {
            _enableSetterCalculation = true;
        }

        /// <summary>
        /// Only the displayed index bounds depend on translation and rotation, so they are the only
        /// ones notified.
        /// </summary>
        private void RaiseIndexOffsetEvents()
        {
            _indexOffsetMinimum.NotifyValuePropertyChanged();
            _indexOffsetMaximum.NotifyValuePropertyChanged();
        }

        /// <summary>
        /// Returns whether the value changed, so callers can raise notifications once after several
        /// silent changes.
        /// </summary>
        private bool SetTranslationAlongIndexAxisNoEvents(double value)
        {
            if (Comparison.AreApproximatelyEqual(_translationAlongIndexAxis, value))
            {
                return false;
            }
            _translationAlongIndexAxis = value;
            return true;
        }

        private void SetTranslationAlongIndexAxisWithEvents(double value)
        {
            if (!SetTranslationAlongIndexAxisNoEvents(value))
            {
                return;
            }
            RaiseIndexOffsetEvents();
        }

        /// <summary>
        /// At 0 degrees the internal minimum is shifted by the translation; at 180 the axis is
        /// mirrored and the displayed minimum comes from the internal maximum. Example: internal
        /// bounds 0.001 to 0.02 m with a translation of 0.005 m give 0.006 at 0 degrees and -0.02 +
        /// 0.005 = -0.015 at 180.
        /// </summary>
        private double GetTransformedIndexOffsetMinimumValue(double minValue, double maxValue)
        {
            if (Comparison.AreApproximatelyEqual(Rotation, 0))
            {
                return Rounding.RoundToResolution(minValue + TranslationAlongIndexAxis, DefaultResolution);
            }
            if (Comparison.AreApproximatelyEqual(Rotation, InvertedSkew))
            {
                return Rounding.RoundToResolution(-maxValue + TranslationAlongIndexAxis, DefaultResolution);
            }
            throw new NotSupportedException(
                "The rotation of the TFM computation zone can only be equal to 0 or 180 degrees.");
        }

        /// <summary>
        /// Mirror of the minimum case. With the same numbers, the displayed maximum is 0.025 at 0
        /// degrees and -0.001 + 0.005 = 0.004 at 180.
        /// </summary>
        private double GetTransformedIndexOffsetMaximumValue(double minValue, double maxValue)
        {
            if (Comparison.AreApproximatelyEqual(Rotation, 0))
            {
                return Rounding.RoundToResolution(maxValue + TranslationAlongIndexAxis, DefaultResolution);
            }
            if (Comparison.AreApproximatelyEqual(Rotation, InvertedSkew))
            {
                return Rounding.RoundToResolution(-minValue + TranslationAlongIndexAxis, DefaultResolution);
            }
            throw new NotSupportedException(
                "The rotation of the TFM computation zone can only be equal to 0 or 180 degrees.");
        }

        /// <summary>
        /// Each read recomputes the cache without notifying. The value therefore reflects the
        /// current translation and rotation even after a Move, which does not refresh the cached
        /// volumetric bounds itself.
        /// </summary>
        private double GetInternalVolumetricIndexOffsetMinimumValue()
        {
            UpdateVolumetric();
            return InternalVolumetricIndexOffsetMinimumValue;
        }

        private double GetInternalVolumetricIndexOffsetMaximumValue()
        {
            UpdateVolumetric();
            return InternalVolumetricIndexOffsetMaximumValue;
        }

        private double GetInternalVolumetricDepthOffsetMinimumValue()
        {
            UpdateVolumetric();
            return InternalVolumetricDepthOffsetMinimumValue;
        }
        private double GetInternalVolumetricDepthOffsetMaximumValue()
        {
            UpdateVolumetric();
            return InternalVolumetricDepthOffsetMaximumValue;
        }

        /// <summary>
        /// At 180 degrees the axis is mirrored, so the displayed minimum maps to the negated
        /// internal maximum. Example: a translation of 5 mm with a displayed minimum of 2 mm gives
        /// an internal maximum of 3 mm.
        /// </summary>
        private void SetFromTransformedIndexOffsetMinimumValue(double minValue)
        {
            // At 0 degrees the edited displayed minimum becomes the internal minimum after
            // removing the translation; at 180 it becomes the internal maximum.
            if (Comparison.AreApproximatelyEqual(Rotation, 0))
            {
                InternalIndexOffsetMinimumValue = minValue - TranslationAlongIndexAxis;
            }
            else if (Comparison.AreApproximatelyEqual(Rotation, InvertedSkew))
            {
                InternalIndexOffsetMaximumValue = -minValue + TranslationAlongIndexAxis;
            }
            else
            {
                throw new NotSupportedException(
                    "The rotation of the TFM computation zone can only be equal to 0 or 180 degrees.");
            }

            // With calculations disabled, the raw value stays as written and the interval
            // invariant is not restored; ValidateZone in ExtractSetup checks it later.
            if (!_enableSetterCalculation)
            {
                return;
            }

            if (this.UpdateStrategy == UpdateStrategy.AutoStep)
            {
                SetIndexOffsetMinimumAuto();
            }
            else if (this.UpdateStrategy == UpdateStrategy.FixedStep)
            {
                SetIndexOffsetMinimumFixed();
            }
            else
            {
                throw new System.NotImplementedException("Invalid strategy UpdateStrategy");
            }
        }

        /// <summary>
        /// Auto path. An inverted or empty interval is first moved to 1e-6 m below the maximum. The
        /// index count is then chosen from the aspect ratio and the depth count follows from the
        /// index step. Finally the minimum is recomputed from the maximum, so min + (count - 1) *
        /// step equals max and the maximum is the bound held fixed.
        /// </summary>
        private void SetIndexOffsetMinimumAuto()
        {
            if (InternalIndexOffsetMinimumValue >= InternalIndexOffsetMaximumValue)
            {
                InternalIndexOffsetMinimumValue = InternalIndexOffsetMaximumValue - 1e-6;
            }
            SetCountAndStepInIndex();
            SetCountAndStepInDepthWhenMinOrMaxInIndexChanged();
            // The depth calculation can change the index step when the depth count hits a cap, so
            // this uses the final step.
            InternalIndexOffsetMinimumValue = InternalIndexOffsetMaximumValue -
                                              (_indexOffsetCountValue - 1) * InternalIndexOffsetStepValue;
            // The step limits depend on the span, so they are refreshed after the span has
            // settled.
            UpdateLimitsIndexOffsetStep();

            RaiseComputationZoneChanged(false);
        }

        /// <summary>
        /// Fixed path. The step is kept, the count is floored to whole steps within the caps, and
        /// the minimum is snapped back onto that grid. Example: max 0.02, requested min 0.00105 and
        /// step 0.0001 give floor(190.5) = 190 points and a minimum of 0.02 - 189 * 0.0001 =
        /// 0.0011. Depth values are not touched.
        /// </summary>
        private void SetIndexOffsetMinimumFixed()
        {
            if (InternalIndexOffsetMinimumValue >= InternalIndexOffsetMaximumValue)
            {
                InternalIndexOffsetMinimumValue = InternalIndexOffsetMaximumValue - 1e-6;
            }
            SetCountInIndexWithFixedStep();
            InternalIndexOffsetMinimumValue = InternalIndexOffsetMaximumValue -
                                              (_indexOffsetCountValue - 1) * InternalIndexOffsetStepValue;
            UpdateLimitsIndexOffsetStep();

            RaiseComputationZoneChanged(false);
        }

        /// <summary>
        /// Same mapping as the minimum setter with the roles swapped: at 180 degrees the displayed
        /// maximum sets the internal minimum as -maxValue + translation.
        /// </summary>
        private void SetFromTransformedIndexOffsetMaximumValue(double maxValue)
        {
            if (Comparison.AreApproximatelyEqual(Rotation, 0))
            {
                InternalIndexOffsetMaximumValue = maxValue - TranslationAlongIndexAxis;
            }
            else if (Comparison.AreApproximatelyEqual(Rotation, InvertedSkew))
            {
                InternalIndexOffsetMinimumValue = -maxValue + TranslationAlongIndexAxis;
            }
            else
            {
                throw new NotSupportedException(
                    "The rotation of the TFM computation zone can only be equal to 0 or 180 degrees.");
            }

            if (!_enableSetterCalculation)
            {
                return;
            }

            if (this.UpdateStrategy == UpdateStrategy.AutoStep)
            {
                SetIndexOffsetMaximumAuto();
            }
            else if (this.UpdateStrategy == UpdateStrategy.FixedStep)
            {
                SetIndexOffsetMaximumFixed();
            }
            else
            {
                throw new System.NotImplementedException("Invalid strategy UpdateStrategy");
            }
        }

        /// <summary>
        /// Mirror of the minimum Auto path, with the minimum held fixed and the maximum recomputed
        /// as min + (count - 1) * step.
        /// </summary>
        private void SetIndexOffsetMaximumAuto()
        {
            if (InternalIndexOffsetMaximumValue <= InternalIndexOffsetMinimumValue)
            {
                InternalIndexOffsetMaximumValue = InternalIndexOffsetMinimumValue + 1e-6;
            }
            SetCountAndStepInIndex();
            SetCountAndStepInDepthWhenMinOrMaxInIndexChanged();
            InternalIndexOffsetMaximumValue = InternalIndexOffsetMinimumValue +
                                              (_indexOffsetCountValue - 1) * InternalIndexOffsetStepValue;
            UpdateLimitsIndexOffsetStep();

            RaiseComputationZoneChanged(false);
        }

        /// <summary>
        /// Example: min 0.001, requested max 0.01005 and step 0.0001 give floor(91.5) = 91 points
        /// and a maximum of 0.001 + 90 * 0.0001 = 0.01.
        /// </summary>
        private void SetIndexOffsetMaximumFixed()
        {
            if (InternalIndexOffsetMaximumValue <= InternalIndexOffsetMinimumValue)
            {
                InternalIndexOffsetMaximumValue = InternalIndexOffsetMinimumValue + 1e-6;
            }
            SetCountInIndexWithFixedStep();
            InternalIndexOffsetMaximumValue = InternalIndexOffsetMinimumValue +
                                              (_indexOffsetCountValue - 1) * InternalIndexOffsetStepValue;
            UpdateLimitsIndexOffsetStep();

            RaiseComputationZoneChanged(false);
        }

        /// <summary>
        /// Bound to _depthOffsetMinimum. Depth values are not shifted by translation or mirrored by
        /// rotation, so the value is stored as given.
        /// </summary>
        private void SetDepthOffsetMinimum(double value)
        {
            InternalDepthOffsetMinimumValue = value;
            if (!_enableSetterCalculation)
            {
                return;
            }
            if (this.UpdateStrategy == UpdateStrategy.AutoStep)
            {
                SetDepthOffsetMinimumAuto();
            }
            else if (this.UpdateStrategy == UpdateStrategy.FixedStep)
            {
                SetDepthOffsetMinimumFixed();
            }
            else
            {
                throw new System.NotImplementedException("Invalid strategy UpdateStrategy");
            }
        }

        /// <summary>
        /// Depth Auto path. The index count and step are recomputed from the aspect ratio first,
        /// because the depth step is derived from the index step. The edited minimum is then
        /// recomputed from the maximum.
        /// </summary>
        private void SetDepthOffsetMinimumAuto()
        {
            if (InternalDepthOffsetMinimumValue >= InternalDepthOffsetMaximumValue)
            {
                InternalDepthOffsetMinimumValue = InternalDepthOffsetMaximumValue - 1e-6;
            }
            SetCountAndStepInIndex();
            SetCountAndStepInDepthWhenMinOrMaxInDepthChanged();
            InternalDepthOffsetMinimumValue = InternalDepthOffsetMaximumValue -
                                              (_depthOffsetCountValue - 1) * InternalDepthOffsetStepValue;
            UpdateLimitsDepthOffsetStep();

            RaiseComputationZoneChanged(false);
        }

        /// <summary>
        /// Keeps the depth step, floors the count to a multiple of the depth resolution within the
        /// caps, and snaps the minimum onto the grid below the maximum.
        /// </summary>
        private void SetDepthOffsetMinimumFixed()
        {
            if (InternalDepthOffsetMinimumValue >= InternalDepthOffsetMaximumValue)
            {
                InternalDepthOffsetMinimumValue = InternalDepthOffsetMaximumValue - 1e-6;
            }
            SetCountInDepthWithFixedStep();
            InternalDepthOffsetMinimumValue = InternalDepthOffsetMaximumValue -
                                              (_depthOffsetCountValue - 1) * InternalDepthOffsetStepValue;
            UpdateLimitsDepthOffsetStep();

            RaiseComputationZoneChanged(false);
        }

        /// <summary>
        /// The requested maximum is capped at the thickness of the current specimen. Example: with
        /// a thickness of 0.02 m, a request of 0.03 m stores 0.02 m.
        /// </summary>
        private void SetDepthOffsetMaximum(double value)
        {
            double depthHeight = GeometryUtils.GetThicknessIn(this._specimen, UnitType.Meter);
            var correctedValue = Math.Min(depthHeight, value);
            InternalDepthOffsetMaximumValue = correctedValue;
            if (!_enableSetterCalculation)
            {
                return;
            }
            if (this.UpdateStrategy == UpdateStrategy.AutoStep)
            {
                SetDepthOffsetMaximumAuto();
            }
            else if (this.UpdateStrategy == UpdateStrategy.FixedStep)
            {
                SetDepthOffsetMaximumFixed();
            }
            else
            {
                throw new System.NotImplementedException("Invalid strategy UpdateStrategy");
            }
        }

        private void SetDepthOffsetMaximumAuto()
        {
            if (InternalDepthOffsetMaximumValue <= InternalDepthOffsetMinimumValue)
            {
                InternalDepthOffsetMaximumValue = InternalDepthOffsetMinimumValue + 1e-6;
            }
            SetCountAndStepInIndex();
            SetCountAndStepInDepthWhenMinOrMaxInDepthChanged();
            InternalDepthOffsetMaximumValue = InternalDepthOffsetMinimumValue +
                                              (_depthOffsetCountValue - 1) * InternalDepthOffsetStepValue;
            // Recomputing the maximum from the minimum can land above the bounded value's upper
            // limit, so that limit is raised to the new maximum.
            if (InternalDepthOffsetMaximumValue > _depthOffsetMaximum.Maximum)
            {
                _depthOffsetMaximum.Maximum = InternalDepthOffsetMaximumValue;
            }
            UpdateLimitsDepthOffsetStep();

            RaiseComputationZoneChanged(false);
        }

        /// <summary>
        /// Fixed path for the maximum: the count is floored and the maximum is moved onto the grid
        /// above the minimum.
        /// </summary>
        private void SetDepthOffsetMaximumFixed()
        {
            if (InternalDepthOffsetMaximumValue <= InternalDepthOffsetMinimumValue)
            {
                InternalDepthOffsetMaximumValue = InternalDepthOffsetMinimumValue + 1e-6;
            }
            SetCountInDepthWithFixedStep();
            InternalDepthOffsetMaximumValue = InternalDepthOffsetMinimumValue +
                                              (_depthOffsetCountValue - 1) * InternalDepthOffsetStepValue;
            UpdateLimitsDepthOffsetStep();

            RaiseComputationZoneChanged(false);
        }

        /// <summary>
        /// Bound to _step, the editable index step; the value is stored before the strategy is
        /// consulted.
        /// </summary>
        private void SetIndexOffsetStep(double value)
        {
            InternalIndexOffsetStepValue = value;
            if (!_enableSetterCalculation)
            {
                return;
            }

            if (this.UpdateStrategy == UpdateStrategy.AutoStep)
            {
                SetIndexOffsetStepAuto();
            }
            else if (this.UpdateStrategy == UpdateStrategy.FixedStep)
            {
                SetIndexOffsetStepFixed();
            }
            else
            {
                throw new System.NotImplementedException("Invalid strategy UpdateStrategy");
            }
        }

        /// <summary>
        /// Auto keeps the count and discards the requested step: the step is recomputed as span /
        /// (count - 1), so a direct edit reverts to that value.
        /// </summary>
        private void SetIndexOffsetStepAuto()
        {
            if (_isAdjustingLimits)
            {
                return;
            }
            InternalIndexOffsetStepValue =
                (InternalIndexOffsetMaximumValue - InternalIndexOffsetMinimumValue) / (_indexOffsetCountValue - 1);
        }

        /// <summary>
        /// Fixed derives the count from the requested step within an aspect-ratio range. The depth
        /// count and step then follow from the resulting index step.
        /// </summary>
        private void SetIndexOffsetStepFixed()
        {
            if (_isAdjustingLimits)
            {
                return;
            }
            SetCountAndStepInIndexWhenStepChanged();
            SetCountAndStepInDepthWhenStepChanged();

            RaiseComputationZoneChanged(false);
        }

        /// <summary>
        /// The count grows with the square root of the index-to-depth span ratio around 256.
        /// Example: an index span of 0.04 m over a depth span of 0.01 m gives ratio 4 and
        /// round(sqrt(65536 * 4)) = 512 before clamping to the caps; equal spans give 256. The step
        /// then spreads the index span over count - 1 intervals.
        /// </summary>
        private void SetCountAndStepInIndex()
        {
            double prf = (InternalIndexOffsetMaximumValue - InternalIndexOffsetMinimumValue) / (InternalDepthOffsetMaximumValue - InternalDepthOffsetMinimumValue);
            _indexOffsetCountValue = (int)Math.Round(Math.Sqrt(256 * 256 * prf));
            _indexOffsetCountValue =
                _indexOffsetCountValue < this._minimalCapsCount ? this._minimalCapsCount : _indexOffsetCountValue;
            _indexOffsetCountValue =
                _indexOffsetCountValue > this._maximalCapsCount ? this._maximalCapsCount : _indexOffsetCountValue;
            InternalIndexOffsetStepValue =
                (InternalIndexOffsetMaximumValue - InternalIndexOffsetMinimumValue) / (_indexOffsetCountValue - 1);
        }

        /// <summary>
        /// Sets count and step in depth when depth offset min or max in index has changed.
        /// </summary>
        private void SetCountAndStepInDepthWhenMinOrMaxInIndexChanged()
        {
            // Aims for the same step in depth as in index and rounds the count up to a multiple of
            // the depth resolution. Example: a depth span of 0.01 m, an index step of 0.0001 m and
            // resolution 4 give 101, rounded up to 104 points, and a depth step of 0.01 / 103.
            double depthMax = (InternalDepthOffsetMaximumValue - InternalDepthOffsetMinimumValue) /
                              InternalIndexOffsetStepValue + 1;
            _depthOffsetCountValue = (int)Math.Ceiling(depthMax / _depthOffsetCountResolution) *
                                     _depthOffsetCountResolution;

            if (_depthOffsetCountValue < _minimalCapsCount)
            {
                _depthOffsetCountValue = _minimalCapsCount;
                InternalIndexOffsetStepValue = (InternalDepthOffsetMaximumValue - InternalDepthOffsetMinimumValue) / (_minimalCapsCount - 1 - _depthOffsetCountResolution + 1e-6);
            }
            else if(_depthOffsetCountValue > _maximalCapsCount)
            {
                // Above the caps, the index step is widened so the depth span fits in the maximal
                // count.
                _depthOffsetCountValue = _maximalCapsCount;
				InternalIndexOffsetStepValue = (InternalDepthOffsetMaximumValue - InternalDepthOffsetMinimumValue) / (_maximalCapsCount - 1);
            }
            InternalDepthOffsetStepValue = (InternalDepthOffsetMaximumValue - InternalDepthOffsetMinimumValue) /
                                           (_depthOffsetCountValue - 1);

            SendDepthOffsetCountEvent();
        }



        /// <summary>
        /// Sets count and step in depth when depth offset min or max in depth has changed.
        /// </summary>
        private void SetCountAndStepInDepthWhenMinOrMaxInDepthChanged()
        {
            // Targets the same count as the index-driven variant, but here the index step is kept
            // and the depth step adapts.
            double depthMax = (InternalDepthOffsetMaximumValue - InternalDepthOffsetMinimumValue) /
                              InternalIndexOffsetStepValue + 1;
            _depthOffsetCountValue = (int)Math.Ceiling(depthMax / _depthOffsetCountResolution) *
                                     _depthOffsetCountResolution;

            if (_depthOffsetCountValue < _minimalCapsCount)
            {
                _depthOffsetCountValue = _minimalCapsCount;
                InternalDepthOffsetStepValue = InternalIndexOffsetStepValue * (_minimalCapsCount - 1 - _depthOffsetCountResolution + 1e-6) /
                                               (_minimalCapsCount - 1);
            }
            else if(_depthOffsetCountValue > _maximalCapsCount)
            {
                // Above the caps the depth step is set equal to the index step. The calling Auto
                // method then recomputes the edited depth bound from the other one, which shrinks
                // the span to (caps - 1) steps.
                _depthOffsetCountValue = _maximalCapsCount;
                InternalDepthOffsetStepValue = InternalIndexOffsetStepValue;
            }
            else
            {
                InternalDepthOffsetStepValue =
                    (InternalDepthOffsetMaximumValue - InternalDepthOffsetMinimumValue) / (_depthOffsetCountValue - 1);
            }


            SendDepthOffsetCountEvent();
        }

        /// <summary>
        /// Gets minimum index offset step between 2 steps of acquisition.
        /// </summary>
        /// <returns>minimum index offset step between 2 steps of acquisition</returns>
        private double GetMinimumIndexOffsetStep()
        {
            // Floors, so the lower limit never exceeds the exact span / (largest count - 1).
            // Example with an upper count of 1024 and a 0.02 m span: 0.02 / 1023 ≈ 1.955e-5,
            // floored to 1e-5.
            double indexLength = InternalIndexOffsetMaximumValue - InternalIndexOffsetMinimumValue;
            int countMax = _indexOffsetCount.Maximum;
            return Rounding.FloorToResolution(indexLength / (countMax - 1), DefaultResolution);
        }

        /// <summary>
        /// Gets maximum index offset step between 2 steps of acquisition.
        /// </summary>
        /// <returns>maximum index offset step between 2 steps of acquisition</returns>
        private double GetMaximumIndexOffsetStep()
        {
            // Ceils, so the upper limit is never below the exact span / (smallest count - 1).
            double indexLength = InternalIndexOffsetMaximumValue - InternalIndexOffsetMinimumValue;
            int countMin = _indexOffsetCount.Minimum;
            return Rounding.CeilToResolution(indexLength / (countMin - 1), DefaultResolution);
        }

        /// <summary>
        /// Both the read-only and the editable step get new limits from the current span. The step
        /// is saved and restored around the changes. _isAdjustingLimits makes the editable step's
        /// follow-up calculations return early if its setter is reached while its limits move.
        /// </summary>
        private void UpdateLimitsIndexOffsetStep()
        {
            double currentStep = InternalIndexOffsetStepValue;
            _indexOffsetStep.Minimum = GetMinimumIndexOffsetStep();
            _indexOffsetStep.Maximum = GetMaximumIndexOffsetStep();
            _isAdjustingLimits = true;
            _step.Minimum = GetMinimumIndexOffsetStep();
            _step.Maximum = GetMaximumIndexOffsetStep();
            _isAdjustingLimits = false;
            InternalIndexOffsetStepValue = currentStep;
        }
        /// <summary>
        /// Gets minimum depth offset step between 2 steps of acquisition.
        /// </summary>
        /// <returns>minimum depth offset step between 2 steps of acquisition</returns>
        private double GetMinimumDepthOffsetStep()
        {
            // Depth counterpart of the index lower step limit, using the depth count's upper
            // limit.
            var depthLength = InternalDepthOffsetMaximumValue - InternalDepthOffsetMinimumValue;
            var countMax = _depthOffsetCount.Maximum;
            return Rounding.FloorToResolution(depthLength / (countMax - 1), DefaultResolution);
        }

        /// <summary>
        /// Gets maximum depth offset step between 2 steps of acquisition.
        /// </summary>
        /// <returns>maximum depth offset step between 2 steps of acquisition</returns>
        private double GetMaximumDepthOffsetStep()
        {
            // Depth counterpart of the index upper step limit, using the depth count's lower
            // limit.
            var depthLength = InternalDepthOffsetMaximumValue - InternalDepthOffsetMinimumValue;
            var countMin = _depthOffsetCount.Minimum;
            return Rounding.CeilToResolution(depthLength / (countMin - 1), DefaultResolution);
        }

        /// <summary>
        /// Depth version without the adjusting flag, since the depth step bounded value's setter
        /// only stores the value; the step is still saved and restored.
        /// </summary>
        private void UpdateLimitsDepthOffsetStep()
        {
            double currentStep = InternalDepthOffsetStepValue;
            _depthOffsetStep.Minimum = GetMinimumDepthOffsetStep();
            _depthOffsetStep.Maximum = GetMaximumDepthOffsetStep();
            InternalDepthOffsetStepValue = currentStep;
        }
        /// <summary>
        /// Sets count in index with step constant.
        /// </summary>
        private void SetCountInIndexWithFixedStep()
        {
            // Floors span / step + 1 so that, before clamping, the snapped interval never extends
            // past the edited span; it is then clamped to the caps.
            double indexMax = (InternalIndexOffsetMaximumValue - InternalIndexOffsetMinimumValue) /
                              InternalIndexOffsetStepValue + 1;
            _indexOffsetCountValue = (int)Math.Floor(indexMax);
            _indexOffsetCountValue =
                _indexOffsetCountValue < this._minimalCapsCount ? this._minimalCapsCount : _indexOffsetCountValue;
            _indexOffsetCountValue =
                _indexOffsetCountValue > this._maximalCapsCount ? this._maximalCapsCount : _indexOffsetCountValue;
        }

        /// <summary>
        /// Sets count in depth with step constant.
        /// </summary>
        private void SetCountInDepthWithFixedStep()
        {
            // Example: a span / step + 1 of 201 with resolution 4 floors to 50 * 4 = 200 points,
            // which are then clamped to the caps.
            double depthMax = (InternalDepthOffsetMaximumValue - InternalDepthOffsetMinimumValue) /
                              InternalDepthOffsetStepValue + 1;
            _depthOffsetCountValue = (int)Math.Floor(depthMax / _depthOffsetCountResolution) *
                                     _depthOffsetCountResolution;
            _depthOffsetCountValue = _depthOffsetCountValue < this._minimalCapsCount
                ? this._minimalCapsCount
                : _depthOffsetCountValue;
            _depthOffsetCountValue = _depthOffsetCountValue > this._maximalCapsCount
                ? this._maximalCapsCount
                : _depthOffsetCountValue;

            SendDepthOffsetCountEvent();
        }

        /// <summary>
        /// The allowed count range is narrowed by the aspect ratio and the caps. Example: a 0.02 m
        /// span with a requested step of 0.00015 m gives round(134.33) = 134 points and a final
        /// step of 0.02 / 133 ≈ 1.504e-4 m, so the span stays exact.
        /// </summary>
        private void SetCountAndStepInIndexWhenStepChanged()
        {
            double prf = (InternalIndexOffsetMaximumValue - InternalIndexOffsetMinimumValue) / (InternalDepthOffsetMaximumValue - InternalDepthOffsetMinimumValue);
            int minCount = (int)Math.Max(this._minimalCapsCount, GetMinCountCalculated(prf));
            int maxCount = (int)Math.Min(_maximalCapsCount,GetMaxCountCalculated(prf));
            _indexOffsetCountValue = (int)Math.Round((InternalIndexOffsetMaximumValue - InternalIndexOffsetMinimumValue) / InternalIndexOffsetStepValue + 1);
            if (_indexOffsetCountValue < minCount)
            {
                _indexOffsetCountValue = minCount;
            }
            else if(_indexOffsetCountValue > maxCount)
            {
                _indexOffsetCountValue = maxCount;
            }
            InternalIndexOffsetStepValue = (InternalIndexOffsetMaximumValue - InternalIndexOffsetMinimumValue) / (_indexOffsetCountValue - 1);
        }

        /// <summary>
        /// Scales the lower cap by the index-to-depth ratio and never returns more than the upper
        /// cap. Example with a lower cap of 16 and ratio 2: floor(15 * 2) + 1 = 31.
        /// </summary>
        private double GetMinCountCalculated(double ratioIndexOnDepth)
        {
            return (Math.Min(_maximalCapsCount, Math.Floor((_minimalCapsCount - 1) * ratioIndexOnDepth) + 1));
        }

        /// <summary>
        /// Scales the upper cap by the ratio and never returns less than the lower cap; the caller
        /// also clamps the result to the upper cap.
        /// </summary>
        private double GetMaxCountCalculated(double ratioIndexOnDepth)
        {
            return Math.Max(_minimalCapsCount, Math.Floor((_maximalCapsCount - 1) * ratioIndexOnDepth) + 1);
        }

        private void SetCountAndStepInDepthWhenStepChanged()
        {
            // Matches the depth count to the new index step, rounded up to the depth resolution,
            // and then spreads the depth span exactly over that count.
            var depthMax = (InternalDepthOffsetMaximumValue - InternalDepthOffsetMinimumValue) /
                              InternalIndexOffsetStepValue + 1;
            _depthOffsetCountValue = (int)Math.Ceiling(depthMax / _depthOffsetCountResolution) *
                                     _depthOffsetCountResolution;
            this.InternalDepthOffsetStepValue = (InternalDepthOffsetMaximumValue - InternalDepthOffsetMinimumValue) /
                                           (_depthOffsetCountValue - 1);
            SendDepthOffsetCountEvent();
        }

        /// <summary>
        /// Uses index offset 0, so the cached volumetric bounds follow the displayed zone.
        /// Notifications are sent only when requested, and only to the bounded values already
        /// built.
        /// </summary>
        private void UpdateVolumetric(bool notify = false)
        {
            var boundingBox = GetVolumetricBoundingBoxAtIndexOffset(0);
            InternalVolumetricIndexOffsetMinimumValue = boundingBox.Minimum.Y;
            InternalVolumetricIndexOffsetMaximumValue = boundingBox.Maximum.Y;
            InternalVolumetricDepthOffsetMinimumValue = boundingBox.Minimum.Z;
            InternalVolumetricDepthOffsetMaximumValue = boundingBox.Maximum.Z;

            if (!notify)
            {
                return;
            }
            _volumetricIndexOffsetMinimum?.NotifyValuePropertyChanged();
            _volumetricIndexOffsetMaximum?.NotifyValuePropertyChanged();
            _volumetricDepthOffsetMinimum?.NotifyValuePropertyChanged();
            _volumetricDepthOffsetMaximum?.NotifyValuePropertyChanged();
        }

        /// <summary>
        /// Builds the box from the zone's four corners in the index-depth plane at scan position 0.
        /// Each corner is shifted by indexOffset and converted by the specimen's volumetric
        /// position converter. Before the bounded values exist, an empty box is returned.
        /// </summary>
        public BoundingBox GetVolumetricBoundingBoxAtIndexOffset(double indexOffset)
        {
            BoundingBox boundingBox = new BoundingBox();

            if (_indexOffsetMinimum is null || _indexOffsetMaximum is null)
            {
                return boundingBox;
            }

            if (_depthOffsetMinimum is null || _depthOffsetMaximum is null)
            {
                return boundingBox;
            }

            // Add zone points
            boundingBox.Add(GetConvertedPoint(indexOffset + _indexOffsetMinimum.Value, _depthOffsetMinimum.Value)); // index min, depth min
            boundingBox.Add(GetConvertedPoint(indexOffset + _indexOffsetMinimum.Value, _depthOffsetMaximum.Value)); // index min, depth max
            boundingBox.Add(GetConvertedPoint(indexOffset + _indexOffsetMaximum.Value, _depthOffsetMinimum.Value)); // index max, depth min
            boundingBox.Add(GetConvertedPoint(indexOffset + _indexOffsetMaximum.Value, _depthOffsetMaximum.Value)); // index max, depth max

            // Add additional points
            if (_specimen.PartType.Value is PartType.CurvedPlate || _specimen.PartType.Value is PartType.Pipe)
            {
                // Curved plates and pipes add positions along the minimum-depth edge from
                // BoundingBoxUtils, computed at the outer radius minus that depth and between the
                // shifted index bounds.
                AddAdditionalPointsToBoundingBox(boundingBox, _depthOffsetMinimum.Value, indexOffset);
            }

            return boundingBox;
        }

        /// <summary>
        /// The scan coordinate is fixed at 0; index maps to Y and depth to Z of the point passed to
        /// the converter.
        /// </summary>
        private Point GetConvertedPoint(double indexPosition, double surface)
        {
            return _specimen.VolumetricPositionConverter.ConvertToVolumetricPoint(new Point(0, indexPosition, surface));
        }

        private void AddAdditionalPointsToBoundingBox(BoundingBox boundingBox, double depth, double indexOffset)
        {
            // The pipe outer radius is used for both curved plates and pipes.
            var parentRadiusM = GeometryUtils.ValueIn(_specimen.Pipe.OuterRadius, UnitType.Meter);

            var indexOffsetMin = GetIndexOffsetMinimum();
            var indexOffsetMax = GetIndexOffsetMaximum();

            var angles = BoundingBoxUtils.GetPositionsToAddToBoundingBox(parentRadiusM - depth,
                indexOffset + indexOffsetMin, indexOffset + indexOffsetMax);
            foreach (var angle in angles)
            {
                boundingBox.Add(GetConvertedPoint(angle, depth));
            }
        }

        /// <summary>
        /// Resets bounds, counts and steps to defaults derived from the specimen's plate width and
        /// thickness. Each displayed value is read before and after its change, and its bounded
        /// value is notified only when the two differ. No ComputationZoneChanged is raised and no
        /// limits are updated.
        /// </summary>
        internal void ResetZone(ISpecimen specimen)
        {
            double scanLength = GeometryUtils.GetWidthInMeterWhenAssimilableToPlate(specimen);
            double indexWidth = GeometryUtils.GetThicknessInMeterWhenAssimilableToPlate(specimen);

            // TFM specific
            var beforeIndexOffsetMinimumValue = _indexOffsetMinimum.Value;
            InternalIndexOffsetMinimumValue = DefaultIndexOffsetMinimumValue;
            if (!Comparison.AreApproximatelyEqual(beforeIndexOffsetMinimumValue, _indexOffsetMinimum.Value))
            {
                _indexOffsetMinimum.NotifyValuePropertyChanged();
            }

            var beforeIndexMaximumValue = _indexOffsetMaximum.Value;
            // The maximum is the smaller of the value in indexWidth and half of the value in
            // scanLength, as fetched into the two locals above.
            InternalIndexOffsetMaximumValue = Math.Min(indexWidth, scanLength / 2);
            if (!Comparison.AreApproximatelyEqual(beforeIndexMaximumValue, _indexOffsetMaximum.Value))
            {
                _indexOffsetMaximum.NotifyValuePropertyChanged();
            }

            var beforeIndexOffsetCountValue = _indexOffsetCount.Value;
            _indexOffsetCountValue = DefaultCount;
            if (!Comparison.AreApproximatelyEqual(beforeIndexOffsetCountValue, _indexOffsetCount.Value))
            {
                _indexOffsetCount.NotifyValuePropertyChanged();
            }

            var beforeIndexOffsetStepValue = _indexOffsetStep.Value;
            // The step is recomputed after the bounds and the count so the invariant holds; for
            // example, 0.001 to 0.03 m with 256 points gives 0.029 / 255.
            InternalIndexOffsetStepValue =
                (InternalIndexOffsetMaximumValue - InternalIndexOffsetMinimumValue) / (_indexOffsetCountValue - 1);
            if (!Comparison.AreApproximatelyEqual(beforeIndexOffsetStepValue, _indexOffsetStep.Value))
            {
                _indexOffsetStep.NotifyValuePropertyChanged();
            }

            var beforeDepthOffsetMinimum = _depthOffsetMinimum.Value;
            InternalDepthOffsetMinimumValue = DefaultDepthOffsetMinimumValue;
            if (!Comparison.AreApproximatelyEqual(beforeDepthOffsetMinimum, _depthOffsetMinimum.Value))
            {
                _depthOffsetMinimum.NotifyValuePropertyChanged();
            }

            var beforeDepth = _depthOffsetMaximum.Value;
            InternalDepthOffsetMaximumValue = Math.Min(indexWidth, scanLength / 2);
            if (!Comparison.AreApproximatelyEqual(beforeDepth, _depthOffsetMaximum.Value))
            {
                _depthOffsetMaximum.NotifyValuePropertyChanged();
            }

            var beforeDepthOffsetCountValue = _depthOffsetCount.Value;
            _depthOffsetCountValue = DefaultCount;
            if (!Comparison.AreApproximatelyEqual(beforeDepthOffsetCountValue, _depthOffsetCount.Value))
            {
                _depthOffsetCount.NotifyValuePropertyChanged();
            }

            var beforeDepthOffsetStepValue = _depthOffsetStep.Value;
            InternalDepthOffsetStepValue =
                (InternalDepthOffsetMaximumValue - InternalDepthOffsetMinimumValue) / (_depthOffsetCountValue - 1);
            if (!Comparison.AreApproximatelyEqual(beforeDepthOffsetStepValue, _depthOffsetStep.Value))
            {
                _depthOffsetStep.NotifyValuePropertyChanged();
            }
        }

        /// <summary>
        /// Only replaces the specimen reference. Limits and bounds stay as they are until
        /// AdjustZoneLimits or ResetZone are called with a specimen.
        /// </summary>
        public void SetSpecimen(ISpecimen specimen)
        {
            if (specimen == null) { throw new ArgumentNullException(nameof(specimen)); }
            _specimen = specimen;
        }

        /// <summary> Modify minimum/maximum limit values of TFM parameters based on _specimen thickness.
        /// Used to modify minimum/maximum when project is opened, or when input signal changes in Pipe or Tube case.</summary>
        /// <param name="specimen"></param>
        internal void AdjustZoneLimits(ISpecimen specimen)
        {
            // Changes only the limits of the bounded values, not the zone values. Scan and index
            // limits become plus or minus half the length and half the plate width, and the depth
            // maxima become the thickness. Unlike the constructor's limits, these are not rounded.
            double scanLength = GeometryUtils.GetLengthIn(specimen, UnitType.Meter);
            double indexWidth = GeometryUtils.GetWidthInMeterWhenAssimilableToPlate(specimen);
            double depthHeight = GeometryUtils.GetThicknessInMeterWhenAssimilableToPlate(specimen);

            _scanOffset.Minimum = -scanLength / 2;
            _scanOffset.Maximum = scanLength / 2;
            _indexOffsetMinimum.Minimum = -indexWidth / 2;
            _indexOffsetMinimum.Maximum = indexWidth / 2;
            _indexOffsetMaximum.Minimum = -indexWidth / 2;
            _indexOffsetMaximum.Maximum = indexWidth / 2;
            _depthOffsetMinimum.Maximum = depthHeight;
            _depthOffsetMaximum.Maximum = depthHeight;
        }

        /// <summary>
        /// Raises index bound notifications and ComputationZoneChanged only if the rotation
        /// actually changes. A value other than 0 or 180 throws before anything changes.
        /// </summary>
        internal void SetRotation(double rotation)
        {
            SetRotationWithEvents(rotation);
        }

        private void SetRotationWithEvents(double rotation)
        {
            if (!SetRotationNoEvents(rotation))
            {
                return;
            }
            RaiseIndexOffsetEvents();
            RaiseComputationZoneChanged(false);
        }

        private bool SetRotationNoEvents(double rotation)
        {
            if (!Comparison.AreApproximatelyEqual(rotation, 0) &&
                !Comparison.AreApproximatelyEqual(rotation, InvertedSkew))
            {
                throw new NotSupportedException(
                    "The rotation of the TFM computation zone can only be equal to 0 or 180 degrees.");
            }
            // An equal rotation returns false so callers skip notifications.
            if (Comparison.AreApproximatelyEqual(rotation, Rotation))
            {
                return false;
            }
            this.Rotation = rotation;
            return true;
        }

        /// <summary>
        /// Checks the invariant min + (count - 1) * step ≈ max on each axis. A zone edited with
        /// calculations disabled, or loaded with inconsistent values, is rejected.
        /// </summary>
        private void ValidateZone()
        {
            if (!Comparison.AreApproximatelyEqual(InternalIndexOffsetMinimumValue + (_indexOffsetCountValue - 1) * InternalIndexOffsetStepValue,
                InternalIndexOffsetMaximumValue))
            {
                throw new InvalidOperationException(
                    "The index interval parameters of the TFM computation zone are not coherent.");
            }

            if (!Comparison.AreApproximatelyEqual(InternalDepthOffsetMinimumValue + (_depthOffsetCountValue - 1) * InternalDepthOffsetStepValue,
                InternalDepthOffsetMaximumValue))
            {
                throw new InvalidOperationException(
                    "The depth interval parameters of the TFM computation zone are not coherent.");
            }
        }

        /// <summary>
        /// Notifies the depth count bounded value so observers re-read it after a recalculation.
        /// </summary>
        private void SendDepthOffsetCountEvent()
        {
            _depthOffsetCount.NotifyValuePropertyChanged();
        }

        /// <summary>
        /// Raises the event first and then the callback; every call inside this class passes false
        /// for skewWasFlipped.
        /// </summary>
        public void RaiseComputationZoneChanged(bool skewWasFlipped)
        {
            ComputationZoneChanged?.Invoke();
            _onComputationZoneChanged?.Invoke(skewWasFlipped);
        }

        /// <summary>
        /// Validates before exporting. The scan interval collapses to the single scan offset, and
        /// the internal untransformed bounds are written, not the displayed ones.
        /// </summary>
        public TotalFocusingMethodComputationZoneSetup ExtractSetup()
        {
            ValidateZone();
            return new TotalFocusingMethodComputationZoneSetup
            {
                ScanOffsetIntervalMin = ScanOffset.Value,
                ScanoffsetIntervalMax = ScanOffset.Value,
                ScanOffsetIntervalStep = InternalScanOffsetStepValue,
                IndexOffsetIntervalMin = InternalIndexOffsetMinimumValue,
                IndexOffsetIntervalMax = InternalIndexOffsetMaximumValue,
                IndexOffsetIntervalStep = InternalIndexOffsetStepValue,
                DepthOffsetIntervalMin = InternalDepthOffsetMinimumValue,
                DepthOffsetIntervalMax = InternalDepthOffsetMaximumValue,
                DepthOffsetIntervalStep = InternalDepthOffsetStepValue
            };
        }

        /// <summary>
        /// Writes the internal values directly, so no Auto or Fixed recalculation, limit update or
        /// ComputationZoneChanged happens. Counts are derived by rounding span / step + 1; for
        /// example, 0.001 to 0.0265 m with a step of 0.0001 gives 256 points. If ValidateZone then
        /// throws, the new values are already applied.
        /// </summary>
        public void ApplySetup(TotalFocusingMethodComputationZoneSetup newSetup)
        {
            ScanOffset.Value = newSetup.ScanOffsetIntervalMin;
            this.InternalScanOffsetStepValue = newSetup.ScanOffsetIntervalStep;

            this.InternalIndexOffsetMinimumValue = newSetup.IndexOffsetIntervalMin;
            this.InternalIndexOffsetMaximumValue = newSetup.IndexOffsetIntervalMax;
            this.InternalIndexOffsetStepValue = newSetup.IndexOffsetIntervalStep;
            _indexOffsetCountValue = (int)Math.Round((this.InternalIndexOffsetMaximumValue - this.InternalIndexOffsetMinimumValue) / this.InternalIndexOffsetStepValue + 1);

            this.InternalDepthOffsetMinimumValue = newSetup.DepthOffsetIntervalMin;
            this.InternalDepthOffsetMaximumValue = newSetup.DepthOffsetIntervalMax;
            this.InternalDepthOffsetStepValue = newSetup.DepthOffsetIntervalStep;
            _depthOffsetCountValue = (int)Math.Round((InternalDepthOffsetMaximumValue - InternalDepthOffsetMinimumValue) / InternalDepthOffsetStepValue + 1);

            ValidateZone();
        }

        /// <summary>
        /// The cast requires the other zone to be this class. The bounds are copied first.
        /// UpdateLimitsIndexOffsetStep then refreshes the step limits from the new span and
        /// restores this zone's old step. Only after that is the other zone's step copied, so the
        /// copied step is the final value. Depth follows the same order. Rotation, translation and
        /// strategy are not copied.
        /// </summary>
        public void CopyFrom(ITotalFocusingMethodComputationZone other)
        {
            TotalFocusingMethodComputationZone tfmZone = (TotalFocusingMethodComputationZone)other;
            this._scanOffset.SetValue(tfmZone._scanOffset.Value);
            this.InternalScanOffsetStepValue = tfmZone.InternalScanOffsetStepValue;

            this.InternalIndexOffsetMinimumValue = tfmZone.InternalIndexOffsetMinimumValue;
            this.InternalIndexOffsetMaximumValue = tfmZone.InternalIndexOffsetMaximumValue;

            this.UpdateLimitsIndexOffsetStep();
            this.InternalIndexOffsetStepValue = tfmZone.InternalIndexOffsetStepValue;

            this._indexOffsetCount.SetValue(tfmZone.IndexOffsetCount.Value);

            this.InternalDepthOffsetMinimumValue = tfmZone.InternalDepthOffsetMinimumValue;
            this.InternalDepthOffsetMaximumValue = tfmZone.InternalDepthOffsetMaximumValue;
            this.UpdateLimitsDepthOffsetStep();
            this.InternalDepthOffsetStepValue = tfmZone.InternalDepthOffsetStepValue;

            this._depthOffsetCount.SetValue(tfmZone.DepthOffsetCount.Value);
        }

        public IComputationZoneStatus GetStatus()
        {
            // Delegates to the function given at construction.
            return _getStatus.Invoke();
        }

        /// <summary>
        /// Adjusts the zone according to an other zone.
        /// </summary>
        /// <param name="partialZoneMinIndex">zone source for index min</param>
        /// <param name="partialZoneMaxIndex">zone source for index max</param>
        public void Adjust(NumericValueData<double> partialZoneMinIndex, NumericValueData<double> partialZoneMaxIndex)
        {
            // Converts each partial-zone bound into this zone's unit and writes it through the
            // index bounded values, minimum first. Each write goes through the transformed setter
            // and, if enabled, the full recalculation before the next write.
            _indexOffsetMinimum.SetValue(
                UnitUtils.Convert(partialZoneMinIndex.Value, partialZoneMinIndex.Unit, _indexOffsetMinimum.Unit));
            _indexOffsetMaximum.SetValue(UnitUtils.Convert(partialZoneMaxIndex.Value, partialZoneMaxIndex.Unit,
                _indexOffsetMaximum.Unit));
        }

        /// <returns>The zone equivalent to the parallel probe TFM zone (not refracted).</returns>
        public ITfmZoneInfo GetParallelZoneRelativeToProbe(NumericValueData<double> indexOffset)
        {
            // Removes the probe's index offset from the displayed bounds; at 180 degrees the
            // bounds are swapped and negated. Example: displayed -0.015 to 0.004 m with a probe
            // offset of 0.005 m gives 0.001 to 0.02 m.
            var convertedMin = this.GetIndexMinRelativeToProbe(indexOffset);
            var convertedMax = this.GetIndexMaxRelativeToProbe(indexOffset);

            var zone = new TfmDelayCalculator.TfmZoneInfo
            {
                DepthMinimum = new NumericValueData<double>(DepthOffsetMinimum.Value, DepthOffsetMinimum.Resolution,
                    DepthOffsetMinimum.Unit),
                DepthMaximum = new NumericValueData<double>(DepthOffsetMaximum.Value, DepthOffsetMaximum.Resolution,
                    DepthOffsetMaximum.Unit),
                DepthCount = new NumericValueData<int>(DepthOffsetCount.Value, DepthOffsetCount.Resolution,
                    DepthOffsetCount.Unit),
                IndexMinimum = new NumericValueData<double>(convertedMin, IndexOffsetMinimum.Resolution,
                    IndexOffsetMinimum.Unit),
                IndexMaximum = new NumericValueData<double>(convertedMax, IndexOffsetMaximum.Resolution,
                    IndexOffsetMaximum.Unit),
                IndexCount = new NumericValueData<int>(IndexOffsetCount.Value, IndexOffsetCount.Resolution,
                    IndexOffsetCount.Unit),
                ScanOffset = new NumericValueData<double>(ScanOffset.Value, ScanOffset.Resolution,
                    ScanOffset.Unit)
            };

            return zone;
        }

        public ITfmZoneInfo GetCylindricalZoneRelativeToProbe(NumericValueData<double> indexOffset, NumericValueData<double> outerRadius)
        {
            // The radius and its resolution are converted to meters before the relative index
            // bounds are turned into angles with it. In this form the scan offset is reported as 0
            // and the index bounds carry the radian unit.
            var parentRadiusM = new NumericValueData<double>(
                UnitUtils.Convert(outerRadius.Value, outerRadius.Unit, UnitType.Meter),
                UnitUtils.Convert(outerRadius.Resolution, outerRadius.Unit, UnitType.Meter),
                UnitType.Meter
                );
            var convertedMin = this.GetIndexMinRelativeToProbe(indexOffset);
            var convertedMax = this.GetIndexMaxRelativeToProbe(indexOffset);

            var angleMin = Conversions.ConvertCircularSegmentToAngle(convertedMin, parentRadiusM.Value);
            var angleMax = Conversions.ConvertCircularSegmentToAngle(convertedMax, parentRadiusM.Value);

            var zone = new TfmDelayCalculator.TfmZoneInfo
            {
                OuterRadius = parentRadiusM,
                DepthMinimum = new NumericValueData<double>(DepthOffsetMinimum.Value, DepthOffsetMinimum.Resolution,
                    DepthOffsetMinimum.Unit),
                DepthMaximum = new NumericValueData<double>(DepthOffsetMaximum.Value, DepthOffsetMaximum.Resolution,
                    DepthOffsetMaximum.Unit),
                DepthCount = new NumericValueData<int>(DepthOffsetCount.Value, DepthOffsetCount.Resolution,
                    DepthOffsetCount.Unit),
                IndexMinimum = new NumericValueData<double>(angleMin, IndexOffsetMinimum.Resolution,
                    UnitType.Radian),
                IndexMaximum = new NumericValueData<double>(angleMax, IndexOffsetMaximum.Resolution,
                    UnitType.Radian),
                IndexCount = new NumericValueData<int>(IndexOffsetCount.Value, IndexOffsetCount.Resolution,
                    IndexOffsetCount.Unit),
                ScanOffset = new NumericValueData<double>(0, ScanOffset.Resolution,
                    ScanOffset.Unit)
            };

            return zone;
        }

        private double GetIndexMaxRelativeToProbe(NumericValueData<double> indexOffset)
        {
            // At 180 degrees the relative maximum comes from the displayed minimum, negated after
            // removing the offset; the offset is converted into the minimum bound's unit in both
            // branches.
            if (Comparison.AreApproximatelyEqual(this.Rotation, InvertedSkew))
            {
                return -(this.IndexOffsetMinimum.Value - UnitUtils.Convert(indexOffset.Value, indexOffset.Unit,
                    this.IndexOffsetMinimum.Unit));
            }
            return this.IndexOffsetMaximum.Value - UnitUtils.Convert(indexOffset.Value, indexOffset.Unit,
                this.IndexOffsetMinimum.Unit);
        }

        private double GetIndexMinRelativeToProbe(NumericValueData<double> indexOffset)
        {
            // At 180 degrees the relative minimum comes from the displayed maximum, negated after
            // removing the offset; otherwise the offset is subtracted from the displayed minimum.
            if (Comparison.AreApproximatelyEqual(this.Rotation, InvertedSkew))
            {
                return -(this.IndexOffsetMaximum.Value - UnitUtils.Convert(indexOffset.Value, indexOffset.Unit,
                    this.IndexOffsetMinimum.Unit));
            }
            return this.IndexOffsetMinimum.Value - UnitUtils.Convert(indexOffset.Value, indexOffset.Unit,
                this.IndexOffsetMinimum.Unit);
        }
    }
}
