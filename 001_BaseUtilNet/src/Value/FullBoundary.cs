using System;

namespace BaseUtil.Net.Value
{
    /// <summary>
    /// Defines a boundary between xMinimum and xMaximum (inclusive). It can be used with any kind of value.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class FullBoundary<T> : FullBoundaryBase<T> where T : IComparable
    {
        private T _minimum;

        public override T Minimum
        {
            get { return _minimum; }
        }

        private T _maximum;

        public override T Maximum
        {
            get { return _maximum; }
        }

        /// <summary>
        /// Constructor with arguments.
        /// </summary>
        /// <param name="minimum"></param>
        /// <param name="maximum"></param>
        public FullBoundary(T minimum, T maximum)
        {
            // Strict checks: the unlimited markers, infinities and NaN are refused as fixed
            // limits.
            ValidateFullBoundaryConstruction(minimum);
            ValidateFullBoundaryConstruction(maximum);
            // if fullboundaryconstruction is correct, then this test is redundant, but still self-explanatory.
            ValidateBoundarySetterParameters(minimum, maximum);

            _minimum = minimum;
            _maximum = maximum;
        }

        /// <summary>
        /// Set minimum dynamically.
        /// </summary>
        /// <param name="minimum"></param>
        protected override void InternalSetMinimum(T minimum)
        {
            // Writes only the field; validation and change events belong to SetBoundaries.
            _minimum = minimum;
        }

        protected override void InternalSetMaximum(T maximum)
        {
            _maximum = maximum;
        }

        private void ValidateFullBoundaryConstruction(T value)
        {
            ValidateConstruction(value);
        }
    }
}
