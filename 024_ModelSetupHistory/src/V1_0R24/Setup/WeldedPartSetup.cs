/*
 * Wraps a WeldSetup for one welded part and delegates equality, hashing and copying to it.
 */
namespace ModelSetupHistory.V1_0R24.Setup
{
    public class WeldedPartSetup : System.IEquatable<WeldedPartSetup>
    {
        public WeldSetup Weld = new WeldSetup();

        public bool Equals(WeldedPartSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Static Equals counts two null welds as equal and otherwise uses WeldSetup's
            // Equals(object).
            return Equals(Weld, other.Weld);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            if (obj.GetType() != GetType())
                return false;
            return Equals((WeldedPartSetup) obj);
        }

        public override int GetHashCode()
        {
            return Weld != null ? Weld.GetHashCode() : 0;
        }

        public WeldedPartSetup Clone()
        {
            // Weld must be non-null here; the initializer supplies one.
            return new WeldedPartSetup
            {
                Weld = Weld.Clone()
            };
        }
    }
}
