using System;
using System.Collections.Generic;
using System.Globalization;

namespace Minoza.DiagnosticFoundation
{
    /// <summary>
    /// Compares a measured value with its baseline. With isCompareToMax the baseline is an upper
    /// bound, otherwise a lower bound; only a value past its bound gives an entry, made of a
    /// message and the (value, baseline) pair as text.
    /// </summary>
    public static class BaselineComparer
    {
        public static List<Tuple<string, Tuple<string, string>>> CompareTo<T>(T value, T baseline, string what, string where, string info, bool isCompareToMax) where T : IComparable<T>
        {
            var result = new List<Tuple<string, Tuple<string, string>>>();
            var comparison = value.CompareTo(baseline);
            if (isCompareToMax ? comparison > 0 : comparison < 0)
            {
                var message = $"{info} {what} {where} is {(isCompareToMax ? "above" : "below")} the baseline";
                var values = new Tuple<string, string>(Convert.ToString(value, CultureInfo.InvariantCulture), Convert.ToString(baseline, CultureInfo.InvariantCulture));
                result.Add(new Tuple<string, Tuple<string, string>>(message, values));
            }
            return result;
        }
    }
}
