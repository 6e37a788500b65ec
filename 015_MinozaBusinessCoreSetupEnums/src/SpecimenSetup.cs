using Minoza.BusinessCore.Setup.Enums;
using System;

namespace Minoza.BusinessCore.Setup
{
    /// <summary>
    /// Represents the specimen setup for different part (plate/bar/pipe).
    /// </summary>
    public class SpecimenSetup : IEquatable<SpecimenSetup>
    {
        #region Fields
        public PartType PartType;
        public PlateSetup Plate;
        public PipeSetup Pipe;
        public BarSetup Bar;
        #endregion

        #region IEquatable

        #region Ovverride
        /// <summary>
        /// Override of the virtual method Equals(Object).
        /// </summary>
        public override bool Equals(object other)
        {
            return this.Equals(other as SpecimenSetup);
        }
        /// <summary>
        /// Override of the virtual method GetHashCode.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion

        #region IEquatable members

        /// <summary>
        /// Compare 2 SpecimenSetup objects.
        /// </summary>
        /// <param name="other"> SpecimenSetup object to compare.</param>
        /// <returns> Return if the 2 SpecimenSetup objects are identicals.</returns>
        public bool Equals(SpecimenSetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;
            // All three part setups are compared whatever PartType says, so a leftover Pipe or Bar
            // on a plate specimen makes two specimens differ. Object.Equals treats two nulls as
            // equal.
            return PartType == other.PartType
                && Object.Equals(Plate, other.Plate)
                && Object.Equals(Pipe, other.Pipe)
                && Object.Equals(Bar, other.Bar);
        }
        #endregion
        #endregion
    }
}
