using System;
using System.ComponentModel;

namespace BaseUtil.Net.Value
{
    /// <summary>
    /// Helper class for manipulating and validating numeric values.
    /// </summary>
    public static class NumericHelper
    {
        /// <summary>
        /// Enum to describe the type of error during a validation.
        /// </summary>
        public enum ValidationErrorType
        {
            /// <summary>Value is positive infinity.</summary>
            [Description("can't be positive infinity.")]
            IsPositiveInfinity,
            /// <summary>Value is negative infinity.</summary>
            [Description("can't be negative infinity.")]
            IsNegativeInfinity,
            /// <summary>Value isn't a number.</summary>
            [Description("can't be negative NaN.")]
            IsNaN,
            /// <summary>Value is the maximum value for its type.</summary>
            [Description("can't be xxx.MaxValue.")]
            IsMaxValue,
            /// <summary>Value is the minimum value for its type.</summary>
            [Description("can't be xxx.MinValue.")]
            IsMinValue,
            /// <summary>Value isn't a numeric type.</summary>
            [Description("must be a numeric type.")]
            IsNotNumericType,
            /// <summary>Value isn't smaller than.</summary>
            [Description("must be lower than or equal to")]
            IsNotSmallerThan,
            /// <summary>Value isn't greater than.</summary>
            [Description("must be greater than or equal to")]
            IsNotGreaterThan,
            /// <summary>Value is epsilon.</summary>
            [Description("can't be epsilon.")]
            IsEpsilon,
            /// <summary>Value isn't greater than 0.</summary>
            [Description("must be positive non null value.")]
            IsNotPositiveNonNull,
            /// <summary>Value isn't smaller than the maximum.</summary>
            [Description("must be lower than or equal to the maximum.")]
            IsNotSmallerThanMaximum,
            /// <summary>Value isn't greater than the minimum.</summary>
            [Description("must be greater than or equal to the minimum")]
            IsNotGreaterThanMinimum
        }

        internal static bool IsMaximumUnlimited(dynamic maximum)
        {
            // The argument's runtime type picks the typed overload, so the comparison is against
            // the maximum of that same type. For a byte of 255, byte.MaxValue is 255 and this
            // returns true. A type with no typed overload reaches the object overload, which
            // throws NotSupportedException.
            return maximum.Equals(GetMaximumUnlimitedDynamic(maximum));
        }

        internal static bool IsMinimumUnlimited(dynamic minimum)
        {
            // This mirrors IsMaximumUnlimited. For an int of -2147483648, int.MinValue matches and
            // this returns true. Unsigned types match at 0.
            return minimum.Equals(GetMinimumUnlimitedDynamic(minimum));
        }

        /// <summary>
        /// Dynamically gets the minimum value for a given variable's type.
        /// </summary>
        /// <typeparam name="T">Type of variable to get.</typeparam>
        /// <param name="value">Dummy variable used to pass the type.</param>
        /// <returns>The minimum value for the variable's type.</returns>
        public static T GetMinimumValueDynamic<T>(dynamic value)
        {
            // The dynamic result is converted to T at run time, so T must accept the argument's
            // own type. For an int argument and T of int, this yields int.MinValue.
            return GetMinimumUnlimitedDynamic(value);
        }
        
        /// <summary>
        /// Validates whether a number is positive infinity.
        /// </summary>
        /// <param name="dummy">Dummy variable</param>
        /// <returns>True if the variable is positive infinity</returns>
        public static bool IsPositiveInfinity(object dummy)
        {
            // Any exception, including a binder error when the value has no == with double or
            // float, is turned into false, so the call never throws.
            try
            {
                dynamic value = dummy;
                dynamic infinity = double.PositiveInfinity;
                // Both comparisons are kept so float and double infinities are both caught. A
                // float value compared with a double infinity, or the reverse, is still matched by
                // one of the two.
                return value == infinity || value == (float)infinity;
            }
            catch (Exception)
            {
                // This is also the result for values that can't be compared with a double, such as
                // strings.
                return false;
            }
        }

        /// <summary>
        /// Validates whether a number is negative infinity.
        /// </summary>
        /// <param name="dummy">Dummy variable</param>
        /// <returns>True if the variable is negative infinity</returns>
        public static bool IsNegativeInfinity(object dummy)
        {
            // Any exception from the dynamic comparison is turned into false.
            try
            {
                dynamic value = dummy;
                dynamic infinity = double.NegativeInfinity;
                // This checks against both the double and float forms, as in IsPositiveInfinity.
                return value == infinity || value == (float)infinity;
            }
            catch (Exception)
            {
                // This is also the result for values that can't be compared with a double.
                return false;
            }
        }

        /// <summary>
        /// Validates whether a number is NaN.
        /// </summary>
        /// <param name="dummy">Dummy variable</param>
        /// <returns>True if the variable is NaN</returns>
        public static bool IsNaN(dynamic dummy)
        {
            // The runtime type picks the overload. Only double and float can be NaN; every other
            // value, integers and decimal included, falls to the object overload and gives false.
            return IsNanTyped(dummy);
        }

        /// <summary>
        /// Validates whether a variable's type is a numeric one.
        /// </summary>
        /// <param name="value">Variable to check</param>
        /// <returns>True if the variable's type is a numeric one</returns>
        public static bool IsNumeric(dynamic value)
        {
            // The runtime type picks the overload. The eleven built-in numeric types hit typed
            // overloads that return true. Any other value goes to the object overload, which tests
            // the value's ToString text.
            return IsNumericTyped(value);
        }

        /// <summary>
        /// Validates whether a number is epsilon.
        /// </summary>
        /// <param name="dummy">Dummy variable</param>
        /// <returns>True if the variable is epsilon</returns>
        public static bool IsEpsilon(object dummy)
        {
            try
            {
                dynamic value = dummy;
                dynamic epsilon = double.Epsilon;
                // double.Epsilon cast to float underflows to 0, so the second comparison is true
                // for a value of zero as well.
                return value == epsilon || value == (float)epsilon;
            }
            catch (Exception)
            {
                // Any binder exception from the comparison gives false.
                return false;
            }
        }

        /// <summary>
        /// Validates whether a number is integral.
        /// </summary>
        /// <param name="dummy">Dummy variable</param>
        /// <returns>True if the variable is integral</returns>
        public static bool IsIntegral(object dummy)
        {
            // This only negates the floating-point test, so any value whose type isn't float,
            // double or decimal counts as integral, including strings.
            return !IsFloatingPointTyped(dummy);
        }

        /// <summary>
        /// Validates whether a number type is floating point.
        /// </summary>
        /// <param name="dummy">Dummy variable</param>
        /// <returns>True if the variable's type is floating point</returns>
        public static bool IsFloatingPointTyped(dynamic dummy)
        {
            // The dynamic argument defers overload choice to run time, where the value's actual
            // type selects one of the IsFloatingPointTypedDynamic overloads.
            return IsFloatingPointTypedDynamic(dummy);
        }

        /// <summary>
        /// Validates whether a number is positive.
        /// </summary>
        /// <param name="value">Value to validate</param>
        /// <returns>True if the value is positive</returns>
        public static bool ValidateValueIsGreaterThanZero(dynamic value)
        {
            // With a dynamic argument, the overload is chosen at run time from all overloads of
            // this name, including the private typed ones. The value's numeric type selects the
            // matching comparison against zero. A value that no typed overload takes (null, a bool,
            // a string, an enum) would select this method again without end; it is no positive
            // number, so it gives false.
            if (!IsNumberOrChar((object)value))
                return false;
            return ValidateValueIsGreaterThanZero(value);
        }

        /// <summary>
        /// True for a value of a built-in numeric type or char, the types that typed overloads
        /// take; false for null, a bool, a string, an enum or any other object.
        /// </summary>
        internal static bool IsNumberOrChar(object value)
        {
            var typeCode = Type.GetTypeCode(value?.GetType());
            return !(value is Enum) && typeCode >= TypeCode.Char && typeCode <= TypeCode.Decimal;
        }

        #region IsFloatingPointTypedDynamic

        /// <summary>
        /// Decimal is grouped with float and double here, so it counts as floating point and is
        /// never reported as integral.
        /// </summary>
        private static bool IsFloatingPointTypedDynamic(float dummy)
        {
            return true;
        }

        private static bool IsFloatingPointTypedDynamic(double dummy)
        {
            return true;
        }

        private static bool IsFloatingPointTypedDynamic(decimal dummy)
        {
            return true;
        }

        private static bool IsFloatingPointTypedDynamic(int dummy)
        {
            return false;
        }

        private static bool IsFloatingPointTypedDynamic(uint dummy)
        {
            return false;
        }

        private static bool IsFloatingPointTypedDynamic(short dummy)
        {
            return false;
        }

        private static bool IsFloatingPointTypedDynamic(ushort dummy)
        {
            return false;
        }

        private static bool IsFloatingPointTypedDynamic(long dummy)
        {
            return false;
        }

        private static bool IsFloatingPointTypedDynamic(ulong dummy)
        {
            return false;
        }

        private static bool IsFloatingPointTypedDynamic(byte dummy)
        {
            return false;
        }

        private static bool IsFloatingPointTypedDynamic(sbyte dummy)
        {
            return false;
        }

        /// <summary>
        /// A string is never floating point, even when its text is a number.
        /// </summary>
        private static bool IsFloatingPointTypedDynamic(string dummy)
        {
            return false;
        }

        private static bool IsFloatingPointTypedDynamic(object dummy)
        {
            // This compares the value's ToString text, not its type, with the type's full name,
            // such as "System.Double".
            var typeName = dummy.ToString();

            // Floating point types.
            if (typeName.Equals(typeof(double).ToString()) ||
                typeName.Equals(typeof(float).ToString()) ||
                typeName.Equals(typeof(decimal).ToString()))
            {
                // This is reached only when the text is exactly a floating-point type name.
                return true;
            }

            return false;
        }
        #endregion IsFloatingPointTypedDynamic

        #region ValidateValueIsGreaterThanZero

        private static bool ValidateValueIsGreaterThanZero(float value)
        {
            // CompareTo puts NaN below every number, so NaN gives false here. Positive infinity
            // gives true.
            return value.CompareTo(0f) > 0;
        }

        private static bool ValidateValueIsGreaterThanZero(decimal value)
        {
            return value.CompareTo(0m) > 0;
        }

        private static bool ValidateValueIsGreaterThanZero(double value)
        {
            // NaN gives false and double.Epsilon gives true, so "greater than zero" includes the
            // smallest positive double.
            return value.CompareTo(0d) > 0;
        }

        private static bool ValidateValueIsGreaterThanZero(int value)
        {
            return value.CompareTo(0) > 0;
        }

        private static bool ValidateValueIsGreaterThanZero(uint value)
        {
            // The int literal 0 is boxed, and uint.CompareTo(object) needs a uint argument. This
            // throws ArgumentException.
            return value.CompareTo(0) > 0;
        }

        private static bool ValidateValueIsGreaterThanZero(short value)
        {
            // The int literal 0 is boxed, and short.CompareTo(object) needs a short argument. This
            // throws ArgumentException.
            return value.CompareTo(0) > 0;
        }

        private static bool ValidateValueIsGreaterThanZero(ushort value)
        {
            // The int literal 0 is boxed, and ushort.CompareTo(object) needs a ushort argument.
            // This throws ArgumentException.
            return value.CompareTo(0) > 0;
        }

        private static bool ValidateValueIsGreaterThanZero(long value)
        {
            return value.CompareTo(0L) > 0;
        }

        private static bool ValidateValueIsGreaterThanZero(ulong value)
        {
            // 0L is a long; ulong.CompareTo has no long overload, so it is boxed and throws
            // ArgumentException.
            return value.CompareTo(0L) > 0;
        }

        private static bool ValidateValueIsGreaterThanZero(byte value)
        {
            // The int literal 0 is boxed, and byte.CompareTo(object) needs a byte argument. This
            // throws ArgumentException.
            return value.CompareTo(0) > 0;
        }

        private static bool ValidateValueIsGreaterThanZero(sbyte value)
        {
            // The int literal 0 is boxed, and sbyte.CompareTo(object) needs an sbyte argument.
            // This throws ArgumentException.
            return value.CompareTo(0) > 0;
        }
        #endregion ValidateValueIsGreaterThanZero

        #region IsNaN

        private static bool IsNanTyped(object dummy)
        {
            // This is the fallback for every type other than double and float, none of which has a
            // NaN value.
            return false;
        }
        private static bool IsNanTyped(double dummy)
        {
            return double.IsNaN(dummy);
        }

        private static bool IsNanTyped(float dummy)
        {
            return float.IsNaN(dummy);
        }
        #endregion IsNaN

        #region IsNumeric

        private static bool IsNumericTyped(object dummy)
        {
            // Like the floating-point fallback, this tests the value's ToString text against type
            // full names, such as "System.Int32".
            var typeName = dummy.ToString();

            // All eleven built-in numeric types are listed here; char and bool are not.
            if (typeName.Equals(typeof(double).ToString()) ||
               typeName.Equals(typeof(sbyte).ToString()) ||
               typeName.Equals(typeof(byte).ToString()) ||
               typeName.Equals(typeof(int).ToString()) ||
               typeName.Equals(typeof(uint).ToString()) ||
               typeName.Equals(typeof(float).ToString()) ||
               typeName.Equals(typeof(short).ToString()) ||
               typeName.Equals(typeof(ushort).ToString()) ||
               typeName.Equals(typeof(long).ToString()) ||
               typeName.Equals(typeof(ulong).ToString()) ||
               typeName.Equals(typeof(decimal).ToString()))
            {
                return true;
            }

            return false;
        }
        private static bool IsNumericTyped(byte dummy)
        {
            return true;
        }

        private static bool IsNumericTyped(sbyte dummy)
        {
            return true;
        }

        private static bool IsNumericTyped(decimal dummy)
        {
            return true;
        }

        private static bool IsNumericTyped(int dummy)
        {
            return true;
        }

        private static bool IsNumericTyped(uint dummy)
        {
            return true;
        }

        private static bool IsNumericTyped(short dummy)
        {
            return true;
        }

        private static bool IsNumericTyped(ushort dummy)
        {
            return true;
        }

        private static bool IsNumericTyped(long dummy)
        {
            return true;
        }

        private static bool IsNumericTyped(ulong dummy)
        {
            return true;
        }

        private static bool IsNumericTyped(float dummy)
        {
            return true;
        }
        private static bool IsNumericTyped(double dummy)
        {
            return true;
        }
        #endregion IsNumeric

        internal static T GetMinimumUnlimited<T>()
        {
            // For a value type, default(T) is zero of that type, so the overload matches T. For T
            // of short, this gives -32768.
            return GetMinimumUnlimitedDynamic(default(T));
        }

        internal static T GetMaximumUnlimited<T>()
        {
            // For T of byte, default(T) is 0 of type byte, and the result is 255.
            return GetMaximumUnlimitedDynamic(default(T));
        }

        /// <summary>
        /// This wrapper makes the argument dynamic, so the typed overload is chosen at run time
        /// rather than at compile time.
        /// </summary>
        private static dynamic GetMinimumUnlimitedDynamic(dynamic dummy)
        {
            return GetMinimumUnlimitedTyped(dummy);
        }

        private static dynamic GetMaximumUnlimitedDynamic(dynamic dummy)
        {
            return GetMaximumUnlimitedTyped(dummy);
        }

        #region GetMinimumUnlimited

        /// <summary>
        /// Gets the minimum value for an unsigned byte type.
        /// </summary>
        /// <param name="dummy">Dummy variable</param>
        /// <returns>The minimum value for the variable's type</returns>
        public static byte GetMinimumUnlimitedTyped(byte dummy) { return byte.MinValue; }
        /// <summary>
        /// Gets the maximum value for an unsigned byte type.
        /// </summary>
        /// <param name="dummy">Dummy variable</param>
        /// <returns>The maximum value for the variable's type</returns>
        public static byte GetMaximumUnlimitedTyped(byte dummy) { return byte.MaxValue; }

        /// <summary>
        /// Gets the minimum value for an signed byte type.
        /// </summary>
        /// <param name="dummy">Dummy variable</param>
        /// <returns>The minimum value for the variable's type</returns>
        public static sbyte GetMinimumUnlimitedTyped(sbyte dummy) { return sbyte.MinValue; }
        /// <summary>
        /// Gets the maximum value for an signed byte type.
        /// </summary>
        /// <param name="dummy">Dummy variable</param>
        /// <returns>The maximum value for the variable's type</returns>
        public static sbyte GetMaximumUnlimitedTyped(sbyte dummy) { return sbyte.MaxValue; }

        /// <summary>
        /// Gets the minimum value for a signed short variable's type.
        /// </summary>
        /// <param name="dummy">Dummy variable</param>
        /// <returns>The minimum value for the variable's type</returns>
        public static short GetMinimumUnlimitedTyped(short dummy) { return short.MinValue; }
        /// <summary>
        /// Gets the maximum value for a signed short variable's type.
        /// </summary>
        /// <param name="dummy">Dummy variable</param>
        /// <returns>The maximum value for the variable's type</returns>
        public static short GetMaximumUnlimitedTyped(short dummy) { return short.MaxValue; }

        /// <summary>
        /// Gets the minimum value for an unsigned short variable's type.
        /// </summary>
        /// <param name="dummy">Dummy variable</param>
        /// <returns>The minimum value for the variable's type</returns>
        public static ushort GetMinimumUnlimitedTyped(ushort dummy) { return ushort.MinValue; }
        /// <summary>
        /// Gets the maximum value for an unsigned short variable's type.
        /// </summary>
        /// <param name="dummy">Dummy variable</param>
        /// <returns>The maximum value for the variable's type</returns>
        public static ushort GetMaximumUnlimitedTyped(ushort dummy) { return ushort.MaxValue; }

        /// <summary>
        /// Gets the minimum value for a signed integer variable's type.
        /// </summary>
        /// <param name="dummy">Dummy variable</param>
        /// <returns>The minimum value for the variable's type</returns>
        public static int GetMinimumUnlimitedTyped(int dummy) { return int.MinValue; }
        /// <summary>
        /// Gets the maximum value for a signed integer variable's type.
        /// </summary>
        /// <param name="dummy">Dummy variable</param>
        /// <returns>The maximum value for the variable's type</returns>
        public static int GetMaximumUnlimitedTyped(int dummy) { return int.MaxValue; }

        /// <summary>
        /// Gets the minimum value for an unsigned integer variable's type.
        /// </summary>
        /// <param name="dummy">Dummy variable</param>
        /// <returns>The minimum value for the variable's type</returns>
        public static uint GetMinimumUnlimitedTyped(uint dummy) { return uint.MinValue; }
        /// <summary>
        /// Gets the maximum value for an unsigned integer variable's type.
        /// </summary>
        /// <param name="dummy">Dummy variable</param>
        /// <returns>The maximum value for the variable's type</returns>
        public static uint GetMaximumUnlimitedTyped(uint dummy) { return uint.MaxValue; }

        /// <summary>
        /// Gets the minimum value for a signed long variable's type.
        /// </summary>
        /// <param name="dummy">Dummy variable</param>
        /// <returns>The minimum value for the variable's type</returns>
        public static long GetMinimumUnlimitedTyped(long dummy) { return long.MinValue; }
        /// <summary>
        /// Gets the maximum value for a signed long variable's type.
        /// </summary>
        /// <param name="dummy">Dummy variable</param>
        /// <returns>The maximum value for the variable's type</returns>
        public static long GetMaximumUnlimitedTyped(long dummy) { return long.MaxValue; }

        /// <summary>
        /// Gets the minimum value for an unsigned long variable's type.
        /// </summary>
        /// <param name="dummy">Dummy variable</param>
        /// <returns>The minimum value for the variable's type</returns>
        public static ulong GetMinimumUnlimitedTyped(ulong dummy) { return ulong.MinValue; }
        /// <summary>
        /// Gets the maximum value for an unsigned long variable's type.
        /// </summary>
        /// <param name="dummy">Dummy variable</param>
        /// <returns>The maximum value for the variable's type</returns>
        public static ulong GetMaximumUnlimitedTyped(ulong dummy) { return ulong.MaxValue; }

        /// <summary>
        /// Gets the minimum value for a float variable's type.
        /// </summary>
        /// <param name="dummy">Dummy variable</param>
        /// <returns>The minimum value for the variable's type</returns>
        public static float GetMinimumUnlimitedTyped(float dummy) { return float.MinValue; }
        /// <summary>
        /// Gets the maximum value for a float variable's type.
        /// </summary>
        /// <param name="dummy">Dummy variable</param>
        /// <returns>The maximum value for the variable's type</returns>
        public static float GetMaximumUnlimitedTyped(float dummy) { return float.MaxValue; }

        /// <summary>
        /// Gets the minimum value for a double variable's type.
        /// </summary>
        /// <param name="dummy">Dummy variable</param>
        /// <returns>The minimum value for the variable's type</returns>
        public static double GetMinimumUnlimitedTyped(double dummy) { return double.MinValue; }
        /// <summary>
        /// Gets the maximum value for a double variable's type.
        /// </summary>
        /// <param name="dummy">Dummy variable</param>
        /// <returns>The maximum value for the variable's type</returns>
        public static double GetMaximumUnlimitedTyped(double dummy) { return double.MaxValue; }

        /// <summary>
        /// Gets the minimum value for a decimal variable's type.
        /// </summary>
        /// <param name="dummy">Dummy variable.</param>
        /// <returns>The minimum value for the variable's type.</returns>
        public static decimal GetMinimumUnlimitedTyped(decimal dummy) { return decimal.MinValue; }
        /// <summary>
        /// Gets the maximum value for a decimal variable's type.
        /// </summary>
        /// <param name="dummy">Dummy variable.</param>
        /// <returns>The maximum value for the variable's type.</returns>
        public static decimal GetMaximumUnlimitedTyped(decimal dummy) { return decimal.MaxValue; }

        /// <summary>
        /// Throws an exception when trying to get the minimum value for a variable's type we can't deal with.
        /// </summary>
        /// <param name="dummy">Dummy variable.</param>
        /// <returns>The minimum value for the variable's type.</returns>
        public static object GetMinimumUnlimitedTyped(object dummy)
        {
            // Calling GetType on a null argument throws NullReferenceException before the
            // NotSupportedException is created.
            throw new NotSupportedException(string.Format("Cannot get minimum value for type \"{0}\".", dummy.GetType().FullName));
        }

        /// <summary>
        /// Throws an exception when trying to get the maximum value for a variable's type we can't deal with.
        /// </summary>
        /// <param name="dummy">Dummy variable.</param>
        /// <returns>The maximum value for the variable's type.</returns>
        public static object GetMaximumUnlimitedTyped(object dummy)
        {
            // As in the minimum fallback, a null argument throws NullReferenceException here
            // instead.
            throw new NotSupportedException(string.Format("Cannot get maximum value for type \"{0}\".", dummy.GetType().FullName));
        }

        #endregion GetMinimumUnlimited

    }
}
