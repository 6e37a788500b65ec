/*
 * Builds Boundary<T> strategy objects for every mix of fixed, delegated, minimum-only,
 * maximum-only and unlimited limits. Delegated one-sided forms have no class of their own, so they
 * become a FullBoundaryDelegated whose missing side reads the unlimited value from NumericHelper
 * and, where a setter is taken, ignores writes. Create(Boundary<T>) copies a boundary into a new
 * instance of the matching kind, and CreateAutomatic picks the kind from which sides equal the
 * unlimited value.
 */
using System;
using BaseUtil.Net.Lock;

namespace BaseUtil.Net.Value.Builder
{
	internal static class BoundaryFactory<T>
		where T : IComparable
	{
		public static FullBoundary<T> Create(T minimum, T maximum)
		{
			return new FullBoundary<T>(minimum, maximum);
		}

		public static FullBoundaryDelegated<T> Create(Func<T> minimumGetter, Func<T> maximumGetter)
		{
			return new FullBoundaryDelegated<T>(minimumGetter, maximumGetter);
		}

		public static FullBoundaryDelegated<T> Create(Func<T> minimumGetter, Action<T> minimumSetter, Func<T> maximumGetter, Action<T> maximumSetter)
		{
			return new FullBoundaryDelegated<T>(minimumGetter, minimumSetter, maximumGetter, maximumSetter);
		}

		public static FullBoundaryDelegated<T> Create(IValueAccessor<T> minimumAccessor, IValueAccessor<T> maximumAccessor)
		{
			return new FullBoundaryDelegated<T>(minimumAccessor, maximumAccessor);
		}

		public static MinimumBoundary<T> CreateMinimumOnly(T minimum)
		{
			return new MinimumBoundary<T>(minimum);
		}

		public static FullBoundaryDelegated<T> CreateMinimumOnly(Func<T> minimumGetter)
		{
			// The missing maximum is a getter that returns the unlimited maximum for T, so the
			// result is a full delegated boundary and not a MinimumBoundary, and type checks such
			// as those in SetBoundaryStrategy see it as bounded on both sides.
			return new FullBoundaryDelegated<T>(minimumGetter, NumericHelper.GetMaximumUnlimited<T>);
		}

		public static FullBoundaryDelegated<T> CreateMinimumOnly(Func<T> minimumGetter, Action<T> minimumSetter)
		{
			// The empty setter throws away any write to the maximum, so that side stays unlimited.
			return new FullBoundaryDelegated<T>(minimumGetter, minimumSetter, NumericHelper.GetMaximumUnlimited<T>, value => {});
		}

		public static FullBoundaryDelegated<T> CreateMinimumOnly(IValueAccessor<T> minimumAccessor)
		{
			// The unlimited maximum is read once here and stored in the local accessor.
			return new FullBoundaryDelegated<T>(minimumAccessor, new LocalValueAccessor<T>(NumericHelper.GetMaximumUnlimited<T>()));
		}

		public static MaximumBoundary<T> CreateMaximumOnly(T maximum)
		{
			return new MaximumBoundary<T>(maximum);
		}

		public static FullBoundaryDelegated<T> CreateMaximumOnly(Func<T> maximumGetter)
		{
			return new FullBoundaryDelegated<T>(NumericHelper.GetMinimumUnlimited<T>, maximumGetter);
		}

		public static FullBoundaryDelegated<T> CreateMaximumOnly(Func<T> maximumGetter, Action<T> maximumSetter)
		{
			return new FullBoundaryDelegated<T>(NumericHelper.GetMinimumUnlimited<T>, value => {}, maximumGetter, maximumSetter);
		}

		public static FullBoundaryDelegated<T> CreateMaximumOnly(IValueAccessor<T> maximumAccessor)
		{
			return new FullBoundaryDelegated<T>(new LocalValueAccessor<T>(NumericHelper.GetMinimumUnlimited<T>()), maximumAccessor);
		}

		public static UnlimitedBoundary<T> CreateUnlimited()
		{
			return new UnlimitedBoundary<T>();
		}

		public static Boundary<T> Create(Boundary<T> other)
		{
			// The type tests run in this order, and any other kind of boundary is rebuilt by
			// CreateAutomatic from its current Minimum and Maximum. Either way the copy holds
			// plain values, not the source's getters or accessors.
			if (other is UnlimitedBoundary<T>)
				return new UnlimitedBoundary<T>();
			if (other is MinimumBoundary<T>)
				return new MinimumBoundary<T>(other.Minimum);
			if (other is MaximumBoundary<T>)
				return new MaximumBoundary<T>(other.Maximum);
			return other is FullBoundary<T> ? new FullBoundary<T>(other.Minimum, other.Maximum) : CreateAutomatic(other.Minimum, other.Maximum);
		}

		internal static Boundary<T> CreateAutomatic(T minimum, T maximum)
		{
			// Each side is tested on its own. For example, if both are unlimited the result is an
			// UnlimitedBoundary; an unlimited minimum with a maximum of 10 gives
			// MaximumBoundary(10); a minimum of 0 and a maximum of 10 give FullBoundary(0, 10).
			var minimumUnlimited = NumericHelper.IsMinimumUnlimited(minimum);
			var maximumUnlimited = NumericHelper.IsMaximumUnlimited(maximum);

			if (minimumUnlimited && maximumUnlimited)
				return new UnlimitedBoundary<T>();
			if (minimumUnlimited)
				return new MaximumBoundary<T>(maximum);
			return maximumUnlimited ? new MinimumBoundary<T>(minimum) : new FullBoundary<T>(minimum, maximum);
		}
	}
}
