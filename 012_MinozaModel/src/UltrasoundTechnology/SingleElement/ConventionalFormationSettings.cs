/*
 * Builds the model side of a conventional phased-array beam formation from one business context
 * group and keeps it in step with that group. The constructor creates the gate factory, the
 * synchronized context and gate list, the data filtering configuration and the ray tracing
 * accessor, then hands them all to a new ConventionalFormation. Regeneration requests from the
 * formation go back to the business group, which recalculates the beams with the cached generation
 * parameters. When the group's ray tracing line collection changes, the parameters are read again
 * and pushed to the formation only if the group now holds a different object. Dispose removes the
 * ray tracing subscription before disposing the collaborators built here.
 */
using System;
using BaseUtil.Net;
using Minoza.BusinessCore;
using Minoza.BusinessCore.FocalLaws;
using Minoza.Model.Display.RayTracing;
using Minoza.Model.Inspection;
using Minoza.Model.Layout.Configuration;
using Minoza.Model.Playback;
using Minoza.Model.Probe;
using Minoza.Model.UltrasoundTechnology.Gate;
using IGateCollection = Minoza.Model.UltrasoundTechnology.Gate.IGateCollection;

namespace Minoza.Model.UltrasoundTechnology.SingleElement
{
    internal class ConventionalFormationSettings : IDisposable
    {
        private readonly IPhasedArrayConventionalContextGroup _businessGroup;
        /// <summary>
        /// Cached parameters object; it is compared by reference to detect replacement and is the
        /// object passed on beam regeneration.
        /// </summary>
        private IConventionalBeamGenerationParameters _generationParameters;
        private readonly AScanWindow _aScanWindow;
        private readonly DataFilteringConfiguration _dataFilteringConfiguration;
        private readonly SynchronizedBusinessContextAndGateList _contextsAndGates;
        private readonly RayTracingAccessor _rayTracingAccessor;

        public ConventionalFormation Formation { get; }

        /// <summary>
        /// Handlers go straight onto the synchronized context and gate list, so subscribers are
        /// notified by that list rather than by this class.
        /// </summary>
        public event Action IsGateEnabledChanged
        {
            add { _contextsAndGates.IsEnabledChanged += value;}
            remove { _contextsAndGates.IsEnabledChanged -= value; }
        }

        internal IGateCollection InternalGates => _contextsAndGates.Gates;

        public ConventionalFormationSettings(
            IPhasedArrayConventionalContextGroup businessGroup,
            Func<double> percentageModeGetter,
            Func<IVelocity> velocityGetter,
            AScanWindow aScanWindow,
            IInternalProbe probe,
            IPlaybackCommandManager playbackCommandManager,
            IBusinessPipelineConfigurator businessPipelineConfigurator,
            IInternalInspection inspection)
        {
            _businessGroup = businessGroup;
            _aScanWindow = aScanWindow;

            var gateFactory = new ModelGateFactory(percentageModeGetter, velocityGetter,
                _aScanWindow.UltrasoundCorrectionType, _aScanWindow.UltrasoundUnitType,
                playbackCommandManager);
            _contextsAndGates = new SynchronizedBusinessContextAndGateList(_businessGroup, gateFactory,
                _aScanWindow, playbackCommandManager, businessPipelineConfigurator, inspection);

            _dataFilteringConfiguration = new DataFilteringConfiguration(
                _businessGroup,
                probe,
                percentageModeGetter);

            _rayTracingAccessor = new RayTracingAccessor(_businessGroup.RayTracing);

            // The cast throws InvalidCastException if the group's parameters are not the
            // conventional kind.
            _generationParameters = (IConventionalBeamGenerationParameters)_businessGroup.BeamGenerationParameters;
            // Built last because it takes every collaborator created above; the final argument is
            // a factory that returns ScopeWrapper.Empty.
            Formation = new ConventionalFormation(
                _businessGroup,
                _generationParameters,
                _aScanWindow,
                _dataFilteringConfiguration,
                _contextsAndGates,
                _rayTracingAccessor,
                probe,
                () => ScopeWrapper.Empty);

            Formation.BeamRegenerationRequested += OnBeamGeneratorRegenerationRequested;

            // The A-scan window starts observing the formation only once it is fully constructed.
            _aScanWindow.ObserveConventionalFormation(Formation);

            RegisterToBusinessGroupEvents();
        }

        public void Dispose()
        {
            // Unsubscribing first stops ray tracing changes from reaching the formation while its
            // collaborators are being disposed.
            UnregisterFromBusinessGroupEvents();

            _aScanWindow.Dispose();
            _dataFilteringConfiguration.Dispose();
            _contextsAndGates.Dispose();
            _rayTracingAccessor.Dispose();
        }

        /// <summary>
        /// A change is detected only when the group has swapped in a new parameters object; a
        /// mutation of the same instance leaves the formation untouched.
        /// </summary>
        private void UpdateNumericProperties()
        {
            var parameters = (IConventionalBeamGenerationParameters)_businessGroup.BeamGenerationParameters;
            if (!ReferenceEquals(_generationParameters, parameters))
            {
                _generationParameters = parameters;
                Formation.UpdateParameters(_generationParameters);
            }
        }

        #region Register Business Observed Values

        private void RegisterToBusinessGroupEvents()
        {
            _businessGroup.RayTracing.Lines.CollectionChanged += OnFormationChanged;
        }

        private void OnFormationChanged(object sender, EventArgs e)
        {
            UpdateNumericProperties();
        }
        
        private void UnregisterFromBusinessGroupEvents()
        {
            _businessGroup.RayTracing.Lines.CollectionChanged -= OnFormationChanged;
        }

        #endregion

        /// <summary>
        /// Recalculates from the cached parameters, so it uses the object last seen by
        /// UpdateNumericProperties or the constructor.
        /// </summary>
        private void OnBeamGeneratorRegenerationRequested(object sender, EventArgs e)
        {
            _businessGroup.CalculateAndConfigureBeams(_generationParameters, true);
        }

        /// <summary>
        /// Lets callers outside this class forward a gate collection change to the synchronized
        /// list.
        /// </summary>
        public void OnGateCollectionChanged()
        {
            _contextsAndGates.OnGateCollectionChanged();
        }
    }
}
