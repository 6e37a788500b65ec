/*
 * Describes one probe assembly on a connector by an integer connector identifier, two flags and a
 * leg count, with field-wise equality and copying.
 */
namespace ModelSetupHistory.V1_0R34.Setup
{
    /// <summary>
    /// Implements no IEquatable, so generic list comparisons reach the typed Equals only through
    /// the object override.
    /// </summary>
    public class ProbeAssemblySetup
    {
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

            // Every field counts, so two assemblies on the same connector with different leg
            // counts are unequal.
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

        public ProbeAssemblySetup Clone()
        {
            // All four fields are int or bool, so this shallow copy is a complete one.
            return new ProbeAssemblySetup
            {
                ConnectorIdentifier = ConnectorIdentifier,
                ProbeAssemblyHasReceiver = ProbeAssemblyHasReceiver,
                ProbeAssemblyIsCentered = ProbeAssemblyIsCentered,
                LegCount = LegCount,
            };
        }

        public int ConnectorIdentifier;
        public bool ProbeAssemblyHasReceiver;
        public bool ProbeAssemblyIsCentered;
        public int LegCount;
    }
}
