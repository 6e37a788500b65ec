using System;
using System.Collections.Generic;
using BaseUtil.Net.Lock;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value;
using Minoza.BusinessCore.Calibration;
using Minoza.BusinessCore.Mechanical;
using Minoza.BusinessCore.RayTracing;
using Minoza.BusinessCore.Setup;
using Minoza.BusinessCore.Volumetry;
using Minoza.Model;
using Minoza.Model.Data;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.Sizing;

namespace Minoza.BusinessCore.FocalLaws
{
    /// <summary>
    /// Collection of BeamConfigurations.
    /// </summary>
    internal interface IBeamsCollections
    {
        /// <summary>
        /// Gets the A-Scan window.
        /// </summary>
        AScanWindowForGroup AScanWindow { get; }

        /// <summary>
        /// Gets or sets the beam formation.
        /// </summary>
        BeamFormation BeamFormation { get; set; }

        /// <summary>
        /// Factory of BeamPositioning objects that keeps position of beams for each group.
        /// </summary>
        IBeamPositioningFactory BeamPositioningFactory { get; }

        /// <summary>
        /// Generator of scoped updates.
        /// </summary>
        ScopableDelegateFactory BeamsUpdateScopeGenerator { get; }

        /// <summary>
        /// Gets the contexts collection.
        /// </summary>
        ContextCollection Contexts { get; }

        /// <summary>
        /// Gets the gate collection.
        /// </summary>
        GateCollection<ContextGroupGate> GateCollection { get; }

        /// <summary>
        /// Gets the <see cref="RayTracingAccessor"/>.
        /// </summary>
        RayTracingAccessor RayTracingAccessor { get; }

        /// <summary>
        /// Gets or sets the rectification type.
        /// </summary>
        ChoiceValue<RectificationType> RectificationType { get; set; }

        /// <summary>
        ///  Gets the reference context ID
        /// </summary>
        BoundedValue<int> ReferenceContextId { get; }

        /// <summary>
        /// Raised when beam formation changed.
        /// </summary>
        event EventHandler BeamFormationChanged;

        /// <summary>
        /// Raised when gate collection changed.
        /// </summary>
        event EventHandler GateCollectionChanged;

        /// <summary>
        /// Raised when gates enabled changed. 
        /// </summary>
        event GatesEnabledChangedHandler GatesEnabledChanged;

        /// <summary>
        /// Applies the context setups.
        /// </summary>
        /// <param name="contextSetups">The context setups.</param>
        /// <param name="sizingType">Calibration sizing type.</param>
        void ApplyContextSetups(List<ContextSetup> contextSetups, SizingType sizingType);

        /// <summary>
        ///  Creates beam configuration by context.
        /// </summary>
        /// <returns>Dictionary of <see cref="BeamConfiguration"/> by context</returns>
        Dictionary<uint, BeamConfiguration> CreateBeamConfigurationForEachContext();

        /// <summary>
        /// Creates the context.
        /// </summary>
        /// <param name="contextId">The context id.</param>
        /// <param name="beamPositioning">The beam positioning.</param>
        /// <returns><see cref="Context"/> with id</returns>
        Context CreateContext(uint contextId, IInternalBeamPositioning beamPositioning);

        /// <summary>
        ///  Disable gate event handlers.
        /// </summary>
        /// <param name="gate">Gate to disable</param>
        void DisableGateEvents(ContextGroupGate gate);

        /// <summary>
        ///  Enable gate event handlers.
        /// </summary>
        /// <param name="gate">Gate to enable</param>
        void EnableGateEvents(ContextGroupGate gate);

        /// <summary>
        /// Gets the context.
        /// </summary>
        /// <param name="contextId">The context id.</param>
        /// <returns><see cref="Context"/> with id</returns>
        Context GetContext(uint contextId);

        /// <summary>
        /// Gets  a scoped beams update.
        /// </summary>
        /// <returns>Disposable object.</returns>
        IDisposable GetScopedBeamsUpdate();

        /// <summary>
        /// Gets the worst case configured end.
        /// </summary>
        /// <param name="usedCachedAScanEnd">if set to <c>true</c> [used cached A scan end].</param>
        double GetWorstCaseConfiguredEnd(bool usedCachedAScanEnd = false);

        /// <summary>
        /// Updates the gates.
        /// </summary>
        void InitializeGates();

        /// <summary>
        ///  Initialize only the first context
        /// </summary>
        void InitializeOneContext();

        /// <summary>
        ///  Set multiple beam delays.
        /// </summary>
        /// <param name="beamDelaysDictionary">Beam delays</param>
        /// <param name="unitOfDelays">Unit of the given delays</param>
        void SetMultipleBeamDelays(IReadOnlyDictionary<uint, double> beamDelaysDictionary, UnitType unitOfDelays);

        /// <summary>
        ///  Set all beam delays to zero.
        /// </summary>
        void ZeroAllBeamDelays();

        /// <summary>
        ///  Unsubscribes the contexts events.
        /// </summary>
        void UnsubscribeContextsEvents();

        /// <summary>
        ///  Updates the context.
        /// </summary>
        /// <param name="lawsConfiguration">Configuration containing all available contexts.</param>
        void UpdateContexts(LawsConfiguration lawsConfiguration);

        /// <summary>
        /// Updates the gates for the current conditions
        /// </summary>
        void UpdateGates();

        /// <summary>
        /// Update gate synchronization sources based on current context information.
        /// </summary>
        void UpdateGatesSynchronizationSources();

        /// <summary>
        /// Update beam formation setup based on the existing contexts
        /// </summary>
        /// <param name="probePositioning">The probe positionning to use for calculation</param>
        void UpdateBeamFormation(IProbePositioning probePositioning);
    }
}
