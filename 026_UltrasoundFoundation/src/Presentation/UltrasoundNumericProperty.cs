/*
 * Presents a bounded ultrasound value as a numeric property whose unit, path correction and angle
 * correction are handled by an owned UltrasoundValueUnitConverter. Each constructor builds the
 * converter, subscribes to its Changed event, hands it to the base unit setup and then initializes
 * bounds and increments. The four public properties forward straight to the converter.
 */
using System.Collections.Generic;
using BaseUtil.Net;
using BaseUtil.Net.Lock;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;
using UltrasoundFoundation.Value;
using BaseUtil.Net.Unit;
using System;

namespace UltrasoundFoundation.Presentation
{
    [Obsolete("A standard NumericProperty should be used coupled with a UltrasoundUnitConverter", false)]
    public class UltrasoundNumericProperty<T> : NumericProperty<T> where T : System.IComparable
    {
        private readonly UltrasoundValueUnitConverter<T> _ultrasoundUnitConverter;

        public PathCorrectionType PathCorrection
        {
            get { return _ultrasoundUnitConverter.TargetPathCorrection; }
            // Throws NotSupportedException when the property was built with a path correction
            // source observable, because the converter then follows that source.
            set { _ultrasoundUnitConverter.TargetPathCorrection = value; }
        }

        public AngleCorrectionType AngleCorrection
        {
            get { return _ultrasoundUnitConverter.TargetAngleCorrection; }
            // Throws in the same way when an angle correction source observable was supplied.
            set { _ultrasoundUnitConverter.TargetAngleCorrection = value; }
        }

        public IObservableValue<T> Velocity
        {
            get { return _ultrasoundUnitConverter.VelocityValue; }
            set { _ultrasoundUnitConverter.VelocityValue = value; }
        }

        public IObservableValue<T> Angle
        {
            get { return _ultrasoundUnitConverter.AngleValue; }
            set { _ultrasoundUnitConverter.AngleValue = value; }
        }
        
        /// <summary>
        /// Fixed-target constructor: the unit and corrections are plain values, so PathCorrection
        /// and AngleCorrection can be set directly later.
        /// </summary>
        public UltrasoundNumericProperty(IUltrasoundBoundedValue<T> boundedValue, IObservableValue<T> velocity, IObservableValue<T> angle, IReadOnlyList<T> increments,
            UnitType unitType, PathCorrectionType pathCorrection, AngleCorrectionType angleCorrection, INotificationLock notificationLock)
            :base(notificationLock, ".ctor")
        {
            _ultrasoundUnitConverter = new UltrasoundValueUnitConverter<T>(boundedValue, unitType, pathCorrection, angleCorrection, velocity, angle);
            _ultrasoundUnitConverter.Changed += OnUnitConverterChanged;

            // The converter must exist before this call because the base unit setup receives it.
            InitializeUnitInternal(unitType, _ultrasoundUnitConverter, boundedValue);
            Initialize(boundedValue, increments);
        }

        /// <summary>
        /// Source-driven constructor: the target unit and corrections follow the given observables,
        /// and setting PathCorrection or AngleCorrection afterwards throws.
        /// </summary>
        public UltrasoundNumericProperty(IUltrasoundBoundedValue<T> boundedValue, IObservableValue<T> velocity, IObservableValue<T> angle, IReadOnlyList<T> increments,
            IObservableValue<UnitType> unitTypeSource, IObservableValue<PathCorrectionType> pathCorrectionSource, IObservableValue<AngleCorrectionType> angleCorrectionSource,
            INotificationLock notificationLock)
            :base(notificationLock, ".ctor")
        {
            _ultrasoundUnitConverter = new UltrasoundValueUnitConverter<T>(boundedValue, unitTypeSource, pathCorrectionSource, angleCorrectionSource, velocity, angle);
            _ultrasoundUnitConverter.Changed += OnUnitConverterChanged;

            InitializeUnitInternal(unitTypeSource, _ultrasoundUnitConverter, boundedValue);
            Initialize(boundedValue, increments);
        }

        private void OnUnitConverterChanged(object sender, System.EventArgs e)
        {
            // A converter change is not mapped to individual properties; every notification is
            // raised instead.
            RaiseAll();
        }
    }
}
