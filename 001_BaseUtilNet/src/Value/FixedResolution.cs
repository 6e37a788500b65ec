/*
 * Keeps a resolution inside the instance and runs ValidateConstruction on it at construction and
 * on every real change, so IsValueValid is fixed at true. Assigning an equal value does nothing
 * and raises no event.
 */
using System;

namespace BaseUtil.Net.Value
{
    /// <summary>
    /// Holds a constant value rasterizing other values (e.g. setting value).
    /// This resolution cannot invalid.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class FixedResolution<T>
        : FixedResolutionBase<T>
        where T : IComparable
    {
        private T _resolution;

        public override T Value
        {
            get { return _resolution; }
            set
            {
                if (IsResolutionEquals(value))
                    return;

                ValidateConstruction(value);
                _resolution = value;
                RaiseResolutionChanged();
            }
        }

        public override bool IsValueValid => true;

        public FixedResolution(T resolution)
        {
            ValidateConstructor(resolution);
            _resolution = resolution;
        }

        public override T GetAdjustedValue(T value, T resolution, out bool adjusted)
        {
            // The resolution argument is ignored; values are always rounded to the stored
            // resolution.
            return Adjust(value, this.Value, out adjusted);
        }

        private void ValidateConstructor(T value)
        {
            ValidateConstruction(value);
        }
    }
}
