/*
 * Holds two device settings, touchscreen enablement and brightness. It provides value equality
 * over both, a hash combining them, and a copy.
 */
using System;

namespace ModelSetupHistory.V1_0R22.Setup
{
    public class DeviceSetup : IEquatable<DeviceSetup>
    {
        public bool EnableTouchscreen;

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

            return EnableTouchscreen == other.EnableTouchscreen &&
                   Brightness == other.Brightness;
        }

        public override bool Equals(object other)
        {
            return Equals(other as DeviceSetup);
        }

        public override int GetHashCode()
        {
            // true hashes to 1, so touchscreen on with brightness 50 gives (1·397) XOR 50 = 447.
            // With the touchscreen off the hash is just the brightness.
            return (EnableTouchscreen.GetHashCode() * 397) ^ Brightness;
        }

        public DeviceSetup Clone()
        {
            return new DeviceSetup
                   {
                       EnableTouchscreen = EnableTouchscreen,
                       Brightness = Brightness,
                   };
        }
    }
}
