/*
 * Applies TOFD calibration results to a group under analysis, writing through data programming
 * instead of the group's own properties. After each write it calls the notifier, so listeners
 * refresh the beam delay, the A-scan start and, once both are set, the pipeline. The new A-scan
 * start is rounded to the device's A-scan time resolution.
 */
using BaseUtil.Net.Math;
using BaseUtil.Net.Unit;
using Minoza.BusinessCore.Capabilities;
using Minoza.BusinessCore.Conventional;
using Minoza.BusinessCore.Programming;

namespace Minoza.BusinessCore.Calibration.Tofd
{
    internal class AnalysisTofdCalibrable : ITofdCalibrable
    {
        private readonly PhasedArrayConventionalContextGroup _targetGroup;
        private readonly IConventionalProbeAssemblyParameters _probeAssemblyParameters;
        private readonly IDataProgramming _dataProgramming;
        private readonly IUtPaGroupNotifier _utPaGroupNotifier;
        private readonly double _aScanTimeResolutionInMicroseconds;

        public AnalysisTofdCalibrable(PhasedArrayConventionalContextGroup targetGroup,
            IConventionalProbeAssemblyParameters probeAssemblyParameters, IDataProgramming dataProgramming,
            DeviceCapabilities deviceCapabilities, IUtPaGroupNotifier notifier)
        {
            _targetGroup = targetGroup;
            _probeAssemblyParameters = probeAssemblyParameters;
            _dataProgramming = dataProgramming;
            _utPaGroupNotifier = notifier;
            // The device reports its resolution in seconds; it is kept in microseconds to match
            // the offsets passed to OffsetAScanStart.
            _aScanTimeResolutionInMicroseconds = UnitUtils.Convert(deviceCapabilities.AscanTimeResolution, UnitType.Second, UnitType.Microsecond);
        }

        public void ApplyWedgeDelayCalibration(double delayInMicroseconds, double delayDifferenceInMicroseconds)
        {
            SetContextBeamDelay(delayInMicroseconds);
            OffsetAScanStart(delayDifferenceInMicroseconds);
            // The pipeline is notified only after both the delay and the start have changed.
            _utPaGroupNotifier.NotifyPipeline();
        }

        public void ApplyProbeCenterSeparationCalibration(double pcsInMeter)
        {
            // Converts meters into whatever unit the parameter holds, so 0.05 m becomes 50 when
            // that unit is millimeters (factor 1000).
            double conversionFromMelterToDisplayUnit = UnitUtils.GetConversionFactor(UnitType.Meter, _probeAssemblyParameters.ProbeCenterSeparation.Unit);
            _probeAssemblyParameters.ProbeCenterSeparation.Value = pcsInMeter * conversionFromMelterToDisplayUnit;
        }

        private void OffsetAScanStart(double offsetInMicroseconds)
        {
            GroupIdentifier groupIdentifier = _targetGroup.GroupIdentifier;
            // Only context 0 is calibrated.
            uint contextIndex = 0;
            // The programmed start minus the offset is rounded to the resolution. For example,
            // 10.0 µs minus 0.3 µs gives 9.7 µs before rounding.
            double newStart = Rounding.RoundToResolutionLikeMXU42(
                _dataProgramming.Configuration.AScan.GetProgrammedAScanStart(groupIdentifier, contextIndex) - offsetInMicroseconds,
                _aScanTimeResolutionInMicroseconds);
            _dataProgramming.Configuration.AScan.SetProgrammedAScanStart(groupIdentifier, contextIndex, newStart);
            // The requested start is read back from the programmed one, so both hold the same
            // rounded value.
            _dataProgramming.Configuration.AScan.SetRequestedAScanStart(groupIdentifier, contextIndex,
                _dataProgramming.Configuration.AScan.GetProgrammedAScanStart(groupIdentifier, contextIndex));

            _utPaGroupNotifier.NotifyStart();
        }

        private void SetContextBeamDelay(double delay)
        {
            // The delay goes to context 0, which is the same context OffsetAScanStart shifts.
            _dataProgramming.SetBeamDelay(_targetGroup.GroupIdentifier, 0, delay);

            _utPaGroupNotifier.NotifyBeamDelay();
        }
    }
}
