/*
 * Keeps no copies of its limits: Minimum and Maximum are read through two accessors on every
 * access. The constructor validates the accessors' current values once. Later changes go through
 * FullBoundaryBase.SetBoundaries, which validates them, writes them back through
 * InternalSetMinimum and InternalSetMaximum, and raises the change events.
 */
using System;

namespace BaseUtil.Net.Value
{
    /// <summary>
    /// Provides with delegate minimum and maximum values resolved by accessors
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class FullBoundaryDelegated<T> : FullBoundaryBase<T> where T : IComparable
    {
        private readonly IValueAccessor<T> _minimum;
        private readonly IValueAccessor<T> _maximum;

        public override T Minimum
        {
            get { return _minimum.Value; }
        }

        public override T Maximum
        {
            get { return _maximum.Value; }
        }

        public FullBoundaryDelegated(Func<T> minimum, Func<T> maximum)
            : this(new DelegatedValueAccessor<T>(minimum, null), new DelegatedValueAccessor<T>(maximum, null))
        { }

        public FullBoundaryDelegated(Func<T> minimumGetter, Action<T> minimumSetter,
                                     Func<T> maximumGetter, Action<T> maximumSetter)
            : this(new DelegatedValueAccessor<T>(minimumGetter, minimumSetter),
                   new DelegatedValueAccessor<T>(maximumGetter, maximumSetter))
        { }

        /// <summary>
        /// Constructor with arguments.
        /// </summary>
        public FullBoundaryDelegated(IValueAccessor<T> minimum, IValueAccessor<T> maximum)
        {
            // Each accessor is read once here; a later change made outside this class is not
            // checked again.
            T minimumValue = minimum.Value;
            T maximumValue = maximum.Value;

            ValidateCtorValueForDelegated(minimumValue);
            ValidateCtorValueForDelegated(maximumValue);

            // Requires minimum <= maximum and rejects equal limits that are both an unlimited
            // marker. The accessors are stored only after all checks pass.
            ValidateCtorLimits(minimumValue, maximumValue);

            _minimum = minimum;
            _maximum = maximum;
        }

        protected override void InternalSetMinimum(T minimum)
        {
            _minimum.Value = minimum;
        }

        protected override void InternalSetMaximum(T maximum)
        {
            _maximum.Value = maximum;
        }
    }
}
