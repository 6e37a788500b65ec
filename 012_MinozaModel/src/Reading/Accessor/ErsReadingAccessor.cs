/*
 * Computes an ERS value in meters from the echo amplitude, taken from an owned
 * CScanAmplitudeReadingAccessor, and the echo position, taken from the base C-scan data. The two
 * are compared against the distance-gain sizing curve of the selected context. The selected
 * context, its sizing curve and a position conversion factor are cached. A context change
 * refreshes all three in order, and a velocity change refreshes only the factor. Each reading is
 * gated, in turn, by distance-gain sizing calibration, by a minimum amplitude of 10 and by signal
 * detection. ComputeErs then picks a square-root formula for dual probes or a flat-bottom-hole
 * calculation for the other probe types.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;
using Minoza.BusinessCore;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.Display.Colors;
using Minoza.Model.Probe;
using Minoza.Model.Reading.Accessor;
using Minoza.Model.Specimen;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.Sizing;
using UltrasoundFoundation;
using IContext = Minoza.BusinessCore.IContext;
using PathCorrectionType = UltrasoundFoundation.PathCorrectionType;
using AngleCorrectionType = UltrasoundFoundation.AngleCorrectionType;

namespace Minoza.Model.Reading.Accessor
{
    internal class ErsReadingAccessor : CScanPositionReadingAccessor
    {
        /// <summary>
        /// Holds an ERS value with a validity flag. It is built only by ComputeErs, whose invalid
        /// results carry either double.MaxValue or a value judged out of the flat-bottom-hole
        /// range.
        /// </summary>
        protected class ErsResult
        {
            public double Value { get; set; }
            public bool IsValid { get; set; }
        }

        #region Static Class Members
        /// <summary>
        /// Static values shared by every instance and returned as-is for the early exits of
        /// GetReadingValue.
        /// </summary>
        private static readonly ReadingValue NotApplicableReadingValue = new ReadingValue { Value = 0, Status = ReadingStatus.NotApplicable, BackgroundColor = UltrasoundColors.Transparent };
        private static readonly ReadingValue NotDetectedReadingValue = new ReadingValue { Value = 0, Status = ReadingStatus.SignalNotDetected, BackgroundColor = UltrasoundColors.Transparent };
        #endregion

        #region Private Members
        /// <summary>
        /// A separate amplitude accessor owned by this instance. Its source-change event is
        /// forwarded, and it is disposed in Dispose.
        /// </summary>
        private readonly CScanAmplitudeReadingAccessor _cscanAmplitudeReading;
        private readonly IInternalGroup _group;
        private readonly IValueProperty<int> _selectedContextId;
        private IContext _businessContext;
        private IReadOnlySizingCurve _sizingCurve;
        /// <summary>
        /// Multiplies a half-path position in meters before sizing-curve interpolation. It is
        /// recomputed when the context or the velocity changes.
        /// </summary>
        private double _cscanPositionToSizingPositionFactor;
        private readonly IObservableValue<double> _velocity;
        #endregion

        #region Constructors
        public ErsReadingAccessor(ICScanDataAccessor cScanDataAccessor, IInternalGroup group, ReadingType readingType, IValueProperty<double> percentMode)
            : base(cScanDataAccessor, readingType, null, null)
        {
            _cscanAmplitudeReading = new CScanAmplitudeReadingAccessor(cScanDataAccessor, ReadingType.CScanAmplitude, percentMode);
            _group = group;

            _selectedContextId = _group.InternalContexts.ContextSelector.SelectedContextID;
            _selectedContextId.PropertyChanged += OnContextChanged;

            // The context must be resolved before the sizing curve, because UpdateSizingCurve
            // reads _businessContext.
            UpdateBusinessContext();
            UpdateSizingCurve();

            _velocity = _group.BusinessPhasedArrayConventionalGroup.Velocity.TotalVelocity;
            _velocity.PropertyChanged += OnVelocityChanged;

            _cscanAmplitudeReading.ReadingSourceChanged += OnReadingSourceChanged;

            // Runs last because it needs both _velocity and _businessContext to be assigned.
            UpdateConversionFactor();
        }
        #endregion

        #region Public Methods
        public override ReadingValue GetReadingValue()
        {
            if (!_group.CalibrationStates.DistanceGainSizingCalibrated.Value)
            {
                return NotApplicableReadingValue;
            }

            double echoAmplitude;
            CScanData echoPosition;

            ReadingValue cscanResult = _cscanAmplitudeReading.GetReadingValue();
            echoAmplitude = cscanResult.Value;
            echoPosition = CScan;

            // Amplitudes below 10 are not applicable. This test runs before the signal-detected
            // test, so a weak echo reports not applicable even if no signal was detected.
            if (echoAmplitude < 10)
            {
                return NotApplicableReadingValue;
            }

            if (CScan.Status == ReadingStatus.SignalNotDetected)
            {
                return NotDetectedReadingValue;
            }

            // The position value is passed as a half path in meters, which is how ComputeErs and
            // the interpolation treat it.
            var computedErs = ComputeErs(echoPosition.Value, echoAmplitude);
            return new ReadingValue
            {
                Status = computedErs.IsValid ? ReadingStatus.Normal : ReadingStatus.NotApplicable,
                Value = computedErs.Value,
                BackgroundColor = UltrasoundColors.Transparent
            };
        }
        #endregion

        #region Protected/Virtuals Methods
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _cscanAmplitudeReading.ReadingSourceChanged -= OnReadingSourceChanged;

                _selectedContextId.PropertyChanged -= OnContextChanged;
                _velocity.PropertyChanged -= OnVelocityChanged;

                // The inner accessor was created here, so it is disposed here after its event
                // handler is detached.
                _cscanAmplitudeReading.Dispose();
            }
            base.Dispose(disposing);
        }

        protected virtual double RegistrationLevelInMeter()
        {
            return _group.BusinessPhasedArrayConventionalGroup.DgsInfo.RegistrationLevel;
        }

        /// <summary>
        /// This returns false for the single element, single linear array and single matrix array
        /// probes, which ComputeErs sizes by the flat-bottom-hole calculation, and true for the
        /// dual probes (and None), which take the square-root branch.
        /// </summary>
        protected virtual bool ProbeIsDual()
        {
            return _group.InternalProbeAssembly.InternalPulser.ProbeConfiguration != ProbeConfigurationType.SingleElement
                    && _group.InternalProbeAssembly.InternalPulser.ProbeConfiguration != ProbeConfigurationType.SingleLinearArray
                    && _group.InternalProbeAssembly.InternalPulser.ProbeConfiguration != ProbeConfigurationType.SingleMatrixArray;
        }

        protected virtual SizingCurveInterpolationResult InterpolateCurveAmplitudeAtEchoPosition(double echoPositionHalfPathMeter, out double pointAmplitudeInterpolated)
        {
            // The position is scaled by the cached factor before interpolation on a polynomial
            // curve. The interpolated curve amplitude is returned through the out parameter.
            return _sizingCurve.Interpolate(_cscanPositionToSizingPositionFactor * echoPositionHalfPathMeter, CurveType.Polynomial, out pointAmplitudeInterpolated);
        }

        protected virtual double SpecimenWedgeEquivalentHalfPathInMeter()
        {
            return _businessContext.DgsInfo.SpecimenWedgeEquivalentHalfPathInMeter;
        }

        protected virtual double SpecimenNearFieldInMeter()
        {
            return _businessContext.DgsInfo.SpecimenNearFieldInMeter;
        }

        protected virtual double ProbeEffectiveDiameterInInch()
        {
            // A null conventional probe means a phased-array probe. Its two sides are the
            // elevation and the element quantity times the element length, both in inches.
            if (_group.InternalProbeAssembly.InternalPulser.ConventionalBusinessProbe == null)
            {
                return RectangleProbeEffectiveDiameter((float)ConvertMeterToInch(_group.InternalProbeAssembly.InternalPulser.PhasedArrayBusinessProbe.Pulser.Elevation),
                                                        (float)_group.InternalProbeAssembly.InternalPulser.PhasedArrayBusinessProbe.Pulser.PrimaryAxis.ElementQuantity
                                                            * (float)ConvertMeterToInch(_group.InternalProbeAssembly.InternalPulser.PhasedArrayBusinessProbe.Pulser.PrimaryAxis.ElementLength));
            }

            if (_group.InternalProbeAssembly.InternalPulser.ConventionalBusinessProbe.Pulser.RectangularElement != null)
            {
                return RectangleProbeEffectiveDiameter((float)ConvertMeterToInch(_group.InternalProbeAssembly.InternalPulser.ConventionalBusinessProbe.Pulser.RectangularElement.Length),
                                                        (float)ConvertMeterToInch(_group.InternalProbeAssembly.InternalPulser.ConventionalBusinessProbe.Pulser.RectangularElement.Width));
            }

            // A conventional probe without a rectangular element is treated as a round element.
            return CircularProbeEffectiveDiameter();
        }

        private float CircularProbeEffectiveDiameter()
        {
            float probeSideLength = (float)ConvertMeterToInch(_group.InternalProbeAssembly.InternalPulser.ConventionalBusinessProbe.Pulser.RoundElement.Diameter);
            // For example, a 0.5 inch diameter gives 0.475 inch.
            return probeSideLength * 0.95f;
        }

        private static float RectangleProbeEffectiveDiameter(float probeSideALength, float probeSideBLength)
        {
            // Only the longer side counts. For example, sides of 0.5 and 0.25 inch give 0.95 × 0.5
            // = 0.475, and then √(1.3 × 0.475²) ≈ 0.542 inch.
            var probeSideMaxLength = 0.95f * Math.Max(probeSideALength, probeSideBLength);
            return (float)Math.Sqrt(1.3f * probeSideMaxLength * probeSideMaxLength);
        }

        private static double ConvertMeterToInch(double valueInMeter)
        {
            return UnitUtils.Convert(valueInMeter, UnitType.Meter, UnitType.Inch);
        }

        private static double ConvertInchToMeter(double valueInInch)
        {
            return UnitUtils.Convert(valueInInch, UnitType.Inch, UnitType.Meter);
        }

        protected ErsResult ComputeErs(double echoPositionHalfPathMeter, double echoAmplitude)
        {
            // If interpolation is not Valid, the result keeps double.MaxValue and IsValid stays
            // false.
            double emMeter = double.MaxValue;
            bool isValid = false;
            double pointAmplitude;
            var interpolationResult = InterpolateCurveAmplitudeAtEchoPosition(echoPositionHalfPathMeter, out pointAmplitude);
            if (interpolationResult == SizingCurveInterpolationResult.Valid)
            {
                isValid = true;
                // The ratio of the echo amplitude to the curve amplitude at the same position
                // drives both formulas.
                double amplitudeRatio = echoAmplitude / pointAmplitude;

                if (ProbeIsDual())
                {
                    // For example, a registration level of 0.002 m with a ratio of 4 gives 0.002 ×
                    // 2 = 0.004 m.
                    emMeter = RegistrationLevelInMeter() * Math.Sqrt(amplitudeRatio);// in meter
                }
                else
                {
                    float si = (float)ConvertMeterToInch(echoPositionHalfPathMeter); // half path from meter to inch
                    // The ratio is turned into decibels. For example, a ratio of 2 gives about
                    // 6.02 dB and a ratio of 0.5 gives about -6.02 dB.
                    float pointLoss = (float)(20 * Math.Log10(amplitudeRatio));
                    bool isFBHRange;
                    // The half path and the probe diameter go in as inches, while the wedge path,
                    // near field and registration level go in by their meter getters. The inch
                    // result is converted back to meters.
                    emMeter = ConvertInchToMeter(ErsCalculator.CalculateFbh(si, pointLoss, out isFBHRange, (float)ProbeEffectiveDiameterInInch(), SpecimenWedgeEquivalentHalfPathInMeter(), SpecimenNearFieldInMeter(), RegistrationLevelInMeter())); // in meter
                    // A result flagged by CalculateFbh through isFBHRange is marked invalid, even
                    // though interpolation succeeded.
                    isValid = !isFBHRange;
                }
            }

            return new ErsResult
            {
                Value = emMeter,
                IsValid = isValid
            };
        }
        #endregion

        #region Event Handlers
        private void OnReadingSourceChanged(object sender, EventArgs e)
        {
            OnSourceChanged();
        }
        #endregion

        #region Update Methods

        void UpdateBusinessContext()
        {
            // Indexed by the selected context ID, so changing that ID swaps every
            // context-dependent value.
            _businessContext = _group.BusinessPhasedArrayConventionalGroup.Contexts[_selectedContextId.Value];
        }

        void UpdateSizingCurve()
        {
            _sizingCurve = _businessContext.DistanceGainSizing;
        }

        void UpdateConversionFactor()
        {
            // Converts a half path in meters into a half path in millimeters, using the current
            // total velocity and the context's refracted angle, with no angle correction on either
            // side.
            _cscanPositionToSizingPositionFactor = ConversionUtils.GetConversionFactor<double>(UnitType.Meter, PathCorrectionType.Half, AngleCorrectionType.None, UnitType.Millimeter,
                PathCorrectionType.Half, AngleCorrectionType.None, _velocity.Value, UnitType.MeterPerSecond, _businessContext.BeamPositioning.RefractedAngle, UnitType.Degree);
        }

        #endregion

        private void OnContextChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != nameof(IReadOnlyValueProperty<int>.Value))
            {
                return;
            }

            // The order matters: the curve and the factor both read the newly selected context.
            UpdateBusinessContext();
            UpdateSizingCurve();
            UpdateConversionFactor();
        }

        private void OnVelocityChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only Value changes of the total velocity recompute the factor.
            if (e.PropertyName != nameof(IReadOnlyValueProperty<double>.Value))
            {
                return;
            }

            UpdateConversionFactor();
        }
    }
}
