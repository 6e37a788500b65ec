/*
 * Exposes the reference gain as a reading. Its value comes from the numeric property given to the
 * base class, and its status depends on whether reference gain is activated. Changes to activation
 * are passed on as source changes so that consumers read the value again.
 */
using System.ComponentModel;
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.Display.Colors;

namespace Minoza.Model.Reading.Accessor.Aws
{
    /// <summary>
    /// ReferenceGain reading accessor
    /// Apply reference gain on AWS A reading
    /// </summary>
    internal class ReferenceGainReadingAccessor : NumericReadingAccessor
    {   
        private readonly IValueProperty<bool> _isReferenceGainActivated;

        internal ReferenceGainReadingAccessor(INumericProperty<double> referenceGain,
                                              IValueProperty<bool> isReferenceGainActivated) 
            : base(referenceGain)
        {
            _isReferenceGainActivated = isReferenceGainActivated;
            // Removed again in Dispose. Until then the activation property holds a reference to
            // this accessor through the handler.
            _isReferenceGainActivated.PropertyChanged += ReferenceGainActivatedPropertyChanged;
        }

        public override ReadingValue GetReadingValue()
        {
            // The status is Normal while reference gain is activated and NotApplicable otherwise.
            // The numeric value is reported in both cases.
            return new ReadingValue
            {
                Status = AwsReadingAccessorUtil.GetStatus(ReadingStatus.Normal, _isReferenceGainActivated.Value),
                Value = Value,
                BackgroundColor = UltrasoundColors.Transparent
            };
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _isReferenceGainActivated.PropertyChanged -= ReferenceGainActivatedPropertyChanged;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Allow to notify next accessor in chain (Visitor Pattern)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ReferenceGainActivatedPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Every property change of the activation property is forwarded, with no filter on the
            // property name.
            OnPropertySourceChanged(sender, e);
        }
    }
}
