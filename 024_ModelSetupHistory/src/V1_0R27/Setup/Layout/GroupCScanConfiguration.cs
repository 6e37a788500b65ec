/*
 * Pairs a gate ID with a thickness flag and gives the pair value equality. Both fields must match,
 * and the hash is the GateId hash times 397, XORed with the flag's hash.
 */
namespace ModelSetupHistory.V1_0R27.Setup.Layout
{
    using System;

    public class GroupCScanConfiguration
    {
        public int GateId;
        public bool IsThickness;

        public bool Equals(GroupCScanConfiguration other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return GateId.Equals(other.GateId) && IsThickness.Equals(other.IsThickness);
        }

        /// <summary>
        /// The as-cast turns null or another type into null, and the typed overload returns false
        /// for it.
        /// </summary>
        public override bool Equals(object other)
        {
            return this.Equals(other as GroupCScanConfiguration);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                return (this.GateId.GetHashCode() * 397) ^ this.IsThickness.GetHashCode();
            }
        }
    }
}
