namespace Minoza.Model.Version
{
    /// <summary>
    /// Module types in Mx hardware.
    /// </summary>
    public enum ModuleType : ulong
    {
        /// <summary>
        /// Specific value indicating that hardware module type is not supported or unknown, ie: when read from eeprom.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// The values read from hardware are matched exactly, so never renumber an existing member.
        /// </summary>
        PA_16x128 = 0x010001,

        UT8 = 0x010004,

        PA_32x128 = 0x01000A,

        PA_16x16 = 0x01000C,

        PAG3_32x128 = 0x010012,

        PA_16x64 = 0x010013,

        PAG3_16x128 = 0x010014,

        PAG3_16x64 = 0x010015,

        UTG3_2C_EQUG108 = 0x010016,

        PAG3_16x64_EQUG109 = 0x010017,

        UTG3_1C_EQAG121 = 0x010018,

        PAG3_32x128PR = 0x010019,

        /// <summary>
        /// Values are not contiguous or in numeric order, so never derive a module from a numeric
        /// range.
        /// </summary>
        PA_16x16M = 0x01007E,

        PA_16x64M = 0x01007F,

        Freedom_32x128 = 0x010020,

        Freedom_16x128 = 0x010022,

        Freedom_16x64 = 0x010023,

        Freedom_64x128 = 0x010028,

        Freedom_32x64 = 0x01002A,

        Freedom_UT = 0x010024,

        Orion_16x64 = 0x01002D,

        Orion_16x128 = 0x01002E,

        Orion_32x64 = 0x01002F,

        Orion_32x128 = 0x010030,

        Orion_64x128 = 0x010031,

        DuetM1_64x256 = 0x010029,
    }
}
