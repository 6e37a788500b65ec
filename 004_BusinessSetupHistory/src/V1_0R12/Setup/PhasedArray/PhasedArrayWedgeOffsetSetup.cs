using System;
using BaseUtil.Net.Math;
using SetupHistoryConverter;

namespace BusinessSetupHistory.V1_0R12.Setup.PhasedArray
{
    /// <summary>
    /// <i>Offsets</i> associated with a freeform Wedge.
    /// Freeform Wedges can be <b>Rotatable</b> or not.
    /// Each layer of a <b>Rotatable</b> Wedge is built at a given range of angle from the <b>Wedge surface</b>. 
    /// The <i>Primary offset defines the maximum angle</i> of all the (range of) angles for the given Wedge.
    /// Each layer of a Wedge is also built across a specific range of angle from the mechanical <b>Tilted Wedge Plane</b> (1st range of angle). 
    /// The <i>Secondary offset defines the maximum angle</i> of all the (range of) angles for the given Wedge.
    /// Additionally, each layer is built within a specific range of angle (2nd range of angle) from the mechanical Wedge Sagittal Plane. 
    /// The <i>Tertiary offset defines the maximum angle</i> of all the (range of) angles for the given Wedge.
    /// </summary>
    [Setup("BusinessSetupHistory", "CND.PA.WEDGEOFFSET", "PhasedArray")]
    public class PhasedArrayWedgeOffsetSetup : IEquatable<PhasedArrayWedgeOffsetSetup>
    {
        /// <summary>
        /// Gets or sets the primary offset (in degrees).
        /// $[-90, +90] °$.
        /// </summary>
        public double Primary;

        /// <summary>
        /// Gets or sets the secondary offset (in degrees).
        /// $[0, +90] °$.
        /// </summary>
        public double Secondary;

        /// <summary>
        /// Gets or sets the tertiary offset (in degrees).
        /// $[-90, +90] °$.
        /// </summary>
        public double Tertiary;

        public bool Equals(PhasedArrayWedgeOffsetSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // These three angles use the default tolerance of AreApproximatelyEqual, not the 1e-14
            // passed for the wedge dimensions. The ranges in the field docs are not checked here;
            // any double is stored and compared.
            return Comparison.AreApproximatelyEqual(Primary, other.Primary)
                   && Comparison.AreApproximatelyEqual(Secondary, other.Secondary)
                   && Comparison.AreApproximatelyEqual(Tertiary, other.Tertiary);
        }

        public override bool Equals(object obj)
        {
            // Null or any other type fails the cast and returns false.
            var wedgeOffset = obj as PhasedArrayWedgeOffsetSetup;
            return wedgeOffset != null && Equals(wedgeOffset);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
