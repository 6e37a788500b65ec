/*
 * Pairs a wave type with a total velocity and compares both exactly.
 * TotalFocusingMethodContextGroupSetups looks these entries up by wave type when comparing its
 * velocity lists.
 */
namespace BusinessSetupHistory.V1_0R28.Setup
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

            // double.Equals is exact, so 5900.0 and 5900.0000001 differ, while two NaN values
            // count as equal.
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
