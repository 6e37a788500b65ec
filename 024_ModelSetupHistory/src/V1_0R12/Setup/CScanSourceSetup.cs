/*
 * Describes one C-scan data source: three flags that choose thickness, position or amplitude, and
 * an optional gate. The class has value equality over the four fields, a hash built from the same
 * fields, and a field copy that GroupSetup.Clone uses for each source.
 */
using System;
using ModelSetupHistory.V1_0R12.Setup.Enums;

namespace ModelSetupHistory.V1_0R12.Setup
{
    public class CScanSourceSetup : IEquatable<CScanSourceSetup>
    {
        public bool IsThickness;
        public bool IsPosition;
        public bool IsAmplitude;
        public GateID? Gate;

        public bool Equals(CScanSourceSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (this == other)
            {
                return true;
            }

            // An unset Gate matches only another unset Gate.
            return IsThickness == other.IsThickness &&
                   IsPosition == other.IsPosition &&
                   IsAmplitude == other.IsAmplitude &&
                   Gate == other.Gate;
        }

        public override bool Equals(Object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (this == obj)
            {
                return true;
            }

            return obj.GetType() == GetType() && Equals((CScanSourceSetup)obj);
        }

        /// <summary>
        /// An unset Gate adds 0 to the hash. For example, all three flags false and no gate give
        /// (0*397 ^ 0)*397 ^ 0 = 0.
        /// </summary>
        public override int GetHashCode()
        {
            // ReSharper disable BaseObjectGetHashCodeCallInGetHashCode
            return (((IsThickness.GetHashCode() * 397) ^ IsPosition.GetHashCode()) * 397 ^ IsAmplitude.GetHashCode()) * 397 ^ Gate.GetHashCode();
        }

        public CScanSourceSetup Clone()
        {
            return new CScanSourceSetup
            {
                IsThickness = IsThickness,
                IsPosition = IsPosition,
                IsAmplitude = IsAmplitude,
                Gate = Gate
            };
        }
    }
}
