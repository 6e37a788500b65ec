using System.ComponentModel;
using BaseUtil.Net.Disposable;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.Model.Reading.Accessor.Aws
{   
    /// <summary>
    /// AWS C reading accessor
    /// </summary>
    internal class AwscReadingAccessor : CScanReadingAccessor
    {
        private readonly IUnitConverter<double> _ultrasoundImperialConverter;
        private readonly IValueProperty<bool> _isReferenceGainActivated; 

        /// <summary>
        /// AwscReadingAccessor constructor
        /// </summary>
        /// <param name="cscanDataAccessor"></param>
        /// <param name="isReferenceGainActivated"></param>
        internal AwscReadingAccessor(ICScanDataAccessor cscanDataAccessor,
                                     IValueProperty<bool> isReferenceGainActivated)
            : base(cscanDataAccessor, ReadingType.C)

        {
            _isReferenceGainActivated = isReferenceGainActivated;
            // The converter maps US metric to US imperial, so the scan position arrives in metres
            // and leaves in inches.
            _ultrasoundImperialConverter = new UnitConverter<double>(UnitType.Meter, UnitType.Inch);

            // Methode "ReferenceAmplitudePropertyChanged" is the callback for the isReferenceGainActivated valueProperty
            _isReferenceGainActivated.PropertyChanged += ReferenceAmplitudePropertyChanged;
        }

        /// <summary>
        /// Status is forced to Invalid whenever reference gain is off, while the value is still
        /// computed.
        /// </summary>
        public override ReadingValue GetReadingValue()
        {
            return new ReadingValue
            {
                Status = AwsReadingAccessorUtil.GetStatus(CScan.Status, _isReferenceGainActivated.Value),
                Value = ComputeCValue(CScan.Value),
                BackgroundColor = Display.Colors.UltrasoundColors.Transparent
            };
        }

        /// <summary>
        /// Compute CVALUE
        /// </summary>
        /// <param name="positionInMeter"></param>
        /// <returns></returns>
        private double ComputeCValue(float positionInMeter)
        {
            var inch = _ultrasoundImperialConverter.Convert(positionInMeter);
            // Two per inch beyond the first: 3.5 inches gives 2 * 2.5 = 5.
            var cValue = 2 * (inch - 1);
            // Positions under one inch would give a negative value, so they are clamped to 0.
            return cValue < 0 ? 0 : cValue;
        }

        /// <summary>
        /// Dispose disposables resources
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Unsubscribing stops the longer-lived value property from keeping this accessor alive
            // and calling it after disposal.
            if (disposing)
            {
                _isReferenceGainActivated.PropertyChanged -= ReferenceAmplitudePropertyChanged;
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
            // Only a change of the Value property reaches listeners; other property notifications
            // are ignored.
            if (e.PropertyName != "Value")
            {
                return;
            }
            OnSourceChanged();
        }
    }
}
