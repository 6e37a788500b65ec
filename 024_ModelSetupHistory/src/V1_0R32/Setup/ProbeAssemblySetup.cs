/*
 * Describes one probe assembly by connector identifier, receiver and centred flags, and leg count,
 * with field-by-field equality and a copying Clone.
 */
namespace ModelSetupHistory.V1_0R32.Setup
{
    public class ProbeAssemblySetup
    {
        public int ConnectorIdentifier;
        public bool ProbeAssemblyHasReceiver;
        public bool ProbeAssemblyIsCentered;
        public int LegCount;

        public bool Equals(ProbeAssemblySetup other)
        {
            if(other == null)
            {
                return false;
            }

            if(ReferenceEquals(this, other))
            {
                return true;
            }

            // All four fields must match exactly. SingleElementConnectorSetup reaches this
            // comparison for each list item, because SequenceEqual's default comparer falls back
            // to Equals(object) for a type without IEquatable.
            return ConnectorIdentifier == other.ConnectorIdentifier &&
                   ProbeAssemblyHasReceiver == other.ProbeAssemblyHasReceiver &&
                   ProbeAssemblyIsCentered == other.ProbeAssemblyIsCentered && LegCount == other.LegCount;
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
            // Every field is an int or a bool, so the copy holds no reference back to the source.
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
