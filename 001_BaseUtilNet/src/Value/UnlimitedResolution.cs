/*
 * Implements a resolution that places no step. Adjustment returns values unchanged, validation
 * accepts everything, and Value reports default(T) while IsValueValid is false.
 */
using System;
using System.Collections.Generic;

namespace BaseUtil.Net.Value
{
    public class UnlimitedResolution<T> : Resolution<T> where T : IComparable
    {
        public override T Value
        {
            // The getter returns default(T) no matter what was assigned, so callers should check
            // IsValueValid first.
            get => default(T);
            set { if (ThrowOnSet) throw new NotSupportedException(); }
        }

        public override bool IsValueValid => false;
        public bool ThrowOnSet { get; set; }

        public override T GetAdjustedValue(T value, T resolution, out bool adjusted)
        {
            adjusted = false;
            return value;
        }

        public override void ValidateValue(T value)
        {
        }

        public override void ValidateValues(IEnumerable<T> values, T resolution)
        {
        }

        public override bool IsResolutionEquals(T newResolution)
        {
            // Never reports equality, even for default(T).
            return false;
        }

        public override void ValidateConstruction(T resolution)
        {
        }
    }
}
