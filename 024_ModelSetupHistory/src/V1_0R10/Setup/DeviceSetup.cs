/*
 * Holds the device's touchscreen flag and brightness level, with value equality over both fields,
 * a hash built from the same fields and a field-by-field copy.
 */
using System;

namespace ModelSetupHistory.V1_0R10.Setup
{
    /// <summary>
    /// Container for device setup.
    /// </summary>
    public class DeviceSetup : IEquatable<DeviceSetup>
    {
        /// <summary>
        /// Flag indicating whether the touchscreen is enabled or not.
        /// </summary>
        public bool EnableTouchscreen;

        /// <summary>
        /// Brightness level of the device.
        /// </summary>
        public int Brightness;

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

            // Both fields must match; a null argument, or any object of another type passed
            // through Equals(object), gives false.
            return EnableTouchscreen == other.EnableTouchscreen
                   && Brightness == other.Brightness;
        }

        public override bool Equals(object other)
        {
            return Equals(other as DeviceSetup);
        }

        public override int GetHashCode()
        {
            // Brightness is spread by 397 before the XOR with the flag's hash: brightness 2 with
            // the touchscreen on gives 794 ^ 1 = 795. Unchecked lets large brightness values wrap
            // instead of throwing.
            return unchecked((Brightness * 397) ^ EnableTouchscreen.GetHashCode());
        }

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
