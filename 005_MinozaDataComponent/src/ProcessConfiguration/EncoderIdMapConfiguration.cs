namespace Minoza.DataComponent.ProcessConfiguration
{
    /// <summary>
    /// This holds the Id of specific Encoders
    /// </summary>
    public sealed class EncoderIdMapConfiguration
    {
        /// <summary>Id of the scan encoder</summary>
        public uint? ScanAxisEncoderId { get; set; }
    }
}
