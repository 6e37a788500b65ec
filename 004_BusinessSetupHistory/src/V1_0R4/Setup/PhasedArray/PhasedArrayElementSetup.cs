/*
 * Describes one numbered element by an enabled flag and two indexes, with value equality over all
 * four fields. Equals compares each field exactly, and GetHashCode mixes the same four fields, so
 * equal objects hash alike. The operators send null cases through object.Equals before calling the
 * typed Equals.
 */
namespace BusinessSetupHistory.V1_0R4.Setup.PhasedArray
{
    public class PhasedArrayElementSetup : System.IEquatable<PhasedArrayElementSetup>
    {
        public bool Enabled;
        public int Number;
        public int PrimaryIndex;
        public int SecondaryIndex;

        public bool Equals(PhasedArrayElementSetup other)
        {
            if(other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            return 
                Enabled.Equals(other.Enabled) && 
                Number.Equals(other.Number) && 
                PrimaryIndex.Equals(other.PrimaryIndex) && 
                SecondaryIndex.Equals(other.SecondaryIndex);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as PhasedArrayElementSetup);

        }

        public override int GetHashCode()
        {
            // unchecked lets the multiply by 397 wrap on overflow instead of throwing when the
            // project builds with overflow checking on.
            unchecked
            {
                int hash = Enabled.GetHashCode();
                hash = (hash * 397) ^ Number.GetHashCode();
                hash = (hash * 397) ^ PrimaryIndex.GetHashCode();
                hash = (hash * 397) ^ SecondaryIndex.GetHashCode();
                return hash;
            }
        }

        public static bool operator ==(PhasedArrayElementSetup element1, PhasedArrayElementSetup element2)
        {
            // ReferenceEquals avoids re-entering this operator; when either side is null,
            // object.Equals returns true only when both are null.
            if(ReferenceEquals(element1, null) || ReferenceEquals(element2, null))
            {
                return Equals(element1, element2);
            }
            return element1.Equals(element2);
        }
        public static bool operator !=(PhasedArrayElementSetup element1, PhasedArrayElementSetup element2)
        {
            // Mirrors the == operator, so != is always its exact negation, including the null
            // cases.
            if (ReferenceEquals(element1, null) || ReferenceEquals(element2, null))
            {
                return !Equals(element1, element2);
            }
            return !element1.Equals(element2);
        }
    }
}
