/*
 * Wraps one WeldSetup for a welded part and passes equality, hashing and copying on to it.
 */
namespace ModelSetupHistory.V1_0R32.Setup
{
    public class WeldedPartSetup : System.IEquatable<WeldedPartSetup>
    {
        public WeldSetup Weld = new WeldSetup();

        public bool Equals(WeldedPartSetup other)
        {
            if(other == null)
            {
                return false;
            }

            if(ReferenceEquals(this, other))
            {
                return true;
            }

            // Object.Equals treats two null welds as equal and a single null as unequal before
            // calling WeldSetup's Equals.
            return Equals(Weld, other.Weld);
        }

        public override bool Equals(object obj)
        {
            if(obj is null)
            {
                return false;
            }

            if(ReferenceEquals(this, obj))
            {
                return true;
            }

            return obj.GetType() == GetType() && Equals((WeldedPartSetup)obj);
        }

        public override int GetHashCode()
        {
            // A null weld hashes to 0, matching the rule that two null welds are equal.
            return Weld?.GetHashCode() ?? 0;
        }

        public WeldedPartSetup Clone()
        {
            // Weld starts non-null, but Clone calls Weld.Clone without a check, so setting Weld to
            // null makes Clone throw.
            return new WeldedPartSetup()
            {
                Weld = Weld.Clone()
            };
        }
    }
}
