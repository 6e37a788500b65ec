/*
 * Reads its resolution through an IValueAccessor on every access, so the value can change outside
 * this class. IsValueValid therefore reports whether it is currently greater than zero. The setter
 * writes through the accessor without validation and raises ResolutionChanged only when the value
 * differs.
 */
using System;

namespace BaseUtil.Net.Value
{
    /// <summary>
    /// Holds a constant value rasterizing other values (e.g. setting value).
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class FixedResolutionDelegated<T>
        : FixedResolutionBase<T>
        where T: IComparable
    {
        private readonly IValueAccessor<T> _resolution;

        public override T Value
        {
            get { return _resolution.Value; }
            set
            {
                if (IsResolutionEquals(value))
                    return;
                // No ValidateConstruction call is made here, unlike in FixedResolution, so a zero
                // or negative resolution can be stored.
                _resolution.Value = value;
                RaiseResolutionChanged();
            }
        }

        public override bool IsValueValid => ResolutionHelper.IsResolutionGreaterThanZero(this.Value);        

        public FixedResolutionDelegated(Func<T> getter)
            : this(new DelegatedValueAccessor<T>(getter, null))
        { }

        public FixedResolutionDelegated(Func<T> getter, Action<T> setter)
            : this(new DelegatedValueAccessor<T>(getter, setter))
        { }

        public FixedResolutionDelegated(IValueAccessor<T> resolution)
        {
            if (resolution == null)
                throw new ArgumentNullException("resolution");
            _resolution = resolution;
        }

        public override T GetAdjustedValue(T value, T resolution, out bool adjusted)
        {
            // A non-positive resolution turns adjustment off: the value comes back unchanged with
            // adjusted false, so validation accepts any value.
            if (!ResolutionHelper.IsResolutionGreaterThanZero(resolution))
            {
                adjusted = false;
                return value;
            }

            return Adjust(value, resolution, out adjusted);
        }
    }
}
