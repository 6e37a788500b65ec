/*
 * Holds two device settings, a touchscreen switch and a brightness, with value equality, a
 * matching hash and a copy.
 */
using System;

namespace ModelSetupHistory.V1_0R3.Setup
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

            return ReferenceEquals(this, other) || 
                EnableTouchscreen == other.EnableTouchscreen &&
                   Brightness == other.Brightness;
        }

        public override bool Equals(object other)
        {
            return Equals(other as DeviceSetup);
        }

        public override int GetHashCode()
        {
            // true hashes to 1 and false to 0, so an enabled touchscreen with brightness 50 gives
            // (1*397) ^ 50 = 447.
            return (EnableTouchscreen.GetHashCode() * 397) ^ Brightness;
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
