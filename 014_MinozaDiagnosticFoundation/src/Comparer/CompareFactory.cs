/*
 * Six comparison strategies, each implementing IComparisonStrategy<T>, plus a factory that picks
 * one of them for a ComparisonOperator. Each strategy has two Compare overloads. The exact
 * overload tests the sign of IComparable<T>.CompareTo. The tolerance overload passes the two
 * values and epsilon to the matching BaseUtil.Net.Math.Comparison helper. The factory is a lazily
 * created singleton for each closed type T, and it returns a new strategy object on every call.
 */
using System;

namespace Minoza.DiagnosticFoundation.Comparer
{
    /// <summary>
    /// True only when CompareTo returns 0, so for int 3 and 3 it gives true and for 3 and 4 it
    /// gives false. Calling CompareTo on a null reference-type valueToCompare throws
    /// NullReferenceException.
    /// </summary>
    [Obsolete("Should use GenericComparisonFunction instead.")]
    class CompareEqual<T> : IComparisonStrategy<T> where T : IComparable<T>
    {
        public bool Compare(T valueToCompare, T comparedToValue)
        {
            return valueToCompare.CompareTo(comparedToValue) == 0;
        }

        /// <summary>
        /// The epsilon overload does not use CompareTo; AreApproximatelyEqual decides the result.
        /// </summary>
        public bool Compare(T valueToCompare, T comparedToValue, T epsilon)
        {
            return BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(valueToCompare, comparedToValue, epsilon);
        }
    }

    /// <summary>
    /// True when CompareTo is zero or positive: 5 against 5 gives true, and 4 against 5 gives
    /// false.
    /// </summary>
    [Obsolete("Should use GenericComparisonFunction instead.")]
    class CompareGreaterOrEqualThan<T> : IComparisonStrategy<T> where T : IComparable<T>
    {
        public bool Compare(T valueToCompare, T comparedToValue)
        {
            return valueToCompare.CompareTo(comparedToValue) >= 0;
        }
        public bool Compare(T valueToCompare, T comparedToValue, T epsilon)
        {
            return BaseUtil.Net.Math.Comparison.IsGreaterThanOrEqual(valueToCompare, comparedToValue, epsilon);
        }

    }

    /// <summary>
    /// Strict version: 5 against 5 gives false because CompareTo returns 0.
    /// </summary>
    [Obsolete("Should use GenericComparisonFunction instead.")]
    class CompareGreaterThan<T> : IComparisonStrategy<T> where T : IComparable<T>
    {
        public bool Compare(T valueToCompare, T comparedToValue)
        {
            return valueToCompare.CompareTo(comparedToValue) > 0;
        }
        public bool Compare(T valueToCompare, T comparedToValue, T epsilon)
        {
            return BaseUtil.Net.Math.Comparison.IsGreaterThan(valueToCompare, comparedToValue, epsilon);
        }
    }
    /// <summary>
    /// Exact overload is the negation of CompareEqual's exact test.
    /// </summary>
    [Obsolete("Should use GenericComparisonFunction instead.")]
    class CompareNotEqual<T> : IComparisonStrategy<T> where T : IComparable<T>
    {
        public bool Compare(T valueToCompare, T comparedToValue)
        {
            return valueToCompare.CompareTo(comparedToValue) != 0;
        }
        public bool Compare(T valueToCompare, T comparedToValue, T epsilon)
        {
            return BaseUtil.Net.Math.Comparison.AreNotEqual(valueToCompare, comparedToValue, epsilon);
        }
    }
    /// <summary>
    /// True when CompareTo is zero or negative: 4 against 5 and 5 against 5 both give true.
    /// </summary>
    [Obsolete("Should use GenericComparisonFunction instead.")]
    class CompareSmallerOrEqualThan<T> : IComparisonStrategy<T> where T : IComparable<T>
    {
        public bool Compare(T valueToCompare, T comparedToValue)
        {
            return valueToCompare.CompareTo(comparedToValue) <= 0;
        }
        public bool Compare(T valueToCompare, T comparedToValue, T epsilon)
        {
            return BaseUtil.Net.Math.Comparison.IsSmallerThanOrEqual(valueToCompare, comparedToValue, epsilon);
        }
    }
    /// <summary>
    /// Strict version: only a negative CompareTo result passes, so equal values give false.
    /// </summary>
    [Obsolete("Should use GenericComparisonFunction instead.")]
    class CompareSmallerThan<T> : IComparisonStrategy<T> where T : IComparable<T>
    {
        public bool Compare(T valueToCompare, T comparedToValue)
        {
            return valueToCompare.CompareTo(comparedToValue) < 0;
        }
        public bool Compare(T valueToCompare, T comparedToValue, T epsilon)
        {
            return BaseUtil.Net.Math.Comparison.IsSmallerThan(valueToCompare, comparedToValue, epsilon);
        }
    }

    [Obsolete("Should use GenericComparisonFunction instead.")]
    public class ComparisonFactorySingleton<T> where T : IComparable<T>
    {
        /// <summary>
        /// A static field in a generic class exists once per closed type, so
        /// ComparisonFactorySingleton&lt;int&gt; and ComparisonFactorySingleton&lt;double&gt; each
        /// hold their own instance.
        /// </summary>
        private static ComparisonFactorySingleton<T> instance;
        /// <summary>
        /// The private constructor means instances can only come from the Instance property.
        /// </summary>
        private ComparisonFactorySingleton()
        {
        }
        public static ComparisonFactorySingleton<T> Instance
        {
            get
            {
                // The instance is created on the first get, and later gets return that same
                // object.
                if (instance == null)
                    instance = new ComparisonFactorySingleton<T>();
                return instance;
            }
        }

        /// <summary>
        /// Each call builds a new strategy, so two calls with the same operator return two distinct
        /// objects.
        /// </summary>
        public IComparisonStrategy<T> CreateComparer(ComparisonOperator comparisonOperator)
        {
            switch (comparisonOperator)
            {
                case ComparisonOperator.Equal:
                    return new CompareEqual<T>();
                case ComparisonOperator.NotEqual:
                    return new CompareNotEqual<T>();
                case ComparisonOperator.SmallerThan:
                    return new CompareSmallerThan<T>();
                case ComparisonOperator.SmallerOrEqualThan:
                    return new CompareSmallerOrEqualThan<T>();
                case ComparisonOperator.GreaterThan:
                    return new CompareGreaterThan<T>();
                case ComparisonOperator.GreaterOrEqualThan:
                    return new CompareGreaterOrEqualThan<T>();
                default:

                    // Reached for any ComparisonOperator value without a case above, such as an
                    // undefined cast integer; the value's ToString appears in the message.
                    throw new ArgumentException(string.Format("{0} is not an available comparator.", comparisonOperator.ToString()));
            }
        }
    }
}
