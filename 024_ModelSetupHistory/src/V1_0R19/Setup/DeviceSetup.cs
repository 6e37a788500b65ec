/*
 * Holds device settings, a touchscreen flag and an integer brightness. These are compared, hashed
 * and copied as plain values.
 */
namespace ModelSetupHistory.V1_0R19.Setup
{
	using System;

	public class DeviceSetup : IEquatable<DeviceSetup>
	{
		public bool EnableTouchscreen;
		public int Brightness;

        public bool Equals(DeviceSetup other)
		{
			if (other == null) return false;
			if (ReferenceEquals(this, other)) return true;

			return EnableTouchscreen == other.EnableTouchscreen
			       && Brightness == other.Brightness;
		}

        public override bool Equals(object other)
        {
            return this.Equals(other as DeviceSetup);
        }

        public override int GetHashCode()
		{
			// Bool hashes are 1 or 0, so touchscreen on with brightness 5 gives 397 ^ 5 = 392.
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
