/*
 * Calculates beams from generation parameters, returning a list of delay calculation errors. It
 * also configures a context group from those parameters.
 */
using System.Collections.Generic;
using Minoza.Model;

namespace Minoza.BusinessCore.FocalLaws
{
    public interface IBeamGenerator
    {
        List<DelayCalculatorError> Calculate(ICommonBeamGenerationParameters beamGenerationParameters, bool calculateDelays = true);
        void Configure(ICommonBeamGenerationParameters beamGenerationParameters, IPhasedArrayConventionalContextGroup contextGroup);
    }
}
