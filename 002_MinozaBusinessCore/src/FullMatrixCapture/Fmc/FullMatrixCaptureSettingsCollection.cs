/*
 * Keeps the full matrix capture settings of a setup in an observable dictionary keyed by uint,
 * capped at the device's upper settings quantity, and raises a setup-changed event after each
 * collection change. Adds take only the collection lock. Removals, clears, bulk swaps and
 * replacement of an existing key also open a data pipeline scope from the factory, outside the
 * lock, before the base dictionary is changed. The IFullMatrixCaptureSettings members convert each
 * value to the concrete FullMatrixCaptureSettings through ValidateAndGetSettings, then reuse the
 * concrete members or the base class.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Lock;
using Minoza.BusinessCore.Capabilities;

namespace Minoza.BusinessCore.FullMatrixCapture.Fmc
{
    internal class FullMatrixCaptureSettingsCollection :
        ObservableDictionary<uint, FullMatrixCaptureSettings>, IFullMatrixCaptureSettingsCollection
    {
        /// <summary>
        /// Opens the data pipeline scopes that wrap removals, clears, bulk swaps and the
        /// replacement of an existing entry.
        /// </summary>
        private readonly IDataPipelineScopeFactory _scopableDelegateFactory;
        /// <summary>
        /// Upper limit on Count, read once at construction from the upper boundary of the device
        /// capability interval.
        /// </summary>
        private readonly uint _maximumSettingsQuantity;

        public FullMatrixCaptureSettingsCollection(
            Setup.ISetupChangedEventRaiser setupChangedEventRaiser,
            DeviceCapabilities deviceCapabilities,
            IDataPipelineScopeFactory scopableDelegateFactory,
            INotificationLock notificationLock = null) :
                base(notificationLock)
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
            _maximumSettingsQuantity = deviceCapabilities.FullMatrixCaptureCapabilities
                                                         .FullMatrixCaptureSettingsQuantityInterval
                                                         .UpperBoundary;

            // Each CollectionChanged raised by the base dictionary, including those from Clear,
            // Remove and Swap, is forwarded as one setup-changed event.
            CollectionChanged += (sender, e) => setupChangedEventRaiser.RaiseSetupChangedEvent();
        }

        /// <summary>
        /// Swaps previousSettings with newSettings. Both must have the same ID, otherwise an exception will be thrown.
        /// </summary>
        /// <param name="previousSettings">settings that exists in this collection</param>
        /// <param name="newSettings">settings that will replace previousSettings in this collection</param>
        public void Swap(FullMatrixCaptureSettings previousSettings, FullMatrixCaptureSettings newSettings)
        {
            if (previousSettings == null || newSettings == null)
            {
                throw new ArgumentNullException(
                    $"{nameof(previousSettings)} and {nameof(newSettings)} must be {nameof(FullMatrixCaptureSettings)} and cannot be null.");
            }

            // Membership is checked by ID only, so previousSettings need not be the same instance
            // as the stored entry.
            if (!ContainsKey(previousSettings.ID))
            {
                throw new ArgumentException(
                    $"Cannot swap {nameof(previousSettings)} because it is not contained in this collection.");
            }

            if (previousSettings.ID != newSettings.ID)
            {
                throw new ArgumentException(
                    $"{nameof(previousSettings)} and {nameof(newSettings)} must have the same ID");
            }

            // Goes through this class's indexer, which finds the key present and so replaces the
            // entry inside a data pipeline scope and the lock.
            this[newSettings.ID] = newSettings;
        }

        /// <inheritdoc/>
        public override void Add(uint key, FullMatrixCaptureSettings value)
        {
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }

            // Example: with a maximum of 4 and Count already 4, 4 + 1 = 5 exceeds the limit and
            // nothing is added; the check runs before the lock is taken.
            if ((Count + 1) > _maximumSettingsQuantity)
            {
                throw new ArgumentException(
                    $"Cannot add {nameof(value)} because number of settings would exceed the maximum allowed.");
            }

            using (GetLockedScope())
            {
                base.Add(key, value);
            }
        }

        /// <inheritdoc/>
        public override void AddRange(IEnumerable<KeyValuePair<uint, FullMatrixCaptureSettings>> items)
        {
            if (items == null)
                throw new ArgumentNullException(nameof(items));

            // Materialises a lazy sequence once, so the projections built by the interface
            // AddRange are enumerated here, outside the lock, and a wrongly typed value is
            // reported at this point.
            var itemList = items as IList<KeyValuePair<uint, FullMatrixCaptureSettings>> ?? items.ToList();
            // An empty input returns early without taking the lock.
            if (!itemList.Any())
                return;

            // Example: with Count 3, a maximum of 4 and two items, 3 + 2 = 5 exceeds the limit and
            // none of the items are added.
            if ((Count + items.Count()) > _maximumSettingsQuantity)
            {
                throw new ArgumentException(
                    $"Cannot add range {nameof(items)} because number of settings would exceed the maximum allowed.");
            }

            using (GetLockedScope())
            {
                base.AddRange(itemList);
            }
        }

        /// <inheritdoc/>
        public override void Clear()
        {
            // The pipeline scope is opened before the collection lock and disposed after it, the
            // same nesting used by Remove, Swap and the replacing indexer.
            using (_scopableDelegateFactory.GetScopeFromAccessor(false, false))
            {
                using (GetLockedScope())
                {
                    base.Clear();
                }
            }
        }

        /// <inheritdoc/>
        public override bool Remove(uint key)
        {
            // A missing key returns false before any pipeline scope is opened.
            if (!ContainsKey(key))
            {
                return false;
            }

            using (_scopableDelegateFactory.GetScopeFromAccessor(false, false))
            {
                using (GetLockedScope())
                {
                    return base.Remove(key);
                }
            }
        }

        /// <inheritdoc/>
        public override void Swap(IEnumerable<KeyValuePair<uint, FullMatrixCaptureSettings>> items)
        {
            // Only the incoming count is compared with the maximum, because a swap replaces the
            // current contents rather than adding to them.
            if (items.Count() > _maximumSettingsQuantity)
            {
                throw new ArgumentException(
                    $"Cannot swap with {nameof(items)} because number of settings would exceed the maximum allowed.");
            }

            using (_scopableDelegateFactory.GetScopeFromAccessor(false, false))
            {
                using (GetLockedScope())
                {
                    base.Swap(items);
                }
            }
        }

        /// <inheritdoc/>
        public override FullMatrixCaptureSettings this[uint key]
        {
            get
            {
                return base[key];
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(nameof(value));
                }

                // An existing key means a replacement, which is wrapped in a pipeline scope like a
                // removal; a new key is an addition and takes only the lock.
                if (TryGetValue(key, out FullMatrixCaptureSettings _))
                {
                    using (_scopableDelegateFactory.GetScopeFromAccessor(false, false))
                    {
                        using (GetLockedScope())
                        {
                            base[key] = value;
                        }
                    }
                }
                else
                {
                    using (GetLockedScope())
                    {
                        base[key] = value;
                    }
                }
            }
        }

        #region IFullMatrixCaptureSettingsCollection

        /// <summary>
        /// The collection is always writable through the interface.
        /// </summary>
        public bool IsReadOnly => false;

        public bool Remove(KeyValuePair<uint, IFullMatrixCaptureSettings> item)
        {
            var settings = ValidateAndGetSettings(item.Value);

            // Removes only when both key and converted value match a stored pair, through the base
            // pair overload, so this path opens no pipeline scope.
            return base.Remove(new KeyValuePair<uint, FullMatrixCaptureSettings>(item.Key, settings));
        }

        void IDictionary<uint, IFullMatrixCaptureSettings>.Add(uint key, IFullMatrixCaptureSettings value)
        {
            IFullMatrixCaptureSettings settings = ValidateAndGetSettings(value);

            // Because settings is typed as the interface, this call binds to the public Add(uint,
            // IFullMatrixCaptureSettings) below, which validates again and adds the pair through
            // the base class.
            Add(key, settings);
        }

        IFullMatrixCaptureSettings IDictionary<uint, IFullMatrixCaptureSettings>.this[uint key]
        {
            get => this[key];
            // A value of another type becomes null through the as cast, and the concrete setter
            // then throws ArgumentNullException.
            set => this[key] = value as FullMatrixCaptureSettings;
        }

        public void Add(uint key, IFullMatrixCaptureSettings value)
        {
            var settings = ValidateAndGetSettings(value);

            // Adds through the base pair overload rather than the concrete Add override.
            base.Add(new KeyValuePair<uint, FullMatrixCaptureSettings>(key, settings));
        }

        public void Add(KeyValuePair<uint, IFullMatrixCaptureSettings> item)
        {
            var settings = ValidateAndGetSettings(item.Value);

            base.Add(new KeyValuePair<uint, FullMatrixCaptureSettings>(item.Key, settings));
        }

        public void Swap(IEnumerable<KeyValuePair<uint, IFullMatrixCaptureSettings>> items)
        {
            if (items == null)
            {
                throw new ArgumentNullException(nameof(items));
            }

            // The projection is lazy: ValidateAndGetSettings runs for each item only when the
            // concrete Swap first counts the items, so a wrong type is reported from there.
            var settingsList = items.Select(kvp => new KeyValuePair<uint, FullMatrixCaptureSettings>(
                kvp.Key, ValidateAndGetSettings(kvp.Value)));
            // Binds to the concrete override, which applies the maximum check, the pipeline scope
            // and the lock.
            Swap(settingsList);
        }

        public void AddRange(
            IEnumerable<KeyValuePair<uint, IFullMatrixCaptureSettings>> items)
        {
            if (items == null)
            {
                throw new ArgumentNullException(nameof(items));
            }

            var settingsList = items.Select(kvp => new KeyValuePair<uint, FullMatrixCaptureSettings>(
                kvp.Key, ValidateAndGetSettings(kvp.Value)));
            // Binds to the concrete AddRange override, where the projection is materialised and
            // checked against the maximum.
            AddRange(settingsList);
        }

        public bool Contains(KeyValuePair<uint, IFullMatrixCaptureSettings> item)
        {
            var settings = ValidateAndGetSettings(item.Value);

            return base.Contains(new KeyValuePair<uint, FullMatrixCaptureSettings>(item.Key, settings));
        }

        public bool ContainsValue(IFullMatrixCaptureSettings value)
        {
            // Here a null or wrongly typed value both give ArgumentException, unlike
            // ValidateAndGetSettings.
            if (!(value is FullMatrixCaptureSettings settings))
                throw new ArgumentException($"{nameof(value)} must be of type {typeof(FullMatrixCaptureSettings)}");

            return base.ContainsValue(settings);
        }

        /// <summary>
        /// Converts an interface value to the concrete type; null gives ArgumentNullException for
        /// value, and a non-null value of another type also gives ArgumentNullException, carrying a
        /// message in place of a parameter name.
        /// </summary>
        private static FullMatrixCaptureSettings ValidateAndGetSettings(IFullMatrixCaptureSettings iSettings)
        {
            if (iSettings == null)
            {
                throw new ArgumentNullException("value");
            }

            if (!(iSettings is FullMatrixCaptureSettings fmcSettings))
            {
                throw new ArgumentNullException($"value must be of type {nameof(FullMatrixCaptureSettings)}");
            }

            return fmcSettings;
        }

        ICollection<uint> IDictionary<uint, IFullMatrixCaptureSettings>.Keys => ((IDictionary<uint, FullMatrixCaptureSettings>)this).Keys;

        /// <summary>
        /// Builds a new list on each access, so the returned collection is a snapshot of the values
        /// at that moment.
        /// </summary>
        ICollection<IFullMatrixCaptureSettings> IDictionary<uint, IFullMatrixCaptureSettings>.Values =>
            Values.Cast<IFullMatrixCaptureSettings>().ToList();

        #endregion

        public void Swap(
            IFullMatrixCaptureSettings previousSettings, IFullMatrixCaptureSettings newSettings)
        {
            // The as casts turn a value of another type into null, so the concrete Swap rejects it
            // with ArgumentNullException.
            Swap(previousSettings as FullMatrixCaptureSettings, newSettings as FullMatrixCaptureSettings);
        }

        IEnumerator<KeyValuePair<uint, IFullMatrixCaptureSettings>>
            IEnumerable<KeyValuePair<uint, IFullMatrixCaptureSettings>>.GetEnumerator()
        {
            // Enumerates the concrete pairs and upcasts each value, so iteration follows the base
            // dictionary's order.
            return ((IEnumerable<KeyValuePair<uint, FullMatrixCaptureSettings>>)this).Select(kvp => new KeyValuePair<uint, IFullMatrixCaptureSettings>(kvp.Key, kvp.Value))
                       .GetEnumerator();
        }

        public bool TryGetValue(
            uint key, out IFullMatrixCaptureSettings value)
        {
            // Delegates to the concrete TryGetValue; value receives whatever that overload
            // produced, hit or miss.
            var result = TryGetValue(key, out FullMatrixCaptureSettings settings);
            value = settings;

            return result;
        }

        public void CopyTo(
            KeyValuePair<uint, IFullMatrixCaptureSettings>[] array, int arrayIndex)
        {
            // A temporary array the length of the target receives the pairs at arrayIndex, is
            // converted element by element, and the slice from arrayIndex to the end is copied
            // into array.
            var baseKvpArray = new KeyValuePair<uint, FullMatrixCaptureSettings>[array.Length];
            base.CopyTo(baseKvpArray, arrayIndex);
            var iFullMatrixCaptureSettingsKvpArray = Array.ConvertAll(baseKvpArray,
                item => new KeyValuePair<uint, IFullMatrixCaptureSettings>(item.Key, item.Value));
            Array.Copy(iFullMatrixCaptureSettingsKvpArray, arrayIndex, array, arrayIndex, array.Length - arrayIndex);
        }
    }
}
