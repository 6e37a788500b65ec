/*
 * Pairs a wave type with a total velocity. Two setups are equal only when both values match
 * exactly.
 */
using BusinessSetupHistory.V1_0R30.Setup.Enums;

namespace BusinessSetupHistory.V1_0R30.Setup
{
    public class SoundVelocitySetup : System.IEquatable<SoundVelocitySetup>
    {
        public WaveType WaveType;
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
            
            // The velocity uses exact double equality with no tolerance, so 1480.0 against
            // 1480.0000001 is unequal. double.Equals does count NaN as equal to NaN.
            return WaveType == other.WaveType && 
                   TotalVelocity.Equals(other.TotalVelocity);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as SoundVelocitySetup);
        }
        
        public override int GetHashCode() { return base.GetHashCode(); }
    }
}
