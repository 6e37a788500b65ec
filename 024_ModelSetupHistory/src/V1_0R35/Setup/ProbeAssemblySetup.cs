/*
 * Describes one probe assembly on a connector: its identifier, receiver and centering flags and
 * its leg count. It is compared and copied field by field.
 */
using System;
using System.Xml.Serialization;

namespace ModelSetupHistory.V1_0R35.Setup
{
    public class ProbeAssemblySetup
    {
        public int ConnectorIdentifier;
        public bool ProbeAssemblyHasReceiver;
        public bool ProbeAssemblyIsCentered;
        public int LegCount;

        #region EqualityComparison

        /// <summary>
        /// This typed overload is not an IEquatable implementation; list comparisons reach it
        /// through the Equals(object) override.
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
            // All four fields must match exactly, e.g. the same connector with LegCount 1 and
            // LegCount 2 gives two different assemblies.
            return ConnectorIdentifier == other.ConnectorIdentifier &&
                   ProbeAssemblyHasReceiver == other.ProbeAssemblyHasReceiver &&
                   ProbeAssemblyIsCentered == other.ProbeAssemblyIsCentered &&
                   LegCount == other.LegCount;
        }

        public override bool Equals(object other)
        {
            return Equals(other as ProbeAssemblySetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion

        #region Object copy

        public ProbeAssemblySetup Clone()
        {
            // Every field is a value type, so the copy shares nothing with the original.
            return new ProbeAssemblySetup
            {
                ConnectorIdentifier = ConnectorIdentifier,
                ProbeAssemblyHasReceiver = ProbeAssemblyHasReceiver,
                ProbeAssemblyIsCentered = ProbeAssemblyIsCentered,
                LegCount = LegCount
            };
        }

        #endregion
    }
}
