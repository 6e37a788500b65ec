namespace UltrasoundFoundation
{
    using System;

    using BaseUtil.Net.Unit;

    /// <summary>
    /// Utility class that allows conversions between different values.
    /// </summary>
    public static class ConversionUtils
    {
        /// <summary>
        /// Get the correction factor to convert between path corrections.
        /// </summary>
        /// <param name="fromCorrection">Target correction type.</param>
        /// <param name="toCorrection">Result correction type.</param>
        /// <returns>Correction factor to convert from <paramref name="fromCorrection"/> to <paramref name="toCorrection"/>.</returns>
        /// <remarks>
        /// <para>
        /// Geometric correction (e.g. <see cref="PathCorrectionType.Full"/>) refers to the correction that must be applied
        /// when the beam is moving between two tissue interfaces. Since the beam that is reflected back must traverse the
        /// space twice, this correction is typically used to create the image. However, <see cref="PathCorrectionType.Half"/>
        /// reflects the correction that must be applied to the value to account for the true distance between the source and
        /// the interfaces (i.e. no return trip).
        /// </para>
        /// </remarks>
        private static T GetPathCorrectionFactor<T>(PathCorrectionType fromCorrection, PathCorrectionType toCorrection)
        {
            // The factor stays 1.0 when both sides use the same correction.
            double value = 1.0;
            if (fromCorrection == PathCorrectionType.Full && toCorrection == PathCorrectionType.Half)
            {
                // A full path covers the distance twice, so halving gives the one-way value. For
                // example, a 10 mm full path is 5 mm single.
                value = 0.5;
            }
            else if (fromCorrection == PathCorrectionType.Half && toCorrection == PathCorrectionType.Full)
            {
                // This is the inverse of the case above, so a 5 mm single path is 10 mm full.
                value = 2.0;
            }
            else if (fromCorrection != toCorrection)
            {
                // Any other pair of different correction types has no defined factor and is
                // rejected rather than passed through unchanged.
                throw new NotImplementedException(string.Format("Cannot convert path correction from {0} to {1}.", fromCorrection.ToString(), toCorrection.ToString()));
            }

            // Convert.ChangeType needs T to be an IConvertible numeric type. Otherwise it throws
            // InvalidCastException at runtime.
            return (T)System.Convert.ChangeType(value, typeof(T));
        }

        /// <summary>
        /// Get the conversion factor to go from one unit to another.
        /// </summary>
        /// <remarks>
        /// Units of the same category are converted directly; time and length units are converted via the provided velocity.
        /// </remarks>
        /// <typeparam name="T">Type of conversion factors.</typeparam>
        /// <param name="from">Type of the source unit.</param>
        /// <param name="to">Type of the result unit.</param>
        /// <param name="velocity">Value of the speed of sound for use in conversion between time and length units.</param>
        /// <param name="velocityType">Type of the units for the speed of sound value.</param>
        /// <returns>Conversion factor to go from <paramref name="from"/> to <paramref name="to"/>.</returns>
        /// <exception cref="NotImplementedException">When conversion from <paramref name="from"/> to <paramref name="to"/> is not supported.</exception>
        private static T GetUnitConversionFactor<T>(UnitType from, UnitType to, T velocity, UnitType velocityType)
        {
            // The category decides the route: the same category converts directly, and time to or
            // from length goes through the velocity.
            UnitCategory fromCategory = UnitUtils.GetUnitTypeCategory(from);
            UnitCategory toCategory = UnitUtils.GetUnitTypeCategory(to);

            // If it is the same category, let the unit conversion utility handle it.
            if (fromCategory == toCategory)
            {
                // Any shared category takes this route, including categories other than time and
                // length.
                return (T)System.Convert.ChangeType(UnitUtils.GetConversionFactor(from, to), typeof(T));
            }
            else if (fromCategory == UnitCategory.Time && toCategory == UnitCategory.Length
                  || fromCategory == UnitCategory.Length && toCategory == UnitCategory.Time)
            {
                // Here the velocity unit decides which time and length units act as the
                // intermediate steps.
                return GetTimeLengthConversionFactor<T>(fromCategory, toCategory, from, to, velocity, velocityType);
            }
            else
            {
                // Mixed categories other than time and length have no defined factor.
                throw new NotImplementedException(string.Format("Cannot convert time-length unit from {0} to {1}.", from.ToString(), to.ToString()));
            }
        }

        /// <summary>
        /// Retrieves the conversion factor from an incompatible time / length value to one that is compatible via the provided velocity.
        /// </summary>
        /// <param name="fromCategory">Type of the source unit category.</param>
        /// <param name="toCategory">Type of the result unit category.</param>
        /// <param name="from">Type of the source unit.</param>
        /// <param name="to">Type of the result unit.</param>
        /// <param name="velocity">Value of the speed of sound for use in conversion between time and length units.</param>
        /// <param name="velocityType">Type of the units for the speed of sound value.</param>
        /// <returns>Conversion factor to go from <paramref name="from"/> to <paramref name="to"/>.</returns>
        private static T GetTimeLengthConversionFactor<T>(UnitCategory fromCategory, UnitCategory toCategory, UnitType from, UnitType to, T velocity, UnitType velocityType)
        {
            // dynamic lets the arithmetic on a generic T resolve at runtime, since C# has no
            // numeric constraint for generics.
            dynamic conversionFactor;
            // The mapping gives the time and length units the velocity is expressed in. Both legs
            // convert through them so that the units of the velocity cancel.
            var velocityMapping = UnitUtils.GetVelocityInformation(velocityType);
            if (fromCategory == UnitCategory.Time && toCategory == UnitCategory.Length)
            {
                // Time to length: convert the source time into the velocity's time unit, multiply
                // by the velocity, then convert the length from the velocity's length unit into
                // the target. For example, with a velocity of 1540 m/s, 1 s gives 1540 m.
                conversionFactor = UnitUtils.GetConversionFactor(from, velocityMapping.TimeType);
                // Note: dynamics must be cast as convertible for multiplication, so cast back to object
                conversionFactor = (object)(conversionFactor * UnitUtils.GetConversionFactor(velocityMapping.LengthType, to));
                conversionFactor = (object)(conversionFactor * velocity);
            }
            else if (fromCategory == UnitCategory.Length && toCategory == UnitCategory.Time)
            {
                // Length to time runs in the same order but divides by the velocity. At 1540 m/s,
                // 1540 m gives 1 s.
                conversionFactor = UnitUtils.GetConversionFactor(from, velocityMapping.LengthType);
                // Note: dynamics must be cast as convertible for multiplication, so cast back to object
                conversionFactor = (object)(conversionFactor * UnitUtils.GetConversionFactor(velocityMapping.TimeType, to));
                // A velocity of zero gives infinity for floating-point T, or throws
                // DivideByZeroException for integral T.
                conversionFactor = (object)(conversionFactor / velocity);
            }
            else
            {
                // Callers only reach this method with time and length in either order, so this
                // branch guards against direct misuse.
                throw new NotImplementedException(string.Format("Cannot convert time-length value from {0} to {1}.", from.ToString(), to.ToString()));
            }

            // This is an unboxing cast, so the runtime type produced by the dynamic arithmetic
            // must be exactly T. If it is not, the cast throws InvalidCastException.
            return (T)conversionFactor;
        }

        /// <summary>
        /// Retrieve a correction factor for angle correction between angle corrections.
        /// </summary>
        /// <typeparam name="T">Type of the conversion between angles.</typeparam>
        /// <param name="fromCorrection">Type of the source angle correction.</param>
        /// <param name="toCorrection">Type of the result angle correction.</param>
        /// <param name="angle">Value of the angle to apply correction with.</param>
        /// <param name="angleUnit">Type of the unit of the angle value.</param>
        /// <returns>Conversion factor to go from <paramref name="fromCorrection"/> to <paramref name="toCorrection"/> using the provided angle.</returns>
        private static T GetAngleCorrectionFactor<T>(AngleCorrectionType fromCorrection, AngleCorrectionType toCorrection, T angle, UnitType angleUnit)
        {
            // The angle is normalised to radians because Math.Cos expects radians.
            double angleAsTrig = (dynamic)UnitUtils.Convert(angle, angleUnit, UnitType.Radian);
            double value = 1.0;
            if (fromCorrection == AngleCorrectionType.None && toCorrection == AngleCorrectionType.TrueDepth)
            {
                // Projecting along the beam onto depth multiplies by cos. At 60 degrees the factor
                // is 0.5.
                value = Math.Cos(angleAsTrig);
            }
            else if (fromCorrection == AngleCorrectionType.TrueDepth && toCorrection == AngleCorrectionType.None)
            {
                // This is the inverse projection. At 60 degrees the factor is 2, and it grows
                // without bound as the angle approaches 90 degrees, where cos becomes 0.
                value = 1.0 / Math.Cos(angleAsTrig);
            }
            else if (fromCorrection != toCorrection)
            {
                throw new NotImplementedException(string.Format("Cannot convert angle correction from {0} to {1}.", fromCorrection.ToString(), toCorrection.ToString()));
            }

            // Same ChangeType conversion rule as for the path factor.
            return (T)System.Convert.ChangeType(value, typeof(T));
        }

        /// <summary>
        /// Retrieves the conversion factor between two values that could be units or corrections.
        /// </summary>
        /// <typeparam name="T">Type of the conversion factor.</typeparam>
        /// <param name="from">Unit of the source value.</param>
        /// <param name="pathCorrectionFrom">Path correction of the source value.</param>
        /// <param name="angleCorrectionFrom">Angle correction of the source value.</param>
        /// <param name="to">Unit of the result value.</param>
        /// <param name="pathCorrectionTo">Path correction of the result value.</param>
        /// <param name="angleCorrectionTo">Angle correction of the result value.</param>
        /// <param name="velocity">Value of the speed of sound to use in conversion between time and length.</param>
        /// <param name="velocityUnit">Unit of the value of the speed of sound.</param>
        /// <param name="angle">Value of the angle to use when applying angle correction.</param>
        /// <param name="angleUnit">Unit of the value of the angle.</param>
        /// <returns>Conversion factor to go from the source to result value.</returns>
        public static T GetConversionFactor<T>(
            UnitType from,
            PathCorrectionType pathCorrectionFrom,
            AngleCorrectionType angleCorrectionFrom,
            UnitType to,
            PathCorrectionType pathCorrectionTo,
            AngleCorrectionType angleCorrectionTo,
            T velocity,
            UnitType velocityUnit,
            T angle,
            UnitType angleUnit)
        {
            // All three factors are always computed, so an unsupported unit, path or angle pair
            // throws even when only one of them differs.
            dynamic unitFactor = GetUnitConversionFactor<T>(from, to, velocity, velocityUnit);
            dynamic pathFactor = GetPathCorrectionFactor<T>(pathCorrectionFrom, pathCorrectionTo);
            dynamic angleFactor = GetAngleCorrectionFactor<T>(angleCorrectionFrom, angleCorrectionTo, angle, angleUnit);

            // The factors are independent, so their order does not matter. For example, full to
            // single (0.5) times no angle correction to true depth at 60 degrees (0.5) gives 0.25,
            // times the unit factor.
            return (T)(unitFactor * pathFactor * angleFactor);
        }

        /// <summary>
        /// Convert a value from <paramref name="from"/> to <paramref name="to"/> unit types.
        /// </summary>
        /// <typeparam name="T">Type of the conversion factor.</typeparam>
        /// <param name="value">Value to convert.</param>
        /// <param name="from">Unit of the source value.</param>
        /// <param name="pathCorrectionFrom">Path correction of the source value.</param>
        /// <param name="angleCorrectionFrom">Angle correction of the source value.</param>
        /// <param name="to">Unit of the result value.</param>
        /// <param name="pathCorrectionTo">Path correction of the result value.</param>
        /// <param name="angleCorrectionTo">Angle correction of the result value.</param>
        /// <param name="velocity">Value of the speed of sound to use in conversion between time and length.</param>
        /// <param name="velocityUnit">Unit of the value of the speed of sound.</param>
        /// <param name="angle">Value of the angle to use when applying angle correction.</param>
        /// <param name="angleUnit">Unit of the value of the angle.</param>
        /// <returns>Converted <paramref name="value"/>.</returns>
        public static T Convert<T>(
            T value,
            UnitType from,
            PathCorrectionType pathCorrectionFrom,
            AngleCorrectionType angleCorrectionFrom,
            UnitType to,
            PathCorrectionType pathCorrectionTo,
            AngleCorrectionType angleCorrectionTo,
            T velocity,
            UnitType velocityUnit,
            T angle,
            UnitType angleUnit)
        {
            // If the units and corrections are equal, no need to do any conversion.
            if (from == to && pathCorrectionFrom == pathCorrectionTo && angleCorrectionFrom == angleCorrectionTo)
            {
                // The shortcut skips all factor lookups, so unsupported pairs are never checked
                // when nothing changes.
                return value;
            }

            // Dynamics are needed for multiplication because we aren't sure which types we'll be referencing until runtime
            dynamic conversionFactor = GetConversionFactor<double>(from, pathCorrectionFrom, angleCorrectionFrom, to, pathCorrectionTo, angleCorrectionTo, System.Convert.ToDouble(velocity), velocityUnit, System.Convert.ToDouble(angle), angleUnit);
            // Multiplying T by the factor through dynamic means that for integral T the result is
            // truncated toward zero.
            return (T)(value * conversionFactor);
        }

        /// <summary>
        /// Convert a value between geometric correction types.
        /// </summary>
        /// <typeparam name="T">Type of the conversion factor.</typeparam>
        /// <param name="value">Value to convert.</param>
        /// <param name="pathCorrectionFrom">Path correction of the source value.</param>
        /// <param name="pathCorrectionTo">Path correction of the result value.</param>
        /// <returns>Converted <paramref name="value"/>.</returns>
        public static T Convert<T>(
            T value,
            PathCorrectionType pathCorrectionFrom,
            PathCorrectionType pathCorrectionTo)
        {
            // Equal correction types return the value untouched, with no cast round trip.
            if (pathCorrectionFrom == pathCorrectionTo)
            {
                return value;
            }

            dynamic conversionFactor = GetPathCorrectionFactor<double>(pathCorrectionFrom, pathCorrectionTo);
            // For integral T, halving rounds down, so 7 full gives 3 single.
            return (T)(value * conversionFactor);
        }

        /// <summary>
        /// Convert a value between angle correction types.
        /// </summary>
        /// <typeparam name="T">Type of the conversion factor.</typeparam>
        /// <param name="value">Value to convert.</param>
        /// <param name="angleCorrectionFrom">Angle correction of the source value.</param>
        /// <param name="angleCorrectionTo">Angle correction of the result value.</param>
        /// <param name="angle">Value of the angle to use when applying angle correction.</param>
        /// <param name="angleUnit">Unit of the value of the angle.</param>
        /// <returns>Converted <paramref name="value"/>.</returns>
        public static T Convert<T>(
            T value,
            AngleCorrectionType angleCorrectionFrom,
            AngleCorrectionType angleCorrectionTo,
            T angle,
            UnitType angleUnit)
        {
            // Equal types return early without converting the angle, so the angle value is ignored
            // in that case.
            if (angleCorrectionFrom == angleCorrectionTo)
            {
                return value;
            }

            dynamic conversionFactor = GetAngleCorrectionFactor<double>(angleCorrectionFrom, angleCorrectionTo, System.Convert.ToDouble(angle), angleUnit);
            // For integral T, the product is cast back and truncated, so a result such as 10 × 0.5
            // = 5 is exact but 7 × 0.5 gives 3.
            return (T)(value * conversionFactor);
        }

        /// <summary>
        /// Convert a value between units.
        /// </summary>
        /// <typeparam name="T">Type of the value will conversion factor.</typeparam>
        /// <param name="value">Value to convert.</param>
        /// <param name="unitFrom">Unit of the source value.</param>
        /// <param name="unitTo">Unit of the result value.</param>
        /// <param name="velocity">Value of the speed of sound to use in conversion between time and length.</param>
        /// <param name="velocityUnit">Unit of the value of the speed of sound.</param>
        /// <returns>Converted <paramref name="value"/>.</returns>
        public static T Convert<T>(
            T value,
            UnitType unitFrom,
            UnitType unitTo,
            T velocity,
            UnitType velocityUnit)
        {
            // Only the unit is compared here. Path and angle corrections are not handled by this
            // overload.
            if (unitFrom == unitTo)
            {
                return value;
            }

            // Dynamics are needed for multiplication because we aren't sure which types we'll be referencing until runtime
            dynamic conversionFactor = GetUnitConversionFactor<double>(unitFrom, unitTo, System.Convert.ToDouble(velocity), velocityUnit);
            // For integral T, the product is cast back and truncated, so 1500 mm gives 1 m.
            return (T)(value * conversionFactor);
        }

        /// <summary>
        /// Check whether it is possible to convert between units.
        /// </summary>
        /// <param name="from">Unit to check for compatibility.</param>
        /// <param name="to">Unit to check for compatibility.</param>
        /// <returns>True if conversion is possible, false otherwise.</returns>
        public static bool IsConversionPossible(UnitType from, UnitType to)
        {
            // Time and length are reported as convertible in any direction, given a velocity.
            // Every other pair is left to UnitUtils.
            UnitCategory fromCategory = UnitUtils.GetUnitTypeCategory(from);
            UnitCategory toCategory = UnitUtils.GetUnitTypeCategory(to);

            // This answer covers units only. Path and angle correction pairs that throw in
            // GetConversionFactor are not checked.
            if ((fromCategory == UnitCategory.Length || fromCategory == UnitCategory.Time)
            && (toCategory == UnitCategory.Length || toCategory == UnitCategory.Time))
            {
                return true;
            }
            else
            {
                return UnitUtils.IsConversionPossible(from, to);
            }
        }
    }
}
