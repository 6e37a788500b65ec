namespace Minoza.BusinessCore
{
    using Minoza.Model.Validation;
    using System.Collections.Generic;

    /// <summary>
    /// A delegate type that defines the parameter adjustment event handler.
    /// </summary>
    /// <param name="adjustment">The adjustments.</param>
    public delegate void ParameterAdjustedHandler(IEnumerable<AdjustmentType> adjustment);
}
