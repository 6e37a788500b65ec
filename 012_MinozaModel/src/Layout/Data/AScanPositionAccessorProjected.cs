using System.Collections.Generic;
using BaseUtil.Net.Disposable;
using BaseUtil.Net.Extensions;
using BaseUtil.Net.Math;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value.Presentation;
using Minoza.BusinessCore.Data;
using Minoza.Model.Tool;
using Minoza.Model.Tool.Converter;
using Minoza.Model.UltrasoundTechnology;
using UltrasoundFoundation;
using static BaseUtil.Net.Unit.UnitType;
using static UltrasoundFoundation.AngleCorrectionType;
using static UltrasoundFoundation.PathCorrectionType;
using PathCorrectionType = UltrasoundFoundation.PathCorrectionType;
using AngleCorrectionType = UltrasoundFoundation.AngleCorrectionType;

namespace Minoza.Model.Layout.Data
{
    /// <summary>
    /// AScan positions accessor with unit scaling.
    /// </summary>
    internal sealed class AScanPositionAccessorProjected : IUpdatableAScanPositionAccessor
    {
        /// <summary>
        /// The conversion range coefficient.
        /// </summary>
        private readonly ConvertibleReadonlyList<float, float> _relativeValues;

        /// <summary>
        /// The ratio converter.
        /// </summary>
        private readonly RatioConverter _ratioConverter;

        /// <summary>
        /// Unit in which velocity is stored.
        /// </summary>
        private readonly UnitType _velocityUnit;

        /// <summary>
        /// The <see cref="PathCorrectionType"/> to assume.
        /// </summary>
        private readonly PathCorrectionType _pathCorrectionType;

        /// <summary>
        /// The <see cref="AngleCorrectionType"/> to assume.
        /// </summary>
        private readonly AngleCorrectionType _angleCorrectionType;

        /// <summary>
        /// The formation unit type.
        /// </summary>
        private readonly UnitType _formationUnitType;

        /// <summary>
        /// The lock object.
        /// </summary>
        private readonly object _lock;

        /// <summary>
        /// Manage of the instance.
        /// </summary>
        private DisposableComposite _disposables;

        /// <summary>
        /// The last refracted angle.
        /// </summary>
        private double _lastRefractedAngle;

        /// <summary>
        /// The formation dirty atomic flag.
        /// </summary>
        private int _formationDirty;

        /// <summary>
        /// Projected velocity value.
        /// </summary>
        private double _velocity;

        /// <summary>
        /// Projected formation start value.
        /// </summary>
        private double _formationStart;

        /// <summary>
        /// Projected formation range value.
        /// </summary>
        private double _formationRange;

        /// <summary>
        /// Gets the absolute values.
        /// </summary>
        public IReadOnlyList<float> AbsoluteValues { get; }

        /// <summary>
        /// Gets the relative values.
        /// </summary>
        public IReadOnlyList<float> RelativeValues => _relativeValues;

        /// <summary>
        /// Initializes a new instance of the <see cref="AScanPositionAccessorProjected" /> class.
        /// </summary>
        /// <param name="absoluteValues">The absolute positions not scaled with unit ratio.</param>
        /// <param name="businessAscan">The business AScan instance.</param>
        /// <param name="formationStart">The formation start.</param>
        /// <param name="formationRange">The formation range.</param>
        /// <param name="correctionType">The correction type.</param>
        /// <param name="velocity">The velocity.</param>
        public AScanPositionAccessorProjected(
            IReadOnlyList<float> absoluteValues,
            IAScan businessAscan,
            INumericProperty<double> formationStart,
            INumericProperty<double> formationRange,
            IChoiceProperty<UltrasoundCorrectionType> correctionType,
            INumericProperty<double> velocity)
        {
            // Every argument must be non-null; the check happens before anything is subscribed.
            absoluteValues.ThrowIfNull(nameof(absoluteValues));
            businessAscan.ThrowIfNull(nameof(businessAscan));
            formationStart.ThrowIfNull(nameof(formationStart));
            formationRange.ThrowIfNull(nameof(formationRange));
            velocity.ThrowIfNull(nameof(velocity));
            correctionType.ThrowIfNull(nameof(correctionType));

            // Start and range are scaled by the same factor, so they have to share one unit.
            if (formationStart.Unit != formationRange.Unit)
            {
                throw new System.ArgumentException("Formation start and end unit must be the same.");
            }

            AbsoluteValues = absoluteValues;

            // The change triggers only store the new value and raise the dirty flag. The
            // conversion is recalculated on the next UpdateSource, not at the moment of the
            // change.
            var formationStartTrigger = PropertyChangeActionTriggerFactory.CreateValueActionTrigger(formationStart, OnFormationStartChanged);
            var formationRangeTrigger = PropertyChangeActionTriggerFactory.CreateValueActionTrigger(formationRange, OnFormationRangeChanged);
            var velocityTrigger = PropertyChangeActionTriggerFactory.CreateValueActionTrigger(velocity, OnVelocityChanged);
            _disposables = new DisposableComposite
            {
                formationStartTrigger,
                formationRangeTrigger,
                velocityTrigger
            };

            _formationStart = formationStart.Value;
            _formationRange = formationRange.Value;
            _velocity = velocity.Value;
            _formationUnitType = formationStart.Unit;
            _velocityUnit = velocity.Unit;

            // The correction type is read once, when the accessor is built. Later changes to that
            // property are not followed, because no trigger watches it.
            UltrasoundCorrectionType correction = correctionType.Value;
            _pathCorrectionType = correction == UltrasoundCorrectionType.HalfPath ? PathCorrectionType.Half : PathCorrectionType.Full;
            _angleCorrectionType = correction == UltrasoundCorrectionType.TrueDepth ? AngleCorrectionType.TrueDepth : AngleCorrectionType.None;

            _lastRefractedAngle = businessAscan.RefractedAngle;
            // Relative values are converted lazily through ConvertToRatio, so they always use the
            // range that was set most recently.
            _relativeValues = new ConvertibleReadonlyList<float, float>(AbsoluteValues, ConvertToRatio);
            _ratioConverter = new RatioConverter();
            _lock = new object();

            // Sets the first conversion range so the relative values work before any UpdateSource
            // call.
            UpdateProjectedRatioConverter(_lastRefractedAngle);
        }

        /// <summary>
        /// Update the AScan positions accessor.
        /// </summary>
        /// <param name="businessAScan">The business AScan.</param>
        public void UpdateSource(IAScan businessAScan)
        {
            // Exchange resets the dirty flag and reads it in one step. A change that arrives
            // during the recalculation sets the flag again and is picked up on the next call.
            double refractedAngle = businessAScan.RefractedAngle;

            // The refracted angle is a getter value with poor performance. Keep a local copy.
            if (System.Threading.Interlocked.Exchange(ref _formationDirty, 0) > 0
                || !Comparison.AreApproximatelyEqual(refractedAngle, _lastRefractedAngle))
            {
                _lastRefractedAngle = refractedAngle;
                UpdateProjectedRatioConverter(refractedAngle);
            }
        }

        /// <summary>
        /// Maps a raw position into the current projected formation window.
        /// </summary>
        public float ConvertToRatio(float value)
        {
            return _ratioConverter.Convert(value);
        }

        /// <summary>
        /// Dispose instance.
        /// </summary>
        public void Dispose()
        {
            // Only the property subscriptions are released. Calling Dispose more than once is
            // harmless.
            _disposables?.Dispose();
            _disposables = null;
        }

        /// <summary>
        /// Update the conversion range for projected as fast as possible.
        /// </summary>
        /// <param name="refractedAngle">The refracted angle.</param>
        private void UpdateProjectedRatioConverter(double refractedAngle)
        {
            double formationStart;
            double formationRange;
            double velocity;
            // Copies the three values under the lock so the start, range and velocity used
            // together always come from one consistent update.
            lock (_lock)
            {
                formationStart = _formationStart;
                formationRange = _formationRange;
                velocity = _velocity;
            }

            // Velocity is in meter/sec
            // Formation is defined by user, a conversion is necessary
            double unitScale = ConversionUtils.GetConversionFactor(
                _formationUnitType,
                _pathCorrectionType,
                _angleCorrectionType,
                Meter,
                PathCorrectionType.Full,
                AngleCorrectionType.TrueDepth,
                velocity,
                _velocityUnit,
                refractedAngle,
                Second);

            // Both bounds are converted with the same factor; the range is treated as a length
            // from the start, not as an end point.
            _ratioConverter.SetConversionRange((float)(formationStart * unitScale), (float)(formationRange * unitScale));
        }

        private void OnFormationStartChanged(double newValue)
        {
            lock (_lock)
            {
                _formationStart = newValue;
                // The flag is set inside the lock, after the value is written, so UpdateSource
                // never sees the flag without the new value.
                System.Threading.Interlocked.Exchange(ref _formationDirty, 1);
            }
        }

        private void OnFormationRangeChanged(double newValue)
        {
            lock (_lock)
            {
                _formationRange = newValue;
                System.Threading.Interlocked.Exchange(ref _formationDirty, 1);
            }
        }

        private void OnVelocityChanged(double newValue)
        {
            lock (_lock)
            {
                _velocity = newValue;
                System.Threading.Interlocked.Exchange(ref _formationDirty, 1);
            }
        }
    }
}
