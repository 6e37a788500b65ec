using System;
using BusinessSetupHistory.V1_0R39.Setup.Enums;

namespace BusinessSetupHistory.V1_0R39.Setup
{
    /// <summary>
    /// Defines a specimen that can be used in a software configuration
    /// </summary>
    public class SpecimenSetup : IEquatable<SpecimenSetup>
    {
        /// <summary>
        /// PartType: Plate or Pipe
        /// </summary>
        public PartType PartType;

        /// <summary>
        /// Plate used in the test.
        /// </summary>
        public PlateSetup Plate;

        /// <summary>
        /// Pipe used in the test.
        /// </summary>
        public PipeSetup Pipe;

        /// <summary>
        /// Bar used in the test.
        /// </summary>
        public BarSetup Bar;

        #region IEquatable
        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="other">The object to compare with the current object.</param>
        /// <returns>true if the specified object  is equal to the current object; otherwise, false.</returns>
        public bool Equals(SpecimenSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // All three parts are compared whatever PartType says. Static object.Equals makes
            // parts left null on both sides match. A specimen holding a leftover plate while typed
            // as a pipe differs from one without that plate.
            return PartType == other.PartType && Equals(Plate, other.Plate) &&
                   Equals(Pipe, other.Pipe) && Equals(Bar, other.Bar);
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="other">The object to compare with the current object.</param>
        /// <returns>true if the specified object  is equal to the current object; otherwise, false.</returns>
        public override bool Equals(object other) => Equals(other as SpecimenSetup);

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>A hash code for the current System.Object.</returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion
    }
}
