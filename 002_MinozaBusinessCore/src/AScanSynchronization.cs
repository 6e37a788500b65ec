/*
 * Decides whether an A-scan can be synchronised on the crossing of gate I, and keeps track of the
 * A-scan synchronisation source for one group. The availability helpers require a zero refracted
 * angle, and for conventional probes also flat or contact wedges on both pulser and receiver. The
 * synchronisation object builds its list of sources from a supplied predicate. At construction it
 * resets the stored source to the first available one if the stored source is not in that list. It
 * exposes a choice value whose setter reaches SetSynchronizationSource through calibration, backup
 * and data-pipeline scope wrappers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Collections;
using BaseUtil.Net;
using BaseUtil.Net.Lock;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Builder;
using Minoza.BusinessCore.Calibration;
using Minoza.BusinessCore.Conventional;
using Minoza.BusinessCore.FocalLaws;
using Minoza.BusinessCore.PhasedArray;
using Minoza.BusinessCore.Setup;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.Gate;

namespace Minoza.BusinessCore
{
    internal static class AScanSynchronisationAvailability
    {
        /// <summary>
        /// Tolerance under which an angle is treated as zero.
        /// </summary>
        private static readonly double AngleEpsilon = 1e-08;

        public static bool IsAScanSynchronisationIPositionAvailable(IPhasedArrayConventionalContextGroup contextGroup, IConventionalProbeAssembly probeAssembly)
        {
            // Only the first context's refracted angle is checked, so the group needs at least one
            // context.
            if (Math.Abs(contextGroup.Contexts[0].BeamPositioning.RefractedAngle) > AngleEpsilon)
            {
                return false;
            }

            var pulserWedge = probeAssembly.ConfiguredProbePulser.Value.Wedge;
            var receiverWedge = probeAssembly.ConfiguredProbeReceiver.Value.Wedge;
            var pulserWedgeModel = pulserWedge.Model;
            var receiverWedgeModel = receiverWedge.Model;
            var pulserWedgeUserIdentifier = pulserWedge.UserDefinedIdentifier;
            var receiverWedgeUserIdentifier = receiverWedge.UserDefinedIdentifier;
            var pulserWedgeAngle = pulserWedge.Angle;
            var receiverWedgeAngle = receiverWedge.Angle;

            // A wedge counts as flat if its user identifier is empty, its model is "Contact", or
            // its angle is below the tolerance, and both wedges must pass. For example, pulser
            // angle 0 with receiver model "Contact" gives true, but a pulser wedge with a 36°
            // angle and another model gives false.
            if (pulserWedgeUserIdentifier == "" || pulserWedgeModel == "Contact" || pulserWedgeAngle < AngleEpsilon)
            {
                if(receiverWedgeUserIdentifier == "" || receiverWedgeModel == "Contact" || receiverWedgeAngle < AngleEpsilon)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Phased-array rule: only a linear-at-zero formation whose beam refracted angle is zero
        /// within the tolerance allows synchronisation on gate I.
        /// </summary>
        public static bool IsAScanSynchronisationIPositionAvailable(IPhasedArrayConventionalContextGroup contextGroup, IPhasedArrayProbeAssembly probeAssembly)
        {
            if(contextGroup.BeamFormationType.Value != FormationType.LinearAtZero)
            {
                return false;
            }

            // The cast relies on the formation check above, which makes the parameters linear
            // ones.
            if (Math.Abs(((ILinearBeamGenerationParameters)contextGroup.BeamGenerationParameters).BeamRefractedAngle.Value) > AngleEpsilon)
            {
                return false;
            }

            return true;
        }
    }

    internal class AScanSynchronization : IDisposable
    {
        private const uint GateIIdentifier = 0;

        /// <summary>
        /// Shared instances, so list membership checks and source comparisons use these same
        /// objects.
        /// </summary>
        internal static readonly SynchronizationSource MainBang = SynchronizationSource.CreateMainBang();
        internal static readonly SynchronizationSource GateICrossing = SynchronizationSource.CreateGate(GateIIdentifier, GateEventType.Crossing);

        private readonly ConfigurationParameter _configParams;
        private readonly GroupIdentifier _groupId;
        private readonly ObservableList<SynchronizationSource> _availableSources;
        private readonly IContextCollection _contexts;
        private readonly Func<bool> _isSynchronizationOnICrossingPossible;
        private readonly IReadOnlyDictionary<uint, IGate> _gates;

        internal ChoiceValue<SynchronizationSource> Source { get; }

        public AScanSynchronization(
            GroupIdentifier groupId,
            Func<bool> isSynchronizationOnICrossingPossible,
            ConfigurationParameter configParams,
            BackupAndCompareGenerator backupAndCompareGenerator,
            CalibrationState calibrationState,
            INotificationLock notificationLock,
            IDataPipelineScopeFactory dataPipelineScopableFactory,
            IContextCollection contexts,
            IReadOnlyDictionary<uint, IGate> gates)
        {
            _contexts = contexts;
            _groupId = groupId;
            _isSynchronizationOnICrossingPossible = isSynchronizationOnICrossingPossible;
            _configParams = configParams;
            _gates = gates;
            _availableSources = new LocalObservableList<SynchronizationSource>(null);

            // The source list must be filled before the stored source is checked against it.
            UpdateAvailableSynchronizationSources();

            var tmmp = GetSynchronizationSource();
            if (!_availableSources.Contains(tmmp))
            {
                // Called directly here, so this initial correction bypasses the calibration and
                // backup wrappers built below.
                SetSynchronizationSource(_availableSources.First());
            }

            // The setter chain is built from the inside out: a data-pipeline scope around
            // SetSynchronizationSource, a backup-and-compare scope around that, and a wedge-delay
            // calibration wrapper outermost.
            var scopedSetter = dataPipelineScopableFactory.CreateScopeGenerator<SynchronizationSource>(SetSynchronizationSource, false);
            Source = new ChoiceValueBuilder<SynchronizationSource>
            {
            }
            .SetValue(CalibrationStateWrapper.CreateWrapper(calibrationState, GetSynchronizationSource, backupAndCompareGenerator.CreateScopeGenerator<SynchronizationSource>(scopedSetter, true, _groupId.Identifier), notificationLock, CalibrationType.WedgeDelay))
            .SetAvailableItemsExternal(_availableSources)
            .BuildResult("AScanSynchronization.Source");
        }

        /// <summary>
        /// Main bang is always added, so the list is never empty and First() in the constructor
        /// cannot fail. Call this again whenever the predicate's answer may have changed.
        /// </summary>
        internal void UpdateAvailableSynchronizationSources()
        {
            var sources = new List<SynchronizationSource>
            {
                MainBang
            };
            if (_isSynchronizationOnICrossingPossible())
            {
                sources.Add(GateICrossing);
            }
            _availableSources.Swap(sources);
        }

        private SynchronizationSource GetSynchronizationSource()
        {
            return _configParams.DataProgramming.Configuration.AScan.GetAScanSynchronization(_groupId);
        }

        private void SetSynchronizationSource(SynchronizationSource source)
        {
            // Gate-by-context mode is switched off for the whole update and switched back on at
            // the end only if it was on before.
            var gateIsByContext = _configParams.DataProgramming.GetGateIsByContext();
            if (gateIsByContext)
            {
                _configParams.DataProgramming.SetGateIsByContext(false);
            }

            // Every gate saves its start and width before the reference changes, so that positions
            // can be reapplied afterwards.
            foreach (var gate in _gates)
            {
                gate.Value.SaveStartAndWidth();
            }

            _configParams.DataProgramming.Configuration.AScan.SetAScanSynchronization(_groupId, source);

            foreach (var gate in _gates)
            {
                if(gate.Value.ID != GateIIdentifier)
                {
                    gate.Value.ReApplyStartAndWidth();
                }
            }

            // The first context's A-scan start, in depth and in time, becomes gate I's C-scan
            // start when main bang is selected. This throws if there are no contexts.
            var firstContext = _contexts.Values.First();
            var inDepth = firstContext.AscanWindow.StartInDepth.Value;
            var inTime = firstContext.AscanWindow.StartInTime.Value;
            if (source.IsMainBang)
            {
                var gateI = _gates[GateIIdentifier];
                // True-depth gates take the depth start and the others take the time start. In
                // both cases the gate's current range is kept.
                if(gateI.ConfigurationType.Value == GateConfigurationType.TrueDepth)
                {
                    gateI.CscanWindow.SetInDepth(inDepth, gateI.CscanWindow.RangeInDepth.Value);
                }
                else
                {
                    gateI.CscanWindow.SetInTime(inTime, gateI.CscanWindow.RangeInTime.Value);
                }
            }

            foreach (var context in _contexts.Values)
            {
                // Each context's time-corrected gain curve is reprogrammed with its own
                // sizing-curve synchronisation flag, because the time reference has changed.
                _configParams.DataProgramming.Configuration.AScan.ReprogramTimeCorrectedGainCurve(context.IsSizingCurveSynchronized(), _groupId, context.ID);
            }

            if (gateIsByContext)
            {
                _configParams.DataProgramming.SetGateIsByContext(true);
            }
        }

        public void Dispose()
        {
            _availableSources?.Dispose();
        }
    }
}
