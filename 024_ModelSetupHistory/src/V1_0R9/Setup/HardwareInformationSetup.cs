/*
 * Records the module and platform types as two enums, with exact equality, a matching hash and a
 * copy method.
 */
using ModelSetupHistory.V1_0R9.Setup.Enums;
using System;

namespace ModelSetupHistory.V1_0R9.Setup
{
	public class HardwareInformationSetup : IEquatable<HardwareInformationSetup>
	{
		public ModuleType ModuleId;

		public PlatformType PlatformId;

		public bool Equals(HardwareInformationSetup other)
		{
			if (other == null)
			{
				return false;
			}
			// There is no reference shortcut: even a call with the same instance compares both
			// enums, which gives the same result.
			if (ModuleId != other.ModuleId)
			{
				return false;
			}
			if (PlatformId != other.PlatformId)
			{
				return false;
			}
			return true;
		}

		public override bool Equals(object other)
		{
			return Equals(other as HardwareInformationSetup);
		}

		public override int GetHashCode()
		{
			// The module hash is multiplied by 397 and xored with the platform hash, inside
			// unchecked so overflow wraps.
			return unchecked((ModuleId.GetHashCode() * 397) ^ PlatformId.GetHashCode());
		}

		public HardwareInformationSetup Clone()
		{
			return new HardwareInformationSetup
			{
				ModuleId = ModuleId,
				PlatformId = PlatformId
			};
		}
	}
}
