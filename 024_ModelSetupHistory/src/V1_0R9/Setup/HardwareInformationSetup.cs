using ModelSetupHistory.V1_0R9.Setup.Enums;
using System;

namespace ModelSetupHistory.V1_0R9.Setup
{
	public class HardwareInformationSetup : IEquatable<HardwareInformationSetup>
	{
		public ModuleType ModuleId;

		public PlatformType PlatformId;

		/// <summary>
		/// other must not be null, because it is dereferenced without a check. Equals(object)
		/// passes null for any other type, which then throws NullReferenceException.
		/// </summary>
		public bool Equals(HardwareInformationSetup other)
		{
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
			return base.GetHashCode();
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
