/*
 * Holds two device settings, a touchscreen switch and a brightness level, with exact equality, a
 * matching hash and a copy method.
 */
using System;

namespace ModelSetupHistory.V1_0R9.Setup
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
			if (this == other)
			{
				return true;
			}
			if (EnableTouchscreen != other.EnableTouchscreen || Brightness != other.Brightness)
			{
				return false;
			}
			return true;
		}

		public override bool Equals(object other)
		{
			return Equals(other as DeviceSetup);
		}

		public override int GetHashCode()
		{
			// The touchscreen flag's hash is multiplied by 397 and xored with the raw brightness,
			// so both fields affect the result.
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
