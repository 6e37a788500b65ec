/*
 * Collects validation outcomes as a set of types plus at most one argument per type. Adding a type
 * twice keeps a single entry. A later non-null argument replaces the earlier one, while a null
 * argument leaves any stored argument untouched. The Internal properties expose the same mutable
 * collections, so adds made directly through them bypass Add and store no argument.
 */
using System.Collections.Generic;

namespace Minoza.Model.Validation
{
    internal sealed class ValidationResult : IValidationResult
    {
        private readonly HashSet<ValidationType> _validations = new HashSet<ValidationType>();
        private readonly Dictionary<ValidationType, object> _validationArguments = new Dictionary<ValidationType, object>();

        public IReadOnlyCollection<ValidationType> Validations => _validations;
        public IReadOnlyDictionary<ValidationType, object> ValidationArguments => _validationArguments;
        public HashSet<ValidationType> InternalValidations => _validations;
        public Dictionary<ValidationType, object> InternalValidationsArguments => _validationArguments;

        public void Add(ValidationType validationType, object argument = null)
        {
            _validations.Add(validationType);

            if (argument != null)
            {
                _validationArguments[validationType] = argument;
            }
        }
    }
}
