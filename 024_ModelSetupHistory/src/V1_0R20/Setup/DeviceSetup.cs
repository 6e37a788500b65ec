/*
 * Keeps the touchscreen switch and the brightness level, which are compared, hashed and copied as
 * a pair.
 */
using System;

namespace ModelSetupHistory.V1_0R20.Setup
{
    public class DeviceSetup : IEquatable<DeviceSetup>
    {
        public bool EnableTouchscreen;
        public Int32 Brightness;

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
            return Equals(other as DeviceSetup);
        }

        public override int GetHashCode()
        {
            // true.GetHashCode() is 1 and false is 0, so the hash is either 397 ^ Brightness or
            // Brightness itself. For example, enabled with brightness 50 gives 397 ^ 50 = 447.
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
