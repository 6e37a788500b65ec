using System;

namespace ModelSetupHistory.V1_0R4.Setup
{
    /// <summary>
    /// DeviceSetup representation.
    /// </summary>
    public class DeviceSetup : IEquatable<DeviceSetup>
    {
        #region Serialized Attributes

        /// <summary>
        /// Indicates if the Touchscreen is active.
        /// </summary>
        public bool EnableTouchscreen;

        /// <summary>
        /// Screen brightness percentage.
        /// </summary>
        public int Brightness;

        #endregion

        #region IEquatable

        /// <summary>
        /// Determines weather the specified object is type DeviceSetup and if all serialized parameters are equal
        /// to the current instance.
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

            // Both fields are compared exactly. Brightness is a plain int with no range check
            // here.
            return EnableTouchscreen == other.EnableTouchscreen
                   && Brightness == other.Brightness;
        }

        /// <summary>
        /// Determines weather the specified object is type DeviceSetup and if all serialized parameters are equal
        /// to the current instance.
        /// </summary>
        public override bool Equals(object other)
        {
            // The as cast gives null for a null argument or another type, which the typed overload
            // rejects.
            return Equals(other as DeviceSetup);
        }

        /// <summary>
        /// Hash Code Calculation.
        /// </summary>
        public override int GetHashCode()
        {
            return (EnableTouchscreen.GetHashCode() * 397) ^ Brightness;
        }

        /// <summary>
        /// Method to get a deep copy of the object.
        /// </summary>
        public DeviceSetup Clone()
        {
            // Both fields are value types, so this copy is independent.
            return new DeviceSetup
            {
                EnableTouchscreen = EnableTouchscreen,
                Brightness = Brightness
            };
        }

        #endregion
    }
}
