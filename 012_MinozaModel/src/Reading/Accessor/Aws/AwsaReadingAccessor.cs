using System.ComponentModel;
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.Display.Colors;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.Model.Reading.Accessor.Aws
{   
    /// <summary>
    /// AWS A-Mode Reading Accessor
    /// 
    /// AWS_Reading_A= Total Gain - (AWS D-mode GATE Reading)
    /// =Total Gain - Ref Amp (dB) + 20log(Measured Peak amplitude/100; % FSH) 
    /// </summary>
    internal class AwsaReadingAccessor : CScanAmplitudeReadingAccessor
    {
        private readonly IAmplitudeSettings _amplitudeSettings;

        /// <summary>
        /// Reference amplitude amplification correction
        /// </summary>
        private double ReferenceAmplitude
        {
            get { return _amplitudeSettings.ReferenceAmplitude.Value; }
        }

        /// <summary>
        /// AwsaReadingAccessor constructor
        /// </summary>
        /// <param name="cscanDataAccessor"></param>
        /// <param name="percentMode"></param>
        /// <param name="amplitudeSettings"></param>
        internal AwsaReadingAccessor(ICScanDataAccessor cscanDataAccessor,
                                    IValueProperty<double> percentMode,
                                    IAmplitudeSettings amplitudeSettings)
            : base(cscanDataAccessor, ReadingType.Aws, percentMode)
        {
            _amplitudeSettings = amplitudeSettings;
            // The handler is detached in Dispose; the subscription lasts exactly as long as this
            // accessor.
            _amplitudeSettings.IsReferenceGainActivated.PropertyChanged += ReferenceAmplitudePropertyChanged;
        }

        public override ReadingValue GetReadingValue()
        {
            // The raw scan value is first rescaled according to the percentage mode before the
            // decibel step.
            var amplitudeBasedOnPercentageMode = ReadingCalculationsUtils.GetAmplitudeBasedOnPercentageMode(CScan.Value, PercentMode.Value);
            return new ReadingValue
            {
                Status = AwsReadingAccessorUtil.GetStatus(CScan.Status, _amplitudeSettings.IsReferenceGainActivated.Value),
                Value = _amplitudeSettings.TotalGain.Value - ComputeReadingValueDecibel(amplitudeBasedOnPercentageMode,ReferenceAmplitude),
                BackgroundColor = UltrasoundColors.Transparent
            };
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _amplitudeSettings.IsReferenceGainActivated.PropertyChanged -= ReferenceAmplitudePropertyChanged;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Property changed for isReferenceGainActivated valueProperty
        /// Allow to notify reading accessor visitor
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ReferenceAmplitudePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only changes to Value trigger a recompute; notifications for other properties are
            // dropped.
            if (e.PropertyName != "Value")
            {
                return;
            }
            OnSourceChanged();
        }
    }
}
