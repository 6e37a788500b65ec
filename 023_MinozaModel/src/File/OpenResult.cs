using System.Collections.Generic;
using Minoza.Model.Validation;

namespace Minoza.Model.File
{
    /// <summary>
    /// What opening a file found: the validation problems are collected instead of thrown.
    /// </summary>
    public class OpenResult
    {
        public List<ValidationType> Validation { get; } = new List<ValidationType>();

        /// <summary>
        /// The errors that kept the file from being opened.
        /// </summary>
        public List<FileErrorType> OpenError { get; } = new List<FileErrorType>();

        /// <summary>
        /// The values that go with some of the validations, by validation.
        /// </summary>
        public Dictionary<ValidationType, object> ValidationArguments { get; } = new Dictionary<ValidationType, object>();

        /// <summary>
        /// Why converting a legacy file failed; null when it did not fail or was not needed.
        /// </summary>
        public LegacyConversionErrorCode? LegacyConversionErrorCode { get; set; }

        public string LegacyConversionErrorMessage { get; set; }

        /// <summary>
        /// The changes made to the setup to apply it.
        /// </summary>
        public List<AdjustmentType> Adjustment { get; } = new List<AdjustmentType>();

        /// <summary>
        /// Whether opening the file reported a validation, an adjustment or a legacy conversion error.
        /// </summary>
        public bool AnyValidation => Validation.Count > 0 || Adjustment.Count > 0 || LegacyConversionErrorCode != null;

        /// <summary>
        /// Whether opening the file reported an error, a validation, an adjustment or a legacy
        /// conversion error.
        /// </summary>
        public bool Any => OpenError.Count > 0 || AnyValidation;
    }
}
