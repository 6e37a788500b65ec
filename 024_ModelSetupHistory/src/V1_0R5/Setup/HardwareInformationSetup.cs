namespace ModelSetupHistory.V1_0R5.Setup
{
    using System;

    using ModelSetupHistory.V1_0R5.Setup.Enums;

    /// <summary>
    /// Module and platform recorded with the setup.
    /// </summary>
    public class HardwareInformationSetup : IEquatable<HardwareInformationSetup>
    {
        public ModuleType ModuleId;
        public PlatformType PlatformId;

        public bool Equals(HardwareInformationSetup other)
        {
            // There is no null check, so comparing with null throws NullReferenceException, also
            // through Equals(object).
            return ModuleId == other.ModuleId
                && PlatformId == other.PlatformId;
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
            return new HardwareInformationSetup { ModuleId = ModuleId, PlatformId = PlatformId };
        }
    }
}
