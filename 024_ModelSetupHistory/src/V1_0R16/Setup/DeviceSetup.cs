/*
 * Holds two device settings, a touchscreen flag and a brightness value, compared field by field
 * and copied by Clone. Brightness has no range check here, so any int is stored, compared and
 * hashed as it is.
 */
using System;

namespace ModelSetupHistory.V1_0R16.Setup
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

            return EnableTouchscreen == other.EnableTouchscreen 
                   && Brightness == other.Brightness;
        }

        public override bool Equals(object other)
        {
            return Equals(other as DeviceSetup);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // E.g. touchscreen on and brightness 50 give (1 * 397) ^ 50 = 447.
                return (EnableTouchscreen.GetHashCode() * 397) ^ Brightness.GetHashCode();
            }
        }

        public DeviceSetup Clone()
        {
            return new DeviceSetup()
            {
                EnableTouchscreen = EnableTouchscreen,
                Brightness = Brightness
            };
        }
    }
}
