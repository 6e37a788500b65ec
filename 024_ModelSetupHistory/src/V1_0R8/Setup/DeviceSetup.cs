/*
 * Stores two device settings, a touchscreen flag and a brightness level, with value equality, a
 * matching hash and a copy.
 */
using System;

namespace ModelSetupHistory.V1_0R8.Setup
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
            // The bool hashes to 0 or 1, so the product cannot overflow. Touchscreen on with
            // brightness 50 gives 397 ^ 50 = 447.
            return (EnableTouchscreen.GetHashCode() * 397) ^ Brightness;
        }

        public DeviceSetup Clone()
        {
            var deviceSetup = new DeviceSetup();
            deviceSetup.EnableTouchscreen = EnableTouchscreen;
            deviceSetup.Brightness = Brightness;

            return deviceSetup;
        }
    }
}
