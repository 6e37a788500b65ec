namespace BusinessSetupHistory.V1_0R47.Setup
{
    /// <summary>
    /// Class that contains an encoder setup
    /// </summary>
    public class EncoderSetup: System.IEquatable<EncoderSetup>
    {        
        /// <summary>
        /// <para></para>
        /// Encoder identifier (0x00, 0x01, 0x02, 0x03, 0x0F). <para></para>
        /// </summary>
        public uint Identifier;
        
        /// <summary>
        /// <para></para>
        /// Encoder type (canceler, differential or velocity). <para></para>
        /// </summary>
        public Setup.Enums.EncoderType EncoderType;
        
        /// <summary>
        /// <para></para>
        /// Encoder resolution. <para></para>
        /// </summary>
        public double Resolution;
        
        /// <summary>
        /// <para></para>
        /// Encoder tolerance. <para></para>
        /// </summary>
        public double Tolerance;

        /// <summary>
        /// <para></para>
        /// Resolution polarity. <para></para>
        /// </summary>
        public Setup.Enums.EncoderPolarity Polarity;
        
        /// <summary>
        /// <para></para>
        /// Direction mode. <para></para>
        /// </summary>
        public Setup.Enums.DirectionMode DirectionMode;
        
        /// <summary>
        /// <para></para>
        /// When true and if both encoders (01 and 02) are enabled, one encoder reset the other when it reaches its acquisition step. <para></para>
        /// </summary>
        public bool ResetOtherEncoderOnCount;

        public bool Equals(EncoderSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }
                   
            // Resolution and Tolerance use exact double equality rather than a tolerance, so
            // hashing their values below stays consistent with Equals.
            return Identifier == other.Identifier &&
                   EncoderType == other.EncoderType &&
                   Resolution.Equals(other.Resolution) &&
                   Tolerance.Equals(other.Tolerance) &&
                   Polarity == other.Polarity &&
                   DirectionMode == other.DirectionMode &&
                   ResetOtherEncoderOnCount == other.ResetOtherEncoderOnCount;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // This requires the exact runtime type, so an instance of a derived type never equals
            // an EncoderSetup.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((EncoderSetup)obj);
        }

        /// <summary>
        /// ResetOtherEncoderOnCount is left out of the hash. Equal encoders still hash alike,
        /// because every hashed field is compared exactly.
        /// </summary>
        public override int GetHashCode()
        {
            // unchecked lets the multiplications wrap on overflow instead of throwing in a checked
            // build.
            unchecked
            {
                var hashCode = (int)Identifier;
                hashCode = (hashCode * 397) ^ (int)EncoderType;
                hashCode = (hashCode * 397) ^ Resolution.GetHashCode();
                hashCode = (hashCode * 397) ^ Tolerance.GetHashCode();
                hashCode = (hashCode * 397) ^ ((int)Polarity * 397);
                hashCode = (hashCode * 397) ^ (int)DirectionMode;
                return hashCode;
            }
        }
    }
}
