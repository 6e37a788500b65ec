/*
 * Holds an angle sweep (start angle, stop angle and beam count) and derives the angle step from
 * them. Each property setter calls the change callback given at construction only when the value
 * really changes. Angles must move by at least the tolerance, and the beam count is compared after
 * clipping. Construction and probe defaults write the fields directly, so they never fire the
 * callback.
 */
using BaseUtil.Net.Math;
using Minoza.BusinessCore.PhasedArray;
using Minoza.BusinessCore.Setup.TotalFocusingMethod;
using System;

namespace Minoza.BusinessCore.FullMatrixCapture.VsaFiringLaw
{
    public class VsaFiringLaw : Model.UltrasoundTechnology.TotalFocusingMethod.IEditableVsaFiringLaw
    {
        private readonly int _maximumBeamQuantity;
        private readonly Action _onVsaFiringLawChanged;
        private double _angleStart;
        private double _angleStop;
        private int _beamQuantity;
        /// <summary>
        /// Angle edits closer than 0.1 to the current value are ignored and fire no callback.
        /// </summary>
        private const double Tolerance = 0.1;
        private const int BeamQuantityMinimum = 2;

        public double AngleStart
        {
            get => _angleStart;
            set
            {
                if(Math.Abs(value - _angleStart) < Tolerance)
                {
                    return;
                }
                _angleStart = value;
                _onVsaFiringLawChanged();
            }
        }

        public double AngleStop
        {
            get => _angleStop;
            set
            {
                if (Math.Abs(value - _angleStop) < Tolerance)
                {
                    return;
                }
                _angleStop = value;
                _onVsaFiringLawChanged();
            }
        }

        public int BeamQuantity
        {
            get => _beamQuantity;
            set
            {
                // The value is clipped into the range from 2 to the maximum passed at construction
                // before comparing, so a request that clips to the current count changes nothing.
                var clipped = Clipping.Clip(value, BeamQuantityMinimum, _maximumBeamQuantity);
                if(_beamQuantity == clipped)
                {
                    return;
                }
                _beamQuantity = clipped;
                _onVsaFiringLawChanged();
            }
        }

        /// <summary>
        /// Spacing between neighbouring beams: the defaults 40 to 70 with 7 beams give 30 / 6 = 5;
        /// with the minimum of 2 beams the divisor is 1.
        /// </summary>
        public double AngleStep => (_angleStop - _angleStart) / (_beamQuantity - 1);

        public VsaFiringLaw(int maximumBeamQuantity, Action onVsaFiringLawChanged)
        {
            // Writes the fields directly, so running before the callback is stored raises nothing.
            InitializeForAngleWedge();
            _maximumBeamQuantity = maximumBeamQuantity;
            _onVsaFiringLawChanged = onVsaFiringLawChanged;
        }

        public void SetDefaultParametersFromProbe(IPhasedArrayProbe probe)
        {
            if (probe == null || probe.Wedge == null)
            {
                return;
            }

            // A zero-angle wedge gets a sweep centred on zero, -30 to 30 with step 10; any other
            // wedge gets 40 to 70. A missing probe or wedge keeps the current values.
            if (probe.Wedge.Angle.AreApproximatelyEqual(0))
            {
                InitializeForZeroAngleWedge();
            }
            else
            {
                InitializeForAngleWedge();
            }
        }

        public void ApplySetup(VsaFiringLawSetup newSetup)
        {
            if (newSetup == null)
            {
                return;
            }
            // Goes through the setters, so each changed value fires its own callback, up to three
            // per call, and the beam count is clipped.
            AngleStart = newSetup.AngleStart;
            AngleStop = newSetup.AngleStop;
            BeamQuantity = newSetup.BeamQuantity;
        }

        public VsaFiringLawSetup ExtractSetup()
        {
            // The angle step is exported as a derived value; ApplySetup does not read it back.
            var setup = new VsaFiringLawSetup()
            {
                AngleStart = AngleStart,
                AngleStop = AngleStop,
                AngleStep = AngleStep,
                BeamQuantity = BeamQuantity
            };

            return setup;
        }

        private void InitializeForAngleWedge()
        {
            _angleStart = 40.0;
            _angleStop = 70.0;
            _beamQuantity = 7;
        }

        private void InitializeForZeroAngleWedge()
        {
            _angleStart = -30.0;
            _angleStop = 30.0;
            _beamQuantity = 7;
        }
    }
}
