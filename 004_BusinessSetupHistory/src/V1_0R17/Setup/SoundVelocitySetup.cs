/*
 * Pairs a wave type with its total sound velocity and compares two such pairs by value.
 */
namespace BusinessSetupHistory.V1_0R17.Setup
{
    public class SoundVelocitySetup : System.IEquatable<SoundVelocitySetup>
    {
        public Enums.WaveType WaveType;
        public double TotalVelocity;

        public bool Equals(SoundVelocitySetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // TotalVelocity uses exact double equality, so 5900.0 and 5900.0000001 differ;
            // double.Equals also counts two NaN values as equal. AreSameVelocities relies on this
            // comparison.
            return WaveType == other.WaveType
                   && TotalVelocity.Equals(other.TotalVelocity);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as SoundVelocitySetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
