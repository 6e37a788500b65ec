/*
 * Builds two linked presentation properties over an IAcquisitionSettings object: a numeric
 * requested rate in hertz and a choice of rate type, both reading and writing the settings
 * directly. Each setter writes the settings and then tells the other property to refresh, so a
 * change to one is reflected in the other. Both properties get the same predicate, built from the
 * state passed to the constructor. It is true only for Analysis, and this class never updates that
 * captured state.
 */
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value.Presentation;
using Minoza.Model;
using Minoza.Model.Tool;
using Minoza.Model.UltrasoundTechnology;
using System.Collections.Generic;

namespace Minoza.BusinessCore
{
    public sealed class AcquisitionSettingsEditor : IAcquisitionSettingsEditor
    {
        private readonly SimpleNumericProperty<double> _requestedRate;
        private readonly SimpleChoiceProperty<AcquisitionRateType> _acquisitionRateType;

        private readonly IAcquisitionSettings _acquisitionSettings;

        public INumericProperty<double> RequestedRate
        {
            get { return _requestedRate; }
        }

        public IChoiceProperty<AcquisitionRateType> AcquisitionRateType
        {
            get { return _acquisitionRateType; }
        }

        public AcquisitionSettingsEditor(IAcquisitionSettings acquisitionSettings, Minoza.Model.State state)
        {
            _acquisitionSettings = acquisitionSettings;

            // The rate property is built first, so its setter needs a null-conditional call on the
            // rate-type property, which is still unassigned during construction. The rate-type
            // setter can call the rate property directly.
            _requestedRate = InitializeRequestedRate(state);
            _acquisitionRateType = InitializeAcquisitionRateType(state);
        }

        private SimpleNumericProperty<double> InitializeRequestedRate(State state)
        {
            // Presets are 1 and 10 Hz. 100 Hz is offered only when the maximum is strictly above
            // 100, so a maximum of exactly 100 keeps just two presets.
            var availableRates = new List<double>(){1, 10};
            if (100 < _acquisitionSettings.MaximumRequestedRate)
            {
                availableRates.Add(100);
            }
            return new SimpleNumericProperty<double>(getRate, setRate, GetMinimumRate, GetMaximumRate, () => IsInAnalysis(state), UnitType.Hertz, 1, 10, availableRates);
            
            void setRate(double rate)
            {
                _acquisitionSettings.RequestedRate = rate;

                _acquisitionRateType?.NotifyValuePropertyChanged();
            }
            double getRate() => _acquisitionSettings.RequestedRate;
            double GetMinimumRate() => _acquisitionSettings.MinimumRequestedRate;
            double GetMaximumRate() => _acquisitionSettings.MaximumRequestedRate;
        }

        private SimpleChoiceProperty<AcquisitionRateType> InitializeAcquisitionRateType(State state)
        {
            var availableAcquisitionRateTypes = new[] { Minoza.Model.UltrasoundTechnology.AcquisitionRateType.Custom, Minoza.Model.UltrasoundTechnology.AcquisitionRateType.Default, Minoza.Model.UltrasoundTechnology.AcquisitionRateType.Maximum };
            return new SimpleChoiceProperty<AcquisitionRateType>(
                () =>
                {
                    return _acquisitionSettings.RateType;
                },
                (acquisitionRateType) =>
                {
                    _acquisitionSettings.RateType = acquisitionRateType;

                    _requestedRate.NotifyValuePropertyChanged();                                    
                }, availableAcquisitionRateTypes, () => IsInAnalysis(state));
        }

        private static bool IsInAnalysis(State state)
        {
            return state == State.Analysis;
        }
    }
}
