namespace ModelSetupHistory.V1_0R31.Setup
{
	using System;
	using ModelSetupHistory.V1_0R31.Setup.Enums;

	/// <summary>
	/// Identifies the module and platform the setup belongs to, and the serial number of the
	/// platform it was created on.
	/// </summary>
	public class HardwareInformationSetup : IEquatable<HardwareInformationSetup>
	{
		public ModuleType ModuleId;

		public PlatformType PlatformId;

		public string CreationPlatformSerialNumber;

		/// <summary>
		/// Determines whether the specified <see cref="HardwareInformationSetup" />, is equal to this instance.
		/// </summary>
		/// <param name="other">The <see cref="HardwareInformationSetup" /> to compare with this instance.</param>
		/// <returns>
		///   <c>true</c> if the specified <see cref="HardwareInformationSetup" /> is equal to this instance; otherwise, <c>false</c>.
		/// </returns>
		public bool Equals(HardwareInformationSetup other)
		{
			if (other == null)
				return false;

			// Only module and platform are compared. Two setups that differ only in
			// CreationPlatformSerialNumber compare equal.
			return this.ModuleId == other.ModuleId &&
				this.PlatformId == other.PlatformId;
		}

		/// <summary>
		/// Determines whether the specified <see cref="object" />, is equal to this instance.
		/// </summary>
		/// <param name="other">The <see cref="object" /> to compare with this instance.</param>
		/// <returns>
		///   <c>true</c> if the specified <see cref="object" /> is equal to this instance; otherwise, <c>false</c>.
		/// </returns>
		public override bool Equals(object other)
		{
			return this.Equals(other as HardwareInformationSetup);
		}

		public override int GetHashCode()
		{
			return unchecked((this.ModuleId.GetHashCode() * 397) ^ this.PlatformId.GetHashCode());
		}

		/// <summary>
		/// Gets a copy of this instance.
		/// </summary>
		/// <returns>
		/// A new copy.
		/// </returns>
		public HardwareInformationSetup Clone()
		{
			// The serial number is copied along with the other fields, even though equality
			// ignores it.
			return new HardwareInformationSetup
			{
				ModuleId = this.ModuleId,
				PlatformId = this.PlatformId,
				CreationPlatformSerialNumber = this.CreationPlatformSerialNumber,
			};
		}
	}
}
