/*
 * Wraps one phased array business element as four display-only properties: enabled state, number,
 * and primary and secondary index. Their getters read the element on every access, so they reflect
 * later changes to it.
 */
using Minoza.BusinessCore.PhasedArray;
using Minoza.Model.Tool;
using BaseUtil.Net.Value.Presentation;

namespace Minoza.Model.Probe.PhasedArray.Transducer
{
    public class TransducerElement : ITransducerElement
    {
        private readonly SimpleValueProperty<bool> _isEnabled;
        private readonly SimpleValueProperty<int> _number;
        private readonly SimpleValueProperty<int> _primaryIndex;
        private readonly SimpleValueProperty<int> _secondaryIndex;

        public IValueProperty<bool> IsEnabled
        {
            get { return _isEnabled; }
        }

        public IValueProperty<int> Number
        {
            get { return _number; }
        }

        public IValueProperty<int> PrimaryIndex
        {
            get { return _primaryIndex; }
        }

        public IValueProperty<int> SecondaryIndex
        {
            get { return _secondaryIndex; }
        }

        public TransducerElement(IPhasedArrayElement element)
        {
            // Null is rejected here because the four closures below capture the element and would
            // otherwise fail only on their first read.
            if (element == null)
            {
                throw new System.ArgumentNullException("element");
            }
            // A null setter and an always-true read-only flag make each property display-only. The
            // element itself stays the only source of the values.
            _isEnabled = new SimpleValueProperty<bool>(() => element.Enabled, null, () => true);
            _number = new SimpleValueProperty<int>(() => element.Number, null, () => true);
            _primaryIndex = new SimpleValueProperty<int>(() => element.PrimaryIndex, null, () => true);
            _secondaryIndex = new SimpleValueProperty<int>(() => element.SecondaryIndex, null, () => true);
        }
    }
}
