/*
 * Describes one probe assembly on a connector by an id, receiver and centering flags and a leg
 * count, with four-field value equality and a field copy.
 */
namespace ModelSetupHistory.V1_0R24.Setup
{
    public class ProbeAssemblySetup
    {
        public int ConnectorIdentifier;
        public bool ProbeAssemblyHasReceiver;
        public bool ProbeAssemblyIsCentered;
        public int LegCount;

        public bool Equals(ProbeAssemblySetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // All four fields must match. SingleElementConnectorSetup relies on this when it
            // compares its lists with SequenceEqual, which reaches this method through the
            // Equals(object) override because the class does not implement IEquatable.
            return ConnectorIdentifier == other.ConnectorIdentifier
                   && ProbeAssemblyHasReceiver == other.ProbeAssemblyHasReceiver
                   && ProbeAssemblyIsCentered == other.ProbeAssemblyIsCentered
                   && LegCount == other.LegCount;
        }

        public override bool Equals(object other)
        {
            return Equals(other as ProbeAssemblySetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public ProbeAssemblySetup Clone()
        {
            return new ProbeAssemblySetup
            {
                ConnectorIdentifier = ConnectorIdentifier,
                ProbeAssemblyHasReceiver = ProbeAssemblyHasReceiver,
                ProbeAssemblyIsCentered = ProbeAssemblyIsCentered,
                LegCount = LegCount
            };
        }
    }
}
