/*
 * Applies TOFD calibration results to a live acquisition group. For wedge delay it sets the beam
 * delay of the group's first context, then shifts the A-scan window start by the delay difference.
 * For probe center separation it writes the value in meters through GeometryUtils, which handles
 * the parameter's own unit.
 */
using System.Linq;
using BaseUtil.Net.Unit;
using Minoza.BusinessCore.Conventional;

namespace Minoza.BusinessCore.Calibration.Tofd
{
    public class AcquisitionTofdCalibrable : ITofdCalibrable
    {
        private readonly IPhasedArrayConventionalContextGroup _targetGroup;
        private readonly IConventionalProbeAssemblyParameters _probeAssemblyParameters;

        public AcquisitionTofdCalibrable(IPhasedArrayConventionalContextGroup targetGroup, IConventionalProbeAssemblyParameters probeAssemblyParameters)
        {
            _targetGroup = targetGroup;
            _probeAssemblyParameters = probeAssemblyParameters;
        }

        public void ApplyWedgeDelayCalibration(double delayInMicroseconds, double delayDifferenceInMicroseconds)
        {
            // The beam delay is written before the window shift, and both use the values computed
            // by the caller.
            SetContextBeamDelay(delayInMicroseconds);
            OffsetAScanStart(delayDifferenceInMicroseconds);
        }

        public void ApplyProbeCenterSeparationCalibration(double pcsInMeter)
        {
            GeometryUtils.SetValueFrom(_probeAssemblyParameters.ProbeCenterSeparation, pcsInMeter, UnitType.Meter);
        }

        private void OffsetAScanStart(double offsetInMicroseconds)
        {
            double offsetInTenthOfNs = UnitUtils.Convert(offsetInMicroseconds, UnitType.Microsecond, UnitType.TenthOfNanosecond);
            // Moves the start earlier by the delay difference so the echoes keep their screen
            // position. The cast to long truncates toward zero, so 1.9 tenths of a ns becomes 1.
            _targetGroup.AScanWindow.SetInTime(_targetGroup.AScanWindow.StartInTime.Value - (long)offsetInTenthOfNs,
                _targetGroup.AScanWindow.RangeInTime.Value, _targetGroup.AScanWindow.ScaleFactor, null);
        }

        private void SetContextBeamDelay(double delay)
        {
            // Only the first context is updated; First throws if the group has no context.
            _targetGroup.Contexts.First().BeamDelay = delay;
        }
    }
}
