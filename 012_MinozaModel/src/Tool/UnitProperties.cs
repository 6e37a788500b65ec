/*
 * Supplies per-unit presets for editors: step lists, a default step and a decimal count, each
 * chosen by a switch over the unit type. Units without a case throw NotSupportedException. Degree
 * and Millisecond only have a decimal count, so asking for their steps throws. Each default
 * increment below also appears in the matching default list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Unit;

namespace Minoza.Model.Tool
{
    internal static class UnitProperties
    {
        public static IReadOnlyCollection<double> GetDefaultIncrementList(UnitType unitType)
        {
            switch (unitType)
            {
                case UnitType.Decibel:
                    // A new list is built on every call, so callers cannot alter a shared table.
                    return new List<double> { 0.1, 1, 10 };
                case UnitType.Megahertz:
                case UnitType.DecibelPerMeter:
                case UnitType.DecibelPerInch:
                case UnitType.Millimeter:
                    return new List<double> { 0.01, 0.1, 1, 10 };
                case UnitType.Microsecond:
                case UnitType.Inch:
                    return new List<double> { 0.001, 0.005, 0.05, 0.5, 1, 10 };
                case UnitType.MeterPerSecond:
                case UnitType.InchPerSecond:
                case UnitType.MillimeterPerSecond:
                case UnitType.Meter:
                    return new List<double> { 0.01, 0.1, 1, 5, 10, 50 };
                case UnitType.Percent:
                    return new List<double> { 0.1, 1, 5, 10, 50 };
                case UnitType.Second:
                    return new List<double> { 0.1, 1, 5 };
                case UnitType.MillimeterPerMicrosecond:
                    return new List<double> { 0.1, 1, 5, 10, 50 };
                case UnitType.InchPerMicrosecond:
                    return new List<double> { 0.1, 1, 5, 10, 50 };
                default:
                    throw new NotSupportedException($"Invalid or unsupported unit type '{unitType}'.");
            }
        }

        public static IReadOnlyCollection<double> GetDefaultIncrementList(UnitType unitType, double minimumIncrement)
        {
            // The comparison is strict, so a minimum equal to an entry replaces it rather than
            // duplicating it. For example, Millimeter with a minimum of 0.05 gives 0.05, 0.1, 1
            // and 10. A minimum of 20 leaves just 20.
            var incrementList = GetDefaultIncrementList(unitType).Where(increment => increment > minimumIncrement).ToList();
            // The minimum always comes first, even when it is larger than every preset.
            incrementList.Insert(0, minimumIncrement);
            return incrementList;
        }

        /// <summary>
        /// This switch has no Degree or Millisecond case, so those units throw here as well.
        /// </summary>
        public static double GetDefaultIncrement(UnitType unitType)
        {
            switch (unitType)
            {
                case UnitType.Decibel:
                    return 0.1;
                case UnitType.Megahertz:
                case UnitType.DecibelPerMeter:
                case UnitType.DecibelPerInch:
                case UnitType.Millimeter:
                    return 1;
                case UnitType.Microsecond:
                case UnitType.Inch:
                    return 0.05;
                case UnitType.MeterPerSecond:
                case UnitType.InchPerSecond:
                case UnitType.Meter:
                    // MillimeterPerSecond is split off from the other speed units and uses the
                    // smallest step of its list.
                    return 5;
                case UnitType.MillimeterPerSecond:
                    return 0.01;
                case UnitType.MillimeterPerMicrosecond:
                    return 0.1;
                case UnitType.InchPerMicrosecond:
                    return 0.1;
                case UnitType.Second:
                case UnitType.Percent:
                    return 0.1;
                default:
                    throw new NotSupportedException($"Invalid or unsupported unit type '{unitType}'.");
            }
        }

        /// <summary>
        /// This is the only lookup that covers Degree and Millisecond.
        /// </summary>
        public static int GetDefaultDecimalDigitCount(UnitType unitType)
        {
            switch (unitType)
            {
                case UnitType.Decibel:
                    return 1;
                case UnitType.Megahertz:
                case UnitType.DecibelPerMeter:
                case UnitType.DecibelPerInch:
                case UnitType.Millimeter:
                    return 2;
                case UnitType.Microsecond:
                case UnitType.Inch:
                    return 3;
                case UnitType.MeterPerSecond:
                case UnitType.InchPerSecond:
                case UnitType.MillimeterPerSecond:
                case UnitType.Meter:
                    return 2;
                case UnitType.Degree:
                    return 1;
                case UnitType.Millisecond:
                    return 4;
                case UnitType.MillimeterPerMicrosecond:
                    return 1;
                case UnitType.InchPerMicrosecond:
                    return 1;
                case UnitType.Second:
                case UnitType.Percent:
                    return 1;
                default:
                    throw new NotSupportedException($"Invalid or unsupported unit type '{unitType}'.");
            }
        }
    }
}
