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
        /// The changes made to the setup to apply it.
        /// </summary>
        public List<AdjustmentType> Adjustment { get; } = new List<AdjustmentType>();

        /// <summary>
        /// Whether opening the file reported a validation or an adjustment.
        /// </summary>
        public bool AnyValidation => Validation.Count > 0 || Adjustment.Count > 0;
    }
}
