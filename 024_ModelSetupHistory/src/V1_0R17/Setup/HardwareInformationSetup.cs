namespace ModelSetupHistory.V1_0R17.Setup {
    using System;
    using Enums;

    /// <summary>
    /// Module and platform identity stored with the setup. Equality uses ModuleId and PlatformId
    /// only. CreationPlatformSerialNumber is copied by Clone but ignored when comparing.
    /// </summary>
    public class HardwareInformationSetup: IEquatable<HardwareInformationSetup> {
        ///<summary>Module ID, represents the name of a module (Connecteurs : 1002 in female or 1003 in male architecture;
        // Platforms : 1111; module  : 3333</summary>
        public ModuleType ModuleId;

        ///<summary>Platform ID, represents a platform (UPL: 1111;
        // UPC: 3333 and types of connectors (UMP and SOFIE): 1002 and 1003)</summary>
        public PlatformType PlatformId;

        ///<summary>Serial number of the creation platform</summary>
        public string CreationPlatformSerialNumber;

        ///<summary>Compare current hardware information setup to other</summary>
        public bool Equals(HardwareInformationSetup other)
                        => other != null && ModuleId == other.ModuleId && PlatformId == other.PlatformId;

        public override bool Equals(object other) => Equals(other as HardwareInformationSetup);

        public override int GetHashCode() => unchecked((ModuleId.GetHashCode() * 397) ^ PlatformId.GetHashCode());

        ///<summary>Clone hardware information setup</summary>
        public HardwareInformationSetup Clone()
                            => new HardwareInformationSetup {ModuleId = ModuleId, PlatformId = PlatformId,
                                                             CreationPlatformSerialNumber =
                                                                 CreationPlatformSerialNumber};
    }
}
