/*
 * Handler signature that receives the kinds of adjustment made to parameters.
 */
using System.Collections.Generic;
using Minoza.Model.Validation;

namespace Minoza.BusinessCore
{
    public delegate void ParameterAdjustedHandler(IEnumerable<AdjustmentType> adjustment);
}
