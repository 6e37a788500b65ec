/*
 * Stores total focusing method contexts keyed by their uint ID in an observable dictionary, capped
 * at the device's maximum context count. Callers pass values typed as ITotalFocusingMethodContext;
 * each add, range add, swap and containment check casts them to the concrete
 * TotalFocusingMethodContext and throws on any other implementation. Reads go the other way,
 * projecting stored contexts back to the interface for enumeration, indexing and lookup. The cap
 * is read once from the device capabilities in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Lock;
using BaseUtil.Net.Value;
using Minoza.BusinessCore.Calibration;
using Minoza.BusinessCore.Capabilities;
using Minoza.BusinessCore.Setup.TotalFocusingMethod;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.Sizing;

namespace Minoza.BusinessCore.FullMatrixCapture.Tfm
{
    internal class TotalFocusingMethodContextCollection : ObservableDictionary<uint, TotalFocusingMethodContext>, ITotalFocusingMethodContextCollection
    {
        /// <summary>
        /// Upper boundary of the device's context quantity interval; Add, AddRange and Swap check
        /// against it before validating values.
        /// </summary>
        private readonly uint _maximumContextQuantity;

        /// <summary>
        /// Enumerable.Min and Max throw InvalidOperationException when the collection is empty.
        /// </summary>
        public uint FirstContextId   { get { return Keys.Min(); } }
        public uint LastContextId    { get { return Keys.Max(); } }

        public TotalFocusingMethodContextCollection(DeviceCapabilities deviceCapabilities)
            : base(null)
        {
            // Only the capabilities object itself is null-checked; its nested properties are read
            // unchecked.
            if (deviceCapabilities == null) throw new ArgumentNullException("deviceCapabilities");

            _maximumContextQuantity = deviceCapabilities.FullMatrixCaptureCapabilities.TotalFocusingMethodCapabilities.ContextQuantityInterval.UpperBoundary;
        }

        
        new public bool ContainsValue(ITotalFocusingMethodContext value)
        {
            // A null argument also fails this cast and lands in the ArgumentException below.
            TotalFocusingMethodContext context = value as TotalFocusingMethodContext;
            if (context == null)
            {
                throw new ArgumentException("value must be of type " + typeof(TotalFocusingMethodContext).FullName);
            }

            return base.ContainsValue(context);
        }

        IEnumerator<KeyValuePair<uint, ITotalFocusingMethodContext>> IEnumerable<KeyValuePair<uint, ITotalFocusingMethodContext>>.GetEnumerator()
        {
            // Projection is lazy: each pair is rewrapped with an interface-typed value as the
            // caller enumerates.
            return ((IEnumerable<KeyValuePair<uint, TotalFocusingMethodContext>>)this).Select(kvp => new KeyValuePair<uint, ITotalFocusingMethodContext>(kvp.Key, kvp.Value)).GetEnumerator();
        }

        public new bool TryGetValue(uint key, out ITotalFocusingMethodContext value)
        {
            bool checkGotValueOK;
            TotalFocusingMethodContext context;
            checkGotValueOK = InternalTryGetValue(key, out context);
            value = context;
            return checkGotValueOK;
        }

        public bool InternalTryGetValue(uint key, out TotalFocusingMethodContext context)
        {
            // Resolves to the base dictionary's lookup, not this class's overload, because out
            // arguments must match the parameter type exactly.
            return TryGetValue(key, out context);
        }

        ITotalFocusingMethodContext IReadOnlyDictionary<uint, ITotalFocusingMethodContext>.this[uint key]
        {
            get { return this[key]; }
        }

        IEnumerable<ITotalFocusingMethodContext> IReadOnlyDictionary<uint, ITotalFocusingMethodContext>.Values
        {
            get { return Values; }
        }

        new public void Add(uint key, ITotalFocusingMethodContext value)
        {
            // Example with a cap of 4: Count 3 gives 4 > 4, false, so the add proceeds; Count 4
            // gives 5 > 4 and throws.
            if (Count + 1 > _maximumContextQuantity)
            {
                throw new ArgumentException("Cannot add value because number of contexts would exceed the maximum allowed.");
            }

            base.Add(key, ValidateAndGetContext(value));
        }

        public void AddRange(IEnumerable<KeyValuePair<uint, ITotalFocusingMethodContext>> items)
        {
            // items is enumerated once here to count and again when base.AddRange consumes the
            // projection, so it should yield the same items both times.
            if (Count + items.Count() > _maximumContextQuantity)
            {
                throw new ArgumentException("Cannot add range items because number of contexts would exceed the maximum allowed.");
            }

            // Validation is deferred to the Select, so a bad value is only caught when
            // base.AddRange reaches it.
            IEnumerable<KeyValuePair<uint, TotalFocusingMethodContext>> extractedItems =
                items.Select(kvp => new KeyValuePair<uint, TotalFocusingMethodContext>(kvp.Key, ValidateAndGetContext(kvp.Value)));

            base.AddRange(extractedItems);
        }

        new public void Swap(IEnumerable<KeyValuePair<uint, ITotalFocusingMethodContext>> items)
        {
            // Only the incoming count is compared with the cap, not Count plus it.
            if (items.Count() > _maximumContextQuantity)
            {
                throw new ArgumentException("Cannot swap with items because number of contexts would exceed the maximum allowed.");
            }

            IEnumerable<KeyValuePair<uint, TotalFocusingMethodContext>> extractedItems = 
                items.Select(kvp => new KeyValuePair<uint, TotalFocusingMethodContext>(kvp.Key, ValidateAndGetContext(kvp.Value)));

            base.Swap(extractedItems);
        }

        /// <summary>
        /// Shared by Add, AddRange and Swap to turn an interface value into the stored concrete
        /// type.
        /// </summary>
        private static TotalFocusingMethodContext ValidateAndGetContext(ITotalFocusingMethodContext iContext)
        {
            if (iContext == null)
            {
                throw new ArgumentNullException("value");
            }

            var context = iContext as TotalFocusingMethodContext;
            if (iContext as TotalFocusingMethodContext == null)
            {
                // A wrong-type value is reported as ArgumentNullException as well, with the
                // message passed as the parameter name.
                throw new ArgumentNullException("value must be of type TotalFocusingMethodContext");
            }

            return context;
        }
    }
}
