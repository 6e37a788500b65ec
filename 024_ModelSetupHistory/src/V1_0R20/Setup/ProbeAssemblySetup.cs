/*
 * Describes one probe assembly by its connector identifier, receiver and centering flags and leg
 * count, with value equality over all four fields and a field-by-field Clone.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ModelSetupHistory.V1_0R20.Setup
{
    public class ProbeAssemblySetup 
    {
        #region Fields

        public int ConnectorIdentifier;
        public bool ProbeAssemblyHasReceiver;
        public bool ProbeAssemblyIsCentered;
        public int LegCount;

        #endregion Fields

        #region Methods

        /// <summary>
        /// SingleElementConnectorSetup reaches this overload through SequenceEqual by way of the
        /// Equals(object) override below, since the class doesn't implement IEquatable.
        /// </summary>
        public bool Equals(ProbeAssemblySetup other)
        {
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return (
                ConnectorIdentifier == other.ConnectorIdentifier &&
                ProbeAssemblyHasReceiver == other.ProbeAssemblyHasReceiver &&
                ProbeAssemblyIsCentered == other.ProbeAssemblyIsCentered &&
                LegCount == other.LegCount
                );
        }

        public override bool Equals(object other)
        {
            return Equals(other as ProbeAssemblySetup);
        }

        /// <summary>
        /// Returns object's identity-based hash, not one built from the four compared fields.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Deep copy this object.
        /// </summary>
        /// <returns>Cloned copy.</returns>
        public ProbeAssemblySetup Clone()
        {
            // All four fields are value types, so the copy shares nothing with the source.
            return new ProbeAssemblySetup
            {
                ConnectorIdentifier = ConnectorIdentifier,
                ProbeAssemblyHasReceiver = ProbeAssemblyHasReceiver,
                ProbeAssemblyIsCentered = ProbeAssemblyIsCentered,
                LegCount = LegCount
            };
        }

        #endregion Methods
    }
}
