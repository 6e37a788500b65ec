using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Builder;
using BaseUtil.Net.Value.Presentation;
using Minoza.BusinessCore.PhasedArray;

namespace Minoza.Model.Probe
{
    /// <summary>
    /// Represents transducer element in transducer.
    /// </summary>
    public class TransducerElement : ITransducerElement
    {
        /// <summary>
        /// Exposes the element's enabled state as a value property built in the constructor.
        /// </summary>
        public IValueProperty<bool> IsEnabled
        {
            get { return _isEnabled; }
        }

        public TransducerElement(IPhasedArrayElement element)
        {
            // Reads element.Enabled once here and wraps it in an observable value. The property
            // below takes that value as its source.
            var tmpValue = new ObservableValueBuilder<bool>()
                                .SetValue(element.Enabled)
                                .BuildResult();

            _isEnabled = PropertyBuilderPool.Instance.GetValuePropertyBuilderInstance<bool>()
                                .SetSourceValue(tmpValue)
                                .BuildResult();
        }

        private readonly ValueProperty<bool> _isEnabled;
    }
}
