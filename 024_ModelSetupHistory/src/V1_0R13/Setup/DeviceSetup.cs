/*
 * Holds whether the touchscreen is enabled and the screen brightness. Equals compares both fields
 * and Clone copies them.
 */
using System;

namespace ModelSetupHistory.V1_0R13.Setup
{
    /// <summary>
    /// Contains the device settings.
    /// </summary>
    public class DeviceSetup : IEquatable<DeviceSetup>
    {
        /// <summary>Indicates if the touchscreen should be enabled.</summary>
        public bool EnableTouchscreen;

        /// <summary>Indicates the brightness of the screen.</summary>
        /// <remarks>Range: 0 - 100.</remarks>
        public int Brightness;

        #region Equality members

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

            // Both fields are compared exactly; this method does not check the brightness range.
            return EnableTouchscreen == other.EnableTouchscreen && Brightness == other.Brightness;
        }

        public override bool Equals(object other)
        {
            // `as` turns any other type into null, so the typed Equals returns false for it.
            return Equals(other as DeviceSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Field-by-field copy into a new instance.
        /// </summary>
        public DeviceSetup Clone()
        {
            return new DeviceSetup
            {
                EnableTouchscreen = EnableTouchscreen,
                Brightness = Brightness,
            };
        }

        #endregion
    }
}
