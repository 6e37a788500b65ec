namespace Minoza.BusinessCore.Data
{
    /// <summary>
    /// C-scan data structure : The position (angle corrected distance) and amplitude of ultrasound echos.
    /// </summary>
    public struct CScanData
    {
        /// <summary>
        /// Status of the c-scan data :
        /// Cleared, invalid, saturated, contact loss, etc.
        /// </summary>
        public CScanDataStatus Status;

        /// <summary>
        /// Gets or sets the value.
        /// The value can be either a time-of-flight, a distance, the amplitude of the signal in percentage of the full scale, ...
        /// </summary>
        public float Value;

        /// <summary>
        /// Initializes a new instance of the <see cref="CScanData" /> struct.
        /// </summary>
        /// <param name="other">interface to copy.</param>
        public CScanData(ICScanData other)
        {
            // Copies the status into a new value, so later changes to the source's status do not
            // reach this struct. A null other throws on access.
            Status = new CScanDataStatus(other.Status);
            Value = other.Value;
        }
    }
}
