using System;
using System.Linq.Expressions;

namespace BaseUtil.Net.Math {
    /// <summary>
    /// Class to do arithmetic operations with unknown types (<see cref="T"/>).
    /// Beware that these methods have a performance overhead.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public static class GenericOperations<T> {
        /// <summary>
        /// The sum method.
        /// </summary>
        private static Func<T, T, T> _sumFunc;

        /// <summary>
        /// The difference method.
        /// </summary>
        private static Func<T, T, T> _differenceFunc;

        /// <summary>
        /// The quotient method.
        /// </summary>
        private static Func<T, T, T> _quotientFunc;

        /// <summary>
        /// The product method.
        /// </summary>
        private static Func<T, T, T> _productFunc;

        /// <summary>
        /// The smaller than method.
        /// </summary>
        private static Func<T, T, bool> _smallerThanFunc;

        /// <summary>
        /// The smaller than or equal method.
        /// </summary>
        private static Func<T, T, bool> _smallerThanOrEqualFunc;

        /// <summary>
        /// The greater than method.
        /// </summary>
        private static Func<T, T, bool> _greaterThanFunc;

        /// <summary>
        /// The greater than or equal method.
        /// </summary>
        private static Func<T, T, bool> _greaterThanOrEqualFunc;

        /// <summary>
        /// The equal method.
        /// </summary>
        private static Func<T, T, bool> _equalFunc;

        /// <summary>
        /// The not equal method.
        /// </summary>
        private static Func<T, T, bool> _notEqualFunc;

        /// <summary>
        /// Initialize values.
        /// </summary>
        static GenericOperations() {
            // All ten delegates are built here, once per closed type T. If T lacks any one
            // operator (e.g. bool has no Add), that delegate is replaced by one that throws
            // InvalidOperationException when called, while the supported operators keep working.
            try { InitializeSum(); } catch (InvalidOperationException e) { _sumFunc = Unsupported<T>(e); }
            try { InitializeDifference(); } catch (InvalidOperationException e) { _differenceFunc = Unsupported<T>(e); }
            try { InitializeQuotient(); } catch (InvalidOperationException e) { _quotientFunc = Unsupported<T>(e); }
            try { InitializeProduct(); } catch (InvalidOperationException e) { _productFunc = Unsupported<T>(e); }
            try { InitializeSmallerThan(); } catch (InvalidOperationException e) { _smallerThanFunc = Unsupported<bool>(e); }
            try { InitializeSmallerThanOrEqual(); } catch (InvalidOperationException e) { _smallerThanOrEqualFunc = Unsupported<bool>(e); }
            try { InitializeGreaterThan(); } catch (InvalidOperationException e) { _greaterThanFunc = Unsupported<bool>(e); }
            try { InitializeGreaterThanOrEqual(); } catch (InvalidOperationException e) { _greaterThanOrEqualFunc = Unsupported<bool>(e); }
            try { InitializeEqual(); } catch (InvalidOperationException e) { _equalFunc = Unsupported<bool>(e); }
            try { InitializeNotEqual(); } catch (InvalidOperationException e) { _notEqualFunc = Unsupported<bool>(e); }
        }

        /// <summary>
        /// Creates a delegate that reports an operator <see cref="T"/> does not support.
        /// </summary>
        private static Func<T, T, TResult> Unsupported<TResult>(Exception cause) {
            return (a, b) => { throw new InvalidOperationException(cause.Message, cause); };
        }

        /// <summary>
        /// The sum of the two different values.
        /// </summary>
        /// <param name="firstValue"><see cref="T"/>, the first value to operate with.</param>
        /// <param name="secondValue"><see cref="T"/>, the second value to operate with.</param>
        /// <returns><see cref="T"/>, the sum of the two values.</returns>
        public static T GenericSum(T firstValue, T secondValue) {
            // Overflow follows the compiled Expression.Add, which is unchecked, so int.MaxValue +
            // 1 wraps to int.MinValue rather than throwing.
            return _sumFunc(firstValue, secondValue);
        }

        /// <summary>
        /// The difference between the two different value.
        /// </summary>
        /// <param name="firstValue"><see cref="T"/>, the first value to operate with.</param>
        /// <param name="secondValue"><see cref="T"/>, the second value to operate with.</param>
        /// <returns><see cref="T"/>, the difference between the two values.</returns>
        public static T GenericDifference(T firstValue, T secondValue) {
            return _differenceFunc(firstValue, secondValue);
        }

        /// <summary>
        /// The quotient between the two different values.
        /// </summary>
        /// <param name="firstValue"><see cref="T"/>, the dividend.</param>
        /// <param name="secondValue"><see cref="T"/>, the divisor.</param>
        /// <returns><see cref="T"/>, the quotient.</returns>
        public static T GenericQuotient(T firstValue, T secondValue) {
            // For integer T this truncates toward zero (7 / 2 gives 3, -7 / 2 gives -3) and throws
            // DivideByZeroException on a zero divisor; for float or double, dividing by zero
            // yields Infinity or NaN instead.
            return _quotientFunc(firstValue, secondValue);
        }

        /// <summary>
        /// The product between the two different values.
        /// </summary>
        /// <param name="firstValue"><see cref="T"/>, the first value to operate with.</param>
        /// <param name="secondValue"><see cref="T"/>, the second value to operate with.</param>
        /// <returns><see cref="T"/>, the product between the two values.</returns>
        public static T GenericProduct(T firstValue, T secondValue) {
            return _productFunc(firstValue, secondValue);
        }

        /// <summary>
        /// Checks if the first value is smaller than the second one.
        /// </summary>
        /// <param name="firstValue"><see cref="T"/>, the value to check if it is smaller.</param>
        /// <param name="secondValue"><see cref="T"/>, the value to compare the first with.</param>
        /// <returns><see cref="bool"/>, true, if the first value is smaller than the second one, otherwise false.</returns>
        public static bool GenericSmallerThan(T firstValue, T secondValue) {
            return _smallerThanFunc(firstValue, secondValue);
        }

        /// <summary>
        /// Checks if the first value is smaller than or equal to the second one.
        /// </summary>
        /// <param name="firstValue"><see cref="T"/>, the value to check if it is smaller.</param>
        /// <param name="secondValue"><see cref="T"/>, the value to compare the first with.</param>
        /// <returns><see cref="bool"/>, true, if the first value is smaller than or equal to the second one, otherwise false.</returns>
        public static bool GenericSmallerThanOrEqual(T firstValue, T secondValue) {
            return _smallerThanOrEqualFunc(firstValue, secondValue);
        }

        /// <summary>
        /// Checks if the first value is greater than to the second one.
        /// </summary>
        /// <param name="firstValue"><see cref="T"/>, the value to check if it is greater.</param>
        /// <param name="secondValue"><see cref="T"/>, the value to compare the first with.</param>
        /// <returns><see cref="bool"/>, true, if the first value is greater than the second one, otherwise false.</returns>
        public static bool GenericGreaterThan(T firstValue, T secondValue) {
            return _greaterThanFunc(firstValue, secondValue);
        }

        /// <summary>
        /// Checks if the first value is greater than or equal to the second one.
        /// </summary>
        /// <param name="firstValue"><see cref="T"/>, the value to check if it is greater.</param>
        /// <param name="secondValue"><see cref="T"/>, the value to compare the first with.</param>
        /// <returns><see cref="bool"/>, true, if the first value is greater than or equal to the second one, otherwise false.</returns>
        public static bool GenericGreaterThanOrEqual(T firstValue, T secondValue) {
            return _greaterThanOrEqualFunc(firstValue, secondValue);
        }

        /// <summary>
        /// Checks if the first value is equal to the second one.
        /// </summary>
        /// <param name="firstValue"><see cref="T"/>, the first value to compare.</param>
        /// <param name="secondValue"><see cref="T"/>, the second value to compare.</param>
        /// <returns><see cref="bool"/>, true, if the first value is equal to the second one, otherwise false.</returns>
        public static bool GenericEqual(T firstValue, T secondValue) {
            // For reference types with no == overload, Expression.Equal compares references, so
            // two distinct objects holding equal data return false.
            return _equalFunc(firstValue, secondValue);
        }

        /// <summary>
        /// Checks if the first value is not equal to the second one.
        /// </summary>
        /// <param name="firstValue"><see cref="T"/>, the first value to compare.</param>
        /// <param name="secondValue"><see cref="T"/>, the second value to compare.</param>
        /// <returns><see cref="bool"/>, true, if the first value is not equal to the second one, otherwise false.</returns>
        public static bool GenericNotEqual(T firstValue, T secondValue) {
            return _notEqualFunc(firstValue, secondValue);
        }

        /// <summary>
        /// Initializes the <see cref="_sumFunc"/> using an <see cref="Expression"/>.
        /// </summary>
        private static void InitializeSum() {
            // The two parameters must be separate ParameterExpression instances; reusing one for
            // both operands would make the lambda compute x + x.
            ParameterExpression firstVariable = Expression.Parameter(typeof(T));
            ParameterExpression secondVariable = Expression.Parameter(typeof(T));

            // Compile emits a delegate once; the cost named in the class summary is paid at type
            // initialization, while each later call costs only a delegate invocation.
            _sumFunc = Expression.Lambda<Func<T, T, T>>(Expression.Add(firstVariable, secondVariable),
                firstVariable, secondVariable).Compile();
        }

        /// <summary>
        /// Initializes the <see cref="_differenceFunc"/> using an <see cref="Expression"/>.
        /// </summary>
        private static void InitializeDifference() {
            ParameterExpression firstVariable = Expression.Parameter(typeof(T));
            ParameterExpression secondVariable = Expression.Parameter(typeof(T));

            // Expression.Subtract is unchecked like Add, so unsigned T wraps (0u - 1u gives
            // uint.MaxValue).
            _differenceFunc = Expression.Lambda<Func<T, T, T>>(Expression.Subtract(firstVariable, secondVariable),
                firstVariable, secondVariable).Compile();
        }

        /// <summary>
        /// Initializes the <see cref="_quotientFunc"/> using an <see cref="Expression"/>.
        /// </summary>
        private static void InitializeQuotient() {
            ParameterExpression firstVariable = Expression.Parameter(typeof(T));
            ParameterExpression secondVariable = Expression.Parameter(typeof(T));

            // Expression.Divide needs a division operator on T, so non-numeric T fails here during
            // static initialization.
            _quotientFunc = Expression.Lambda<Func<T, T, T>>(Expression.Divide(firstVariable, secondVariable),
                firstVariable, secondVariable).Compile();
        }

        /// <summary>
        /// Initializes the <see cref="_productFunc"/> using an <see cref="Expression"/>.
        /// </summary>
        private static void InitializeProduct() {
            ParameterExpression firstVariable = Expression.Parameter(typeof(T));
            ParameterExpression secondVariable = Expression.Parameter(typeof(T));

            // Expression.Multiply is unchecked; int 65536 * 65536 wraps to 0.
            _productFunc = Expression.Lambda<Func<T, T, T>>(Expression.Multiply(firstVariable, secondVariable),
                firstVariable, secondVariable).Compile();
        }

        /// <summary>
        /// Initializes the <see cref="_smallerThanFunc"/> using an <see cref="Expression"/>.
        /// </summary>
        private static void InitializeSmallerThan() {
            ParameterExpression firstVariable = Expression.Parameter(typeof(T));
            ParameterExpression secondVariable = Expression.Parameter(typeof(T));

            // Comparisons with NaN return false for float and double T, so LessThan and
            // GreaterThanOrEqual are not always opposites.
            _smallerThanFunc = Expression.Lambda<Func<T, T, bool>>(Expression.LessThan(firstVariable, secondVariable),
                firstVariable, secondVariable).Compile();
        }

        /// <summary>
        /// Initializes the <see cref="_smallerThanOrEqualFunc"/> using an <see cref="Expression"/>.
        /// </summary>
        private static void InitializeSmallerThanOrEqual() {
            ParameterExpression firstVariable = Expression.Parameter(typeof(T));
            ParameterExpression secondVariable = Expression.Parameter(typeof(T));

            _smallerThanOrEqualFunc = Expression.Lambda<Func<T, T, bool>>(
                Expression.LessThanOrEqual(firstVariable, secondVariable),
                firstVariable, secondVariable).Compile();
        }

        /// <summary>
        /// Initializes the <see cref="_greaterThanFunc"/> using an <see cref="Expression"/>.
        /// </summary>
        private static void InitializeGreaterThan() {
            ParameterExpression firstVariable = Expression.Parameter(typeof(T));
            ParameterExpression secondVariable = Expression.Parameter(typeof(T));

            _greaterThanFunc = Expression.Lambda<Func<T, T, bool>>(
                Expression.GreaterThan(firstVariable, secondVariable),
                firstVariable, secondVariable).Compile();
        }

        /// <summary>
        /// Initializes the <see cref="_greaterThanOrEqualFunc"/> using an <see cref="Expression"/>.
        /// </summary>
        private static void InitializeGreaterThanOrEqual() {
            ParameterExpression firstVariable = Expression.Parameter(typeof(T));
            ParameterExpression secondVariable = Expression.Parameter(typeof(T));

            _greaterThanOrEqualFunc = Expression.Lambda<Func<T, T, bool>>(
                Expression.GreaterThanOrEqual(firstVariable, secondVariable),
                firstVariable, secondVariable).Compile();
        }

        /// <summary>
        /// Initializes the <see cref="_equalFunc"/> using an <see cref="Expression"/>.
        /// </summary>
        private static void InitializeEqual() {
            ParameterExpression firstVariable = Expression.Parameter(typeof(T));
            ParameterExpression secondVariable = Expression.Parameter(typeof(T));

            // For float and double T, NaN == NaN evaluates to false, matching the language
            // operator.
            _equalFunc = Expression.Lambda<Func<T, T, bool>>(
                Expression.Equal(firstVariable, secondVariable),
                firstVariable, secondVariable).Compile();
        }

        /// <summary>
        /// Initializes the <see cref="_notEqualFunc"/> using an <see cref="Expression"/>.
        /// </summary>
        private static void InitializeNotEqual() {
            ParameterExpression firstVariable = Expression.Parameter(typeof(T));
            ParameterExpression secondVariable = Expression.Parameter(typeof(T));

            // For float and double T, NotEqual returns true when either operand is NaN, so it is
            // the exact negation of Equal.
            _notEqualFunc = Expression.Lambda<Func<T, T, bool>>(
                Expression.NotEqual(firstVariable, secondVariable),
                firstVariable, secondVariable).Compile();
        }
    }
}
