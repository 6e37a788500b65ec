/*
 * Wraps a single weld setup for a welded part, delegating equality, hashing and copying to it.
 */
namespace ModelSetupHistory.V1_0R34.Setup
{
    public class WeldedPartSetup: System.IEquatable<WeldedPartSetup>
    {
        public WeldSetup Weld = new WeldSetup();

        public bool Equals(WeldedPartSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // The static object.Equals makes a pair of null welds equal and a single null weld
            // unequal.
            return Equals(Weld, other.Weld);
        }

        public override bool Equals(object obj)
        {
            if (obj is null) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((WeldedPartSetup) obj);
        }

        public override int GetHashCode()
        {
            if (Weld==null)
            {
                return 0;
            }

            return Weld.GetHashCode();
        }

        public WeldedPartSetup Clone()
        {
            // Clone requires Weld to be non-null, whereas Equals and GetHashCode also accept a
            // null Weld.
            return new WeldedPartSetup
            {
                Weld = Weld.Clone()
            };
        }
    }
}
