using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R15.Setup.PhasedArray
{
    public class PhasedArrayTechnologySetup : System.IEquatable<PhasedArrayTechnologySetup>
    {
        #region Fields

        public List<PhasedArrayConnectorSetup> Connectors;

        #endregion

        #region Ctors

        /// <summary>
        /// Connectors starts empty rather than null, so Equals can call SequenceEqual on a new
        /// instance.
        /// </summary>
        public PhasedArrayTechnologySetup()
        {
            Connectors = new List<PhasedArrayConnectorSetup>();
        }

        #endregion

        #region Methods

        /// <summary>
        ///     Determines whether the specified PhasedArrayTechnology is equal to another PhasedArrayTechnology.
        /// </summary>
        /// <param name="other">The other PhasedArrayTechnology.</param>
        /// <returns>true if equal, false otherwise</returns>
        public bool Equals(PhasedArrayTechnologySetup other)
        {
            if (other is null)
                return false;
            if (ReferenceEquals(this, other))
                return true;
            // Order matters, so the same connectors in another order compare unequal. This throws
            // if either Connectors has been set to null.
            return Connectors.SequenceEqual(other.Connectors);
        }

        /// <summary>
        ///     Determines whether the specified <see cref="System.Object" /> is equal to this instance.
        /// </summary>
        /// <param name="other">The object to compare with the current object.</param>
        /// <returns>
        ///     <c>True</c>if the specified <see cref="System.Object" />is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object other)
        {
            return other is PhasedArrayTechnologySetup technology && Equals(technology);
        }

        /// <summary>
        ///     Returns a hash code for this instance.
        /// </summary>
        /// <returns>The hash code</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("ReSharper", "BaseObjectGetHashCodeCallInGetHashCode")]
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion
    }
}
