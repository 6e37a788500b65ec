/*
 * Holds the touchscreen switch and the brightness, with value equality, a hash built from both
 * fields and a member-wise copy.
 */
using System;
using ModelSetupHistory.V1_0R14.Setup.Enums;
using BaseUtil.Net.Math;

namespace ModelSetupHistory.V1_0R14.Setup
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
            // A bool hashes as 1 or 0. Touchscreen on with Brightness 50 gives 397 ^ 50 = 447, and
            // touchscreen off with Brightness 50 gives just 50.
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
