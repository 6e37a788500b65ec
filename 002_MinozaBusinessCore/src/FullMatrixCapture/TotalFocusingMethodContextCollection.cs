/*
 * Stores total focusing method contexts by uint id in an observable dictionary while presenting
 * them to callers through the interface type ITotalFocusingMethodContext. GetContext narrows
 * incoming interface values to the concrete class. Outgoing values are widened through the
 * explicit enumerator, indexer and Values members and through the TryGetValue pair. Add, AddRange
 * and Swap each check the resulting size against the device's maximum context quantity before they
 * hand work to the base dictionary. That maximum is read once in the constructor.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using BaseUtil.Net;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Lock;
using BaseUtil.Net.Value;
using Minoza.BusinessCore.Capabilities;
using Minoza.BusinessCore.Setup.TotalFocusingMethod;

namespace Minoza.BusinessCore.FullMatrixCapture
{
    // A wrapper used to convert IObservableReadOnlyDictionary<uint, TotalFocusingMethodContext> to IObservableReadOnlyDictionary<uint, ITotalFocusingMethodContext>
    // We cannot implement IObservableReadOnlyDictionary<uint,TotalFocusingMethodContext>, IObservableReadOnlyDictionary<uint,ITotalFocusingMethodContext>
    // because value is returned in parameters and they must be of different types
    internal class TotalFocusingMethodContextCollection
        : ObservableDictionary<uint, TotalFocusingMethodContext>, ITotalFocusingMethodContextCollection
    {

        /// <summary>
        /// Upper boundary of the device's context quantity interval; every size check compares
        /// against this value.
        /// </summary>
        private readonly uint _maximumContextQuantity;
        /// <summary>
        /// Min and Max over the keys throw InvalidOperationException when the collection is empty,
        /// so these need at least one context present.
        /// </summary>
        public uint FirstContextId { get { return this.Keys.Min(); } }
        public uint LastContextId { get { return this.Keys.Max(); } }


        public TotalFocusingMethodContextCollection(DeviceCapabilities deviceCapabilities)
            : base(null)
        {
            if (deviceCapabilities == null) { throw new ArgumentNullException("deviceCapabilities"); }

            // The uint is copied into the field here, so later changes to the capabilities object
            // do not move this limit.
            this._maximumContextQuantity = deviceCapabilities.FullMatrixCaptureCapabilities.TotalFocusingMethodCapabilities.ContextQuantityInterval.UpperBoundary;
        }

        public bool ContainsValue(ITotalFocusingMethodContext value)
        {
            TotalFocusingMethodContext totalFocusingMethodContext = value as TotalFocusingMethodContext;
            // A null value also fails here, because the as cast yields null, and surfaces as
            // ArgumentException.
            if (totalFocusingMethodContext == null) { throw new ArgumentException("value must be of type " + typeof(TotalFocusingMethodContext).FullName); }

            return base.ContainsValue(totalFocusingMethodContext);
        }

        #region IObservableReadOnlyDictionary<uint, TotalFocusingMethodContext> Members

        System.Collections.Generic.IEnumerator<KeyValuePair<uint, ITotalFocusingMethodContext>> System.Collections.Generic.IEnumerable<KeyValuePair<uint, ITotalFocusingMethodContext>>.GetEnumerator()
        {
            // Each pair is rebuilt with its value typed as the interface. The projection is lazy,
            // so it reads the dictionary as it is enumerated.
            return this.Select(kvp => new KeyValuePair<uint, ITotalFocusingMethodContext>(kvp.Key, kvp.Value)).GetEnumerator();
        }

        public bool TryGetValue(uint key, out ITotalFocusingMethodContext value)
        {
            TotalFocusingMethodContext tfmContext;
            // The lookup goes through InternalTryGetValue, whose out parameter has the concrete
            // type, and the result is then widened to the interface.
            bool containsKey = this.InternalTryGetValue(key, out tfmContext);
            value = tfmContext;
            return containsKey;
        }

        public bool InternalTryGetValue(uint key, out TotalFocusingMethodContext context)
        {
            // Overload resolution picks the base method here, because the interface-typed overload
            // cannot take a concrete-typed out variable, so this does not recurse.
            return this.TryGetValue(key, out context);
        }

        ITotalFocusingMethodContext IReadOnlyDictionary<uint, ITotalFocusingMethodContext>.this[uint key] { get { return this[key]; } }
        IEnumerable<ITotalFocusingMethodContext> IReadOnlyDictionary<uint, ITotalFocusingMethodContext>.Values { get { return this.Values; } }

        #endregion IObservableReadOnlyDictionary<uint, TotalFocusingMethodContext> Members


        public void Add(uint key, ITotalFocusingMethodContext value)
        {
            // With a maximum of 4 and 4 contexts present, 4 + 1 = 5 exceeds it and the add is
            // refused before the base dictionary is touched.
            if (Count + 1 > this._maximumContextQuantity) { throw new ArgumentException("Cannot add value because number of contexts would exceed the maximum allowed."); }
            base.Add(key, GetContext(value));
        }

        public void AddRange(IEnumerable<KeyValuePair<uint, ITotalFocusingMethodContext>> items)
        {
            // items is enumerated once here for Count and again by the Select below, so it relies
            // on yielding the same pairs both times. Every pair counts toward the limit.
            if (Count + items.Count() > this._maximumContextQuantity) { throw new ArgumentException("Cannot add range items because number of contexts would exceed the maximum allowed."); }

            // The cast runs lazily as the base AddRange enumerates, so a null or wrong-typed value
            // throws during that enumeration.
            IEnumerable<KeyValuePair<uint, TotalFocusingMethodContext>> castedItems = items.Select(kvp => new KeyValuePair<uint, TotalFocusingMethodContext>(kvp.Key, GetContext(kvp.Value)));

            base.AddRange(castedItems);
        }

        public void Swap(IEnumerable<KeyValuePair<uint, ITotalFocusingMethodContext>> items)
        {
            // Only the incoming count is checked, not Count plus it. With a maximum of 4, four
            // items pass and five are refused.
            if (items.Count() > this._maximumContextQuantity) { throw new ArgumentException("Cannot swap with items because number of contexts would exceed the maximum allowed."); }

            IEnumerable<KeyValuePair<uint, TotalFocusingMethodContext>> castedItems = items.Select(kvp => new KeyValuePair<uint, TotalFocusingMethodContext>(kvp.Key, GetContext(kvp.Value)));
            base.Swap(castedItems);
        }

        /// <summary>
        /// Cast as TotalFocusingMethodContext type
        /// </summary>
        /// <param name="iContext"></param>
        /// <returns></returns>
        private TotalFocusingMethodContext GetContext(ITotalFocusingMethodContext iContext)
        {
            // A null value and a value of any other type are both rejected, so values passed
            // through here reach the base dictionary as concrete contexts.
            if (iContext == null) { throw new ArgumentNullException("value"); }

            TotalFocusingMethodContext context = iContext as TotalFocusingMethodContext;
            if (iContext is TotalFocusingMethodContext == false) { throw new ArgumentNullException("value must be of type TotalFocusingMethodContext"); }

            return context;
        }
    }
}
