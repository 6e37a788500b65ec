/*
 * Holds the touchscreen switch and screen brightness, compared field by field, hashed from both
 * fields and copied by Clone.
 */
using System;

namespace ModelSetupHistory.V1_0R15.Setup
{
    /// <summary>
    /// Holds device setup information
    /// </summary>
    public class DeviceSetup : IEquatable<DeviceSetup>
    {
        /// <summary>
        /// Should touchscreen be enabled?
        /// </summary>
        public bool EnableTouchscreen;

        /// <summary>
        /// Brightness level for the screen.
        /// </summary>
        public int Brightness;

        #region IEquatable<DeviceSetup>

        public bool Equals(DeviceSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return EnableTouchscreen == other.EnableTouchscreen && Brightness == other.Brightness;
        }

        public override bool Equals(object other)
        {
            // Null, or an object of another type, becomes null through the as cast and compares
            // unequal.
            return Equals(other as DeviceSetup);
        }

        public override int GetHashCode()
        {
            // A bool hashes to 1 for true and 0 for false, so touchscreen on with brightness 50
            // gives 397 ^ 50 = 447, and touchscreen off gives 50.
            return (EnableTouchscreen.GetHashCode() * 397) ^ Brightness;
        }

        #endregion

        public DeviceSetup Clone()
        {
            return new DeviceSetup
            {
                EnableTouchscreen = EnableTouchscreen,
                Brightness = Brightness
            };
        }
    }
}
