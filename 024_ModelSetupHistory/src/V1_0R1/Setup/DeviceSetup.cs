using System;

namespace ModelSetupHistory.V1_0R1.Setup
{
    /// <summary>
    /// Device setup
    /// </summary>
    public class DeviceSetup: IEquatable<DeviceSetup>
    {
        /// <summary>
        /// Enable or disable touchscreen
        /// </summary>
        public bool EnableTouchscreen;
        /// <summary>
        /// Brightness
        /// </summary>
        public int Brightness;

        #region Implementation of IEquatable<DeviceSetup>

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <returns>
        /// true if the current object is equal to the <paramref name="other"/> parameter; otherwise, false.
        /// </returns>
        /// <param name="other">An object to compare with this object.</param>
        public bool Equals(DeviceSetup other)
        {
            // A null argument is never equal.
            if (other == null)
            {
                return false;
            }

            // Same reference: equal without field checks.
            if (this == other)
            {
                return true;
            }

            // Brightness is compared exactly, and no range is enforced on it here.
            return EnableTouchscreen == other.EnableTouchscreen
                   && Brightness == other.Brightness;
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
            // An unrelated type becomes null through the as-cast and so compares unequal.
            return Equals(other as DeviceSetup);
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
            return (EnableTouchscreen.GetHashCode() * 397) ^ Brightness;
        }

        #endregion

        /// <summary>
        /// Deep copy of this class
        /// </summary>
        /// <returns>The clone of this object</returns>
        public DeviceSetup Clone()
        {
            // Both fields are value types, so the clone shares nothing with the original.
            return new DeviceSetup
            {
                EnableTouchscreen = EnableTouchscreen,
                Brightness = Brightness
            };
        }
    }
}
