using System;
using BaseUtil.Net.Value;

namespace BaseUtil.Net.Math {
    /// <summary>
    /// Static helpers that compare built-in numeric types within a tolerance. Each operation has
    /// typed overloads and an object overload that picks the typed overload at run time with the
    /// dynamic binder. Integer two-argument overloads compare exactly. Floating and decimal
    /// two-argument overloads use a fixed default epsilon.
    /// </summary>
    public static class Comparison {
        /// <summary>
        /// Tolerance for comparing stored double values of a setup.
        /// </summary>
        public const double DoublePrecision = 1e-14;

        /// <summary>
        /// Returns true if two values are approximately equal within an acceptable epsilon.
        /// </summary>
        /// <param name="firstValue">The first value.</param>
        /// <param name="secondValue">The second value.</param>
        /// <param name="epsilon">The acceptable epsilon. Considered equal if abs(first - second) &lt;= epsilon.</param>
        public static bool AreApproximatelyEqual(object firstValue, object secondValue, object epsilon) {
            // The casts to dynamic make overload resolution happen at run time on the boxed
            // values' actual types. Boxed int, int, int binds the int overload. Boxed int, int,
            // double binds the double overload through implicit widening, so mixed types still
            // compare. A value that no typed overload takes (null, a string, a bool) would bind
            // this overload again and recurse, so it is refused at run time first.
            ThrowIfNotNumeric(firstValue, secondValue, epsilon);
            return AreApproximatelyEqual((dynamic) firstValue, (dynamic) secondValue, (dynamic) epsilon);
        }

        /// <summary>
        /// Returns true if two values are approximately equal within an acceptable epsilon.
        /// </summary>
        /// <param name="firstValue">The first value.</param>
        /// <param name="secondValue">The second value.</param>
        /// <param name="epsilon">The acceptable epsilon. Considered equal if abs(first - second) &lt;= epsilon.</param>
        public static bool AreApproximatelyEqual(this double firstValue, double secondValue, double epsilon) {
            return System.Math.Abs(firstValue - secondValue) <= epsilon;
        }

        /// <summary>
        /// Returns true if two values are approximately equal within an acceptable epsilon.
        /// </summary>
        /// <param name="firstValue">The first value.</param>
        /// <param name="secondValue">The second value.</param>
        /// <param name="epsilon">The acceptable epsilon. Considered equal if abs(first - second) &lt;= epsilon.</param>
        public static bool AreApproximatelyEqual(this float firstValue, float secondValue, double epsilon) {
            // The float difference is widened to double before it is compared with the double
            // epsilon. The result is the same as computing the distance exactly in double and then
            // checking it against epsilon.
            return System.Math.Abs(firstValue - secondValue) <= epsilon;
        }

        /// <summary>
        /// Returns true if two values are approximately equal within an acceptable epsilon.
        /// </summary>
        /// <param name="firstValue">The first value.</param>
        /// <param name="secondValue">The second value.</param>
        /// <param name="epsilon">The acceptable epsilon. Considered equal if abs(first - second) &lt;= epsilon.</param>
        public static bool AreApproximatelyEqual(this decimal firstValue, decimal secondValue, decimal epsilon) {
            return System.Math.Abs(firstValue - secondValue) <= epsilon;
        }

        /// <summary>
        /// Returns true if two values are approximately equal within an acceptable epsilon.
        /// </summary>
        /// <param name="firstValue">The first value.</param>
        /// <param name="secondValue">The second value.</param>
        /// <param name="epsilon">The acceptable epsilon. Considered equal if abs(first - second) &lt;= epsilon.</param>
        public static bool AreApproximatelyEqual(this int firstValue, int secondValue, int epsilon) {
            return System.Math.Abs(firstValue - secondValue) <= epsilon;
        }

        /// <summary>
        /// Returns true if two values are approximately equal within an acceptable epsilon.
        /// </summary>
        /// <param name="firstValue">The first value.</param>
        /// <param name="secondValue">The second value.</param>
        /// <param name="epsilon">The acceptable epsilon. Considered equal if abs(first - second) &lt;= epsilon.</param>
        public static bool AreApproximatelyEqual(this uint firstValue, uint secondValue, uint epsilon) {
            // The larger value is subtracted from the smaller one's partner first, so unsigned
            // subtraction never wraps. For 3 and 10 the difference is 7, not 4294967289.
            uint difference = firstValue > secondValue ? firstValue - secondValue : secondValue - firstValue;
            return difference <= epsilon;
        }

        /// <summary>
        /// Returns true if two values are approximately equal within an acceptable epsilon.
        /// </summary>
        /// <param name="firstValue">The first value.</param>
        /// <param name="secondValue">The second value.</param>
        /// <param name="epsilon">The acceptable epsilon. Considered equal if abs(first - second) &lt;= epsilon.</param>
        public static bool AreApproximatelyEqual(this short firstValue, short secondValue, short epsilon) {
            return System.Math.Abs(firstValue - secondValue) <= epsilon;
        }

        /// <summary>
        /// Returns true if two values are approximately equal within an acceptable epsilon.
        /// </summary>
        /// <param name="firstValue">The first value.</param>
        /// <param name="secondValue">The second value.</param>
        /// <param name="epsilon">The acceptable epsilon. Considered equal if abs(first - second) &lt;= epsilon.</param>
        public static bool AreApproximatelyEqual(this ushort firstValue, ushort secondValue, ushort epsilon) {
            // Ushort operands are promoted to int, so the difference can be negative before Abs
            // and never wraps. For 5 and 65535 the distance is 65530.
            return System.Math.Abs(firstValue - secondValue) <= epsilon;
        }

        /// <summary>
        /// Returns true if two values are approximately equal within an acceptable epsilon.
        /// </summary>
        /// <param name="firstValue">The first value.</param>
        /// <param name="secondValue">The second value.</param>
        /// <param name="epsilon">The acceptable epsilon. Considered equal if abs(first - second) &lt;= epsilon.</param>
        public static bool AreApproximatelyEqual(this long firstValue, long secondValue, long epsilon) {
            return System.Math.Abs(firstValue - secondValue) <= epsilon;
        }

        /// <summary>
        /// Returns true if two values are approximately equal within an acceptable epsilon.
        /// </summary>
        /// <param name="firstValue">The first value.</param>
        /// <param name="secondValue">The second value.</param>
        /// <param name="epsilon">The acceptable epsilon. Considered equal if abs(first - second) &lt;= epsilon.</param>
        public static bool AreApproximatelyEqual(this ulong firstValue, ulong secondValue, ulong epsilon) {
            // The same ordering as the uint overload keeps the ulong subtraction from wrapping
            // below zero.
            ulong difference = firstValue > secondValue ? firstValue - secondValue : secondValue - firstValue;
            return difference <= epsilon;
        }

        /// <summary>
        /// Returns true if two values are approximately equal within an acceptable epsilon.
        /// </summary>
        /// <param name="firstValue">The first value.</param>
        /// <param name="secondValue">The second value.</param>
        /// <param name="epsilon">The acceptable epsilon. Considered equal if abs(first - second) &lt;= epsilon.</param>
        public static bool AreApproximatelyEqual(this byte firstValue, byte secondValue, byte epsilon) {
            // Byte operands are promoted to int before subtraction, so 2 - 250 gives -248 and Abs
            // gives 248 with no byte wraparound. The short, ushort and sbyte overloads rely on the
            // same promotion.
            return System.Math.Abs(firstValue - secondValue) <= epsilon;
        }

        /// <summary>
        /// Returns true if two values are approximately equal within an acceptable epsilon.
        /// </summary>
        /// <param name="firstValue">The first value.</param>
        /// <param name="secondValue">The second value.</param>
        /// <param name="epsilon">The acceptable epsilon. Considered equal if abs(first - second) &lt;= epsilon.</param>
        public static bool AreApproximatelyEqual(this sbyte firstValue, sbyte secondValue, sbyte epsilon) {
            return System.Math.Abs(firstValue - secondValue) <= epsilon;
        }

        /// <summary>
        /// Returns true if two values are approximately equal within an acceptable default epsilon.
        /// </summary>
        /// <param name="firstValue">The first value.</param>
        /// <param name="secondValue">The second value.</param>
        public static bool AreApproximatelyEqual(object firstValue, object secondValue) {
            // With no epsilon supplied, this binds at run time to the typed two-argument overload.
            // Integer types compare exactly there, while double, float and decimal use their
            // default epsilons.
            ThrowIfNotNumeric(firstValue, secondValue);
            return AreApproximatelyEqual((dynamic) firstValue, (dynamic) secondValue);
        }

        /// <summary>
        /// Returns true if two values are approximately equal within an acceptable default epsilon.
        /// </summary>
        /// <param name="firstValue">The first value.</param>
        /// <param name="secondValue">The second value.</param>
        public static bool AreApproximatelyEqual(this double firstValue, double secondValue) {
            // The default tolerance for doubles is 1e-12 in absolute terms, not relative to
            // magnitude. Near 1.0 it admits rounding noise, but values around 1e6 whose last bits
            // differ already exceed it.
            return AreApproximatelyEqual(firstValue, secondValue, 1e-12);
        }

        /// <summary>
        /// Returns true if two values are approximately equal within an acceptable default epsilon.
        /// </summary>
        /// <param name="firstValue">The first value.</param>
        /// <param name="secondValue">The second value.</param>
        public static bool AreApproximatelyEqual(this float firstValue, float secondValue) {
            // The float is widened and checked against 1e-12. Adjacent floats near 1.0 are about
            // 1.19e-7 apart, so in practice this compares floats exactly except very close to
            // zero.
            return AreApproximatelyEqual(firstValue, secondValue, 1e-12);
        }

        /// <summary>
        /// Returns true if two values are approximately equal within an acceptable default epsilon.
        /// </summary>
        /// <param name="firstValue">The first value.</param>
        /// <param name="secondValue">The second value.</param>
        public static bool AreApproximatelyEqual(this decimal firstValue, decimal secondValue) {
            // The decimal default tolerance is 1e-11, one step coarser than the double default.
            return AreApproximatelyEqual(firstValue, secondValue, 1e-11M);
        }

        /// <summary>
        /// Returns true if two values are approximately equal within an acceptable default epsilon.
        /// </summary>
        /// <param name="firstValue">The first value.</param>
        /// <param name="secondValue">The second value.</param>
        public static bool AreApproximatelyEqual(this char firstValue, char secondValue) {
            // Char values have no tolerance and compare by exact code unit.
            return firstValue.Equals(secondValue);
        }

        /// <summary>
        /// Returns true if two values are approximately equal within an acceptable default epsilon.
        /// </summary>
        /// <param name="firstValue">The first value.</param>
        /// <param name="secondValue">The second value.</param>
        public static bool AreApproximatelyEqual(this int firstValue, int secondValue) {
            // The integer default overloads use exact equality, which is the same as an epsilon of
            // zero.
            return firstValue == secondValue;
        }

        /// <summary>
        /// Returns true if two values are approximately equal within an acceptable default epsilon.
        /// </summary>
        /// <param name="firstValue">The first value.</param>
        /// <param name="secondValue">The second value.</param>
        public static bool AreApproximatelyEqual(this uint firstValue, uint secondValue) {
            return firstValue == secondValue;
        }

        /// <summary>
        /// Returns true if two values are approximately equal within an acceptable default epsilon.
        /// </summary>
        /// <param name="firstValue">The first value.</param>
        /// <param name="secondValue">The second value.</param>
        public static bool AreApproximatelyEqual(this short firstValue, short secondValue) {
            return firstValue == secondValue;
        }

        /// <summary>
        /// Returns true if two values are approximately equal within an acceptable default epsilon.
        /// </summary>
        /// <param name="firstValue">The first value.</param>
        /// <param name="secondValue">The second value.</param>
        public static bool AreApproximatelyEqual(this ushort firstValue, ushort secondValue) {
            return firstValue == secondValue;
        }

        /// <summary>
        /// Returns true if two values are approximately equal within an acceptable default epsilon.
        /// </summary>
        /// <param name="firstValue">The first value.</param>
        /// <param name="secondValue">The second value.</param>
        public static bool AreApproximatelyEqual(this long firstValue, long secondValue) {
            return firstValue == secondValue;
        }

        /// <summary>
        /// Returns true if two values are approximately equal within an acceptable default epsilon.
        /// </summary>
        /// <param name="firstValue">The first value.</param>
        /// <param name="secondValue">The second value.</param>
        public static bool AreApproximatelyEqual(this ulong firstValue, ulong secondValue) {
            return firstValue == secondValue;
        }

        /// <summary>
        /// Returns true if two values are approximately equal within an acceptable default epsilon.
        /// </summary>
        /// <param name="firstValue">The first value.</param>
        /// <param name="secondValue">The second value.</param>
        public static bool AreApproximatelyEqual(this byte firstValue, byte secondValue) {
            return firstValue == secondValue;
        }

        /// <summary>
        /// Returns true if two values are approximately equal within an acceptable default epsilon.
        /// </summary>
        /// <param name="firstValue">The first value.</param>
        /// <param name="secondValue">The second value.</param>
        public static bool AreApproximatelyEqual(this sbyte firstValue, sbyte secondValue) {
            return firstValue == secondValue;
        }

        /// <summary>
        /// Returns true if two values are approximately unequal within an acceptable epsilon.
        /// </summary>
        /// <param name="firstValue">The first value.</param>
        /// <param name="secondValue">The second value.</param>
        /// <param name="epsilon">The acceptable epsilon. Considered equal if abs(first - second) &lt;= epsilon.</param>
        public static bool AreNotEqual(object firstValue, object secondValue, object epsilon) {
            // This dispatches at run time like the equality overload. For any given inputs it
            // returns the exact negation of AreApproximatelyEqual with the same epsilon.
            ThrowIfNotNumeric(firstValue, secondValue, epsilon);
            return AreNotEqual((dynamic) firstValue, (dynamic) secondValue, (dynamic) epsilon);
        }

        /// <summary>
        /// Returns true if two values are approximately unequal within an acceptable epsilon.
        /// </summary>
        /// <param name="firstValue">The first value.</param>
        /// <param name="secondValue">The second value.</param>
        /// <param name="epsilon">The acceptable epsilon. Considered equal if abs(first - second) &lt;= epsilon.</param>
        public static bool AreNotEqual(this double firstValue, double secondValue, double epsilon) {
            // A strict greater-than keeps this the complement of the equality check. A difference
            // exactly equal to epsilon counts as equal, not unequal.
            return System.Math.Abs(firstValue - secondValue) > epsilon;
        }

        /// <summary>
        /// Returns true if two doubles differ by more than the default epsilon of AreApproximatelyEqual.
        /// </summary>
        public static bool AreNotEqual(this double firstValue, double secondValue) {
            return !AreApproximatelyEqual(firstValue, secondValue);
        }

        /// <summary>
        /// Returns true if two values are approximately unequal within an acceptable epsilon.
        /// </summary>
        /// <param name="firstValue">The first value.</param>
        /// <param name="secondValue">The second value.</param>
        /// <param name="epsilon">The acceptable epsilon. Considered equal if abs(first - second) &lt;= epsilon.</param>
        public static bool AreNotEqual(float firstValue, float secondValue, double epsilon) {
            return System.Math.Abs(firstValue - secondValue) > epsilon;
        }

        /// <summary>
        /// Returns true if two values are approximately unequal within an acceptable epsilon.
        /// </summary>
        /// <param name="firstValue">The first value.</param>
        /// <param name="secondValue">The second value.</param>
        /// <param name="epsilon">The acceptable epsilon. Considered equal if abs(first - second) &lt;= epsilon.</param>
        public static bool AreNotEqual(decimal firstValue, decimal secondValue, decimal epsilon) {
            return System.Math.Abs(firstValue - secondValue) > epsilon;
        }

        /// <summary>
        /// Returns true if two values are approximately unequal within an acceptable epsilon.
        /// </summary>
        /// <param name="firstValue">The first value.</param>
        /// <param name="secondValue">The second value.</param>
        /// <param name="epsilon">The acceptable epsilon. Considered equal if abs(first - second) &lt;= epsilon.</param>
        public static bool AreNotEqual(int firstValue, int secondValue, int epsilon) {
            return System.Math.Abs(firstValue - secondValue) > epsilon;
        }

        /// <summary>
        /// Returns true if two values are approximately unequal within an acceptable epsilon.
        /// </summary>
        /// <param name="firstValue">The first value.</param>
        /// <param name="secondValue">The second value.</param>
        /// <param name="epsilon">The acceptable epsilon. Considered equal if abs(first - second) &lt;= epsilon.</param>
        public static bool AreNotEqual(uint firstValue, uint secondValue, uint epsilon) {
            // The ordering of operands avoids unsigned wraparound, as in the matching equality
            // overload.
            uint difference = firstValue > secondValue ? firstValue - secondValue : secondValue - firstValue;
            return difference > epsilon;
        }

        /// <summary>
        /// Returns true if two values are approximately unequal within an acceptable epsilon.
        /// </summary>
        /// <param name="firstValue">The first value.</param>
        /// <param name="secondValue">The second value.</param>
        /// <param name="epsilon">The acceptable epsilon. Considered equal if abs(first - second) &lt;= epsilon.</param>
        public static bool AreNotEqual(short firstValue, short secondValue, short epsilon) {
            return System.Math.Abs(firstValue - secondValue) > epsilon;
        }

        /// <summary>
        /// Returns true if two values are approximately unequal within an acceptable epsilon.
        /// </summary>
        /// <param name="firstValue">The first value.</param>
        /// <param name="secondValue">The second value.</param>
        /// <param name="epsilon">The acceptable epsilon. Considered equal if abs(first - second) &lt;= epsilon.</param>
        public static bool AreNotEqual(ushort firstValue, ushort secondValue, ushort epsilon) {
            return System.Math.Abs(firstValue - secondValue) > epsilon;
        }

        /// <summary>
        /// Returns true if two values are approximately unequal within an acceptable epsilon.
        /// </summary>
        /// <param name="firstValue">The first value.</param>
        /// <param name="secondValue">The second value.</param>
        /// <param name="epsilon">The acceptable epsilon. Considered equal if abs(first - second) &lt;= epsilon.</param>
        public static bool AreNotEqual(long firstValue, long secondValue, long epsilon) {
            return System.Math.Abs(firstValue - secondValue) > epsilon;
        }

        /// <summary>
        /// Returns true if two values are approximately unequal within an acceptable epsilon.
        /// </summary>
        /// <param name="firstValue">The first value.</param>
        /// <param name="secondValue">The second value.</param>
        /// <param name="epsilon">The acceptable epsilon. Considered equal if abs(first - second) &lt;= epsilon.</param>
        public static bool AreNotEqual(ulong firstValue, ulong secondValue, ulong epsilon) {
            // The ordering of operands avoids ulong wraparound, as in the matching equality
            // overload.
            ulong difference = firstValue > secondValue ? firstValue - secondValue : secondValue - firstValue;
            return difference > epsilon;
        }

        /// <summary>
        /// Returns true if two values are approximately unequal within an acceptable epsilon.
        /// </summary>
        /// <param name="firstValue">The first value.</param>
        /// <param name="secondValue">The second value.</param>
        /// <param name="epsilon">The acceptable epsilon. Considered equal if abs(first - second) &lt;= epsilon.</param>
        public static bool AreNotEqual(byte firstValue, byte secondValue, byte epsilon) {
            return System.Math.Abs(firstValue - secondValue) > epsilon;
        }

        /// <summary>
        /// Returns true if two values are approximately unequal within an acceptable epsilon.
        /// </summary>
        /// <param name="firstValue">The first value.</param>
        /// <param name="secondValue">The second value.</param>
        /// <param name="epsilon">The acceptable epsilon. Considered equal if abs(first - second) &lt;= epsilon.</param>
        public static bool AreNotEqual(sbyte firstValue, sbyte secondValue, sbyte epsilon) {
            return System.Math.Abs(firstValue - secondValue) > epsilon;
        }

        /// <summary>
        /// The "smaller" result requires a to sit below b by more than epsilon. Values within
        /// epsilon are not smaller, so they fall to the equality check instead.
        /// </summary>
        public static bool IsSmallerThan(object a, object b, object epsilon) {
            ThrowIfNotNumeric(a, b, epsilon);
            return IsSmallerThan((dynamic) a, (dynamic) b, (dynamic) epsilon);
        }

        public static bool IsSmallerThan(this double a, double b, double epsilon) {
            // For a = 1.0, b = 1.0 + 5e-13 and epsilon = 1e-12, b - epsilon is below a, so the
            // result is false.
            return a < b - epsilon;
        }

        public static bool IsSmallerThan(float a, float b, double epsilon) {
            // Here b - epsilon is computed in double, because the double epsilon widens the float
            // operands.
            return a < b - epsilon;
        }

        public static bool IsSmallerThan(decimal a, decimal b, decimal epsilon) {
            return a < b - epsilon;
        }

        public static bool IsSmallerThan(int a, int b, int epsilon) {
            return a < b - epsilon;
        }

        public static bool IsSmallerThan(uint a, uint b, uint epsilon) {
            // The b >= epsilon guard is evaluated first so that b - epsilon cannot wrap below
            // zero. When b < epsilon nothing unsigned lies more than epsilon below b, so false is
            // the correct answer. For b = 2 and epsilon = 5 it returns false without subtracting.
            return b >= epsilon && a < b - epsilon;
        }

        public static bool IsSmallerThan(short a, short b, short epsilon) {
            return a < b - epsilon;
        }

        public static bool IsSmallerThan(ushort a, ushort b, ushort epsilon) {
            // Ushort operands are promoted to int, so b - epsilon may go negative without wrapping
            // and the comparison stays correct. Byte behaves the same way.
            return a < b - epsilon;
        }

        public static bool IsSmallerThan(long a, long b, long epsilon) {
            return a < b - epsilon;
        }

        public static bool IsSmallerThan(ulong a, ulong b, ulong epsilon) {
            // The ulong version uses the same guard as the uint overload, for the same reason.
            return b >= epsilon && a < b - epsilon;
        }

        public static bool IsSmallerThan(byte a, byte b, byte epsilon) {
            return a < b - epsilon;
        }

        public static bool IsSmallerThan(sbyte a, sbyte b, sbyte epsilon) {
            return a < b - epsilon;
        }

        /// <summary>
        /// Gets whether firstValue is smaller than secondValue for the object type.
        /// </summary>
        public static bool IsSmallerThan(object a, object b) {
            // This binds at run time to the typed two-argument overload. Floating and decimal
            // types apply their default epsilons, and integer and char types compare strictly.
            ThrowIfNotNumeric(a, b);
            return IsSmallerThan((dynamic) a, (dynamic) b);
        }

        /// <summary>
        /// Gets whether firstValue is smaller than secondValue for the double type.
        /// </summary>
        public static bool IsSmallerThan(this double a, double b) {
            // The double default tolerance is the same 1e-12 used by the equality default, so
            // "smaller" and "approximately equal" never both hold for the same pair.
            return IsSmallerThan(a, b, 1e-12);
        }

        /// <summary>
        /// Gets whether firstValue is smaller than secondValue for the float type.
        /// </summary>
        public static bool IsSmallerThan(float a, float b) {
            return IsSmallerThan(a, b, 1e-12);
        }

        /// <summary>
        /// Gets whether firstValue is smaller than secondValue for the decimal type.
        /// </summary>
        public static bool IsSmallerThan(decimal a, decimal b) {
            // The decimal default is 1e-11, matching the equality default so that the two remain
            // mutually exclusive.
            return IsSmallerThan(a, b, 1e-11M);
        }

        /// <summary>
        /// Gets whether firstValue is smaller than secondValue for the char type.
        /// </summary>
        public static bool IsSmallerThan(char a, char b) {
            // Char compares by code unit order with no tolerance.
            return (a < b);
        }

        /// <summary>
        /// Gets whether firstValue is smaller than secondValue for the short type.
        /// </summary>
        public static bool IsSmallerThan(short a, short b) {
            return (a < b);
        }

        /// <summary>
        /// Gets whether firstValue is smaller than secondValue for the int type.
        /// </summary>
        public static bool IsSmallerThan(int a, int b) {
            return (a < b);
        }

        /// <summary>
        /// Gets whether firstValue is smaller than secondValue for the long type.
        /// </summary>
        public static bool IsSmallerThan(long a, long b) {
            return (a < b);
        }

        /// <summary>
        /// Gets whether firstValue is smaller than secondValue for the ushort type.
        /// </summary>
        public static bool IsSmallerThan(ushort a, ushort b) {
            return (a < b);
        }

        /// <summary>
        /// Gets whether firstValue is smaller than secondValue for the uint type.
        /// </summary>
        public static bool IsSmallerThan(uint a, uint b) {
            return (a < b);
        }

        /// <summary>
        /// Gets whether firstValue is smaller than secondValue for the ulong type.
        /// </summary>
        public static bool IsSmallerThan(ulong a, ulong b) {
            return (a < b);
        }

        /// <summary>
        /// Gets whether firstValue is smaller than secondValue for the byte type.
        /// </summary>
        public static bool IsSmallerThan(byte a, byte b) {
            return (a < b);
        }

        /// <summary>
        /// Gets whether firstValue is smaller than secondValue for the sbyte type.
        /// </summary>
        public static bool IsSmallerThan(sbyte a, sbyte b) {
            return (a < b);
        }

        /// <summary>
        /// Gets whether firstValue is smaller than or equal to secondValue for the object type.
        /// </summary>
        public static bool IsSmallerThanOrEqual(object a, object b) {
            // The equality check runs first so that values within the default tolerance count as
            // equal even when they are not strictly smaller. The combined result is a <= b plus
            // the type's default epsilon, and integers reduce to plain <=.
            return AreApproximatelyEqual((dynamic) a, (dynamic) b) || IsSmallerThan((dynamic) a, (dynamic) b);
        }

        /// <summary>
        /// Gets whether firstValue is smaller than or equal to secondValue for the double type.
        /// </summary>
        public static bool IsSmallerThanOrEqual(this double a, double b) {
            return AreApproximatelyEqual(a, b) || IsSmallerThan(a, b);
        }

        /// <summary>
        /// This uses an explicit epsilon and is true when a &lt;= b + epsilon. For a = 1.05, b =
        /// 1.0 and epsilon = 0.1 the values count as equal, so it returns true.
        /// </summary>
        public static bool IsSmallerThanOrEqual(object a, object b, object epsilon) {
            return AreApproximatelyEqual((dynamic) a, (dynamic) b, (dynamic) epsilon) ||
                   IsSmallerThan((dynamic) a, (dynamic) b, (dynamic) epsilon);
        }

        /// <summary>
        /// Gets whether firstValue is greater than secondValue for the object type.
        /// </summary>
        public static bool IsGreaterThan(object a, object b, object epsilon) {
            // The "greater" result requires a to exceed b by more than epsilon. This mirrors
            // IsSmallerThan, so exactly one of smaller, equal or greater holds for ordinary
            // values.
            ThrowIfNotNumeric(a, b, epsilon);
            return IsGreaterThan((dynamic) a, (dynamic) b, (dynamic) epsilon);
        }

        public static bool IsGreaterThan(this double a, double b, double epsilon) {
            return a > b + epsilon;
        }

        public static bool IsGreaterThan(float a, float b, double epsilon) {
            // Here b + epsilon is computed in double because the epsilon is a double.
            return a > b + epsilon;
        }

        public static bool IsGreaterThan(decimal a, decimal b, decimal epsilon) {
            return a > b + epsilon;
        }

        public static bool IsGreaterThan(int a, int b, int epsilon) {
            return a > b + epsilon;
        }

        public static bool IsGreaterThan(uint a, uint b, uint epsilon) {
            return a > b + epsilon;
        }

        public static bool IsGreaterThan(short a, short b, short epsilon) {
            // Short operands are promoted to int, so b + epsilon cannot wrap at the short range.
            // Byte, ushort and sbyte behave the same way.
            return a > b + epsilon;
        }

        public static bool IsGreaterThan(ushort a, ushort b, ushort epsilon) {
            return a > b + epsilon;
        }

        public static bool IsGreaterThan(long a, long b, long epsilon) {
            return a > b + epsilon;
        }

        public static bool IsGreaterThan(ulong a, ulong b, ulong epsilon) {
            return a > b + epsilon;
        }

        public static bool IsGreaterThan(byte a, byte b, byte epsilon) {
            return a > b + epsilon;
        }

        public static bool IsGreaterThan(sbyte a, sbyte b, sbyte epsilon) {
            return a > b + epsilon;
        }

        /// <summary>
        /// Gets whether firstValue is greater than secondValue for the object type.
        /// </summary>
        public static bool IsGreaterThan(object a, object b) {
            ThrowIfNotNumeric(a, b);
            return IsGreaterThan((dynamic) a, (dynamic) b);
        }

        /// <summary>
        /// Gets whether firstValue is greater than secondValue for the double type.
        /// </summary>
        public static bool IsGreaterThan(this double a, double b) {
            return IsGreaterThan(a, b, 1e-12);
        }

        /// <summary>
        /// Gets whether firstValue is greater than secondValue for the float type.
        /// </summary>
        public static bool IsGreaterThan(float a, float b) {
            return IsGreaterThan(a, b, 1e-12);
        }

        /// <summary>
        /// Gets whether firstValue is greater than secondValue for the decimal type.
        /// </summary>
        public static bool IsGreaterThan(decimal a, decimal b) {
            // This constructs the decimal 1e-11 (mantissa 1, scale 11), the same default as the
            // decimal equality and "smaller" overloads.
            return IsGreaterThan(a, b, new decimal(1, 0, 0, false, 11));
        }

        /// <summary>
        /// Gets whether firstValue is greater than secondValue for the char type.
        /// </summary>
        public static bool IsGreaterThan(char a, char b) {
            return (a > b);
        }

        /// <summary>
        /// Gets whether firstValue is greater than secondValue for the short type.
        /// </summary>
        public static bool IsGreaterThan(short a, short b) {
            return (a > b);
        }

        /// <summary>
        /// Gets whether firstValue is greater than secondValue for the int type.
        /// </summary>
        public static bool IsGreaterThan(int a, int b) {
            return (a > b);
        }

        /// <summary>
        /// Gets whether firstValue is greater than secondValue for the long type.
        /// </summary>
        public static bool IsGreaterThan(long a, long b) {
            return (a > b);
        }

        /// <summary>
        /// Gets whether firstValue is greater than secondValue for the ushort type.
        /// </summary>
        public static bool IsGreaterThan(ushort a, ushort b) {
            return (a > b);
        }

        /// <summary>
        /// Gets whether firstValue is greater than secondValue for the uint type.
        /// </summary>
        public static bool IsGreaterThan(uint a, uint b) {
            return (a > b);
        }

        /// <summary>
        /// Gets whether firstValue is greater than secondValue for the ulong type.
        /// </summary>
        public static bool IsGreaterThan(ulong a, ulong b) {
            return (a > b);
        }

        /// <summary>
        /// Gets whether firstValue is greater than secondValue for the byte type.
        /// </summary>
        public static bool IsGreaterThan(byte a, byte b) {
            return (a > b);
        }

        /// <summary>
        /// Gets whether firstValue is greater than secondValue for the sbyte type.
        /// </summary>
        public static bool IsGreaterThan(sbyte a, sbyte b) {
            return (a > b);
        }

        /// <summary>
        /// Gets whether firstValue is greater than or equal to secondValue for the object type.
        /// </summary>
        public static bool IsGreaterThanOrEqual(object a, object b) {
            // The equality check runs first so that values within the default tolerance count as
            // greater-or-equal. The combined result is a >= b minus the type's default epsilon.
            return AreApproximatelyEqual((dynamic) a, (dynamic) b) || IsGreaterThan((dynamic) a, (dynamic) b);
        }

        /// <summary>
        /// Gets whether firstValue is greater than or equal to secondValue for the double type.
        /// </summary>
        public static bool IsGreaterThanOrEqual(this double a, double b) {
            return AreApproximatelyEqual(a, b) || IsGreaterThan(a, b);
        }

        /// <summary>
        /// This uses an explicit epsilon and is true when a &gt;= b - epsilon. For a = 0.95, b =
        /// 1.0 and epsilon = 0.1 it returns true.
        /// </summary>
        public static bool IsGreaterThanOrEqual(object a, object b, object epsilon) {
            return AreApproximatelyEqual((dynamic) a, (dynamic) b, (dynamic) epsilon) ||
                   IsGreaterThan((dynamic) a, (dynamic) b, (dynamic) epsilon);
        }

        /// <summary>
        /// A value is divisible when its floating-point remainder lies within epsilon of either
        /// zero or the divisor itself.
        /// </summary>
        public static bool IsDivisibleBy(this double value, double divisor, double epsilon = 1e-12) {
            // A divisor within the default 1e-12 of zero returns false before the modulus is
            // taken. The zero check ignores the epsilon parameter.
            if (Comparison.AreApproximatelyEqual(divisor, 0)) return false;
            var modValue = Rounding.FloatingPointModulus(value, divisor);
            // The remainder is also compared with the divisor because floating modulus can land
            // just below the divisor instead of at zero. For example, 0.3 mod 0.1 comes out near
            // 0.09999999999999998, which counts as divisible here.
            bool remainderEpsilonCheck = Comparison.AreApproximatelyEqual(modValue, 0, epsilon) ||
                                         Comparison.AreApproximatelyEqual(modValue, divisor, epsilon);
            return remainderEpsilonCheck;
        }

        public static bool IsDivisibleBy(float value, float divisor, double epsilon = 1e-12) {
            // The zero check binds to the float equality overload with its 1e-12 default, so only
            // a divisor at or extremely near zero is rejected.
            if (Comparison.AreApproximatelyEqual(divisor, 0)) return false;
            var modValue = Rounding.FloatingPointModulus(value, divisor);
            bool remainderEpsilonCheck = Comparison.AreApproximatelyEqual(modValue, 0, epsilon) ||
                                         Comparison.AreApproximatelyEqual(modValue, divisor, epsilon);
            return remainderEpsilonCheck;
        }

        public static bool IsDivisibleBy(object value, object divisor, double epsilon = 1e-12) {
            // In the object overload the zero check uses the caller's epsilon, unlike the typed
            // overloads. With epsilon = 0.5, a divisor of 0.3 is treated as zero and the method
            // returns false.
            if (System.Math.Abs((dynamic) divisor - 0) <= epsilon) return false;
            // The modulus call binds at run time to whatever overload suits the actual runtime
            // types of value and divisor. modValue is therefore dynamic, and so are the arithmetic
            // and Abs calls that follow.
            var modValue = Rounding.FloatingPointModulus((dynamic) value, (dynamic) divisor);
            // As in the typed overloads, a remainder within epsilon of the divisor counts as
            // divisible, which absorbs floating modulus results just below the divisor.
            bool remainderEpsilonCheck = System.Math.Abs(modValue - 0) <= epsilon ||
                                         System.Math.Abs(modValue - divisor) <= epsilon;
            return remainderEpsilonCheck;
        }

        /// <summary>
        /// The object overloads' dynamic calls bind a typed overload only for numbers and chars;
        /// any other value (null, a string, a bool, an enum) would bind the object overload again
        /// and recurse until the stack overflows, so it throws NotSupportedException instead.
        /// </summary>
        private static void ThrowIfNotNumeric(params object[] values) {
            foreach (var value in values) {
                if (!NumericHelper.IsNumberOrChar(value))
                    throw new NotSupportedException(string.Format("Cannot compare a value of type \"{0}\".", value?.GetType().FullName ?? "null"));
            }
        }
    }
}
