namespace Minoza.Model.File
{
    /// <summary>
    /// Values are the 32-bit HRESIFs written as hexadecimal, so unchecked is needed to store them
    /// in int.
    /// </summary>
    public enum FileErrorCode
    {
        /// <summary>
        /// There is not enough space on the local disk. Equivalent to ERROR_DISK_FULL in CFException::.
        /// </summary>
        ERROR_DISK_FULL = unchecked((int) 0x80070070),

        /// <summary>
        /// The external media was most likely removed, or has failed. Equivalent to CFException::hardIO.
        /// </summary>
        ERROR_DISK_REMOVE = unchecked((int) 0x800701B1),

        /// <summary>
        ///  Format used to do the serialization or the deserialization is not as expected. Equivalent to CFException::badWriteFormat for save and invalidOperation for open
        /// </summary>
        ERROR_INVALID_FORMAT = unchecked((int) 0x80070057)
    }
}
