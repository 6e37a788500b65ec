/*
 * Records four probe-assembly facts as plain values, which Equals compares exactly and Clone
 * copies field by field. The connector setups compare lists of these with per-item Equals, so any
 * field added here changes whether two connector lists match.
 */
namespace ModelSetupHistory.V1_0R36.Setup
{
    // Contains all the probe assembly properties that we need to know for the setup history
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
            // All four fields are value types compared with ==, so no null handling is needed
            // after the first check.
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
            // Copying each field gives an independent instance, since none of the fields holds a
            // reference.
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
