namespace Minoza.Model.Validation
{
    using System.Collections.Generic;

    /// <summary>
    /// Encapsulates the result of model settings validation.
    /// </summary>
    public interface IValidationResult
    {
        /// <summary>
        /// Lists every validation failure that was found; when the collection is empty the settings
        /// passed.
        /// </summary>
        IReadOnlyCollection<ValidationType> Validations
        {
            get;
        }

        /// <summary>
        /// Gets additional context information, if any, for the validations whose types are contained in the
        /// <see cref="Validations" /> collection.
        /// </summary>
        /// <remarks>
        /// Unless noted otherwise in the code documentation, the values in this dictionary are always boxed instances
        /// of the actual additional information for better consistency.
        /// </remarks>
        IReadOnlyDictionary<ValidationType, object> ValidationArguments
        {
            // Only some validation types have an entry, so look keys up with TryGetValue rather
            // than indexing.
            get;
        }
    }
}
