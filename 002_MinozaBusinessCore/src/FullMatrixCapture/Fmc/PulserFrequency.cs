/*
 * Keeps the pulser frequency and its pulse width as two read-only bounded values, bounded by the
 * FMC capabilities' pulse-width interval. By default the pulse width follows the frequency as half
 * its period, rounded to the capability resolution. A loaded setup can set the width directly only
 * when the instance is not limited by capabilities. The frequency is set first on every path
 * because the width is derived from it.
 */
using BaseUtil.Net.Math;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Builder;
using Minoza.BusinessCore.Capabilities;
using Minoza.BusinessCore.Setup.TotalFocusingMethod;
using System;

namespace Minoza.BusinessCore.FullMatrixCapture.Fmc
{
    internal class PulserFrequency
    {
        private readonly FullMatrixCaptureTechnologyCapabilities _fmcCapabilities;
        private readonly BoundedValue<double> _pulserFrequency;
        private readonly BoundedValue<double> _pulseWidth;
        /// <summary>
        /// When true, loaded setups cannot choose their own pulse width; it is derived from the
        /// frequency instead.
        /// </summary>
        private readonly bool _isLimitedByCaps;

        public IBoundedValue<double> PulseWidth => _pulseWidth;

        public IBoundedValue<double> Frequency => _pulserFrequency;

        public PulserFrequency(FullMatrixCaptureTechnologyCapabilities fmcCapabilities, double probeFrequencyInHertz, bool isLimitedByCaps)
        {
            _fmcCapabilities = fmcCapabilities;
            _isLimitedByCaps = isLimitedByCaps;
            var hertzToMicroSecondUnitConverter = new UnitConverter<double>(UnitType.Microsecond, UnitType.Second);
            var pulseWidthIntervalCapability = _fmcCapabilities.PulseWidthInterval;
            // Frequency bounds are the frequencies whose half period equals the width bounds, so
            // the longest width gives the lowest frequency: a 100 ns width maps to 0.5 / 1e-7 s =
            // 5 MHz.
            _pulserFrequency = new BoundedValueBuilder<double>(BuilderText.Constructor).SetUnitType(UnitType.Hertz).SetFullBoundary(0.5 / pulseWidthIntervalCapability.UpperBoundary, 0.5 / pulseWidthIntervalCapability.LowerBoundary).SetValue(probeFrequencyInHertz).SetReadOnly(true).BuildResult(nameof(_pulserFrequency));
            // The initial value at the lower width bound is replaced right away by the derived
            // width at the end of the constructor.
            _pulseWidth = new BoundedValueBuilder<double>(BuilderText.Constructor).SetFullBoundary(hertzToMicroSecondUnitConverter.Convert(pulseWidthIntervalCapability.LowerBoundary), hertzToMicroSecondUnitConverter.Convert(pulseWidthIntervalCapability.UpperBoundary)).SetValue(hertzToMicroSecondUnitConverter.Convert(pulseWidthIntervalCapability.LowerBoundary)).SetUnitType(UnitType.Microsecond).SetFixedResolution(hertzToMicroSecondUnitConverter.Convert(_fmcCapabilities.PulseWidthResolution)).SetReadOnly(true).BuildResult(nameof(_pulseWidth));

            SetPulseWidthToHalfInverseOfProbeFrequency();
        }

        public void ApplySetup(FullMatrixCaptureSettingsSetup newSetup)
        {
            _pulserFrequency.SetValue(newSetup.PulserFrequency);
            if(_isLimitedByCaps)
            {
                SetPulseWidthToHalfInverseOfProbeFrequency();
            }
            else
            { 
                _pulseWidth.SetValue(newSetup.PulseWidth);
            }
        }

        public void UpdatePulserFrequency(double pulserFrequency)
        {
            _pulserFrequency.SetValue(pulserFrequency);
            SetPulseWidthToHalfInverseOfProbeFrequency();
        }

        private void SetPulseWidthToHalfInverseOfProbeFrequency()
        {
            var hertzToMicroSecondUnitConverter = new UnitConverter<double>(UnitType.Microsecond, UnitType.Second);
            // Half the period in seconds, converted to microseconds and rounded to the resolution:
            // a 5 MHz frequency gives 1 / 5e6 / 2 = 1e-7 s, that is 0.1 µs.
            _pulseWidth.SetValue(Rounding.RoundToResolutionLikeMXU42(hertzToMicroSecondUnitConverter.Convert(1d / _pulserFrequency.Value / 2d), hertzToMicroSecondUnitConverter.Convert(_fmcCapabilities.PulseWidthResolution)));
        }
    }
}
