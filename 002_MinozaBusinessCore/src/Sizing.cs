/*
 * Keeps a group's sizing type and the list of types it may choose from, which depends on its
 * technology, rectification type and formation type. Changes to rectification or formation rebuild
 * that list through EnumerateAvailableSizingTypes. SetSizingType converts curves between
 * TimeCorrectedGain and DistanceAttenuationCorrection across every internal context, or clears all
 * curves when DistanceGainSizing is involved. Only after that does it update Compliance, the
 * stored value and listeners, in that order. Calibration flags sit in the shared calibration state
 * and are cleared or set to match the curves each step leaves behind.
 */
using System;
using System.Collections.Generic;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Builder;
using BaseUtil.Net.Value.Presentation;
using Minoza.BusinessCore.Calibration;
using Minoza.BusinessCore.Calibration.Dac;
using Minoza.BusinessCore.Setup;
using Minoza.Model.Tool;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.Sizing;
using ISizing = Minoza.Model.UltrasoundTechnology.Sizing.ISizing;
using SizingTypeEnum = Minoza.Model.UltrasoundTechnology.Sizing.SizingType;
using Math = System.Math;

namespace Minoza.BusinessCore
{
    /// <remarks>
    /// While it seems like this is yet another wrapper around the wrapper, this type is used to provide
    /// internal methods for this network group.
    /// </remarks>
    internal sealed class Sizing : ISizing, IDisposable
    {
        private readonly Model.UltrasoundTechnology.Technology _groupTechnology;
        private readonly IEnumerable<IInternalContext> _internalContexts;
        private readonly IInternalCalibrationState _calibrationState;
        /// <summary>
        /// Starts at 0 and is owned here, so Dispose releases it.
        /// </summary>
        private readonly ObservableValue<int> _selectedSizingPointIndex;
        private readonly SimpleChoiceProperty<SizingType> _sizingTypeProperty;
        /// <summary>
        /// Invoked only after a sizing type change succeeds, after compliance and the property have
        /// been updated; it may be null.
        /// </summary>
        private readonly Action _onSizingTypeChanged;
        /// <summary>
        /// Passed to the DacValidator when TimeCorrectedGain curves are converted to
        /// DistanceAttenuationCorrection curves.
        /// </summary>
        private readonly IBoundedValue<double> _referenceAmplitude;
        /// <summary>
        /// Its point minimum and maximum gain bound every converted TimeCorrectedGain point, and it
        /// is also handed to the DacValidator.
        /// </summary>
        private readonly ITimeCorrectedGainCapabilities _tcgCapabilities;
        private FormationType _formationType;
        private RectificationType _rectificationType;

        public IObservableValue<int> SelectedSizingPointIndex => _selectedSizingPointIndex;
        public IReadOnlyChoiceProperty<SizingType> SizingType => _sizingTypeProperty;
        public ICompliance Compliance => InternalCompliance;
        internal Compliance InternalCompliance { get; }

        /// <summary>
        /// Backing store behind the choice property's getter and setter lambdas; SetSizingType
        /// writes it directly and then raises the change notification itself.
        /// </summary>
        private SizingType _sizingTypeValue = SizingTypeEnum.TimeCorrectedGain;

        public Sizing(Model.UltrasoundTechnology.Technology groupTechnology,
            IEnumerable<IInternalContext> internalContexts,
            IInternalCalibrationState calibrationState,
            RectificationType rectificationType,
            Action onSizingTypeChanged,
            IBoundedValue<double> referenceAmplitude, 
            ITimeCorrectedGainCapabilities tcgCapabilities,
            FormationType formationType)
        {
            _groupTechnology = groupTechnology;
            _internalContexts = internalContexts;
            _calibrationState = calibrationState;
            _rectificationType = rectificationType;
            _onSizingTypeChanged = onSizingTypeChanged;
            _referenceAmplitude = referenceAmplitude;
            _tcgCapabilities = tcgCapabilities;
            _formationType = formationType;
            _selectedSizingPointIndex = CreateSelectedSizingPointIndexObservableValue();
            _sizingTypeProperty = InitializeSizingTypeProperty();
            // The second argument is true for every technology except FullMatrixCaptureUltrasound.
            // The first argument is the sizing type current at construction, which is
            // TimeCorrectedGain.
            InternalCompliance = new Compliance(_sizingTypeProperty.Value, groupTechnology != Model.UltrasoundTechnology.Technology.FullMatrixCaptureUltrasound);
        }

        public void UpdateRectificationType(RectificationType rectificationType)
        {
            // Returning early on an unchanged value keeps the available list from being pushed
            // again.
            if (_rectificationType == rectificationType)
                return;

            _rectificationType = rectificationType;
            UpdateAvailableSizingTypes();
        }
        
        public void UpdateFormationType(FormationType formationType)
        {
            // Formation type only affects the list for ConventionalUltrasound, yet any change
            // still rebuilds the list for every technology.
            if (_formationType == formationType)
                return;

            _formationType = formationType;
            UpdateAvailableSizingTypes();
        }
        
        public void Dispose()
        {
            _selectedSizingPointIndex.Dispose();
            InternalCompliance.Dispose();
        }

        private void UpdateAvailableSizingTypes()
        {
            var availableValues = EnumerateAvailableSizingTypes();
            // The sequence is lazy, so an unsupported technology only throws here, when the
            // property enumerates it.
            _sizingTypeProperty.ChangeAvailableValues(availableValues);
        }

        private static ObservableValue<int> CreateSelectedSizingPointIndexObservableValue()
        {
            return new ObservableValueBuilder<int>(nameof(Sizing)).SetValue(0).BuildResult(nameof(SelectedSizingPointIndex));
        }

        private SimpleChoiceProperty<SizingType> InitializeSizingTypeProperty()
        {
            var availableValues = EnumerateAvailableSizingTypes();
            // The last argument makes the property always report that it can be changed.
            return new SimpleChoiceProperty<SizingType>(() => _sizingTypeValue, value =>
            {
                _sizingTypeValue = value;
            }, availableValues, () => true);
        }

        /// <summary>
        /// Iterator that yields in order. PhasedArrayUltrasound gives TimeCorrectedGain, then
        /// DistanceAttenuationCorrection, then DistanceGainSizing only when some rectification is
        /// set. ConventionalUltrasound adds the further rule that the formation is not
        /// CouplingCheck. FullMatrixCaptureUltrasound gives only TimeCorrectedGain.
        /// </summary>
        private IEnumerable<SizingType> EnumerateAvailableSizingTypes()
        {
            switch (_groupTechnology)
            {
                case Model.UltrasoundTechnology.Technology.PhasedArrayUltrasound:
                    yield return SizingTypeEnum.TimeCorrectedGain;
                    yield return SizingTypeEnum.DistanceAttenuationCorrection;
                    if (_rectificationType != RectificationType.NoRectification)
                    {
                        yield return SizingTypeEnum.DistanceGainSizing;
                    }
                    break;
                case Model.UltrasoundTechnology.Technology.ConventionalUltrasound:
                    yield return SizingTypeEnum.TimeCorrectedGain;
                    yield return SizingTypeEnum.DistanceAttenuationCorrection;
                    if (_rectificationType != RectificationType.NoRectification && _formationType!=FormationType.CouplingCheck)
                    {
                        yield return SizingTypeEnum.DistanceGainSizing;
                    }
                    break;
                case Model.UltrasoundTechnology.Technology.FullMatrixCaptureUltrasound:
                    yield return SizingTypeEnum.TimeCorrectedGain;
                    break;
                default:
                    throw new NotSupportedException($"Invalid or unsupported group technology '{_groupTechnology}'.");
            }
        }

        public SizingTypeChangeResult SetSizingType(SizingType sizingType)
        {
            var currentSizingType = _sizingTypeProperty.Value;
            var conversionResult = SizingTypeChangeResult.Success;
            // Only these two exact transitions convert curves. Any other pair that leaves out
            // DistanceGainSizing, such as choosing the current type again or leaving None, skips
            // every branch and counts as Success.
            if (currentSizingType == SizingTypeEnum.DistanceAttenuationCorrection && sizingType == SizingTypeEnum.TimeCorrectedGain)
            {
                conversionResult = ConvertDacToTcg();
            }
            else if (currentSizingType == SizingTypeEnum.TimeCorrectedGain && sizingType == SizingTypeEnum.DistanceAttenuationCorrection)
            {
                conversionResult = ConvertTcgToDac();
            }
            else if (currentSizingType == SizingTypeEnum.DistanceGainSizing || sizingType == SizingTypeEnum.DistanceGainSizing)
            {
                // Leaving or entering DistanceGainSizing cannot carry curves over. It is refused
                // while the current type is calibrated, and nothing is cleared in that case.
                if (IsCurrentSizingCalibrated())
                {
                    return SizingTypeChangeResult.DgsConversionNotPossible;
                }
                // Every curve kind is wiped in every context, not just the current one, so no
                // stale curve survives the switch.
                foreach (var context in _internalContexts)
                {
                    context.SetTimeCorrectedGainCurve(null);
                    context.EditableDacCurve.Clear();
                    context.ClearDistanceGainSizingPoints();
                }

                // Only the TimeCorrectedGain and DistanceAttenuationCorrection flags are cleared
                // here; the DistanceGainSizing calibration flag is left as it was.
                _calibrationState.ClearTimeCorrectedGainCalibration();
                _calibrationState.ClearDistanceAttenuationCorrectionCalibration();
            }

            if (conversionResult == SizingTypeChangeResult.Success)
            {
                // Compliance is told before the stored value changes and before listeners run. On
                // a failed conversion none of these three steps happen and the old type stays.
                InternalCompliance.OnSizingTypeChanged(sizingType);
                _sizingTypeValue = sizingType;
                _sizingTypeProperty.NotifyValuePropertyChanged();
                _onSizingTypeChanged?.Invoke();
            }

            return conversionResult;
        }

        private bool IsCurrentSizingCalibrated()
        {
            // None counts as not calibrated, and any other unlisted value throws.
            switch (_sizingTypeProperty.Value)
            {
                case SizingTypeEnum.TimeCorrectedGain:
                    return _calibrationState.TimeCorrectedGainCalibrated.Value;
                case SizingTypeEnum.DistanceAttenuationCorrection:
                    return _calibrationState.DistanceAttenuationCorrectionCalibrated.Value;
                case SizingTypeEnum.DistanceGainSizing:
                    return _calibrationState.DistanceGainSizingCalibrated.Value;
                case SizingTypeEnum.None:
                    return false;
                default:
                    throw new InvalidOperationException($"Invalid or unsupported sizing type {_sizingTypeProperty.Value}.");
            }
        }

        /// <summary>
        /// Clears only the curves and calibration flag that belong to the current sizing type. For
        /// DistanceGainSizing it also resets each context's gain offset.
        /// </summary>
        public void ResetCurrentSizingCurve()
        {
            var currentSizingType = _sizingTypeProperty.Value;
            switch (currentSizingType)
            {
                case SizingTypeEnum.TimeCorrectedGain:
                    foreach (var context in _internalContexts)
                    {
                        context.SetTimeCorrectedGainCurve(null);
                    }

                    _calibrationState.ClearTimeCorrectedGainCalibration();
                    break;
                case SizingTypeEnum.DistanceAttenuationCorrection:
                    foreach (var context in _internalContexts)
                    {
                        context.EditableDacCurve.Clear();
                    }

                    _calibrationState.ClearDistanceAttenuationCorrectionCalibration();
                    break;
                case SizingTypeEnum.DistanceGainSizing:
                    foreach (var context in _internalContexts)
                    {
                        context.ClearDistanceGainSizingPoints();
                        context.ResetGainOffset();
                    }

                    _calibrationState.ClearDistanceGainSizingCalibration();
                    break;
                case SizingTypeEnum.None:
                    break;
                default:
                    throw new InvalidOperationException($"Invalid or unsupported sizing type {_sizingTypeProperty.Value}.");
            }
        }

        private SizingTypeChangeResult ConvertDacToTcg()
        {
            // Every context is converted first, and the results are applied only if all succeed,
            // so a failure partway leaves no context changed. Results are keyed by context ID, so
            // a duplicate ID makes Add throw, and both loops must see the same contexts.
            var convertedSetups = new Dictionary<uint, SizingCurveSetup>();
            foreach (var context in _internalContexts)
            {
                var currentSetup = context.EditableDacCurve.ExtractSetup();
                var convertResult = ConvertSizingCurveSetup(currentSetup, ConvertDacToTcgSizingPointSetup,
                    out var converted);
                if (convertResult != SizingTypeChangeResult.Success)
                {
                    return convertResult;
                }

                convertedSetups.Add(context.ID, converted);
            }

            var tcgCalibrated = false;
            foreach (var context in _internalContexts)
            {
                var curveSetup = convertedSetups[context.ID];
                context.ApplyTcgSetup(curveSetup);
                // The DistanceAttenuationCorrection curve is emptied after its converted copy has
                // been applied as the TimeCorrectedGain setup.
                context.EditableDacCurve.Clear();

                // The group is marked calibrated for TimeCorrectedGain if at least one context
                // ends up with a non-empty curve.
                tcgCalibrated |= !TimeCorrectedGainCurve.IsEmptyCurve(context.TimeCorrectedGainCurve.Value);
            }

            _calibrationState.ClearDistanceAttenuationCorrectionCalibration();
            _calibrationState.SetTimeCorrectedGainCalibrated(tcgCalibrated);

            return SizingTypeChangeResult.Success;
        }

        private SizingTypeChangeResult ConvertTcgToDac()
        {
            // Uses the same convert-all-then-apply scheme as ConvertDacToTcg, so one failing point
            // stops the switch before any context is touched.
            var convertedSetups = new Dictionary<uint, SizingCurveSetup>();
            foreach (var context in _internalContexts)
            {
                var currentSetup = context.ExtractTcgSetup();
                var convertResult = ConvertSizingCurveSetup(currentSetup, ConvertTcgToDacSizingPointSetup,
                    out var converted);
                if (convertResult != SizingTypeChangeResult.Success)
                {
                    return convertResult;
                }

                convertedSetups.Add(context.ID, converted);
            }

            var dacCalibrated = false;
            // A single validator, built from the TimeCorrectedGain limits and the reference
            // amplitude, checks every context's new DistanceAttenuationCorrection curve.
            var dacValidator = new DacValidator(_tcgCapabilities, _referenceAmplitude);
            foreach (var context in _internalContexts)
            {
                var curveSetup = convertedSetups[context.ID];
                context.EditableDacCurve.ApplySetup(curveSetup, dacValidator);
                context.SetTimeCorrectedGainCurve(null);

                // The group counts as calibrated for DistanceAttenuationCorrection if any
                // context's curve differs from the default curve.
                dacCalibrated |= !context.EditableDacCurve.IsDefaultCurve();
            }

            _calibrationState.ClearTimeCorrectedGainCalibration();
            _calibrationState.SetDistanceAttenuationCorrectionCalibrated(dacCalibrated);

            return SizingTypeChangeResult.Success;
        }

        /// <summary>
        /// The point index is passed along so a converter can apply a rule to the first point only.
        /// </summary>
        private delegate SizingTypeChangeResult
            ConvertSizingPointSetupDelegate(int pointIndex, SizingPointSetup sizingPointSetup,
                out SizingPointSetup convertedSizingPointSetup);

        private static SizingTypeChangeResult ConvertSizingCurveSetup(SizingCurveSetup sizingCurveSetup,
            ConvertSizingPointSetupDelegate convertPoint, out SizingCurveSetup convertedSizingCurveSetup)
        {
            // The section index is copied unchanged. Points are converted in order and added one
            // by one, so on failure the out curve holds only the points that converted before it.
            convertedSizingCurveSetup = new SizingCurveSetup
            {
                SectionIndex = sizingCurveSetup.SectionIndex
            };
            for (var i = 0; i < sizingCurveSetup.Points.Count; i++)
            {
                var point = sizingCurveSetup.Points[i];
                var convertResult = convertPoint.Invoke(i, point, out var converted);
                if (convertResult != SizingTypeChangeResult.Success)
                {
                    return convertResult;
                }

                convertedSizingCurveSetup.Points.Add(converted);
            }

            return SizingTypeChangeResult.Success;
        }

        private SizingTypeChangeResult ConvertDacToTcgSizingPointSetup(int pointIndex, SizingPointSetup dacPointSetup,
            out SizingPointSetup convertedDacPointSetup)
        {
            // The inverse amplitude becomes the compensating gain. A point value of 1.0 gives
            // ratio 1, which is 0 dB.
            var gainRatio = 1.0 / dacPointSetup.Value;
            var gainDb = BaseUtil.Net.Unit.UnitUtils.Convert(gainRatio, BaseUtil.Net.Unit.UnitType.AmplitudeRatio,
                BaseUtil.Net.Unit.UnitType.Decibel);
            // The gain is rounded to one decimal before clipping, so the comparisons below use the
            // rounded value.
            gainDb = Math.Round(gainDb, 1);
            // The point is clipped to the range the TimeCorrectedGain hardware supports. For
            // example, with a maximum of 24 dB, a computed 30.0 dB is stored as 24 and the method
            // reports CompensationGainTooHigh.
            var clippedGain = BaseUtil.Net.Math.Clipping.Clip(gainDb, _tcgCapabilities.PointMinimumGain,
                _tcgCapabilities.PointMaximumGain);

            // The out value is filled with the clipped gain even when the method reports a
            // failure.
            convertedDacPointSetup = new SizingPointSetup
            {
                Time = dacPointSetup.Time,
                Value = clippedGain
            };

            if (gainDb > clippedGain)
                return SizingTypeChangeResult.CompensationGainTooHigh;
            if (gainDb < clippedGain)
                return SizingTypeChangeResult.CompensationGainTooLow;
            return SizingTypeChangeResult.Success;
        }

        private static SizingTypeChangeResult ConvertTcgToDacSizingPointSetup(int pointIndex,
            SizingPointSetup tcgPointSetup, out SizingPointSetup convertedTcgPointSetup)
        {
            // Converts the point's decibel gain to an amplitude ratio; the variable keeps the name
            // gainDb, but after this call it holds a ratio.
            var gainDb = BaseUtil.Net.Unit.UnitUtils.Convert(tcgPointSetup.Value, BaseUtil.Net.Unit.UnitType.Decibel,
                BaseUtil.Net.Unit.UnitType.AmplitudeRatio);
            // Inverting the ratio turns a compensating gain back into a relative curve amplitude.
            var gainRatio = 1.0 / gainDb;

            convertedTcgPointSetup = new SizingPointSetup
            {
                Time = tcgPointSetup.Time,
                Value = gainRatio
            };

            // The first curve point must have a ratio of 1 within 1e-11, which is a
            // TimeCorrectedGain value of 0 dB. Otherwise the whole conversion is refused with
            // InvalidFirstDacPointAmplitude.
            if (pointIndex == 0 && BaseUtil.Net.Math.Comparison.AreNotEqual(gainDb, 1, 0.00000000001))
            {
                return SizingTypeChangeResult.InvalidFirstDacPointAmplitude;
            }

            return SizingTypeChangeResult.Success;
        }
    }
}
