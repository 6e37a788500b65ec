/*
 * Holds one phased-array element's enabled flag, number, and primary and secondary indices, with
 * value equality, a matching hash code, and == and != operators. All four fields compare exactly,
 * so the hash can mix all of them. The operators cast to object before testing for null so they do
 * not call themselves. The typed Equals's own null test runs through operator ==, which ends in
 * static object.Equals without recursion.
 */
namespace BusinessSetupHistory.V1_0R3.Setup.PhasedArray
{
    public class PhasedArrayElementSetup : System.IEquatable<PhasedArrayElementSetup>
    {
        public bool Enabled ;
        public int Number ;
        public int PrimaryIndex ;
        public int SecondaryIndex ;

        public bool Equals(PhasedArrayElementSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }
            return Enabled.Equals(other.Enabled) &&
                Number.Equals(other.Number) &&
                PrimaryIndex.Equals(other.PrimaryIndex) &&
                SecondaryIndex.Equals(other.SecondaryIndex);
        }

        public override bool Equals(object obj)
        {
            var otherTyped = obj as PhasedArrayElementSetup;
            if (otherTyped != null)
            {
                return Equals(otherTyped);
            }

            return false;
        }

        /// <summary>
        /// Each step multiplies by 397 and XORs in the next field inside unchecked, so overflow
        /// wraps instead of throwing; equal elements always get equal hashes.
        /// </summary>
        public override int GetHashCode() { return unchecked(((Enabled.GetHashCode() * 397 ^ Number.GetHashCode()) * 397 ^ PrimaryIndex.GetHashCode()) * 397 ^ SecondaryIndex.GetHashCode()); }

        public static bool operator ==(PhasedArrayElementSetup element1, PhasedArrayElementSetup element2)
        {
            if ((object)element1 == null || (object)element2 == null)
            {
                return Equals(element1, element2);
            }

            return element1.Equals(element2);
        }

        public static bool operator !=(PhasedArrayElementSetup element1, PhasedArrayElementSetup element2)
        {
            if ((object)element1 == null || (object)element2 == null)
            {
                return !Equals(element1, element2);
            }

            return !element1.Equals(element2);
        }
    }
}
