/*
 * Describes one probe element by number, enabled flag, and primary and secondary index. Unlike
 * most setups here, equality is exact on all four fields, so GetHashCode hashes those same fields
 * and the == and != operators reuse Equals.
 */
using System;
using System.Diagnostics;
using SetupHistoryConverter;

namespace BusinessSetupHistory.V1_0R12.Setup.PhasedArray
{
    [DebuggerDisplay("{Enabled},{Number})")]
    [Setup("BusinessSetupHistory", "CND.PA.ELEMENT", "PhasedArray")]
    public class PhasedArrayElementSetup : IEquatable<PhasedArrayElementSetup>
    {
        public bool Enabled;

        public int Number;

        public int PrimaryIndex;

        public int SecondaryIndex;

        public bool Equals(PhasedArrayElementSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            return Enabled.Equals(other.Enabled)
                   && Number.Equals(other.Number)
                   && PrimaryIndex.Equals(other.PrimaryIndex)
                   && SecondaryIndex.Equals(other.SecondaryIndex);
        }

        public override bool Equals(object obj)
        {
            var element = obj as PhasedArrayElementSetup;
            return element != null && Equals(element);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hash = Enabled.GetHashCode();
                // Each step multiplies by 397 and XORs in the next field, wrapping silently inside
                // unchecked: Enabled true hashes to 1, so with Number 3 this step gives 397 ^ 3 =
                // 398.
                hash = (hash * 397) ^ Number.GetHashCode();
                hash = (hash * 397) ^ PrimaryIndex.GetHashCode();
                hash = (hash * 397) ^ SecondaryIndex.GetHashCode();
                return hash;
            }
        }

        public static bool operator ==(PhasedArrayElementSetup element1, PhasedArrayElementSetup element2)
        {
            // When either side is null the static object.Equals decides, giving true only when
            // both are null and never calling the instance Equals on a null reference.
            if (ReferenceEquals(element1, null) || ReferenceEquals(element2, null))
                return Equals(element1, element2);

            return element1.Equals(element2);
        }

        public static bool operator !=(PhasedArrayElementSetup element1, PhasedArrayElementSetup element2)
        {
            if (ReferenceEquals(element1, null) || ReferenceEquals(element2, null))
                return !Equals(element1, element2);

            return !element1.Equals(element2);
        }
    }
}
