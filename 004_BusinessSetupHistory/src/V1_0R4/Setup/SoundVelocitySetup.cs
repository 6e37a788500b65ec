using BusinessSetupHistory.V1_0R4.Setup.Enums;

namespace BusinessSetupHistory.V1_0R4.Setup
{
    /// <summary>
    /// Setup de la velocidad del sonido
    /// </summary>
    public class SoundVelocitySetup : System.IEquatable<SoundVelocitySetup>
    {

        /// <summary>
        /// TotalFocusingMethodContextGroupSetups pairs velocities from two lists by this value.
        /// </summary>
        public WaveType WaveType;

        /// <summary>
        /// Velocidad total
        /// </summary>
        public double TotalVelocity;


        /// <summary>
        /// Determina si this es igual a other.
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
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
            // TotalVelocity is compared exactly with double.Equals, without the tolerance other
            // measurements use. A value that differs only by rounding makes the setups unequal,
            // while NaN does equal NaN.
            return WaveType == other.WaveType &&
                TotalVelocity.Equals(other.TotalVelocity);
        }
        /// <summary>
        /// Determina si this es igual a other.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            return Equals(obj as SoundVelocitySetup);
        }

        /// <summary>
        /// Obtiene el hascode del objeto.
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
