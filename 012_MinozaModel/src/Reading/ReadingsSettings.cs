/*
 * Builds and owns the reading objects for the selected group: a descriptor factory and a reading
 * service, a configurator factory and the configurator it creates, a setter that keeps the
 * configurator's lists in step with the groups, and an accessor over the active readings. The
 * factory and service get the thickness source, gate infos and gate synchronization through
 * callbacks that read the group selection at each call. When the group changes, SetCurrentGroup
 * rebinds the factory, configurator and lists, picks the current list, and moves the box gate and
 * TFM mode observers to the new group. ConfigureReadings hooks C-scan cycle data to the
 * acquisition controller and then configures the readings.
 */
using System;
using System.Linq;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Extensions;
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.Data;
using Minoza.Model.Layout.Configuration;
using Minoza.Model.Playback;
using Minoza.Model.Position;
using Minoza.Model.Specimen;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.Gate;

namespace Minoza.Model.Reading
{
    internal class ReadingsSettings : IReadingsSettings, IDisposable
    {
        private readonly ReadingConfiguratorFactory _readingConfiguratorFactory;

        private readonly IInternalGroups _groups;
        private readonly IInternalAcquisitionController _acquisitionController;
        private readonly IBusinessPipelineConfigurator _businessPipelineConfigurator;
        private readonly ReadingsConfigurator _readingConfigurator;
        private readonly ReadingsSetter _readingsSynchronizer;
        private readonly ActiveReadingsAccessor _activeReadingsAccessor;

        /// <summary>
        /// Both observers are created last, once the configurator and setter they take exist, and
        /// are moved between groups only by SetCurrentGroup.
        /// </summary>
        private readonly BoxGateEventsObserver _boxGateEventsObserver;
        private readonly TfmModeObserver _tfmModeObserver;

        internal IReadingSource ReadingsSource { get; }

        public IReadingsSetter ReadingsSetter => _readingsSynchronizer;

        public IReadingService ReadingService { get; }

        public IChoiceProperty<IObservableReadOnlyList<IReading>> SelectedReadings =>
            _activeReadingsAccessor.Selection;

        public IReadingSelection ReadingSelection => _readingConfigurator;

        internal ReadingDescriptorFactory ReadingDescriptorFactory { get; }

        public IReadingsConfigurator ReadingConfigurator => _readingConfigurator;

        internal TfmZoneCursorUpdater TfmZoneCursorUpdater => _readingConfigurator.TfmZoneCursorUpdater;

        internal ScanIndexZoneUpdater ScanIndexZoneUpdater => _readingConfigurator.ScanIndexZoneUpdater;

        internal BoxGateZoneUpdater BoxGateZoneUpdater => _readingConfigurator.BoxGateZoneUpdater;

        public ReadingsSettings(IReadingSource readingSource, IInternalAcquisitionController acquisitionController,
            IInternalGroups groups, IInternalSpecimen specimen, IValueProperty<double> percentageMode,
            IBusinessPipelineConfigurator businessPipelineConfigurator,
            INumericProperty<int> thicknessEchoQuantity, IInternalPositionAccessorBuilder positionAccessorBuilder,
            ICursorPositions oldCursorPositions,
            IPlaybackCommandManager playbackCommandManager,
            bool isExecutingTests)
        {
            _ = readingSource.ThrowIfNull(nameof(readingSource));
            _ = acquisitionController.ThrowIfNull(nameof(acquisitionController));
            _ = groups.ThrowIfNull(nameof(groups));
            _ = specimen.ThrowIfNull(nameof(specimen));
            _ = percentageMode.ThrowIfNull(nameof(percentageMode));
            _ = businessPipelineConfigurator.ThrowIfNull(nameof(businessPipelineConfigurator));
            _ = thicknessEchoQuantity.ThrowIfNull(nameof(thicknessEchoQuantity));
            _ = positionAccessorBuilder.ThrowIfNull(nameof(positionAccessorBuilder));
            ReadingsSource = readingSource;
            _groups = groups;
            _acquisitionController = acquisitionController;
            _businessPipelineConfigurator = businessPipelineConfigurator;
            // These lambdas and method groups read _groups.CurrentSelection each time they run
            // instead of holding one group, so the factory and the service follow a later group
            // change without being rebuilt.
            ReadingDescriptorFactory = new ReadingDescriptorFactory(_groups.CurrentSelection,
                () => _groups.CurrentSelection.Value.ThicknessSource.Value,
                GetGateSynchronization);
            ReadingService = new ReadingService(readingSource, () => _groups.CurrentSelection.Value.ThicknessSource.Value,
                GetGateInfos, GetGateSynchronization, _groups.CurrentSelection);
            _readingConfiguratorFactory = new ReadingConfiguratorFactory(acquisitionController, acquisitionController,
                ReadingsSource, ReadingDescriptorFactory, businessPipelineConfigurator, _groups.GetCurrentGroup(),
                percentageMode, playbackCommandManager,
                thicknessEchoQuantity, specimen, positionAccessorBuilder, oldCursorPositions)
            {
                IsExecutingTests = isExecutingTests
            };
            // The configurator starts on the group that is current at construction; the setter and
            // the accessor below depend on it, so it must be created before them.
            _readingConfigurator = _readingConfiguratorFactory.CreateInternalReadingConfigurator(_groups.GetCurrentGroup());
            _readingsSynchronizer = new ReadingsSetter(_readingConfigurator, _groups);
            // The accessor is seeded with the configurator's active readings as they are at this
            // point.
            _activeReadingsAccessor = new ActiveReadingsAccessor(_readingConfigurator, _readingConfigurator.GetActiveReadings());

            _boxGateEventsObserver = new BoxGateEventsObserver(_readingConfigurator, _acquisitionController);
            _tfmModeObserver = new TfmModeObserver(_readingsSynchronizer);
        }

        /// <summary>
        /// The configurator is disposed after the accessor built on top of it; the two observers
        /// are not null-checked because the constructor always assigns them.
        /// </summary>
        public void Dispose()
        {
            _activeReadingsAccessor?.Dispose();
            _readingConfigurator?.Dispose();

            _boxGateEventsObserver.Dispose();
            _tfmModeObserver.Dispose();
        }

        public void SetCurrentGroup(IInternalGroup internalGroup)
        {
            // The observers are unregistered before the factory, configurator and lists are
            // rebound and registered again only after the current list is chosen, so the whole
            // switch runs between the two calls.
            _boxGateEventsObserver.UnregisterFromEventsIfNeeded(internalGroup);
            _tfmModeObserver.UnregisterFromEventsIfNeeded(internalGroup);

            _readingConfiguratorFactory.SetGroup(internalGroup);
            _readingConfigurator.SetGroup(internalGroup);
            // The current list index becomes 0 when the group's reading selection equals its first
            // available value and 1 otherwise; with available values [A, B] and selection B, list
            // 1 becomes current. First() throws if there are no available values.
            _readingsSynchronizer.SynchronizeLocalListWithGroup();

            //activate first list
            _readingConfigurator.CurrentReadingListIndex.Value = (_groups.CurrentSelection.Value.Readings.ReadingSelection.Value ==
                                                                  _groups.CurrentSelection.Value.Readings.ReadingSelection.AvailableValues.First()) ? 0 : 1;

            _boxGateEventsObserver.RegisterToEventsIfNeeded(internalGroup);
            _tfmModeObserver.RegisterToEventsIfNeeded(internalGroup);
        }

        public void ConfigureReadings()
        {
            var groupId = _groups.CurrentSelection.Value.ID;
            // The acquisition controller's WriteData is registered as the cycle data handler for
            // the current group's ID, and the returned accessor is given back to the controller
            // before any reading is configured.
            var groupDataAccessor = _businessPipelineConfigurator.SingleContextCScanData[
                    5u,
                    groupId]
                .RegisterCycleDataHandler(_acquisitionController.WriteData);
            _acquisitionController.SetReadingsGroupDataAccessor(groupDataAccessor);

            // The configurator is rebound to the current group here, so configuration applies to
            // the group that is current now.
            _readingConfigurator.SetGroup(_groups.GetCurrentGroup());
            _readingConfigurator.ConfigureCurrentReadings();
        }

        /// <summary>
        /// Looks up the gate whose ID matches gateId in the current C-scan gate selector. If no
        /// group is selected, there is no formation, or no gate has that ID, the result is Crossing
        /// with Highest.
        /// </summary>
        public Tuple<GateEventType, GatePeakType> GetGateInfos(GateID gateId)
        {
            var gateAccessor = GetCurrentGateSelector();
            var gate = gateAccessor?.AvailableValues.FirstOrDefault(g => g.ID == (uint)gateId);
            if (gate != null)
            {
                return Tuple.Create(gate.EventType.Value, gate.PeakType.Value);
            }

            return Tuple.Create(GateEventType.Crossing, GatePeakType.Highest);
        }

        /// <summary>
        /// The lists are searched in order, and so are the readings within each list. The first
        /// reading of the requested type is returned, so when types repeat the earliest list wins;
        /// null means no active reading has that type.
        /// </summary>
        public IReading GetReading(ReadingType readingType)
        {
            foreach (var readingList in _activeReadingsAccessor.CurrentReadings)
            {
                foreach (var reading in readingList)
                {
                    if (reading.Type == readingType)
                    {
                        return reading;
                    }
                }
            }

            return null;
        }
        
        internal IObservableReadOnlyList<IObservableReadOnlyList<IInternalReading>> GetActiveReadings()
        {
            return _activeReadingsAccessor.CurrentReadings;
        }

        private IChoiceProperty<IGate> GetCurrentGateSelector()
        {
            // The null-conditional operators make this return null when no group is selected or
            // the group has no ultrasound formation.
            return _groups.CurrentSelection.Value?.FormationSettings.UltrasoundFormation.Value?.CScanGateAccessor
                .GetCurrentGateSelector();
        }

        /// <summary>
        /// Conventional ultrasound readings always get Pulse. For other technologies, the result is
        /// the synchronization type of the gate with the matching ID; First() throws if no gate has
        /// that ID.
        /// </summary>
        private GateSynchronizationType GetGateSynchronization(GateID gateId)
        {
            //Readings are only TOF synchronized in phased array.
            if (_groups.CurrentSelection.Value.GroupTechnology.Value == Technology.ConventionalUltrasound)
            {
                return GateSynchronizationType.Pulse;
            }
            var currentGateSelector = GetCurrentGateSelector();
            var currentGate = currentGateSelector.AvailableValues.First(g => g.ID == (uint)gateId);
            return currentGate.SynchronizationType.Value;
        }
    }
}
