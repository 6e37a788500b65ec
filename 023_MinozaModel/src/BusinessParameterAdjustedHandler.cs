/*
 * Delegate type that hands its handlers a sequence of Validation.AdjustmentType values.
 */
using System.Collections.Generic;

namespace Minoza.Model
{
	public delegate void BusinessParameterAdjustedHandler(IEnumerable<Validation.AdjustmentType> adjustment);
}
