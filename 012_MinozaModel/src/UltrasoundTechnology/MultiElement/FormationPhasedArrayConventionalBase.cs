/*
 * Common base implementing IInternalUltrasoundFormation for phased-array conventional groups. It
 * holds the A-scan window, data filtering, contexts and gates, ray tracing and the pulser probe,
 * and it exposes group state such as transceiver mode, law-generation support and DGS correction.
 * Changes to the ray-tracing line collection are re-raised as Changed. Disposal follows the
 * Dispose(bool) pattern: subclasses override Dispose(bool) and call the base, which releases the
 * properties, the ray-tracing subscription and the positioning provider this class creates.
 */
using BaseUtil.Net;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value.Presentation;
using Minoza.BusinessCore;
using Minoza.Model.Diagnostic;
using Minoza.Model.Display.RayTracing;
using Minoza.Model.Probe;
using Minoza.Model.Tool;
using Minoza.Model.UltrasoundTechnology.Gate;
using System;
using Minoza.Model.Layout;

namespace Minoza.Model.UltrasoundTechnology.MultiElement
{
    internal class FormationPhasedArrayConventionalBase : IInternalUltrasoundFormation
    {
        public event EventHandler Changed;
        public IInternalAScanWindow InternalAScanWindow { get; }
        public IInternalDataFilteringConfiguration InternalDataFiltering { get; }
        public ISynchronizedBusinessContextAndGateList ContextsAndGates => _contextsAndGates;
        public IInternalCscanGateAccessor InternalGateAccessor => _contextsAndGates.CScanGateAccessor;

        private readonly ChoiceProperty<TransceiverMode> _transceiverMode;
        public IChoiceProperty<TransceiverMode> TransceiverMode => _transceiverMode;

        private readonly ValueProperty<bool> _isLawGenerationSupported;
        public IValueProperty<bool> IsLawGenerationSupported => _isLawGenerationSupported;

        public IContextCollection Contexts => _contextsAndGates.Contexts;
        public ICScanGateAccessor CScanGateAccessor => _contextsAndGates.CScanGateAccessor;

        public IRayTracingAccessor RayTracing { get; }
        public IAScanWindow AScanWindow => InternalAScanWindow;
        public IDataFilteringConfiguration DataFiltering => InternalDataFiltering;

        public IBeamFormationPositioningProvider AngleCorrectedBeamFormationPositioningProvider => _angleCorrectedBeamFormationPositioningProvider;
        public IContextGatePositioningProvider SoundPathBeamFormationPositioningProvider => _soundPathBeamFormationPositioningProvider;

        /// <summary>
        /// Passes straight through to the business group; no local state is kept.
        /// </summary>
        public bool ApplySscanDgsCorrection
        {
            get { return _businessGroup.ApplySscanDgsCorrection; }
            set { _businessGroup.ApplySscanDgsCorrection = value; }
        }

        internal IPhasedArrayConventionalContextGroup InternalBusinessGroup { get { return _businessGroup; } }
        internal IInternalProbe InternalPulserProbe { get { return _pulserProbe; } }

        private readonly IPhasedArrayConventionalContextGroup _businessGroup;
        private readonly IInternalProbe _pulserProbe;
        private readonly AngleCorrectedBeamFormationPositioningProvider _angleCorrectedBeamFormationPositioningProvider;
        private readonly Func<ScopeWrapper> _pauseBeamGenerationWrapper;
        private readonly ISynchronizedBusinessContextAndGateList _contextsAndGates;
        private readonly IContextGatePositioningProvider _soundPathBeamFormationPositioningProvider;

        protected FormationPhasedArrayConventionalBase(IPhasedArrayConventionalContextGroup businessGroup,
                                                       IInternalAScanWindow ascanWindow,
                                                       IInternalDataFilteringConfiguration dataFilteringConfiguration,
                                                       ISynchronizedBusinessContextAndGateList contextsAndGates,
                                                       IRayTracingAccessor rayTracing,
                                                       IInternalProbe probe,
                                                       Func<ScopeWrapper> pauseBeamGenerationWrapper)
        {
            InternalAScanWindow = ascanWindow;
            _contextsAndGates = contextsAndGates;
            InternalDataFiltering = dataFilteringConfiguration;
            RayTracing = rayTracing;
            // The angle-corrected provider wraps the group's provider together with the Units
            // singleton; this class creates it and disposes it. The sound-path provider is taken
            // from the group as-is and is not disposed here.
            _angleCorrectedBeamFormationPositioningProvider = new AngleCorrectedBeamFormationPositioningProvider(businessGroup.AngleCorrectedBeamFormationPositioningProvider, Units.Instance);
            _soundPathBeamFormationPositioningProvider = businessGroup.SoundPathBeamFormationPositioningProvider;
            _businessGroup = businessGroup;
            _pulserProbe = probe;
            // Stored and invoked on each call to GetPauseBeamGenerationWrapper.
            _pauseBeamGenerationWrapper = pauseBeamGenerationWrapper;

            // Removed in Dispose, so the ray-tracing collection does not keep this instance alive.
            RayTracing.Lines.CollectionChanged += OnRayTracingLinesCollectionChanged;
            // Built from the group's transceiver mode, with
            // DiagnosticSingleton.HandlePropertyLogging supplied to the builder.
            _transceiverMode = PropertyBuilderPool.Instance.GetChoicePropertyBuilderInstance<TransceiverMode>(DiagnosticSingleton.HandlePropertyLogging)
                                                            .SetSourceValue(_businessGroup.TransceiverMode)
                                                            .BuildResult(TransceiverMode + "_Property");
            _transceiverMode.UpdateDebugInformation(GetType().FullName);

            _isLawGenerationSupported = PropertyBuilderPool.Instance.GetValuePropertyBuilderInstance<bool>(DiagnosticSingleton.HandlePropertyLogging)
                                                                    .SetSourceValue(businessGroup.IsLawGenerationSupported)
                                                                    .BuildResult(IsLawGenerationSupported + "_Property");
        }

        /// <summary>
        /// Converts a point given as ratios into the nearest context ID through the angle-corrected
        /// provider, then selects that context in the synchronized context and gate list.
        /// </summary>
        public void SelectClosestContext(TwoDimensionalPoint pointRatio)
        {
            int closestContextId = AngleCorrectedBeamFormationPositioningProvider.GetClosestContext(pointRatio);
            _contextsAndGates.SelectContextById(closestContextId);
        }

        /// <summary>
        /// Any change to the ray-tracing lines is reported as a generic Changed event with empty
        /// arguments; with no subscribers the call does nothing.
        /// </summary>
        public void OnRayTracingLinesCollectionChanged(object sender, EventArgs e)
        {
            Changed?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// When disposing is false, nothing is released.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                _transceiverMode?.Dispose();
                _isLawGenerationSupported?.Dispose();
                RayTracing.Lines.CollectionChanged -= OnRayTracingLinesCollectionChanged;
                _angleCorrectedBeamFormationPositioningProvider.Dispose();
            }
        }

        /// <summary>
        /// Calls the stored factory on every use, so each caller receives its own scope to dispose
        /// through a using block.
        /// </summary>
        protected ScopeWrapper GetPauseBeamGenerationWrapper()
        {
            return _pauseBeamGenerationWrapper();
        }

        /// <summary>
        /// Runs Dispose(true) through the override chain, then suppresses finalization as the
        /// standard dispose pattern does.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
