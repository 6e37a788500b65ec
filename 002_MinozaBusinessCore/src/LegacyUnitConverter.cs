/*
 * Converts ultrasound values between the legacy unit, which these methods treat as microseconds,
 * and either tenth-of-nanosecond time or millimetre depth. The four plain legacy methods forward
 * to private helpers, while the gate-mode and seconds methods call ConversionUtils.Convert
 * directly. Time-only conversions use UnitUtils.Convert and need no velocity or angle. Depth
 * conversions take the refracted angle in degrees, but the unit attached to velocity differs
 * between methods, so callers must supply matching values. No state is shared between calls.
 */
using BaseUtil.Net.Unit;
using System;
using UltrasoundFoundation;

namespace Minoza.BusinessCore
{
	public static class LegacyUnitConverter
    {
        /// <summary>
        /// A factor of 10,000 separates the two units, so 25000 tenths of a nanosecond become 2.5
        /// microseconds.
        /// </summary>
        public static double ConvertFromTimeToLegacyUltrasoundUnit(double valueInTenthOfns)
        {
            return ConvertTenthOfNanosecondToMicrosecond(valueInTenthOfns);
        }

        public static double ConvertToTimeFromLegacyUltrasoundUnit(double valueFromLegacy)
        {
            return ConvertMicrosecondToTenthOfNanosecond(valueFromLegacy);
        }

        /// <summary>
        /// Velocity is passed on tagged as metres per second here. The gate-mode methods tag it as
        /// millimetres per microsecond, so the same number gives different depths in the two
        /// families.
        /// </summary>
        public static double ConvertToDepthFromLegacyUltrasoundUnit(double valueInLegacyUnit, double refractedAngle, double velocity)
        {
            return ConvertMicrosecondToDepthMillimeter(valueInLegacyUnit, refractedAngle, velocity);
        }

        public static double ConvertFromDepthToLegacyUltrasoundUnit(double valueInmm, double refractedAngle, double velocity)
        {
            return ConvertDepthMillimeterToMicrosecond(valueInmm, refractedAngle, velocity);
        }

        public static double ConvertToDepthFromGateModeAndLegacyUltrasoundUnit(double valueInLegacyUnit, double refractedAngle, double velocity, GateConfigurationType gateConfiguration)
        {
            // Only a TrueDepth gate puts angle correction on the legacy-unit side, and every other
            // configuration uses none. The millimetre side is always tagged Half path correction
            // with TrueDepth angle correction.
            AngleCorrectionType angleCorrection = gateConfiguration == GateConfigurationType.TrueDepth ? AngleCorrectionType.TrueDepth : AngleCorrectionType.None;
            return ConversionUtils.Convert<double>(valueInLegacyUnit, UnitType.Microsecond, PathCorrectionType.Full, angleCorrection, UnitType.Millimeter, PathCorrectionType.Half, AngleCorrectionType.TrueDepth, velocity, UnitType.MillimeterPerMicrosecond, refractedAngle, UnitType.Degree);
        }

        public static double ConvertFromDepthToGateModeAndLegacyUltrasoundUnit(double valueInDepth, double refractedAngle, double velocity, GateConfigurationType gateConfiguration)
        {
            AngleCorrectionType angleCorrection = gateConfiguration == GateConfigurationType.TrueDepth ? AngleCorrectionType.TrueDepth : AngleCorrectionType.None;
            // Uses the same arguments as the reverse method with source and target swapped, so
            // both methods must be changed together to keep them inverse for the same gate, angle
            // and velocity.
            return ConversionUtils.Convert<double>(valueInDepth, UnitType.Millimeter, PathCorrectionType.Half, AngleCorrectionType.TrueDepth, UnitType.Microsecond, PathCorrectionType.Full, angleCorrection, velocity, UnitType.MillimeterPerMicrosecond, refractedAngle, UnitType.Degree);
        }

        public static long ConvertToTimeFromGateModeAndLegacyUltrasoundUnit(double valueInLegacyUnit, double refractedAngle, double velocity, GateConfigurationType gateConfiguration)
        {
            AngleCorrectionType angleCorrection = gateConfiguration == GateConfigurationType.TrueDepth ? AngleCorrectionType.TrueDepth : AngleCorrectionType.None;
            // Math.Round defaults to banker's rounding, so a result of 12.5 tenths of a nanosecond
            // becomes 12, not 13, before the cast to long.
            return (long)Math.Round(ConversionUtils.Convert<double>(valueInLegacyUnit, UnitType.Microsecond, PathCorrectionType.Full, angleCorrection, UnitType.TenthOfNanosecond, PathCorrectionType.Full, AngleCorrectionType.None, velocity, UnitType.MillimeterPerMicrosecond, refractedAngle, UnitType.Degree));
        }

        public static double ConvertFromTimeToGateModeAndLegacyUltrasoundUnit(double valueInTenthOfNanosec, double refractedAngle, double velocity, GateConfigurationType gateConfiguration)
        {
            AngleCorrectionType angleCorrection = gateConfiguration == GateConfigurationType.TrueDepth ? AngleCorrectionType.TrueDepth : AngleCorrectionType.None;
            // Angle correction is applied only to the microsecond target, mirroring the reverse
            // conversion; unlike that method, this one returns an unrounded double.
            return ConversionUtils.Convert<double>(valueInTenthOfNanosec, UnitType.TenthOfNanosecond, PathCorrectionType.Full, AngleCorrectionType.None, UnitType.Microsecond, PathCorrectionType.Full, angleCorrection, velocity, UnitType.MillimeterPerMicrosecond, refractedAngle, UnitType.Degree);
        }

        public static double ConvertToDepthMillimetersFromSeconds(double valueInSeconds, double refractedAngle, double velocity)
        {
            // Takes its input in seconds but expects velocity in millimetres per microsecond, and
            // tags the depth side the same way as the other depth conversions.
            return ConversionUtils.Convert<double>(valueInSeconds, UnitType.Second, PathCorrectionType.Full, AngleCorrectionType.None, UnitType.Millimeter, PathCorrectionType.Half, AngleCorrectionType.TrueDepth, velocity, UnitType.MillimeterPerMicrosecond, refractedAngle, UnitType.Degree);
        }

        /// <summary>
        /// Reached only through ConvertFromDepthToLegacyUltrasoundUnit. Unlike the gate-mode
        /// version, it never angle-corrects the microsecond side.
        /// </summary>
        static double ConvertDepthMillimeterToMicrosecond(double valueInmm, double refractedAngle, double velocity)
        {
            return ConversionUtils.Convert<double>(valueInmm, UnitType.Millimeter, PathCorrectionType.Half, AngleCorrectionType.TrueDepth, UnitType.Microsecond, PathCorrectionType.Full, AngleCorrectionType.None, velocity, UnitType.MeterPerSecond, refractedAngle, UnitType.Degree);
        }

        static double ConvertMicrosecondToDepthMillimeter(double valueInMicrosec, double refractedAngle, double velocity)
        {
            return ConversionUtils.Convert<double>(valueInMicrosec, UnitType.Microsecond, PathCorrectionType.Full, AngleCorrectionType.None, UnitType.Millimeter, PathCorrectionType.Half, AngleCorrectionType.TrueDepth, velocity, UnitType.MeterPerSecond, refractedAngle, UnitType.Degree);
        }

        static double ConvertMicrosecondToTenthOfNanosecond(double valueInMicrosec)
        {
            return UnitUtils.Convert(valueInMicrosec, UnitType.Microsecond, UnitType.TenthOfNanosecond);
        }

        static double ConvertTenthOfNanosecondToMicrosecond(double valueInTenthOfNanosec)
        {
            return UnitUtils.Convert(valueInTenthOfNanosec, UnitType.TenthOfNanosecond, UnitType.Microsecond);
        }
    }
}
