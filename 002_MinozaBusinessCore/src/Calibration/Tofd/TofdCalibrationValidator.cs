/*
 * Checks TOFD calibration candidates against the bounds of the live group and probe parameters.
 * PlateTofdCalibrations uses these checks before anything is applied.
 */
using System.Linq;
using BaseUtil.Net.Value;
using Minoza.BusinessCore.Conventional;

namespace Minoza.BusinessCore.Calibration.Tofd
{
    public class TofdCalibrationValidator : ITofdCalibrationValidator
    {
        private readonly IPhasedArrayConventionalContextGroup _targetGroup;
        private readonly IConventionalProbeAssemblyParameters _probeAssemblyParameters;

        public TofdCalibrationValidator(IPhasedArrayConventionalContextGroup targetGroup,
            IConventionalProbeAssemblyParameters probeAssemblyParameters)
        {
            _targetGroup = targetGroup;
            _probeAssemblyParameters = probeAssemblyParameters;
        }

        public bool IsWedgeDelayValid(double delay)
        {
            // Only the first context's limits are used; First throws if the group has no context.
            IContext context = _targetGroup.Contexts.First();
            double minimum = context.BeamDelayMinimum;
            double maximum = context.BeamDelayMaximum;
            // The bounds are inclusive: a delay equal to the minimum or the maximum passes.
            if (delay < minimum)
            {
                return false;
            }
            if (delay > maximum)
            {
                return false;
            }
            return true;
        }

        public bool IsProbeCenterSeparationValid(double probeCenterSeparation)
        {
            // Defers to the bounded value's own range test for the separation.
            return !_probeAssemblyParameters.ProbeCenterSeparation.IsValueOutOfBound(probeCenterSeparation);
        }

        public bool IsVelocityValid(double velocity)
        {
            // Checks the group's total velocity range in the same way.
            return !_targetGroup.Velocity.TotalVelocity.IsValueOutOfBound(velocity);
        }
    }
}
