/*
 * Keeps the device's touchscreen switch and brightness, compared field by field and copied by
 * Clone.
 */
using System;

namespace ModelSetupHistory.V1_0R21.Setup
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
            // The flag's hash (1 or 0) is multiplied by 397 and XORed with Brightness, so true
            // with brightness 50 gives 397 ^ 50 = 447. The product is at most 397, so it cannot
            // overflow.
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
