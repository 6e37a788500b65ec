using System;
using System.Collections.Generic;
using Minoza.BusinessCore.Data;
using Minoza.DataComponent;
using Minoza.Model.Layout.Configuration;

namespace Minoza.Model.Layout.Data
{
    /// <summary>
    ///     Adapter used to transform TFM cycle data objects from <see cref="IBusinessCycleData"/>
    ///     objects to objects that can be used by either the New or the Legacy Drawing Pipeline.
    ///     <para />
    ///     This class is designed to be used by the <see cref="IBusinessCyclePipeline"/> as a cycle data write handle
    ///     to the <see cref="CycleDataContainer.VolumetricPolylineData"/> container located inside the <see cref="IBusinessCyclePipeline.CurrentCycle"/>.
    /// </summary>
    /// <inheritdoc cref="IEmptyCyclePublisher"/>
    /// <remarks>
    ///     This class is thread-safe.
    /// </remarks>
    internal class TotalFocusingMethodEndScanCycleBusinessPipelineAdapter : IEmptyCyclePublisher
    {
        /// <summary>
        /// Guards the handler list, the enumerator, the cached cycle and the palette values; every
        /// public entry point except ClearCache takes it.
        /// </summary>
        private readonly object _dataAccessLock = new object();
        private readonly List<TwoDimensionalCycleWithPaletteHandler> _twoDimensionalCycleWithPaletteHandlers = new List<TwoDimensionalCycleWithPaletteHandler>();

        private int TotalClientCount => _twoDimensionalCycleWithPaletteHandlers.Count;
        /// <summary>
        /// A single enumerator is kept and reset per publish so handlers can be called without
        /// allocating. It must be recreated after any change to the list, because a List enumerator
        /// is invalidated by Add or Remove.
        /// </summary>
        private IEnumerator<TwoDimensionalCycleWithPaletteHandler> _paletteHandlersEnumerator;

        /// <summary>
        ///     The cycle published to handlers.
        /// </summary>
        private TotalFocusingMethodEndScanCycle _cycle;

        /// <summary>
        ///     The group data accessor for the TFM.
        /// </summary>
        private IGroupDataAccessor _groupDataAccessor;

        /// <summary>
        ///     This instance's Gpu destination, can be null for instances who does not need to clear.
        /// </summary>
        private IGpuDestination _gpuDestination;

        /// <summary>
        ///     Flag indicating whether production is needed, i.e. one or more clients are subscribed.
        /// </summary>
        private bool _productionNeeded;

        /// <summary>
        ///     Start and end Amplitude Paletter properties to be applied to cycle objects.
        /// </summary>
        private float _amplitudePaletteStart;
        private float _amplitudePaletteEnd;


        /// <summary>
        ///     Sets the <see cref="IGroupDataAccessor"/> associated to the <see cref="IGroupData"/> with which
        ///     the <see cref="IVolumetricPolylineDataCollection"/> writtens are associated to.
        /// </summary>
        /// <param name="groupDataAccessor">The <see cref="IGroupDataAccessor"/> instance to be used to access the matching <see cref="IGroupData"/>.</param>
        /// <param name="gpu">
        ///     An optional <see cref="IGpuDestination"/> which will be used to clear its contents upon being (re)subscribed
        ///     regardless of whether production is needed or not.
        /// </param>
        /// <exception cref="ArgumentNullException">If <paramref name="groupDataAccessor"/> is <see langword="null"/>.</exception>
        public void SetGroupDataAccessor(IGroupDataAccessor groupDataAccessor, IGpuDestination gpu = null)
        {
            _groupDataAccessor = groupDataAccessor ?? throw new ArgumentNullException(nameof(groupDataAccessor));
            _gpuDestination = gpu;
        }

        /// <summary>
        ///     Subscribes the specified <paramref name="cycleHandler"/> into this adapters handlers.
        /// </summary>
        /// <param name="cycleHandler">The cycle handler to be called when this adapter <see cref="WriteData"/>.</param>
        public void SubscribeCycleHandler(TwoDimensionalCycleWithPaletteHandler cycleHandler)
        {
            lock (_dataAccessLock)
            {
                // The old enumerator is disposed before the list changes; recreating it right
                // after the change keeps it valid for the next publish.
                _paletteHandlersEnumerator?.Dispose();

                // Duplicates are allowed; a handler subscribed twice is invoked twice per cycle,
                // and Remove drops one occurrence at a time.
                _twoDimensionalCycleWithPaletteHandlers.Add(cycleHandler);
                _paletteHandlersEnumerator = _twoDimensionalCycleWithPaletteHandlers.GetEnumerator();

                UpdateProductionNeeded();
            }
        }

        /// <summary>
        ///     Unsubscribes the specified <paramref name="cycleHandler"/> from this adapters handlers.
        /// </summary>
        /// <param name="cycleHandler">The cycle handler which is no longer to be called when this adapter <see cref="WriteData"/>.</param>
        public void UnsubscribeCycleHandler(TwoDimensionalCycleWithPaletteHandler cycleHandler)
        {
            lock (_dataAccessLock)
            {
                _paletteHandlersEnumerator?.Dispose();

                // Removing a handler that was never subscribed leaves the list unchanged, and
                // production stays as it was.
                _twoDimensionalCycleWithPaletteHandlers.Remove(cycleHandler);
                _paletteHandlersEnumerator = _twoDimensionalCycleWithPaletteHandlers.GetEnumerator();

                UpdateProductionNeeded();
            }
        }

        /// <summary>
        ///     Writes the specified data into this instance.
        /// </summary>
        /// <param name="cycleData">The deserialized data of the TTU.</param>
        /// <exception cref="ArgumentNullException">If <paramref name="cycleData"/> is <see langword="null"/>.</exception>
        /// <remarks>
        ///     This member is thread-safe.
        /// </remarks>
        public void WriteData(IBusinessCycleData cycleData)
        {
            IVolumetricPolylineDataCollection volumetricPolylineDataCollection;

            // Copying variables to avoid locking data access lock the entire execution of this method.
            lock (_dataAccessLock)
            {
                // With no subscribers the cycle is not even looked up, so no cache is built while
                // nobody draws.
                if (!_productionNeeded)
                {
                    return;
                }

                // Data arriving before the accessor is set or initialized is dropped silently
                // rather than throwing.
                if (_groupDataAccessor == null || !_groupDataAccessor.IsInitialized)
                {
                    return;
                }

                // A null cycleData throws NullReferenceException here, inside the lock, not the
                // documented ArgumentNullException.
                var matchingVolumetricPolylineDataCollection = GetMatchingVolumetricPolylineDataCollection(cycleData, _groupDataAccessor.GroupDataId);
                if (matchingVolumetricPolylineDataCollection == null)
                {
                    // If the cycle holds no end scan for this group, handlers are not called and
                    // the previous cached cycle stays as it was.
                    return;
                }

                volumetricPolylineDataCollection = matchingVolumetricPolylineDataCollection;
            }

            // Cache and old handlers updated inside the data access lock, to ensure coherency on
            // the data.
            lock (_dataAccessLock)
            {
                UpdateCycle(volumetricPolylineDataCollection);
                CallOldTfmHandlers(_cycle);
            }
        }

        /// <summary>
        ///     Publishes an empty cycle to this adapter's primary cycle handlers.
        /// </summary>
        public void PublishEmptyCycle()
        {
            lock (_dataAccessLock)
            {
                // Only the GPU destination is cleared; handlers are not called, and with no
                // destination this does nothing.
                _gpuDestination?.Clear(null, GpuDataType.TfmEndData);
            }
        }

        /// <summary>
        ///     Sets both Amplitude Palette properties, which are used internally when creating new cache data.
        /// </summary>
        /// <remarks>
        ///     This will cause the cached data to be recreated.
        /// </remarks>
        public void SetAmplitudePaletteProperties(double start, double end)
        {
            lock (_dataAccessLock)
            {
                // The palette values are read only when a new cycle is built, so clearing the
                // cache is what makes them take effect on the next write.
                _amplitudePaletteStart = (float)start;
                _amplitudePaletteEnd = (float)end;
                ClearCache();
            }
        }

        /// <summary>
        ///     Clears the cached data.
        /// </summary>
        /// <remarks>
        ///     This member is thread-safe.
        /// </remarks>
        public void ClearCache()
        {
            // Takes no lock of its own; SetAmplitudePaletteProperties calls it with the lock held.
            _cycle?.Dispose();
            _cycle = null;
        }

        /// <summary>
        ///     Updates this adapter's cycle to the new values provided or creates one if it doesn't exist.
        /// </summary>
        /// <remarks>
        ///     This member is thread-safe.
        /// </remarks>
        private void UpdateCycle(IVolumetricPolylineDataCollection volumetricPolylineDataCollection)
        {
            // Once created, the cycle keeps its palette range; only ClearCache followed by a new
            // write applies new palette values.
            if (_cycle == null)
            {
                _cycle = new TotalFocusingMethodEndScanCycle(volumetricPolylineDataCollection, _amplitudePaletteStart, _amplitudePaletteEnd);
                return;
            }

            _cycle.UpdateSource(volumetricPolylineDataCollection);
        }

        /// <summary>
        ///     Updates the <see cref="_productionNeeded"/> flag based on the current <see cref="TotalClientCount"/>.
        /// </summary>
        private void UpdateProductionNeeded()
        {
            _productionNeeded = TotalClientCount > 0;
        }

        /// <summary>
        ///     Invokes the DISPLAY pipeline subscribed cycle handlers
        ///     with the specified <paramref name="cycle"/>
        /// </summary>
        private void CallOldTfmHandlers(ITwoDimensionalCycleWithPalette cycle)
        {
            // Reset lets one enumerator serve every publish; it relies on the list having been
            // left unchanged since the enumerator was created.
            _paletteHandlersEnumerator.Reset();

            while (_paletteHandlersEnumerator.MoveNext())
            {
                _paletteHandlersEnumerator.Current.Invoke(cycle);
            }
        }

        /// <summary>
        ///     Returns the first <see cref="IVolumetricPolylineDataCollection"/> in the specified <paramref name="cycleData"/>
        ///     which matches the specified <paramref name="groupDataID"/>.
        /// </summary>
        /// <param name="cycleData">The cycle data which contains the volumetric line collection.</param>
        /// <param name="groupDataID">The ID of the <see cref="IGroupData"/> to search.</param>
        /// <returns>
        ///     Either the volumetric polyline data collection matching the specified <paramref name="groupDataID"/>
        ///     or <see langword="null"/> if no match was found.
        /// </returns>
        private IVolumetricPolylineDataCollection GetMatchingVolumetricPolylineDataCollection(IBusinessCycleData cycleData, int groupDataID)
        {
            // The first match wins; later collections with the same group ID are ignored.
            foreach (var collection in cycleData.TotalFocusingMethodEndScans)
            {
                if (collection.GroupDataID == groupDataID)
                {
                    return collection;
                }
            }

            return null;
        }
    }
}
