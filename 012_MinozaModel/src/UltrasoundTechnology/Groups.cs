/*
 * Keeps a list of model Group wrappers in step with a business-level list of context groups, one
 * wrapper per business group, and exposes them as read-only lists with a current-selection
 * property. Changes arrive from two directions. Additions requested through the connectors' events
 * go through Add, which creates the business group while a flag mutes this class's own
 * business-list handler, and then wraps it. Additions and removals made directly on the business
 * list reach OnGroupsCollectionChanged, which wraps or drops model groups to match. The class also
 * answers the connectors' can-add and can-clone queries by combining business validation with
 * model rules, such as one coupling check per probe and the linear-at-zero limits. Settings shared
 * by all groups (percentage mode, state machine, C-scan accessor) are stored here, pushed to
 * existing groups and handed to every new group.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using BaseUtil.Net;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Extensions;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;
using Minoza.DataComponent;
using Minoza.BusinessCore;
using Minoza.BusinessCore.Calibration;
using Minoza.BusinessCore.Capabilities;
using Minoza.BusinessCore.FocalLaws;
using Minoza.BusinessCore.FullMatrixCapture;
using Minoza.BusinessCore.PhasedArray;
using Minoza.BusinessCore.Specimen;
using Minoza.Model.Inspection;
using Minoza.Model.Layout.Configuration;
using Minoza.Model.Probe;
using Minoza.Model.Reading;
using Minoza.Model.Setup;
using Minoza.Model.UltrasoundTechnology.Calibration;
using Minoza.Model.UltrasoundTechnology.Gate;
using Minoza.Model.UltrasoundTechnology.MultiElement;
using Minoza.Model.UltrasoundTechnology.SingleElement;
using Minoza.Model.UltrasoundTechnology.Sizing;
using Minoza.Model.UltrasoundTechnology.Zoom;
using Minoza.Model.Validation;
using Minoza.Model.Playback;
using InspectionTechnique = Minoza.Model.UltrasoundTechnology.SingleElement.InspectionTechnique;

// ReSharper disable SuggestBaseTypeForParameter

namespace Minoza.Model.UltrasoundTechnology
{
    /// <summary>
    /// Serves both IInternalGroup and IGroup views of the same collection, so internal callers and
    /// public callers see identical order and count.
    /// </summary>
    internal sealed class Groups : IInternalGroups, IReadOnlyList<IInternalGroup>
    {
        /// <summary>
        /// The same notifier object as CurrentFormationNotifier, exposed through its internal
        /// interface.
        /// </summary>
        public IInternalFormationNotifier InternalFormationNotifier => _formationNotifier;

        #region Private IReadOnlyList<IGroup> members

        /// <summary>
        /// The business list is what the model groups wrap; each Group holds one of its items as
        /// BusinessGroup, and counts such as the "more than one group" flag read from it rather
        /// than from the model collection.
        /// </summary>
        private readonly IContextGroupList _businessGroups;
        private readonly SingleElement.IInternalConventionalTechnology _conventionalTechnology;
        private readonly MultiElement.IInternalPhasedArrayTechnology _phasedArrayTechnology;
        private readonly IFullMatrixCaptureTechnology _fullMatrixCaptureTechnology;
        private readonly IObservableValue<ISpecimen> _specimen;
        /// <summary>
        /// Read-only observable whose value comes from a lambda reading the business count, so with
        /// two business groups it reads true; it is refreshed by hand through
        /// OnGroupQuantityChanged and handed to every FormationSettings.
        /// </summary>
        private readonly ObservableValue<bool> _haveMoreThanOneGroup;
        private readonly IPlaybackCommandManager _playbackCommandManager;
        private readonly IBusinessPipelineConfigurator _businessPipelineConfigurator;
        /// <summary>
        /// Model-side collection; its own CollectionChanged is re-raised as this class's
        /// CollectionChanged.
        /// </summary>
        private readonly GroupCollection _groupCollection;
        /// <summary>
        /// Wraps GroupSelector as the IChoiceProperty returned by CurrentSelection and passed to
        /// editors.
        /// </summary>
        private readonly GroupSelectorProperty _groupSelector;
        /// <summary>
        /// Not called here; handed on to every Group at creation.
        /// </summary>
        private readonly Action _notifyModelSetupChanged;
        /// <summary>
        /// Invoked by the core AddGroup each time a newly created group's formation is TOFD.
        /// </summary>
        private readonly Action _notifyTofdGroupAdded;
        /// <summary>
        /// The formation notifier follows GroupSelector and the gate notifier follows the formation
        /// notifier, so a selection change propagates down that chain.
        /// </summary>
        private readonly CurrentFormationNotifier _formationNotifier;
        private readonly CurrentGateNotifier _gateNotifier;
        private readonly IInternalInspection _inspection;
        private readonly IZoomAvailabilityRules _zoomAvailabilityRules;
        private readonly ICalibrationService _calibrationService;
        /// <summary>
        /// Passed through to each new Group.
        /// </summary>
        private readonly ICollection<ReadingType> _availableReadings;
        private readonly ISoftwareCapabilities _softwareCapabilities;

        #endregion

        /// <summary>
        /// Re-raised from _groupCollection with this instance as sender, so subscribers see
        /// model-group changes, not business-list changes.
        /// </summary>
        public event NotifyCollectionChangedEventHandler CollectionChanged;
        // Raised before a group's business group is swapped (PA to TFM and back) or removed.
        internal event Action BusinessGroupChanging;
        public IChoiceProperty<IGroup> CurrentSelection => _groupSelector;

        /// <summary>
        /// The raw selector; the constructor turns on its auto-adjust so the selection is corrected
        /// when the collection changes.
        /// </summary>
        internal GroupSelector GroupSelector { get; }

        public int Count => _groupCollection.Count;

        public ICurrentFormationNotifier CurrentFormationNotifier => _formationNotifier;
        public ICurrentGateNotifier CurrentGateNotifier => _gateNotifier;

        /// <summary>
        /// The explicit indexers and the public one all read the same collection; the public one
        /// returns the concrete Group.
        /// </summary>
        IInternalGroup IReadOnlyList<IInternalGroup>.this[int index] => _groupCollection[index];
        IGroup IReadOnlyList<IGroup>.this[int index] => _groupCollection[index];
        
        public Group this[int index] => _groupCollection[index];

        /// <summary>
        /// New groups receive the value held here when they are built; assigning this property
        /// alone does not reach existing groups, while SetCScanDataAccessor pushes to them as well.
        /// </summary>
        public ICScanDataAccessor CScanDataAccessor { get; set; }
        public bool AllowMultipleLinearAtZeroGroups => _softwareCapabilities.AllowMultipleLinearAtZeroGroups;

        private readonly IGroupsNameAccessor _groupsNameAccessor;

        /// <summary>
        /// Order matters: every field used by the core AddGroup (including the "more than one
        /// group" observable it notifies) is assigned before InitializeGroupList builds the first
        /// wrappers, and the notifiers are created only after the groups exist. The state machine
        /// is still null at this point, so groups built here receive null until SetStateMachine is
        /// called.
        /// </summary>
        internal Groups(IContextGroupList businessGroups,
            GroupCollection groupCollection,
            GroupSelector groupSelector,
            SingleElement.IInternalConventionalTechnology conventionalTechnology,
            MultiElement.IInternalPhasedArrayTechnology phasedArrayTechnology,
            IFullMatrixCaptureTechnology fullMatrixCaptureTechnology,
            IObservableValue<ISpecimen> specimen,
            IBusinessPipelineConfigurator businessPipelineConfigurator,
            ICalibrationService calibrationService,
            IPlaybackCommandManager playbackCommandManager,
            Action notifyModelSetupChanged,
            Action notifyTofdGroupAdded,
            IZoomAvailabilityRules zoomAvailabilityRules,
            IInternalInspection inspection,
            ICollection<ReadingType> availableReadings,
            ISoftwareCapabilities softwareCapabilities,
            IGroupsNameAccessor groupsNameAccessor)
        {
            businessGroups.ThrowIfNull("businessGroups");

            // The model needs at least one business group from the start; an empty list is
            // rejected with ArgumentException.
            if (businessGroups.Count == 0)
            {
                throw new ArgumentException("Model can't handle 0 group.");
            }

            groupCollection.ThrowIfNull("groupCollection");
            groupSelector.ThrowIfNull("groupSelector");
            conventionalTechnology.ThrowIfNull("conventionalTechnology");
            phasedArrayTechnology.ThrowIfNull("phasedArrayTechnology");
            specimen.ThrowIfNull("specimen");
            playbackCommandManager.ThrowIfNull("playbackCommandManager");
            notifyModelSetupChanged.ThrowIfNull("notifyModelSetupChanged");
            notifyTofdGroupAdded.ThrowIfNull("notifyTofdGroupAdded");
            zoomAvailabilityRules.ThrowIfNull("zoomAvailabilityRules");
            inspection.ThrowIfNull("inspection");

            // The available readings collection gets an explicit null check instead of
            // ThrowIfNull.
            if (availableReadings == null) throw new ArgumentNullException("availableReadings");

            _notifyModelSetupChanged = notifyModelSetupChanged;
            _notifyTofdGroupAdded = notifyTofdGroupAdded;

            _zoomAvailabilityRules = zoomAvailabilityRules;
            _businessGroups = businessGroups;
            _groupCollection = groupCollection;
            _conventionalTechnology = conventionalTechnology;
            _phasedArrayTechnology = phasedArrayTechnology;
            _fullMatrixCaptureTechnology = fullMatrixCaptureTechnology;
            _specimen = specimen;
            _businessPipelineConfigurator = businessPipelineConfigurator;
            _playbackCommandManager = playbackCommandManager;
            GroupSelector = groupSelector;
            _inspection = inspection;
            _availableReadings = availableReadings;
            _calibrationService = calibrationService;
            _softwareCapabilities = softwareCapabilities;
            _groupsNameAccessor = groupsNameAccessor;
            _groupSelector = new GroupSelectorProperty(groupSelector);

            // The value is computed on read from the business count; the builder result is
            // read-only, so only NotifyValuePropertyChanged tells listeners it may have moved.
            _haveMoreThanOneGroup = ValueBuilderPool.Instance.GetObservableValueBuilderInstance<bool>()
                .SetValue(() => _businessGroups.Count > 1, false)
                .SetReadOnly(true)
                .BuildResult();

            // With an empty setup list no ID matches, so every business group gets a default setup
            // (TOFD or per-technology) and a freshly generated auto name.
            InitializeGroupList(new List<GroupSetup>());

            // Provokes having wrong current group after a reinitialization of the groups.
            // I choose the wrong one as a default group, so, to fix that I change the selection
            // when the groups change.
            groupSelector.AutoAdjustOnCollectionChange = true;

            _formationNotifier = new CurrentFormationNotifier(GroupSelector);
            _gateNotifier = new CurrentGateNotifier(CurrentFormationNotifier);

            // Business-list changes are mirrored only from here on; the initial wrappers were
            // built by walking the list directly.
            _businessGroups.CollectionChanged += OnGroupsCollectionChanged;
            // Hooks the add, can-add and clone events of the three connectors to this class.
            RegisterToModelEvents();
            // Refreshes the connectors' can-add state and the multi-group flag once more, now that
            // the initial groups are in place.
            OnGroupQuantityChanged();

            // Subscribed last, so the wrappers added during construction are never reported
            // through CollectionChanged.
            _groupCollection.CollectionChanged += OnModelGroupCollectionChanged;
        }

        /// <summary>
        /// Releases the selector property, the observable flag, both notifiers and then every model
        /// group; the null-conditional calls tolerate fields or entries that are null.
        /// </summary>
        public void Dispose()
        {
            _businessGroups.CollectionChanged -= OnGroupsCollectionChanged;
            _groupSelector?.Dispose();
            _haveMoreThanOneGroup?.Dispose();
            _formationNotifier.Dispose();
            _gateNotifier.Dispose();

            foreach (var group in _groupCollection)
            {
                group?.Dispose();
            }
        }

        /// <summary>
        /// Looks up a model group by ID through the collection; the IInternalGroup overload further
        /// down differs only by its out parameter type.
        /// </summary>
        public bool TryGetById(uint id, out IGroup group)
        {
            return _groupCollection.TryGetById(id, out group);
        }

        public IEnumerator<IGroup> GetEnumerator()
        {
            return _groupCollection.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _groupCollection.GetEnumerator();
        }

        IEnumerator<IInternalGroup> IEnumerable<IInternalGroup>.GetEnumerator()
        {
            return _groupCollection.GetEnumerator();
        }

        /// <summary>
        /// Returns this instance rather than a copy, so the result reflects later additions and
        /// removals.
        /// </summary>
        public IReadOnlyList<IInternalGroup> GetAsInternalGroupCollection()
        {
            return this;
        }

        /// <summary>
        /// Counterpart of DetachFromBusiness: it subscribes again and rebuilds one wrapper per
        /// business group with default setups, so setups held by the previous wrappers are not
        /// carried over. Calling it without a prior detach would subscribe the handler twice and
        /// wrap every business group a second time.
        /// </summary>
        internal void AttachToBusiness()
        {
            _businessGroups.CollectionChanged += OnGroupsCollectionChanged;
            InitializeGroupList(new List<GroupSetup>());

            OnGroupQuantityChanged();
        }

        /// <summary>
        /// Unhooks from the business list and drops every wrapper. A copy is taken first so the
        /// collection can be cleared (which is forwarded through CollectionChanged) before each
        /// group is disposed.
        /// </summary>
        internal void DetachFromBusiness()
        {
            _businessGroups.CollectionChanged -= OnGroupsCollectionChanged;
            var groups = new List<Group>(_groupCollection);
            _groupCollection.Clear();

            foreach (var group in groups)
            {
                group.Dispose();
            }
        }

        /// <summary>
        /// Shared percentage mode, pushed to every group and given to new ones; it also drives the
        /// default reference amplitude, which is 40 at the starting value of 200.
        /// </summary>
        private double _percentageMode = 200;

        /// <summary>
        /// Called after any change in the number of groups: connectors re-evaluate whether a probe
        /// assembly can be added, and the multi-group flag is re-read.
        /// </summary>
        private void OnGroupQuantityChanged()
        {
            NotifyCanAddProbeAssemblyChanged();
            _haveMoreThanOneGroup.NotifyValuePropertyChanged();
        }

        /// <summary>
        /// All three connectors are notified, whatever the technology of the group that changed.
        /// </summary>
        private void NotifyCanAddProbeAssemblyChanged()
        {
            _phasedArrayTechnology.InternalMultiElementConnector.NotifyCanAddProbeAssemblyChanged();
            _phasedArrayTechnology.InternalSingleElementConnector.NotifyCanAddProbeAssemblyChanged();
            _conventionalTechnology.InternalConnector.NotifyCanAddProbeAssemblyChanged();
        }

        /// <summary>
        /// The two connectors on the phased-array technology and the conventional connector share
        /// the AddGroup, CanCloneGroup, CanCloneProbeAssembly and CloneProbeAssemblyGroups
        /// handlers, and differ only in their AddNewGroup and CanAddOneDefaultGroup handlers. Only
        /// the multi-element connector wires CanCloneGroupOnProbe.
        /// </summary>
        private void RegisterToModelEvents()
        {
            // Adding new multiElement group, from connector
            _phasedArrayTechnology.InternalMultiElementConnector.AddNewGroup += OnMultiElementConnectorAddGroup;
            _phasedArrayTechnology.InternalMultiElementConnector.CanAddOneDefaultGroup +=
                OnCanAddOneDefaultPhasedArrayGroup;
            _phasedArrayTechnology.InternalMultiElementConnector.AddGroup += OnAddGroup;
            _phasedArrayTechnology.InternalMultiElementConnector.CanCloneGroup += OnCanCloneGroup;
            _phasedArrayTechnology.InternalMultiElementConnector.CanCloneGroupOnProbe += OnCanCloneGroupOnProbe;
            _phasedArrayTechnology.InternalMultiElementConnector.CanCloneProbeAssemblyEvent += OnCanCloneProbeAssembly;
            _phasedArrayTechnology.InternalMultiElementConnector.CloneProbeAssemblyGroups += OnCloneProbeAssemblyGroups;

            // Adding new multielement group, using selfComponent.PhasedArrayUtTechnology.Groups.Add
            _phasedArrayTechnology.InternalSingleElementConnector.AddNewGroup += OnSingleElementConnectorUtPaAddGroup;
            _phasedArrayTechnology.InternalSingleElementConnector.CanAddOneDefaultGroup +=
                OnCanAddOneDefaultConventionalGroup;
            _phasedArrayTechnology.InternalSingleElementConnector.AddGroup += OnAddGroup;
            _phasedArrayTechnology.InternalSingleElementConnector.CanCloneGroup += OnCanCloneGroup;
            _phasedArrayTechnology.InternalSingleElementConnector.CanCloneProbeAssemblyEvent += OnCanCloneProbeAssembly;
            _phasedArrayTechnology.InternalSingleElementConnector.CloneProbeAssemblyGroups +=
                OnCloneProbeAssemblyGroups;

            // Adding new conventional group
            _conventionalTechnology.InternalConnector.AddNewGroup += OnSingleElementConnectorUtUtAddGroup;
            _conventionalTechnology.InternalConnector.CanAddOneDefaultGroup += OnCanAddOneDefaultConventionalGroup;
            _conventionalTechnology.InternalConnector.AddGroup += OnAddGroup;
            _conventionalTechnology.InternalConnector.CanCloneGroup += OnCanCloneGroup;
            _conventionalTechnology.InternalConnector.CanCloneProbeAssemblyEvent += OnCanCloneProbeAssembly;
            _conventionalTechnology.InternalConnector.CloneProbeAssemblyGroups += OnCloneProbeAssemblyGroups;
        }

        /// <summary>
        /// Resolves the caller's group by ID to the concrete wrapper and clones it onto the given
        /// assembly; an ID with no wrapper yields null, which the copying Add then dereferences.
        /// </summary>
        private IGroup OnAddGroup(IGroup sourceGroup, ProbeAssemblyIdentifier probeAssemblyIdentifier,
            IInternalProbeAssembly probeAssembly)
        {
            var internalSourceGroup = InternalGetGroup(sourceGroup.ID);
            return Add(internalSourceGroup, probeAssembly, probeAssemblyIdentifier);
        }

        /// <summary>
        /// ID-based lookup; the IGroup overload below matches by the object itself instead.
        /// </summary>
        private Group InternalGetGroup(uint groupId)
        {
            return GetGroupOrDefault(groupId);
        }

        /// <summary>
        /// Linear scan comparing each wrapper with the searched group by ==; null when no entry
        /// matches.
        /// </summary>
        private Group InternalGetGroup(IGroup searchedGroup)
        {
            foreach (var group in _groupCollection)
            {
                if (group == searchedGroup)
                {
                    return group;
                }
            }

            return null;
        }

        /// <summary>
        /// Linear scan that stops at the first ID match; null when none matches, and with duplicate
        /// IDs the earliest entry wins.
        /// </summary>
        private Group GetGroupOrDefault(uint groupId)
        {
            Group result = null;
            foreach (var group in _groupCollection)
            {
                if (group.ID == groupId)
                {
                    result = group;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// The value is stored before the groups are updated, so groups created afterwards start
        /// from it and GetDefaultReferenceAmplitude uses it.
        /// </summary>
        public void OnPercentageModeChanged(double value, bool needToUpdate)
        {
            _percentageMode = value;
            foreach (var group in _groupCollection)
            {
                group.OnPercentageModeChanged(value, needToUpdate);
            }
        }

        /// <summary>
        /// Looks each probe assembly up without creating one; a group whose assembly is not found
        /// keeps the assembly it already has.
        /// </summary>
        public void UpdateAllGroupsProbe()
        {
            foreach (var group in _groupCollection)
            {
                if (group == null)
                {
                    continue;
                }

                var probeAssembly = GetModelProbeAssemblyForGroup(group.BusinessGroup, false);
                if (probeAssembly != null)
                {
                    group.SetProbeAssembly(probeAssembly);
                }
            }
        }

        /// <summary>
        /// Get the related probe assembly from the business group.
        /// If <paramref name="addProbeIfNone"/>, add a probe if no control to this group.
        /// </summary>
        /// <returns>The probe assemby that corresponds to the group.
        /// Null if not found (<paramref name="addProbeIfNone"/> set to false)</returns>
        private IInternalProbeAssembly GetModelProbeAssemblyForGroup(IContextGroup group, bool addProbeIfNone)
        {
            IInternalProbeAssembly probeAssembly;
            // Routing by technology: a conventional group on a conventional connector uses the
            // conventional connector, a conventional group on a phased-array connector uses the
            // single-element side of the phased-array technology, and both phased-array and
            // full-matrix-capture groups use the multi-element connector. Any other combination
            // throws NotSupportedException.
            switch (group.GroupTechnology)
            {
                case Technology.ConventionalUltrasound:
                {
                    switch (group.ConnectorTechnology)
                    {
                        case Technology.ConventionalUltrasound:
                            probeAssembly = _conventionalTechnology.InternalConnector
                                .GetProbeAssemblyFromConnectorIndex(
                                    group.ProbeAssemblyIdentifier);
                            // Only this branch honours addProbeIfNone; in every other branch the
                            // result may still be null.
                            if (probeAssembly == null && addProbeIfNone)
                            {
                                probeAssembly = _conventionalTechnology.InternalConnector
                                    .AddProbeAssemblyFromBusinessConnector(group.ProbeAssemblyIdentifier);
                            }

                            break;

                        case Technology.PhasedArrayUltrasound:
                            probeAssembly = _phasedArrayTechnology.InternalSingleElementConnector
                                .GetProbeAssemblyFromConnectorIndex(
                                    group.ProbeAssemblyIdentifier);
                            break;

                        default:
                            throw new NotSupportedException("Invalid connector technology: " +
                                                            group.ConnectorTechnology);
                    }
                }
                    break;

                case Technology.PhasedArrayUltrasound:
                // Full matrix capture groups share the multi-element connector with phased-array
                // groups.
                case Technology.FullMatrixCaptureUltrasound:
                {
                    probeAssembly = _phasedArrayTechnology.InternalMultiElementConnector
                        .GetProbeAssemblyFromConnectorIndex(group.ProbeAssemblyIdentifier);
                }
                    break;

                default:
                    throw new NotSupportedException("Invalid group technology: " + group.GroupTechnology);
            }

            return probeAssembly;
        }

        private void InitializeGroupList(IReadOnlyCollection<GroupSetup> groupsSetup)
        {
            // The wrappers are created in business-list order, so the model order matches the
            // business order.
            for (var i = 0; i < _businessGroups.Count; ++i)
            {
                var businessGroup = _businessGroups[i];

                // A setup is matched to its business group by ID; a group with no matching setup
                // falls back to a default.
                var groupSetup = groupsSetup.FirstOrDefault(g => g.ID == businessGroup.ID);

                string autoName;
                if (groupSetup == null)
                {
                    // Any phased-array-conventional group whose technique is not Standard gets the
                    // TOFD default, whereas the public Add picks it only when the technique is
                    // exactly Tofd.
                    if (businessGroup is IPhasedArrayConventionalContextGroup paConventionalGroup
                        && paConventionalGroup.InspectionTechnique.Value != InspectionTechnique.Standard)
                    {
                        groupSetup = GetDefaultTofdGroupSetup(businessGroup.ID);
                    }
                    else
                    {
                        groupSetup = GetDefaultGroupSetup(businessGroup.ID, businessGroup.GroupTechnology);
                    }
                }

                // The auto name comes from the matched or default setup; the default ones get a
                // fresh name from the name accessor.
                autoName = groupSetup.AutoName;

                // No probe assembly is created during initialization, so the wrapper may receive
                // null here.
                var probeAssembly = GetModelProbeAssemblyForGroup(businessGroup, false);

                AddGroup(businessGroup, groupSetup, probeAssembly, autoName);
            }
        }

        public void ForceCurrentGroupChange()
        {
            _groupSelector.ForceRaiseChanged();
        }

        /// <summary>
        /// Each setup entry must match an existing group ID, otherwise First throws
        /// InvalidOperationException; groups absent from the setup are left unchanged. The stored
        /// current group is selected last, and an unknown ID there throws as well.
        /// </summary>
        public void ApplySetup(GroupsSetup groupsSetup)
        {
            foreach (var groupSetup in groupsSetup.GroupSetupList)
            {
                _groupCollection.First(group => group.ID == groupSetup.ID).ApplySetup(groupSetup);
            }

            SelectGroup(groupsSetup.CurrentGroupID);
        }

        /// <summary>
        /// The list follows the collection order, and a current selection must exist because its ID
        /// is read.
        /// </summary>
        public GroupsSetup ExtractSetup()
        {
            var groupsSetupList = new List<GroupSetup>();

            foreach (var group in _groupCollection)
            {
                var groupSetup = Group.ExtractSetup(group);
                groupsSetupList.Add(groupSetup);
            }

            var groupsSetup = new GroupsSetup
            {
                GroupSetupList = groupsSetupList,
                CurrentGroupID = CurrentSelection.Value.ID
            };

            return groupsSetup;
        }

        /// <summary>
        /// The result depends entirely on how GroupsSetup defines Equals.
        /// </summary>
        public bool CompareSetup(GroupsSetup setupToCompare)
        {
            var currentGroupsSetup = ExtractSetup();
            return currentGroupsSetup.Equals(setupToCompare);
        }

        /// <summary>
        /// Searches the selection's own available values, so an ID that the selector does not offer
        /// is rejected even if a wrapper with it exists.
        /// </summary>
        private void SelectGroup(uint groupId)
        {
            var group = CurrentSelection.AvailableValues.FirstOrDefault(g => g.ID == groupId);

            if (group == null)
            {
                throw new InvalidOperationException(string.Format("Group not found {0}", groupId));
            }

            CurrentSelection.Value = group;
        }

        /// <summary>
        /// Handles removals that originate in the business list: the wrapper is found by reference
        /// to its business group, and the handlers added by AddGroup are detached under the same
        /// conventional-technology condition before disposal.
        /// </summary>
        private void RemoveModelGroupWrappingBusinessGroup(IContextGroup businessGroup)
        {
            if (businessGroup == null)
            {
                return;
            }

            var group = _groupCollection.FirstOrDefault(g => g.BusinessGroup == businessGroup);

            if (group == null)
            {
                return;
            }

            group.FormationSettings.Type.PropertyChanged -= OnGroupFormationTypePropertyChanged;
            if (IsModelGroupTechnologyConventional(group))
            {
                group.FormationSettings.Conventional.Value.InspectionTechnique.PropertyChanged -= OnInspectionTechniqueChanged;
                group.FormationSettings.Conventional.Value.TransceiverMode.PropertyChanged -= OnTransceiverModeChanged;
            }

            _groupCollection.Remove(group);
            group.Dispose();
        }

        /// <summary>
        /// BusinessGroupChanging is raised before anything is removed. The business group is then
        /// removed with the handler muted, so OnGroupsCollectionChanged does not also try to drop
        /// the wrapper, and the wrapper is removed here directly. A group whose business
        /// counterpart is already gone skips the business removal.
        /// </summary>
        public void Remove(IGroup group)
        {
            var index = _groupCollection.GetGroupIndex(group);
            if (index == -1)
            {
                return;
            }

            BusinessGroupChanging?.Invoke();

            using (GetIgnoreGroupCollectionEventsWrapper())
            {
                if (_businessGroups.TryGetContextGroup(group.ID, out IContextGroup _))
                {
                    _businessGroups.RemoveGroup(group.ID);
                }
            }

            // The loop runs until GetGroupIndex stops finding the group, so every entry it matches
            // is removed and disposed, each one removed from the collection before it is disposed.
            do
            {
                var modelGroup = _groupCollection[index];

                _groupCollection.RemoveAt(index);
                modelGroup.Dispose();
                index = _groupCollection.GetGroupIndex(group);

            } while (index != -1);

            OnGroupQuantityChanged();
            // The layout let go above is shown again on the current group, as leaving setup does.
            if (_groupCollection.Count > 0)
            {
                // Re-raising the selection change only makes sense while some group is left to
                // select.
                ForceCurrentGroupChange();
            }
        }

        /// <summary>
        /// Iterates over a snapshot because Remove changes the collection.
        /// </summary>
        public void RemoveAllGroups()
        {
            foreach (var group in _groupCollection.ToArray())
            {
                Remove(group);
            }
        }

        /// <summary>
        /// Snapshot iteration again; matches groups by reference to their source probe assembly.
        /// </summary>
        public void RemoveAllGroupsUsingProbeAssembly(IProbeAssembly probeAssembly)
        {
            foreach (var group in _groupCollection.ToArray())
            {
                if (group.SourceProbeAssembly.Value == probeAssembly)
                {
                    Remove(group);
                }
            }
        }

        /// <summary>
        /// Phased-array groups are refused on a conventional connector. Inside the muted scope the
        /// next free ID is taken, the business group is created (so its add event does not produce
        /// a second wrapper through OnGroupsCollectionChanged), its reference amplitude is set from
        /// the percentage mode, its default formation is configured, and only then is it wrapped.
        /// </summary>
        public IGroup Add(ProbeAssemblyIdentifier probeAssemblyIdentifier,
            IInternalProbeAssembly probeAssembly,
            Technology groupTechnology,
            Technology connectorTechnology)
        {
            if ((groupTechnology == Technology.PhasedArrayUltrasound) && (connectorTechnology == Technology.ConventionalUltrasound))
            {
                throw new NotImplementedException("Phased array group cannot be added on conventional connector.");
            }

            using (GetIgnoreGroupCollectionEventsWrapper())
            {
                var newGroupId = _groupCollection.GetNextGroupId();
                var businessGroup =
                    _businessGroups.CreateContextGroup(newGroupId, probeAssemblyIdentifier, groupTechnology, false);

                var paGroup = businessGroup as IPhasedArrayConventionalContextGroup;
                // For example, with percentage mode 100 the default amplitude is 80, and with 200
                // it is 40.
                businessGroup.ReferenceAmplitude.Value = GetDefaultReferenceAmplitude();

                // A phased-array-conventional group whose technique is already Tofd gets the TOFD
                // default setup; every other group, including any group that is not
                // phased-array-conventional (where paGroup is null), gets its technology's
                // default.
                var groupSetup = paGroup?.InspectionTechnique.Value == InspectionTechnique.Tofd
                    ? GetDefaultTofdGroupSetup(newGroupId)
                    : GetDefaultGroupSetup(newGroupId, groupTechnology);

                ConfigureDefaultFormationForGroup(businessGroup, probeAssembly);

                var group = AddGroup(businessGroup, groupSetup, probeAssembly, groupSetup.AutoName);
                OnGroupQuantityChanged();
                return group;
            }
        }

        /// <summary>
        /// Counts distinct probe assembly identifiers across the business groups using their
        /// default equality; three groups spread over two identifiers give 2, and the count is cast
        /// from int.
        /// </summary>
        public uint GetConnectorsInUseQuantity()
        {
            var connectorsInUseQuantity =
                _businessGroups.GroupBy(g => g.ProbeAssemblyIdentifier).Count();
            return (uint)connectorsInUseQuantity;
        }

        /// <summary>
        /// Returns whatever the current group's Contexts value holds, which may be null, but a null
        /// current selection itself causes an exception.
        /// </summary>
        public IContextCollection GetCurrentContextsOrNull()
        {
            return CurrentSelection.Value.FormationSettings.Contexts.Value;
        }

        /// <summary>
        /// The editor is bound to the selection property, so it follows the current group.
        /// </summary>
        public IMergedBScanWindowEditor CreateMergedBScanWindowEditor()
        {
            return _phasedArrayTechnology.BusinessTechnology.CreateMergedBScanWindowEditor(_groupSelector,
                _playbackCommandManager);
        }

        /// <summary>
        /// Clones a group: the business group is created from the source's business group, and the
        /// copied setup keeps the source's user name while getting a new ID and auto name. Unlike
        /// the public Add, it neither sets a default reference amplitude nor configures a default
        /// formation.
        /// </summary>
        internal IGroup Add(IInternalGroup sourceGroup, IInternalProbeAssembly probeAssembly,
            ProbeAssemblyIdentifier probeAssemblyIdentifier)
        {
            using (GetIgnoreGroupCollectionEventsWrapper())
            {
                var groupId = _groupCollection.GetNextGroupId();
                var businessGroup = _businessGroups.CreateContextGroup(groupId, probeAssemblyIdentifier,
                    sourceGroup.BusinessGroup);

                var groupSetup = GetCopiedGroupSetup(sourceGroup, groupId);

                return AddGroup(businessGroup, groupSetup, probeAssembly, groupSetup.AutoName);
            }
        }

        /// <summary>
        /// Does nothing when the technology is unchanged. Otherwise, inside the muted scope, the
        /// business group is removed and a replacement with the same ID and probe identifier is
        /// created, and the existing Group object is rebound to it, so its handlers and its place
        /// in the selection survive.
        /// </summary>
        private void ChangeBusinessGroup(IGroup group, Technology newGroupTechnology)
        {
            if (group.GroupTechnology.Value == newGroupTechnology)
            {
                return;
            }

            BusinessGroupChanging?.Invoke();

            using (GetIgnoreGroupCollectionEventsWrapper())
            {
                // This check runs inside the muted scope; if it throws, the using block still
                // clears the flag.
                if (!(group is Group modelGroup))
                {
                    throw new ArgumentException("Group is expected here");
                }

                var id = modelGroup.BusinessGroup.ID;
                var probeAssemblyIdentifier = modelGroup.BusinessGroup.ProbeAssemblyIdentifier;
                _businessGroups.RemoveGroup(id);
                var newBusinessGroup = _businessGroups.CreateContextGroup(id, probeAssemblyIdentifier,
                    newGroupTechnology);
                modelGroup.SetBusinessGroup(newBusinessGroup);

                if (newGroupTechnology == Technology.FullMatrixCaptureUltrasound || newGroupTechnology == Technology.PhasedArrayUltrasound)
                {
                    // For phased-array and full-matrix-capture targets, the pulser voltage is
                    // reset to its default after the swap.
                    _phasedArrayTechnology.BusinessTechnology.PulserVoltage.FallBackToDefaultVoltage();
                }
            }
        }

        /// <summary>
        /// Handed to every FormationSettings as a callback; it finds the wrapper by its business
        /// group's ID and throws KeyNotFoundException when none matches.
        /// </summary>
        private void ChangeBusinessGroup(uint groupId, FormationType newFormationType)
        {
            var modelGroup = _groupCollection.FirstOrDefault(group => group.BusinessGroup.ID == groupId);
            if (modelGroup == null)
            {
                throw new KeyNotFoundException("No group with such id " + groupId);
            }

            if (newFormationType == FormationType.Conventional)
            {
                throw new InvalidOperationException("Cannot change group formation to " + newFormationType);
            }

            // Every formation type other than TotalFocusingMethod maps to Pa. Conventional is
            // rejected just above.
            var newTechnology = newFormationType == FormationType.TotalFocusingMethod
                ? Technology.FullMatrixCaptureUltrasound
                : Technology.PhasedArrayUltrasound;

            ChangeBusinessGroup(modelGroup, newTechnology);
        }

        /// <summary>
        /// The percentage mode is turned into a gain ratio by dividing by 100, and 80 is divided by
        /// that ratio.
        /// </summary>
        private double GetDefaultReferenceAmplitude()
        {
            var refGain = _percentageMode / 100;
            var defaultReferenceAmplitude = 80 / refGain;
            return defaultReferenceAmplitude;
        }

        /// <summary>
        /// Used for groups that appear in the business list from outside. A missing probe assembly
        /// may be created, and the method throws if there is still none. The default setup's user
        /// name is passed as the auto name; GetDefaultGroupSetup sets the two to the same value.
        /// </summary>
        private void AddGroup(IContextGroup businessGroup)
        {
            if (businessGroup == null)
            {
                return;
            }

            var probeAssembly = GetModelProbeAssemblyForGroup(businessGroup, true);

            if (probeAssembly == null)
            {
                throw new InvalidOperationException(String.Format("Probe not found for group {0}.", businessGroup.ID));
            }

            var groupSetup = GetDefaultGroupSetup(businessGroup.ID, businessGroup.GroupTechnology);
            AddGroup(businessGroup, groupSetup, probeAssembly, groupSetup.UserName);
        }

        /// <summary>
        /// Core wrapper creation used by every add path. The FormationSettings factory closes over
        /// the shared services plus three callbacks on this class: the formation-type swap, the
        /// connector count and the formation-type check. After construction, the state machine is
        /// applied, handlers are attached, and the group is added (forwarded through
        /// CollectionChanged) before the quantity notifications and the TOFD notice run.
        /// </summary>
        private IGroup AddGroup(IContextGroup businessGroup, GroupSetup groupSetup, IInternalProbeAssembly probeAssembly,
            string autoName)
        {
            var modelGroup = new Group(businessGroup,
                CScanDataAccessor,
                _percentageMode,
                groupSetup,
                probeAssembly,
                autoName,
                _specimen,
                (bGroup, percentageModeGetter, velocityGetter, correctionType, unitType, internalProbeAssembly) =>
                    new FormationSettings(_phasedArrayTechnology.BusinessTechnology, _fullMatrixCaptureTechnology,
                        _specimen, bGroup, percentageModeGetter, velocityGetter, correctionType, unitType,
                        internalProbeAssembly, _haveMoreThanOneGroup, ChangeBusinessGroup,
                        GetConnectorsInUseQuantity, _playbackCommandManager, _businessPipelineConfigurator,
                        _inspection, CanChangeFormationTypeTo,
                        _softwareCapabilities),
                _businessPipelineConfigurator,
                _calibrationService,
                _notifyModelSetupChanged,
                _zoomAvailabilityRules,
                _inspection,
                _availableReadings,
                _playbackCommandManager
            );

            modelGroup.SetStateMachine(_stateMachine);
            modelGroup.FormationSettings.Type.PropertyChanged += OnGroupFormationTypePropertyChanged;
            // Inspection-technique and transceiver handlers are attached only to groups that are
            // conventional when created.
            if (IsModelGroupTechnologyConventional(modelGroup))
            {
                modelGroup.FormationSettings.Conventional.Value.InspectionTechnique.PropertyChanged +=
                    OnInspectionTechniqueChanged;
                modelGroup.FormationSettings.Conventional.Value.TransceiverMode.PropertyChanged +=
                    OnTransceiverModeChanged;
            }

            _groupCollection.Add(modelGroup);
            OnGroupQuantityChanged();

            if (modelGroup.InternalFormationSettings.IsFormationTofd())
            {
                _notifyTofdGroupAdded.Invoke();
            }

            return modelGroup;
        }

        /// <summary>
        /// Reacts only to Value changes, and only when the mode becomes PulseEcho. It acts on the
        /// current selection rather than on the group that raised the event.
        /// </summary>
        private void OnTransceiverModeChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != nameof(IValueProperty<TransceiverMode>.Value))
            {
                return;
            }

            var newTransceiverMode =
                ((IChoiceProperty<TransceiverMode>)sender).Value;

            if (newTransceiverMode != TransceiverMode.PulseEcho)
            {
                return;
            }

            if (IsModelGroupTechnologyConventional(CurrentSelection.Value))
            {
                ResetUnknownEditableProbeToDefault();
            }
        }

        /// <summary>
        /// Any technique change on a conventional current group resets the editable probe. The
        /// probe assembly is refreshed for Standard only when the new technique is not Tofd. This
        /// also works on the current selection, not on the sender.
        /// </summary>
        private void OnInspectionTechniqueChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != nameof(IValueProperty<InspectionTechnique>.Value))
            {
                return;
            }

            if (IsModelGroupTechnologyConventional(CurrentSelection.Value))
            {
                ResetUnknownEditableProbeToDefault();

                if (!WentIntoTofd())
                {
                    GetCurrentGroup().InternalProbeAssembly.RefreshForStandard();
                }
            }
        }

        /// <summary>
        /// Guards against a null Conventional property before reading the technique.
        /// </summary>
        private bool WentIntoTofd()
        {
            return CurrentSelection.Value.FormationSettings.Conventional != null &&
                   CurrentSelection.Value.FormationSettings.Conventional.Value.InspectionTechnique.Value ==
                   InspectionTechnique.Tofd;
        }

        /// <summary>
        /// Builds a connector identifier from the current group's source probe identifier, cast to
        /// uint, with an empty second part, and hands it to the conventional connector together
        /// with the current technique and pulser configuration. It assumes the current group's
        /// conventional settings are present.
        /// </summary>
        private void ResetUnknownEditableProbeToDefault()
        {
            var group = CurrentSelection.Value;
            var inspectionTechnique = group.FormationSettings.Conventional.Value.InspectionTechnique.Value;
            var probeAssemblyIdentifier = new ProbeAssemblyIdentifier((uint)group.SourceProbeAssembly.Value.ProbeIdentifier.Id,
                "");
            var pulserProbeConfigurationType = group.SourceProbeAssembly.Value.Pulser.ProbeConfiguration;
            _conventionalTechnology.InternalConnector.ResetUnknownEditableProbeToDefault(probeAssemblyIdentifier,
                inspectionTechnique, pulserProbeConfigurationType);
        }

        /// <summary>
        /// Returns false when any other group (the given ID excluded) already runs a coupling check
        /// on the same pulser, so a group can keep its own coupling check while a second one on
        /// that probe is refused.
        /// </summary>
        private bool IsCouplingCheckAvailable(IInternalProbe probe, uint groupId)
        {
            foreach (var otherGroup in _groupCollection)
            {
                if (otherGroup.ID == groupId)
                {
                    continue;
                }

                if ((otherGroup.InternalProbeAssembly.InternalPulser == probe) &&
                    (otherGroup.FormationSettings.Type.Value == FormationType.CouplingCheck))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Assembly-level variant comparing source probe assemblies; a null probe always yields
        /// true because the condition is never met.
        /// </summary>
        private bool IsCouplingCheckAvailable(IProbeAssembly probe)
        {
            foreach (var otherGroup in _groupCollection)
            {
                if (probe != null &&
                    otherGroup.SourceProbeAssembly.Value == probe &&
                    otherGroup.FormationSettings.Type.Value == FormationType.CouplingCheck)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Business rules decide for every formation type; coupling check must also pass the
        /// per-probe uniqueness test above.
        /// </summary>
        private bool CanChangeFormationTypeTo(FormationType formationType, IInternalProbe probe, IContextGroup group)
        {
            var availableInBusiness = group.CanChangeFormationTypeTo(formationType);
            var isCouplingCheckAvailable = true;

            if (formationType == FormationType.CouplingCheck)
            {
                isCouplingCheckAvailable = IsCouplingCheckAvailable(probe, group.ID);
            }

            return availableInBusiness && isCouplingCheckAvailable;
        }

        /// <summary>
        /// A formation type change can free or take a probe's coupling-check slot, so every group
        /// recomputes its available formation types and the connectors recheck whether an assembly
        /// can be added.
        /// </summary>
        private void OnGroupFormationTypePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(IValueProperty<FormationType>.Value))
            {
                NotifyCanAddProbeAssemblyChanged();

                foreach (var group in _groupCollection)
                {
                    group.InternalFormationSettings.UpdateAvailableFormationTypes();
                }
            }
        }

        /// <summary>
        /// Sets up the beam formation of a freshly created business group for four technology
        /// pairs. In each case the parameters factory is first given the group, because the later
        /// recreate call takes no group argument. Full-matrix-capture groups are skipped here, and
        /// any other pair throws NotImplementedException.
        /// </summary>
        private void ConfigureDefaultFormationForGroup(IContextGroup group, IInternalProbeAssembly probeAssembly)
        {
            var groupPaConventional = group as IPhasedArrayConventionalContextGroup;

            //if we are afm, we can still connect with unknown signal, for example, within the same inspection (or when user clicks "import setup" with an afm setup). We must reconfigure wedge and probe.
            if ((group.GroupTechnology == Technology.PhasedArrayUltrasound) && (group.ConnectorTechnology == Technology.PhasedArrayUltrasound))
            {
                var businessTechnology = _phasedArrayTechnology.BusinessTechnology;
                var phasedArrayBeamGenerator = businessTechnology.BeamGenerator;

                businessTechnology.GroupBeamParametersFactory.SetContextGroup(group);
                var beamGenerationParameters = businessTechnology.GroupBeamParametersFactory.RecreateBeamGenerationParameters();
                // Only phased-array beam parameters receive the assembly's probe; delays are then
                // checked for a sectorial formation, and for other parameter types the cast passes
                // null.
                if (beamGenerationParameters is IPhasedArrayBeamGenerationParameters paBeamGenerationParameters)
                {
                    paBeamGenerationParameters.Probe = probeAssembly.InternalPulser.PhasedArrayBusinessProbe;
                }

                SectorialFormation.AdjustFormationIfDelaysAreInvalid(groupPaConventional, probeAssembly.Pulser,
                    beamGenerationParameters as ISectorialBeamGenerationParameters, null);
                phasedArrayBeamGenerator.Calculate(beamGenerationParameters, true);
                phasedArrayBeamGenerator.Configure(beamGenerationParameters, groupPaConventional, true);
            }
            else if ((group.GroupTechnology == Technology.ConventionalUltrasound) && (group.ConnectorTechnology == Technology.PhasedArrayUltrasound))
            {
                var businessTechnology = _phasedArrayTechnology.BusinessTechnology;
                var phasedArrayBeamGenerator = businessTechnology.BeamGenerator;

                businessTechnology.GroupBeamParametersFactory.SetContextGroup(group);
                var beamGenerationParameters = businessTechnology.GroupBeamParametersFactory.RecreateBeamGenerationParameters();
                phasedArrayBeamGenerator.Calculate(beamGenerationParameters, true);
                phasedArrayBeamGenerator.Configure(beamGenerationParameters, groupPaConventional, true);
            }
            else if ((group.GroupTechnology == Technology.ConventionalUltrasound) && (group.ConnectorTechnology == Technology.ConventionalUltrasound))
            {
                // Parameters come from the conventional factory, but they are calculated and
                // configured by the phased-array beam generator.
                var phasedArrayBeamGenerator = _phasedArrayTechnology.BusinessTechnology.BeamGenerator;

                _conventionalTechnology.BusinessTechnology.GroupBeamParametersFactory.SetContextGroup(group);
                var beamGenerationParameters =
                    _conventionalTechnology.BusinessTechnology.GroupBeamParametersFactory.RecreateBeamGenerationParameters();
                phasedArrayBeamGenerator.Calculate(beamGenerationParameters, true);
                phasedArrayBeamGenerator.Configure(beamGenerationParameters, groupPaConventional, true);
            }
            else if (group.GroupTechnology == Technology.FullMatrixCaptureUltrasound && group.ConnectorTechnology == Technology.PhasedArrayUltrasound)
            {
                // configured in full matrix capture technology
            }
            else
            {
                throw new NotImplementedException(string.Format(
                    "Default formation for group technology {0} on connector technology {1} is not implemented.",
                    group.GroupTechnology, group.ConnectorTechnology));
            }
        }

        /// <summary>
        /// Starts from the per-technology default in DefaultState, stamps the ID, and asks the name
        /// accessor for the next auto name, which also becomes the user name.
        /// </summary>
        private GroupSetup GetDefaultGroupSetup(uint groupId, Technology groupTechnology)
        {
            var groupSetup = DefaultState.GetGroupSetup(groupTechnology);
            groupSetup.ID = groupId;

            groupSetup.AutoName = GroupAutoNameUtils.GetNextGroupAutoName(_groupsNameAccessor);
            groupSetup.UserName = groupSetup.AutoName;

            return groupSetup;
        }

        /// <summary>
        /// Same as the conventional default, except the ultrasound correction type is FullPath.
        /// </summary>
        private GroupSetup GetDefaultTofdGroupSetup(uint groupId)
        {
            var groupSetup = GetDefaultGroupSetup(groupId, Technology.ConventionalUltrasound);
            groupSetup.UltrasoundCorrectionType = Minoza.Model.Setup.Enums.UltrasoundCorrectionType.FullPath;

            return groupSetup;
        }

        /// <summary>
        /// Copies the source group's current setup, then replaces its ID and auto name while
        /// keeping the source's user name, so a clone starts with a duplicate user name.
        /// </summary>
        private GroupSetup GetCopiedGroupSetup(IInternalGroup internalSourceGroup, uint newGroupId)
        {
            var groupSetup = Group.ExtractSetup(internalSourceGroup);
            groupSetup.ID = newGroupId;
            groupSetup.AutoName = GroupAutoNameUtils.GetNextGroupAutoName(_groupsNameAccessor);
            groupSetup.UserName = internalSourceGroup.UserName.Value;

            return groupSetup;
        }

        /// <summary>
        /// While true, OnGroupsCollectionChanged ignores every business-list event; it is set only
        /// through the scope below.
        /// </summary>
        private bool _ignoreGroupCollectionEvents;

        /// <summary>
        /// The flag is a plain bool, not a counter, so the scopes must not be nested: ending an
        /// inner one would clear the flag while the outer one still runs.
        /// </summary>
        private ScopeWrapper GetIgnoreGroupCollectionEventsWrapper()
        {
            return new ScopeWrapper(() => { _ignoreGroupCollectionEvents = true; },
                () => { _ignoreGroupCollectionEvents = false; });
        }

        /// <summary>
        /// Mirrors business-list changes made outside this class. Add wraps each new item and tells
        /// both technologies that the count changed; Remove drops the matching wrappers; Move is
        /// ignored; Replace and any unlisted action throw NotImplementedException; Reset throws
        /// InvalidOperationException.
        /// </summary>
        private void OnGroupsCollectionChanged(object sender, NotifyCollectionChangedEventArgs eventArgs)
        {
            if (_ignoreGroupCollectionEvents)
            {
                return;
            }

            switch (eventArgs.Action)
            {
                case NotifyCollectionChangedAction.Add:
                {
                    _conventionalTechnology.OnGroupQuantityChanged();
                    _phasedArrayTechnology.OnGroupQuantityChanged();

                    // Each new item is cast to IContextGroup; an item that is not one becomes
                    // null, which AddGroup skips.
                    for (var i = 0; i < eventArgs.NewItems.Count; ++i)
                    {
                        var businessGroup = eventArgs.NewItems[i] as IContextGroup;
                        AddGroup(businessGroup);
                    }

                    break;
                }

                case NotifyCollectionChangedAction.Replace:
                    throw new NotImplementedException();

                case NotifyCollectionChangedAction.Remove:
                {
                    for (var i = 0; i < eventArgs.OldItems.Count; ++i)
                    {
                        var businessGroup = eventArgs.OldItems[i] as IContextGroup;
                        RemoveModelGroupWrappingBusinessGroup(businessGroup);
                    }

                    OnGroupQuantityChanged();

                    break;
                }

                case NotifyCollectionChangedAction.Reset:
                    throw new InvalidOperationException();

                default:
                    throw new NotImplementedException();

                case NotifyCollectionChangedAction.Move:
                    break;
            }
        }

        /// <summary>
        /// A new multi-element group follows the existing mix: if any group is already full matrix
        /// capture the new one is too, otherwise it is phased array.
        /// </summary>
        private IGroup OnMultiElementConnectorAddGroup(ProbeAssemblyIdentifier probeAssemblyIdentifier, ProbeAssembly probeAssembly)
        {
            var hasFmcGroups = _groupCollection.Any(group => group.GroupTechnology.Value == Technology.FullMatrixCaptureUltrasound);
            var groupTechnology = hasFmcGroups ? Technology.FullMatrixCaptureUltrasound : Technology.PhasedArrayUltrasound;
            return Add(probeAssemblyIdentifier, probeAssembly, groupTechnology, Technology.PhasedArrayUltrasound);
        }

        /// <summary>
        /// Conventional group on a phased-array connector.
        /// </summary>
        private IGroup OnSingleElementConnectorUtPaAddGroup(ProbeAssemblyIdentifier probeAssemblyIdentifier,
            ProbeAssembly probeAssembly)
        {
            return Add(probeAssemblyIdentifier, probeAssembly, Technology.ConventionalUltrasound, Technology.PhasedArrayUltrasound);
        }

        /// <summary>
        /// Conventional group on a conventional connector.
        /// </summary>
        private IGroup OnSingleElementConnectorUtUtAddGroup(ProbeAssemblyIdentifier probeAssemblyIdentifier, ProbeAssembly probeAssembly)
        {
            return Add(probeAssemblyIdentifier, probeAssembly, Technology.ConventionalUltrasound, Technology.ConventionalUltrasound);
        }

        /// <summary>
        /// Uses the same technology choice as the multi-element add, and both the business list and
        /// the model rules must agree.
        /// </summary>
        internal bool OnCanAddOneDefaultPhasedArrayGroup(IProbeAssembly probeAssembly)
        {
            var groupTechnology = _groupCollection.Any(group => group.GroupTechnology.Value == Technology.FullMatrixCaptureUltrasound)
                ? Technology.FullMatrixCaptureUltrasound
                : Technology.PhasedArrayUltrasound;

            bool businessCanCreate = _businessGroups.CanCreateDefaultGroup(groupTechnology, out var validations);

            var canAddOneDefaultModelPhasedArrayGroup = CanModelAddOneDefaultPhasedArrayGroup(probeAssembly);

            return businessCanCreate && canAddOneDefaultModelPhasedArrayGroup;
        }

        /// <summary>
        /// Conventional groups are limited only by the business list.
        /// </summary>
        internal bool OnCanAddOneDefaultConventionalGroup(IProbeAssembly probeAssembly)
        {
            return _businessGroups.CanCreateDefaultGroup(Technology.ConventionalUltrasound, out var validations);
        }

        /// <summary>
        /// An empty model always allows an add. A current linear-at-zero group blocks it unless the
        /// capability allows several. Otherwise room for one more sectorial group is enough;
        /// failing that, there must be room for a coupling check, a non-null assembly, and no
        /// coupling check already on that assembly.
        /// </summary>
        private bool CanModelAddOneDefaultPhasedArrayGroup(IProbeAssembly probeAssembly)
        {
            if (Count == 0)
            {
                return true;
            }

            if (CurrentSelection.Value.FormationSettings.Type.Value == FormationType.LinearAtZero
                && !_softwareCapabilities.AllowMultipleLinearAtZeroGroups)
            {
                return false;
            }

            else if (_businessGroups.CanAddNGroupsOfType(1, FormationType.Sectorial))
            {
                return true;
            }

            return _businessGroups.CanAddNGroupsOfType(1, FormationType.CouplingCheck) &&
                   probeAssembly != null && IsCouplingCheckAvailable(probeAssembly);
        }

        /// <summary>
        /// Linear-at-zero blocks when the capability is off, and even when it is on, the current
        /// group's probe must be a single linear array. For example, with the capability on and a
        /// single-linear-array probe, the decision falls to the sectorial or coupling-check room
        /// test.
        /// </summary>
        private bool CanModelAddGroup()
        {
            if (Count == 0)
            {
                return true;
            }

            // If we only have a FMC : add a TTS not allowed (due to Velocity and WedgeregularTangencyToBolt)
            if (CurrentSelection.Value.FormationSettings.Type.Value == FormationType.LinearAtZero && !AllowMultipleLinearAtZeroGroups ||
                CurrentSelection.Value.FormationSettings.Type.Value == FormationType.LinearAtZero &&
                CurrentSelection.Value.SourceProbeAssembly.Value.Pulser.ProbeConfiguration != ProbeConfigurationType.SingleLinearArray)
            {
                return false;
            }

            return _businessGroups.CanAddNGroupsOfType(1, FormationType.Sectorial) ||
                   _businessGroups.CanAddNGroupsOfType(1, FormationType.CouplingCheck);
        }

        /// <summary>
        /// Only coupling-check sources are restricted: a clone needs at least one multi-element
        /// probe assembly with no coupling check yet.
        /// </summary>
        private bool CanCloneCouplingCheckGroup(IGroup sourceGroup)
        {
            if (sourceGroup.FormationSettings.Type.Value != FormationType.CouplingCheck)
            {
                return true;
            }

            foreach (var probe in _phasedArrayTechnology.InternalMultiElementConnector.ProbeAssemblies)
            {
                if (IsCouplingCheckAvailable(probe))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Unknown groups cannot be cloned. Full-matrix-capture sources are validated through their
        /// plain business group, others through their phased-array-conventional view. All three
        /// checks are evaluated before they are combined.
        /// </summary>
        internal bool OnCanCloneGroup(IGroup sourceGroup)
        {
            var internalSourceGroup = InternalGetGroup(sourceGroup);
            if (internalSourceGroup == null)
            {
                return false;
            }

            var businessGroup = internalSourceGroup.GroupTechnology.Value != Technology.FullMatrixCaptureUltrasound
                ? internalSourceGroup.BusinessPhasedArrayConventionalGroup
                : internalSourceGroup.BusinessGroup;

            var canCloneInBusiness = _businessGroups.CanCloneGroup(businessGroup, out var validations);
            var canCloneInModel = CanModelAddGroup();
            var canCloneCoupling = CanCloneCouplingCheckGroup(internalSourceGroup);

            return canCloneInBusiness && canCloneInModel && canCloneCoupling;
        }

        /// <summary>
        /// Only a coupling-check source depends on the target assembly; any other formation can be
        /// cloned onto any probe.
        /// </summary>
        internal bool OnCanCloneGroupOnProbe(IGroup sourceGroup, IProbeAssembly probeAssembly)
        {
            if (sourceGroup.FormationSettings.Type.Value == FormationType.CouplingCheck)
            {
                return IsCouplingCheckAvailable(probeAssembly);
            }

            return true;
        }

        /// <summary>
        /// Collects the business groups of every wrapper using that source assembly and lets the
        /// business list validate cloning them together, alongside the model's general add rule.
        /// </summary>
        internal bool OnCanCloneProbeAssembly(IProbeAssembly probeAssembly)
        {
            var businessGroups = _groupCollection.Where(group => probeAssembly == group.SourceProbeAssembly.Value)
                .Select(group => group.BusinessGroup).ToList();

            var canCloneInBusiness = _businessGroups.CanCloneGroups(businessGroups, out var validations);
            var canCloneInModel = CanModelAddGroup();

            return canCloneInBusiness && canCloneInModel;
        }

        /// <summary>
        /// Repeats the clone check and throws if it fails. The source groups are snapshotted first
        /// so that clones added along the way are not cloned again. Each clone's user name is made
        /// unique against the source groups and the clones made so far.
        /// </summary>
        private IReadOnlyList<IGroup> OnCloneProbeAssemblyGroups(IProbeAssembly sourceProbeAssembly,
            IInternalProbeAssembly newProbeAssembly, ProbeAssemblyIdentifier probeAssemblyIdentifier)
        {
            if (!OnCanCloneProbeAssembly(sourceProbeAssembly))
            {
                throw new InvalidOperationException("Can't clone this probe assembly");
            }

            var oldGroups = _groupCollection
                .Where(group => sourceProbeAssembly == group.SourceProbeAssembly.Value).ToList();

            var clonedGroups = new List<IGroup>();

            foreach (var oldGroup in oldGroups)
            {
                var newGroup = Add(oldGroup, newProbeAssembly, probeAssemblyIdentifier);
                var internalGroupsAsList = new List<IGroup>();

                internalGroupsAsList.AddRange(oldGroups);
                internalGroupsAsList.AddRange(clonedGroups);

                MakeGroupUsernameUnique(internalGroupsAsList, newGroup);

                clonedGroups.Add(newGroup);
            }

            return clonedGroups;
        }

        /// <summary>
        /// A name already unique among the given groups is kept. Otherwise parenthesised parts are
        /// stripped and, if the stripped name is unique among the stripped names of the given
        /// groups, it is used; for example, a new "Weld (2)" next to other groups with no stripped
        /// "Weld" becomes "Weld". Failing that, the last name containing the base in descending
        /// order gets " (n)" appended, counting from 2, until no name in the whole collection
        /// matches; a new "Weld" beside an existing "Weld" becomes "Weld (2)".
        /// </summary>
        private void MakeGroupUsernameUnique(IReadOnlyCollection<IGroup> groups, IGroup newGroup)
        {
            if (groups.All(x => x.UserName.Value != newGroup.UserName.Value))
            {
                return;
            }

            var pattern = @"\(([^\)]+)\)";
            var regex = new Regex(pattern);

            var newGroupNumber = regex.Replace(newGroup.UserName.Value, "").Trim();

            if (groups.All(
                gr => regex.Replace(gr.UserName.Value, "").Trim() != newGroupNumber))
            {
                newGroup.UserName.Value = newGroupNumber;
                return;
            }

            int counter = 2;
            newGroupNumber = groups.Where(gr => gr.UserName.Value.Contains(newGroupNumber))
                .OrderByDescending(x => x.UserName.Value).First().UserName.Value;

            string newUserName;
            do
            {
                newUserName = $"{newGroupNumber} ({counter++})";
            }
            while (_groupCollection.Any(gr => gr.UserName.Value == newUserName));

            newGroup.UserName.Value = newUserName;
        }

        /// <summary>
        /// Re-raises with this instance as sender and the original arguments.
        /// </summary>
        private void OnModelGroupCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            CollectionChanged?.Invoke(this, e);
        }

        public bool TryGetById(uint groupIdentifier, out IInternalGroup group)
        {
            var result = _groupCollection.TryGetById(groupIdentifier, out Group actualGroup);
            group = actualGroup;
            return result;
        }

        /// <summary>
        /// Resolves the selector's value to the concrete wrapper by ID; returns null when nothing
        /// is selected or no wrapper has that ID.
        /// </summary>
        public IInternalGroup GetCurrentGroup()
        {
            var currentGroup = (GroupSelector.Value);
            return currentGroup == null ? null : GetGroupOrDefault(currentGroup.ID);
        }

        public IInternalGroup GetGroup(uint groupIdentifier)
        {
            return GetGroupOrDefault(groupIdentifier);
        }

        /// <summary>
        /// Null until SetStateMachine is called; every group created afterwards receives the stored
        /// value.
        /// </summary>
        private IInternalStateMachine _stateMachine;

        /// <summary>
        /// Stored first so later groups get it, then pushed to each existing group.
        /// </summary>
        public void SetStateMachine(IInternalStateMachine stateMachine)
        {
            _stateMachine = stateMachine;
            foreach (var group in _groupCollection)
            {
                group.SetStateMachine(stateMachine);
            }
        }

        /// <summary>
        /// Unlike assigning the property, this also updates every existing group.
        /// </summary>
        public void SetCScanDataAccessor(ICScanDataAccessor cScanDataAccessor)
        {
            CScanDataAccessor = cScanDataAccessor;
            foreach (var group in _groupCollection)
            {
                group.SetCScanDataAccessor(cScanDataAccessor);
            }
        }

        public void OnStateChanged()
        {
            foreach (var group in _groupCollection)
            {
                group.OnStateChanged();
            }
        }

        public void ConfigurePipeline(IGpuDestination gpuDestination)
        {
            foreach (var group in _groupCollection)
            {
                group.ConfigurePipeline(gpuDestination);
            }
        }

        /// <summary>
        /// Requires a current group and a state machine, and treats the Analysis state as frozen.
        /// The gain object is chosen by connector technology, so a full-matrix-capture connector
        /// passes null. The editor is built inside a pipeline configuration scope, which ends once
        /// the constructor returns.
        /// </summary>
        public ITcgCalibration GetTimeCorrectedGainManualEditor()
        {
            var currentGroup = GetCurrentGroup();

            var hasAtLeastOnGateICrossingCondition = currentGroup.IsAtLeastOneGateSynchronizedOnICrossing();
            var isAScanSynchronized = currentGroup.AScanSynchronization.Value == AScanSynchronizationType.GateICrossing;
            var timeCorrectedGain = GetTimeCorrectedGain(currentGroup);
            var isFrozen = _stateMachine.CurrentState == State.Analysis;

            // Calibration editors are hit by a dispose now and then, that crashes remoting.
            // I never found when this happens nor how to repeat it. This is a moot attempt to fix that.
            
            using (_businessPipelineConfigurator.GetPipelineConfigurationScope())
            {
                return new TcgCalibrationLive(CurrentSelection, _businessPipelineConfigurator, timeCorrectedGain,
                    _calibrationService, isFrozen, hasAtLeastOnGateICrossingCondition, isAScanSynchronized);
            }

        }

        public IPulserEditor CreatePulserEditor()
        {
            // The editor receives the state machine's state as it is at creation time, so a state
            // machine must already be set.
            return new PulserEditor(_groupSelector, this, _phasedArrayTechnology.BusinessTechnology, _conventionalTechnology.BusinessTechnology, _stateMachine.CurrentState);
        }

        private ITimeCorrectedGain GetTimeCorrectedGain(IGroup group)
        {
            // Chosen by connector technology, not group technology: a conventional group on a
            // phased-array connector uses the phased-array gain.
            switch (group.ConnectorTechnology)
            {
                case Technology.PhasedArrayUltrasound:
                    return _phasedArrayTechnology.BusinessTechnology.TimeCorrectedGain;
                case Technology.ConventionalUltrasound:
                    return _conventionalTechnology.BusinessTechnology.TimeCorrectedGain;
                case Technology.FullMatrixCaptureUltrasound:
                    return null;
                default:
                    throw new NotSupportedException("Invalid group technology");
            }
        }

        #region PrivateMethods

        /// <summary>
        /// Tests the group's own technology, not its connector's; a conventional group on a
        /// phased-array connector counts as conventional.
        /// </summary>
        private static bool IsModelGroupTechnologyConventional(IGroup modelGroup)
        {
            return modelGroup.GroupTechnology.Value == Technology.ConventionalUltrasound;
        }

        #endregion

    }
}
