/*
 * Describes one probe assembly by its connector identifier, its receiver and centering flags and
 * its leg count. Equality and copying both cover all four fields.
 */
namespace ModelSetupHistory.V1_0R9.Setup
{
    public class ProbeAssemblySetup
    {
        public int ConnectorIdentifier;
        public bool ProbeAssemblyHasReceiver; // Has a receiver in addition to the transmitter
        public bool ProbeAssemblyIsCentered;
        public int LegCount;

        public bool Equals(ProbeAssemblySetup? other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Every field must match. There is no tolerance, because all four fields are int or
            // bool.
            return ConnectorIdentifier == other.ConnectorIdentifier &&
                   ProbeAssemblyHasReceiver == other.ProbeAssemblyHasReceiver &&
                   ProbeAssemblyIsCentered == other.ProbeAssemblyIsCentered &&
                   LegCount == other.LegCount;
        }

        public override bool Equals(object? other)
        {
            return Equals(other as ProbeAssemblySetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Every field is a value type, so this copy shares no state with the source.
        /// </summary>
        public ProbeAssemblySetup Clone()
        {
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
