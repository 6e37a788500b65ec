using System;
using System.Runtime.InteropServices;
using System.Diagnostics;

namespace BaseUtil.Net.Math
{
	/// <summary>
	/// this class calculates the unit in the last place (ulp)
	/// </summary>
	public static class UnitInTheLastPlace
	{
		/// <summary>
		/// Returns the next ulp (unit in the last place)
		/// </summary>
		/// <param name="f"></param>
		/// <returns></returns>
		public static Single NextUlp(Single f)
		{
			// Reinterprets the bits, adds one to the raw pattern and reads them back as a float.
			// For positive values this gives the next larger float, e.g. 1.0f (0x3F800000) becomes
			// 0x3F800001. For negative values it moves one step further from zero.
			var  tmp = new Float_t(f);
			tmp.i++;
			return tmp.f;
		}

		/// <summary>
		/// Returns the previous ulp (unit in the last place)
		/// </summary>
		/// <param name="f"></param>
		/// <returns></returns>
		public static Single PreviousUlp(Single f)
		{
			// Subtracts one from the raw bit pattern. For positive values this gives the next
			// smaller float; for negative values it moves one step toward zero.
			var tmp = new Float_t(f);
			tmp.i--;
			return tmp.f;
		}

		/// <summary>
		/// Returns the next ulp (unit in the last place)
		/// </summary>
		/// <param name="f"></param>
		/// <returns></returns>
		public static double NextUlp(double f)
		{
			// This is the 64-bit counterpart of the float version. Positive values step up and
			// negative values step away from zero.
			var tmp = new Double_t(f);
			tmp.i++;
			return tmp.f;
		}

		/// <summary>
		/// Returns the previous ulp (unit in the last place)
		/// </summary>
		/// <param name="f"></param>
		/// <returns></returns>
		public static double PreviousUlp(double f)
		{
			// Subtracts one from the 64-bit pattern. Positive values step down and negative values
			// step toward zero.
			var tmp = new Double_t(f);
			tmp.i--;
			return tmp.f;
		}



		/// <summary>
		/// Compares to float values if there is a bigger distance than maxDiff.
		/// </summary>
		/// <param name="A"> Value A</param>
		/// <param name="B">Vale B</param>
		/// <param name="maxUlps"></param>
		/// <return>true if the distance between A und B is smaller than maxDiff </return>
		public static bool CheckClose(Single A, Single B, Int32 maxUlps = 5 )
		{
			var tmpA = new Float_t(A);
			var tmpB = new Float_t(B);
			// Keeps the tolerance non-negative and well below the exponent step, so a match cannot
			// span whole binades.
			Debug.Assert(maxUlps >= 0 && maxUlps < 4 * 1024 * 1024);
			// Infinity must be handled before the integer distance. Otherwise the largest finite
			// value would count as one ulp from infinity. Two infinities of the same sign are
			// equal.
			if (tmpA.IsInfinity() || tmpB.IsInfinity())  
				return tmpA.f == tmpB.f;   
			// NaN is never close to anything, not even to itself.
			if (tmpA.IsNan() || tmpB.IsNan())
				return false;

			// Maps the sign-magnitude bits onto one ordered integer line, so that the subtraction
			// counts the representable floats between A and B. Example: -0.0f and +0.0f both map
			// to 0.
			var a = tmpA.TwosComplement();
			var b = tmpB.TwosComplement();
			// This difference has no positive counterpart, so Math.Abs would throw on it. Values
			// this far apart are never close.
			if (a - b == int.MinValue) 
				return false;

			var diff = System.Math.Abs(a - b);
			return diff <= maxUlps;
		}


		/// <summary>
		/// Compares to double values if there is a bigger distance than maxDiff.
		/// </summary>
		/// <param name="A"> Value A</param>
		/// <param name="B">Vale B</param>
		/// <param name="maxUlps"></param>
		/// <return>true if the distance between A und B is smaller than maxUlpsDiff </return>
		public static bool CheckClose(double A, double B, Int32 maxUlps = 5)
		{
			// The double path follows the same rules as the float overload, using 64-bit integers.
			var tmpA = new Double_t(A);
			var tmpB = new Double_t(B);
			Debug.Assert(maxUlps >= 0 && maxUlps < 4 * 1024 * 1024);
			if (tmpA.IsInfinity() || tmpB.IsInfinity())
				return tmpA.f == tmpB.f;
			if (tmpA.IsNan() || tmpB.IsNan())
				return false;

			// After mapping, adjacent doubles differ by exactly 1, and this holds across zero.
			var a = tmpA.TwosComplement();
			var b = tmpB.TwosComplement();
			if  (a - b == long.MinValue)  //otherwise overflow exception can be expected
                return false;

			var diff = System.Math.Abs(a - b);
			return diff <= maxUlps;
		}


		/// <summary>
		/// Compares two float values if there is a bigger distance than maxDiff.
		/// </summary>
		/// <param name="A"> Value A</param>
		/// <param name="B">Vale B</param>
		/// <param name="maxDiff">The max distance that must be between to value to make this method returnd false</param>
		/// <param name="maxUlpsDiff"> the max Ulps that must be between to value to make this method returnd false</param>
		/// <return>true if the distance between A und B is smaller than maxDiff or if maxUlpsDiff is respected </return>
		public static bool CheckCloseNearZero(Single A, Single B, Single maxDiff,   Int32 maxUlpsDiff)
		{
			var tmpA = new Float_t(A);
			var tmpB = new Float_t(B);
			//if one or both are infinity:
			if (tmpA.IsInfinity() || tmpB.IsInfinity())
				return tmpA.f.Equals(tmpB.f);

			//if one or both is Nan
			if (tmpA.IsNan() || tmpB.IsNan())
				return false;

			//check if diff is smaller thatn maxdiff
			var tmpDiff = System.Math.Abs(tmpA.f - tmpB.f);

			//if so : return true
			if (tmpDiff <= maxDiff)
				return true;

			//else: return CheckClose
			return CheckClose(A, B, maxUlpsDiff);
		}

		/// <summary>
		/// Compares to float values if there is a bigger distance than maxDiff.
		/// </summary>
		/// <param name="A"> Value A</param>
		/// <param name="B">Vale B</param>
		/// <param name="maxDiff">The max distance that must be between to value to make this method returnd false</param>
		/// <param name="maxUlpsDiff"> the max Ulps that must be between to value to make this method returnd false</param>
		/// <return>true if the distance between A und B is smaller than maxDiff or if maxUlpsDiff is respected </return>
        public static bool CheckCloseNearZero(double A, double B, double maxDiff, Int32 maxUlpsDiff)
		{
			var tmpA = new Double_t(A);
			var tmpB = new Double_t(B);
			//if one or both are infinity:
			if (tmpA.IsInfinity() || tmpB.IsInfinity())
				return tmpA.f.Equals(tmpB.f);

			//if one or both is Nan
			if (tmpA.IsNan() || tmpB.IsNan())
				return false;

			//check if diff is smaller thatn maxdiff
			var tmpDiff = System.Math.Abs(tmpA.f - tmpB.f);

			//if so : return true
			if (tmpDiff <= maxDiff)
				return true;

			//else: return CheckClose
			return CheckClose(A, B, maxUlpsDiff);
		}

		/// <summary>
		/// check if a is lower than b
		/// </summary>
		/// <param name="a"></param>
		/// <param name="b"></param>
		/// <param name="maxUlpsDiff">the maximum ulp's between a and b (otherwise they are considered as equal)</param>
		/// <returns></returns>
		public static bool CheckLower(Single a, Single b, Int32 maxUlpsDiff = 5)
		{
			// The strict order must hold and the values must also lie more than the tolerance
			// apart, so nearly equal values are never "lower".
			return a < b && !CheckClose(a, b, maxUlpsDiff);
		}

		/// <summary>
		/// check if a is lower than b
		/// </summary>
		/// <param name="a"></param>
		/// <param name="b"></param>
		/// <param name="maxUlpsDiff">the maximum ulp's between a and b (otherwise they are considered as equal)</param>
		/// <returns></returns>
		public static bool CheckLower(double a, double b, Int32 maxUlpsDiff = 5)
		{ 
			return a < b && !CheckClose(a, b, maxUlpsDiff);
		}

		/// <summary>
		/// check if a is lower or equal than b
		/// </summary>
		/// <param name="a"></param>
		/// <param name="b"></param>
		/// <param name="maxUlpsDiff">the maximum ulp's between a and b (otherwise they are considered as equal)</param>
		/// <returns></returns>
		public static bool CheckLowerOrEqual(Single a, Single b, Int32 maxUlpsDiff = 5)
		{
			// Values within the tolerance count as equal, so a slightly larger a still passes.
			return a < b || CheckClose(a, b, maxUlpsDiff);
		}

		/// <summary>
		/// check if a is lower or equal than b
		/// </summary>
		/// <param name="a"></param>
		/// <param name="b"></param>
		/// <param name="maxUlpsDiff">the maximum ulp's between a and b (otherwise they are considered as equal)</param>
		/// <returns></returns>
		public static bool CheckLowerOrEqual(double a, double b, Int32 maxUlpsDiff = 5)
		{
			return a < b || CheckClose(a, b, maxUlpsDiff);
		}

		/// <summary>
		/// check if a is Greater than b
		/// </summary>
		/// <param name="a"></param>
		/// <param name="b"></param>
		/// <param name="maxUlpsDiff">the maximum ulp's between a and b (otherwise they are considered as equal)</param>
		/// <returns></returns>
		public static bool CheckGreater(Single a, Single b, Int32 maxUlpsDiff = 5)
		{
			// Like CheckLower: values within the tolerance are not treated as greater.
			return a > b && !CheckClose(a, b, maxUlpsDiff);
		}

		/// <summary>
		/// check if a is greater than b
		/// </summary>
		/// <param name="a"></param>
		/// <param name="b"></param>
		/// <param name="maxUlpsDiff">the maximum ulp's between a and b (otherwise they are considered as equal)</param>
		/// <returns></returns>
		public static bool CheckGreater(double a, double b, Int32 maxUlpsDiff = 5)
		{
			return a > b && !CheckClose(a, b, maxUlpsDiff);
				
		}

		/// <summary>
		/// check if a is greater or equal than b
		/// </summary>
		/// <param name="a"></param>
		/// <param name="b"></param>
		/// <param name="maxUlpsDiff">the maximum ulp's between a and b (otherwise they are considered as equal)</param>
		/// <returns></returns>
		public static bool CheckGreaterOrEqual(Single a, Single b, Int32 maxUlpsDiff = 5)
		{
			// Values within the tolerance count as equal, so a slightly smaller a still passes.
			return a > b || CheckClose(a, b, maxUlpsDiff);
		}

		/// <summary>
		/// check if a is greater or equal than b
		/// </summary>
		/// <param name="a"></param>
		/// <param name="b"></param>
		/// <param name="maxUlpsDiff">the maximum ulp's between a and b (otherwise they are considered as equal)</param>
		/// <returns></returns>
		public static bool CheckGreaterOrEqual(double a, double b, Int32 maxUlpsDiff = 5)
		{
			return a > b || CheckClose(a, b, maxUlpsDiff);
		}
		
        /// <summary>
		/// checks if this double value can be devided without remainder with the given diviser. 
		/// </summary>
		/// <param name="value"></param>
		/// <param name="divisor">must be non zero</param>
		/// <param name="maxDiff"></param>
		/// <param name="maxUlpsDiff"></param>
		/// <returns></returns>
		public static bool IsDivisibleBy(double value, double divisor, double maxDiff, Int32 maxUlpsDiff = 5)
		{
			// A divisor within the tolerance of zero is rejected instead of computing a remainder.
			if (CheckCloseNearZero(divisor, 0, maxDiff, maxUlpsDiff))
				return false;

			// The remainder takes the sign of value, so it can lie near +divisor or -divisor.
			var mod = value % divisor;
			if (CheckCloseNearZero(mod, 0, maxDiff, maxUlpsDiff))
				return true;
			// A remainder just under the divisor's magnitude means the value is divisible within
			// rounding. Example: 0.3 % 0.1 gives about 0.0999…, which is close to 0.1.
			if (CheckCloseNearZero(System.Math.Abs(mod), System.Math.Abs(divisor), maxDiff, maxUlpsDiff))
				return true;
            return false;
		}

		/// <summary>
		/// checks if this double value can be devided without remainder with the given diviser. 
		/// </summary>
		/// <param name="value"></param>
		/// <param name="divisor">must be non zero</param>
		/// <param name="maxDiff"></param>
		/// <param name="maxUlpsDiff"></param>
		/// <returns></returns>
		public static bool IsDivisibleBy(Single value, Single divisor, double maxDiff, Int32 maxUlpsDiff = 5)
		{
			// The float remainder is tested against a double margin. The float arguments widen to
			// double, so the double overloads are called.
			if (CheckCloseNearZero(divisor, 0, maxDiff, maxUlpsDiff))
				return false;

			Single mod = value % divisor;
			if (CheckCloseNearZero(mod, 0, maxDiff, maxUlpsDiff))
				return true;
			if (CheckCloseNearZero(System.Math.Abs(mod), System.Math.Abs(divisor), maxDiff, maxUlpsDiff))
				return true;

			return false;
		}

        /// <summary>
        /// Overloads are resolved at run time from the actual argument types. Operands that lack %
        /// or Math.Abs fail only at run time.
        /// </summary>
        public static bool IsDivisibleBy(dynamic  value, dynamic  divisor, double maxDiff, Int32 maxUlpsDiff = 5)
		{
			if (CheckCloseNearZero(divisor, 0, maxDiff, maxUlpsDiff))
				return false;

			dynamic   mod = value % divisor;
			if (CheckCloseNearZero(mod, 0, maxDiff, maxUlpsDiff))
				return true;
			if (CheckCloseNearZero(System.Math.Abs(mod), System.Math.Abs(divisor), maxDiff, maxUlpsDiff))
				return true;

			return false;
		}

		/// <summary>
		/// this helper class allows to take a look at a float without conversion
		/// </summary>
		[StructLayout(LayoutKind.Explicit)]
		internal struct Float_t
		{
			/// <summary>
			/// f and i share the same four bytes, so writing one field exposes the raw IEEE bits
			/// through the other.
			/// </summary>
			[FieldOffset(0)]
			public Single f;
			[FieldOffset(0)]
			public Int32 i;

			public Float_t(Single fValue)
			{
				// A struct constructor must assign every field before use. Clearing first
				// satisfies that for the overlapping field.
				this = default(Float_t);
				this.f = fValue;
			}

			/// <summary>
			/// returns true if the float is NaN
			/// </summary>
			/// <returns></returns>
			public Boolean IsNan()
			{
				return Single.IsNaN(f);
			}

			/// <summary>
			/// returns true if the value of the float is pos or neg infinity
			/// </summary>
			/// <returns></returns>
			public Boolean IsInfinity()
			{
				return Single.IsInfinity(f);
			}

			
			/// <summary>
			/// Turns the sign-magnitude float order into an integer order. Negative patterns are
			/// reflected below zero, so larger floats give larger results. Example: the bits of
			/// -0.0f (Int32.MinValue) map to 0.
			/// </summary>
			public Int32 TwosComplement()
			{
				if (i < 0)
				{
					return Int32.MinValue -  i;
				}
				else
				{
					return i;
				}
			}

			public static bool SignBit(float a)
			{
				var tmp = new Float_t(a);
				// The top bit is the sign. It is set for -0.0f as well, which compares equal to 0
				// as a float.
				return (tmp.i & Int32.MinValue) == Int32.MinValue;
			}

			public static float NextUlp(float a)
			{
				var tmp = new Float_t(a);
				tmp.i++;
				return tmp.f;
			}

			public static float PreviousUlp(float a)
			{
				var tmp = new Float_t(a);
				tmp.i--;
				return tmp.f;
			}

		}

		/// <summary>
		/// this helper class allows to take a look at a double without conversion
		/// </summary>
		[StructLayout(LayoutKind.Explicit)]
		internal struct Double_t
		{
			/// <summary>
			/// The double and the long overlay the same eight bytes.
			/// </summary>
			[FieldOffset(0)]
			public double f;
			[FieldOffset(0)]
			public Int64 i;

			public Double_t(double fValue)
			{
				this = default(Double_t);
				this.f = fValue;
			}

			/// <summary>
			/// returns true if the double is NaN
			/// </summary>
			/// <returns></returns>
			public bool IsNan()
			{
				return double.IsNaN(f);
			}

			/// <summary>
			/// returns true if the value of the double is pos or neg infinity
			/// </summary>
			/// <returns></returns>
			public bool IsInfinity()
			{
				return double.IsInfinity(f);
			}


			public Int64 TwosComplement()
			{
				if (i < 0)
				{
					// Negative bit patterns are reflected below zero, keeping the integer order
					// the same as the numeric order. Negative zero maps to 0.
					return Int64.MinValue -  i;
				}
				else
				{
					return i;
				}
			}

			public static double NextUlp(double a)
			{
				var tmp = new Double_t(a);
				tmp.i++;
				return tmp.f;
			}

			public static bool SignBit(double a)
			{
				var tmp = new Double_t(a);
				// Reports the raw sign bit, so -0.0 also returns true.
				return (tmp.i & Int64.MinValue) == Int64.MinValue;
			}

			public static double PreviousUlp(double a)
			{
				var tmp = new Double_t(a);
				tmp.i--;
				return tmp.f;
			}

		}


	}
}
