/*
 * Keeps the full matrix capture settings keyed by uint ID. It rejects null values and caps the
 * count at the upper boundary of the device's capability interval. Each CollectionChanged event
 * becomes a setup-changed event through the handler attached in the constructor. Additions run
 * under the base class's locked scope only. Clearing, removing, bulk swapping and replacing an
 * existing key first open a data pipeline scope and then take the lock inside it. A second set of
 * members exposes the same contents through IFullMatrixCaptureSettings, converting each incoming
 * value to the concrete type and rejecting any other type.
 */
using BaseUtil.Net.Collections;
using BaseUtil.Net.Lock;
using System;
using System.Collections.Generic;
using System.Linq;
using Minoza.BusinessCore.Capabilities;
using Minoza.BusinessCore.Setup;
using Minoza.Model;

namespace Minoza.BusinessCore.FullMatrixCapture
{
    internal class
        FullMatrixCaptureSettingsCollection : ObservableDictionary<uint, FullMatrixCaptureSettings>,
            IFullMatrixCaptureSettingsCollection
    {
        /// <summary>
        /// Source of the data pipeline scope opened around the operations that drop or replace
        /// existing settings.
        /// </summary>
        private readonly IDataPipelineScopeFactory _scopableDelegateFactory;
        /// <summary>
        /// Upper limit on Count. It is a uint copied once at construction, so later changes to the
        /// capabilities object don't affect it.
        /// </summary>
        private readonly uint _maximumSettingsQuantity;

        public FullMatrixCaptureSettingsCollection(ISetupChangedEventRaiser setupChangedEventRaiser,
            DeviceCapabilities deviceCapabilities, IDataPipelineScopeFactory scopableDelegateFactory,
            INotificationLock notificationLock = null)
            : base(notificationLock)
        {
            if (deviceCapabilities == null)
            {
                throw new ArgumentNullException(nameof(deviceCapabilities));
            }
            if (scopableDelegateFactory == null)
            {
                throw new ArgumentNullException(nameof(scopableDelegateFactory));
            }

            _scopableDelegateFactory = scopableDelegateFactory;
            // The cap is the interval's upper boundary, so an interval of 1 to 8 lets the
            // collection hold at most 8 settings.
            _maximumSettingsQuantity =
                deviceCapabilities.FullMatrixCaptureCapabilities.FullMatrixCaptureSettingsQuantityInterval.UpperBoundary;

            // Handle send setup event
            this.CollectionChanged += (sender, e) => setupChangedEventRaiser.RaiseSetupChangedEvent();
        }

        /// <summary>
        /// Replaces the object stored under an existing ID through the indexer. The ID must already
        /// be present and both objects must share it, so the key set never changes here. Because
        /// the key exists, the indexer takes its scoped path.
        /// </summary>
        public void Swap(FullMatrixCaptureSettings previousSettings,
            FullMatrixCaptureSettings newSettings)
        {
            if (previousSettings == null || newSettings == null)
            {
                throw new ArgumentNullException("previousSettings and newSettings must be FullMatrixCaptureSettings and cannot be null.");
            }

            if (this.ContainsKey(previousSettings.ID) == false)
            {
                throw new ArgumentException("Cannot swap previousSettings because it is not contained in this collection.");
            }

            if (previousSettings.ID != newSettings.ID)
            {
                throw new ArgumentException("previousSettings and newSettings must have the same ID");
            }

            this[newSettings.ID] = newSettings;
        }

        #region Insertion Removal

        public override void Add(uint key, FullMatrixCaptureSettings value)
        {
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }

            // Checked before the lock is taken. With a maximum of 4 and Count already 4, 4 + 1 > 4
            // throws and nothing is added.
            if (Count + 1 > _maximumSettingsQuantity)
            {
                throw new ArgumentException("Cannot add value because number of settings would exceed the maximum allowed.");
            }

            using (GetLockedScope())
            {
                base.Add(key, value);
            }
        }

        public override void AddRange(IEnumerable<KeyValuePair<uint, FullMatrixCaptureSettings>> items)
        {
            if (items == null)
            {
                throw new ArgumentNullException(nameof(items));
            }

            // Materializes the input once when it is not already a list. When the interface
            // AddRange passes its lazy converted sequence, an invalid value therefore throws here,
            // before the count check or any insertion.
            var itemsList = items as IList<KeyValuePair<uint, FullMatrixCaptureSettings>> ?? items.ToList();

            // An empty input returns before the lock is taken or the base AddRange is called.
            if (itemsList.Any() == false)
            {
                return;
            }

            // The whole batch is rejected if it would exceed the cap. Count 3 plus 2 items against
            // a maximum of 4 gives 5 > 4, and none of the items are added.
            if (this.Count + items.Count() > _maximumSettingsQuantity)
            {
                throw new ArgumentException("Cannot add range items because number of settings would exceed the maximum allowed.");
            }

            using (GetLockedScope())
            {
                base.AddRange(itemsList);
            }
        }

        public override void Clear()
        {
            // The pipeline scope is opened before the lock and released after it. Remove, Swap and
            // the replacing indexer path use the same nesting.
            using (_scopableDelegateFactory.GetScopeFromAccessor())
            {
                using (GetLockedScope())
                {
                    base.Clear();
                }
            }
        }

        public override bool Remove(uint key)
        {
            // A missing key returns false without opening either scope.
            if (ContainsKey(key) == false)
            {
                return false;
            }

            using (_scopableDelegateFactory.GetScopeFromAccessor())
            {
                using (GetLockedScope())
                {
                    return base.Remove(key);
                }
            }
        }

        public override void Swap(IEnumerable<KeyValuePair<uint, FullMatrixCaptureSettings>> items)
        {
            // Only the size of the incoming set is compared with the maximum, not Count plus that
            // size. A null argument fails in Count() with ArgumentNullException, and the lazy
            // sequence from the interface Swap is converted during this call.
            if (items.Count() > _maximumSettingsQuantity)
            {
                throw new ArgumentException("Cannot swap with items because number of settings would exceed the maximum allowed.");
            }

            using (_scopableDelegateFactory.GetScopeFromAccessor())
            {
                using (GetLockedScope())
                {
                    base.Swap(items);
                }
            }
        }

        /// <summary>
        /// Reads go straight to the base. Writes reject null and choose a path by whether the key
        /// exists. Replacing an existing value opens the pipeline scope and then the lock, while a
        /// new key only takes the lock, as Add does.
        /// </summary>
        public override FullMatrixCaptureSettings this[uint key]
        {
            get { return base[key]; }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(nameof(value));
                }

                FullMatrixCaptureSettings oldValue;
                if (this.TryGetValue(key, out oldValue))
                {
                    using (_scopableDelegateFactory.GetScopeFromAccessor())
                    {
                        using (GetLockedScope())
                        {
                            base[key] = value;
                            // Returning inside both using blocks disposes the lock and then the
                            // pipeline scope before the setter exits.
                            return;
                        }
                    }
                }

                using (GetLockedScope())
                {
                    base[key] = value;
                }
            }
        }

        #endregion Insertion Removal

        #region Type Differences and Automatic Conversion 

        /// <summary>
        /// Always reports the collection as writable.
        /// </summary>
        public bool IsReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// Converts the value to the concrete type, throwing on null or any other type, then
        /// delegates to the overload that takes a concrete key-value pair.
        /// </summary>
        public bool Remove(KeyValuePair<uint, IFullMatrixCaptureSettings> item)
        {
            var fullMatrixCaptureSettings = ValidateAndGetSettings(item.Value);
            return Remove(new KeyValuePair<uint, FullMatrixCaptureSettings>(item.Key,
                fullMatrixCaptureSettings));
        }

        void IDictionary<uint, IFullMatrixCaptureSettings>.Add(uint key, IFullMatrixCaptureSettings value)
        {
            var converted = ValidateAndGetSettings(value);
            // The cast back to the interface selects the public Add(uint,
            // IFullMatrixCaptureSettings) overload. That overload validates again and forwards a
            // concrete pair.
            Add(key, (IFullMatrixCaptureSettings)converted);
        }

        IFullMatrixCaptureSettings IDictionary<uint, IFullMatrixCaptureSettings>.this[uint key]
        {
            get { return this[key]; }
            // A value of any other type becomes null through the as cast. The concrete setter then
            // throws ArgumentNullException for it, as it does for null.
            set { this[key] = value as FullMatrixCaptureSettings; }
        }

        public void Add(uint key, IFullMatrixCaptureSettings value)
        {
            var converted = ValidateAndGetSettings(value);
            // Forwards a concrete pair to the inherited pair overload rather than to the
            // overridden Add(uint, FullMatrixCaptureSettings).
            Add(new KeyValuePair<uint, FullMatrixCaptureSettings>(key, converted));
        }

        public void Add(KeyValuePair<uint, IFullMatrixCaptureSettings> item)
        {
            var converted = ValidateAndGetSettings(item.Value);
            Add(new KeyValuePair<uint, FullMatrixCaptureSettings>(item.Key, converted));
        }

        public void Swap(IEnumerable<KeyValuePair<uint, IFullMatrixCaptureSettings>> items)
        {
            if (items == null)
            {
                throw new ArgumentNullException(nameof(items));
            }

            // The conversion is lazy. The concrete Swap checks each value when it enumerates the
            // sequence, first in its Count() call, so an invalid value throws before any scope or
            // lock is taken.
            var converted = items.Select(
                kvp =>
                    new KeyValuePair<uint, FullMatrixCaptureSettings>(kvp.Key,
                        ValidateAndGetSettings(kvp.Value)));
            Swap(converted);
        }

        public void AddRange(IEnumerable<KeyValuePair<uint, IFullMatrixCaptureSettings>> items)
        {
            if (items == null)
            {
                throw new ArgumentNullException(nameof(items));
            }

            // Also lazy. The concrete AddRange materializes the sequence, and that is when an
            // invalid value throws.
            var converted =
                items.Select(
                    kvp =>
                        new KeyValuePair<uint, FullMatrixCaptureSettings>(kvp.Key,
                            ValidateAndGetSettings(kvp.Value)));

            AddRange(converted);
        }

        public bool Contains(KeyValuePair<uint, IFullMatrixCaptureSettings> item)
        {
            var converted = ValidateAndGetSettings(item.Value);
            // After conversion, the base pair lookup matches both key and value. A null or
            // non-concrete value throws instead of returning false.
            return base.Contains(new KeyValuePair<uint, FullMatrixCaptureSettings>(item.Key, converted));
        }

        public bool ContainsValue(IFullMatrixCaptureSettings value)
        {
            // Null and a value of another type both leave converted null, so both throw
            // ArgumentException rather than returning false.
            var converted = value as FullMatrixCaptureSettings;
            if (converted == null)
            {
                throw new ArgumentException($"{nameof(value)} must be of type {typeof(FullMatrixCaptureSettings)}");
            }
            return base.ContainsValue(converted);
        }

        /// <summary>
        /// Shared guard for the interface members. It returns the argument as the concrete type and
        /// throws ArgumentNullException both when the argument is null and when it has another
        /// type.
        /// </summary>
        private FullMatrixCaptureSettings ValidateAndGetSettings(IFullMatrixCaptureSettings iSettings)
        {
            if (iSettings == null)
            {
                throw new ArgumentNullException("value");
            }
            var result = iSettings as FullMatrixCaptureSettings;
            if (iSettings is FullMatrixCaptureSettings == false)
            {
                throw new ArgumentNullException("value must be of type FullMatrixCaptureSettings");
            }
            return result;
        }

        #endregion Type Differences and Automatic Conversion

        #region Members easier to explicitely implement

        ICollection<uint> IDictionary<uint, IFullMatrixCaptureSettings>.Keys => Keys;

        /// <summary>
        /// Builds a new list on every access, so the result is a snapshot and changes to it don't
        /// reach the collection.
        /// </summary>
        ICollection<IFullMatrixCaptureSettings> IDictionary<uint, IFullMatrixCaptureSettings>.Values => Values.Cast<IFullMatrixCaptureSettings>().ToList();

        public void Swap(IFullMatrixCaptureSettings previousSettings, IFullMatrixCaptureSettings newSettings)
        {
            // Arguments of another type become null, and the concrete Swap rejects them with
            // ArgumentNullException.
            Swap(previousSettings as FullMatrixCaptureSettings, newSettings as FullMatrixCaptureSettings);
        }

        IEnumerator<KeyValuePair<uint, IFullMatrixCaptureSettings>>
            IEnumerable<KeyValuePair<uint, IFullMatrixCaptureSettings>>.GetEnumerator()
        {
            // Wraps the base enumeration pair by pair. Keys and value objects stay the same; only
            // the static value type changes.
            return ((IEnumerable<KeyValuePair<uint, FullMatrixCaptureSettings>>)this).Select(kvp => new KeyValuePair<uint, IFullMatrixCaptureSettings>(kvp.Key, kvp.Value)).GetEnumerator();
        }

        public bool TryGetValue(uint key, out IFullMatrixCaptureSettings value)
        {
            FullMatrixCaptureSettings ourValue;
            // Resolves to the overload with a concrete out parameter, so this call does not
            // recurse into itself.
            var result = TryGetValue(key, out ourValue);
            value = ourValue;
            return result;
        }

        public void CopyTo(KeyValuePair<uint, IFullMatrixCaptureSettings>[] array, int arrayIndex)
        {
            // The temporary array has the target's full length so that the base can write at the
            // same arrayIndex. The converted slice from arrayIndex to the end is then copied into
            // the target, overwriting its whole tail from that index.
            var ourArray = new KeyValuePair<uint, FullMatrixCaptureSettings>[array.Length];
            base.CopyTo(ourArray, arrayIndex);
            Array.Copy(Array.ConvertAll(ourArray, item => new KeyValuePair<uint, IFullMatrixCaptureSettings>(item.Key, item.Value)), arrayIndex, array, arrayIndex,
                array.Length - arrayIndex);
        }

        #endregion Members easier to explicitely implement

        /// <summary>
        /// Forwards the state to each stored settings object, in the order in which Values
        /// enumerates them.
        /// </summary>
        public void OnStateChanged(Model.State state)
        {
            foreach (var settings in Values)
            {
                settings.OnStateChanged(state);
            }
        }
    }
}
