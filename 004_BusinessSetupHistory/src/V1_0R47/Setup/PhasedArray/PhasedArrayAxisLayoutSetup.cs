using System;
using SetupHistoryConverter;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R47.Setup.PhasedArray
{
    /// <summary>
    ///     Describes a linear axis for defining a phased array probe layout as a linear table.
    /// </summary>
    public class PhasedArrayAxisLayoutSetup : IEquatable<PhasedArrayAxisLayoutSetup>
    {
        #region Fields

        /// <summary>
        ///     Type of axis.
        /// </summary>
        public Enums.PhasedArrayAxisLayoutType Type;

        /// <summary>
        ///     Length of the casing.
        /// </summary>
        public double CasingLength;

        /// <summary>
        ///     Dead Zone between each elements.
        /// </summary>
        public double ElementGap;

        /// <summary>
        ///     Length of an elements.
        /// </summary>
        public double ElementLength;

        /// <summary>
        ///     Quantity of elements
        /// </summary>
        public int ElementQuantity;

        /// <summary>
        ///     Reference point, can define the first element for exemple.
        /// </summary>
        public double ReferencePoint;

        #endregion


        #region Equatable

        /// <summary>
        /// Type and ElementQuantity are compared exactly. CasingLength, ElementGap, ElementLength
        /// and ReferencePoint are compared within 1e-14.
        /// </summary>
        public bool Equals(PhasedArrayAxisLayoutSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return Type.Equals(other.Type) &&
                   Comparison.AreApproximatelyEqual(CasingLength, other.CasingLength, 1e-14) &&
                   Comparison.AreApproximatelyEqual(ElementGap, other.ElementGap, 1e-14) &&
                   Comparison.AreApproximatelyEqual(ElementLength, other.ElementLength, 1e-14) &&
                   ElementQuantity.Equals(other.ElementQuantity) &&
                   Comparison.AreApproximatelyEqual(ReferencePoint, other.ReferencePoint, 1e-14);
        }

        public override bool Equals(object obj)
        {
            // The as-cast yields null for null or unrelated objects, which gives false. A derived
            // instance can still compare equal.
            var other = obj as PhasedArrayAxisLayoutSetup;
            return other != null && Equals(other);
        }

        //When overriding Equals(), have to override GetHashCode()
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion
    }
}
