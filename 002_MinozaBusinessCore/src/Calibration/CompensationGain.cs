/*
 * Computes a gain offset for each context that grows linearly with how far its beam delay exceeds
 * the smallest delay, scaled by the compensation gain; delays 1.0, 1.5 and 3.0 with gain 2 give
 * offsets 0, 1 and 4.
 */
using System;

namespace Minoza.BusinessCore.Calibration
{
    public class CompensationGain
    {
        public static CompensationGainResult Calibrate(ICompensationGainInputs inputs)
        {
            var result = new CompensationGainResult(inputs.TargetContextGroup);

            var minimumContextDelay = double.MaxValue;
            foreach (var context in inputs.TargetContextGroup.Contexts)
            {
                minimumContextDelay = Math.Min(minimumContextDelay, context.BeamDelay);
            }

            foreach (var context in inputs.TargetContextGroup.Contexts)
            {
                result.GainOffsets.Add(context.ID, (context.BeamDelay - minimumContextDelay) * inputs.CompensationGain.Value);
            }

            return result;
        }
    }
}
