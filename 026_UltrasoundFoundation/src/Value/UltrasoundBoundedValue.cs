/*
 * Extends a bounded value with path and angle correction settings, and with methods that switch
 * the unit or a correction while keeping the quantity equivalent. Each Set method returns early
 * when nothing changes. Otherwise it converts the current Value from the old setting to the new
 * one, updates the setting and then writes the converted Value. The correction setters raise
 * notifications named after the property, which a converter listening on this value uses to
 * refresh its source side.
 */
using System.ComponentModel;
using BaseUtil.Net;
using BaseUtil.Net.Lock;
using BaseUtil.Net.Value;
using BaseUtil.Net.Unit;
using System;

namespace UltrasoundFoundation.Value
{
    [Obsolete("A standard BoundedValue should be used with a UltrasoundUnitConverter", false)]
    public class UltrasoundBoundedValue<T> : BoundedValue<T>, IUltrasoundBoundedValue<T> where T : System.IComparable
    {
        public PathCorrectionType PathCorrection
        {
            get { return _pathCorrection; }
            // Protected, so outside callers go through SetPathCorrection, which also converts
            // Value; assigning here only relabels it. Assigning an unchanged value raises no
            // notification.
            protected set
            {
                if (_pathCorrection == value)
                {
                    return;
                }
                _pathCorrection = value;
                NotifyPropertyChanged(new PropertyChangedEventArgs("PathCorrection"));
            }
        }

        public AngleCorrectionType AngleCorrection
        {
            get { return _angleCorrection; }
            protected set
            {
                if (_angleCorrection == value)
                {
                    return;
                }
                _angleCorrection = value;
                NotifyPropertyChanged(new PropertyChangedEventArgs("AngleCorrection"));
            }
        }

        /// <summary>
        /// These start at the enum defaults, so a constructor argument equal to the default leaves
        /// the field as it is and raises no notification.
        /// </summary>
        private PathCorrectionType _pathCorrection;
        private AngleCorrectionType _angleCorrection;

        #region CTOR
        /// <summary>
        /// Wraps the minimum and maximum accessors in a full boundary and the resolution accessor
        /// in a fixed resolution before passing them to the base.
        /// </summary>
        [Obsolete("Should use ctor with full arguments (boundaries, resolution, valueAccessor, readOnlyAccessir, unitType, debugInformation, notificationLock, pathCorrection, angleCorrection).")]
        public UltrasoundBoundedValue(IValueAccessor<T> minimumAccessor,
            IValueAccessor<T> maximumAccessor, IValueAccessor<T> valueAccessor, IValueAccessor<T> resolutionAccessor,
            IValueAccessor<bool> readOnlyAccessor, UnitType unitType = default(UnitType), PathCorrectionType pathCorrection = PathCorrectionType.Full,
            AngleCorrectionType angleCorrection = AngleCorrectionType.None)
            : base(
            new FullBoundaryDelegated<T>(minimumAccessor, maximumAccessor),
            new FixedResolutionDelegated<T>(resolutionAccessor),
            valueAccessor,
            readOnlyAccessor, unitType, new DebugInformation(0, ".ctor"))
        {
            PathCorrection = pathCorrection;
            AngleCorrection = angleCorrection;
        }

        public UltrasoundBoundedValue(Boundary<T> boundaries, Resolution<T> resolution, IValueAccessor<T> valueAccessor, IValueAccessor<bool> isReadOnlyAccessor,
            UnitType unitType, DebugInformation debugInfromation, INotificationLock notificationLock = null, PathCorrectionType pathCorrection = PathCorrectionType.Full,
            AngleCorrectionType angleCorrection = AngleCorrectionType.None)
            : base(boundaries, resolution, valueAccessor, isReadOnlyAccessor, unitType, debugInfromation, notificationLock)
        {
                PathCorrection = pathCorrection;
                AngleCorrection = angleCorrection;
        }
        #endregion CTOR

        #region Methods

        public void SetPathCorrection(PathCorrectionType pathCorrection)
        {
            if (PathCorrection == pathCorrection)
            {
                return;
            }

            // Conversion needs the old PathCorrection, so it runs before the property is
            // overwritten. Because PathCorrection is set before Value, listeners learn of the new
            // correction before the converted value arrives.
            T convertedValue = ConversionUtils.Convert(Value, PathCorrection, pathCorrection);
            
            PathCorrection = pathCorrection;
            Value = convertedValue;
        }

        /// <summary>
        /// The angle and angleUnit arguments feed the conversion. With convertValue false, only the
        /// correction is switched and Value keeps its number.
        /// </summary>
        public void SetAngleCorrection(AngleCorrectionType angleCorrection, T angle, UnitType angleUnit, bool convertValue = true)
        {
            if (AngleCorrection == angleCorrection)
            {
                return;
            }

            if (convertValue)
            {
                T convertedValue = ConversionUtils.Convert(Value, AngleCorrection, angleCorrection, angle, angleUnit);

                AngleCorrection = angleCorrection;
                Value = convertedValue;
            }
            else
            {
                AngleCorrection = angleCorrection;
            }
        }

        public void SetUnit(UnitType unit, T velocity, UnitType velocityUnit)
        {
            if (Unit == unit)
            {
                return;
            }

            // The velocity and its unit are passed to the conversion together with the old and new
            // units.
            T convertedValue = ConversionUtils.Convert(Value, Unit, unit, velocity, velocityUnit);

            Unit = unit;
            Value = convertedValue;
        }

        public void SetUnit(UnitType unit)
        {
            if (Unit == unit)
            {
                return;
            }

            // This overload converts through UnitUtils without any velocity, unlike the overload
            // above.
            T convertedValue = UnitUtils.Convert(Value, Unit, unit);

            Unit = unit;
            Value = convertedValue;
        }
        #endregion Methods
    }
}
