/*
 * Shared, ready-made converters for frequency, length, time and speed, each built from two
 * UnitUtils.Convert calls with the unit arguments in opposite order, so ConvertBack reverses
 * Convert. SimpleValueProperty applies Convert when a value is written and ConvertBack when it is
 * read, so each field links a shown unit to a stored one. The fields hold no state beyond their
 * two delegates and are shared by every caller.
 */
using System;
using System.Text;
using BaseUtil.Net;
using Minoza.Model.Tool.Converter;
using BaseUtil.Net.Lock;
using BaseUtil.Net.Unit;

namespace Minoza.Model.Tool
{
    public static class Converters
    {
        /// <summary>
        /// DelegatedConverter takes convertBack first, so in every field the first lambda is
        /// ConvertBack; the Convert lambda passes the unit named first in the field name, here
        /// Megahertz, ahead of the second.
        /// </summary>
        public static readonly IConverter<double, double> MegaHertzToHertz = new DelegatedConverter<double, double>(value => UnitUtils.Convert(value, UnitType.Hertz, UnitType.Megahertz), value => UnitUtils.Convert(value, UnitType.Megahertz, UnitType.Hertz));
        public static readonly IConverter<double, double> InchToMeter = new DelegatedConverter<double, double>(value => UnitUtils.Convert(value, UnitType.Meter, UnitType.Inch), value => UnitUtils.Convert(value, UnitType.Inch, UnitType.Meter));
        public static readonly IConverter<double, double> InchToMillimeter = new DelegatedConverter<double, double>(value => UnitUtils.Convert(value, UnitType.Millimeter, UnitType.Inch), value => UnitUtils.Convert(value, UnitType.Inch, UnitType.Millimeter));
        public static readonly IConverter<double, double> MillimeterToMeter = new DelegatedConverter<double, double>(value => UnitUtils.Convert(value, UnitType.Meter, UnitType.Millimeter), value => UnitUtils.Convert(value, UnitType.Millimeter, UnitType.Meter));
        public static readonly IConverter<double, double> MicrosecondToSecond = new DelegatedConverter<double, double>(value => UnitUtils.Convert(value, UnitType.Second, UnitType.Microsecond), value => UnitUtils.Convert(value, UnitType.Microsecond, UnitType.Second));
        public static readonly IConverter<double, double> InchPerMicrosecondToMeterPerSecond = new DelegatedConverter<double, double>(value => UnitUtils.Convert(value, UnitType.MeterPerSecond, UnitType.InchPerMicrosecond), value => UnitUtils.Convert(value, UnitType.InchPerMicrosecond, UnitType.MeterPerSecond));
        /// <summary>
        /// Unlike the others, this Convert lambda goes from Second to the smaller Millisecond.
        /// </summary>
        public static readonly IConverter<double, double> SecondToMillisecond = new DelegatedConverter<double, double>(value => UnitUtils.Convert(value, UnitType.Millisecond, UnitType.Second), value => UnitUtils.Convert(value, UnitType.Second, UnitType.Millisecond));

    }
}
