/*
 * Adapts a numeric property into a reading. The base delegate reads the property's current value
 * on each call, and a Value property change raises ReadingSourceChanged until disposal removes the
 * subscription.
 */
using BaseUtil.Net.Value.Presentation;
using BaseUtil.Net.Unit;
using Minoza.Model.Display.Colors;

namespace Minoza.Model.Reading.Accessor
{
    internal partial class NumericReadingAccessor : BasicNumericReadingAccessor
    {
        public INumericProperty<double> SourceProperty { get; }

        public NumericReadingAccessor(INumericProperty<double> sourceProperty)
            : base(() => sourceProperty.Value)
        {
            SourceProperty = sourceProperty;
            SourceProperty.PropertyChanged += OnPropertySourceChanged;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                SourceProperty.PropertyChanged -= OnPropertySourceChanged;
            }
            base.Dispose(disposing);
        }
    }
}
