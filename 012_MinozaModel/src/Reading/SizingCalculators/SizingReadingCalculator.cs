/*
 * Base for sizing reading calculators. It keeps the business context, the gain correction and the
 * position conversion factor up to date through property-change subscriptions, so that a
 * subclass's Calculate reads current values. For FMC the context follows the current TFM column.
 * Otherwise it follows the selected context ID, and velocity drives the conversion factor.
 * Subclasses supply Calculate and UpdateSizingCurve; they call UpdateSizingCurve once themselves,
 * and the base calls it again on every context change. Dispose removes the subscriptions the
 * constructor added.
 */
using System.Collections.Generic;
using BaseUtil.Net.Extensions;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;
using Minoza.BusinessCore;
using Minoza.BusinessCore.FullMatrixCapture;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.Sizing;
using IContext = Minoza.BusinessCore.IContext;

namespace Minoza.Model.Reading.SizingCalculators
{
    public abstract class SizingReadingCalculator : ISizingReadingCalculator
    {
        private readonly IReadOnlyList<IContext>           _contextList;
        private readonly IReadOnlyList<ITotalFocusingMethodContext> _contextListTfm;
        private readonly IObservableValue<double>          _velocity;
        private readonly IValueProperty<int>               _selectedContextId;
        private readonly UnitType                          _readingUnitType;
        private readonly IAmplitudeSettings                _amplitudeSettings;
        private readonly IInternalGroup                    _group;
        private readonly bool                              _isGainCorrectionActivated;

        public double ReadingValue { get; protected set; }

        /// <summary>
        /// Stays NotApplicable until a subclass's Calculate sets it.
        /// </summary>
        public ReadingStatus ReadingStatus { get; protected set; } = ReadingStatus.NotApplicable;

        protected IContext BusinessContext { get; private set; }
        protected ITotalFocusingMethodContext TfmContext { get; private set; }
        protected double CscanPositionToSizingPositionFactor { get; private set; }

        protected IReadOnlyChoiceProperty<CurveType> CurveType { get; }

        protected double GainCorrection { get; private set; }

        /// <summary>
        /// For FMC, TfmContext is set only when the business group is a TFM context group, and
        /// neither the velocity nor the conversion factor is initialized. For other technologies,
        /// BusinessContext is taken from the context list at the selected ID. The amplitude
        /// settings must be assigned before UpdateGainCorrection reads them, and BusinessContext
        /// and velocity before UpdateConversionFactor.
        /// </summary>
        internal SizingReadingCalculator(UnitType readingUnitType, IInternalGroup group, bool useGainCorrection)
        {
            group.ThrowIfNull("group");
            _group = group;
            _readingUnitType = readingUnitType;

            var technology = group.GroupTechnology.Value;
            if (technology == Technology.FullMatrixCaptureUltrasound)
            {
                _contextListTfm = (group.BusinessGroup as ITotalFocusingMethodContextGroup)?.Contexts;
                _group.FormationSettings.TotalFocusingMethod.Value.CurrentColumnIndexChanged += OnCurrentContextChanged;
                if (_contextListTfm != null)
                {
                    TfmContext = _contextListTfm[group.FormationSettings.TotalFocusingMethod.Value.CurrentColumnIndex];
                }
            }
            else
            {
                _contextList = group.BusinessPhasedArrayConventionalGroup.Contexts;
                InitializeSelectedContextId(group, out _selectedContextId);
                BusinessContext = _contextList[_selectedContextId.Value];
            }

            CurveType = group.Sizing.Compliance.CurveType;

            InitializeAmplitudeSettings(group, out _amplitudeSettings);

            _isGainCorrectionActivated = useGainCorrection;
            UpdateGainCorrection();

            if (technology != Technology.FullMatrixCaptureUltrasound)
            {
                InitializeVelocity(group, out _velocity);
                UpdateConversionFactor();
            }
        }

        public abstract void Calculate(double positionReadingValue, double cscanAmplitudePercent);

        /// <summary>
        /// Mirrors the constructor's subscriptions. The FMC unsubscription is skipped when
        /// FormationSettings is null.
        /// </summary>
        public virtual void Dispose()
        {
            if (_selectedContextId != null)
            {
                _selectedContextId.PropertyChanged -= OnContextChanged;
            }

            if (_group.FormationSettings != null && _group.GroupTechnology.Value == Technology.FullMatrixCaptureUltrasound)
			{
				_group.FormationSettings.TotalFocusingMethod.Value.CurrentColumnIndexChanged -= OnCurrentContextChanged;
			}

            if (_velocity != null)
            {
                _velocity.PropertyChanged -= OnVelocityChanged;
            }

            if (_amplitudeSettings != null)
            {
                _amplitudeSettings.IsReferenceGainActivated.PropertyChanged -= AdjustmentGainPropertyChanged;
                _amplitudeSettings.AdjustmentGain          .PropertyChanged -= AdjustmentGainPropertyChanged;
            }
        }

        /// <summary>
        /// Percent units give a plain difference, for example 70 and 64 give 6. Any other unit
        /// gives the decibel gain between the two amplitudes.
        /// </summary>
        protected double CalculateReadingValue(double amplitudePercent, double referenceAmplitudePercent)
        {
            if (_readingUnitType == UnitType.Percent)
            {
                return amplitudePercent - referenceAmplitudePercent;
            }

            return Decibel.CalculateGain(amplitudePercent, referenceAmplitudePercent);
        }

        private void InitializeSelectedContextId(IInternalGroup group, out IValueProperty<int> selectedContextId)
        {
            selectedContextId = group.InternalContexts.ContextSelector.SelectedContextID;
            selectedContextId.PropertyChanged += OnContextChanged;
        }

        private void InitializeVelocity(IInternalGroup group, out IObservableValue<double> velocity)
        {
            velocity = group.BusinessPhasedArrayConventionalGroup.Velocity.TotalVelocity;
            velocity.PropertyChanged += OnVelocityChanged;
        }

        protected abstract void UpdateSizingCurve();

        private void UpdateBusinessContext(IContext businessContext)
        {
            BusinessContext = businessContext;
        }

        private void UpdateTfmContext(ITotalFocusingMethodContext tfmContext)
        {
            TfmContext = tfmContext;
        }

        /// <summary>
        /// Converts from half path to full path with no angle correction, using the current
        /// velocity and the refracted angle of the current business context.
        /// </summary>
        private void UpdateConversionFactor()
        {
            CscanPositionToSizingPositionFactor = UltrasoundFoundation.ConversionUtils.GetConversionFactor(UnitType.Millimeter,
                UltrasoundFoundation.PathCorrectionType.Half,
                UltrasoundFoundation.AngleCorrectionType.None,
                UnitType.Millimeter,
                UltrasoundFoundation.PathCorrectionType.Full,
                UltrasoundFoundation.AngleCorrectionType.None,
                _velocity.Value, UnitType.MeterPerSecond, BusinessContext.BeamPositioning.RefractedAngle,
                UnitType.Degree);
        }

        /// <summary>
        /// Only changes to "Value" matter. The context is replaced first, because the curve and the
        /// refracted angle are read from it.
        /// </summary>
        private void OnContextChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName != @"Value")
            {
                return;
            }

            UpdateBusinessContext(_contextList[_selectedContextId.Value]);
            UpdateSizingCurve();
            UpdateConversionFactor();
        }

        /// <summary>
        /// Only the TFM context and the curve are refreshed; this path never touches the conversion
        /// factor.
        /// </summary>
        private void OnCurrentContextChanged()
        {
            UpdateTfmContext(_contextListTfm[_group.FormationSettings.TotalFocusingMethod.Value.CurrentColumnIndex]);
            UpdateSizingCurve();
        }

        private void OnVelocityChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName != @"Value")
            {
                return;
            }

            UpdateConversionFactor();
        }

        private void InitializeAmplitudeSettings(IGroup group, out IAmplitudeSettings amplitudeSettings)
        {
            amplitudeSettings = group.AmplitudeSettings;

            amplitudeSettings.IsReferenceGainActivated.PropertyChanged += AdjustmentGainPropertyChanged;
            amplitudeSettings.AdjustmentGain          .PropertyChanged += AdjustmentGainPropertyChanged;
        }

        private void AdjustmentGainPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName != @"Value")
            {
                return;
            }

            UpdateGainCorrection();
        }

        /// <summary>
        /// Correction applies only when the constructor flag and the reference gain activation are
        /// both true. GetGainCorrection receives that result together with the adjustment gain.
        /// </summary>
        private void UpdateGainCorrection()
        {
            bool   isReferenceGainActivated = _amplitudeSettings.IsReferenceGainActivated.Value;
            bool   gainCorrectionActivated  = _isGainCorrectionActivated && isReferenceGainActivated;
            double adjustmentGain           = _amplitudeSettings.AdjustmentGain          .Value;
            GainCorrection = ReadingCalculationsUtils.GetGainCorrection(gainCorrectionActivated, adjustmentGain);
        }
    }
}
