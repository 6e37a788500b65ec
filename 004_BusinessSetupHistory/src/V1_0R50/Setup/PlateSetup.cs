using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics.CodeAnalysis;
using BusinessSetupHistory.V1_0R50.Setup.Enums;
using BaseUtil.Net.Math;
using BaseUtil.Net.Extensions;

namespace BusinessSetupHistory.V1_0R50.Setup
{
    /// <summary>
    /// Represents the setup for a plate.
    /// </summary>
    public class PlateSetup : IEquatable<PlateSetup>
    {
        #region Fields
        public double Thickness;
        public double Length;
        public double Width;
        public MaterialSetup Material = new MaterialSetup();
        /// <summary>
        /// Unlike Material and Counterbores, this starts null. Equals treats two null welds as
        /// equal and a null weld against a set one as different.
        /// </summary>
        public WeldSetup Weld ;
        public List<CounterboreSetup> Counterbores= new List<CounterboreSetup>();
        #endregion
        #region Methods

        #region IEquatable

        #region Ovverride
        /// <summary>
        /// This method override the virtual Equals(Object)
        /// </summary>
        public override bool Equals(object other)
        {
            return this.Equals(other as PlateSetup);
        }
        /// <summary>
        /// This method override the virtual method GetHashCode
        /// </summary>
        public override int GetHashCode()
        {
            return Counterbores == null ? 0 : Counterbores.Count;
        }
        #endregion

        #region IEquatable members
        ///<Summary>
        /// This method compares the two PlateSetup objects and their attributes.
        ///</Summary>
        ///<param name="other">Object that represent the plate setup.</param>
        ///<returns> Boolean value if the object is equals to other return true , otherwise false.</returns>
        public bool Equals(PlateSetup other)
        {
            // Check if the other object is null or if they are the reference of a same object.
            if (other == null) { return false; }
            // Material and Weld go through Object.Equals, so nulls are handled there.
            // SequenceEqual throws ArgumentNullException if either Counterbores list is null.
            // Counterbores must match in the same order.
            if (ReferenceEquals(this, other)) { return true; }

            // Check the attributes.
            return Object.Equals(Material, other.Material)
                   && Comparison.AreApproximatelyEqual(Thickness, other.Thickness, 1e-14)
                   && Comparison.AreApproximatelyEqual(Length, other.Length, 1e-14)
                   && Comparison.AreApproximatelyEqual(Width, other.Width, 1e-14)
                   && Object.Equals(Weld, other.Weld)
                   && Counterbores.SequenceEqual(other.Counterbores);

        }
        #endregion
        #endregion
        #endregion
    }
}
