/*
 * Rebuilds a group's active readings from its reading selection and pushes the matching reading
 * descriptors into the business pipeline configurators. ConfigureCurrentReadings and
 * UpdateReadings both raise a lockable event. Its handler, FinalizeReadingConfiguration, runs
 * ConfigureReadings and then raises the selection-changed notification. ConfigureReadings takes a
 * snapshot of the active readings and rebuilds them. It then adds a hidden gate A percent reading
 * when one is needed, adjusts the A-scan configurator for PercentUr and PercentUm readings, and
 * sets the descriptors, which are split between box gate and single C-scan for FMC. It reapplies a
 * configuration that setting the descriptors left unapplied, switches the three zone updaters on
 * or off, and starts playback only for reading types that were not active before.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Extensions;
using BaseUtil.Net.Lock;
using Minoza.BusinessCore.FullMatrixCapture;
using Minoza.Model.Layout.Configuration;
using Minoza.Model.Layout.Configuration.Configurators;
using Minoza.Model.Playback;
using Minoza.Model.Reading.Accessor;
using Minoza.Model.Specimen;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.Gate;
using Minoza.Model.UltrasoundTechnology.TotalFocusingMethod;

namespace Minoza.Model.Reading
{
    internal class ReadingsConfigurator : ReadingsConfiguratorBase, IReadingsConfigurator
    {
        /// <summary>
        /// Every reconfiguration goes through this handler, which is built on the shared
        /// notification lock. Raising it runs FinalizeReadingConfiguration.
        /// </summary>
        private readonly LockableEventHandler _lockableFinalizeReadingConfiguration;

        /// <summary>
        /// True when the selection value is null or holds no entries. ConfigureCurrentReadings and
        /// UpdateActiveReadings do nothing in that case.
        /// </summary>
        private bool IsEmpty
        {
            get
            {
                return (Group.Readings.ReadingSelection.Value?.Count ?? 0) == 0;
            }
        }

        /// <summary>
        /// The base receives list index 0 when the current selection equals the first available
        /// value, and 1 otherwise. AvailableValues must hold at least one entry, because First
        /// throws on an empty sequence.
        /// </summary>
        internal ReadingsConfigurator(IReadingAccessorFactory readingAccessorFactory, IReadingSource readingSource, IBusinessPipelineConfigurator businessPipelineConfigurator,
            IReadingDescriptorFactory readingDescriptorFactory, IInternalGroup group, ISpecimen specimen, IPlaybackCommandManager playbackCommandManager) :
            base(readingAccessorFactory, readingSource, businessPipelineConfigurator, readingDescriptorFactory, specimen, group, group.Readings.ReadingSelection.Value == group.Readings.ReadingSelection.AvailableValues.First() ? 0 : 1, true, playbackCommandManager)
        {
            playbackCommandManager.ThrowIfNull("playbackCommandManager");
            _lockableFinalizeReadingConfiguration = new LockableEventHandler(this, BaseUtil.Net.Utilities.ValueBuilderPool.Instance.NotificationLock);
            // This subscription is removed again in Dispose.
            _lockableFinalizeReadingConfiguration.LockableEvent += FinalizeReadingConfiguration;

            // All three updaters share the playback manager and the pipeline configurator.
            // ConfigureReadings switches each of them on or off, and Dispose disposes them.
            TfmZoneCursorUpdater = new TfmZoneCursorUpdater(playbackCommandManager, businessPipelineConfigurator);
            ScanIndexZoneUpdater = new ScanIndexZoneUpdater(playbackCommandManager, businessPipelineConfigurator);
            BoxGateZoneUpdater   = new BoxGateZoneUpdater(playbackCommandManager, businessPipelineConfigurator);
            // Gives the base class access to ConfigureCurrentReadings through its action property.
            ConfigureCurrentReadingsAction = ConfigureCurrentReadings;
        }

        internal TfmZoneCursorUpdater TfmZoneCursorUpdater { get; }
        internal ScanIndexZoneUpdater ScanIndexZoneUpdater { get; }
        internal BoxGateZoneUpdater    BoxGateZoneUpdater   { get; }

        /// <summary>
        /// Releases the updaters and unhooks the event handler before the base disposal runs, so
        /// that a late raise does not reach a disposed object.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                TfmZoneCursorUpdater.Dispose();
                ScanIndexZoneUpdater.Dispose();
                BoxGateZoneUpdater  .Dispose();
                _lockableFinalizeReadingConfiguration.LockableEvent -= FinalizeReadingConfiguration;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Does nothing for an empty selection. UpdateReadings, by contrast, raises the event
        /// without this check.
        /// </summary>
        public void ConfigureCurrentReadings()
        {
            if (IsEmpty)
            {
                return;
            }
            _lockableFinalizeReadingConfiguration.RaiseEvent();
        }

        /// <summary>
        /// Returns with nothing changed when there is no single-context C-scan configurator. Every
        /// later step relies on that configurator or on the rebuilt readings.
        /// </summary>
        private void ConfigureReadings()
        {
            ISingleContextCScanDataConfigurator singleContextCscanConfigurator = GetSingleContextCScanDataConfigurator();
            if (singleContextCscanConfigurator == null)
            {
                return;
            }

            // The snapshot is taken before the rebuild so that
            // ExecutePlaybackForNewReadingsIfNeeded can tell which reading types are new.
            var beforeActiveReadings = GetAllActiveReadings();

            UpdateActiveReadings();
            var newActiveReadings = GetAllActiveReadings();

            List<ReadingDescriptor> descriptors = GetReadingDescriptors();

            AddAPercentIfNotPresent(descriptors);

            // The applied state is captured before HandlePercentUrUm and SetReadingsDescriptors,
            // because both can clear read-only flags or change the configuration. It is reapplied
            // below only if it was applied before and no longer is.
            bool isInitialConfigurationApplied = _businessPipelineConfigurator.IsConfigurationApplied;

            HandlePercentUrUm(newActiveReadings, singleContextCscanConfigurator);

            SetReadingsDescriptors(descriptors, singleContextCscanConfigurator);

            Group.UpdateAscanDataSource();

            if (isInitialConfigurationApplied && !_businessPipelineConfigurator.IsConfigurationApplied)
            {
                _businessPipelineConfigurator.ApplyConfiguration();
            }

            UpdateBoxGateIfNeeded();

            UpdateZoneCursorsIfNeeded(newActiveReadings);

            UpdateBoxGateZoneIfNeeded(newActiveReadings);

            ExecutePlaybackForNewReadingsIfNeeded(beforeActiveReadings, newActiveReadings);
        }

        /// <summary>
        /// For FMC, TfmReadingsTool splits the descriptors into a box-gate subset and a single
        /// C-scan subset, and each subset goes to its own configurator. Otherwise the whole list
        /// goes to the C-scan configurator. Both calls always pass true.
        /// </summary>
        private void SetReadingsDescriptors(IReadOnlyList<ReadingDescriptor> descriptors, IReadingsDataConfigurator singleContextCscanConfigurator)
        {
            if (IsFmc)
            {
                IBoxGateDataConfigurator boxGateDataConfigurator = GetBoxGateDataConfigurator();
                IEnumerable<ReadingDescriptor> tfmBoxGateReadingDescriptors = TfmReadingsTool.GetBoxGateDescriptors(descriptors);
                boxGateDataConfigurator.SetReadingDescriptors(tfmBoxGateReadingDescriptors, true);

                IEnumerable<ReadingDescriptor> tfmSingleCscanDescriptors = TfmReadingsTool.GetSingleCscanDescriptors(descriptors);
                singleContextCscanConfigurator.SetReadingDescriptors(tfmSingleCscanDescriptors, true);
            }
            else
            {
                singleContextCscanConfigurator.SetReadingDescriptors(descriptors, true);
            }
        }

        /// <summary>
        /// When any new reading is PercentUr or PercentUm, the A-scan configurator takes its
        /// context source from the C-scan configurator. Read-only flags are cleared first if the
        /// configuration is applied and the group has no single A-scan reading yet. When there is
        /// no such reading, an existing A-scan reading configurator for the group is removed, with
        /// the flags cleared first if the configuration is applied.
        /// </summary>
        private void HandlePercentUrUm(IEnumerable<ActiveReading> newReadings, ISingleContextCScanDataConfigurator configurator)
        {
            bool containsPercentUrUmReading = newReadings.Any(r => r.Type == ReadingType.PercentUr || r.Type == ReadingType.PercentUm);
            if (containsPercentUrUmReading)
            {
                if (_businessPipelineConfigurator.IsConfigurationApplied && !_businessPipelineConfigurator.HasSingleAScanReadingConfigured(Group.ID))
                {
                    _businessPipelineConfigurator.ClearReadOnlyFlags();
                }

                ISingleContextAScanConfigurator singleContextDataConfigurator = GetSingleContextAScanDataConfigurator();
                singleContextDataConfigurator.SetContextSource(configurator.GetContextSource());
            }
            else
            {
                if (_businessPipelineConfigurator.HasSingleAScanReadingConfigured(Group.ID))
                {
                    if (_businessPipelineConfigurator.IsConfigurationApplied)
                    {
                        _businessPipelineConfigurator.ClearReadOnlyFlags();
                    }

                    _businessPipelineConfigurator.RemoveReadingAscanConfigurator(Group.ID);
                }
            }
        }

        /// <summary>
        /// Applies to FMC only. It points the box gate at the current TFM column (cast to uint) and
        /// copies the soft gain of the TFM business group. Each step is skipped when its source is
        /// missing.
        /// </summary>
        private void UpdateBoxGateIfNeeded()
        {
            if (!IsFmc)
            {
                return;
            }

            IBoxGateDataConfigurator boxGateDataConfigurator = GetBoxGateDataConfigurator();
            int? currentColumnIndex = Group.FormationSettings.TotalFocusingMethod.Value?.CurrentColumnIndex;
            if (currentColumnIndex != null)
            {
                boxGateDataConfigurator.SetContextSource((uint)currentColumnIndex.Value);
            }

            var tfmBusinessGroup = Group.BusinessGroup as ITotalFocusingMethodContextGroup;
            if (tfmBusinessGroup != null)
            {
                boxGateDataConfigurator.SetSoftGain(tfmBusinessGroup.GroupGain.SoftGain.Value);
            }
        }

        /// <summary>
        /// Adds a ReflectorGatePercentA descriptor at most once. For FMC this happens only when
        /// MustAddHiddenAPercentReading is true. For other technologies it happens only when the
        /// C-scan gate with ID 1 is enabled.
        /// </summary>
        private void AddAPercentIfNotPresent(ICollection<ReadingDescriptor> descriptors)
        {
            if (IsFmc)
            {
                if (MustAddHiddenAPercentReading())
                {
                    if (descriptors.All(d => d.Type != ReadingType.ReflectorGatePercentA))
                    {
                        // The initializer overrides the constructor's Real position correction and
                        // phased array technology with FMC values and the group's TFM mode.
                        var reading = new ReadingDescriptor(ReadingType.ReflectorGatePercentA, GateEventType.Peak, GatePeakType.Highest,
                            UltrasoundPositionCorrectionType.Real, GateSynchronizationType.Pulse, Technology.PhasedArrayUltrasound)
                        {
                            TfmMode = Group.TfmMode,
                            TechnologyType = Technology.FullMatrixCaptureUltrasound,
                            PositionCorrectionType = UltrasoundPositionCorrectionType.CorrectedVelocity
                        };
                        descriptors.Add(reading);
                    }
                }
            }
            else
            {
                IReadOnlyList<IGate> gates = Group.FormationSettings.UltrasoundFormation.Value.CScanGateAccessor.GetCurrentGateSelector().AvailableValues;
                if (gates != null && gates.Count > 0)
                {
                    // First throws if the list is not empty but contains no gate with ID 1.
                    IGate gateA = gates.First(g => g.ID == 1);
                    if (gateA.IsEnabled.Value)
                    {
                        if (descriptors.All(d => d.Type != ReadingType.ReflectorGatePercentA))
                        {
                            AddGateAPercentReading(descriptors);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// True when gate A of the business TFM group is enabled and the TFM mode is not Pci.
        /// MustUpdateBoxGateZone uses it too.
        /// </summary>
        private bool MustAddHiddenAPercentReading()
        {
            return Group.BusinessTotalFocusingMethodGroup.GateA.Enabled && Group.TfmMode != TfmMode.Pci;
        }

        private static void AddGateAPercentReading(ICollection<ReadingDescriptor> descriptors)
        {
            descriptors.Add(new ReadingDescriptor(ReadingType.ReflectorGatePercentA, GateEventType.Peak, GatePeakType.Highest,
                UltrasoundPositionCorrectionType.Real, GateSynchronizationType.Pulse, Technology.PhasedArrayUltrasound));
        }

        /// <summary>
        /// Each updater is switched on only while at least one matching reading type is active;
        /// otherwise it receives false.
        /// </summary>
        private void UpdateZoneCursorsIfNeeded(ICollection<ActiveReading> newReadings)
        {
            TfmZoneCursorUpdater.SetUpdateZoneOnCursorChanges(newReadings.Any(reading => IsReadingTypeTfmZone(reading.Type)));
            ScanIndexZoneUpdater.SetUpdateZoneOnCursorChanges(newReadings.Any(reading => IsReadingTypeMinimumThicknessInZone(reading.Type)));
        }

        private void UpdateBoxGateZoneIfNeeded(IEnumerable<ActiveReading> newReadings)
        {
            bool mustUpdateBoxGateZone = MustUpdateBoxGateZone(newReadings);
            BoxGateZoneUpdater.SetUpdateZoneOnGateChanges(mustUpdateBoxGateZone);
        }

        /// <summary>
        /// For other technologies the result depends only on whether any reading type supports a
        /// box gate. For FMC it is also true whenever the hidden A percent reading is needed.
        /// </summary>
        private bool MustUpdateBoxGateZone(IEnumerable<ActiveReading> newReadings)
        {
            bool containsBoxGateReadingType = newReadings.Any(x => TfmReadingsTool.IsBoxGateSupported(x.Type));

            if (!IsFmc)
            {
                return containsBoxGateReadingType;
            }
            bool boxGateOverlay = MustAddHiddenAPercentReading() || containsBoxGateReadingType;
            return boxGateOverlay;
        }

        private void ExecutePlaybackForNewReadingsIfNeeded(IEnumerable<ActiveReading> previousReadings, IEnumerable<ActiveReading> newReadings)
        {
            // previousReadings is the HashSet from GetAllActiveReadings, so Contains uses its
            // type-only comparer. For example, if the set before holds ReflectorGatePercentA and
            // the set after holds ReflectorGatePercentA and MinimumThickness, only
            // MinimumThickness counts as added.
            ActiveReading[] addedReadings = newReadings.Where(reading => !previousReadings.Contains(reading)).ToArray();
            ExecutePlaybackIfNeeded(addedReadings);
        }

        /// <summary>
        /// Both commands can run in one call when the added readings include both playback types;
        /// PlayAll runs first.
        /// </summary>
        private void ExecutePlaybackIfNeeded(ICollection<ActiveReading> activeReadings)
        {
            if (activeReadings.Any(reading => reading.PlaybackType == PlaybackType.PlayAll))
            {
                PlaybackCommandManager.PlayAllWithMinimumThicknessReadings();
            }

            if (activeReadings.Any(reading => reading.PlaybackType == PlaybackType.PlayAt))
            {
                PlaybackCommandManager.PlayAtCurrentDataCursor();
            }
        }

        /// <summary>
        /// The readings are configured before the notification is raised, so listeners see the
        /// rebuilt lists.
        /// </summary>
        private void FinalizeReadingConfiguration(object o, EventArgs eventArgs)
        {
            ConfigureReadings();
            RaiseCurrentReadingSelectionChanged(nameof(FinalizeReadingConfiguration));
        }

        /// <summary>
        /// Raises the event even for an empty selection. In that case UpdateActiveReadings keeps
        /// the previous lists, but descriptors and updaters are still refreshed.
        /// </summary>
        public void UpdateReadings()
        {
            _lockableFinalizeReadingConfiguration.RaiseEvent();
        }

        /// <summary>
        /// Merges all lists into one set keyed only by reading type. When a type appears in several
        /// lists, the first entry added is kept.
        /// </summary>
        private HashSet<ActiveReading> GetAllActiveReadings()
        {
            var allReadings = new HashSet<ActiveReading>(new ActiveReadingComparer());
            foreach (ObservableList<ActiveReading> activeReadings in ActiveReadingList)
            {
                allReadings.AddRange(activeReadings);
            }
            return allReadings;
        }

        /// <summary>
        /// Disposes the existing active readings, rebuilds list i from the i-th available
        /// selection, and then swaps in the list at CurrentReadingListIndex as the current
        /// readings. ActiveReadingList needs at least as many entries as AvailableValues.
        /// </summary>
        private void UpdateActiveReadings()
        {
            if (IsEmpty)
            {
                return;
            }

            DisposeAllActiveReadings();
            for (var i = 0; i < Group.Readings.ReadingSelection.AvailableValues.Count; i++)
            {
                IEnumerable<ActiveReading> readingList = GetActiveReadingList(i);
                ActiveReadingList[i].Swap(readingList);
            }

            CurrentActiveReadings.Swap(ActiveReadingList[CurrentReadingListIndex.Value]);
        }

        /// <summary>
        /// CreateActiveReading appends to newReadingList for each choice in the selection at
        /// listIndex.
        /// </summary>
        private IEnumerable<ActiveReading> GetActiveReadingList(int listIndex)
        {
            var newReadingList = new List<ActiveReading>();

            foreach (var choiceReading in Group.Readings.ReadingSelection.AvailableValues[listIndex])
            {
                CreateActiveReading(newReadingList, choiceReading.Value);
            }

            return newReadingList;
        }

        /// <summary>
        /// True for MinimumThickness, AbsouluteMinimumThickness and MinimumThicknessInZone, which
        /// are the types that drive the scan index zone updater.
        /// </summary>
        private static bool IsReadingTypeMinimumThicknessInZone(ReadingType readingType)
        {
            switch (readingType)
            {
                case ReadingType.MinimumThickness:
                case ReadingType.AbsouluteMinimumThickness:
                    return true;
                default:
                    return readingType == ReadingType.MinimumThicknessInZone;
            }
        }

        private static bool IsReadingTypeTfmZone(ReadingType readingType)
        {
            return readingType == ReadingType.ReflectorTfmZone;
        }

        /// <summary>
        /// Two readings count as equal when their types match, whatever their other settings.
        /// Equals treats two nulls as equal, but GetHashCode needs a non-null reading.
        /// </summary>
        private class ActiveReadingComparer : IEqualityComparer<ActiveReading>
        {
            public bool Equals(ActiveReading activeReading, ActiveReading otherActiveReading)
            {
                return activeReading?.Type == otherActiveReading?.Type;
            }

            public int GetHashCode(ActiveReading activeReading)
            {
                return activeReading.Type.GetHashCode();
            }
        }
    }
}
