/*
 * Numeric property copy whose Value setter ignores out-of-range writes instead of clipping them.
 */
using System;


namespace BaseUtil.Net.Value.Presentation
{
    internal  class DoNotClipNumericProperty<T> : NumericProperty<T> where T : IComparable
    {
        public override T Value
        {
            get => base.Value;
            set => SetValueIfWithinBoundaries(value);
        }

        public DoNotClipNumericProperty(NumericProperty<T> numericProperty):base(numericProperty)
        {
        }

        private void SetValueIfWithinBoundaries(T value)
        {
            // The value is converted back through UnitConverter, so bounds are tested in the
            // bounded value's own unit; an out-of-range write is dropped without notice.
            if (BoundedValue.IsValueOutOfBound(UnitConverter.ConvertBack(value))) return;
            base.Value = value;

        }
    }
}
