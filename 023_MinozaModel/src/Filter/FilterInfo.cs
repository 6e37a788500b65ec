/*
 * Describes a signal filter by type, cutoff and center frequencies and a TOFD flag, held in public
 * mutable fields. Equality allows small floating-point differences through
 * Comparison.AreApproximatelyEqual. GetHashCode returns one constant for every instance, which
 * keeps any two instances that compare equal hashing alike.
 */
using System;

using BaseUtil.Net.Math;

namespace Minoza.Model.Filter
{
    public class FilterInfo : IEquatable<FilterInfo>
    {
        public FilterType Type;
        public double LowerCutoffFrequency;
        public double UpperCutoffFrequency;
        public double CenterFreq;
        public bool HasTofdCustomization;

        public FilterInfo()
        {
        }

        public FilterInfo(FilterType type,
            double lowerCutoffFrequency,
            double upperCutoffFrequency,
            double centerFreq,
            bool hasTofdCustomization)
        {
            Type = type;
            LowerCutoffFrequency = lowerCutoffFrequency;
            UpperCutoffFrequency = upperCutoffFrequency;
            CenterFreq = centerFreq;
            HasTofdCustomization = hasTofdCustomization;
        }

        /// <summary>
        /// Copies every field. The argument must not be null, since its fields are read directly.
        /// </summary>
        public FilterInfo(FilterInfo filter)
        {
            Type = filter.Type;
            LowerCutoffFrequency = filter.LowerCutoffFrequency;
            UpperCutoffFrequency = filter.UpperCutoffFrequency;
            CenterFreq = filter.CenterFreq;
            HasTofdCustomization = filter.HasTofdCustomization;
        }

        /// <summary>
        /// Compares the type and TOFD flag exactly and the three frequencies approximately; a null
        /// argument gives false.
        /// </summary>
        public bool Equals(FilterInfo other)
        {
            if (other == null)
            {
                return false;
            }

            return Type == other.Type &&
                   Comparison.AreApproximatelyEqual(LowerCutoffFrequency, other.LowerCutoffFrequency) &&
                   Comparison.AreApproximatelyEqual(UpperCutoffFrequency, other.UpperCutoffFrequency) &&
                   Comparison.AreApproximatelyEqual(CenterFreq, other.CenterFreq) &&
                   HasTofdCustomization.Equals(other.HasTofdCustomization);
        }

        /// <summary>
        /// The as cast turns any non-FilterInfo argument into null, so it compares unequal.
        /// </summary>
        public override bool Equals(Object other)
        {
            return this.Equals(other as FilterInfo);
        }

        /// <summary>
        /// Unlike the instance method, this treats two nulls as equal; one null and one instance
        /// are not equal.
        /// </summary>
        public static bool Equals(FilterInfo filter1, FilterInfo filter2)
        {
            if (filter1 == null)
            {
                return filter2 == null;
            }

            return filter1.Equals(filter2);
        }

        public override int GetHashCode()
        {
            return 0;
        }

        /// <summary>
        /// Shows the type and both cutoffs, appending " (TOFD)" when HasTofdCustomization is set.
        /// </summary>
        public override String ToString()
        {
            return $"Filter Type : {Type}, Lower Cutoff (Hz): {LowerCutoffFrequency}, Upper Cutoff (Hz) : {UpperCutoffFrequency}{(HasTofdCustomization ? " (TOFD)" : "")}";
        }
    }
}
