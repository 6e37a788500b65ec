/*
 * Adapts an UltrasoundUnitConverter to the model's settings. The source side (unit, path
 * correction and angle correction) is fixed at construction. The target side is derived from the
 * current correction type and the system distance unit, and is recomputed whenever either of them
 * changes. Velocity changes are pushed into the inner converter, and so are angle changes when the
 * second constructor is used; otherwise the angle keeps its initial value. Conversion, cloning and
 * the Changed event go straight to the inner converter. Dispose detaches from the correction type,
 * the velocity, the shared distance unit and the angle.
 */
using System;
using System.ComponentModel;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value;
using Minoza.Model.Tool;
using UltrasoundFoundation.Unit;

namespace Minoza.Model.UltrasoundTechnology
{
    /// <summary>
    /// Converts ultrasound positions from a business unit (the source) to what the user chose to
    /// see (the target): the true depth or the half path in the system's distance unit, or the
    /// full path as a time of flight. The target follows the correction type and the distance
    /// unit, and the velocity follows the velocity value.
    /// </summary>
    internal sealed class ModelUltrasoundUnitConverter : IUnitConverter<double>, IDisposable
    {
        private readonly IObservableValue<UltrasoundCorrectionType> _ultrasoundCorrectionType;
        private readonly IObservableValue<double> _velocity;
        /// <summary>
        /// Not readonly because Dispose clears it. It stays null when the constructor taking a
        /// fixed angle is used.
        /// </summary>
        private IObservableValue<double> _angle;

        public ModelUltrasoundUnitConverter(IObservableValue<UltrasoundCorrectionType> ultrasoundCorrectionType,
            IObservableValue<double> velocity, UnitType sourceUnit, UltrasoundFoundation.PathCorrectionType sourcePathCorrection,
            UltrasoundFoundation.AngleCorrectionType sourceAngleCorrection, double angle)
        {
            _ultrasoundCorrectionType = ultrasoundCorrectionType ?? throw new ArgumentNullException(nameof(ultrasoundCorrectionType));
            _velocity = velocity ?? throw new ArgumentNullException(nameof(velocity));

            // The target is computed before the inner converter exists, because the converter
            // needs it at construction. The velocity is passed with its own unit, and the angle is
            // passed in degrees.
            GetTarget(_ultrasoundCorrectionType.Value, out var targetUnit, out var targetPathCorrection, out var targetAngleCorrection);
            UltrasoundUnitConverter = new UltrasoundUnitConverter<double>(sourceUnit, sourcePathCorrection, sourceAngleCorrection,
                targetUnit, targetPathCorrection, targetAngleCorrection, _velocity.Value, _velocity.Unit, angle, UnitType.Degree);

            _ultrasoundCorrectionType.ValueChanged += OnTargetChanged;
            _velocity.ValueChanged += OnVelocityChanged;
            // Units.Instance is shared, so this subscription keeps the converter reachable from it
            // until Dispose removes it.
            Units.Instance.DistanceUnitType.PropertyChanged += OnDistanceUnitTypeChanged;
        }

        /// <summary>
        /// The angle follows angle.
        /// </summary>
        public ModelUltrasoundUnitConverter(IObservableValue<UltrasoundCorrectionType> ultrasoundCorrectionType,
            IObservableValue<double> velocity, UnitType sourceUnit, UltrasoundFoundation.PathCorrectionType sourcePathCorrection,
            UltrasoundFoundation.AngleCorrectionType sourceAngleCorrection, IObservableValue<double> angle)
            : this(ultrasoundCorrectionType, velocity, sourceUnit, sourcePathCorrection, sourceAngleCorrection,
                (angle ?? throw new ArgumentNullException(nameof(angle))).Value)
        {
            // The chained constructor has already built the converter with the angle's current
            // value; the subscription added here keeps the converter in step afterwards.
            _angle = angle;
            _angle.ValueChanged += OnAngleChanged;
        }

        /// <summary>
        /// The converter doing the conversions; its angle is the refracted angle to correct with.
        /// </summary>
        public UltrasoundUnitConverter<double> UltrasoundUnitConverter { get; }

        public event EventHandler Changed
        {
            add => UltrasoundUnitConverter.Changed += value;
            remove => UltrasoundUnitConverter.Changed -= value;
        }

        public UnitType TargetUnit
        {
            get => UltrasoundUnitConverter.TargetUnit;
            set => UltrasoundUnitConverter.TargetUnit = value;
        }

        public UnitType SourceUnit
        {
            get => UltrasoundUnitConverter.SourceUnit;
            set => UltrasoundUnitConverter.SourceUnit = value;
        }

        public double Convert(double value)
        {
            return UltrasoundUnitConverter.Convert(value);
        }

        public double ConvertBack(double value)
        {
            return UltrasoundUnitConverter.ConvertBack(value);
        }

        public bool IsConvertible(UnitType unit1, UnitType unit2)
        {
            return UltrasoundUnitConverter.IsConvertible(unit1, unit2);
        }

        /// <summary>
        /// The clone comes from the inner converter and is not subscribed to any of the values this
        /// wrapper follows.
        /// </summary>
        public IUnitConverter<double> Clone()
        {
            return UltrasoundUnitConverter.Clone();
        }

        public void Dispose()
        {
            _ultrasoundCorrectionType.ValueChanged -= OnTargetChanged;
            _velocity.ValueChanged -= OnVelocityChanged;
            Units.Instance.DistanceUnitType.PropertyChanged -= OnDistanceUnitTypeChanged;
            // Only the angle-following constructor sets _angle. Clearing it here makes a second
            // Dispose skip this step.
            if (_angle != null)
            {
                _angle.ValueChanged -= OnAngleChanged;
                _angle = null;
            }
        }

        /// <summary>
        /// True depth and half path are distances (the depth corrected by the angle, the one-way
        /// sound path); the full path is the time of flight there and back.
        /// </summary>
        private static void GetTarget(UltrasoundCorrectionType ultrasoundCorrectionType, out UnitType targetUnit,
            out UltrasoundFoundation.PathCorrectionType targetPathCorrection, out UltrasoundFoundation.AngleCorrectionType targetAngleCorrection)
        {
            // Example: with TrueDepth and the distance unit set to millimetres, the target is
            // millimetres with half-path and true-depth angle correction. Switching to FullPath
            // gives microseconds with full path and no angle correction, whatever the distance
            // unit is.
            switch (ultrasoundCorrectionType)
            {
                case UltrasoundCorrectionType.TrueDepth:
                    targetUnit = Units.Instance.DistanceUnitType.Value;
                    targetPathCorrection = UltrasoundFoundation.PathCorrectionType.Half;
                    targetAngleCorrection = UltrasoundFoundation.AngleCorrectionType.TrueDepth;
                    break;
                case UltrasoundCorrectionType.HalfPath:
                    targetUnit = Units.Instance.DistanceUnitType.Value;
                    targetPathCorrection = UltrasoundFoundation.PathCorrectionType.Half;
                    targetAngleCorrection = UltrasoundFoundation.AngleCorrectionType.None;
                    break;
                case UltrasoundCorrectionType.FullPath:
                    targetUnit = UnitType.Microsecond;
                    targetPathCorrection = UltrasoundFoundation.PathCorrectionType.Full;
                    targetAngleCorrection = UltrasoundFoundation.AngleCorrectionType.None;
                    break;
                default:
                    // Any correction type other than these three throws, both in the constructor
                    // and in the later change handlers.
                    throw new ArgumentOutOfRangeException(nameof(ultrasoundCorrectionType), ultrasoundCorrectionType, null);
            }
        }

        private void UpdateTarget()
        {
            GetTarget(_ultrasoundCorrectionType.Value, out var targetUnit, out var targetPathCorrection, out var targetAngleCorrection);
            // All three target values are handed over in one call rather than being set one by
            // one.
            UltrasoundUnitConverter.ChangeTargetValues(targetUnit, targetPathCorrection, targetAngleCorrection);
        }

        private void OnTargetChanged(object sender, EventArgs e)
        {
            UpdateTarget();
        }

        private void OnDistanceUnitTypeChanged(object sender, PropertyChangedEventArgs e)
        {
            // The distance unit matters only for TrueDepth and HalfPath, but the target is
            // recomputed for every correction type. In FullPath the recomputation gives the same
            // microsecond target again.
            if (e.PropertyName == nameof(Units.Instance.DistanceUnitType.Value))
                UpdateTarget();
        }

        private void OnVelocityChanged(object sender, EventArgs e)
        {
            // Only the number is passed on; the velocity unit given at construction is not updated
            // here.
            UltrasoundUnitConverter.Velocity = _velocity.Value;
        }

        private void OnAngleChanged(object sender, EventArgs e)
        {
            UltrasoundUnitConverter.Angle = _angle.Value;
        }
    }
}
