/*
 * Keeps a phased-array context group's beam-formation settings in step with the editable parameter
 * objects shown for the sectorial, linear, compound and custom formations. Changing the formation
 * type, or the ray-tracing lines, rebuilds the parameter set that matches the current type and
 * moves the change subscriptions onto it. An edit to a subscribed parameter set fires
 * TriggerBeamGeneration, which asks the business group to calculate and configure beams. If that
 * calculation throws TooMuchLawsException, the class rolls back to a snapshot taken just before
 * it. A pause scope lets the formations batch several edits into a single generation, and Dispose
 * unhooks and disposes everything it created or was handed.
 */
using System;
using BaseUtil.Net;
using BaseUtil.Net.Value;
using Minoza.BusinessCore;
using Minoza.BusinessCore.Exceptions;
using Minoza.BusinessCore.FocalLaws;
using Minoza.Model.Display;
using Minoza.Model.Display.RayTracing;
using Minoza.Model.Inspection;
using Minoza.Model.Layout.Configuration;
using Minoza.Model.Playback;
using Minoza.Model.Probe;
using Minoza.Model.UltrasoundTechnology.Gate;
using IGateCollection = Minoza.Model.UltrasoundTechnology.Gate.IGateCollection;

namespace Minoza.Model.UltrasoundTechnology.MultiElement
{
    internal sealed class PhasedArrayFormationSettings : IDisposable
    {
        /// <summary>
        /// Subscriptions are passed straight through to the synchronized context-and-gate list, so
        /// handlers are stored there and not in this class.
        /// </summary>
        public event Action IsGateEnabledChanged
        {
            add => _contextAndGates.IsEnabledChanged += value;
            remove => _contextAndGates.IsEnabledChanged -= value;
        }

        public SectorialFormation SectorialFormation { get; }
        public LinearFormation LinearFormation { get; }
        public CompoundFormation CompoundFormation { get; }
        public CustomFormation CustomFormation { get; }
        /// <summary>
        /// While false, TriggerBeamGeneration returns at once, so parameter edits are not turned
        /// into beam calculations; the pause scope below switches it.
        /// </summary>
        public bool IsBeamTriggeringGenerationActivated { get; set; }
        /// <summary>
        /// Passed unchanged to CalculateAndConfigureBeams on every generation.
        /// </summary>
        public bool IsDelayCalculationActivated { get; set; }
        internal IGateCollection InternalGates => _contextAndGates.Gates;

        /// <summary>
        /// One editable parameter set per formation family; whichever matches _formationType is
        /// rebuilt by UpdateFormationNumericProperties, and the others keep their last instance.
        /// </summary>
        private ISectorialBeamGenerationParameters _sectorialBeamGenerationParameters;
        private ILinearBeamGenerationParameters _linearBeamGenerationParameters;
        private ICompoundBeamGenerationParameters _compoundBeamGenerationParameters;
        private FormationType _formationType;

        private readonly IPhasedArrayConventionalContextGroup _businessGroup;
        private readonly IContextGroupBeamGenerationParametersFactory _groupParametersFactory;
        private readonly AScanWindow _aScanWindow;
        private readonly DataFilteringConfiguration _dataFilteringConfiguration;
        private readonly RayTracingAccessor _rayTracingAccessor;
        /// <summary>
        /// Not readonly because Dispose sets it to null, and that null is what makes a second
        /// Dispose call return early.
        /// </summary>
        private SynchronizedBusinessContextAndGateList _contextAndGates;

        public PhasedArrayFormationSettings(
            IPhasedArrayConventionalContextGroup businessGroup,
            IBeamGenerationParametersFactory defaultParameterFactory,
            IContextGroupBeamGenerationParametersFactory groupParameterFactory,
            Func<double> percentageModeGetter,
            Func<IVelocity> velocityGetter,
            AScanWindow aScanWindow,
            IInternalProbe probe,
            IPlaybackCommandManager playbackCommandManager,
            IBusinessPipelineConfigurator businessPipelineConfigurator,
            IInternalInspection inspection)
        {
            _businessGroup = businessGroup;
            // Starts from the formation type the business group already has, so the settings match
            // the group before any SetFormationType call.
            _formationType = _businessGroup.BeamFormationType.Value;
            _groupParametersFactory = groupParameterFactory;
            _aScanWindow = aScanWindow;
            // The gate factory gets delegates for percentage mode and velocity, so each call reads
            // the current values and not those at construction time.
            var modelGateFactory = new ModelGateFactory(percentageModeGetter, velocityGetter, aScanWindow.UltrasoundCorrectionType, aScanWindow.UltrasoundUnitType, playbackCommandManager);
            _contextAndGates = new SynchronizedBusinessContextAndGateList(_businessGroup, modelGateFactory, _aScanWindow, playbackCommandManager, businessPipelineConfigurator, inspection);
            _dataFilteringConfiguration = new DataFilteringConfiguration(_businessGroup, probe, percentageModeGetter);
            _rayTracingAccessor = new RayTracingAccessor(_businessGroup.RayTracing);
            // The default factory supplies starting parameter sets that the formations can bind
            // to; UpdateOnFormationChanged at the end of the constructor then replaces the one
            // matching the current type.
            _sectorialBeamGenerationParameters = defaultParameterFactory.CreateSectorialBeamGenerationParameters();
            SectorialFormation = new SectorialFormation(_businessGroup, _sectorialBeamGenerationParameters, _aScanWindow, 
                _dataFilteringConfiguration, _contextAndGates, _rayTracingAccessor, probe, GetPauseAutoBeamGenerationScopeWrapper);
            _linearBeamGenerationParameters = defaultParameterFactory.CreateLinearBeamGenerationParameters(FormationType.Linear);
            LinearFormation = new LinearFormation(_businessGroup, _linearBeamGenerationParameters, _aScanWindow, 
                _dataFilteringConfiguration, _contextAndGates, _rayTracingAccessor, probe, GetPauseAutoBeamGenerationScopeWrapper);
            _compoundBeamGenerationParameters = defaultParameterFactory.CreateCompoundBeamGenerationParameters();
            CompoundFormation = new CompoundFormation(_businessGroup, _compoundBeamGenerationParameters, _aScanWindow, 
                _dataFilteringConfiguration, _contextAndGates, _rayTracingAccessor, probe, GetPauseAutoBeamGenerationScopeWrapper);
            // CustomFormation gets no beam-generation parameter set, unlike the other three.
            CustomFormation = new CustomFormation(_businessGroup, _aScanWindow, _dataFilteringConfiguration, _contextAndGates, _rayTracingAccessor, probe, GetPauseAutoBeamGenerationScopeWrapper);

            // Both flags start true, so auto-generation is armed before the first parameter set is
            // subscribed in UpdateOnFormationChanged.
            IsBeamTriggeringGenerationActivated = true;
            IsDelayCalculationActivated = true;
            // This runs before the ray-tracing subscription and the current-context hook, so
            // building the initial parameter set cannot re-enter through those handlers.
            UpdateOnFormationChanged();
            RegisterToBusinessGroupEvents();
            _contextAndGates.UpdateFormationType(_formationType);
            _contextAndGates.InternalContextCollection.InternalContextSelector.CurrentContextChanged += OnCurrentContextChanged;
        }

        public void OnStateChanged(State state)
        {
            // CustomFormation is not given the state change; the gate list gets it last.
            SectorialFormation.OnStateChanged(state);
            LinearFormation.OnStateChanged(state);
            CompoundFormation.OnStateChanged(state);
            _contextAndGates.OnStateChanged(state);
        }

        public void OnUnitSystemChanged(UnitSystem unitSystem)
        {
            // Only the sectorial formation is told about unit-system changes.
            SectorialFormation.OnUnitSystemChanged(unitSystem);
        }

        private void OnCurrentContextChanged()
        {
            // Each of the four formations, Custom included, refreshes its view of the newly
            // selected context.
            SectorialFormation.UpdateCurrentContext();
            LinearFormation.UpdateCurrentContext();
            CompoundFormation.UpdateCurrentContext();
            CustomFormation.UpdateCurrentContext();
        }

        public void SetFormationType(FormationType formationType)
        {
            // Custom (laws from a law file) counts as accepted here although
            // GetEditingBeamGenerationParameters throws for it; callers that then trigger
            // generation in Custom mode get NotSupportedException.
            if (!IsFormationPhasedArray(formationType))
            {
                // The exception message is the rejected type's name; nothing is changed before
                // this check.
                throw new NotSupportedException(formationType.ToString());
            }
            
            // The field has to be set before UpdateOnFormationChanged, because
            // UpdateFormationNumericProperties switches on it to choose which parameter set to
            // rebuild.
            _formationType = formationType;
            _businessGroup.ConfigureBeamFormation(formationType);
            // In Custom mode A-scan synchronization is made read-only; every other phased-array
            // formation makes it editable again.
            _aScanWindow.SetAscanSynchronizationReadOnly(formationType == FormationType.Custom);
            UpdateOnFormationChanged();
            _contextAndGates.UpdateFormationType(_formationType);
        }

        /// <summary>
        /// Only these seven formation types are accepted; any other value makes SetFormationType
        /// throw.
        /// </summary>
        private static bool IsFormationPhasedArray(FormationType formationType)
        {
            return formationType == FormationType.Linear || formationType == FormationType.CouplingCheck || formationType == FormationType.LinearAtZero
                   || formationType == FormationType.Sectorial || formationType == FormationType.LateralSectorial || formationType == FormationType.Compound
                   || formationType == FormationType.Custom;
        }

        public void TriggerBeamGeneration()
        {
            if (!IsBeamTriggeringGenerationActivated) return;

            // This is read before the generator check, so an unsupported formation type throws
            // even when no generator is available.
            var currentBeamGenerationParameter = GetEditingBeamGenerationParameters();
            if (_businessGroup.IsGeneratorAvailable.Value)
            {
                // A snapshot built from the group's state before calculating; if the calculation
                // throws TooMuchLawsException, the editing parameters are rolled back to these
                // values.
                var parametersFromCurrentState = CreateBeamGenerationParametersFromCurrent(_formationType);

                try
                {
                    _businessGroup.CalculateAndConfigureBeams(currentBeamGenerationParameter, IsDelayCalculationActivated);
                }
                catch (TooMuchLawsException)
                {
                    // Only TooMuchLawsException is caught; any other exception from the
                    // calculation propagates with the editing parameters left as the user set
                    // them.
                    RestoreBeamGenerationParameters(parametersFromCurrentState);
                }
            }
        }

        private void RegisterToBusinessGroupEvents()
        {
            // A change to the ray-tracing lines is handled like a formation change, so the current
            // parameter set is rebuilt from the group.
            _businessGroup.RayTracing.Lines.CollectionChanged += OnFormationChanged;
        }

        private void OnFormationChanged(object sender, EventArgs e)
        {
            UpdateOnFormationChanged();
        }

        private void UnregisterFromBusinessGroupEvents()
        {
            _businessGroup.RayTracing.Lines.CollectionChanged -= OnFormationChanged;
        }

        private void UpdateOnFormationChanged()
        {
            UpdateFormationNumericProperties();
            // The gate list learns whether the formation is LinearAtZero on every rebuild, not
            // only when the type is set.
            _contextAndGates.SetIsLinearAtZero(_formationType == FormationType.LinearAtZero);
        }

        private void UpdateFormationNumericProperties()
        {
            // All subscriptions come off first, so an old parameter set that is about to be
            // disposed or replaced no longer fires OnBeamGeneratorParameterChanged; in Custom no
            // case matches, so the method ends with no parameter set subscribed.
            UnregisterFromAllEvents();
            switch (_formationType)
            {
                case FormationType.Sectorial:
                    // The old set is disposed only when it is a different instance from the
                    // group's current BeamGenerationParameters; when it is that same instance it
                    // is left undisposed.
                    if (!ReferenceEquals(_sectorialBeamGenerationParameters, _businessGroup.BeamGenerationParameters))
                    {
                        _sectorialBeamGenerationParameters.Dispose();
                    }

                    // The factory is pointed at this group before each create call, because it
                    // keeps the context group as state between calls.
                    _groupParametersFactory.SetContextGroup(_businessGroup);
                    _sectorialBeamGenerationParameters = _groupParametersFactory.CreateSectorialBeamGenerationParameters();
                    UpdateSectorialProperties();
                    break;

                case FormationType.LateralSectorial:
                    if (!ReferenceEquals(_sectorialBeamGenerationParameters, _businessGroup.BeamGenerationParameters))
                    {
                        _sectorialBeamGenerationParameters.Dispose();
                    }

                    _groupParametersFactory.SetContextGroup(_businessGroup);
                    // LateralSectorial reuses the sectorial field and the SectorialFormation, only
                    // with parameters from a different factory method.
                    _sectorialBeamGenerationParameters = _groupParametersFactory.CreateLateralSectorialBeamGenerationParameters();
                    UpdateSectorialProperties();
                    break;

                case FormationType.Linear:
                case FormationType.CouplingCheck:
                case FormationType.LinearAtZero:
                    if (!ReferenceEquals(_linearBeamGenerationParameters, _businessGroup.BeamGenerationParameters))
                    {
                        _linearBeamGenerationParameters.Dispose();
                    }

                    _groupParametersFactory.SetContextGroup(_businessGroup);
                    // One linear field serves Linear, CouplingCheck and LinearAtZero; the factory
                    // is given the exact type to tell them apart.
                    _linearBeamGenerationParameters = _groupParametersFactory.CreateLinearBeamGenerationParameters(_formationType);
                    UpdateLinearProperties(_businessGroup);
                    break;

                case FormationType.Compound:
                    if (!ReferenceEquals(_compoundBeamGenerationParameters, _businessGroup.BeamGenerationParameters))
                    {
                        _compoundBeamGenerationParameters.Dispose();
                    }

                    _groupParametersFactory.SetContextGroup(_businessGroup);
                    _compoundBeamGenerationParameters = _groupParametersFactory.CreateCompoundBeamGenerationParameters();
                    UpdateCompoundProperties();
                    break;
            }
        }

        /// <summary>
        /// The formation is handed its new parameters before the subscription is made, so the
        /// update itself cannot start beam generation.
        /// </summary>
        private void UpdateSectorialProperties()
        {
            UnregisterFromAllEvents();
            SectorialFormation.UpdateParameters(_sectorialBeamGenerationParameters);
            RegisterToSectorialEvents();
        }

        /// <summary>
        /// Unlike the sectorial and compound updates, the linear formation also receives the group
        /// itself.
        /// </summary>
        private void UpdateLinearProperties(IPhasedArrayConventionalContextGroup group)
        {
            UnregisterFromAllEvents();
            LinearFormation.UpdateParameters(_linearBeamGenerationParameters, group);
            RegisterToLinearEvents();
        }

        private void UpdateCompoundProperties()
        {
            UnregisterFromAllEvents();
            CompoundFormation.UpdateParameters(_compoundBeamGenerationParameters);
            RegisterToCompoundEvents();
        }

        /// <summary>
        /// Restore BeamGenParameters after BeamCalculation TooMuchLawException
        /// </summary>
        internal void RestoreBeamGenerationParameters(ICommonBeamGenerationParameters parameters)
        {
            // Only Linear, Sectorial, LateralSectorial and Compound snapshots can be restored; any
            // other BeamFormationType on the snapshot reaches the default branch and throws
            // InvalidOperationException.
            switch (parameters.BeamFormationType)
            {
                case FormationType.Linear:
                    // Unsubscribing first stops the value writes below from calling
                    // TriggerBeamGeneration again. For example, if LastElement = 64 had produced
                    // too many laws and the snapshot held 32, writing 32 back stays silent instead
                    // of starting a new calculation.
                    UnregisterFromLinearEvents();

                    var linearParam = (ILinearBeamGenerationParameters)parameters;
                    // Only first element, last element and element step are copied back; other
                    // linear values keep whatever they held when the calculation failed.
                    _linearBeamGenerationParameters.FirstElement.Value = linearParam.FirstElement.Value;
                    _linearBeamGenerationParameters.LastElement.Value = linearParam.LastElement.Value;
                    _linearBeamGenerationParameters.ElementStep.Value = linearParam.ElementStep.Value;

                    RegisterToLinearEvents();
                    break;

                case FormationType.Sectorial:
                case FormationType.LateralSectorial:
                    UnregisterFromSectorialEvents();

                    var sectorialParam = (ISectorialBeamGenerationParameters)parameters;
                    // For both sectorial types only the first angle, last angle and angle step are
                    // rolled back.
                    _sectorialBeamGenerationParameters.FirstBeamRefractedAngle.Value = sectorialParam.FirstBeamRefractedAngle.Value;
                    _sectorialBeamGenerationParameters.LastBeamRefractedAngle.Value = sectorialParam.LastBeamRefractedAngle.Value;
                    _sectorialBeamGenerationParameters.BeamRefractedAngleStep.Value = sectorialParam.BeamRefractedAngleStep.Value;

                    RegisterToSectorialEvents();
                    break;

                case FormationType.Compound:
                    UnregisterFromCompoundEvents();

                    var compoundParam = (ICompoundBeamGenerationParameters)parameters;
                    _compoundBeamGenerationParameters.FirstBeamRefractedAngle.Value = compoundParam.FirstBeamRefractedAngle.Value;
                    _compoundBeamGenerationParameters.LastBeamRefractedAngle.Value = compoundParam.LastBeamRefractedAngle.Value;
                    _compoundBeamGenerationParameters.BeamRefractedAngleStep.Value = compoundParam.BeamRefractedAngleStep.Value;

                    RegisterToCompoundEvents();
                    break;

                default:
                    throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// Builds a new parameter object from the group's current state, separate from the editing
        /// sets, so later edits to those sets do not alter the snapshot.
        /// </summary>
        private ICommonBeamGenerationParameters CreateBeamGenerationParametersFromCurrent(FormationType formationType)
        {
            _groupParametersFactory.SetContextGroup(_businessGroup);
            return _groupParametersFactory.CreatePaBeamGenerationParameters(formationType);
        }

        /// <summary>
        /// Maps the current type to the parameter set the user edits, using the same grouping as
        /// UpdateFormationNumericProperties; Custom and any other type throw NotSupportedException.
        /// </summary>
        private ICommonBeamGenerationParameters GetEditingBeamGenerationParameters()
        {
            switch (_formationType)
            {
                case FormationType.Linear:
                case FormationType.CouplingCheck:
                case FormationType.LinearAtZero: return _linearBeamGenerationParameters;
                case FormationType.Sectorial:
                case FormationType.LateralSectorial: return _sectorialBeamGenerationParameters;
                case FormationType.Compound: return _compoundBeamGenerationParameters;
                default: throw new NotSupportedException("Invalid configuration type.");
            }
        }

        /// <summary>
        /// Fired when the aperture or first element of the sectorial set changes, so listeners to
        /// LastElementBoundedValue are notified and re-read it.
        /// </summary>
        private void OnSectorialElementConfigurationChanged(object sender, EventArgs e)
        {
            SectorialFormation.LastElementBoundedValue.NotifyValuePropertyChanged();
        }

        //Remove events to avoid multiple trigger
        private void UnregisterFromSectorialEvents()
        {
            _sectorialBeamGenerationParameters.OnBeamGenerationParametersChanged -= OnBeamGeneratorParameterChanged;
            _sectorialBeamGenerationParameters.ElementAperture.ValueChanged -= OnSectorialElementConfigurationChanged;
            _sectorialBeamGenerationParameters.FirstElement.ValueChanged -= OnSectorialElementConfigurationChanged;
        }

        private void UnregisterFromLinearEvents()
        {
            _linearBeamGenerationParameters.OnBeamGenerationParametersChanged -= OnBeamGeneratorParameterChanged;
        }

        private void UnregisterFromCompoundEvents()
        {
            _compoundBeamGenerationParameters.OnBeamGenerationParametersChanged -= OnBeamGeneratorParameterChanged;
        }

        /// <summary>
        /// Used before each resubscription, so every handler stays attached at most once, whichever
        /// set was attached before.
        /// </summary>
        private void UnregisterFromAllEvents()
        {
            UnregisterFromSectorialEvents();
            UnregisterFromLinearEvents();
            UnregisterFromCompoundEvents();
        }

        /// <summary>
        /// Only the sectorial set also watches ElementAperture and FirstElement, which feed
        /// OnSectorialElementConfigurationChanged.
        /// </summary>
        private void RegisterToSectorialEvents()
        {
            _sectorialBeamGenerationParameters.OnBeamGenerationParametersChanged += OnBeamGeneratorParameterChanged;
            _sectorialBeamGenerationParameters.ElementAperture.ValueChanged += OnSectorialElementConfigurationChanged;
            _sectorialBeamGenerationParameters.FirstElement.ValueChanged += OnSectorialElementConfigurationChanged;
        }

        private void RegisterToLinearEvents()
        {
            _linearBeamGenerationParameters.OnBeamGenerationParametersChanged += OnBeamGeneratorParameterChanged;
        }

        private void RegisterToCompoundEvents()
        {
            _compoundBeamGenerationParameters.OnBeamGenerationParametersChanged += OnBeamGeneratorParameterChanged;
        }

        private void OnBeamGeneratorParameterChanged()
        {
            // auto trigger generation after any parameters have changed
            TriggerBeamGeneration();
        }

        public void Dispose()
        {
            // A null gate list means Dispose has already run, so a second call does nothing.
            if (_contextAndGates == null) return;
            // Handlers come off before the parameter sets and formations are disposed, so disposal
            // cannot fire a generation on half-released objects.
            UnregisterFromBusinessGroupEvents();
            UnregisterFromAllEvents();
            _contextAndGates.InternalContextCollection.InternalContextSelector.CurrentContextChanged -= OnCurrentContextChanged;
            // Unlike the rebuild path, these sets are disposed without checking whether the group
            // still holds the same instance.
            _sectorialBeamGenerationParameters?.Dispose();
            _linearBeamGenerationParameters?.Dispose();
            _compoundBeamGenerationParameters?.Dispose();
            SectorialFormation.Dispose();
            LinearFormation.Dispose();
            CompoundFormation.Dispose();
            CustomFormation.Dispose();
            _dataFilteringConfiguration.Dispose();
            _contextAndGates?.Dispose();
            _contextAndGates = null;
            _rayTracingAccessor.Dispose();
            // The A-scan window was passed in by the caller, yet it is disposed here along with
            // everything this class created.
            _aScanWindow?.Dispose();
        }

        /// <summary>
        /// The first action turns auto-generation off and the second turns it back on and then
        /// calls TriggerBeamGeneration once. For example, three parameter edits made between them
        /// cause one calculation instead of three.
        /// </summary>
        internal ScopeWrapper GetPauseAutoBeamGenerationScopeWrapper()
        {
            return new ScopeWrapper(() => IsBeamTriggeringGenerationActivated = false, () =>
            {
                IsBeamTriggeringGenerationActivated = true;
                TriggerBeamGeneration();
            });
        }

        public void OnGateCollectionChanged()
        {
            // Passed straight to the gate list; this class keeps no gate state of its own.
            _contextAndGates.OnGateCollectionChanged();
        }
    }
}
