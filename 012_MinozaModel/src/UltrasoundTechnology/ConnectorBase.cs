/*
 * Maintains the model-side list of probe assemblies for a set of business connectors and keeps it
 * in step with them. Each used business connector yields one ProbeAssembly, built from a pulser
 * ConfiguredProbe and an optional receiver ConfiguredProbe. Two parallel lists, _probeAssemblies
 * and ProbeAssembliesInformations, hold the same assemblies in the same order, and every add,
 * remove and rebuild updates both so that an index found in one is valid in the other. Changes
 * flow both ways: model ProbeWedgeChanged events push the model probe into the business connector,
 * and business ValueChanged events refresh or remove the model probe, with two ignore flags
 * breaking the loop while keys are selected. Group creation and cloning are delegated to
 * subscribers of the Func events, whose answers also decide whether assemblies may be added.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Extensions;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;
using Minoza.BusinessCore.Conventional;
using Minoza.BusinessCore.Mechanical;
using Minoza.BusinessCore.PhasedArray;
using Minoza.Model.Playback;
using Minoza.Model.Probe;
using Minoza.Model.Setup;
using Minoza.Model.Specimen;

namespace Minoza.Model.UltrasoundTechnology
{
    /// <summary>
    /// Generic base where TProbeAssembly is the business connector type and TProbe the business
    /// probe type. Subclasses supply the abstract mappings between business probes and model
    /// probes, while this class owns the assembly lists, the event wiring and the add, clone and
    /// remove workflows.
    /// </summary>
    internal abstract class ConnectorBase<TProbeAssembly, TProbe> : IConnector, IInternalConnectorBase, IDisposable
        where TProbeAssembly : BusinessCore.Connector.IProbeAssembly
        where TProbe : class
    {
        #region Fields
        private readonly ChoiceProperty<PulserPolarityType> _pulserPolarities;
        private readonly IProbeCollection _allProbes;
        /// <summary>
        /// Decides which business connectors get a model assembly when the list is rebuilt, and
        /// which ones RemoveUnusedProbeAssemblies drops.
        /// </summary>
        private readonly Predicate<TProbeAssembly> _isProbeAssemblyUsed;
        /// <summary>
        /// Set only inside a GetDisableProbeSynchronisationWrapper scope for the pulser side. While
        /// it is true, both the business ValueChanged handler and the model ProbeWedgeChanged
        /// handler for the pulser return early.
        /// </summary>
        private bool _ignoreProbePulserBusinessEvent;
        /// <summary>
        /// Receiver-side counterpart of _ignoreProbePulserBusinessEvent, set and cleared by the
        /// same wrapper when isPulserProbe is false.
        /// </summary>
        private bool _ignoreProbeReceiverBusinessEvent;
        /// <summary>
        /// Pairs each subscribed business value with the exact delegate attached to it, so
        /// UnregisterProbeAssembliesFromConnectorEvents can detach the same delegate instances
        /// later.
        /// </summary>
        private readonly List<Tuple<IObservableValue<TProbe>, EventHandler>> _connectorEventHandlers;
        private readonly IInternalDevice _device;

        /// <summary>
        /// Read-only value whose getter delegate is CanAddProbeAssemblyWithDefaultGroup. Inside
        /// this class, its change notification is raised through NotifyCanAddProbeAssemblyChanged.
        /// </summary>
        private readonly ObservableValue<bool> _canAddProbeAssemblyValue;
        private readonly ValueProperty<bool> _canAddProbeAssemblyProperty;

        /// <summary>
        /// Model list exposed as ProbeAssemblies. It holds the same assemblies as
        /// ProbeAssembliesInformations at the same positions, and RemoveModelProbeAssembly relies
        /// on that to remove from both lists with one index.
        /// </summary>
        private readonly LocalObservableList<ProbeAssembly> _probeAssemblies;
        private readonly IPlaybackCommandManager _playbackCommandManager;
        protected readonly ISpecimen Specimen;
        #endregion Fields

        #region Abstract
        /// <summary>
        /// Called for the pulser and then the receiver before a new assembly is read back from the
        /// business connector, so the business side holds a probe the model can wrap.
        /// </summary>
        protected abstract void ConfigureDefaultProbe(ProbeAssemblyIdentifier probeAssemblyIdentifier, bool isPulserProbe);
        /// <summary>
        /// The callers accept a null result on the receiver side: RegisterToConnectorEvents skips
        /// it, and OnProbeAssemblyChanged reads it with ?.Value.
        /// </summary>
        protected abstract IObservableValue<TProbe> GetConfiguredProbeValue(ProbeAssemblyIdentifier probeAssemblyIdentifier, bool isPulserProbe);
        /// <summary>
        /// A null result means the connector has no probe on that side.
        /// UpdateProbeFromBusinessConnector then removes the whole model assembly, and
        /// CreateProbeFromBusinessConnector returns no model probe.
        /// </summary>
        protected abstract TProbe GetValidConfiguredProbe(ProbeAssemblyIdentifier probeAssemblyIdentifier, bool isPulserProbe);
        protected abstract ProbeKey GetTransducerProbeKey(TProbe probe);
        protected abstract ProbeKey GetWedgeProbeKey(TProbe probe);
        /// <summary>
        /// CreateProbeFromBusinessConnector passes the negation of its isPulserProbe flag here.
        /// </summary>
        protected abstract IProbePositioning GetProbePositioning(ProbeAssemblyIdentifier probeAssemblyIdentifier, bool isReceiver);
        protected abstract bool IsIntegratedWedge(TProbe probe);
        protected abstract void ConfigureProbeInBusinessConnector(IInternalProbe probe, ProbeAssemblyIdentifier probeAssemblyIdentifier, bool isPulserProbe);
        /// <summary>
        /// RemoveProbeAssembly calls this with a default TProbe for both sides to clear the
        /// business connector after the model assembly is gone.
        /// </summary>
        protected abstract void ConfigureProbeInBusinessConnector(ProbeAssemblyIdentifier probeAssemblyIdentifier, TProbe businessProbe, bool isPulserProbe);
        protected abstract void ChangeBusinessProbeSerialNumber(ProbeAssemblyIdentifier probeAssemblyIdentifier, TProbe businessProbe, bool isPulserProbe);
        protected abstract IBoundedValue<uint> GetBusinessConnectorPulserIndex(TProbeAssembly businessConnector);
        protected abstract IBoundedValue<uint> GetBusinessConnectorReceiverIndex(TProbeAssembly businessConnector);
        protected abstract bool IsProbeCompatible(ProbeKey probeKey, ProbeAssemblyIdentifier probeAssemblyIdentifier);
        /// <summary>
        /// usedNames may be null. UpdateProbeAssembliesNames passes the assembly's current name as
        /// currentName when renaming after a removal.
        /// </summary>
        protected abstract string GetProbeName(ProbeAssemblyIdentifier probeAssemblyIdentifier, IReadOnlyList<string> usedNames, string currentName=null);
        protected abstract bool IsProbeConfigurationTypeSupported(ProbeAssemblyIdentifier probeAssemblyIdentifier, ProbeConfigurationType probeConfigurationType);
        #endregion

        #region Properties
        public IChoiceProperty<PulserPolarityType> PulserPolarities { get { return _pulserPolarities; } }
        /// <summary>
        /// Replaced by AttachToBusiness. Its key enumeration order decides which connector counts
        /// as "first" in the can-add checks and which one GetNextFreeConnector returns.
        /// </summary>
        protected IReadOnlyDictionary<ProbeAssemblyIdentifier, TProbeAssembly> BusinessConnectors { get; private set; }
        /// <summary>
        /// Per-connector capacity check. For a connector that IsBusinessConnectorUtonUt accepts,
        /// the identifier must not already carry an assembly. Otherwise the model may hold fewer
        /// assemblies than there are connectors, for example 3 assemblies on 4 connectors gives
        /// true and 4 gives false. Group availability is not checked here.
        /// </summary>
        private bool CanAddProbeAssemblyWithoutGroupConsideration(ProbeAssemblyIdentifier probeAssembly)
        {
            if (IsBusinessConnectorUtonUt(BusinessConnectors[probeAssembly]))
            {
                return ProbeAssembliesInformations.All(p => p.ProbeAssemblyIdentifier != probeAssembly);
            }
            return _probeAssemblies.Count < BusinessConnectors.Count;
        }

        /// <summary>
        /// Capacity check by connector kind rather than identifier. For a connector that
        /// IsBusinessConnectorUtonUt accepts, only an empty list allows an add. The callers pass
        /// BusinessConnectors.First().Value, so the first connector's kind decides for the whole
        /// set.
        /// </summary>
        private bool CanAddProbeAssemblyWithoutGroupConsideration(TProbeAssembly connector)
        {
            if (IsBusinessConnectorUtonUt(connector))
            {
                return _probeAssemblies.Count < 1;
            }
            return _probeAssemblies.Count < BusinessConnectors.Count;
        }

        /// <summary>
        /// True only for a conventional connector whose PulserIndex bounds have equal minimum and
        /// maximum. Phased-array and other connectors give false.
        /// </summary>
        private static bool IsBusinessConnectorUtonUt(TProbeAssembly tconnector)
        {
            if (tconnector is IConventionalProbeAssembly connector)
            {
                return connector.PulserIndex.Minimum == connector.PulserIndex.Maximum;
            }
            return false;
        }

        public IValueProperty<bool> CanAddProbeAssembly { get { return _canAddProbeAssemblyProperty; } }
        protected BusinessCore.Mechanical.IMechanical BusinessMechanical { get; }
        protected ProbeDataSources ProbeDataSources { get; }
        /// <summary>
        /// Parallel to _probeAssemblies. Each entry also carries the connector identifier and the
        /// ProbeWedgeChanged handlers that were attached, so the same delegates can be detached
        /// later.
        /// </summary>
        protected List<ProbeAssemblyInformation> ProbeAssembliesInformations { get; }
        protected IProbeAssemblyNamesGenerator ProbeAssemblyNamesGenerator { get; }

        public IObservableReadOnlyList<IProbeAssembly> ProbeAssemblies { get { return _probeAssemblies; } }
        #endregion Properties

        #region Event
        /// <summary>
        /// Raised after an assembly is added on a connector. AddProbeAssembly and
        /// AddProbeAssembly(id) ignore the returned group.
        /// </summary>
        public event Func<ProbeAssemblyIdentifier, ProbeAssembly, IGroup> AddNewGroup;
        public event Func<IGroup, ProbeAssemblyIdentifier, IInternalProbeAssembly, IGroup> AddGroup;
        /// <summary>
        /// With no subscriber, RaiseCanAddGroup returns false. That blocks every add, because
        /// ValidateProbeAssemblyCanBeAdded throws and the can-add checks fail.
        /// </summary>
        public event Func<IProbeAssembly, bool> CanAddOneDefaultGroup;
        public event Func<IGroup, bool> CanCloneGroup;
        public event Func<IGroup, IProbeAssembly, bool> CanCloneGroupOnProbe;
        public event Func<IProbeAssembly, bool> CanCloneProbeAssemblyEvent;
        /// <summary>
        /// Invoked as the last step of CloneProbeAssembly so subscribers can copy the source
        /// assembly's groups onto the new one. Its returned list is not used here.
        /// </summary>
        public event Func<IProbeAssembly, IInternalProbeAssembly, ProbeAssemblyIdentifier, IReadOnlyList<IGroup>> CloneProbeAssemblyGroups;
        #endregion Event

        #region Constructors
        /// <summary>
        /// Validates and stores the dependencies but builds no assemblies and subscribes to no
        /// business events. That work is done by AttachToBusiness, or by a subclass calling
        /// UpdateProbeAssemblyList and RegisterToConnectorEvents.
        /// </summary>
        protected ConnectorBase(ProbeDataSources probeDataSources, IInternalDevice device,
            IReadOnlyDictionary<ProbeAssemblyIdentifier, TProbeAssembly> businessConnectors, Predicate<TProbeAssembly> isProbeAssemblyUsed,
            BusinessCore.Mechanical.IMechanical businessMechanical, IChoiceValue<PulserPolarityType> pulserPolarities,
            ISpecimen specimen, IPlaybackCommandManager playbackCommandManager,
            IProbeAssemblyNamesGenerator probeNamesGenerator)
        {
            if (probeDataSources == null)
            {
                throw new ArgumentNullException(nameof(probeDataSources));
            }
            if (probeDataSources.AllProbes == null)
            {
                throw new ArgumentNullException(nameof(probeDataSources.AllProbes));
            }
            ProbeDataSources = probeDataSources;
            if (device == null)
            {
                throw new ArgumentNullException(nameof(device));
            }
            if (businessConnectors == null)
            {
                throw new ArgumentNullException(nameof(businessConnectors));
            }
            // An empty map is rejected because AddProbeAssembly, CloneProbeAssembly and the
            // can-add checks call BusinessConnectors.First(), which would throw on an empty
            // sequence.
            if (businessConnectors.Count == 0)
            {
                throw new ArgumentException(nameof(businessConnectors));
            }
            if (isProbeAssemblyUsed == null)
            {
                throw new ArgumentNullException(nameof(isProbeAssemblyUsed));
            }

            if (businessMechanical == null)
            {
                throw new ArgumentNullException(nameof(businessMechanical));
            }

            if (specimen == null)
            {
                throw new ArgumentNullException(nameof(specimen));
            }

            if (playbackCommandManager == null)
            {
                throw new ArgumentNullException(nameof(playbackCommandManager));
            }


            if (probeNamesGenerator == null)
            {
                throw new ArgumentNullException(nameof(probeNamesGenerator));
            }

            _device = device;
            _allProbes = probeDataSources.AllProbes;
            BusinessConnectors = businessConnectors;
            _isProbeAssemblyUsed = isProbeAssemblyUsed;

            // The list shares the property builder pool's notification lock with the other model
            // properties.
            _probeAssemblies = new LocalObservableList<ProbeAssembly>(PropertyBuilderPool.Instance.NotificationLock);
            ProbeAssembliesInformations = new List<ProbeAssemblyInformation>();
            _connectorEventHandlers = new List<Tuple<IObservableValue<TProbe>, EventHandler>>();

            BusinessMechanical = businessMechanical;
            Specimen = specimen;
            _playbackCommandManager = playbackCommandManager;
            ProbeAssemblyNamesGenerator = probeNamesGenerator;

            // These run last because the can-add value's getter delegate reads BusinessConnectors
            // and the assembly lists, which are assigned above.
            InitializePulserPolarities(out _pulserPolarities, pulserPolarities);
            InitializeCanAddProbeAssembly(out _canAddProbeAssemblyProperty, out _canAddProbeAssemblyValue);
        }
        #endregion Constructors

        #region OwnedMethods

        #region Dispose
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposes only the properties and list created in the constructor. The assemblies in the
        /// list are disposed, and event handlers detached, by DetachFromBusiness or
        /// UpdateProbeAssemblyList.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposing)
            {
                return;
            }

            _pulserPolarities.Dispose();
            _canAddProbeAssemblyProperty.Dispose();
            _canAddProbeAssemblyValue.Dispose();
            _probeAssemblies.Dispose();
        }
        #endregion

        /// <summary>
        /// Switches to a new connector map, rebuilds the model from it with default setups, then
        /// subscribes to the business ValueChanged events. Each call adds new entries to
        /// _connectorEventHandlers, so DetachFromBusiness is what removes earlier subscriptions.
        /// </summary>
        protected void AttachToBusiness(IReadOnlyDictionary<ProbeAssemblyIdentifier, TProbeAssembly> businessConnectors)
        {
            businessConnectors.ThrowIfNull();

            BusinessConnectors = businessConnectors;
            // An empty setup list gives every used connector a default setup: no receiver, not
            // centered, zero legs.
            UpdateProbeAssemblyList(new List<ProbeAssemblySetup>());
            RegisterToConnectorEvents();
        }

        /// <summary>
        /// Detaches the model handlers before disposing the assemblies, then empties both parallel
        /// lists and finally detaches the business handlers recorded by RegisterToConnectorEvents.
        /// </summary>
        public virtual void DetachFromBusiness()
        {
            UnregisterAssemblies(_probeAssemblies, ProbeAssembliesInformations);
            DisposeProbeAssemblies(_probeAssemblies);
            _probeAssemblies.Clear();
            ProbeAssembliesInformations.Clear();
            UnregisterProbeAssembliesFromConnectorEvents();
        }

        /// <summary>
        /// Returns null with no subscriber. With several subscribers, C# returns the last handler's
        /// result.
        /// </summary>
        public IGroup RaiseAddNewGroupEvent(ProbeAssemblyIdentifier probeAssemblyIdentifier, ProbeAssembly probeAssembly)
        {
            return AddNewGroup?.Invoke(probeAssemblyIdentifier, probeAssembly);
        }

        public IGroup RaiseAddGroupEvent(IGroup sourceGroup, ProbeAssemblyIdentifier probeAssemblyIdentifier, IInternalProbeAssembly probeAssembly)
        {
            return AddGroup?.Invoke(sourceGroup, probeAssemblyIdentifier, probeAssembly);
        }

        /// <summary>
        /// False with no subscriber. With several subscribers, only the last handler's answer
        /// counts.
        /// </summary>
        public bool RaiseCanCloneGroup(IGroup group)
        {
            return CanCloneGroup != null && CanCloneGroup(group);
        }

        public bool RaiseCanCloneGroupOnProbe(IGroup group, IProbeAssembly probeAssembly)
        {
            return CanCloneGroupOnProbe != null && CanCloneGroupOnProbe(group, probeAssembly);
        }

        // Can we create one "empty" group on the probe assembly.
        public bool RaiseCanAddGroup(IProbeAssembly probeAssembly = null)
        {
            return CanAddOneDefaultGroup != null && CanAddOneDefaultGroup(probeAssembly);
        }

        private bool CanCloneProbeAssemblyWithAllGroups(IProbeAssembly probeAssembly)
        {
            return CanCloneProbeAssemblyEvent != null && CanCloneProbeAssemblyEvent(probeAssembly);
        }

        /// <summary>
        /// Getter of _canAddProbeAssemblyValue. It uses the first connector's kind, so it answers
        /// for the set as a whole and not for a specific connector.
        /// </summary>
        private bool CanAddProbeAssemblyWithDefaultGroup()
        {
            // return true if we can add at least one probe assembly and if we can add at least one group
            return CanAddProbeAssemblyWithoutGroupConsideration(BusinessConnectors.First().Value) && RaiseCanAddGroup();
        }

        /// <summary>
        /// Call after anything that changes the can-add answer, such as assembly count or group
        /// availability, so observers re-read the value.
        /// </summary>
        public void NotifyCanAddProbeAssemblyChanged()
        {
            _canAddProbeAssemblyValue.NotifyValuePropertyChanged();
        }
        
        /// <summary>
        /// Rebuilds every model assembly from the business connectors. Old assemblies are detached
        /// and disposed while still in _probeAssemblies, new ones are built into fresh lists and
        /// registered, the information list is replaced, and only then are the lists swapped.
        /// </summary>
        protected void UpdateProbeAssemblyList(List<ProbeAssemblySetup> probeAssembliesSetup)
        {
            // Delete probe assemblies
            UnregisterAssemblies(_probeAssemblies, ProbeAssembliesInformations);
            DisposeProbeAssemblies(_probeAssemblies);

            // Setups are matched to connectors by ConnectorIdentifier. Used connectors without a
            // setup get defaults.
            CreateProbeAssembliesFromBusinessConnector(BusinessConnectors, probeAssembliesSetup, out var probeAssemblies, out var infos);

            RegisterAssemblies(probeAssemblies, infos);

            ProbeAssembliesInformations.Clear();
            ProbeAssembliesInformations.AddRange(infos);

            // At the end, swap lists to broadcast one time notification changed.
            _probeAssemblies.Swap(probeAssemblies);
        }

        /// <summary>
        /// For every connector the predicate now reports unused, removes its model assembly if
        /// there is one. Each removal also renames the remaining assemblies.
        /// </summary>
        public void RemoveUnusedProbeAssemblies()
        {
            foreach (var connector in BusinessConnectors)
            {
                if (!_isProbeAssemblyUsed(connector.Value))
                {
                    var probeAssemblyIndex = GetProbeAssemblyIndexFromConnectorIdentifier(connector.Key, false);
                    if (probeAssemblyIndex != -1)
                    {
                        RemoveModelProbeAssembly(probeAssemblyIndex);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the model assembly on that connector, or null when none exists. It never throws
        /// for an unknown identifier.
        /// </summary>
        public IInternalProbeAssembly GetProbeAssemblyFromConnectorIndex(ProbeAssemblyIdentifier probeAssemblyIdentifier)
        {
            var probeAssemblyIndex = GetProbeAssemblyIndexFromConnectorIdentifier(probeAssemblyIdentifier, false);
            return probeAssemblyIndex != -1 ? ProbeAssembliesInformations[probeAssemblyIndex].ProbeAssembly : null;
        }

        /// <summary>
        /// Linear search by reference. When nothing is found, it sets
        /// ProbeAssemblyIdentifier.Invalid and returns false.
        /// </summary>
        public bool GetConnectorIdentifierFromProbeAssembly(IProbeAssembly probeAssembly, out ProbeAssemblyIdentifier probeAssemblyIdentifier)
        {
            foreach (var info in ProbeAssembliesInformations)
            {
                if (info.ProbeAssembly == probeAssembly)
                {
                    probeAssemblyIdentifier = info.ProbeAssemblyIdentifier;
                    return true;
                }
            }

            probeAssemblyIdentifier = ProbeAssemblyIdentifier.Invalid;
            return false;
        }

        /// <summary>
        /// Checks capacity against the first connector key, picks the first connector with no
        /// assembly, resets its positioning and builds the assembly. It then asks subscribers for a
        /// default group and resets the business assembly. AddProbeAssemblyOnConnector validates
        /// again against the chosen connector.
        /// </summary>
        public IProbeAssembly AddProbeAssembly()
        {
            ValidateProbeAssemblyCanBeAdded(BusinessConnectors.First().Key);

            var connector = GetNextFreeConnector();
            BusinessMechanical.ResetProbePositioning(connector);

            var probeAssembly = AddProbeAssemblyOnConnector(connector);

            RaiseAddNewGroupEvent(connector, probeAssembly);

            probeAssembly.ResetBusinessAssembly();

            return probeAssembly;
        }

        /// <summary>
        /// Unlike the parameterless overload, this neither picks a free connector nor calls
        /// ResetBusinessAssembly. Its validation runs inside AddProbeAssemblyOnConnector, after the
        /// positioning reset on the line below.
        /// </summary>
        public IProbeAssembly AddProbeAssembly(ProbeAssemblyIdentifier probeAssemblyId)
        {
            BusinessMechanical.ResetProbePositioning(probeAssemblyId);

            var probeAssembly = AddProbeAssemblyOnConnector(probeAssemblyId);

            RaiseAddNewGroupEvent(probeAssemblyId, probeAssembly);

            return probeAssembly;
        }

        /// <summary>
        /// The business side is given default pulser and receiver probes first, and the model
        /// assembly is then read back from the business connector, so both start from the same
        /// defaults.
        /// </summary>
        private ProbeAssembly AddProbeAssemblyOnConnector(ProbeAssemblyIdentifier probeAssemblyIdentifier)
        {
            ValidateProbeAssemblyCanBeAdded(probeAssemblyIdentifier);

            ConfigureDefaultProbe(probeAssemblyIdentifier, true);
            ConfigureDefaultProbe(probeAssemblyIdentifier, false);

            return AddProbeAssemblyFromBusinessConnector(probeAssemblyIdentifier);
        }

        /// <summary>
        /// Copies configuration, transducer and, where the target allows writing, wedge and first
        /// pulsing and receiving connectors. Read-only targets are left untouched. Compatibility is
        /// checked with a null identifier, which asks whether the probe key suits this connector
        /// type at all rather than a specific connector.
        /// </summary>
        public void CopyProbeValues(IInternalProbe toProbe, IProbe fromProbe, ProbeAssemblyIdentifier probeAssemblyIdentifier)
        {
            if (fromProbe == null)
            {
                throw new ArgumentNullException(nameof(fromProbe));
            }

            if (IsProbeCompatible(fromProbe.ConfiguredTransducer.Value.ProbeKey, null) == false)
            {
                throw new ArgumentException(string.Format("Invalid probe type {0}.", fromProbe.ConfiguredTransducer.Value.ProbeKey.ProbeConfigurationType));
            }

            toProbe.ProbeConfiguration = fromProbe.ProbeConfiguration;
            // Unknown single-element probe data is not shared. It is replaced by an editable
            // adapter tied to the target connector, so edits to the copy do not reach the source
            // connector's data.
            toProbe.ConfiguredTransducer.Value = GetProbeDataOrCloneUnknown(fromProbe.ConfiguredTransducer.Value, probeAssemblyIdentifier);
            if (!toProbe.ConfiguredWedge.IsReadOnly)
            {
                toProbe.ConfiguredWedge.Value = GetProbeDataOrCloneUnknown(fromProbe.ConfiguredWedge.Value, probeAssemblyIdentifier);
            }
            if (!toProbe.FirstPulsingConnector.IsReadOnly)
            {
                toProbe.FirstPulsingConnector.Value = fromProbe.FirstPulsingConnector.Value;
            }
            if (!toProbe.FirstReceivingConnector.IsReadOnly)
            {
                toProbe.FirstReceivingConnector.Value = fromProbe.FirstReceivingConnector.Value;
            }
        }


        /// <summary>
        /// Only probe data whose model is exactly "Unknown" and whose element type is SingleElement
        /// gets a new editable adapter keyed on the connector identifier. Any other data, including
        /// unknown dual-element data, is returned as the same reference.
        /// </summary>
        private IProbeData GetProbeDataOrCloneUnknown(IProbeData source, ProbeAssemblyIdentifier probeAssemblyIdentifier)
        {
            if ((source.Model.Value == "Unknown") && (source.ElementType.Value == ProbeElementType.SingleElement))
            {
                return ProbeDataSources.CreateUnknownEditableProbeAdapter(source, "Unknown", probeAssemblyIdentifier.Identifier);
            }
            return source;
        }

        /// <summary>
        /// Clone order matters. The source is validated, a free connector is chosen, and
        /// positioning is copied there before the default assembly is created on it. The source
        /// setup is applied next, then the probe values are copied, and groups are cloned last so
        /// that subscribers see a fully configured assembly.
        /// </summary>
        public IProbeAssembly CloneProbeAssembly(IProbeAssembly probeAssembly)
        {
            if (probeAssembly == null)
            {
                throw new ArgumentNullException(nameof(probeAssembly));
            }

            if (IsProbeCompatible(probeAssembly.Pulser.ConfiguredTransducer.Value.ProbeKey, null) == false)
            {
                throw new ArgumentException(string.Format("Invalid pulser probe type {0}.", probeAssembly.Pulser.ConfiguredTransducer.Value.ProbeKey.ProbeConfigurationType));
            }

            if (GetProbeAssemblyIndex(probeAssembly) == -1)
            {
                throw new ArgumentException("Invalid probe assembly.");
            }

            ValidateProbeAssemblyCanBeAdded(BusinessConnectors.First().Key);
            var newConnector = GetNextFreeConnector();
            // The return value is ignored because GetProbeAssemblyIndex above has already proved
            // the source assembly is in this connector's list.
            GetConnectorIdentifierFromProbeAssembly(probeAssembly, out var originalConnectorIdentifier);

            // Copy Mechanical data (setup, probe positioning, ...)
            BusinessMechanical.CloneProbePositioning(originalConnectorIdentifier, newConnector);
            var newProbeAssembly = AddProbeAssemblyOnConnector(newConnector); // everything is default
            var newProbeAssemblySetup = ProbeAssembly.ExtractSetup(probeAssembly);
            // The extracted setup still names the source connector. Retargeting it keeps the new
            // assembly's setup pointing at its own connector.
            newProbeAssemblySetup.ConnectorIdentifier = (int)newConnector.Identifier;

            newProbeAssembly.ApplySetup(newProbeAssemblySetup);

            CopyProbeValues(newProbeAssembly.InternalPulser, probeAssembly.Pulser, newConnector);
            // The receiver is copied only when both the new assembly and the source have one.
            if (newProbeAssembly.InternalReceiver != null && probeAssembly.Receiver.Value != null)
            {
                CopyProbeValues(newProbeAssembly.InternalReceiver, probeAssembly.Receiver.Value, newConnector);
            }

            CloneProbeAssemblyGroups?.Invoke(probeAssembly, newProbeAssembly, newConnector);

            return newProbeAssembly;
        }

        /// <summary>
        /// The connector identifier is read before removal because the information entry is deleted
        /// with the assembly. Both business sides are then cleared with a default TProbe. Attached
        /// groups are removed only on request.
        /// </summary>
        public void RemoveProbeAssembly(IProbeAssembly probeAssembly, bool autoRemoveGroups=false)
        {
            if (probeAssembly == null)
            {
                throw new ArgumentNullException(nameof(probeAssembly));
            }

            var probeAssemblyIndex = GetProbeAssemblyIndex(probeAssembly);
            // The lower bound also catches -1 from GetProbeAssemblyIndex when the assembly belongs
            // to another connector or was already removed.
            if (probeAssemblyIndex < 0 || probeAssemblyIndex >= ProbeAssembliesInformations.Count)
            {
                throw new ArgumentException(nameof(probeAssemblyIndex));
            }

            var connector = ProbeAssembliesInformations[probeAssemblyIndex].ProbeAssemblyIdentifier;
            RemoveModelProbeAssembly(probeAssemblyIndex);
            ConfigureProbeInBusinessConnector(connector, default, true);
            ConfigureProbeInBusinessConnector(connector, default, false);

            if (autoRemoveGroups)
            {
                _device.RemoveAttachedGroups(probeAssembly);
            }
        }

        /// <summary>
        /// A null identifier gives false. A known identifier also needs a group to be addable, and
        /// an identifier missing from BusinessConnectors makes the capacity check throw.
        /// </summary>
        public bool CanAddProbeAssemblyOnConnector(ProbeAssemblyIdentifier probeAssemblyIdentifier)
        {
            if (probeAssemblyIdentifier == null)
            {
                return false;
            }
            return CanAddProbeAssemblyWithoutGroupConsideration(probeAssemblyIdentifier) && RaiseCanAddGroup();
        }

        /// <summary>
        /// Combines the first-connector capacity check with the subscribers' answer on whether
        /// every group of this assembly can be cloned.
        /// </summary>
        public bool CanCloneProbeAssembly(IProbeAssembly probeAssembly)
        {
            // return true if we can add at least one probe assembly and if we can clone all its group on a new probe assembly
            return CanAddProbeAssemblyWithoutGroupConsideration(BusinessConnectors.First().Value) &&
                    CanCloneProbeAssemblyWithAllGroups(probeAssembly);
        }

        #region Model Modifications
        /// <summary>
        /// Appends one assembly with a default setup to both parallel lists and the handler
        /// registration. Unlike a rebuild, this raises a single Add notification instead of a swap,
        /// and it passes no used names to the naming step.
        /// </summary>
        public ProbeAssembly AddProbeAssemblyFromBusinessConnector(ProbeAssemblyIdentifier probeAssemblyIdentifier)
        {
            var probeAssemblySetup = new ProbeAssemblySetup
            {
                ConnectorIdentifier = (int)probeAssemblyIdentifier.Identifier,
                ProbeAssemblyHasReceiver = false,
                ProbeAssemblyIsCentered = false,
                LegCount = 0
            };

            var info = CreateProbeAssemblyInformationFromBusinessConnector(probeAssemblyIdentifier, probeAssemblySetup, null);
            var probeAssembly = info.ProbeAssembly;
            RegisterAssembly(probeAssembly, info);
            ProbeAssembliesInformations.Add(info);

            _probeAssemblies.Add(probeAssembly);
            return probeAssembly;
        }
        #endregion

        /// <summary>
        /// Subclasses able to detect hardware override this. The base implementation always reports
        /// nothing detected.
        /// </summary>
        public virtual bool TryDetectConnectedProbe(out ConnectedProbeInfos connectedProbeInfos) // No detection by default
        {
            connectedProbeInfos = null;
            return false;
        }
        #endregion OwnedMethods

        #region PrivateMethods
        /// <summary>
        /// Checks group availability first and capacity second, so a connector with no room but no
        /// group support reports the group message. The capacity message shows the connector count
        /// as the limit.
        /// </summary>
        private void ValidateProbeAssemblyCanBeAdded(ProbeAssemblyIdentifier probeAssemblyIdentifier)
        {
            if (!RaiseCanAddGroup())
            {
                throw new NotSupportedException("This connector cannot add probe because it cannot add group.");
            }
            if (!CanAddProbeAssemblyWithoutGroupConsideration(probeAssemblyIdentifier))
            {
                throw new NotSupportedException(string.Format("This connector does not support more than {0} probe(s).", BusinessConnectors.Count));
            }
        }

        private void InitializeCanAddProbeAssembly(out ValueProperty<bool> canAddProbeAssemblyProperty, out ObservableValue<bool> canAddProbeAssemblyValue)
        {
            // The value is computed by the delegate rather than stored, so it reflects the current
            // lists each time it is read.
            canAddProbeAssemblyValue =
                ValueBuilderPool.Instance.GetObservableValueBuilderInstance<bool>()
                    .SetValue(CanAddProbeAssemblyWithDefaultGroup)
                    .SetReadOnly(true)
                    .SetUnitType(UnitType.None)
                    .BuildResult();

            canAddProbeAssemblyProperty =
                PropertyBuilderPool.Instance.GetValuePropertyBuilderInstance<bool>()
                    .SetSourceValue(canAddProbeAssemblyValue)
                    .SetReadOnly(true)
                    .BuildResult();
        }

        private void InitializePulserPolarities(out ChoiceProperty<PulserPolarityType> pulserPolaritiesProperty, IChoiceValue<PulserPolarityType> pulserPolarities)
        {
            pulserPolaritiesProperty =
                PropertyBuilderPool.Instance.GetChoicePropertyBuilderInstance<PulserPolarityType>()
                    .SetSourceValue(pulserPolarities)
                    .SetReadOnly(true)
                    .BuildResult(nameof(PulserPolarities));
            pulserPolaritiesProperty.UpdateDebugInformation(GetType().FullName, "InitializePulserPolarities");
        }

        /// <summary>
        /// Removes from both parallel lists at the same index. Handlers are detached before
        /// disposal. The remaining assemblies are renamed afterwards, because names can depend on
        /// which connectors are still in use.
        /// </summary>
        private void RemoveModelProbeAssembly(int probeAssemblyIndex)
        {
            if (probeAssemblyIndex < 0 || probeAssemblyIndex >= ProbeAssembliesInformations.Count)
            {
                throw new ArgumentException(nameof(probeAssemblyIndex));
            }

            var info = ProbeAssembliesInformations[probeAssemblyIndex];

            UnregisterAssembly(info.ProbeAssembly, info);
            DisposeProbeAssembly(info.ProbeAssembly);
            _probeAssemblies.RemoveAt(probeAssemblyIndex);
            ProbeAssembliesInformations.RemoveAt(probeAssemblyIndex);

            UpdateProbeAssembliesNames();
        }

        private void UpdateProbeAssembliesNames()
        {
            foreach (var info in ProbeAssembliesInformations)
            {
                // Null used names and the current name are passed so the subclass can keep or
                // adjust the existing name.
                var newName = GetProbeName(info.ProbeAssemblyIdentifier, null, info.ProbeAssembly.UserName.Value);
                info.ProbeAssembly.SetUserName(newName);
            }
        }

        private static void DisposeProbeAssemblies(IEnumerable<ProbeAssembly> probeAssemblies)
        {
            foreach (var probeAssembly in probeAssemblies)
            {
                DisposeProbeAssembly(probeAssembly);
            }
        }

        private static void DisposeProbeAssembly(ProbeAssembly probeAssembly)
        {
            probeAssembly?.Dispose();
        }

        /// <summary>
        /// Setting keys runs inside the ignore scope for this side, so any model or business
        /// handler triggered by the change returns early instead of writing back. With an
        /// integrated wedge, only the transducer is set.
        /// </summary>
        private void SelectProbeKeys(IInternalProbe probe, bool isIntegratedWedge, ProbeKey transducerKey, ProbeKey wedgeKey, bool isPulserProbe)
        {
            using (GetDisableProbeSynchronisationWrapper(isPulserProbe))
            {
                // Both keys must exist in _allProbes; the lookup uses the indexer directly.
                probe.SetTransducer(_allProbes[transducerKey]);
                if (!isIntegratedWedge)
                {
                    probe.SetWedge(_allProbes[wedgeKey]);
                }
            }
        }

        /// <summary>
        /// Asks the subclass for a valid probe. If it differs from the one currently configured on
        /// the business connector, the serial number is changed and the configured value is
        /// re-read, so the caller gets the probe the connector now holds.
        /// </summary>
        private TProbe GetValidBusinessProbe(ProbeAssemblyIdentifier probeAssemblyIdentifier, bool isPulserProbe)
        {
            var probeValue = GetConfiguredProbeValue(probeAssemblyIdentifier, isPulserProbe);
            var probe = GetValidConfiguredProbe(probeAssemblyIdentifier, isPulserProbe);

            if (probeValue != null && probeValue.Value != probe)
            {
                ChangeBusinessProbeSerialNumber(probeAssemblyIdentifier, probe, isPulserProbe);
                probe = GetConfiguredProbeValue(probeAssemblyIdentifier, isPulserProbe).Value;
            }

            return probe;
        }

        /// <summary>
        /// Returns null when the connector has no probe on this side. Otherwise it builds a
        /// ConfiguredProbe whose ProbeId combines connector type, connector number and side,
        /// selects its transducer and wedge keys, and, on the pulser side only, lets the subclass
        /// fill unknown-probe details.
        /// </summary>
        private ConfiguredProbe CreateProbeFromBusinessConnector(ProbeAssemblyIdentifier probeAssemblyIdentifier, bool isPulserProbe, bool hasGeometry)
        {
            var businessProbe = GetValidBusinessProbe(probeAssemblyIdentifier, isPulserProbe);
            if (businessProbe == null)
            {
                return null;
            }

            var transducerProbeKey = GetTransducerProbeKey(businessProbe);
            var wedgeProbeKey = GetWedgeProbeKey(businessProbe);


            var businessProbePositioning = GetProbePositioning(probeAssemblyIdentifier, !isPulserProbe);

            var pulserIndex = GetBusinessConnectorPulserIndex(BusinessConnectors[probeAssemblyIdentifier]);
            var receiverIndex = GetBusinessConnectorReceiverIndex(BusinessConnectors[probeAssemblyIdentifier]);
            var connectorType = GetConnectorType(BusinessConnectors[probeAssemblyIdentifier]);
            var id = new ProbeId(connectorType, (int)probeAssemblyIdentifier.Identifier, isPulserProbe);

            // The local functions bind the connector identifier, so the probe can run
            // compatibility checks without knowing its connector.
            bool isProbeCompatible(ProbeKey pk) => IsProbeCompatible(pk, probeAssemblyIdentifier);
            bool isProbeConfigurationTypeSupported(ProbeConfigurationType type) => IsProbeConfigurationTypeSupported(probeAssemblyIdentifier, type);

            var probe = new ConfiguredProbe(
                _allProbes, isProbeCompatible,
                probeAssemblyIdentifier, businessProbePositioning,
                pulserIndex, receiverIndex, businessProbe,
                id, hasGeometry, isProbeConfigurationTypeSupported, _playbackCommandManager);

            SelectProbeKeys(probe, IsIntegratedWedge(businessProbe), transducerProbeKey, wedgeProbeKey, isPulserProbe);
            if (isPulserProbe)
            {
                UpdateUnknownProbeFromBusinessProbe(probeAssemblyIdentifier, probe, businessProbe);
            }

            return probe;
        }
        protected virtual void UpdateUnknownProbeFromBusinessProbe(ProbeAssemblyIdentifier probeAssemblyIdentifier, ConfiguredProbe modelProbe, TProbe businessProbe) { }

        /// <summary>
        /// Conventional connectors map to single-element and phased-array connectors to
        /// multi-element. Any other connector type throws NotImplementedException, which stops the
        /// assembly build.
        /// </summary>
        private static ConnectorType GetConnectorType(TProbeAssembly businessConnector)
        {
            if (businessConnector is IConventionalProbeAssembly)
            {
                return ConnectorType.SingleElementConnector;
            }

            if (businessConnector is IPhasedArrayProbeAssembly)
            {
                return ConnectorType.MultiElementConnector;
            }

            throw new NotImplementedException();
        }

        private ProbeAssemblyInformation CreateProbeAssemblyInformationFromBusinessConnector(ProbeAssemblyIdentifier probeAssemblyIdentifier, ProbeAssemblySetup probeAssemblySetup, IReadOnlyList<string> usedNames)
        {
            var probeAssembly = CreateProbeAssemblyFromBusinessConnector(probeAssemblyIdentifier, probeAssemblySetup, usedNames);
            return CreateProbeAssemblyInformationFromBusinessConnector(probeAssembly, probeAssemblyIdentifier);
        }

        /// <summary>
        /// Builds fresh lists without touching the current ones, so UpdateProbeAssemblyList can
        /// swap them in at once. Unused connectors are skipped, and each new name is added to
        /// usedNames so later connectors see it. For example, with two used connectors the second
        /// is named with the first's name already listed.
        /// </summary>
        private void CreateProbeAssembliesFromBusinessConnector(
             IReadOnlyDictionary<ProbeAssemblyIdentifier, TProbeAssembly> businessConnectors,
             List<ProbeAssemblySetup> probeAssembliesSetup,
             out List<ProbeAssembly> probeAssemblies,
             out List<ProbeAssemblyInformation> probeAssemblyInformations
             )
        {
            probeAssemblies = new List<ProbeAssembly>();
            probeAssemblyInformations = new List<ProbeAssemblyInformation>();

            var usedNames = new List<string>();

            foreach (var connector in businessConnectors)
            {
                if (!_isProbeAssemblyUsed(connector.Value))
                {
                    continue;
                }

                var probeAssemblySetup = probeAssembliesSetup.Find(setup => setup.ConnectorIdentifier == connector.Key.Identifier) ??
                                         new ProbeAssemblySetup
                                         {
                                             ConnectorIdentifier = (int)connector.Key.Identifier,
                                             ProbeAssemblyHasReceiver = false,
                                             ProbeAssemblyIsCentered = false,
                                             LegCount = 0
                                         };

                if (GetConnectorType(connector.Value) == ConnectorType.SingleElementConnector)
                {
                    // The return values are discarded. These calls are made for their effect on
                    // ProbeDataSources before the probes of a single-element connector are built.
                    ProbeDataSources.GetEditableUnknownProbe(connector.Key.Identifier, ProbeConfigurationType.DualElement);
                    ProbeDataSources.GetEditableUnknownProbe(connector.Key.Identifier, ProbeConfigurationType.SingleElement);
                    ProbeDataSources.GetEditableUnknownWedge(connector.Key.Identifier);
                }

                var info = CreateProbeAssemblyInformationFromBusinessConnector(connector.Key, probeAssemblySetup, usedNames);

                // OK, we can update the "used name"
                usedNames.Add(info.ProbeAssembly.UserName.Value);

                probeAssemblies.Add(info.ProbeAssembly);
                probeAssemblyInformations.Add(info);
            }
        }

        /// <summary>
        /// The pulser is always built with geometry. The receiver gets geometry only when the setup
        /// says the assembly has a receiver, and it is null when the business connector has no
        /// receiver probe.
        /// </summary>
        private ProbeAssembly CreateProbeAssemblyFromBusinessConnector(ProbeAssemblyIdentifier probeAssemblyIdentifier, ProbeAssemblySetup probeAssemblySetup, IReadOnlyList<string> usedNames)
        {
            var userName = GetProbeName(probeAssemblyIdentifier, usedNames);

            var pulser = CreateProbeFromBusinessConnector(probeAssemblyIdentifier, true, true);
            var receiver = CreateProbeFromBusinessConnector(probeAssemblyIdentifier, false, probeAssemblySetup.ProbeAssemblyHasReceiver);
            // The HasReceiver callback forwards toggles with this connector's identifier to the
            // OnHasReceiverChanged hook.
            var probeAssembly = new ProbeAssembly(userName, _device, probeAssemblyIdentifier, probeAssemblySetup, pulser, receiver, BusinessMechanical,
                hasReceiver =>
                {
                    OnHasReceiverChanged(probeAssemblyIdentifier, hasReceiver);
                }, Specimen);
            return probeAssembly;
        }

        protected virtual void OnHasReceiverChanged(ProbeAssemblyIdentifier probeAssemblyIdentifier, bool hasReceiver) { }

        /// <summary>
        /// The handlers capture the connector identifier, not a list index, so they stay correct
        /// after other assemblies are removed and indexes shift. The second event argument is
        /// ignored.
        /// </summary>
        private ProbeAssemblyInformation CreateProbeAssemblyInformationFromBusinessConnector(ProbeAssembly probeAssembly, ProbeAssemblyIdentifier probeAssemblyIdentifier)
        {
            var result = new ProbeAssemblyInformation
                {
                    ProbeAssembly = probeAssembly,
                    ProbeAssemblyIdentifier = probeAssemblyIdentifier,
                    OnPulserChangedHandler = (transducerChanged, _) => OnProbeAssemblyChanged(transducerChanged, probeAssemblyIdentifier, true),
                    OnReceiverChangedHandler = (transducerChanged, _) => OnProbeAssemblyChanged(transducerChanged, probeAssemblyIdentifier, false)
                };

            return result;
        }

        /// <summary>
        /// Pairs assemblies and information entries by position. A length mismatch throws before
        /// any handler is attached.
        /// </summary>
        private static void RegisterAssemblies(IReadOnlyList<IInternalProbeAssembly> probeAssemblies, IReadOnlyList<ProbeAssemblyInformation> probeAssemblyInformations)
        {
            if (probeAssemblies.Count != probeAssemblyInformations.Count)
            {
                throw new ArgumentException("Both list should get the same size.");
            }
            for (var i = 0; i < probeAssemblies.Count; i++)
            {
                RegisterAssembly(probeAssemblies[i], probeAssemblyInformations[i]);
            }
        }

        private static void RegisterAssembly(IInternalProbeAssembly probeAssembly, ProbeAssemblyInformation probeAssemblyInformation)
        {
            probeAssembly.InternalPulser.ProbeWedgeChanged += probeAssemblyInformation.OnPulserChangedHandler;
            // The receiver handler is attached whenever the receiver exists: HasReceiver may be
            // switched on after registration. UnregisterAssembly checks the same condition.
            if (probeAssembly.InternalReceiver != null)
            {
                probeAssembly.InternalReceiver.ProbeWedgeChanged += probeAssemblyInformation.OnReceiverChangedHandler;
            }
        }

        /// <summary>
        /// Mirror of RegisterAssemblies. It must receive the same pairs so that each detach uses
        /// the delegate that was attached.
        /// </summary>
        private static void UnregisterAssemblies(IReadOnlyList<ProbeAssembly> probeAssemblies, IReadOnlyList<ProbeAssemblyInformation> probeAssemblyInformations)
        {
            if (probeAssemblies.Count != probeAssemblyInformations.Count)
            {
                throw new ArgumentException("Both list should get the same size.");
            }
            for (var i = 0; i < probeAssemblies.Count; i++)
            {
                UnregisterAssembly(probeAssemblies[i], probeAssemblyInformations[i]);
            }
        }

        private static void UnregisterAssembly(IInternalProbeAssembly probeAssembly, ProbeAssemblyInformation probeAssemblyInformation)
        {
            probeAssembly.InternalPulser.ProbeWedgeChanged -= probeAssemblyInformation.OnPulserChangedHandler;
            if (probeAssembly.InternalReceiver != null)
            {
                probeAssembly.InternalReceiver.ProbeWedgeChanged -= probeAssemblyInformation.OnReceiverChangedHandler;
            }
        }

        /// <summary>
        /// Reacts to a business-side change. It throws when the connector has no model assembly and
        /// does nothing when the model lacks that side. It removes the whole assembly when the
        /// business probe is gone; otherwise it reselects keys and pushes the business probe into
        /// the model probe.
        /// </summary>
        private void UpdateProbeFromBusinessConnector(ProbeAssemblyIdentifier identifier, bool isPulserProbe)
        {
            var probeAssemblyIndex = GetProbeAssemblyIndexFromConnectorIdentifier(identifier, true);

            var businessProbe = GetValidConfiguredProbe(identifier, isPulserProbe);
            var probe = isPulserProbe ? _probeAssemblies[probeAssemblyIndex].InternalPulser : _probeAssemblies[probeAssemblyIndex].InternalReceiver;
            if (probe == null)
            {
                return;
            }

            if (businessProbe == null)
            {
                // remove this probe
                RemoveModelProbeAssembly(probeAssemblyIndex);
                return;
            }

            var transducerProbeKey = GetTransducerProbeKey(businessProbe);
            var wedgeProbeKey = GetWedgeProbeKey(businessProbe);

            SelectProbeKeys(probe, IsIntegratedWedge(businessProbe), transducerProbeKey, wedgeProbeKey, isPulserProbe);

            probe.UpdateBusinessProbe(businessProbe, true, true);
        }

        /// <summary>
        /// Returns the first entry with a matching identifier. When none matches, it either throws
        /// or returns -1, as the caller chooses.
        /// </summary>
        private int GetProbeAssemblyIndexFromConnectorIdentifier(ProbeAssemblyIdentifier probeAssemblyIdentifier, bool throwOnInvalidIndex)
        {
            for (var i = 0; i < ProbeAssembliesInformations.Count; ++i)
            {
                if (ProbeAssembliesInformations[i].ProbeAssemblyIdentifier == probeAssemblyIdentifier)
                {
                    return i;
                }
            }

            if (throwOnInvalidIndex)
            {
                throw new InvalidOperationException("Invalid connector index.");
            }

            return -1;
        }

        /// <summary>
        /// Reference comparison against the model list, returning -1 when the assembly is not held
        /// by this connector.
        /// </summary>
        private int GetProbeAssemblyIndex(IProbeAssembly probeAssembly)
        {
            for (var i = 0; i < _probeAssemblies.Count; ++i)
            {
                if (_probeAssemblies[i] == probeAssembly)
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Returns the first key, in BusinessConnectors enumeration order, that has no assembly.
        /// For example, with keys A, B, C and assemblies on A and C, it returns B. It throws when
        /// every connector is occupied.
        /// </summary>
        private ProbeAssemblyIdentifier GetNextFreeConnector()
        {
            foreach (var connectorIdentifier in BusinessConnectors.Keys)
            {
                if (!ProbeAssembliesInformations.Exists(probeAssemblyInformation => probeAssemblyInformation.ProbeAssemblyIdentifier == connectorIdentifier))
                {
                    return connectorIdentifier;
                }
            }
            throw new InvalidOperationException("Cannot find free connector");
        }

        #region Synchro with business
        /// <summary>
        /// Meant for a using block: the side's ignore flag is true for the scope and false when the
        /// scope ends.
        /// </summary>
        protected ScopeWrapper GetDisableProbeSynchronisationWrapper(bool isPulserProbe)
        {
            return isPulserProbe
                ? new ScopeWrapper(() => _ignoreProbePulserBusinessEvent = true, () => _ignoreProbePulserBusinessEvent = false)
                : new ScopeWrapper(() => _ignoreProbeReceiverBusinessEvent = true, () => _ignoreProbeReceiverBusinessEvent = false);
        }

        /// <summary>
        /// Subscribes one handler per connector for the pulser and, when the business connector
        /// exposes one, for the receiver. Each handler is recorded in _connectorEventHandlers for
        /// later detaching.
        /// </summary>
        protected void RegisterToConnectorEvents()
        {
            foreach (var connectorIdentifier in BusinessConnectors.Keys)
            {
                //Capture for closure
                var probeAssemblyIdentifier = connectorIdentifier;

                void onPulserRef(object s, EventArgs e)
                {
                    OnBusinessConfiguredProbeValueChanged(probeAssemblyIdentifier, true);
                }

                var pulserValue = GetConfiguredProbeValue(connectorIdentifier, true);
                _connectorEventHandlers.Add(Tuple.Create(pulserValue, (EventHandler)onPulserRef));
                pulserValue.ValueChanged += onPulserRef;


                var receiverValue = GetConfiguredProbeValue(connectorIdentifier, false);
                if (receiverValue != null)
                {
                    void onReceiverRef(object s, EventArgs e)
                    {
                        OnBusinessConfiguredProbeValueChanged(probeAssemblyIdentifier, false);
                    }
                    _connectorEventHandlers.Add(Tuple.Create(receiverValue, (EventHandler)onReceiverRef));
                    receiverValue.ValueChanged += onReceiverRef;
                }
            }
        }

        /// <summary>
        /// Detaches every recorded business handler and forgets them, so a later
        /// RegisterToConnectorEvents starts from an empty record.
        /// </summary>
        private void UnregisterProbeAssembliesFromConnectorEvents()
        {
            foreach (var pulserEvent in _connectorEventHandlers)
            {
                // Unregister event handler
                pulserEvent.Item1.ValueChanged -= pulserEvent.Item2;
            }
            _connectorEventHandlers.Clear();
        }

        private bool ShouldIgnoreBusinessEvent(bool isProbePulser)
        {
            return (isProbePulser && _ignoreProbePulserBusinessEvent) || (!isProbePulser && _ignoreProbeReceiverBusinessEvent);
        }

        /// <summary>
        /// Business changes on a connector without a model assembly, such as an unused connector,
        /// are ignored, so UpdateProbeFromBusinessConnector does not throw.
        /// </summary>
        private void OnBusinessConfiguredProbeValueChanged(ProbeAssemblyIdentifier probeAssemblyIdentifier, bool isProbePulser)
        {
            if (ShouldIgnoreBusinessEvent(isProbePulser))
            {
                return;
            }

            var probeAssemblyInformation = ProbeAssembliesInformations.FirstOrDefault(info => info.ProbeAssemblyIdentifier == probeAssemblyIdentifier);
            if (probeAssemblyInformation != null)
            {
                UpdateProbeFromBusinessConnector(probeAssemblyIdentifier, isProbePulser);
            }
        }

        /// <summary>
        /// Reacts to a model probe or wedge change. The model probe is written into the business
        /// connector with property-changed notifications suppressed. Then both business probes are
        /// read back into the model, so values adjusted by the business side are reflected. The
        /// transducerChanged flag is passed through.
        /// </summary>
        private void OnProbeAssemblyChanged(bool transducerChanged, ProbeAssemblyIdentifier probeAssemblyIdentifier, bool isPulserProbe)
        {
            if (ShouldIgnoreBusinessEvent(isPulserProbe))
            {
                return;
            }

            // Throws if the connector has lost its assembly, because the handler should have been
            // detached on removal.
            var probeAssemblyIndex = GetProbeAssemblyIndexFromConnectorIdentifier(probeAssemblyIdentifier, true);
            var probeAssemblyInformation = ProbeAssembliesInformations[probeAssemblyIndex];

            var internalProbe = isPulserProbe
                ? probeAssemblyInformation.ProbeAssembly.InternalPulser
                : probeAssemblyInformation.ProbeAssembly.InternalReceiver;

            using (NotificationLockProvider.Instance.GetDisablePropertyChangedScope())
            {
                ConfigureProbeInBusinessConnector(internalProbe, probeAssemblyInformation.ProbeAssemblyIdentifier, isPulserProbe);
            }

            var businessPulserProbe = GetConfiguredProbeValue(probeAssemblyIdentifier, true).Value;
            if (businessPulserProbe != null)
            {
                probeAssemblyInformation.ProbeAssembly.InternalPulser.UpdateBusinessProbe(businessPulserProbe, transducerChanged, true);
            }

            // The receiver value may be absent, hence the null-conditional access. The pulser
            // value above is read directly.
            var businessReceiverProbe = GetConfiguredProbeValue(probeAssemblyIdentifier, false)?.Value;
            if (businessReceiverProbe != null)
            {
                probeAssemblyInformation.ProbeAssembly.InternalReceiver.UpdateBusinessProbe(businessReceiverProbe, transducerChanged, true);
            }
        }
        #endregion Synchro with business
        #endregion PrivateMethods

        /// <summary>
        /// Matches each setup to the assembly whose ProbeIdentifier.Id equals the setup's connector
        /// identifier. Setups with no matching assembly are skipped, and no assemblies are created
        /// or removed here.
        /// </summary>
        internal void ApplySetup(List<ProbeAssemblySetup> probeAssembliesSetup)
        {
            foreach (var probeAssemblySetup in probeAssembliesSetup)
            {
                var probeAssembly = _probeAssemblies.FirstOrDefault(assembly => assembly.ProbeIdentifier.Id == probeAssemblySetup.ConnectorIdentifier);
                probeAssembly?.ApplySetup(probeAssemblySetup);
            }
        }
    }
}
