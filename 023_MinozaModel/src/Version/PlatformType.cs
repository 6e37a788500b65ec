namespace Minoza.Model.Version
{
    /// <summary>
    /// Enumeration for platform.
    /// </summary>
    public enum PlatformType
    {
        /// <summary>
        /// Unknown (default value whenever the value is not set).
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// MX platform.
        /// </summary>
        MX = 'G',

        /// <summary>
        /// MX2 platform.
        /// </summary>
        MX2 = 'L',

        /// <summary>
        /// SX platform.
        /// </summary>
        SX = 't',

        /// <summary>
        /// MX3 platform.
        /// </summary>
        MX3 = 168,

        /// <summary>
        /// DUET platform.
        /// </summary>
        DUET = 'Ġ',

        /// <summary>
        /// X4 platform.
        /// </summary>
        X4 = 0x013B
    }
}
