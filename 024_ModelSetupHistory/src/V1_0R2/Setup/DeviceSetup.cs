using System;

namespace ModelSetupHistory.V1_0R2.Setup
{
    /// <summary>
    /// Setup of the equipment where the model is load.
    /// </summary>
    public class DeviceSetup : IEquatable<DeviceSetup> 
    {
        /// <summary>
        /// Touchscreen enabled.
        /// </summary>
        public bool EnableTouchscreen;

        /// <summary>
        /// Equipment screen brightness.
        /// </summary>
        public int Brightness;

        /// <summary>
        /// Indicates whether this instance is equal to a specified object.
        /// </summary>
        public bool Equals(DeviceSetup other)
        {
            // A null argument is never equal.
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Both fields compare exactly. No range is enforced on Brightness here.
            return EnableTouchscreen == other.EnableTouchscreen &&
                   Brightness == other.Brightness;
        }

        /// <summary>
        /// Null or any object that does not cast to DeviceSetup yields false.
        /// </summary>
        public override bool Equals(object other)
        {
            return Equals(other as DeviceSetup);
        }

        public override int GetHashCode()
        {
            return (EnableTouchscreen.GetHashCode() * 397) ^ Brightness;
        }

        /// <summary>
        /// Creates a copy of device setup.
        /// </summary>
        public DeviceSetup Clone()
        {
            // Value copy that shares nothing with the original.
            return new DeviceSetup
            {
                EnableTouchscreen = EnableTouchscreen,
                Brightness = Brightness
            };
        }
    }
}
