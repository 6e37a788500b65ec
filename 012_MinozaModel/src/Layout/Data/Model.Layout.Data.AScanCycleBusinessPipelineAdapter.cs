/*
 * Sits between the business pipeline and A-scan consumers. Each WriteData call picks the sample
 * set for the configured group id, builds or reuses a cached AScanCycle, refreshes its curves and
 * gates, and passes it to every subscribed handler. Publishing is skipped while no handler is
 * subscribed. Setting the percentage mode, the I-crossing mode or projection drops the cached
 * cycle, so the next WriteData builds a fresh one with the new settings.
 * SetAScanSamplesDataIndexAccessor must be called before data flows, and projected mode also needs
 * the formation limits and velocity. All state changes and handler calls happen under one lock.
 */
namespace Minoza.Model.Layout.Data
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using BaseUtil.Net.Extensions;
    using Minoza.BusinessCore.Data;
    using Minoza.Model.Layout.Configuration;
    using Minoza.Model.UltrasoundTechnology;
    using Minoza.Model.UltrasoundTechnology.Gate;

    internal class AScanCycleBusinessPipelineAdapter : IEmptyCyclePublisher
    {
        /// <summary>
        /// One lock guards the handler list, the cached cycle and all settings, so a publish never
        /// sees a half-changed configuration.
        /// </summary>
        private readonly object _dataAccessLock = new object();

        private readonly List<AscanCycleHandler> _ascanCycleHandlers = new List<AscanCycleHandler>();

        private BaseUtil.Net.Value.Presentation.INumericProperty<double> _formationStart;
        private BaseUtil.Net.Value.Presentation.INumericProperty<double> _formationRange;
        private BaseUtil.Net.Value.Presentation.IChoiceProperty<UltrasoundCorrectionType> _correctionType;
        private BaseUtil.Net.Value.Presentation.INumericProperty<double> _velocity;

        /// <summary>
        /// Created lazily on the first WriteData after it has been nulled, and reused for later
        /// writes.
        /// </summary>
        private AScanCycle _cycle;
        private IGroupDataAccessor _aScanSamplesDataIndexAccessor;

        /// <summary>
        /// Kept equal to "at least one handler is subscribed" by UpdateProductionNeeded.
        /// </summary>
        private bool _productionNeeded;
        private float _percentageMode;
        private bool _isSourceSynchronizationOnICrossing;

        private Scans.ILayoutGateCollection<GateID> _layoutGateCollection;

        private int TotalClientCount => _ascanCycleHandlers.Count;

        protected object DataAccessLock
        {
            get
            {
                return _dataAccessLock;
            }
        }

        private bool _isProjected;
        public bool IsProjected
        {
            get
            {
                return _isProjected;
            }

            set
            {
                // Only a real change drops the cycle; setting the same value again keeps the
                // cached cycle.
                if (_isProjected != value)
                {
                    _isProjected = value;
                    lock (_dataAccessLock)
                    {
                        // Switching between normal and projected needs a different concrete cycle
                        // type, so the next WriteData rebuilds it.
                        _cycle = null;
                    }
                }
            }
        }

        public void SetAScanSamplesDataIndexAccessor(IGroupDataAccessor dataIndexAccessor)
        {
            dataIndexAccessor.ThrowIfNull("dataIndexAccessor");
            lock (_dataAccessLock)
            {
                _aScanSamplesDataIndexAccessor = dataIndexAccessor;
            }
        }

        public void SubscribeCycleHandler(AscanCycleHandler cycleHandler)
        {
            lock (_dataAccessLock)
            {
                _ascanCycleHandlers.Add(cycleHandler);
                UpdateProductionNeeded();
            }
        }

        public void UnsubscribeCycleHandler(AscanCycleHandler cycleHandler)
        {
            lock (_dataAccessLock)
            {
                _ascanCycleHandlers.Remove(cycleHandler);
                UpdateProductionNeeded();
            }
        }

        public void SetPercentageMode(float percentageMode)
        {
            lock (_dataAccessLock)
            {
                _percentageMode = percentageMode;
                _cycle = null;
            }
        }

        public void SetSourceSynchronizationOnI(bool sourceSynchronizationOnICrossing)
        {
            lock (_dataAccessLock)
            {
                _isSourceSynchronizationOnICrossing = sourceSynchronizationOnICrossing;
                _cycle = null;
            }

        }

        public void WriteData(IBusinessCycleData businessCycleData)
        {
            IReadOnlyList<AScanSamples> aScanSamplesCollection = businessCycleData.AScanSamples;
            IGateSynchronization gateSynchronization = businessCycleData.GateSynchronization;

            lock (_dataAccessLock)
            {
                // With no handlers, the group lookup and the cycle update are skipped entirely.
                if (_productionNeeded == false)
                {
                    return;
                }

                // When no sample set carries this group id, nothing is published for this cycle.
                if (TryGetAScanSampleForGroupDataId(aScanSamplesCollection, _aScanSamplesDataIndexAccessor.GroupDataId, out AScanSamples aScanSamplesToUse) == false)
                {
                    return;
                }

                UpdateCycle(aScanSamplesToUse, gateSynchronization, _isSourceSynchronizationOnICrossing, _percentageMode, ref _cycle);
                CallHandlers(_cycle);
            }
        }

        public void ClearCache()
        {
            lock (_dataAccessLock)
            {
                // Unlike the setters, this disposes the cached cycle before dropping it.
                _cycle?.Dispose();
                _cycle = null;
            }
        }

        public void SetFormationLimits(BaseUtil.Net.Value.Presentation.INumericProperty<double> formationStart, BaseUtil.Net.Value.Presentation.INumericProperty<double> formationRange, BaseUtil.Net.Value.Presentation.IChoiceProperty<UltrasoundCorrectionType> correctionType)
        {
            lock (DataAccessLock)
            {
                _formationStart = formationStart;
                _formationRange = formationRange;
                _correctionType = correctionType;
            }
        }

        public void SetGateConfigurationSource(Scans.ILayoutGateCollection<GateID> layoutGateCollection)
        {
            if (layoutGateCollection == null)
            {
                throw new ArgumentNullException("layoutGateCollection");
            }

            // This assignment is not under the lock. While this is unset, UpdateCycle creates and
            // updates no gates.
            _layoutGateCollection = layoutGateCollection;
        }

        public void SetVelocity(BaseUtil.Net.Value.Presentation.INumericProperty<double> velocity)
        {
            lock (DataAccessLock)
            {
                _velocity = velocity;
            }
        }

        public void PublishEmptyCycle()
        {
            lock (DataAccessLock)
            {
                // Sent even when no handler is subscribed; with an empty list the call does
                // nothing.
                CallHandlers(EmptyAScanCycle.Instance);
            }
        }

        private void UpdateCycle(AScanSamples aScanSamples, IGateSynchronization gateSynchronization, bool sourceSynchronizationOnICrossing, float percentageMode, ref AScanCycle cycle)
        {
            // Only windows for this adapter's group take part; the list is materialized because it
            // is read several times.
            List<IGateWindow> enabledGateWindows = FilterGateWindowsForGroupDataId(gateSynchronization.GateWindows, _aScanSamplesDataIndexAccessor.GroupDataId).ToList();

            if (cycle == null)
            {
                if (IsProjected)
                {
                    InitCycleProjected(aScanSamples, percentageMode, ref cycle);
                }
                else
                {
                    InitCycleNormal(aScanSamples, percentageMode, ref cycle);
                }

                // A new cycle starts with no gates, so they are built immediately after creation.
                if (_layoutGateCollection != null)
                {
                    cycle.InitializeGates(_layoutGateCollection, enabledGateWindows, sourceSynchronizationOnICrossing);
                }
            }

            // Rebuilds the gates when the enabled windows changed since the last write. With
            // I-crossing on and only a B window, the counts are 1 and 2, so InitializeGates runs
            // on each write; it then finds nothing to add or remove.
            if (_layoutGateCollection != null && AreGatesTheSame(enabledGateWindows, cycle.Gates) == false)
            {
                cycle.InitializeGates(_layoutGateCollection, enabledGateWindows, sourceSynchronizationOnICrossing);
            }

            cycle.UpdateSource(aScanSamples);
            // With no enabled window the gate positions are not updated, and the I-crossing ratio
            // becomes null.
            bool publishData = enabledGateWindows.Any();
            if (publishData)
            {
                cycle.UpdateGateSynchronization(enabledGateWindows, aScanSamples.SignalPoints, gateSynchronization, sourceSynchronizationOnICrossing);
            }

            cycle.UpdateAbsoluteICrossingPosition(publishData, gateSynchronization.AbsoluteICrossingPosition, aScanSamples.SignalPoints);
        }

        private static bool AreGatesTheSame(IReadOnlyList<IGateWindow> gateWindows, IReadOnlyDictionary<int, IGate> cycleGates)
        {
            // Equal counts plus every window id being present means the same id set, as long as
            // the window ids are distinct.
            if (gateWindows.Count != cycleGates.Count)
            {
                return false;
            }

            for (int i = 0; i < gateWindows.Count; ++i)
            {
                if (cycleGates.ContainsKey((int)gateWindows[i].GateId) == false)
                {
                    return false;
                }
            }

            return true;
        }

        private static void InitCycleNormal(AScanSamples aScanSamples, float percentageMode, ref AScanCycle cycle)
        {
            cycle = new AScanCycleNormal(percentageMode);
            cycle.Initialize(aScanSamples);
        }

        private void InitCycleProjected(AScanSamples aScanSamples, float percentageMode, ref AScanCycle cycle)
        {
            // Monitor locks are reentrant, so taking the lock here while WriteData already holds
            // it does not block.
            lock (DataAccessLock)
            {
                // The projected cycle captures the formation, correction and velocity properties
                // that were last set; null ones are passed through as they are.
                cycle = new AScanCycleProjected(percentageMode, _formationStart, _formationRange, _correctionType, _velocity);
                cycle.Initialize(aScanSamples);
            }
        }

        private void UpdateProductionNeeded()
        {
            _productionNeeded = TotalClientCount > 0;
        }

        private void CallHandlers(IAscanCycle cycle)
        {
            // A snapshot is walked so a handler that subscribes or unsubscribes from its callback
            // does not disturb this publish.
            AscanCycleHandler[] handlers = _ascanCycleHandlers.ToArray();
            foreach (AscanCycleHandler handler in handlers)
            {
                // Null entries in the list are skipped.
                handler?.Invoke(cycle);
            }
        }

        private static bool TryGetAScanSampleForGroupDataId(IEnumerable<AScanSamples> aScanSamples, int groupDataId, out AScanSamples aScanSample)
        {
            foreach (AScanSamples aScan in aScanSamples)
            {
                if (aScan.GroupDataID == groupDataId)
                {
                    aScanSample = aScan;
                    return true;
                }
            }

            aScanSample = default;
            return false;
        }

        private static IEnumerable<IGateWindow> FilterGateWindowsForGroupDataId(IEnumerable<IGateWindow> gateWindows, int groupDataId)
        {
            return gateWindows.Where(gateWindow => gateWindow.GroupDataId == groupDataId);
        }
    }
}
