namespace Minoza.BusinessCore
{    /// <summary>
     /// Layout type
     /// </summary>
    public enum InterpolationDownScaling
    {
        /// <summary>
        /// Undefined layout
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Compression type
        /// </summary>
        Compression = 1,

        /// <summary>
        /// Decimate type
        /// </summary>
        Decimation = 2
    }
}
