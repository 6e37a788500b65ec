/*
 * Compares profiling accumulations with baseline accumulations and returns the differences as
 * (message, (report value, baseline value)) tuples. The public maximum and minimum entry points
 * both lead to one per-accumulation routine. That routine checks Count, Maximum, Minimum, Total
 * and Average through BaselineComparer, passing a flag that is true for the maximum variant and
 * false for the minimum one. A dictionary-level routine matches accumulations by key and hands
 * each matched pair to a comparison delegate supplied by the caller. The class is marked obsolete.
 */
using System;
using System.Collections.Generic;

namespace Minoza.DiagnosticFoundation.Profiling
{
    [Obsolete("Should use MappedFunctionsComparer instead. No more xml baselines will be supported.")]
    public static class BaselineExtension
    {
        private const string OutputInfo = "Performance has changed ---";

        /// <summary>
        /// Walks the baseline keys, not the report keys. A key found only in the report shows up
        /// only through the count-mismatch entry, while a key found only in the baseline gets its
        /// own entry. For example, report {A,B,C} against baseline {A,B} yields the count entry
        /// ("3","2") plus the delegate's results for A and B.
        /// </summary>
        private static List<Tuple<string, Tuple<string, string>>> CompareToBaseline(this Dictionary<string, IReadOnlyAccumulation> collection, Dictionary<string, IReadOnlyAccumulation> baselineAccumulations, Func<IReadOnlyAccumulation, IReadOnlyAccumulation, List<Tuple<string, Tuple<string, string>>>> compareToBaseline)
        {
            List<Tuple<string, Tuple<string, string>>> result = new List<Tuple<string, Tuple<string, string>>>();

            if (collection.Count != baselineAccumulations.Count)
            {
                Tuple<string, string> tuple = new Tuple<string, string>(collection.Count.ToString(), baselineAccumulations.Count.ToString());
                Tuple<string, Tuple<string, string>> tp = new Tuple<string, Tuple<string, string>>("Accumulation number in report and baseline are not equal", tuple);
                result.Add(tp);
            }

            foreach (KeyValuePair<string, IReadOnlyAccumulation> pair in baselineAccumulations)
            {
                if (!collection.ContainsKey(pair.Key))
                {
                    // A missing accumulation is recorded with the fixed pair ("not found",
                    // "normal") instead of numbers.
                    Tuple <string, string> values = new Tuple<string, string>("not found", "normal");
                    Tuple<string, Tuple<string, string>> tp = new Tuple<string, Tuple<string, string>>(String.Format("unable to find accumulation: <{0}> in report", pair.Key), values);
                    result.Add(tp);
                }
                else
                {
                    IReadOnlyAccumulation reportAccumulation = collection[pair.Key];
                    result.AddRange(compareToBaseline(reportAccumulation, pair.Value));
                }
            }

            return result;
        }

        /// <summary>
        /// These dictionary-bound overloads ignore the collection argument and forward to the
        /// public per-accumulation comparison of the same name.
        /// </summary>
        private static List<Tuple<string, Tuple<string, string>>> CompareToBaselineMaximum(this Dictionary<string, IReadOnlyAccumulation> collection, IReadOnlyAccumulation reportAccumulation, IReadOnlyAccumulation baselineAccumulation)
        {
            return CompareToBaselineMaximum(reportAccumulation, baselineAccumulation);
        }

        private static List<Tuple<string, Tuple<string, string>>> CompareToBaselineMinimum(this Dictionary<string, IReadOnlyAccumulation> collection, IReadOnlyAccumulation reportAccumulation, IReadOnlyAccumulation baselineAccumulation)
        {
            return CompareToBaselineMinimum(reportAccumulation, baselineAccumulation);
        }

        public static List<Tuple<string, Tuple<string, string>>> CompareToBaselineMaximum(this IReadOnlyAccumulation accumulation, IReadOnlyAccumulation baselineAccumulation)
        {
            return CompareToBaseline(accumulation, baselineAccumulation, true);
        }

        public static List<Tuple<string, Tuple<string, string>>> CompareToBaselineMinimum(this IReadOnlyAccumulation accumulation, IReadOnlyAccumulation baselineAccumulation)
        {
            return CompareToBaseline(accumulation, baselineAccumulation, false);
        }

        /// <summary>
        /// The baseline's Name labels every message. The five statistics are appended in a fixed
        /// order (Count, Maximum, Minimum, Total, Average), so entries for one accumulation appear
        /// in that order in the list.
        /// </summary>
        private static List<Tuple<string, Tuple<string, string>>> CompareToBaseline(this IReadOnlyAccumulation accumulation, IReadOnlyAccumulation baselineAccumulation, bool isCompareToMax)
        {
            List<Tuple<string, Tuple<string, string>>> items = new List<Tuple<string, Tuple<string, string>>>();
            var name = baselineAccumulation.Name;
            items.AddRange(BaselineComparer.CompareTo(accumulation.Count, baselineAccumulation.Count, "Count", String.Format("of branch [{0}] in Accumulation/TimerAccmulation", name), OutputInfo, isCompareToMax));
            items.AddRange(BaselineComparer.CompareTo(accumulation.Maximum, baselineAccumulation.Maximum, "Maximum", String.Format("of branch [{0}] in Accumulation/TimerAccmulation", name), OutputInfo, isCompareToMax));
            items.AddRange(BaselineComparer.CompareTo(accumulation.Minimum, baselineAccumulation.Minimum, "Minimum", String.Format("of branch [{0}] in Accumulation/TimerAccmulation", name), OutputInfo, isCompareToMax));
            items.AddRange(BaselineComparer.CompareTo(accumulation.Total, baselineAccumulation.Total, "Total", String.Format("of branch [{0}] in Accumulation/TimerAccmulation", name), OutputInfo, isCompareToMax));
            items.AddRange(BaselineComparer.CompareTo(accumulation.Average, baselineAccumulation.Average, "Average", String.Format("of branch [{0}] in Accumulation/TimerAccmulation", name), OutputInfo, isCompareToMax));
            return items;
        }
    }
}
