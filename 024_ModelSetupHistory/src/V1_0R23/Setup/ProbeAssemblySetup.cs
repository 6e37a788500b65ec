/*
 * Describes one probe assembly by connector ID, receiver and centering flags, and leg count, and
 * compares these by value.
 */
namespace ModelSetupHistory.V1_0R23.Setup
{
    public class ProbeAssemblySetup
    {
        public int ConnectorIdentifier;
        public bool ProbeAssemblyHasReceiver;
        public bool ProbeAssemblyIsCentered;
        public int LegCount;

        /// <summary>
        /// No IEquatable is declared, so list comparisons such as SequenceEqual reach this method
        /// through the Equals(object) override below.
        /// </summary>
        public bool Equals(ProbeAssemblySetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;
            // All four fields must match, and a copy made by Clone always passes.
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
            return new ProbeAssemblySetup
            {
                ConnectorIdentifier = ConnectorIdentifier,
                ProbeAssemblyHasReceiver = ProbeAssemblyHasReceiver,
                ProbeAssemblyIsCentered = ProbeAssemblyIsCentered,
                LegCount = LegCount,
            };
        }
    }
}
