/*
 * Keeps the touchscreen switch and brightness level, with value equality over both, a matching
 * hash and a plain copy.
 */
namespace ModelSetupHistory.V1_0R5.Setup
{
    using System;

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

            return EnableTouchscreen == other.EnableTouchscreen
                   && Brightness == other.Brightness;
        }

        public override bool Equals(object other)
        {
            return Equals(other as DeviceSetup);
        }

        public override int GetHashCode()
        {
            // The bool hash is 0 or 1, so the product is 0 or 397 and cannot overflow without
            // unchecked. Example: touchscreen on and brightness 50 give 397 ^ 50 = 447, as the two
            // share no set bits.
            return (EnableTouchscreen.GetHashCode() * 397) ^ Brightness;
        }

        public DeviceSetup Clone()
        {
            return new DeviceSetup { EnableTouchscreen = EnableTouchscreen, Brightness = Brightness };
        }
    }
}
