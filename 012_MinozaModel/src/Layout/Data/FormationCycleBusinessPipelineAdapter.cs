using System;
using System.Collections.Generic;
using BaseUtil.Net.Extensions;
using Minoza.BusinessCore.Data;
using Minoza.DataComponent;
using Minoza.Model.Layout.Axes;
using Minoza.Model.Layout.Configuration;

namespace Minoza.Model.Layout.Data
{
    /// <summary>
    ///     Adapter used to transform Formation cycle data objects from <see cref="IBusinessCycleData"/>
    ///     objects to objects that can be used by either the New or the Legacy Drawing Pipeline.
    ///     <para />
    ///     This class is designed to be used by the <see cref="IBusinessCyclePipeline"/> as a cycle data write handle
    ///     to the <see cref="CycleDataContainer.AScanFormations"/> container located inside the <see cref="IBusinessCyclePipeline.CurrentCycle"/>.
    /// </summary>
    /// <inheritdoc cref="IEmptyCyclePublisher"/>
    /// <remarks>
    ///     This class is thread-safe.
    /// </remarks>
    internal class FormationCycleBusinessPipelineAdapter : IEmptyCyclePublisher
    {
        /// <summary>
        /// Guards the handler list, the group accessor, the cached cycle and the palette values.
        /// </summary>
        private readonly object _dataAccessLock = new object();
        private readonly List<FormationCycleHandler> _twoDimensionalCycleWithPaletteHandlers = new List<FormationCycleHandler>();

        /// <summary>
        ///     The cycle published to handlers.
        /// </summary>
        private FormationCycle _cycle;

        private int TotalClientCount => _twoDimensionalCycleWithPaletteHandlers.Count;
        /// <summary>
        /// Read only when a new cycle is built; changing it takes effect after the cache is cleared
        /// and the next write arrives.
        /// </summary>
        public bool UseLegs { get; set; }

        /// <summary>
        ///     The group data accessor for the Formation.
        /// </summary>
        private IGroupDataAccessor _formationGroupDataAccessor;

        /// <summary>
        ///     This adapter's Gpu destination, can be null for instances which does not need to clear.
        /// </summary>
        private IGpuDestination _gpuDestination;

        /// <summary>
        ///     Flag indicating whether production is needed, i.e. one or more clients are subscribed.
        /// </summary>
        private bool _productionNeeded = false;

        /// <summary>
        ///     Percentage mode value to be used when an AScan has no data.
        /// </summary>
        private float _percentageMode = 0.0f;

        /// <summary>
        ///     Start and end Amplitude Paletter properties to be applied to cycle objects.
        /// </summary>
        private float _amplitudePaletteStart;
        private float _amplitudePaletteEnd;

        /// <summary>
        ///     The Horizontal axis, used for special cases, such as when manual zoom is enabled.
        /// </summary>
        private IAxis _horizontalAxis;


        /// <summary>
        ///     Sets the <see cref="IAxis"/> to be used for the horizontal axis.
        /// </summary>
        /// <param name="horizontalAxis">The axis to be used for the horizontal axis.</param>
        /// <exception cref="ArgumentNullException">If <paramref name="horizontalAxis"/> is <see langword="null"/>.</exception>
        public void SetHorizontalAxis(IAxis horizontalAxis)
        {
            // Must be set before the first cycle is built to count; once the cycle exists, a new
            // axis is not picked up until the cache is cleared.
            horizontalAxis.ThrowIfNull(nameof(horizontalAxis));
            _horizontalAxis = horizontalAxis;
        }

        /// <summary>
        ///     Sets the <see cref="IGroupDataAccessor"/> associated to the <see cref="IGroupData"/> with which
        ///     the <see cref="IAScanFormation"/>s writtens are associated to.
        /// </summary>
        /// <param name="groupDataAccessor">The <see cref="IGroupDataAccessor"/> instance to be used to access the matching <see cref="IGroupData"/>.</param>
        /// <param name="gpuDestination">
        ///     An optional <see cref="IGpuDestination"/> which will be used to clear its contents upon being (re)subscribed
        ///     regardless of whether production is needed or not.
        /// </param>
        /// <exception cref="ArgumentNullException">If <paramref name="groupDataAccessor"/> is <see langword="null"/>.</exception>
        public void SetFormationGroupDataAccessor(IGroupDataAccessor groupDataAccessor, IGpuDestination gpuDestination = null)
        {
            _formationGroupDataAccessor = groupDataAccessor ?? throw new ArgumentNullException(nameof(groupDataAccessor));
            _gpuDestination = gpuDestination;
        }

        /// <summary>
        ///     Subscribes the specified <paramref name="cycleHandler"/> into this adapters handlers.
        /// </summary>
        /// <param name="cycleHandler">The cycle handler to be called when this adapter <see cref="WriteData"/>.</param>
        public void SubscribeCycleHandler(FormationCycleHandler cycleHandler)
        {
            lock (_dataAccessLock)
            {
                // Duplicates are allowed and each occurrence is invoked on every publish.
                _twoDimensionalCycleWithPaletteHandlers.Add(cycleHandler);
                UpdateProductionNeeded();
            }
        }

        /// <summary>
        ///     Unsubscribes the specified <paramref name="cycleHandler"/> from this adapters handlers.
        /// </summary>
        /// <param name="cycleHandler">The cycle handler which is no longer to be called when this adapter <see cref="WriteData"/>.</param>
        public void UnsubscribeCycleHandler(FormationCycleHandler cycleHandler)
        {
            lock (_dataAccessLock)
            {
                _twoDimensionalCycleWithPaletteHandlers.Remove(cycleHandler);
                UpdateProductionNeeded();
            }
        }

        /// <summary>
        ///     Writes the specified cycle data to this instance
        /// </summary>
        /// <param name="cycleData">The deserialized data of the TTU.</param>
        /// <exception cref="ArgumentNullException">If <paramref name="cycleData"/> is <see langword="null"/>.</exception>
        /// <remarks>
        ///     This member is thread-safe.
        /// </remarks>
        public void WriteData(IBusinessCycleData cycleData)
        {
            IAScanFormation aScanFormation;

            // Copying variables to avoid locking data access lock the entire execution of this method.
            lock (_dataAccessLock)
            {
                // No subscribers means no lookup and no cycle construction.
                if (!_productionNeeded)
                {
                    return;
                }

                if (_formationGroupDataAccessor == null || !_formationGroupDataAccessor.IsInitialized)
                {
                    return;
                }

                // A null cycleData throws NullReferenceException here rather than the documented
                // ArgumentNullException.
                aScanFormation = GetMatchingAscanFormation(cycleData, _formationGroupDataAccessor.GroupDataId);
            }

            if (aScanFormation == null)
            {
                // Even if an empty cycle is published built with an empty formation,
                // no valid data will be displayed as there's no data and all the handlers are cleared.
                // This prevents a formation cycle with bad data to be displayed upon startup.
                return;
            }

            // Cache is updated before publishing, holding the data access lock only around cache access.
            // Assuming that updating the cache will be faster than updating the drawings, this will help preventing deadlocks.
            UpdateCycle(aScanFormation);

            // Handlers updated inside the data access lock, to ensure coherency on the data.
            lock (_dataAccessLock)
            {
                if (_cycle == null)
                {
                    UpdateCycle(aScanFormation);
                }

                // Handlers run while holding the lock, so a handler that subscribes or
                // unsubscribes on another thread blocks until publishing ends.
                CallHandlers(_cycle);
            }
        }

        /// <summary>
        ///     Sets the value of <see cref="_percentageMode"/>.
        /// </summary>
        /// <remarks>
        ///     This will cause the cached data to be recreated.
        /// </remarks>
        public void SetPercentageMode(float percentageMode)
        {
            // Unlike the palette setter, this takes no lock, so it can race with UpdateCycle
            // building a cycle from the previous value.
            _percentageMode = percentageMode;
            ClearCache();
        }

        /// <summary>
        ///     Clears the cached data.
        /// </summary>
        /// <remarks>
        ///     This member is thread-safe.
        /// </remarks>
        public void ClearCache()
        {
            // Cleared inside the data access lock so the cycle is not disposed while it is updated or published.
            lock (_dataAccessLock)
            {
                _cycle?.Dispose();
                // Any cycle already handed to handlers is disposed here; handlers must not keep using
                // it after a cache clear.
                _cycle = null;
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
                _amplitudePaletteStart = (float)start;
                _amplitudePaletteEnd = (float)end;
                ClearCache();
            }
        }

        /// <summary>
        ///     Publishes an empty cycle, either by clearing the Gpu destination or by calling the handlers.
        /// </summary>
        /// <remarks>
        ///     This member is thread-safe.
        /// </remarks>
        public void PublishEmptyCycle()
        {
            lock (_dataAccessLock)
            {
                // The new pipeline clears only this group's formation data on the GPU; the legacy
                // path sends the shared empty cycle to every handler instead.
                if (DebugOptions.UseNewBCSPipeline)
                {
                    // Throws NullReferenceException if no group accessor has been set, while the
                    // GPU destination may still be null.
                    _gpuDestination?.Clear(new List<uint>() {(uint) _formationGroupDataAccessor.GroupDataId},  GpuDataType.BscanData);
                    return;
                }

                // Runs even with no subscribers; with an empty list it simply does nothing.
                CallHandlers(EmptyFormationCycle.Instance);
            }
        }

        /// <summary>
        ///     Updates this adapter's cycle to the new values provided or creates one if it doesn't exist.
        /// </summary>
        /// <remarks>
        ///     This member is thread-safe.
        /// </remarks>
        private void UpdateCycle(IAScanFormation aScanFormation)
        {
            // The null check happens outside the lock, so two concurrent writers can both build a
            // cycle and the last one wins, leaving the other undisposed.
            if (_cycle == null)
            {
                // Cycle creation can be very time consuming. Protecting the mutable data it uses (PercentageMode)
                // within a data access lock to ensure that everything is coherent. Concurrent access can happen since
                // this method is called outside the data lock in WriteData(), in order to minimize the time spent locking
                // the data and waiting for handlers execution to be done.
                lock(_dataAccessLock)
                {
                    _cycle = new FormationCycle(aScanFormation, _horizontalAxis, _percentageMode, UseLegs, _amplitudePaletteStart, _amplitudePaletteEnd);
                }

                return;
            }

            // Updates the existing cycle in place inside the lock, so it is not disposed meanwhile.
            lock (_dataAccessLock)
            {
                _cycle?.UpdateSource(aScanFormation);
            }
        }

        /// <summary>
        ///     Updates the <see cref="_productionNeeded"/> flag based on the current <see cref="TotalClientCount"/>.
        /// </summary>
        private void UpdateProductionNeeded()
        {
            _productionNeeded = TotalClientCount > 0;
        }

        /// <summary>
        ///     Invokes all the currently subscribed handlers with the specified <paramref name="cycle"/>.
        /// </summary>
        private void CallHandlers(IFormationCycle cycle)
        {
            // A snapshot is walked so a handler that subscribes or unsubscribes from its callback
            // does not disturb this publish.
            foreach (var cycleHandler in _twoDimensionalCycleWithPaletteHandlers.ToArray())
            {
                cycleHandler.Invoke(cycle);
            }
        }

        /// <summary>
        ///     Gets the <see cref="IAScanFormation"/> of the specified <paramref name="cycleData"/>
        ///     matching the specified <paramref name="groupDataIndex"/> (retrieved from the matching
        ///     <see cref="IGroupDataAccessor"/> instance).
        /// </summary>
        /// <returns>
        ///     The <see cref="IAScanFormation"/> matching the specified <paramref name="groupDataIndex"/>,
        ///     otherwise <see langword="null"/> if no match is found.
        /// </returns>
        private IAScanFormation GetMatchingAscanFormation(IBusinessCycleData cycleData, int groupDataIndex)
        {
            // The first formation with a matching group ID is used; later ones are ignored.
            foreach (var aScanFormation in cycleData.AScanFormations)
            {
                if (aScanFormation.GroupDataID == groupDataIndex)
                {
                    return aScanFormation;
                }
            }

            return null;
        }
    }
}
