/*
 * Describes one probe assembly on a connector, with an identifier, two flags and a leg count.
 */
using System;

namespace ModelSetupHistory.V1_0R25.Setup
{
    public class ProbeAssemblySetup
    {
        public int ConnectorIdentifier;
        public bool ProbeAssemblyHasReceiver;
        public bool ProbeAssemblyIsCentered;
        public int LegCount;

        #region IEquatable
        public bool Equals(ProbeAssemblySetup other)
        {
            if (other == null)
            {
                return false;
            }

            // The same instance short-circuits to true before any field is read.
            if (this == other)
            {
                return true;
            }

            // All four fields must match; an assembly with the same ConnectorIdentifier but a
            // different LegCount, for example 2 versus 3, is unequal.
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

        public ProbeAssemblySetup Clone()
        {
            // Every field is a value type, so the clone is fully independent; the connector setups
            // rely on this when cloning their assembly lists.
            return new ProbeAssemblySetup()
            {
                ConnectorIdentifier = ConnectorIdentifier,
                ProbeAssemblyHasReceiver = ProbeAssemblyHasReceiver,
                ProbeAssemblyIsCentered = ProbeAssemblyIsCentered,
                LegCount = LegCount
            };
        }
    }
}
