/*
 * Keeps model Context and Gate wrappers matched to the business context group's contexts and
 * gates. The constructor builds the contexts collection and gives the group the selector's
 * selected context id. It then creates the gate source updater, adds unit type and correction type
 * handlers to the A-scan window settings, builds the gates, then the C-scan gate accessor, and
 * finally subscribes to business GatesChanged. OnGateCollectionChanged rebuilds contexts first,
 * reusing a wrapper when its business context is the same instance, then rebuilds every gate and
 * raises GateCollectionChanged. Gate IsEnabledChanged and business GatesChanged events are relayed
 * as this class's own events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Value.Presentation;
using Minoza.BusinessCore;
using Minoza.BusinessCore.Pipeline;
using Minoza.Model.Data;
using Minoza.Model.Display;
using Minoza.Model.Inspection;
using Minoza.Model.Layout.Configuration;
using Minoza.Model.Playback;
using Minoza.Model.UltrasoundTechnology.Gate;

namespace Minoza.Model.UltrasoundTechnology
{
    /// <summary>
    /// Mantains contexts colecction in sync with business and has a synchronized unit between business and model.
    /// </summary>
    internal sealed class SynchronizedBusinessContextAndGateList : ISynchronizedBusinessContextAndGateList
    {
        private readonly IInternalUltrasoundUnitTypeSettings _ultrasoundUnitTypeSettings;
        private readonly IModelGateFactory _contextGateFactory;
        private IPhasedArrayConventionalContextGroup _businessContextGroup;
        /// <summary>
        /// Kept separately so Dispose removes the GatesChanged handler from the same collection it
        /// was added to.
        /// </summary>
        private Minoza.BusinessCore.IGateCollection _businessGatesCollection;
        /// <summary>
        /// Created once in the constructor and refilled through Swap, so Gates and the C-scan gate
        /// accessor keep the same collection object until Dispose.
        /// </summary>
        private GateCollection _modelGatesCollection;
        private ContextCollection _contextsCollection;
        private CScanGateAccessor _gateAccessor;
        /// <summary>
        /// Passed to every gate the factory creates; disposed last in Dispose.
        /// </summary>
        private readonly GateSynchronizerSourceUpdater _gateSynchronizerSourceUpdater;
        private readonly IInternalAScanWindow _aScanWindow;

        /// <inheritdoc/>
        public event EventHandler GateCollectionChanged;

        /// <inheritdoc/>
        public event EventHandler GatesChanged;

        /// <inheritdoc/>
        public event Action IsEnabledChanged;

        /// <inheritdoc/>
        public IContextCollection Contexts
        {
            get { return _contextsCollection; }
        }

        /// <inheritdoc/>
        public Gate.IGateCollection Gates
        {
            get { return _modelGatesCollection; }
        }

        /// <inheritdoc/>
        public IInternalCscanGateAccessor CScanGateAccessor
        {
            get { return _gateAccessor; }
        }

        /// <inheritdoc/>
        public ContextCollection InternalContextCollection
        {
            get { return _contextsCollection; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SynchronizedBusinessContextAndGateList"/> class.
        /// </summary>
        /// <param name="businessContextGroup">The technology.</param>
        /// <param name="contextGateFactory">The <see cref="IModelGateFactory"/>.</param>
        /// <param name="aScanWindow">The <see cref="IInternalAScanWindow"/>.</param>
        /// <param name="playbackCommandManager">The <see cref="IPlaybackCommandManager"/>.</param>
        /// <param name="businessPipelineConfigurator">The <see cref="IBusinessPipelineConfigurator"/>.</param>
        /// <param name="inspection">The <see cref="IInternalInspection"/>.</param>
        public SynchronizedBusinessContextAndGateList(IPhasedArrayConventionalContextGroup businessContextGroup,
                                                      IModelGateFactory contextGateFactory,
                                                      IInternalAScanWindow aScanWindow,
                                                      IPlaybackCommandManager playbackCommandManager,
                                                      IBusinessPipelineConfigurator businessPipelineConfigurator,
                                                      IInternalInspection inspection)
        {
            _businessContextGroup = businessContextGroup;
            _aScanWindow = aScanWindow;
            _ultrasoundUnitTypeSettings = aScanWindow.UltrasoundUnitTypeSettings;
            _contextGateFactory = contextGateFactory;

            // Must exist before the next statement, because GetSynchronizedContextsFromBusiness
            // loops over the model gates. That loop does nothing at this point because the
            // collection is empty.
            _modelGatesCollection = new GateCollection();

            _contextsCollection = new ContextCollection(GetSynchronizedContextsFromBusiness(new Dictionary<uint, Context>()),
                                                        playbackCommandManager,
                                                        businessPipelineConfigurator,
                                                        inspection,
                                                        businessContextGroup.ID,
                                                        _businessContextGroup.BeamGenerationParameters.ProbePositioning);
            // Lets the business group read the model's selected context id.
            _businessContextGroup.SetSelectedContextIdGetter(_contextsCollection.ContextSelector.SelectedContextID);

            // Must be created before SynchronizeGateCollectionFromBusinessGroup, which hands it to
            // each new gate.
            _gateSynchronizerSourceUpdater = new GateSynchronizerSourceUpdater(Gates, _aScanWindow.SourceSynchronization);

            _ultrasoundUnitTypeSettings.AdditionalCorrectionTypeHandlers.Add(OnUltrasoundCorrectionTypeChanged);
            _ultrasoundUnitTypeSettings.AdditionalUnitTypeHandlers.Add(OnUltrasoundUnitTypeChanged);

            // Gates are built before the accessor, which receives the gate collection. The
            // business GatesChanged subscription is added after both exist.
            SynchronizeGateCollectionFromBusinessGroup();
            _gateAccessor = new CScanGateAccessor(Gates);
            RegisterBusinessGroupEvents();
        }

        /// <inheritdoc />
        public void Dispose()
        {
            if (_businessContextGroup == null)
            {
                // work around to avoid two dispose calls in the scenario of introduce more group and close a study.
                // first dispose was done with context group of the second study, as it is still not disposed all gates collection are not disposed but the group is disposed and second dispose call
                // do nothing as _businessContextGroup is null, creating an already disposed instance. In three-research feature this can also happens if some configurations are changed.
                return;
            }

            // Gate handlers are removed while the gates are still in the collection, before they
            // are disposed and the collection is released.
            UnregisterFromIsEnabledChanged();

            UnregisterBusinessGroupEvents();

            DisposeGates();
            _modelGatesCollection?.Dispose();
            _modelGatesCollection = null;

            DisposeContexts(_contextsCollection);
            _contextsCollection?.Dispose();
            _contextsCollection = null;

            _ultrasoundUnitTypeSettings.AdditionalCorrectionTypeHandlers.Remove(OnUltrasoundCorrectionTypeChanged);
            _ultrasoundUnitTypeSettings.AdditionalUnitTypeHandlers.Remove(OnUltrasoundUnitTypeChanged);
            _businessContextGroup = null;
            _businessGatesCollection = null;
            _gateAccessor?.Dispose();
            _gateAccessor = null;
            _gateSynchronizerSourceUpdater.Dispose();
        }

        /// <inheritdoc/>
        public void OnStateChanged(State state)
        {
            _contextsCollection.OnStateChanged(state);
        }

        /// <inheritdoc/>
        public void SetIsLinearAtZero(bool isLinearAtZero)
        {
            _contextsCollection.SetIsLinearAtZero(isLinearAtZero);
        }

        /// <inheritdoc/>
        public void UpdateUnitSystem(UnitSystem unitSystem)
        {
            // Gates are told about a unit system change only when the group's unit type is
            // Distance; for any other unit type nothing happens.
            if (_ultrasoundUnitTypeSettings.UltrasoundUnitType.Value == UltrasoundUnitType.Distance)
            {
                ExecuteActionOnAllGates(gate => gate.OnDistanceUnitChanged());
            }
        }

        /// <inheritdoc/>
        public void SetPercentageMode(double percentageMode, bool forceUpdate)
        {
            foreach (Gate.Gate gate in _modelGatesCollection)
            {
                gate.OnPercentageModeChanged(percentageMode, forceUpdate);
            }
        }

        /// <inheritdoc/>
        public void ExecuteActionOnAllGates(Action<Gate.Gate> action)
        {
            foreach (Gate.Gate gate in _modelGatesCollection)
            {
                action(gate);
            }
        }

        /// <inheritdoc/>
        public void UpdateFormationType(FormationType formationType)
        {
            _gateSynchronizerSourceUpdater.UpdateFormationType(formationType);
        }

        /// <inheritdoc/>
        public void SetCurrentGateReadOnly(bool isReadOnly)
        {
            _gateAccessor.SetCurrentGateReadOnly(isReadOnly);
        }

        /// <inheritdoc/>
        public void SelectContextById(int id)
        {
            InternalContextCollection.InternalContextSelector.SelectContextById(id);
        }

        private void OnUltrasoundCorrectionTypeChanged(UltrasoundCorrectionType correctionType)
        {
            ExecuteActionOnAllGates(gate => gate.OnGroupUltrasoundCorrectionTypeChanged(correctionType));
        }

        private void OnUltrasoundUnitTypeChanged(UltrasoundUnitType unitType)
        {
            ExecuteActionOnAllGates(gate => gate.OnGroupUltrasoundUnitTypeChanged(unitType));
        }

        /// <summary>
        /// When reusing, contexts are keyed by ID and matching wrappers are taken out of that map,
        /// and only the leftovers are disposed. Example: current IDs 0, 1, 2 and business IDs 0
        /// (same instance) and 3 give 0 reused, 3 new, and 1 and 2 disposed. ToDictionary throws if
        /// two current contexts share an ID.
        /// </summary>
        private void SynchronizeContextsFromBusinessGroup(bool tryReuseContexts)
        {
            if (tryReuseContexts)
            {
                var backupContexts = ((IEnumerable<Context>)Contexts).ToDictionary(context => context.ID, context => context);
                var synchronizedContexts = GetSynchronizedContextsFromBusiness(backupContexts);

                DisposeContexts(backupContexts.Values);
                _contextsCollection.Swap(synchronizedContexts);
            }
            else
            {
                // Without reuse, every business context gets a new wrapper and all current
                // wrappers are disposed before the swap.
                var synchronizedContexts = GetSynchronizedContextsFromBusiness(new Dictionary<uint, Context>());

                DisposeContexts(_contextsCollection);
                _contextsCollection.Swap(synchronizedContexts);
            }
        }

        private static void DisposeContexts(IEnumerable<Context> contexts)
        {
            foreach (var context in contexts)
            {
                context?.Dispose();
            }
        }

        private void DisposeGates()
        {
            ExecuteActionOnAllGates(gate => gate?.Dispose());
        }

        private IEnumerable<Context> GetSynchronizedContextsFromBusiness(IDictionary<uint, Context> backupContexts)
        {
            // Before contexts are built, every existing gate is brought to the current correction
            // type and unit type.
            foreach (var gate in _modelGatesCollection)
            {
                gate.OnGroupUltrasoundCorrectionTypeChanged(_ultrasoundUnitTypeSettings.UltrasoundCorrectionType.Value);
                gate.OnGroupUltrasoundUnitTypeChanged(_ultrasoundUnitTypeSettings.UltrasoundUnitType.Value);
            }

            // ToList forces the Select to run now, so reused entries are removed from
            // backupContexts before the caller disposes what is left in it.
            return _businessContextGroup.Contexts
                                        .Select(context =>
                                                    {
                                                        Context adaptedContext;
                                                        // A wrapper is reused only when both the ID and the
                                                        // business context instance match. A new business
                                                        // object under an old ID gets a new wrapper, and the
                                                        // old one stays in the map to be disposed.
                                                        if (backupContexts.TryGetValue(context.ID, out adaptedContext) && ReferenceEquals(adaptedContext.BusinessContext, context))
                                                        {
                                                            backupContexts.Remove(context.ID);
                                                            return adaptedContext;
                                                        }

                                                        // A new wrapper takes the group's total velocity and
                                                        // this business context's own refracted angle.
                                                        adaptedContext = new Context(context, _aScanWindow, _ultrasoundUnitTypeSettings.UltrasoundCorrectionTypeValue, _businessContextGroup.Velocity.TotalVelocity, context.BeamPositioning.RefractedAngle);

                                                        return adaptedContext;
                                                    })
                                        .ToList();
        }

        /// <summary>
        /// Every new gate uses the refracted angle of the group's first context, so the group needs
        /// at least one context whenever it has gates.
        /// </summary>
        private void SynchronizeGateCollectionFromBusinessGroup()
        {
            var gates = new List<Gate.Gate>();
            foreach (Minoza.BusinessCore.IGate gate in _businessContextGroup.Gates.Values)
            {
                Gate.Gate adaptedGate = _contextGateFactory.Create(gate,
                                                                   _businessContextGroup.Contexts[0].BeamPositioning.RefractedAngle,
                                                                   _gateSynchronizerSourceUpdater, 
                                                                   _businessContextGroup.RectificationType.Value,
                                                                   _aScanWindow.SourceSynchronization.Value);
                gates.Add(adaptedGate);
            }

            // The new gates are created before the old ones are disposed. Old gates are unhooked
            // before the swap, and handlers are attached to the new set after it.
            DisposeGates();
            UnregisterFromIsEnabledChanged();
            _modelGatesCollection.Swap(gates);
            RegisterToIsEnabledChanged();
        }

        /// <summary>
        /// After the rebuild, the accessor is refreshed before GateCollectionChanged is raised.
        /// When called from OnGateCollectionChanged, sender and args are both null.
        /// </summary>
        private void UpdatesGates(object sender, EventArgs args)
        {
            SynchronizeGateCollectionFromBusinessGroup();
            _gateAccessor.UpdateGates();
            GateCollectionChanged?.Invoke(sender, args);
        }

        private void RegisterBusinessGroupEvents()
        {
            _businessGatesCollection = _businessContextGroup.Gates;
            _businessGatesCollection.GatesChanged += OnGatesChanged;
        }

        private void RegisterToIsEnabledChanged()
        {
            foreach (Gate.Gate gate in _modelGatesCollection)
            {
                gate.IsEnabledChanged += OnIsEnabledChanged;
            }
        }

        private void UnregisterFromIsEnabledChanged()
        {
            foreach (Gate.Gate gate in _modelGatesCollection)
            {
                gate.IsEnabledChanged -= OnIsEnabledChanged;
            }
        }

        private void OnIsEnabledChanged()
        {
            IsEnabledChanged?.Invoke();
        }

        private void OnGatesChanged(object sender, EventArgs e)
        {
            // Relays the business event with this object as the sender.
            GatesChanged?.Invoke(this, e);
        }

        private void UnregisterBusinessGroupEvents()
        {
            if (_businessGatesCollection != null)
            {
                _businessGatesCollection.GatesChanged -= OnGatesChanged;
            }
        }

        /// <inheritdoc/>
        public void OnGateCollectionChanged()
        {
            // Contexts are resynchronized, with reuse, before the gates are rebuilt from the
            // business group.
            SynchronizeContextsFromBusinessGroup(true);
            UpdatesGates(null, null);
        }
    }
}
