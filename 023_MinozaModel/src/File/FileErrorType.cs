namespace Minoza.Model.File
{
    /// <summary>
    /// Kinds of file error reported to the user.
    /// </summary>
    public enum FileErrorType
    {
        FatalError,
        OpenError,
        SaveError,
        PreviewError,
        InvalidSetup,
        SaveSetupDisabled,
        SaveDataDisabled,
        ManipulationNotAllowed,
        UnsupportedType,

        /// <summary>
        /// Specified file does not exist
        /// </summary>
        FileDoesNotExist,

        /// <summary>
        /// Only the DataStorageType.NormalAll is supported` or (L2243)
        /// Only the LocationName.Local and LocationName.UsbDrive are supported
        /// </summary>
        InvalidLocationType,

        /// <summary>
        /// (L2257) _("The selected file does not contain any valid inspection data.") == open setup file
        /// </summary>
        EmptyDataSection,

        /// <summary>
        /// 14101: CFException::diskFull
        /// </summary>
        NoSpaceLeftOnDevice,

        /// <summary>
        /// 14102: CFException::diskFull
        /// </summary>
        NoSpaceLeftOnExternalDevice,

        /// <summary>
        /// If the buster is older, that the fileâ€™s version
        /// </summary>
        UnsupportedFormatVersion,

        /// <summary>
        /// The target directory does not exist.
        /// </summary>
        DirectoryNotFound,

        /// <summary>
        /// See also: FileErrorCode.ERROR_INVALID_FORMAT
        /// </summary>
        InvalidFormat
    }

}
