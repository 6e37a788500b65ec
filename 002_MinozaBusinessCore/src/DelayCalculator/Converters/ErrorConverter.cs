/*
 * Maps each validation outcome from the model layer onto the delay calculator's own error enum,
 * one case per value, and throws InvalidEnumArgumentException for any value it has no mapping for.
 */
using System.ComponentModel;
using DelayCalculatorCLI;
using Minoza.Model;

namespace Minoza.BusinessCore.DelayCalculator.Converters
{
    internal static class ErrorConverter
    {
        internal static DelayCalculatorError ConvertToDelayCalculatorError(ValidationError validationError)
        {
            switch (validationError)
            {
                case ValidationError.None:
                    return DelayCalculatorError.None;
                case ValidationError.GeneralError:
                    return DelayCalculatorError.UnknownCalculatorError;
                case ValidationError.FormationError:
                    return DelayCalculatorError.ProbeConfigurationIsNotSupported;
                case ValidationError.OutOfBoundsConstraintError:
                    return DelayCalculatorError.ProbeAndWedgeAreIncompatible;
                case ValidationError.SpecimenConstraintError:
                    return DelayCalculatorError.SpecimenDiameterSmallerThanWedgeLength;
                // Values not listed above, including undefined casts of the enum, throw here
                // instead of being reported as None or as a generic error.
                default:
                    throw new InvalidEnumArgumentException("Unsupported validation error");
            }
        }
    }
}
