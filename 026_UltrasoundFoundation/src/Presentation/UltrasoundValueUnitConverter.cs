/*
 * Keeps a unit converter in step with live observables. The bounded value supplies the source unit
 * and corrections, and the velocity and angle observables supply the extra inputs the conversion
 * takes. Optional observables drive the target unit and corrections. Each constructor passes the
 * current values to the base and then subscribes to change events, so later edits flow into the
 * matching base property. Under the first constructor the targets are set directly; under the
 * second they follow their sources, and direct writes to the target corrections throw.
 */
using System;
using System.ComponentModel;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value;
using UltrasoundFoundation.Value;

namespace UltrasoundFoundation.Presentation
{
    [Obsolete("An UltrasoundUnitConverter should be used", false)]
    public class UltrasoundValueUnitConverter<T> : Unit.UltrasoundUnitConverter<T> where T : System.IComparable
    {
        /// <summary>
        /// The source side of the conversion: its Unit, PathCorrection and AngleCorrection
        /// notifications update the base source properties.
        /// </summary>
        private readonly IUltrasoundBoundedValue<T> _boundedValue;
        /// <summary>
        /// These three stay null under the first constructor. The correction setters below rely on
        /// that null to allow direct writes.
        /// </summary>
        private readonly IObservableValue<UnitType> _observableUnitSource;
        private readonly IObservableValue<PathCorrectionType> _pathCorrectionSource;
        private readonly IObservableValue<AngleCorrectionType> _angleCorrectionSource;
        private IObservableValue<T> _velocityValue;
        private IObservableValue<T> _angleValue;

        public IObservableValue<T> VelocityValue
        {
            get { return _velocityValue; }
            set
            {
                // Copies the unit and then the value into the base. It then moves the
                // PropertyChanged subscription from the old observable to the new one, so only one
                // velocity source is followed. A null argument throws NullReferenceException here.
                VelocityUnit = value.Unit;
                Velocity = value.Value;
                // Null only on the first assignment, when there is nothing to unsubscribe.
                if (_velocityValue != null)
                {
                    _velocityValue.PropertyChanged -= OnVelocityChanged;
                }
                _velocityValue = value;
                _velocityValue.PropertyChanged += OnVelocityChanged;
            }
        }

        public IObservableValue<T> AngleValue
        {
            get { return _angleValue; }
            set
            {
                // Same pattern as VelocityValue, applied to the angle observable.
                AngleUnit = value.Unit;
                Angle = value.Value;
                if (_angleValue != null)
                {
                    _angleValue.PropertyChanged -= OnAngleChanged;
                }
                _angleValue = value;
                _angleValue.PropertyChanged += OnAngleChanged;
            }
        }

        /// <summary>
        /// Only the setter is overridden; reads use the base getter.
        /// </summary>
        public override PathCorrectionType TargetPathCorrection
        {
            set
            {
                if (_pathCorrectionSource != null)
                {
                    // When a source exists, the target follows it through
                    // OnPathCorrectionSourcePropertyChanged, which writes
                    // base.TargetPathCorrection and so bypasses this check.
                    throw new NotSupportedException("Path correction cannot be changed for this numeric property.");
                }

                base.TargetPathCorrection = value;
            }
        }

        public override AngleCorrectionType TargetAngleCorrection
        {
            set
            {
                if (_angleCorrectionSource != null)
                {
                    throw new NotSupportedException("Angle correction cannot be changed for this numeric property.");
                }

                base.TargetAngleCorrection = value;
            }
        }

        public UltrasoundValueUnitConverter(IUltrasoundBoundedValue<T> boundedValue, UnitType propertyUnit, PathCorrectionType pathCorrection,
            AngleCorrectionType angleCorrection, IObservableValue<T> velocity, IObservableValue<T> angle)
            : base(boundedValue.Unit, boundedValue.PathCorrection, boundedValue.AngleCorrection, propertyUnit, pathCorrection, angleCorrection, velocity.Value, velocity.Unit, angle.Value, angle.Unit)
        {
            _boundedValue = boundedValue;
            _boundedValue.PropertyChanged += OnSourceChanged;

            // The base already holds these values; reassigning them here is what subscribes to
            // their later changes.
            AngleValue = angle;
            VelocityValue = velocity;
        }

        public UltrasoundValueUnitConverter(IUltrasoundBoundedValue<T> boundedValue, IObservableValue<UnitType> propertyUnit,
            IObservableValue<PathCorrectionType> pathCorrectionSource, IObservableValue<AngleCorrectionType> angleCorrectionSource,
            IObservableValue<T> velocity, IObservableValue<T> angle)
            : base(boundedValue.Unit, boundedValue.PathCorrection, boundedValue.AngleCorrection, propertyUnit.Value, pathCorrectionSource.Value, angleCorrectionSource.Value, velocity.Value, velocity.Unit, angle.Value, angle.Unit)
        {
            _boundedValue = boundedValue;
            _boundedValue.PropertyChanged += OnSourceChanged;

            _observableUnitSource = propertyUnit;
            // The unit source is watched through ValueChanged. The correction sources use
            // PropertyChanged filtered to the Value property name.
            propertyUnit.ValueChanged += OnPropertyUnitChanged;

            _pathCorrectionSource = pathCorrectionSource;
            _pathCorrectionSource.PropertyChanged += OnPathCorrectionSourcePropertyChanged;

            _angleCorrectionSource = angleCorrectionSource;
            _angleCorrectionSource.PropertyChanged += OnAngleCorrectionSourcePropertyChanged;

            AngleValue = angle;
            VelocityValue = velocity;
        }

        private void OnSourceChanged(object sender, PropertyChangedEventArgs e)
        {
            // Names match ignoring case with invariant culture, so "unit" also matches. The three
            // checks are independent, and a given name matches at most one.
            if (string.Compare(e.PropertyName, "Unit", StringComparison.InvariantCultureIgnoreCase) == 0)
            {
                SourceUnit = _boundedValue.Unit;
            }

            if (string.Compare(e.PropertyName, "PathCorrection", StringComparison.InvariantCultureIgnoreCase) == 0)
            {
                SourcePathCorrection = _boundedValue.PathCorrection;
            }

            if (string.Compare(e.PropertyName, "AngleCorrection", StringComparison.InvariantCultureIgnoreCase) == 0)
            {
                SourceAngleCorrection = _boundedValue.AngleCorrection;
            }
        }

        private void OnVelocityChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only Value and Unit changes are forwarded; any other property name is ignored.
            if (string.Compare(e.PropertyName, "Value", StringComparison.InvariantCultureIgnoreCase) == 0)
            {
                Velocity = _velocityValue.Value;
            }
            else if (string.Compare(e.PropertyName, "Unit", StringComparison.InvariantCultureIgnoreCase) == 0)
            {
                VelocityUnit = _velocityValue.Unit;
            }
        }

        private void OnAngleChanged(object sender, PropertyChangedEventArgs e)
        {
            if (string.Compare(e.PropertyName, "Value", StringComparison.InvariantCultureIgnoreCase) == 0)
            {
                Angle = _angleValue.Value;
            }
            else if (string.Compare(e.PropertyName, "Unit", StringComparison.InvariantCultureIgnoreCase) == 0)
            {
                AngleUnit = _angleValue.Unit;
            }
        }

        private void OnPathCorrectionSourcePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (string.Compare(e.PropertyName, "Value", StringComparison.InvariantCultureIgnoreCase) != 0)
            {
                return;
            }

            // Calls the base setter directly because the override above throws whenever this
            // source is set.
            base.TargetPathCorrection = _pathCorrectionSource.Value;
        }

        private void OnAngleCorrectionSourcePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (string.Compare(e.PropertyName, "Value", StringComparison.InvariantCultureIgnoreCase) != 0)
            {
                return;
            }

            base.TargetAngleCorrection = _angleCorrectionSource.Value;
        }

        private void OnPropertyUnitChanged(object sender, EventArgs arguments)
        {
            // The sender and arguments are ignored; the current source value is read back instead.
            TargetUnit = _observableUnitSource.Value;
        }
    }
}
