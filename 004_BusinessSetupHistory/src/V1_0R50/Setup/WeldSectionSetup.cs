using System;
using BusinessSetupHistory.V1_0R50.Setup.Enums;
using BaseUtil.Net.Math;
using BaseUtil.Net.Extensions;

namespace BusinessSetupHistory.V1_0R50.Setup
{
    /// <summary>
    /// Represents the setup for a weld section.
    /// </summary>
    public class WeldSectionSetup : IEquatable<WeldSectionSetup>
    {
        #region Fields
        public double Height;
        #endregion

        #region Methods

        #region IEquatable

        #region Ovverride
		/// <summary>
		/// This method override the virtual Equals(Object).
		/// </summary>
		public  override bool Equals(object other) 
        {
            // A non-WeldSectionSetup argument becomes null through the as-cast and compares
            // unequal.
            return this.Equals(other as WeldSectionSetup);
        }
		/// <summary>
		/// This method override the virtual method GetHashCode.
		/// </summary>
		public override int GetHashCode()
        {
            // Equality allows a tolerance on Height, so every instance shares one hash code.
            return 0;
        }
        #endregion

        #region IEquatable members

        /// <summary>
        /// This method compares the weld section setups and their attributes.
        /// </summary>
        /// <param name="other">Object that represent the weld section setup.</param>
        /// <returns>Boolean value if the tow object are same  return true , otherwise false.</returns>
        public bool Equals(WeldSectionSetup other)
        {
            //Check if the other object is null or if they're the reference of a same object.
            if (other == null) { return false ;}
            // Only Height takes part; two sections are equal when their heights agree within
            // 1e-14.
            if (ReferenceEquals(this, other)) { return true; }

            // Check the height.
            return Comparison.AreApproximatelyEqual(Height, other.Height, 1e-14);
        }
        #endregion
        #endregion
        #endregion
    }
}
