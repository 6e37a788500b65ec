using System;
using ModelSetupHistory.V1_0R1.Setup.Enums;

namespace ModelSetupHistory.V1_0R1.Setup
{
    /// <summary>
    /// Hardware information inside the setup.
    /// </summary>
    public class HardwareInformationSetup: IEquatable<HardwareInformationSetup>
    {
        /// <summary>
        /// Module Identifier
        /// </summary>
        public ModuleType ModuleId;
        /// <summary>
        /// Platform Identifier
        /// </summary>
        public PlatformType PlatformId;

        #region Implementation of IEquatable<HardwareInformationSetup>

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <returns>
        /// true if the current object is equal to the <paramref name="other"/> parameter; otherwise, false.
        /// </returns>
        /// <param name="other">An object to compare with this object.</param>
        public bool Equals(HardwareInformationSetup other)
        {
            // A null argument is never equal. There is no reference shortcut, because comparing
            // the two enums is as cheap.
            if (other == null)
            {
                return false;
            }

            // Both identifiers are enums, so exact comparison is all that is needed.
            return ModuleId == other.ModuleId && PlatformId == other.PlatformId;
        }

        /// <summary>
        /// Determines whether the specified <see cref="T:System.Object"/> is equal to the current <see cref="T:System.Object"/>.
        /// </summary>
        /// <returns>
        /// true if the specified object  is equal to the current object; otherwise, false.
        /// </returns>
        /// <param name="other">The object to compare with the current object. </param><filterpriority>2</filterpriority>
        public override bool Equals(object other)
        {
            // An unrelated type becomes null through the as-cast and compares unequal.
            return Equals(other as HardwareInformationSetup);
        }

        /// <summary>
        /// Serves as a hash function for a particular type. 
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="T:System.Object"/>.
        /// </returns>
        /// <filterpriority>2</filterpriority>
        public override int GetHashCode()
        {
            return unchecked((ModuleId.GetHashCode() * 397) ^ PlatformId.GetHashCode());
        }

        #endregion

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>
        /// A new object that is a copy of this instance.
        /// </returns>
        public HardwareInformationSetup Clone()
        {
            // Both fields are enums, so the copy is independent.
            return new HardwareInformationSetup
            {
                ModuleId = ModuleId,
                PlatformId = PlatformId
            };
        }
    }
}
