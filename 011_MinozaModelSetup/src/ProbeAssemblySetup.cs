/*
 * Describes one probe assembly on a connector by identifier, leg count and two flags; equality
 * compares all four fields, and Clone copies them into a new instance.
 */
namespace Minoza.Model.Setup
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

            return ConnectorIdentifier == other.ConnectorIdentifier
                   && ProbeAssemblyHasReceiver == other.ProbeAssemblyHasReceiver
                   && ProbeAssemblyIsCentered == other.ProbeAssemblyIsCentered
                   && LegCount == other.LegCount;
	    }

        public override bool Equals(object other)
        {
            // The connector classes compare their assembly lists through this override, because
            // the type does not implement IEquatable and the default comparer therefore falls back
            // to Equals(object).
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
