/*
 * Holds device options, namely whether the touchscreen is on and a brightness value, with value
 * equality, a hash over both fields and a Clone.
 */
using System;

namespace ModelSetupHistory.V1_0R6.Setup
{
    public class DeviceSetup : IEquatable<DeviceSetup>
    {
        #region Members

        public bool EnableTouchscreen;
        public int Brightness;

        #endregion Members

        #region Operators

        public bool Equals(DeviceSetup other)
        {
            if (other == null) { return false; }
            if (ReferenceEquals(this, other)) { return true; }
            return EnableTouchscreen == other.EnableTouchscreen
                && Brightness == other.Brightness;
        }

        public override bool Equals(object other)
        {
            return Equals(other as DeviceSetup);
        }

        public override int GetHashCode()
        {
            // For example, touchscreen on and brightness 50 give 397 ^ 50 = 447. With the
            // touchscreen off, the hash is simply the brightness.
            return (EnableTouchscreen.GetHashCode() * 397) ^ Brightness;
        }

        #endregion Operators

        #region Methods

        public DeviceSetup Clone()
        {
            return new DeviceSetup
            {
                EnableTouchscreen = EnableTouchscreen,
                Brightness = Brightness
            };
        }

        #endregion Methods
    }
}
