/*
 * Describes one probe assembly on a connector (connector identifier, receiver and centering flags,
 * and leg count), with field-by-field equality and a copy.
 */
namespace ModelSetupHistory.V1_0R29.Setup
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
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // All four fields must match exactly. The connector setups' SequenceEqual reaches this
            // method through the Equals(object) override, because this class does not implement
            // IEquatable.
            return ConnectorIdentifier == other.ConnectorIdentifier && ProbeAssemblyHasReceiver == other.ProbeAssemblyHasReceiver &&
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
            // Every field is a value type, so copying the fields copies the whole state.
            return new ProbeAssemblySetup()
            {
                ConnectorIdentifier = ConnectorIdentifier,
                ProbeAssemblyHasReceiver = ProbeAssemblyHasReceiver,
                ProbeAssemblyIsCentered = ProbeAssemblyIsCentered,
                LegCount = LegCount,
            };
        }
    }
}
