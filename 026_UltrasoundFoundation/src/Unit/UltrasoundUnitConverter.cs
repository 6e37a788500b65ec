/*
 * UltrasoundUnitConverter holds the settings for converting values between a source and a target
 * unit, each with path and angle correction. It uses a velocity and an angle that carry their own
 * units. Convert passes the source settings then the target settings to ConversionUtils.Convert,
 * and ConvertBack passes them in the opposite order, so both share all state. Each property setter
 * returns early on an unchanged value, validates any unit, stores the value and raises Changed.
 * The constructor runs the same validations before assigning anything.
 */
using System;
using System.Linq;
using System.Text;
using BaseUtil.Net;
using BaseUtil.Net.Unit;

namespace UltrasoundFoundation.Unit
{
    public class UltrasoundUnitConverter<T> : IUnitConverter<T> where T : IComparable
    {
        #region Public Events

        /// <summary>
        /// Raised with null event data after a setting actually changes; assigning an equal value
        /// raises nothing.
        /// </summary>
        public event EventHandler Changed;

        #endregion

        #region Public Properties

        public T Velocity
        {
            get
            {
                return _velocity;
            }
            set
            {
                // CompareTo returning 0 counts as no change, so assigning the same velocity
                // neither stores it nor raises Changed.
                if (_velocity.CompareTo(value) == 0)
                {
                    return;
                }

                _velocity = value;
                RaiseChanged();
            }
        }

        public UnitType VelocityUnit
        {
            get
            {
                return _velocityUnit;
            }
            set
            {
                if (_velocityUnit == value)
                {
                    return;
                }

                // Validation comes after the equality check. A unit outside the Velocity category
                // throws NotSupportedException and leaves the old unit in place.
                ValidateVelocityUnit(value);
                _velocityUnit = value;
                RaiseChanged();
            }
        }

        public T Angle
        {
            get { return _angle; }
            set
            {
                if (_angle.CompareTo(value) == 0)
                {
                    return;
                }

                _angle = value;
                RaiseChanged();
            }
        }

        public UnitType AngleUnit
        {
            get
            {
                return _angleUnit;
            }
            set
            {
                if (_angleUnit == value)
                {
                    return;
                }

                ValidateAngleUnit(value);
                _angleUnit = value;
                RaiseChanged();
            }
        }

        public UnitType SourceUnit
        {
            get
            {
                return _sourceUnit;
            }
            set
            {
                if (_sourceUnit == value)
                {
                    return;
                }

                // The new source unit is checked against the current target in both directions
                // before it is stored.
                ValidateUnitConversion(value, _targetUnit);
                _sourceUnit = value;
                RaiseChanged();
            }
        }

        public PathCorrectionType SourcePathCorrection
        {
            get { return _sourcePathCorrection; }
            set
            {
                if (_sourcePathCorrection == value)
                {
                    return;
                }

                _sourcePathCorrection = value;
                RaiseChanged();
            }
        }

        public AngleCorrectionType SourceAngleCorrection
        {
            get { return _sourceAngleCorrection; }
            set
            {
                if (_sourceAngleCorrection == value)
                {
                    return;
                }

                _sourceAngleCorrection = value;
                RaiseChanged();
            }
        }

        public UnitType TargetUnit
        {
            get
            {
                return _targetUnit;
            }
            set
            {
                if (_targetUnit == value)
                {
                    return;
                }

                ValidateUnitConversion(_sourceUnit, value);
                _targetUnit = value;
                RaiseChanged();
            }
        }

        public virtual PathCorrectionType TargetPathCorrection
        {
            get { return _targetPathCorrection; }
            set
            {
                if (_targetPathCorrection == value)
                {
                    return;
                }

                _targetPathCorrection = value;
                RaiseChanged();
            }
        }

        public virtual AngleCorrectionType TargetAngleCorrection
        {
            get { return _targetAngleCorrection; }
            set
            {
                if (_targetAngleCorrection == value)
                {
                    return;
                }

                _targetAngleCorrection = value;
                RaiseChanged();
            }
        }
        #endregion

        /// <summary>
        /// The copy receives every setting but is a new object, so handlers attached to Changed are
        /// not carried over.
        /// </summary>
        public IUnitConverter<T> Clone()
        {
            return new UltrasoundUnitConverter<T>(_sourceUnit, _sourcePathCorrection, _sourceAngleCorrection,
                _targetUnit, _targetPathCorrection, _targetAngleCorrection, _velocity, _velocityUnit, _angle,
                _angleUnit);
        }

        #region Constructors

        public UltrasoundUnitConverter(UnitType sourceUnit, PathCorrectionType sourcePathCorrection,
            AngleCorrectionType sourceAngleCorrection, UnitType targetUnit, PathCorrectionType targetPathCorrection,
            AngleCorrectionType targetAngleCorrection, T velocity, UnitType velocityUnit, T angle,
            UnitType angleUnit)
        {
            // All three checks run before any field is set, so an unsupported unit combination
            // throws from the constructor.
            ValidateUnitConversion(sourceUnit, targetUnit);
            ValidateVelocityUnit(velocityUnit);
            ValidateAngleUnit(angleUnit);

            _angle = angle;
            _angleUnit = angleUnit;

            _velocity = velocity;
            _velocityUnit = velocityUnit;

            _sourceUnit = sourceUnit;
            _sourcePathCorrection = sourcePathCorrection;
            _sourceAngleCorrection = sourceAngleCorrection;

            _targetUnit = targetUnit;
            _targetPathCorrection = targetPathCorrection;
            _targetAngleCorrection = targetAngleCorrection;
        }

        #endregion

        #region IUnitConverter

        public virtual T Convert(T value)
        {
            return ConversionUtils.Convert(value, _sourceUnit, _sourcePathCorrection, _sourceAngleCorrection,
                _targetUnit, _targetPathCorrection, _targetAngleCorrection, _velocity, _velocityUnit, _angle,
                _angleUnit);
        }

        /// <summary>
        /// Swapping the source and target arguments makes ConvertBack the reverse direction. For
        /// example, if the source is a time unit and the target a length unit, Convert maps time to
        /// length and ConvertBack maps length to time.
        /// </summary>
        public virtual T ConvertBack(T value)
        {
            return ConversionUtils.Convert(value, _targetUnit, _targetPathCorrection, _targetAngleCorrection,
                _sourceUnit, _sourcePathCorrection, _sourceAngleCorrection, _velocity, _velocityUnit, _angle,
                _angleUnit);
        }

        public bool IsConvertible(UnitType unit1, UnitType unit2)
        {
            // Both directions must be possible, since ConvertBack converts target to source with
            // the same settings.
            return ConversionUtils.IsConversionPossible(unit1, unit2) &&
                   ConversionUtils.IsConversionPossible(unit2, unit1);
        }

        /// <summary>
        /// Sets the three target values together and raises Changed at most once, and only if at
        /// least one of them differs. Unlike the TargetUnit setter, it does not call
        /// ValidateUnitConversion.
        /// </summary>
        public void ChangeTargetValues(UnitType newTargetUnit, PathCorrectionType newTargetPathCorrection,
            AngleCorrectionType newTargetAngleCorrection)
        {
            var prevTargetUnit = _targetUnit;
            var prevTargetPathCorrection = _targetPathCorrection;
            var prevTargetAngleCorrection = _targetAngleCorrection;

            _targetUnit = newTargetUnit;
            _targetPathCorrection = newTargetPathCorrection;
            _targetAngleCorrection = newTargetAngleCorrection;

            if (prevTargetUnit != _targetUnit || prevTargetPathCorrection != _targetPathCorrection
                || prevTargetAngleCorrection != _targetAngleCorrection)
            {
                RaiseChanged();
            }
        }

        #endregion

        #region Protected Members

        /// <summary>
        /// Checks only the unit's category from UnitUtils, so any unit in the Velocity category
        /// passes.
        /// </summary>
        protected void ValidateVelocityUnit(UnitType velocityUnit)
        {
            if (UnitUtils.GetUnitTypeCategory(velocityUnit) != UnitCategory.Velocity)
            {
                throw new NotSupportedException($"The unit type {velocityUnit} is not a valid velocity.");
            }
        }

        protected void ValidateAngleUnit(UnitType angleUnit)
        {
            if (UnitUtils.GetUnitTypeCategory(angleUnit) != UnitCategory.AngularMeasure)
            {
                throw new NotSupportedException($"The angle type {angleUnit} is not a valid angular measure.");
            }
        }

        #endregion

        #region Private Methods

        private void RaiseChanged()
        {
            // The null-conditional call skips raising when there are no subscribers.
            Changed?.Invoke(this, null);
        }

        private void ValidateUnitConversion(UnitType unit1, UnitType unit2)
        {
            if (!IsConvertible(unit1, unit2))
            {
                throw new NotSupportedException($"Cannot converter from/to {unit1} to/from {unit2}.");
            }
        }

        #endregion

        #region Private Attributes

        /// <summary>
        /// Velocity and angle have their own unit fields, and all four are passed to every
        /// conversion whatever the source and target units are.
        /// </summary>
        private T _velocity;
        private UnitType _velocityUnit;

        private T _angle;
        private UnitType _angleUnit;

        private UnitType _sourceUnit;
        private PathCorrectionType _sourcePathCorrection;
        private AngleCorrectionType _sourceAngleCorrection;

        private UnitType _targetUnit;
        private PathCorrectionType _targetPathCorrection;
        private AngleCorrectionType _targetAngleCorrection;

        #endregion
    }
}
