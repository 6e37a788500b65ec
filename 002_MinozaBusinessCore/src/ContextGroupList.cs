/*
 * Keeps the ordered list of inspection context groups for one device and creates, adds, replaces
 * and removes them while checking device, software and state limits. New groups are built by the
 * phased array, conventional and full matrix capture technology objects, which must first be
 * handed in through SetTechnologies. Each added group goes through AddGroupToList, which attaches
 * it and raises a lockable event that tells the owning technology. Removal detaches, notifies,
 * disposes and then renumbers programming indexes, re-applying setups extracted beforehand to
 * phased array and conventional groups. The CanAdd and Validate methods count groups per formation
 * type, and coupling-check groups are counted differently when the device's coupling-check maximum
 * equals CouplingCheckCoexistence.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using JetBrains.Annotations;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Lock;
using BaseUtil.Net.Value;
using Minoza.BusinessCore.Calibration;
using Minoza.BusinessCore.Capabilities;
using Minoza.BusinessCore.Conventional;
using Minoza.BusinessCore.FocalLaws;
using Minoza.BusinessCore.FullMatrixCapture;
using Minoza.BusinessCore.FullMatrixCapture.Fmc;
using Minoza.BusinessCore.FullMatrixCapture.Tfm;
using Minoza.BusinessCore.PhasedArray;
using Minoza.BusinessCore.Programming;
using Minoza.BusinessCore.Setup;
using Minoza.Model;
using Minoza.Model.Inspection;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.Validation;
using Minoza.BusinessCore.Programming.StateConstraints;

namespace Minoza.BusinessCore
{
    /// <summary>
    /// Owns the observable list, the group-added lock and its event handler, and Dispose releases
    /// only these three; the injected services and technologies are left to their owners.
    /// </summary>
    internal sealed class ContextGroupList : 
        IContextGroupList, IDisposable
    {
        /// <summary>
        /// When DeviceCapabilities.MaximumCouplingCheckGroupQuantity equals this value,
        /// coupling-check groups are left out of the general group total, and their own cap becomes
        /// MaximumPaGroupQuantity on the non-replace add path. ValidateCreateGroupParameters also
        /// skips its maximum-group check in that mode.
        /// </summary>
        private const int CouplingCheckCoexistence = 255;

        #region Dependency Injected Delegates

        /// <summary>
        /// Backing list whose order is the index and enumeration order exposed here. It is built
        /// over the shared notification lock, so it must be created after _notificationLock is
        /// assigned.
        /// </summary>
        [NotNull]private readonly ObservableList<IContextGroup> _list;
        [NotNull]private readonly Action<IContextGroup> _attachGroupDelegate;
        [NotNull]private readonly Action<IContextGroup> _detachGroupDelegate;   
        /// <summary>
        /// Called by both public CreateContextGroup paths after the group exists and has been
        /// added, so the law configuration can see the group already in the list.
        /// </summary>
        [NotNull]private readonly Action<IContextGroup> _configureLawsForNewGroupDelegate;
        /// <summary>
        /// Not readonly and may stay null: SetUnregisterGroupDelegate sets it after construction,
        /// which is why DoRemove invokes it with a null check.
        /// </summary>
        private Action<IContextGroup> _unregisterGroupDelegate;

        #endregion

        #region Dependency Injected Components

        [NotNull]private readonly ConfigurationParameter _configParams;
        /// <summary>
        /// The three technology fields stay null until SetTechnologies; group creation refuses to
        /// run while any of them is missing.
        /// </summary>
        [CanBeNull]private PhasedArrayTechnology _phasedArrayTechnology;
        [CanBeNull]private ConventionalTechnology _conventionalTechnology;
        [CanBeNull]private FullMatrixCaptureTechnology _fullMatrixCaptureTechnology;
        private readonly IDataPipelineScopeFactory _dataPipelineScopableDelegateFactory;
        private readonly BackupAndCompareGenerator _backupAndCompareGenerator;
        [NotNull]private readonly DeviceCapabilities _deviceCapabilities;
        private readonly ISscanFactorsChangedNotifier _sscanFactorsChangedNotifier;
        private readonly ICalibrationService _calibrationService;
        private readonly ISoftwareCapabilities _softwareCapabilities;
        private readonly IGroupQuantityAccessor _groupQuantityAccessor;
        [NotNull]private readonly NotificationLock _notificationLock;

        /// <summary>
        /// Group-added notifications to the technologies are raised through this handler from
        /// AddGroupToList, so they pass through _notifyTechnologyGroupAddedLock. DoReplace calls
        /// NotifyTechnologyGroupAdded directly and does not pass through it.
        /// </summary>
        private readonly LockableEventHandler<GroupAddedEventArgs> _notifyTechnologyGroupAddedLockable;
        private readonly NotificationLock _notifyTechnologyGroupAddedLock;

        #endregion

        #region Data Members

        /// <summary>
        /// Optional; set through SetAlarmGroupsRemover. When null, removing a group leaves alarm
        /// configuration untouched.
        /// </summary>
        [CanBeNull] private IAlarmGroupsRemover _alarmGroupsRemover;

        #endregion Data Members

        /// <summary>
        /// Technologies are not taken here; SetTechnologies must be called before any group can be
        /// created. softwareCapabilities, groupQuantityAccessor and inspectionTypeAccessor are
        /// stored as given, with no null check.
        /// </summary>
        public ContextGroupList(
            [NotNull]ConfigurationParameter configParams, 
            [NotNull]DeviceCapabilities deviceCapabilities,
            [NotNull]Action<IContextGroup> attachGroupDelegate,
            [NotNull]Action<IContextGroup> detachGroupDelegate,
            [NotNull]Action<IContextGroup> configureLawsForNewGroupDelegate,
            [NotNull]IDataPipelineScopeFactory dataPipelineScopableDelegateFactory,
            [NotNull]BackupAndCompareGenerator backupAndCompareGenerator,
            [NotNull]NotificationLock notificationLock,
            [NotNull] ISscanFactorsChangedNotifier sscanFactorsChangedNotifier,
            [NotNull] ICalibrationService calibrationService,
            [NotNull] ISoftwareCapabilities softwareCapabilities,
            [NotNull] IGroupQuantityAccessor groupQuantityAccessor,
            [NotNull] Func<InspectionType> inspectionTypeAccessor)
        {
            _configParams = configParams ?? throw new ArgumentNullException(nameof(configParams));
            _notificationLock = notificationLock ?? throw new ArgumentNullException(nameof(notificationLock));
            _dataPipelineScopableDelegateFactory = dataPipelineScopableDelegateFactory ?? throw new ArgumentNullException(nameof(dataPipelineScopableDelegateFactory));
            _backupAndCompareGenerator = backupAndCompareGenerator ?? throw new ArgumentNullException(nameof(backupAndCompareGenerator));
            // Must follow the assignment of _notificationLock, because the list is constructed
            // with it.
            _list = new LocalObservableList<IContextGroup>(_notificationLock);
            _attachGroupDelegate = attachGroupDelegate ?? throw new ArgumentNullException(nameof(attachGroupDelegate));
            _detachGroupDelegate = detachGroupDelegate ?? throw new ArgumentNullException(nameof(detachGroupDelegate));
            _configureLawsForNewGroupDelegate = configureLawsForNewGroupDelegate ?? throw new ArgumentNullException(nameof(configureLawsForNewGroupDelegate));
            _deviceCapabilities = deviceCapabilities ?? throw new ArgumentNullException(nameof(deviceCapabilities));
            _sscanFactorsChangedNotifier = sscanFactorsChangedNotifier ?? throw new ArgumentNullException(nameof(sscanFactorsChangedNotifier));
            _calibrationService = calibrationService ?? throw new ArgumentNullException(nameof(calibrationService));
            // A lock dedicated to the group-added event, separate from the shared notification
            // lock; Dispose releases it after the handler that uses it.
            _notifyTechnologyGroupAddedLock = new NotificationLock(null);
           _notifyTechnologyGroupAddedLockable = new LockableEventHandler<GroupAddedEventArgs>(this, true, _notifyTechnologyGroupAddedLock);
            // Every RaiseEvent on the lockable handler ends in NotifyTechnologyGroupAdded for the
            // group carried in the event arguments.
            _notifyTechnologyGroupAddedLockable.LockableEvent += (sender, groupArg) => NotifyTechnologyGroupAdded(groupArg.Group);
            _softwareCapabilities = softwareCapabilities;
            _groupQuantityAccessor = groupQuantityAccessor;
            _inspectionTypeAccessor = inspectionTypeAccessor;
        }
        [NotNull] private readonly Func<InspectionType> _inspectionTypeAccessor;
        /// <summary>
        /// Read anew on every access, so each check sees the constraints of the current state
        /// rather than those in force at construction.
        /// </summary>
        private IStateConstraints StateConstraints => _configParams.DataProgramming.Capabilities.Constraints;

        #region IContextularList<IValidatedContextGroup> Members

        /// <summary>
        /// Occurs when the collection changes.
        /// </summary>
        public event System.Collections.Specialized.NotifyCollectionChangedEventHandler CollectionChanged
        {
            add
            {
                _list.CollectionChanged += value;
            }
            remove
            {
                _list.CollectionChanged -= value;
            }
        }

        /// <summary>
        /// Returns the collection count.
        /// </summary>
        public int Count => _list.Count;

        #endregion

        /// <summary>
        /// Disposes the object.
        /// </summary>
        public void Dispose()
        {
            // The list is disposed first, then the handler, then the lock the handler was built
            // with.
            _list.Dispose();
            _notifyTechnologyGroupAddedLockable.Dispose();
            _notifyTechnologyGroupAddedLock.Dispose();
        }

        /// <summary>
        /// Returns a locked scope on the technology group added notification.
        /// </summary>
        /// <returns>The locked scope.</returns>
        public IDisposable GetNotifyTechnologyGroupAdded()
        {
            // Hands out a scope on the lock used by the group-added event; the caller disposes the
            // returned scope to end it.
            return _notifyTechnologyGroupAddedLock.GetLockedScope();
        }

        /// <summary>
        /// Checks run in priority order and stop at the first failure, so at most one
        /// ValidationType is reported. A read-only state is reported before the context total, and
        /// the context total before group quantities; the method returns true only when the list
        /// stays empty.
        /// </summary>
        public bool CanCloneGroups(IReadOnlyList<IContextGroup> sourceContextGroups, out IList<ValidationType> failedValidationTypes)
        {
            var validationTypesList = new List<ValidationType>();
            if(StateConstraints.GetConstraint(ConstraintField.Groups) == Constraint.ReadOnly)
            {
                validationTypesList.Add(ValidationType.ReadOnlyInCurrentState);
            }
            else if(IsNumberOfContextsToCloneWouldExceedMaximumNumberOfContexts(sourceContextGroups))
            {
                validationTypesList.Add(ValidationType.ContextQuantity);
            }
            else if(!CanAddGroups(sourceContextGroups))
            {
                validationTypesList.Add(ValidationType.GroupQuantity);
            }

            failedValidationTypes = validationTypesList;
            return !failedValidationTypes.Any();
        }

        /// <summary>
        /// Deferred LINQ: the filter runs when the result is enumerated, so it reflects the list
        /// contents at that moment, not at the call.
        /// </summary>
        public IEnumerable<T> FilterByType<T>() where T:IContextGroup
        {
            return _list.Where(item => item is T).Cast<T>();
        }

        public IEnumerable<T> FilterByID<T>(uint id) where T: IContextGroup
        {
            // Matches on ID only and then casts, so enumerating throws InvalidCastException when a
            // matching group is not a T. Evaluation is deferred like FilterByType.
            return _list.Where(item => item.ID == id).Cast<T>();
        }

        /// <summary>
        /// All three technologies are required; a null argument throws before later fields are set,
        /// which can leave the earlier ones assigned.
        /// </summary>
        internal void SetTechnologies(PhasedArrayTechnology phasedArrayTechnology, ConventionalTechnology conventionalTechnology,
            FullMatrixCaptureTechnology fullMatrixCaptureTechnology)
        {
            _phasedArrayTechnology = phasedArrayTechnology ?? throw new ArgumentNullException(nameof(phasedArrayTechnology));
            _conventionalTechnology = conventionalTechnology ?? throw new ArgumentNullException(nameof(conventionalTechnology));
            _fullMatrixCaptureTechnology = fullMatrixCaptureTechnology ?? throw new ArgumentNullException(nameof(fullMatrixCaptureTechnology));
        }

        #region IReadOnlyGroups Members

        /// <summary>
        /// Returns the element of the list at specified index.
        /// </summary>
        public IContextGroup this[int index] => _list[index];

        /// <summary>
        /// Adds an Item to list.
        /// </summary>
        /// <param name="item">An item to be added.</param>
        public void Add(IContextGroup item)
        {
            var contextGroup = item as PhasedArrayConventionalContextGroup;
            var tfmContextGroup = item as TotalFocusingMethodContextGroup;

            if(contextGroup == null && tfmContextGroup == null)
            {
                throw new ArgumentException($"item needs to be of type {nameof(PhasedArrayConventionalContextGroup)} or {nameof(TotalFocusingMethodContextGroup)}");
            }

            if (_list.Contains(item))
            {
                throw new ArgumentException("This ContextGroupList already contains this ContextGroup");
            }

            ContextGroupSetup groupSetup = null;
            // The setup is extracted before the group is added and renumbered, so it captures the
            // group as it was under its old programming index.
            if (contextGroup != null && contextGroup.GroupIdentifier.ProgrammingIndex != _list.Count)
            {
                groupSetup = contextGroup.ExtractSetup();
            }

            // The list change, the renumbering and the setup application all happen inside one
            // data pipeline scope.
            using (_dataPipelineScopableDelegateFactory.GetScopeFromAccessor())
            {
                AddGroupToList(item);

                if (contextGroup != null && groupSetup != null)
                {
                    contextGroup.GroupIdentifier.ProgrammingIndex = (uint)(_list.Count - 1);
                    contextGroup.ApplySetup(groupSetup, _inspectionTypeAccessor());
                }

                if (tfmContextGroup != null)
                {
                    // TFM groups only receive their new position as programming index; no setup is
                    // extracted or applied for them.
                    tfmContextGroup.GroupIdentifier.ProgrammingIndex = (uint)(_list.Count - 1);
                }
            }
        }

        /// <summary>
        /// Shared by the public create paths and by setup loading. It validates identifiers, checks
        /// the add rules without state, registers PA/UT groups in the programming configuration and
        /// lets the matching technology build the group before adding it to the list.
        /// </summary>
        internal IContextGroup InternalCreateContextGroup(uint groupId, ProbeAssemblyIdentifier probeAssemblyIdentifier, Technology groupTechnology,
            bool setDefaultValues, TransceiverMode transceiverMode = TransceiverMode.PulseEcho, bool isLoadingSetup = false)
        {
            // Throws on an invalid probe assembly identifier, a full list, missing technologies or
            // a duplicate group ID, before any add rule is evaluated.
            ValidateCreateGroupParameters(groupId, probeAssemblyIdentifier);

            // State constraints are ignored here (ignoreState is true). Public callers check
            // mutability themselves, while setup loading may call this directly. A setup being
            // loaded may hold one Linear group beside others, as its validation allows, so the
            // add-a-group refusal of any group once a Linear group exists is not applied to it.
            if (!CanCreateDefaultGroup(groupTechnology, true, out IList<ValidationType> validationTypes)
                && !(isLoadingSetup && validationTypes.All(type => type == ValidationType.InvalidLinearAtZeroGroupQuantity)))
            {
                // Throws InvalidOperationException listing every failed validation type, one per
                // line.
                ThrowCannotCreateDefaultGroup(validationTypes);
            }

            using (_dataPipelineScopableDelegateFactory.GetScopeFromAccessor())
            {
                // Counts every listed group, so the new group's programming index is its future
                // position at the end of the list. Example: with three groups listed, the new
                // group gets programming index 3.
                var groupsCount = this.FilterByType<IContextGroup>().Count();

                var groupIdentifier = new GroupIdentifier(groupId, (uint)groupsCount);
                // Only phased array and conventional groups are registered in the programming
                // configuration; TFM groups are not, which matches DoRemove removing configuration
                // entries only for PA/UT groups.
                if (groupTechnology == Technology.PhasedArrayUltrasound || groupTechnology == Technology.ConventionalUltrasound)
                {
                    _configParams.DataProgramming.Configuration.AddNewGroup(groupIdentifier);
                }

                IContextGroup createdGroup;

                switch (groupTechnology)
                {
                    case Technology.PhasedArrayUltrasound:
                        {
                            createdGroup = _phasedArrayTechnology.CreatePhasedArrayContextGroup(groupIdentifier, probeAssemblyIdentifier,
                                _notificationLock, CanAddNGroupsOfType, CanChangeFormationType, _sscanFactorsChangedNotifier, _calibrationService,
                                setDefaultValues, SetupHasMoreThanOneGroup, transceiverMode);
                        }
                        break;
                    case Technology.FullMatrixCaptureUltrasound:
                        {
                            // An FMC group is bound to the root phased array connector, so the
                            // phased array technology supplies the connector identifier even for
                            // this technology.
                            var connectorId = _phasedArrayTechnology.GetRootPhasedArrayConnectorIdentifier();
                            createdGroup = _fullMatrixCaptureTechnology.CreateContextGroup(groupIdentifier, connectorId, probeAssemblyIdentifier);
                        }
                        break;
                    case Technology.ConventionalUltrasound:
                        {
                            // A conventional group is built by the conventional technology when
                            // the probe assembly is one of its own; otherwise the phased array
                            // technology builds a conventional group on a phased array connector.
                            // Only the first path receives isLoadingSetup.
                            if (_conventionalTechnology.TryGetProbeAssembly(probeAssemblyIdentifier, out IConventionalProbeAssembly conventionalProbeAsssembly))
                            {
                                createdGroup = _conventionalTechnology.CreateContextGroup(groupIdentifier, probeAssemblyIdentifier,
                                    _notificationLock, CanAddNGroupsOfType, CanChangeFormationType, _sscanFactorsChangedNotifier, _calibrationService,
                                    SetupHasMoreThanOneGroup, transceiverMode, isLoadingSetup);
                            }
                            else
                            {
                                createdGroup = _phasedArrayTechnology.CreateConventionalContextGroup(groupIdentifier, probeAssemblyIdentifier,
                                _notificationLock, CanAddNGroupsOfType, CanChangeFormationType, _sscanFactorsChangedNotifier, _calibrationService,
                                SetupHasMoreThanOneGroup, transceiverMode);
                            }
                        }
                        break;
                    default:
                        throw new NotSupportedException($"Cannot create a {groupTechnology} group");
                }

                // Added while still inside the data pipeline scope, so the attach and the
                // technology notification happen within it too.
                AddGroupToList(createdGroup);

                return createdGroup;
            }
        }

        /// <summary>
        /// Passed as a delegate to the group factories, so it is evaluated at call time and
        /// reflects the list's size at that moment, not at creation.
        /// </summary>
        private bool SetupHasMoreThanOneGroup()
        {
            return _list.Count > 1;
        }

        /// <summary>
        /// Builds the message as a header line followed by each failed validation type on its own
        /// indented line, then throws.
        /// </summary>
        private static void ThrowCannotCreateDefaultGroup(IList<ValidationType> validationTypes)
        {
            var sb = new StringBuilder();
            sb.AppendLine("Failed CanCreateDefaultGroup with validations: ");

            foreach (var validationType in validationTypes)
            {
                sb.AppendLine(String.Format("  {0}", validationType));
            }
            
            throw new InvalidOperationException(sb.ToString());
        }

        /// <summary>
        /// Creates a new group and adds it to the list.
        /// </summary>
        /// <param name="groupId">The new group id.</param>
        /// <param name="probeAssemblyIdentifier">The probe assembly used by new group.</param>
        /// <param name="groupTechnology">The new group technology.</param>
        /// <returns>The same IContextGroup with the new Group.</returns>
        public IContextGroup CreateContextGroup(uint groupId, ProbeAssemblyIdentifier probeAssemblyIdentifier, Technology groupTechnology)
        {
            // Default laws are configured; cloning paths use the other overload to skip this.
            return CreateContextGroup(groupId, probeAssemblyIdentifier, groupTechnology, true);
        }

        /// <summary>
        /// Creates a new group and adds it to the list.
        /// </summary>
        /// <param name="groupId">The new group id.</param>
        /// <param name="probeAssemblyIdentifier">The probe assembly used by new group.</param>
        /// <param name="groupTechnology">The new group technology.</param>
        /// <param name="configureDefaultLaws">When adding a New group with laws, this should be set to false, eg In group clone. Default is true.</param>
        /// <returns>The same IContextGroup with the new Group.</returns>
        public IContextGroup CreateContextGroup(uint groupId, ProbeAssemblyIdentifier probeAssemblyIdentifier, Technology groupTechnology, bool configureDefaultLaws)
        {
            // The only state check on this path, since InternalCreateContextGroup ignores state;
            // throws when groups are read-only.
            StateConstraintUtility.ValidateMutable(StateConstraints, ConstraintField.Groups);

            // A new group on a probe assembly already used by a non-FMC group inherits that
            // group's transceiver mode. Example: an existing group in another mode on the same
            // assembly makes the new group use that mode; with no such group it is PulseEcho.
            var transceiverMode = GetDefaultTransceiverMode(probeAssemblyIdentifier);
            var createdGroup = InternalCreateContextGroup(groupId, probeAssemblyIdentifier, groupTechnology, true, transceiverMode);
            // Probe positionings are reset only when the new PA/UT group is the sole user of its
            // probe assembly.
            ResetProbePositionings(createdGroup);

            if (configureDefaultLaws)
            {
                _configureLawsForNewGroupDelegate(createdGroup);
            }

            return createdGroup;
        }

        private TransceiverMode GetDefaultTransceiverMode(ProbeAssemblyIdentifier probeAssemblyIdentifier)
        {
            foreach (var group in _list)
            {
                if (group.ProbeAssemblyIdentifier == probeAssemblyIdentifier && group.GroupTechnology != Technology.FullMatrixCaptureUltrasound)
                {
                    return group.TransceiverMode.Value;
                }
            }
            return TransceiverMode.PulseEcho;
        }

        /// <summary>
        /// Creates a new group and adds it to the list.
        /// </summary>
        /// <param name="groupId">The new group id.</param>
        /// <param name="probeAssemblyIdentifier">The probe assembly used by new group.</param>
        /// <param name="contextGroup">The current group based on. This group will not be applied.</param>
        /// <returns>The same IContextGroup with the new Group.</returns>
        public IContextGroup CreateContextGroup(uint groupId, ProbeAssemblyIdentifier probeAssemblyIdentifier, IContextGroup contextGroup)
        {
            StateConstraintUtility.ValidateMutable(StateConstraints, ConstraintField.Groups);

            var originalGroup = contextGroup;
            var groupTechnology = originalGroup.GroupTechnology;
            var createdGroup = (groupTechnology != Technology.FullMatrixCaptureUltrasound)
                ? InternalCreateContextGroup(groupId, probeAssemblyIdentifier, groupTechnology, true, originalGroup.TransceiverMode.Value)
                : InternalCreateContextGroup(groupId, probeAssemblyIdentifier, groupTechnology, true);

            // Laws are configured before the copy, so configuration copied from the source is
            // written on top of the default laws.
            _configureLawsForNewGroupDelegate(createdGroup);

            switch (groupTechnology)
            {
                case Technology.ConventionalUltrasound:
                    ((PhasedArrayConventionalContextGroup) createdGroup).CopyConfigurationFrom((PhasedArrayConventionalContextGroup)originalGroup, 0, 0);
                    break;
                case Technology.PhasedArrayUltrasound:
                    {
                        (uint pulserElementOffset, uint receiverElementOffset) = GetPhasedArrayConnectorElementOffsets(probeAssemblyIdentifier);

                        ((PhasedArrayConventionalContextGroup) createdGroup).CopyConfigurationFrom((PhasedArrayConventionalContextGroup)originalGroup, pulserElementOffset, receiverElementOffset);
                    }
                    break;
                case Technology.FullMatrixCaptureUltrasound:
                    ((TotalFocusingMethodContextGroup) createdGroup).CopyConfigurationFrom((TotalFocusingMethodContextGroup)originalGroup);
                    break;
                default:
                    throw new NotSupportedException(groupTechnology + " is not supported");
            }

            return createdGroup;
        }

        /// <summary>
        /// Returns each offset plus one. The receiver offset falls back to the pulser's when no
        /// receiver is configured. Example: pulser offset 16 and no receiver gives (17, 17); pulser
        /// 16 and receiver 32 gives (17, 33). An assembly unknown to the phased array technology
        /// gives (0, 0).
        /// </summary>
        private (uint, uint) GetPhasedArrayConnectorElementOffsets(ProbeAssemblyIdentifier probeAssemblyIdentifier)
        {
            if(_phasedArrayTechnology.TryGetProbeAssembly(probeAssemblyIdentifier, out IPhasedArrayProbeAssembly probeAssembly))
            {
                uint pulserOffset = probeAssembly.PulserElementOffset.Value + 1; 
                uint receiverOffset = probeAssembly.IsReceiverConfigured 
                    ? probeAssembly.ReceiverElementOffset.Value + 1
                    : pulserOffset;
                return (pulserOffset, receiverOffset);
            }
            
            return (0, 0);
        }

        /// <summary>
        /// Removes a group from the list.
        /// </summary>
        public void RemoveGroup(uint groupId)
        {
            // Throws when groups are read-only in the current state; InternalRemoveGroup performs
            // no such check.
            StateConstraintUtility.ValidateMutable(StateConstraints, ConstraintField.Groups);

            InternalRemoveGroup(groupId);
        }

        /// <summary>
        /// Removes a group from the list.
        /// </summary>
        internal void InternalRemoveGroup(uint groupId)
        {
            var groupToRemove = FindGroupById(groupId);
            if (groupToRemove == null)
            {
                throw new ArgumentOutOfRangeException("No such group with id " + groupId);
            }
            DoRemove(groupToRemove);

            _alarmGroupsRemover?.RemoveGroupFromAlarm(groupId);
        }

        /// <summary>
        /// Replaces a group with a given new one.
        /// </summary>
        /// <param name="groupId">The Id of the group to remove.</param>
        /// <param name="newGroup">The new group that replaces the original group.</param>
        public void ReplaceGroup(uint groupId, IContextGroup newGroup)
        {
            var groupToReplace = FindGroupById(groupId);
            if (groupToReplace == null)
            {
                throw new ArgumentOutOfRangeException("No such group with id " + groupId);
            }
            DoReplace(groupToReplace, newGroup);
        }

        /// <summary>
        /// Checks a one-context group and honours the current state constraints. Unlike
        /// CanCloneGroups, it reports every failed check.
        /// </summary>
        public bool CanCreateDefaultGroup(Technology groupTechnology, out IList<ValidationType> failedValidationTypes)
        {
            return ValidateAddGroup(groupTechnology, false, 1, out failedValidationTypes);
        }

        /// <summary>
        /// Used by InternalCreateContextGroup with ignoreState true, so state constraints are left
        /// to the public callers.
        /// </summary>
        private bool CanCreateDefaultGroup(Technology groupTechnology, bool ignoreState, out IList<ValidationType> failedValidationTypes)
        {
            return ValidateAddGroup(groupTechnology, ignoreState, 1, out failedValidationTypes);
        }

        /// <summary>
        /// Validates the add with the source's context count, then separately asks whether one more
        /// group of the source's formation type fits. A formation-type refusal makes the result
        /// false without adding an entry to failedValidationTypes.
        /// </summary>
        public bool CanCloneGroup(IContextGroup sourceContextGroup, out IList<ValidationType> failedValidationTypes)
        {
            var validationResult = ValidateAddGroup(sourceContextGroup.GroupTechnology, false, GetContextCountInGroup(sourceContextGroup), out failedValidationTypes);
            var formationType = GetFormationType(sourceContextGroup);
            var formationResult = CanAddNGroupsOfType(1, formationType);

            return validationResult && formationResult;
        }

        public bool IsValidContextQuantityPerGroup(int contextQuantity)
        {
            // Both bounds are inclusive.
            return contextQuantity >= _deviceCapabilities.MinimumContextQuantity && contextQuantity <= _deviceCapabilities.MaximumContextQuantityPerGroup;
        }

        /// <summary>
        /// Only PA/UT contexts count toward the total. Example: existing groups holding 100 and 50
        /// contexts with a request for 20 give 170, which is checked against
        /// PhasedArrayMaximumContextQuantity.
        /// </summary>
        public bool IsValidContextQuantities(int contextQuantity)
        {
            var totalCurrentContextCount = FilterByType<IPhasedArrayConventionalContextGroup>().Sum(g => g.Contexts.Count);
            var totalNewContextCount = totalCurrentContextCount + contextQuantity;
            return totalNewContextCount <= _deviceCapabilities.PhasedArrayMaximumContextQuantity;
        }

        private static int GetContextCountInGroup(IContextGroup sourceContextGroup)
        {
            // A TFM group, or a group without a context collection, counts as zero contexts.
            return (sourceContextGroup as IPhasedArrayConventionalContextGroup)?.Contexts?.Count ?? 0;
        }

        /// <summary>
        /// Collects every failing check instead of stopping at the first, so callers such as
        /// InternalCreateContextGroup can inspect the full set.
        /// </summary>
        private bool ValidateAddGroup(Technology groupTechnology, bool ignoreState, int newGroupContextCount, out IList<ValidationType> failedValidationTypes)
        {
            failedValidationTypes = new List<ValidationType>();

            if (!IsGroupQuantityValid(groupTechnology))
            {
                failedValidationTypes.Add(ValidationType.GroupQuantity);
            }

            // The helper returns true when multiple Linear groups are not allowed and a Linear
            // phased array group already exists. The failure is then recorded whatever technology
            // is being added.
            if(IsLinearAtZerogroupQuantityValid(_list))
            {
                failedValidationTypes.Add(ValidationType.InvalidLinearAtZeroGroupQuantity);
            }

            if (!ignoreState)
            {
                if(StateConstraints.GetConstraint(ConstraintField.Groups) == Constraint.ReadOnly)
                {
                    failedValidationTypes.Add(ValidationType.ReadOnlyInCurrentState);
                }
            }

            // Context limits apply only to PA/UT groups. Example: with 240 contexts in use, a
            // 32-context group fails if the per-group maximum is below 32 or if 272 exceeds the
            // device total.
            if (groupTechnology == Technology.PhasedArrayUltrasound || groupTechnology == Technology.ConventionalUltrasound)
            {
                var currentContextCount = FilterByType<IPhasedArrayConventionalContextGroup>().Sum(g => g.Contexts.Count);
                if (newGroupContextCount > _deviceCapabilities.MaximumContextQuantityPerGroup ||
                    currentContextCount + newGroupContextCount > _deviceCapabilities.PhasedArrayMaximumContextQuantity)
                {
                    failedValidationTypes.Add(ValidationType.ContextQuantity);
                }
            }

            if (!_deviceCapabilities.SupportedTechnologies.Contains(groupTechnology))
            {
                failedValidationTypes.Add(ValidationType.UnsupportedTechnology);
            }

            // Union removes duplicates, so CanCoexist receives each distinct technology once:
            // those already listed plus the one requested.
            if (!DeviceCapabilities.CanCoexist(_list.Select(g => g.GroupTechnology).Union(new[] { groupTechnology})))
            {
                failedValidationTypes.Add(ValidationType.TechnologiesCantCoexist);
            }

            return (failedValidationTypes.Count == 0);
        }

        private bool IsGroupQuantityValid(Technology groupTechnology)
        {
            switch (groupTechnology)
            {
                case Technology.ConventionalUltrasound:
                    return CanAddNGroupsOfType(1, FormationType.Conventional);
                case Technology.PhasedArrayUltrasound:
                    // A phased array group passes if there is room for either a sectorial group or
                    // a coupling-check group.
                    return CanAddNGroupsOfType(1, FormationType.Sectorial) || CanAddNGroupsOfType(1, FormationType.CouplingCheck);
                case Technology.FullMatrixCaptureUltrasound:
                    return CanAddNGroupsOfType(1, FormationType.TotalFocusingMethod);
                default:
                    throw new ArgumentOutOfRangeException(nameof(groupTechnology), groupTechnology, null);
            }
        }

        /// <summary>
        /// Finds a group by id.
        /// </summary>
        /// <returns>The identified group, null if the group is not found.</returns>
        public IContextGroup FindGroupById(uint groupId)
        {
            // Returns the first group with that ID, or null when none matches.
            return _list.FirstOrDefault(g => g.ID == groupId);
        }

        /// <summary>
        /// Distinguishes a missing group, which throws ArgumentOutOfRangeException, from a group of
        /// the wrong type, which throws InvalidOperationException.
        /// </summary>
        public T GetContextGroupWithType<T>(uint groupId) where T : IContextGroup
        {
            var group = _list.FirstOrDefault(g => g.ID == groupId);
            if (group == null)
            {
                throw new ArgumentOutOfRangeException("No such group with id " + groupId); 
            }
            if (!(group is T))
            {
                throw new InvalidOperationException(
                    "Group (" + group.GetType().Name + ") is not an instance of "+ typeof(T).Name+" as expected");
            }
            return (T)group;
        }

        /// <summary>
        /// Returns false for both a missing ID and a group of another type; outGroup is then
        /// default(T).
        /// </summary>
        public bool TryGetContextGroup<T>(uint groupId, out T outGroup) where T : IContextGroup
        {
            var group = _list.FirstOrDefault(g => g.ID == groupId);
            if (group is T actualGroup)
            {
                outGroup = actualGroup;
                return true;
            }
            outGroup = default(T);
            return false;
        }

        /// <summary>
        /// Finds the greatest last used element, at least one, among all phased array and conventional groups.
        /// </summary>
        /// <returns>The greatest one.</returns>
        public int FindGreatestLastUsedElement()
        {
            int result = 1;
            foreach (IContextGroup group in this)
            {
                if (group is IPhasedArrayConventionalContextGroup phaseArrayGroup)
                {
                    var phaseParams = phaseArrayGroup.BeamGenerationParameters as IPhasedArrayBeamGenerationParameters;
                    if (phaseParams != null)
                    {
                        result = Math.Max(result, phaseParams.LastUsedElement);
                    }
                }
            }
            return result;
        }

        public IEnumerable<IContextGroup> GetByConnector(ProbeAssemblyIdentifier probeAssemblyIdentifier)
        {
            // Deferred filter on probe assembly identifier; includes groups of every technology.
            return _list.Where(g => g.ProbeAssemblyIdentifier == probeAssemblyIdentifier);
        }

        public IEnumerable<PhasedArrayConventionalContextGroup> GetPaUtGroupByConnector(ProbeAssemblyIdentifier probeAssemblyIdentifier)
        {
            // Like GetByConnector, but keeps only the concrete phased array/conventional group
            // class.
            return _list.OfType<PhasedArrayConventionalContextGroup>().Where(g => g.ProbeAssemblyIdentifier == probeAssemblyIdentifier);
        }

        public IEnumerable<IContextGroup> GetByGroupTechnology(Technology groupTechnology)
        {
            return _list.Where(g => g.GroupTechnology == groupTechnology);
        }

        #endregion

        public IEnumerator<IContextGroup> GetEnumerator()
        {
            return _list.GetEnumerator();
        }

        IContextGroup IReadOnlyList<IContextGroup>.this[int index] => this[index];

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        IEnumerator<IContextGroup> IEnumerable<IContextGroup>.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Ordering matters here. Setups are captured before the list changes, the group is
        /// detached, notified and disposed before it leaves the list, and indexes are renumbered
        /// afterwards. The unregister delegate runs before any scope opens.
        /// </summary>
        private void DoRemove(IContextGroup group)
        {
            _unregisterGroupDelegate?.Invoke(group);

            using (_dataPipelineScopableDelegateFactory.GetScopeFromAccessor(true))
            {
                using (_backupAndCompareGenerator.GetScopeForApplySetup())
                {
                    // Null for a TFM group, which turns off the configuration removal and the
                    // PA/UT renumbering below.
                    var groupId = (group as PhasedArrayConventionalContextGroup)?.GroupIdentifier;

                    // True only when a PA/UT group is removed from an index below the last one.
                    // The nullable comparison is false when groupId is null. Example: with three
                    // groups at 0, 1 and 2, removing index 0 gives 0 < 2, so true; removing index
                    // 2 gives false.
                    bool shouldUpdateProgramming = groupId?.ProgrammingIndex < _list.Count - 1;

                    // Every PA/UT group's setup is captured, keyed by identifier, while the
                    // programming still matches the old indexes, so it can be re-applied after the
                    // shift.
                    var groupSetups = shouldUpdateProgramming
                        ? this.FilterByType<PhasedArrayConventionalContextGroup>().ToDictionary(g => g.GroupIdentifier, g => g.ExtractSetup())
                        : null;

                    _detachGroupDelegate.Invoke(group);

                    NotifyTechnologyGroupRemoved(group);

                    (group as IDisposable)?.Dispose();

                    // The list removal comes after detach, notification and dispose, so those
                    // steps still see the group in the list.
                    _list.Remove(group);

                    // Removes the group from the programming configuration and the group-connector
                    // map that InternalCreateContextGroup registered it in.
                    if (groupId != null)
                    {
                        _configParams.DataProgramming.Configuration.Remove(groupId);
                        _configParams.DataProgramming.RemoveGroupInGroupConnectorMap(groupId);
                    }

                    if (shouldUpdateProgramming)
                    {
                        UpdateUtPaProgrammingIndexes(groupSetups); 
                    }

                    // Removing a TFM group renumbers every listed group by position, PA/UT groups
                    // included.
                    if (group is TotalFocusingMethodContextGroup)
                    {
                        UpdateTfmProgrammingIndexes();
                    }

                    // Remaining PA/UT groups recompute their sscan factors once the group set has
                    // changed.
                    UpdateDgsSscanFactors();
                }
            }

            // Runs after the scopes close. When exactly one group is left, the contexts per cycle
            // follow that group's context count.
            if (_list.Count == 1)
            {
                _phasedArrayTechnology.UpdateContextsPerCycle(_list[0].ContextsCount);
            }
        }

        private void UpdateDgsSscanFactors()
        {
            foreach (var group in _list)
            {
                (group as IPhasedArrayConventionalContextGroup)?.UpdateSscanFactors();
            }
        }

        /// <summary>
        /// Assigns 0, 1, 2 and so on by list position. Example: a list of three groups gets indexes
        /// 0, 1 and 2 whatever they held before.
        /// </summary>
        private void UpdateTfmProgrammingIndexes()
        {
            uint programmingIndex = 0;
            foreach (var group in _list)
            {
                group.GroupIdentifier.ProgrammingIndex = programmingIndex;
                programmingIndex++;
            }
        }

        /// <summary>
        /// A conventional group on a phased array connector belongs to the phased array technology,
        /// so that technology is told about the removal. Any other technology value throws
        /// NotSupportedException.
        /// </summary>
        private void NotifyTechnologyGroupRemoved(IContextGroup group)
        {
            switch (group.GroupTechnology)
            {
                case Technology.PhasedArrayUltrasound:
                    _phasedArrayTechnology?.GroupRemoved((PhasedArrayConventionalContextGroup)group);
                    break;
                case Technology.ConventionalUltrasound:
                    if (group.ConnectorTechnology == Technology.PhasedArrayUltrasound)
                    {
                        _phasedArrayTechnology?.GroupRemoved((PhasedArrayConventionalContextGroup)group);
                    }
                    else
                    {
                        _conventionalTechnology.GroupRemoved((PhasedArrayConventionalContextGroup)group);
                    }
                    break;
                case Technology.FullMatrixCaptureUltrasound:
                    _fullMatrixCaptureTechnology?.GroupRemoved((TotalFocusingMethodContextGroup)group);
                    break;
                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Mirrors NotifyTechnologyGroupRemoved. It is reached through the lockable event from
        /// AddGroupToList and called directly from DoReplace.
        /// </summary>
        private void NotifyTechnologyGroupAdded(IContextGroup group)
        {
            switch (group.GroupTechnology)
            {
                case Technology.PhasedArrayUltrasound:
                    _phasedArrayTechnology?.GroupAdded((PhasedArrayConventionalContextGroup)group);
                    break;
                case Technology.ConventionalUltrasound:
                    if (group.ConnectorTechnology == Technology.PhasedArrayUltrasound)
                    {
                        _phasedArrayTechnology?.GroupAdded((PhasedArrayConventionalContextGroup)group);
                    }
                    else
                    {
                        _conventionalTechnology?.GroupAdded((PhasedArrayConventionalContextGroup)group);
                    }
                    break;
                case Technology.FullMatrixCaptureUltrasound:
                    _fullMatrixCaptureTechnology?.GroupAdded((TotalFocusingMethodContextGroup)group);
                    break;
                default:
                    throw new NotSupportedException();
            }
        }
        /// <summary>
        /// The group is listed and attached before the technology hears of it, so the technology
        /// sees a group already in the list.
        /// </summary>
        private void AddGroupToList(IContextGroup group)
        {
            _list.Add(group);

            _attachGroupDelegate(group);

            _notifyTechnologyGroupAddedLockable.RaiseEvent(new GroupAddedEventArgs(group));
        }

        /// <summary>
        /// The replacement keeps the old group's list position. Unlike DoRemove, it does not touch
        /// the programming configuration, indexes, setups or the alarm remover, and it notifies the
        /// technology directly rather than through the lockable event.
        /// </summary>
        private void DoReplace(IContextGroup oldGroup, IContextGroup newGroup)
        {
            if (oldGroup.ID != newGroup.ID)
            {
                throw new InvalidOperationException(
                  $"Cannot replace group with id {oldGroup.ID} with new group with id {newGroup.ID}");
            }

            using (_dataPipelineScopableDelegateFactory.GetScopeFromAccessor())
            {
                _detachGroupDelegate(oldGroup);

                NotifyTechnologyGroupRemoved(oldGroup);

                (oldGroup as IDisposable)?.Dispose();

                var oldGroupIndex = _list.IndexOf(oldGroup);
                if (oldGroupIndex < 0)
                {
                    throw new ArgumentOutOfRangeException($"Given group with id {oldGroup.ID} is not found");
                }

                _list.RemoveAt(oldGroupIndex);
                _list.Insert(oldGroupIndex, newGroup);

                _attachGroupDelegate(newGroup);

                NotifyTechnologyGroupAdded(newGroup);
            }
        }

        private void ValidateCreateGroupParameters(uint groupId, ProbeAssemblyIdentifier probeAssemblyIdentifier)
        {
            // Checks run in order: identifier validity, list capacity, technologies set, unique
            // ID. Example: with MaximumGroupQuantity 8 and eight groups listed, creation throws,
            // unless the coupling-check maximum equals CouplingCheckCoexistence.
            if (!probeAssemblyIdentifier.IsValid())
            {
                throw new ArgumentException("Invalid probeAssemblyIdentifier");
            }

            if (_deviceCapabilities.MaximumCouplingCheckGroupQuantity != CouplingCheckCoexistence && _list.Count >= _deviceCapabilities.MaximumGroupQuantity)
            {
                throw new ArgumentOutOfRangeException($"Cannot add more group: the maximum number of group, {_deviceCapabilities.MaximumGroupQuantity} has been reached.");
            }

            if (_conventionalTechnology == null || _phasedArrayTechnology == null || _fullMatrixCaptureTechnology == null)
            {
                throw new InvalidOperationException("Set the technologies with SetTechnologies before calling CreateContextGroup");
            }

            if (_list.Any(g => g.ID == groupId))
            {
                throw new ArgumentException($"An group with given id {groupId} already exists"); 
            }
        }

        /// <summary>
        /// Positions are counted among PA/UT groups only, in list order. Only groups whose index is
        /// off and whose setup was captured get the new index, their setup again and a legacy type
        /// update. Example: after removing index 1 from 0, 1, 2, the remaining groups hold 0 and 2,
        /// so the second becomes 1.
        /// </summary>
        private void UpdateUtPaProgrammingIndexes(IReadOnlyDictionary<GroupIdentifier, ContextGroupSetup> groupSetups)
        { 
            var list = FilterByType<PhasedArrayConventionalContextGroup>().ToList();

            // Skips opening a data pipeline scope when every PA/UT group already matches its
            // position.
            if (list.Where((group, index) => group.GroupIdentifier.ProgrammingIndex != index).Any())
            {
                using (_dataPipelineScopableDelegateFactory.GetScopeFromAccessor())
                {
                    uint index = 0;
                    foreach (var group in list)
                    {
                        if (group.GroupIdentifier.ProgrammingIndex != index && groupSetups.TryGetValue(group.GroupIdentifier, out ContextGroupSetup setup))
                        {
                            group.GroupIdentifier.ProgrammingIndex = index;
                            group.ApplySetup(setup, _inspectionTypeAccessor());
                            group.UpdateLegacyGroupType();
                        }

                        index++;
                    }
                }
            }
        }

        /// <summary>
        /// Returns true when the PA/UT context total would exceed the device maximum. Otherwise it
        /// returns whether TFM contexts would exceed the TFM interval's upper boundary. Example:
        /// 200 existing plus 80 cloned against a maximum of 256 returns true without looking at
        /// TFM.
        /// </summary>
        private bool IsNumberOfContextsToCloneWouldExceedMaximumNumberOfContexts(IReadOnlyList<IContextGroup> sourceContextGroups)
        {
            var numberOfContextsToAdd = sourceContextGroups.OfType<IPhasedArrayConventionalContextGroup>().Sum(g => g.ContextCollection.Count);
            var currentNumberOfContexts = this.OfType<IPhasedArrayConventionalContextGroup>().Sum(g => g.ContextCollection.Count);

            if (currentNumberOfContexts + numberOfContextsToAdd <= _deviceCapabilities.PhasedArrayMaximumContextQuantity)
            {
                var numberOfTfmContextsToAdd = sourceContextGroups.OfType<ITotalFocusingMethodContextGroup>().Sum(g => g.ContextCollection.Count);
                var currentNumberOfTfmContexts = this.OfType<ITotalFocusingMethodContextGroup>().Sum(g => g.ContextCollection.Count);
                return (currentNumberOfTfmContexts + numberOfTfmContextsToAdd) > _deviceCapabilities.FullMatrixCaptureCapabilities.TotalFocusingMethodContextQuantityInterval.UpperBoundary;
            }
            return true;
        }

        /// <summary>
        /// Uses reference equality to skip the group itself, so the reset happens only when no
        /// other listed group uses the same probe assembly.
        /// </summary>
        private void ResetProbePositionings(IContextGroup group)
        {
            if (group.GroupTechnology == Technology.PhasedArrayUltrasound || group.GroupTechnology == Technology.ConventionalUltrasound)
            {
                var paUtGroup = group as PhasedArrayConventionalContextGroup;
                if (paUtGroup != null && _list.All(g => g == group || g.ProbeAssemblyIdentifier != paUtGroup.ProbeAssemblyIdentifier))
                {
                    paUtGroup.ResetProbePositionings();
                }
            }
        }

        /// <summary>
        /// Replaces any earlier delegate; null turns the callback off.
        /// </summary>
        public void SetUnregisterGroupDelegate(Action<IContextGroup> unregDelegate)
        {
            _unregisterGroupDelegate = unregDelegate;
        }

        /// <summary>
        /// Public checks never run in replace mode, so the overall group total is always included
        /// for non-coupling-check formations.
        /// </summary>
        public bool CanAddNGroupsOfType(int groupsToAdd, FormationType formationType)
        {
            return CanAddNGroupsOfType(groupsToAdd, formationType, false);
        }

        /// <summary>
        /// Coupling-check formations have their own counting. In replace mode only the formation
        /// cap applies, since the total group count does not grow.
        /// </summary>
        private bool CanAddNGroupsOfType(int groupsToAdd, FormationType formationType, bool replaceGroup)
        {
            if (formationType == FormationType.CouplingCheck)
            {
                return CanAddCouplingCheckGroups(groupsToAdd, replaceGroup);
            }

            if (replaceGroup)
            {
                return CanAddGroupWithoutExceedingFormationTypeGroupQuantity(groupsToAdd, formationType);
            }

            return CanAddGroupWithoutExceedingGroupQuantity(groupsToAdd) && CanAddGroupWithoutExceedingFormationTypeGroupQuantity(groupsToAdd, formationType);
        }

        /// <summary>
        /// Example without the CouplingCheckCoexistence value: 3 groups with 1 coupling check,
        /// adding 1, caps of 2 coupling checks and 4 groups gives 1+1 ≤ 2 and 4 ≤ 4, so true. With
        /// it and not replacing, the total becomes non-coupling-check groups only, 5+1−2−1 = 3 for
        /// 5 groups with 2 coupling checks, and the coupling-check cap becomes
        /// MaximumPaGroupQuantity.
        /// </summary>
        private bool CanAddCouplingCheckGroups(int groupsToAdd, bool replaceGroup)
        {
            int totalGroupCount = replaceGroup ? _list.Count : _list.Count + groupsToAdd;
            if (_deviceCapabilities.MaximumCouplingCheckGroupQuantity == CouplingCheckCoexistence)
            {
                totalGroupCount -= GetCouplingCheckGroupQuantity(_list) + (replaceGroup ? groupsToAdd : 0);
            }

            int maxAddedCheckGroupQuantity = GetCouplingCheckGroupQuantity(_list);
            int maxAllowedCheckQuantity = _deviceCapabilities.MaximumCouplingCheckGroupQuantity;
            if (!replaceGroup && _deviceCapabilities.MaximumCouplingCheckGroupQuantity == CouplingCheckCoexistence)
            {
                totalGroupCount -= groupsToAdd;
                maxAllowedCheckQuantity = _deviceCapabilities.MaximumPaGroupQuantity;
            }

            return maxAddedCheckGroupQuantity + groupsToAdd <= maxAllowedCheckQuantity
                && totalGroupCount <= _deviceCapabilities.MaximumGroupQuantity;
        }

        private bool CanAddGroupWithoutExceedingGroupQuantity(int groupsToAdd)
        {
            // Combines a per-device limit with a software limit across all devices.
            int totalGroupQuantity = _groupQuantityAccessor.GetTotalGroupQuantity();
            int addedGroupQuantity = _list.Count;
            if (_deviceCapabilities.MaximumCouplingCheckGroupQuantity == CouplingCheckCoexistence)
            {
                addedGroupQuantity -= GetCouplingCheckGroupQuantity(_list);
            }

            // Each other device counts as one group against this device's maximum. Example: 3
            // groups here, 2 devices, adding 1 with a maximum of 4 gives 3+1+1 = 5, so false.
            var deviceQuantityMinusCurrent = _groupQuantityAccessor.GetDeviceQuantity() - 1;
            if ((addedGroupQuantity + groupsToAdd + deviceQuantityMinusCurrent) > _deviceCapabilities.MaximumGroupQuantity)
            {
                return false;
            }

            // Independently, the total across all devices plus the groups to add must not exceed
            // the software maximum.
            if (totalGroupQuantity + groupsToAdd > _softwareCapabilities.MaximumGroupQuantityForAllDevices)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Every phased array formation except coupling check shares one phased array cap. The TFM
        /// cap comes from the full matrix capture technology, so it needs SetTechnologies.
        /// CouplingCheck and unknown values throw here, since coupling check is handled before this
        /// is called.
        /// </summary>
        private bool CanAddGroupWithoutExceedingFormationTypeGroupQuantity(int groupsToAdd, FormationType formationType)
        {
            switch (formationType)
            {
                case FormationType.Conventional:
                {
                    return (GetConventionalGroupQuantity(_list) + groupsToAdd <= _deviceCapabilities.MaximumUtGroupQuantity);
                }
                case FormationType.Sectorial:
                case FormationType.LateralSectorial:
                case FormationType.Linear:
                case FormationType.LinearAtZero:
                case FormationType.Compound:
                case FormationType.Custom:
                {
                    return (GetPhasedArrayGroupQuantity(_list) + groupsToAdd <= _deviceCapabilities.MaximumPaGroupQuantity);
                }
                case FormationType.TotalFocusingMethod:
                {
                    return (GetTfmGroupQuantity(_list) + groupsToAdd <= _fullMatrixCaptureTechnology.GetMaximumGroupQuantity());
                }
                default:
                {
                    throw new ArgumentOutOfRangeException(nameof(formationType));
                }
            }
        }

        /// <summary>
        /// Changing within a category adds no group and only checks the current count against the
        /// target's cap. Changing category checks one more group of the target type, in replace
        /// mode unless the coupling-check maximum equals CouplingCheckCoexistence. Example:
        /// Conventional to Sectorial normally checks phased array groups plus 1 against
        /// MaximumPaGroupQuantity.
        /// </summary>
        public bool CanChangeFormationType(FormationType fromFormationType, FormationType toFormationType)
        {
            if (fromFormationType == toFormationType)
            {
                return true;
            }
            if (GetFormationCategory(fromFormationType) == GetFormationCategory(toFormationType))
            {
                return CanAddNGroupsOfType(0, toFormationType, true);
            }
            var replaceGroup = _deviceCapabilities.MaximumCouplingCheckGroupQuantity != CouplingCheckCoexistence;

            return CanAddNGroupsOfType(1, toFormationType, replaceGroup);
        }

        /// <summary>
        /// Returns true on the first PA/UT group on this probe assembly whose DGS calibrated flag
        /// is set.
        /// </summary>
        public bool HasDgsCalibratedGroup(ProbeAssemblyIdentifier probeAssemblyIdentifier)
        {
            foreach (var group in this)
            {
                if (group is IPhasedArrayConventionalContextGroup phaseArrayGroup)
                {
                    if (phaseArrayGroup.ProbeAssemblyIdentifier.Equals(probeAssemblyIdentifier)
                        && phaseArrayGroup.CalibrationState.DistanceGainSizingCalibrated.Value)
                    {
                        return true; 
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// True when any of the identifiers has such a group; an empty sequence gives false.
        /// </summary>
        public bool HasDgsCalibratedGroup(IEnumerable<ProbeAssemblyIdentifier> connectorIdentifiers)
        {
            foreach (var connectorIdentifier in connectorIdentifiers)
            {
                if (HasDgsCalibratedGroup(connectorIdentifier))
                {
                    return true;
                }
            }
            return false;
        }

        public void OnStateChanged(State state)
        {
            // Forwards the state to each group in list order.
            foreach (var contextGroup in this)
            {
                contextGroup.OnStateChanged(state);
            }
        }

        public void SetAlarmGroupsRemover(IAlarmGroupsRemover alarmGroupsRemover)
        {
            _alarmGroupsRemover = alarmGroupsRemover;
        }

        /// <summary>
        /// A null dictionary is ignored. Only PA/UT groups with an entry under their ID receive a
        /// law file, and all other groups keep theirs.
        /// </summary>
        public void ApplyLawFilesSetup(IReadOnlyDictionary<uint, byte[]> lawFiles)
        {
            if (lawFiles == null)
            {
                return; 
            }

            foreach (var groups in this)
            {
                if (groups is IPhasedArrayConventionalContextGroup phasedArrayGroup)
                {
                    if (lawFiles.TryGetValue(groups.ID, out byte[] setup))
                    {
                        phasedArrayGroup.LawFile = setup; 
                    }
                }
            }
        }

        /// <summary>
        /// Includes every PA/UT group, even one whose LawFile is null. Dictionary.Add throws if two
        /// such groups share an ID.
        /// </summary>
        public IReadOnlyDictionary<uint, byte[]> ExtractLawFilesSetup()
        {
            var setup = new Dictionary<uint, byte[]>();

            foreach (var groups in this)
            {
                if (groups is IPhasedArrayConventionalContextGroup phasedArrayGroup)
                {
                    setup.Add(phasedArrayGroup.ID, phasedArrayGroup.LawFile); 
                }
            }
            return setup; 
        }

        /// <summary>
        /// Every formation other than Conventional, CouplingCheck and TotalFocusingMethod counts as
        /// phased array, so changes among them stay within one category.
        /// </summary>
        private static FormationTypeCategory GetFormationCategory(FormationType formationType)
        {
            switch (formationType)
            {
                case FormationType.Conventional:
                    return FormationTypeCategory.Conventional;
                case FormationType.CouplingCheck:
                    return FormationTypeCategory.CouplingCheck;
                case FormationType.TotalFocusingMethod:
                    return FormationTypeCategory.TotalFocusingMethod;
                default:
                    return FormationTypeCategory.PA;
            }
        }

        /// <summary>
        /// Phased array groups report their beam formation type, while the other two technologies
        /// map to a fixed type.
        /// </summary>
        private static FormationType GetFormationType(IContextGroup contextGroup)
        {
            var groupTechnology = contextGroup.GroupTechnology;
            switch (groupTechnology)
            {
                case Technology.PhasedArrayUltrasound:
                    return ((IPhasedArrayConventionalContextGroup) contextGroup).BeamFormationType.Value;
                case Technology.ConventionalUltrasound:
                    return FormationType.Conventional;
                case Technology.FullMatrixCaptureUltrasound:
                    return FormationType.TotalFocusingMethod;
                default:
                    throw new NotSupportedException(contextGroup.GroupTechnology.ToString());
            }
        }
    
        private static int GetConventionalGroupQuantity(IReadOnlyList<IContextGroup> groups)
        {
            return GetGroupQuantity(groups, Technology.ConventionalUltrasound, FormationType.Conventional);
        }

        private static int GetPhasedArrayGroupQuantity(IReadOnlyList<IContextGroup> groups)
        {
            // Phased array groups minus coupling-check groups, which are counted by
            // GetCouplingCheckGroupQuantity.
            return groups.Count(g => g.GroupTechnology == Technology.PhasedArrayUltrasound && GetFormationType(g) != FormationType.CouplingCheck);
        }

        private static int GetCouplingCheckGroupQuantity(IReadOnlyList<IContextGroup> groups)
        {
            return GetGroupQuantity(groups, Technology.PhasedArrayUltrasound, FormationType.CouplingCheck);
        }

        private static int GetTfmGroupQuantity(IReadOnlyList<IContextGroup> groups)
        {
            return GetGroupQuantity(groups, Technology.FullMatrixCaptureUltrasound, FormationType.TotalFocusingMethod);
        }

        /// <summary>
        /// Counts groups that match both technology and formation type; GetFormationType throws for
        /// a technology outside the three it knows.
        /// </summary>
        private static int GetGroupQuantity(IReadOnlyList<IContextGroup> groups, Technology groupTechnology, FormationType formationType)
        {
            return groups.Count(g => (g.GroupTechnology == groupTechnology)
                                  && (GetFormationType(g) == formationType));
        }
        /// <summary>
        /// Returns false whenever multiple such groups are allowed. Otherwise it returns true if
        /// any phased array group has FormationType.Linear, and ValidateAddGroup then reports a
        /// failure.
        /// </summary>
        private bool IsLinearAtZerogroupQuantityValid(IReadOnlyList<IContextGroup> groups)
        {
            if (_softwareCapabilities.AllowMultipleLinearAtZeroGroups)
            {
                return false;
            }

            return (groups.Count(g => (g.GroupTechnology == Technology.PhasedArrayUltrasound)
                                && (GetFormationType(g) == FormationType.Linear)) > 0);
        }

        /// <summary>
        /// Takes totals after the addition. The coupling-check cap is MaximumPaGroupQuantity when
        /// the device maximum equals CouplingCheckCoexistence.
        /// </summary>
        private bool IsGroupConfigurationValid(int utGroupQuantity, int paGroupQuantity, int tfmGroupQuantity, int couplingCheckGroupQuantity)
        {
            if (utGroupQuantity > _deviceCapabilities.MaximumUtGroupQuantity)
            {
                return false;
            }
            if (paGroupQuantity > _deviceCapabilities.MaximumPaGroupQuantity)
            {
                return false;
            }
            if (couplingCheckGroupQuantity > (_deviceCapabilities.MaximumCouplingCheckGroupQuantity == CouplingCheckCoexistence
                    ? _deviceCapabilities.MaximumPaGroupQuantity
                    : _deviceCapabilities.MaximumCouplingCheckGroupQuantity))
            {
                return false;
            }
            if (tfmGroupQuantity > _deviceCapabilities.MaximumTfmGroupQuantity)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Splits the incoming groups by kind so each count can be added to the current count of
        /// the same kind.
        /// </summary>
        private bool CanAddGroups(IReadOnlyList<IContextGroup> groups)
        {
            var utGroupQuantity = GetConventionalGroupQuantity(groups);
            var paGroupQuantity = GetPhasedArrayGroupQuantity(groups);
            var tfmGroupQuantity = GetTfmGroupQuantity(groups);
            var couplingCheckGroupQuantity = GetCouplingCheckGroupQuantity(groups);

            return CanAddGroups(utGroupQuantity, paGroupQuantity, tfmGroupQuantity, couplingCheckGroupQuantity);
        }

        private bool CanAddGroups(int utGroupQuantity, int paGroupQuantity, int tfmGroupQuantity, int couplingCheckGroupQuantity)
        {
            var currentUtGroupQuantity = GetConventionalGroupQuantity(_list);
            var currentPaGroupQuantity = GetPhasedArrayGroupQuantity(_list);
            var currentTfmGroupQuantity = GetTfmGroupQuantity(_list);
            var currentCouplingCheckGroupQuantity = GetCouplingCheckGroupQuantity(_list);

            // The overall check receives the sum of all incoming groups. Example: adding 1
            // conventional and 2 phased array groups to 1 conventional checks 3 more groups
            // overall, then 2 against the conventional cap and 2 against the phased array cap.
            return (CanAddGroupWithoutExceedingGroupQuantity(utGroupQuantity + paGroupQuantity + tfmGroupQuantity + couplingCheckGroupQuantity) &&
                    IsGroupConfigurationValid(currentUtGroupQuantity + utGroupQuantity,
                                              currentPaGroupQuantity + paGroupQuantity,
                                              currentTfmGroupQuantity + tfmGroupQuantity,
                                              currentCouplingCheckGroupQuantity + couplingCheckGroupQuantity));
        }
    }
}
