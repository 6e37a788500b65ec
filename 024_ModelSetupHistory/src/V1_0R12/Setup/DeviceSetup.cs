/*
 * Holds device settings, a touchscreen switch and a brightness value, with value equality, a
 * matching hash and a copy.
 */
using System;

namespace ModelSetupHistory.V1_0R12.Setup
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

            if (this == other)
            {
                return true;
            }

            return EnableTouchscreen == other.EnableTouchscreen &&
                   Brightness == other.Brightness;
        }

        public override bool Equals(Object other)
        {
            return Equals(other as DeviceSetup);
        }

        public override int GetHashCode()
        {
            // true hashes as 1, so touchscreen on with Brightness 50 gives 397 ^ 50 = 447.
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
