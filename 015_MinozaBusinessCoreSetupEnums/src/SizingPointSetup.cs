using BaseUtil.Net.Extensions;
using BaseUtil.Net.Math;
using System;

namespace Minoza.BusinessCore.Setup
{
    /// <summary>
    /// Represents the setup for a sizing point.
    /// </summary>
    public class SizingPointSetup : IEquatable<SizingPointSetup>
    {
        #region Fields
        public double Time;
        public double Value;
        #endregion

        #region Methods

        /// <summary>
        /// Clone the current instance of a SizingPointSetup.
        /// </summary>
        /// <returns> A SizingPointSetup object. </returns>
        public SizingPointSetup Clone()
        {
            return new SizingPointSetup
            {
                Time = Time,
                Value = Value
            };
        }

        /// <summary>
        /// Compare 2 SizingPointSetup objects.
        /// </summary>
        /// <param name="other"> SizingPointSetup object to compare to.</param>
        /// <returns> Return if the 2 SizingPointSetup objects are identicals or not.</returns>
        public bool Equals(SizingPointSetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;
            // Both values use the library's default tolerance, not the 1e-14 passed elsewhere.
            return Comparison.AreApproximatelyEqual(Time, other.Time)
                && Comparison.AreApproximatelyEqual(Value, other.Value);
        }

        /// <summary>
        ///Override of the method Equal(Object)
        /// </summary>
        public override bool Equals(object obj)
        {
            return this.Equals(obj as SizingPointSetup);
        }
        /// <summary>
        /// Override of the method GetHashCode
        /// </summary>
        public override int GetHashCode()
        {
            // A constant hash stays consistent with the approximate Equals.
            return 0;
        }
        #endregion
    }
}
