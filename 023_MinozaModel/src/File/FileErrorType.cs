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
        InvalidFormat,

        /// <summary>
        /// Reading, copying or writing the file failed part way.
        /// </summary>
        ProcessFailure,

        /// <summary>
        /// The file could not be opened as any known kind of file.
        /// </summary>
        FileTypeUnknown,

        /// <summary>
        /// There is no group to apply the file to.
        /// </summary>
        NoFileGroup,

        /// <summary>
        /// The file name or path is too long.
        /// </summary>
        InvalidFilenameLength,

        /// <summary>
        /// A file of that name already exists and may not be overwritten.
        /// </summary>
        FileAlreadyExisting,

        /// <summary>
        /// The phased-array law file could not be parsed.
        /// </summary>
        PhasedArrayLawReadInvalidStructure,

        /// <summary>
        /// The file holds no readable setup: it is invalid or corrupted.
        /// </summary>
        FileInvalidOrCorrupted
    }

}
