/*
 * Keeps one inspection group's formation settings in line with its business context group, probe,
 * wedge, skew angle and specimen. The group's technology and beam formation type decide which of
 * three settings objects exists (phased array, conventional or total focusing method). That
 * object's formation is published through exactly one of the typed read-only properties, and the
 * others stay null. Changing Type runs SetFormationType under a shared notification lock and can
 * ask the owner to switch business groups. SetBusinessGroup then tears down the settings object
 * and builds a new one for the new group. Probe, wedge, skew, receiver and multigroup events
 * recompute which formation types the user may choose.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Extensions;
using BaseUtil.Net.Lock;
using BaseUtil.Net.Math;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;
using Minoza.BusinessCore;
using Minoza.BusinessCore.Capabilities;
using Minoza.BusinessCore.FocalLaws;
using Minoza.BusinessCore.FullMatrixCapture;
using Minoza.BusinessCore.PhasedArray;
using Minoza.BusinessCore.Specimen;
using Minoza.Model.Diagnostic;
using Minoza.Model.Display;
using Minoza.Model.Inspection;
using Minoza.Model.Layout.Configuration;
using Minoza.Model.Playback;
using Minoza.Model.Position;
using Minoza.Model.Probe;
using Minoza.Model.Setup;
using Minoza.Model.Specimen;
using Minoza.Model.Tool;
using Minoza.Model.UltrasoundTechnology.Gate;
using Minoza.Model.UltrasoundTechnology.MultiElement;
using Minoza.Model.UltrasoundTechnology.SingleElement;
using Minoza.Model.UltrasoundTechnology.TotalFocusingMethod;
using TfmFormationSettings = Minoza.Model.UltrasoundTechnology.TotalFocusingMethod.FormationSettings;
using ISpecimen = Minoza.BusinessCore.Specimen.ISpecimen;
using IPhasedArrayTechnology = Minoza.BusinessCore.PhasedArray.IPhasedArrayTechnology;

namespace Minoza.Model.UltrasoundTechnology
{
    /*
     * Class to hold all immediate fields and properties of group,
     * which relative to UT Settings and can be changed depend on formation type.
     * The call of SetBusinessGroup method destroys all fields, which specific to current formation type
     * and create new ones according to new business group.
     */
    internal sealed class FormationSettings : IInternalFormationSettings, IDisposable
    {
        /// <summary>
        /// Main gate (ID 1) threshold that SetGatesDefaultParameters applies after a switch to
        /// CouplingCheck.
        /// </summary>
        private const int CouplingCheckGateDefaultThreshold = 40;
        /// <summary>
        /// Main gate threshold that SetGatesDefaultParameters applies after a switch to any
        /// formation type other than CouplingCheck or TotalFocusingMethod.
        /// </summary>
        private const int UltrasoundFormationGateADefaultThreshold = 25;

        private readonly IPhasedArrayTechnology _phasedArrayTechnology;
        private readonly IFullMatrixCaptureTechnology _fullMatrixCaptureTechnology;
        private readonly IObservableValue<ISpecimen> _specimen;
        private readonly Func<double> _percentageModeGetter;
        private readonly Func<IVelocity> _velocityGetter;
        private readonly IInternalProbeAssembly _probeAssembly;
        private readonly IInternalProbe _probe;
        /// <summary>
        /// Called with the current group ID and the requested type when a type change moves between
        /// the phased array, conventional and TFM families.
        /// </summary>
        private readonly Action<uint, FormationType> _businessGroupChangeDelegate;
        private readonly Func<uint> _getConnectorsInUseQuantity;
        private readonly IPlaybackCommandManager _playbackCommandManager;
        private readonly IBusinessPipelineConfigurator _businessPipelineConfigurator;
        /// <summary>
        /// Backing value behind Type: it reads _currentFormationType, writes through
        /// SetFormationType, and takes its choices from _availableFormationChoices.
        /// </summary>
        private readonly ChoiceValue<FormationType> _formationChoiceValue;
        private readonly ChoiceProperty<FormationType> _type;
        private readonly IObservableValue<bool> _isMultigroup;
        /// <summary>
        /// Choices offered for Type, rebuilt by UpdateAvailableFormationChoices; its count also
        /// drives IsFormationTypeReadOnly.
        /// </summary>
        private readonly ObservableList<FormationType> _availableFormationChoices;
        private readonly ValueProperty<ISectorialFormation> _sectorial;
        private readonly ValueProperty<ILinearFormation> _linear;
        private readonly ValueProperty<ICompoundFormation> _compound;
        private readonly ValueProperty<ICustomFormation> _custom;
        private readonly ValueProperty<IConventionalFormation> _conventional;
        private readonly ValueProperty<IInternalTfmFormation> _totalFocusingMethod;
        private readonly ValueProperty<IContextCollection> _contexts;
        private readonly ValueProperty<IUltrasoundFormation> _formation;
        /// <summary>
        /// Shared by Type and by every formation and context property built here; SetFormationType
        /// holds it for the whole switch, so those property updates happen inside one locked scope.
        /// </summary>
        private readonly NotificationLock _formationLock;
        private readonly IInternalInspection _inspection;
        /// <summary>
        /// Final permission check used by every Add* helper; it gets the candidate type, the probe
        /// and the current business group.
        /// </summary>
        private readonly Func<FormationType, IInternalProbe, IContextGroup, bool> _canChangeFormationTypeTo;
        private readonly bool _allowMultipleLinearAtZeroGroups;
        private readonly bool _allowCustomLawFormations;
        /// <summary>
        /// Mirrors the group's own flag for phased array and conventional groups. It is null for
        /// TFM groups, and is rebuilt with each settings object.
        /// </summary>
        private ValueProperty<bool> _areDelaysAdjustedForInstrumentLimitations;
        /// <summary>
        /// Probe configuration seen at the last probe change, so AdjustCurrentFormationType can
        /// tell which configuration the probe is leaving.
        /// </summary>
        private ProbeConfigurationType _lastProbeConfigurationType;
        /// <summary>
        /// Replaced only by SetBusinessGroup; every cast in this class assumes its concrete
        /// interface matches _currentFormationType's family.
        /// </summary>
        private IContextGroup _businessGroup;
        /// <summary>
        /// Kept so the position can be re-applied whenever InitializeFormation creates a fresh TFM
        /// settings object.
        /// </summary>
        private Position.Position _indexPosition;
        /// <summary>
        /// Type that was current before the last SetFormationType; SetBusinessGroup uses it to
        /// clear the previously published property.
        /// </summary>
        private FormationType _lastFormationType;
        private FormationType _currentFormationType;
        /// <summary>
        /// At most one of these three settings fields is created by any single InitializeFormation
        /// call, chosen by the group's formation type.
        /// </summary>
        private PhasedArrayFormationSettings _phasedArraySettings;
        private ConventionalFormationSettings _conventionalSettings;
        private TfmFormationSettings _totalFocusingMethodSettings;

        public event EventHandler<FormationTypeEventArgs> FormationTypeChanging;

        /// <summary>
        /// Forwards subscriptions to whichever of the phased array or conventional settings exist
        /// at that moment. Settings objects created later by SetBusinessGroup start without these
        /// handlers.
        /// </summary>
        public event Action IsGateEnabledChanged
        {
            add
            {
                if (_phasedArraySettings != null)
                {
                    _phasedArraySettings.IsGateEnabledChanged += value;
                }

                if (_conventionalSettings != null)
                {
                    _conventionalSettings.IsGateEnabledChanged += value;
                }
            }
            remove
            {
                if (_phasedArraySettings != null)
                {
                    _phasedArraySettings.IsGateEnabledChanged -= value;
                }

                if (_conventionalSettings != null)
                {
                    _conventionalSettings.IsGateEnabledChanged -= value;
                }
            }
        }

        public IChoiceProperty<FormationType> Type => _type;
        public IReadOnlyValueProperty<ISectorialFormation> Sectorial => _sectorial;
        public IReadOnlyValueProperty<ILinearFormation> Linear => _linear;
        public IReadOnlyValueProperty<ICompoundFormation> Compound => _compound;
        public IReadOnlyValueProperty<ICustomFormation> Custom => _custom;
        public IReadOnlyValueProperty<IConventionalFormation> Conventional => _conventional;

        /// <summary>
        /// Same backing property as InternalTfmFormation, exposed under the public TFM formation
        /// interface.
        /// </summary>
        public IReadOnlyValueProperty<Minoza.Model.UltrasoundTechnology.TotalFocusingMethod.ITotalFocusingMethodFormation> TotalFocusingMethod =>
            _totalFocusingMethod;

        public IReadOnlyValueProperty<IInternalTfmFormation> InternalTfmFormation => _totalFocusingMethod;
        public IValueProperty<IContextCollection> Contexts => _contexts;
        public IValueProperty<IUltrasoundFormation> UltrasoundFormation => _formation;
        public IValueProperty<bool> AreDelaysAdjustedForInstrumentLimitations => _areDelaysAdjustedForInstrumentLimitations;
        /// <summary>
        /// Null when the business group is not a phased array or conventional group, for example a
        /// TFM group.
        /// </summary>
        public IList<DelayCalculatorError> CalculationBeamErrors => (_businessGroup as IPhasedArrayConventionalContextGroup)?.CalculationBeamErrors;

        public FormationSettings(
            IPhasedArrayTechnology phasedArrayTechnology,
            IFullMatrixCaptureTechnology fullMatrixCaptureTechnology,
            IObservableValue<ISpecimen> specimen,
            IContextGroup businessGroup,
            Func<double> percentageModeGetter,
            Func<IVelocity> velocityGetter,
            UltrasoundCorrectionType correctionType,
            UltrasoundUnitType unitType,
            IInternalProbeAssembly probeAssembly,
            IObservableValue<bool> isMultigroup,
            Action<uint, FormationType> businessGroupChangeHandler,
            Func<uint> getConnectorsInUseQuantity,
            IPlaybackCommandManager playbackCommandManager,
            IBusinessPipelineConfigurator businessPipelineConfigurator,
            IInternalInspection inspection,
            Func<FormationType, IInternalProbe, IContextGroup, bool> canChangeFormationTypeTo,
            ISoftwareCapabilities softwareCapabilities)
        {
            // Only these two arguments are checked up front; the others are dereferenced directly
            // during construction.
            playbackCommandManager.ThrowIfNull(nameof(playbackCommandManager));
            canChangeFormationTypeTo.ThrowIfNull(nameof(canChangeFormationTypeTo));

            _phasedArrayTechnology = phasedArrayTechnology;
            _fullMatrixCaptureTechnology = fullMatrixCaptureTechnology;
            _specimen = specimen;
            _inspection = inspection;
            _percentageModeGetter = percentageModeGetter;
            _velocityGetter = velocityGetter;
            _probeAssembly = probeAssembly;
            // All probe-specific reads in this class (transducer, wedge, orientation,
            // configuration) go through the assembly's pulser.
            _probe = probeAssembly.InternalPulser;
            _businessGroupChangeDelegate = businessGroupChangeHandler;
            _getConnectorsInUseQuantity = getConnectorsInUseQuantity;
            _playbackCommandManager = playbackCommandManager;
            _businessPipelineConfigurator = businessPipelineConfigurator;
            _canChangeFormationTypeTo = canChangeFormationTypeTo;
            _businessGroup = businessGroup;
            _isMultigroup = isMultigroup;
            _formationLock = new NotificationLock(NotificationLockProvider.Instance.PropertyChangedLock);
            _allowMultipleLinearAtZeroGroups = softwareCapabilities.AllowMultipleLinearAtZeroGroups;
            _allowCustomLawFormations = softwareCapabilities.AllowCustomLawFormations;

            // Must run before the typed properties are built, because their initializers read the
            // settings object this call creates.
            InitializeFormation(GetFormationType(_businessGroup), correctionType, unitType);

            // The list has to exist before UpdateAvailableFormationChoices fills it, and before
            // the choice value below takes it as its external item source.
            _availableFormationChoices = new LocalObservableList<FormationType>();
            UpdateAvailableFormationChoices();

            _isMultigroup.ValueChanged += MultigroupValueChanged;

            _formationChoiceValue = ValueBuilderPool.Instance.GetChoiceValueBuilderInstance<FormationType>(DiagnosticSingleton.HandlePropertyLogging)
                                                          .SetAvailableItemsExternal(_availableFormationChoices)
                                                          .SetValue(() => _currentFormationType, SetFormationType)
                                                          .SetReadOnly(IsFormationTypeReadOnly)
                                                          .BuildResult(nameof(_formationChoiceValue));
            // Starts equal to the initial type, so a first UpdateFormation driven by
            // SetBusinessGroup clears the property of the type created here.
            _lastFormationType = _currentFormationType;

            // Type is built before the typed formation properties, since their initializers read
            // Type.Value to decide which one gets a non-null formation.
            using (BuilderUtils.CreateChoicePropertyBuilder<FormationType>(out var typeBuilder, _formationLock))
            {
                _type = typeBuilder.SetSourceValue(_formationChoiceValue)
                                   .BuildResult($"{nameof(Type)}_Group{_businessGroup.ID}");
                _type.UpdateDebugInformation(GetType().FullName);
            }

            _sectorial = InitializeSectorialProperty();
            _linear = InitializeLinearProperty();
            _compound = InitializeCompoundProperty();
            _custom = InitializeCustomProperty();
            _conventional = InitializeConventionalProperty();
            _totalFocusingMethod = InitializeTfmProperty();

            // GetCurrentContextsOrNull reads the typed properties just built above, so this
            // ordering is required; for a TFM group it yields null.
            using (BuilderUtils.CreateLocalValuePropertyBuilder<IContextCollection>(out var contextsBuilder, _formationLock))
            {
                _contexts = contextsBuilder.SetValue(GetCurrentContextsOrNull())
                                           .SetReadOnly(true)
                                           .BuildResult(nameof(Contexts));
            }

            using (BuilderUtils.CreateLocalValuePropertyBuilder<IUltrasoundFormation>(out var formationBuilder, _formationLock))
            {
                _formation = formationBuilder.SetValue(GetInternalUltrasoundFormation())
                                             .SetReadOnly(true)
                                             .BuildResult(nameof(Contexts));
            }

            // Recorded after construction so the first probe change can compare against the
            // configuration in place at startup.
            _lastProbeConfigurationType = _probe.ConfiguredTransducer.Value.ProbeKey.ProbeConfigurationType;
            RegisterFormationEvents();

            _probe.ProbeWedgeChanged += OnProbeWedgeChanged;
            _probeAssembly.HasReceiverChanged += OnProbeAssemblyHasReceiverChanged;
            _probeAssembly.MechanicalSettings.SkewAngleChanged += OnSkewAngleChanged;
            _specimen.ValueChanged += OnSpecimenChanged;
            // Initial skew angle set follows the starting type; after that, UpdateFormation resets
            // it only when support for 0 and 180 degrees differs between the old and new types.
            _probeAssembly.MechanicalSettings.ResetAvailableSkewAngles(_currentFormationType.IsSupportingSkewAngle0And180());
        }

        /// <summary>
        /// Type is read-only when there is at most one choice, except when the current type is TFM
        /// and the TFM technology supports phase coherence. Example: choices [Conventional] on a
        /// conventional group give true; choices [TotalFocusingMethod] with coherence supported
        /// give false.
        /// </summary>
        private bool IsFormationTypeReadOnly()
        {
            bool isGroupFormationTfm = _currentFormationType == FormationType.TotalFocusingMethod;
            bool isPhaseCoherenceThresholdEnabled = ((ITfmTechnology)_fullMatrixCaptureTechnology).IsPhaseCoherenceSupported;
            bool isTfmOrCoherenceEnabled = isGroupFormationTfm && isPhaseCoherenceThresholdEnabled;

            return _availableFormationChoices.Count <= 1 && !isTfmOrCoherenceEnabled;
        }

        private void OnWedgeChanged()
        {
            UpdateAvailableFormationChoices();
        }

        /// <summary>
        /// A single probe event can report a transducer and a wedge change together; both handlers
        /// then run, transducer first.
        /// </summary>
        private void OnProbeWedgeChanged(bool transducerChanged, bool wedgeChanged)
        {
            if (transducerChanged)
            {
                OnProbeChanged();
            }

            if (wedgeChanged)
            {
                OnWedgeChanged();
            }
        }

        /// <summary>
        /// Order matters: choices are rebuilt for the new transducer first, then the type may be
        /// forced, and only after that is the new configuration stored as the last one.
        /// </summary>
        private void OnProbeChanged()
        {
            UpdateAvailableFormationChoices();

            ProbeConfigurationType newProbeConfigurationType = _probe.ConfiguredTransducer.Value.ProbeKey.ProbeConfigurationType;

            AdjustCurrentFormationType(newProbeConfigurationType);

            _lastProbeConfigurationType = newProbeConfigurationType;

            // DualLinearCorrosion locks first element, last element and aperture.
            // SingleMatrixArray locks only the last element. Any other configuration unlocks all
            // three. Only the concrete NumericProperty<int> instances are touched.
            bool isFirstElementReadOnly = _probe.ProbeConfiguration == ProbeConfigurationType.DualLinearCorrosion;

            bool isLastElementReadOnly = isFirstElementReadOnly ||
                                         _probe.ProbeConfiguration == ProbeConfigurationType.SingleMatrixArray;

            if (Sectorial.Value != null)
            {
                if (Sectorial.Value.FirstElement is NumericProperty<int> firstElementRangeProperty)
                {
                    firstElementRangeProperty.IsReadOnly = isFirstElementReadOnly;
                }

                if (Sectorial.Value.LastElement is NumericProperty<int> lastElementRangeProperty)
                {
                    lastElementRangeProperty.IsReadOnly = isLastElementReadOnly;
                }

                if (Sectorial.Value.ElementAperture is NumericProperty<int> apertureProperty)
                {
                    apertureProperty.IsReadOnly = isFirstElementReadOnly;
                }
            }

            // The choice list may have changed size, so listeners re-query
            // IsFormationTypeReadOnly.
            _formationChoiceValue.NotifyReadOnlyPropertyChanged();
        }

        private void OnProbeAssemblyHasReceiverChanged()
        {
            UpdateAvailableFormationChoices();
        }

        private void OnSkewAngleChanged()
        {
            UpdateAvailableFormationChoices();
        }

        /// <summary>
        /// Only a TFM formation depends on the specimen here, and only for its available wave type
        /// sets.
        /// </summary>
        private void OnSpecimenChanged(object sender, EventArgs e)
        {
            if (IsTotalFocusingMethodFormation(_currentFormationType))
            {
                _totalFocusingMethod.Value.UpdateAvailableWaveTypeSets();
            }
        }

        /// <summary>
        /// Leaving DualLinearCorrosion for any other configuration forces Sectorial through the
        /// choice value, whose setter is SetFormationType. Example: DualLinearCorrosion →
        /// SingleLinearArray switches to Sectorial; SingleLinearArray → DualLinearCorrosion changes
        /// nothing here.
        /// </summary>
        private void AdjustCurrentFormationType(ProbeConfigurationType newProbeConfigurationType)
        {
            bool changedFromChannel1Only = _lastProbeConfigurationType != newProbeConfigurationType &&
                                           _lastProbeConfigurationType == ProbeConfigurationType.DualLinearCorrosion;
            if (changedFromChannel1Only)
            {
                _formationChoiceValue.SetValue(FormationType.Sectorial);
            }
        }

        /// <summary>
        /// Null setups are ignored. For a Custom type only the law file name is applied, with null
        /// turned into an empty name. For Conventional the two TOFD distances stored in micrometres
        /// are converted to each property's current unit. Every other type ignores the setup.
        /// </summary>
        public void ApplySetup(FormationSetup formationSetup)
        {
            if (formationSetup == null)
            {
                return;
            }

            if (_currentFormationType == FormationType.Custom)
            {
                _custom.Value.SetFileName(formationSetup.CustomFormationLawFileName ?? "");
                return;
            }

            if (!IsConventionalFormation(_currentFormationType))
            {
                return;
            }

            INumericProperty<double> entryPointDistance = _conventional?.Value?.TofdTargetEntryPointDistance;
            if (entryPointDistance != null)
            {
                entryPointDistance.Value = UnitUtils.Convert(formationSetup.TofdTargetEntryPointDistance, UnitType.Micrometer, entryPointDistance.Unit);
            }

            INumericProperty<double> backwallDistance = _conventional?.Value?.TofdTargetBackwallDistance;
            if (backwallDistance != null)
            {
                backwallDistance.Value = UnitUtils.Convert(formationSetup.TofdTargetBackwallDistance, UnitType.Micrometer, backwallDistance.Unit);
            }
        }

        /// <summary>
        /// Mirror of ApplySetup. It returns null for TFM and for every phased array type except
        /// Custom. A missing TOFD property is stored as 0, and present values are converted back to
        /// micrometres. Example: 12.5 mm becomes 12500.
        /// </summary>
        public FormationSetup ExtractSetup()
        {
            if (_currentFormationType == FormationType.Custom)
            {
                return new()
                {
                    CustomFormationLawFileName = _custom.Value.LawFilename.Value,
                };
            }

            if (!IsConventionalFormation(_currentFormationType))
            {
                return null;
            }

            INumericProperty<double> entryPointDistance = _conventional?.Value?.TofdTargetEntryPointDistance;
            INumericProperty<double> backwallDistance = _conventional?.Value?.TofdTargetBackwallDistance;

            return new()
            {
                TofdTargetEntryPointDistance = entryPointDistance != null
                    ? UnitUtils.Convert(entryPointDistance.Value, entryPointDistance.Unit, UnitType.Micrometer)
                    : 0,
                TofdTargetBackwallDistance = backwallDistance != null
                    ? UnitUtils.Convert(backwallDistance.Value, backwallDistance.Unit, UnitType.Micrometer)
                    : 0
            };
        }

        /// <summary>
        /// Event handlers are detached first so that no callback reaches a half-disposed object.
        /// The formation-specific settings go next, then the properties. The shared lock is
        /// disposed last because the properties were built with it.
        /// </summary>
        public void Dispose()
        {
            _probe.ProbeWedgeChanged -= OnProbeWedgeChanged;
            _probeAssembly.HasReceiverChanged -= OnProbeAssemblyHasReceiverChanged;
            _probeAssembly.MechanicalSettings.SkewAngleChanged -= OnSkewAngleChanged;
            _specimen.ValueChanged -= OnSpecimenChanged;

            _isMultigroup.ValueChanged -= MultigroupValueChanged;

            UnregisterFormationEvents();

            _phasedArraySettings?.Dispose();
            _phasedArraySettings = null;

            _conventionalSettings?.Dispose();
            _conventionalSettings = null;

            _totalFocusingMethodSettings?.Dispose();
            _areDelaysAdjustedForInstrumentLimitations?.Dispose();
            _areDelaysAdjustedForInstrumentLimitations = null;

            _formationChoiceValue.Dispose();
            _type.Dispose();

            _contexts.Dispose();
            _formation.Dispose();

            _sectorial.Dispose();
            _linear.Dispose();
            _compound.Dispose();
            _custom.Dispose();
            _totalFocusingMethod.Dispose();
            _conventional.Dispose();

            _formationLock.Dispose();
        }

        /// <summary>
        /// Stores the position before applying it, so that it survives a later SetBusinessGroup
        /// that re-creates the TFM settings.
        /// </summary>
        public void SetIndexPosition(Position.Position indexPosition)
        {
            _indexPosition = indexPosition;
            UpdateFormationIndexPosition();
        }

        /// <summary>
        /// Only the TFM formation takes an index position; nothing happens until both the TFM
        /// settings and a position exist.
        /// </summary>
        private void UpdateFormationIndexPosition()
        {
            if (_totalFocusingMethodSettings != null && _indexPosition != null)
            {
                _totalFocusingMethodSettings.Formation.SetIndexPosition(_indexPosition);
            }
        }

        /// <summary>
        /// True only for a Conventional type whose conventional formation uses the TOFD inspection
        /// technique; a null formation yields false.
        /// </summary>
        public bool IsFormationTofd()
        {
            return Type.Value == FormationType.Conventional &&
                   Conventional.Value?.InspectionTechnique.Value == Minoza.Model.UltrasoundTechnology.SingleElement.InspectionTechnique.Tofd;
        }

        public void UpdateAvailableFormationTypes()
        {
            UpdateAvailableFormationChoices();
        }

        public void OnUnitSystemChanged(UnitSystem unitSystem)
        {
            _phasedArraySettings?.OnUnitSystemChanged(unitSystem);
        }

        /// <summary>
        /// Both are forwarded; for each the null-conditional makes it a no-op when that family's
        /// settings do not exist.
        /// </summary>
        public void OnStateChanged(State state)
        {
            _phasedArraySettings?.OnStateChanged(state);
            _totalFocusingMethodSettings?.Formation?.OnStateChanged(state);
        }

        public void OnBusinessGatesCollectionChanged()
        {
            _phasedArraySettings?.OnGateCollectionChanged();
            _conventionalSettings?.OnGateCollectionChanged();
        }

        /// <summary>
        /// Does nothing when there are no errors or the group is TFM. Beams are recalculated only
        /// when the recorded errors include UnknownCalculatorError. Other error kinds alone leave
        /// the beams as they are.
        /// </summary>
        public void EnsureDelayCalculationIsUpdated()
        {
            if (CalculationBeamErrors == null || CalculationBeamErrors.Count == 0)
            {
                return;
            }

            if (CalculationBeamErrors.Contains(DelayCalculatorError.UnknownCalculatorError))
            {
                ((IPhasedArrayConventionalContextGroup)_businessGroup)?.CalculateAndConfigureBeams(true, true);
            }
        }

        /// <summary>
        /// Built from the group's own value as its source, so this property tracks the group rather
        /// than holding a copy set here.
        /// </summary>
        private void InitializeAreDelaysAdjustedForInstrumentLimitations()
        {
            if (_businessGroup is IPhasedArrayConventionalContextGroup phasedArrayConventionalGroup)
            {
                _areDelaysAdjustedForInstrumentLimitations = PropertyBuilderPool.Instance.GetValuePropertyBuilderInstance<bool>()
                                                                         .SetSourceValue(phasedArrayConventionalGroup.AreDelaysAdjustedForInstrumentLimitations)
                                                                         .BuildResult();
            }
            else
            {
                _areDelaysAdjustedForInstrumentLimitations = null;
            }
        }

        /// <summary>
        /// Runs entirely inside the formation lock, with context index synchronization turned off
        /// until the end. The owner hears about a family change first, then the formation is
        /// swapped. The contexts and formation properties are republished before
        /// FormationTypeChanging fires, so subscribers see the new state. Gate defaults and gate
        /// sync flags are reapplied last.
        /// </summary>
        private void SetFormationType(FormationType newFormationType)
        {
            using (_formationLock.GetLockedScope())
            {
                _lastFormationType = _currentFormationType;
                _inspection.DisableContextIndexSynchronization();

                // Example: Sectorial → Linear stays within the phased array family and calls
                // nothing; Sectorial → TotalFocusingMethod or Conventional → Sectorial invokes the
                // owner with the group ID.
                if (NeedChangeBusinessGroup(_lastFormationType, newFormationType))
                {
                    _businessGroupChangeDelegate.Invoke(_businessGroup.ID, newFormationType);
                }

                ChangeFormation(newFormationType);

                _contexts.ObservableValue.Value = GetCurrentContextsOrNull();
                _formation.ObservableValue.Value = GetInternalUltrasoundFormation();

                FormationTypeChanging?.Invoke(this, new FormationTypeEventArgs(_currentFormationType, _lastFormationType));

                SetGatesDefaultParameters();
                SetGateSynchronizationReadOnlyState();
                _inspection.EnableContextIndexSynchronization();
            }
        }

        /// <summary>
        /// A request for the current type returns before anything is published or reset. The phased
        /// array settings are told the new type only for phased array types, and they must already
        /// exist at that point.
        /// </summary>
        private void ChangeFormation(FormationType newFormationType)
        {
            if (_currentFormationType == newFormationType)
            {
                return;
            }

            FormationType oldFormationType = _currentFormationType;
            _currentFormationType = newFormationType;
            UpdateFormation(oldFormationType, newFormationType);

            if (IsPhasedArrayFormation(_currentFormationType))
            {
                _phasedArraySettings.SetFormationType(_currentFormationType);
            }
        }

        /// <summary>
        /// Only the main gate (ID 1) is touched, and only while it is enabled; First throws when no
        /// gate has that ID. TFM is skipped because GetInternalUltrasoundFormation returns null for
        /// it.
        /// </summary>
        private void SetGatesDefaultParameters()
        {
            if (_currentFormationType == FormationType.TotalFocusingMethod)
            {
                return;
            }

            IInternalGate mainGate = GetInternalUltrasoundFormation().ContextsAndGates.Gates.First(g => g.ID == 1);
            if (!mainGate.IsEnabled.Value)
            {
                return;
            }

            mainGate.Threshold.Value = (_currentFormationType == FormationType.CouplingCheck) ? CouplingCheckGateDefaultThreshold : UltrasoundFormationGateADefaultThreshold;
        }

        /// <summary>
        /// Synchronization type is editable only for LinearAtZero; every other non-TFM type makes
        /// it read-only on all gates.
        /// </summary>
        private void SetGateSynchronizationReadOnlyState()
        {
            if (_currentFormationType == FormationType.TotalFocusingMethod)
            {
                return;
            }

            foreach (IInternalGate gate in GetInternalUltrasoundFormation().ContextsAndGates.Gates)
            {
                gate.SetSynchronizationTypeReadOnly(_currentFormationType != FormationType.LinearAtZero);
            }
        }

        /// <summary>
        /// Clearing the old property before publishing the new one keeps at most one typed property
        /// non-null. Skew angle choices are reset only when 0/180-degree support differs between
        /// the two types.
        /// </summary>
        private void UpdateFormation(FormationType oldFormationType, FormationType newFormationType)
        {
            ResetOldFormation(oldFormationType);
            SetNewFormation(newFormationType);
            bool newFormationSupportSkewAngle0And180 = newFormationType.IsSupportingSkewAngle0And180();
            if (newFormationSupportSkewAngle0And180 != oldFormationType.IsSupportingSkewAngle0And180())
            {
                _probeAssembly.MechanicalSettings.ResetAvailableSkewAngles(newFormationSupportSkewAngle0And180);
            }
        }

        /// <summary>
        /// Linear, CouplingCheck and LinearAtZero share the linear property, and Sectorial and
        /// LateralSectorial share the sectorial one. Each case reads the settings object for its
        /// family, so that object must already exist. TFM settings may be absent, which publishes
        /// null.
        /// </summary>
        private void SetNewFormation(FormationType newFormationType)
        {
            switch (newFormationType)
            {
                case FormationType.Conventional:
                    _conventional.ObservableValue.Value = _conventionalSettings.Formation;
                    break;
                case FormationType.CouplingCheck:
                case FormationType.Linear:
                case FormationType.LinearAtZero:
                    _linear.ObservableValue.Value = _phasedArraySettings.LinearFormation;
                    break;
                case FormationType.Sectorial:
                case FormationType.LateralSectorial:
                    _sectorial.ObservableValue.Value = _phasedArraySettings.SectorialFormation;
                    break;
                case FormationType.Compound:
                    _compound.ObservableValue.Value = _phasedArraySettings.CompoundFormation;
                    break;
                case FormationType.Custom:
                    _custom.ObservableValue.Value = _phasedArraySettings.CustomFormation;
                    break;
                case FormationType.TotalFocusingMethod:
                    _totalFocusingMethod.ObservableValue.Value = _totalFocusingMethodSettings?.Formation;
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(newFormationType));
            }
        }

        /// <summary>
        /// Uses the same type-to-property mapping as SetNewFormation, so that the property
        /// published for the old type is the one cleared.
        /// </summary>
        private void ResetOldFormation(FormationType oldFormationType)
        {
            switch (oldFormationType)
            {
                case FormationType.Conventional:
                    _conventional.ObservableValue.Value = null;
                    break;
                case FormationType.CouplingCheck:
                case FormationType.Linear:
                case FormationType.LinearAtZero:
                    _linear.ObservableValue.Value = null;
                    break;
                case FormationType.Sectorial:
                case FormationType.LateralSectorial:
                    _sectorial.ObservableValue.Value = null;
                    break;
                case FormationType.Compound:
                    _compound.ObservableValue.Value = null;
                    break;
                case FormationType.Custom:
                    _custom.ObservableValue.Value = null;
                    break;
                case FormationType.TotalFocusingMethod:
                    _totalFocusingMethod.ObservableValue.Value = null;
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(oldFormationType));
            }
        }

        /// <summary>
        /// Casts the business group to the interface its family needs, so a group whose technology
        /// does not match the type fails the cast. Each A-scan window is created before its
        /// settings object but gets its gates only afterwards, because the gates belong to the
        /// settings.
        /// </summary>
        private void InitializeFormation(FormationType formationType, UltrasoundCorrectionType correctionType, UltrasoundUnitType unitType)
        {
            _currentFormationType = formationType;

            switch (formationType)
            {
                case FormationType.Linear:
                case FormationType.CouplingCheck:
                case FormationType.LinearAtZero:
                case FormationType.Sectorial:
                case FormationType.LateralSectorial:
                case FormationType.Compound:
                case FormationType.Custom:
                    IPhasedArrayConventionalContextGroup phasedArrayGroup = (IPhasedArrayConventionalContextGroup)_businessGroup;
                    var phasedArrayAScanWindow = new AScanWindow(phasedArrayGroup, correctionType, unitType, _probe);

                    _phasedArraySettings = new PhasedArrayFormationSettings(
                        phasedArrayGroup,
                        _phasedArrayTechnology.DefaultBeamParametersFactory,
                        _phasedArrayTechnology.GroupBeamParametersFactory,
                        _percentageModeGetter,
                        _velocityGetter,
                        phasedArrayAScanWindow,
                        _probe,
                        _playbackCommandManager,
                        _businessPipelineConfigurator,
                        _inspection);
                    phasedArrayAScanWindow.SetGates(_phasedArraySettings.InternalGates);
                    break;
                case FormationType.Conventional:
                    IPhasedArrayConventionalContextGroup conventionalGroup = (IPhasedArrayConventionalContextGroup)_businessGroup;
                    var conventionalAScanWindow = new AScanWindow(conventionalGroup, correctionType, unitType, _probe);
                    _conventionalSettings = new ConventionalFormationSettings(
                        conventionalGroup,
                        _percentageModeGetter,
                        _velocityGetter,
                        conventionalAScanWindow,
                        _probe,
                        _playbackCommandManager,
                        _businessPipelineConfigurator,
                        _inspection);
                    conventionalAScanWindow.SetGates(_conventionalSettings.InternalGates);
                    break;
                case FormationType.TotalFocusingMethod:
                    var tfmContextGroup = (ITotalFocusingMethodContextGroup)_businessGroup;
                    _totalFocusingMethodSettings = new TfmFormationSettings(tfmContextGroup, _businessPipelineConfigurator, _probe, _playbackCommandManager);
                    break;
                default:
                    throw new NotSupportedException(_currentFormationType.ToString());
            }

            // Runs after the settings exist, since the flag property reads the group and gate sync
            // reads the new formation's gates.
            InitializeAreDelaysAdjustedForInstrumentLimitations();
            SetGateSynchronizationReadOnlyState();

            UpdateFormationIndexPosition();
        }

        /// <summary>
        /// Multigroup state changes which types are allowed and whether Type can be edited, so both
        /// are refreshed.
        /// </summary>
        private void MultigroupValueChanged(object sender, EventArgs e)
        {
            UpdateAvailableFormationChoices();
            _formationChoiceValue.NotifyReadOnlyPropertyChanged();
        }

        /// <summary>
        /// Conventional groups always offer only Conventional; all other groups go through the
        /// phased array rules. The list is replaced only when the new sequence differs in content
        /// or order, so an unchanged result raises no list change.
        /// </summary>
        private void UpdateAvailableFormationChoices()
        {
            var formationChoices = new List<FormationType>();

            if (_businessGroup.GroupTechnology == Technology.ConventionalUltrasound)
            {
                formationChoices.Add(FormationType.Conventional);
            }
            else
            {
                AddAvailablePhasedArrayFormations(formationChoices);
            }

            if (!_availableFormationChoices.SequenceEqual(formationChoices))
            {
                _availableFormationChoices.Swap(formationChoices);
            }
        }

        /// <summary>
        /// Branches are tried in order and the first match wins. Example: skew 0 or 180 offers at
        /// most LinearAtZero. A single linear array with a receiver at skew 90 counts as
        /// pitch-catch and gets Sectorial and CouplingCheck. The final branch is the general
        /// single-probe case.
        /// </summary>
        private void AddAvailablePhasedArrayFormations(IList<FormationType> choices)
        {
            ProbeKey availableProbeKeys = _probe.ConfiguredTransducer.Value.ProbeKey;
            double skewAngle = _probeAssembly.MechanicalSettings.SkewAngle.Value;
            if (SkewUtils.IsSkew0(skewAngle) || SkewUtils.IsSkew180(skewAngle))
            {
                AddPhasedArrayFormation(FormationType.LinearAtZero, choices);
            }
            else if (availableProbeKeys.ProbeConfigurationType != ProbeConfigurationType.DualLinearCorrosion &&
                     availableProbeKeys.IsDualPhasedArray() &&
                     !IsMultiGroupTfm())
            {
                AddPhasedArrayFormation(FormationType.Sectorial, choices);

                if (_allowCustomLawFormations)
                {
                    AddPhasedArrayFormation(FormationType.Custom, choices);
                }

                if (_specimen.Value.IsPlate() && _probe.PhasedArrayBusinessProbe.IsProbeDma && DebugOptions.EnableLateralSectorial)
                {
                    AddPhasedArrayFormation(FormationType.LateralSectorial, choices);
                }

                if (!_specimen.Value.IsAxial())
                {
                    if (!_probe.PhasedArrayBusinessProbe.IsProbeDma ||
                        DebugOptions.Editable_DMA_SM_Aperture_CouplingCheck)
                    {
                        AddPhasedArrayFormation(FormationType.CouplingCheck, choices);
                    }
                }

                AddTfmFormationDlaDma(choices);
            }
            else if (availableProbeKeys.ProbeConfigurationType == ProbeConfigurationType.DualLinearCorrosion)
            {
                AddPhasedArrayFormation(FormationType.LinearAtZero, choices);
            }
            else if (availableProbeKeys.ProbeConfigurationType == ProbeConfigurationType.SingleMatrixArray)
            {
                AddPhasedArrayFormation(FormationType.Sectorial, choices);

                if (DebugOptions.EnableLateralSectorial)
                {
                    AddPhasedArrayFormation(FormationType.LateralSectorial, choices);
                }
            }
            else if (IsPhasedArrayPitchCatch(availableProbeKeys))
            {
                AddPhasedArrayFormation(FormationType.Sectorial, choices);
                AddPhasedArrayFormation(FormationType.CouplingCheck, choices);
            }
            else
            {
                // In a multigroup FMC setup this branch adds only what LinearAtZero and TFM allow.
                if (!IsMultiGroupTfm())
                {
                    AddPhasedArrayFormation(FormationType.Sectorial, choices);
                    AddPhasedArrayFormation(FormationType.Linear, choices);
                    AddPhasedArrayFormation(FormationType.Compound, choices);
                    AddPhasedArrayFormation(FormationType.CouplingCheck, choices);

                    if (_allowCustomLawFormations)
                    {
                        AddPhasedArrayFormation(FormationType.Custom, choices);
                    }
                }

                AddLinearAtZero(choices);

                AddTfmFormation(choices);
            }
        }

        private bool IsPhasedArrayPitchCatch(ProbeKey probeKey)
        {
            return probeKey.ProbeConfigurationType == ProbeConfigurationType.SingleLinearArray && _probeAssembly.HasReceiver;
        }

        /// <summary>
        /// The type is added only when the permission delegate accepts it for the current probe and
        /// group.
        /// </summary>
        private void AddPhasedArrayFormation(FormationType formationType, ICollection<FormationType> choices)
        {
            if (_canChangeFormationTypeTo(formationType, _probe, _businessGroup))
            {
                choices.Add(formationType);
            }
        }

        private void AddLinearAtZero(ICollection<FormationType> choices)
        {
            if (CanChangeTypeToLinearAtZero())
            {
                choices.Add(FormationType.LinearAtZero);
            }
        }

        /// <summary>
        /// In multigroup mode, LinearAtZero is refused for TFM groups and whenever the
        /// multiple-LinearAtZero capability is off. In every mode the wedge angle must be
        /// approximately 0 and the delegate must agree. Example: single group, 0° wedge and
        /// delegate true → allowed; 36° wedge → refused.
        /// </summary>
        private bool CanChangeTypeToLinearAtZero()
        {
            if (_isMultigroup.Value)
            {
                if (_businessGroup.FormationType == FormationType.TotalFocusingMethod)
                {
                    return false;
                }

                if (!_allowMultipleLinearAtZeroGroups)
                {
                    return false;
                }
            }

            if (!_probe.ConfiguredWedge.Value.MultiElementWedge.Angle.Value.AreApproximatelyEqual(0))
            {
                return false;
            }

            if (!_canChangeFormationTypeTo(FormationType.LinearAtZero, _probe, _businessGroup))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// TFM is skipped only when the specimen is axial and its part type is Plate; any other
        /// combination goes on to the normal TFM checks.
        /// </summary>
        private void AddTfmFormationDlaDma(IList<FormationType> choices)
        {
            if (!(_specimen.Value.IsAxial() && _specimen.Value.PartType.Value == PartType.Plate))
            {
                AddTfmFormation(choices);
            }
        }

        /// <summary>
        /// A reverse-oriented transducer never offers TFM. FMC groups need only the delegate. Other
        /// groups also need a non-multigroup setup, TFM support for the 90° and 270° focusing
        /// angles with at least one angle returned, exactly one connector in use, and the delegate.
        /// </summary>
        private void AddTfmFormation(ICollection<FormationType> choices)
        {
            if (_probe.PhasedArrayBusinessProbe.Orientation == TransducerOrientation.Reverse)
            {
                return;
            }

            if (_businessGroup.GroupTechnology == Technology.FullMatrixCaptureUltrasound)
            {
                if (_canChangeFormationTypeTo(FormationType.TotalFocusingMethod, _probe, _businessGroup))
                {
                    choices.Add(FormationType.TotalFocusingMethod);
                }
            }
            else
            {
                if (!_isMultigroup.Value) // no TFM for multigroup
                {
                    List<double> focusingAngles = new() { 90.0, 270.0 };
                    if (_fullMatrixCaptureTechnology.IsTotalFocusingMethodSupported(_specimen.Value,
                            focusingAngles,
                            out IReadOnlyList<double> supportedAngles) &&
                        _getConnectorsInUseQuantity() == 1 &&
                        supportedAngles.Count > 0 &&
                        _canChangeFormationTypeTo(FormationType.TotalFocusingMethod, _probe, _businessGroup))
                    {
                        choices.Add(FormationType.TotalFocusingMethod);
                    }
                }
            }
        }

        /// <summary>
        /// True only when several groups exist and this group is itself a full matrix capture
        /// group.
        /// </summary>
        private bool IsMultiGroupTfm()
        {
            return _isMultigroup.Value && (_businessGroup.GroupTechnology == Technology.FullMatrixCaptureUltrasound);
        }

        /// <summary>
        /// Order is required: the type comes from the new group, and events are detached from the
        /// old group before the field is replaced. Correction and unit types are read from the old
        /// A-scan window before it is disposed. The new settings are then built with those types.
        /// Finally the old property is cleared and the new formation published.
        /// </summary>
        public void SetBusinessGroup(IContextGroup newBusinessGroup)
        {
            FormationType formationType = GetFormationType(newBusinessGroup);

            UnregisterFormationEvents();
            GetCurrentCorrectionAndUnitTypes(out UltrasoundCorrectionType correctionType, out UltrasoundUnitType unitType);
            DestroyCurrentFormation();
            _businessGroup = newBusinessGroup;
            InitializeFormation(formationType, correctionType, unitType);
            UpdateFormation(_lastFormationType, formationType);

            _formation.ObservableValue.Value = GetInternalUltrasoundFormation();

            RegisterFormationEvents();
        }

        /// <summary>
        /// Disposes and nulls every settings object so that the next InitializeFormation starts
        /// from a clean slate and the null checks elsewhere hold.
        /// </summary>
        private void DestroyCurrentFormation()
        {
            _phasedArraySettings?.Dispose();
            _phasedArraySettings = null;

            _conventionalSettings?.Dispose();
            _conventionalSettings = null;

            _totalFocusingMethodSettings?.Dispose();
            _totalFocusingMethodSettings = null;

            _areDelaysAdjustedForInstrumentLimitations?.Dispose();
            _areDelaysAdjustedForInstrumentLimitations = null;
        }

        /// <summary>
        /// Only phased array types follow the group's beam formation type; conventional and TFM
        /// groups are not subscribed.
        /// </summary>
        private void RegisterFormationEvents()
        {
            if (IsPhasedArrayFormation(_currentFormationType))
            {
                ((IPhasedArrayConventionalContextGroup)_businessGroup).BeamFormationType.ValueChanged += OnBusinessFormationTypeChanged;
            }
        }

        /// <summary>
        /// Changes coming from the group call ChangeFormation directly. They swap the published
        /// formation but skip the lock, the owner callback, the contexts and formation refresh, the
        /// FormationTypeChanging event and the gate defaults.
        /// </summary>
        private void OnBusinessFormationTypeChanged(object sender, EventArgs e)
        {
            if (_businessGroup is not IPhasedArrayConventionalContextGroup phasedArrayGroup)
            {
                throw new InvalidProgramException("FormationType change is expected only when group is PhasedArray");
            }

            FormationType formationType = phasedArrayGroup.BeamFormationType.Value;
            ChangeFormation(formationType);
        }

        private void UnregisterFormationEvents()
        {
            if (_businessGroup is IPhasedArrayConventionalContextGroup phasedArrayGroup)
            {
                phasedArrayGroup.BeamFormationType.ValueChanged -= OnBusinessFormationTypeChanged;
            }
        }

        /// <summary>
        /// TFM has no A-scan window here, so fixed TrueDepth and Distance values are returned;
        /// other types read the current window's settings.
        /// </summary>
        private void GetCurrentCorrectionAndUnitTypes(out UltrasoundCorrectionType correctionType, out UltrasoundUnitType unitType)
        {
            if (_currentFormationType == FormationType.TotalFocusingMethod)
            {
                correctionType = UltrasoundCorrectionType.TrueDepth;
                unitType = UltrasoundUnitType.Distance;
                return;
            }

            IInternalUltrasoundFormation ultrasoundFormation = GetInternalUltrasoundFormation();
            correctionType = ultrasoundFormation.InternalAScanWindow.UltrasoundCorrectionType.Value;
            unitType = ultrasoundFormation.InternalAScanWindow.UltrasoundUnitType.Value;
        }

        /// <summary>
        /// Only the property matching the current Type receives a formation; all other typed
        /// properties start null, as ResetOldFormation would leave them.
        /// </summary>
        private ValueProperty<ISectorialFormation> InitializeSectorialProperty()
        {
            var sectorialFormation = (Type.Value == FormationType.Sectorial || Type.Value == FormationType.LateralSectorial) ? _phasedArraySettings?.SectorialFormation : null;
            using (BuilderUtils.CreateLocalValuePropertyBuilder<ISectorialFormation>(out var builder, _formationLock))
            {
                return builder.SetValue(sectorialFormation)
                              .SetReadOnly(true)
                              .BuildResult("Property_Sectorial");
            }
        }

        private ValueProperty<ILinearFormation> InitializeLinearProperty()
        {
            var linearFormation = Type.Value.IsLinear() ? _phasedArraySettings?.LinearFormation : null;
            using (BuilderUtils.CreateLocalValuePropertyBuilder<ILinearFormation>(out var builder, _formationLock))
            {
                return builder.SetValue(linearFormation)
                              .SetReadOnly(true)
                              .BuildResult("Property_Linear");
            }
        }

        private ValueProperty<ICompoundFormation> InitializeCompoundProperty()
        {
            var compoundFormation = (Type.Value == FormationType.Compound) ? _phasedArraySettings?.CompoundFormation : null;
            using (BuilderUtils.CreateLocalValuePropertyBuilder<ICompoundFormation>(out var builder, _formationLock))
            {
                return builder.SetValue(compoundFormation)
                              .SetReadOnly(true)
                              .BuildResult("Property_Compound");
            }
        }

        private ValueProperty<ICustomFormation> InitializeCustomProperty()
        {
            var customFormation = (Type.Value == FormationType.Custom) ? _phasedArraySettings?.CustomFormation : null;
            using (BuilderUtils.CreateLocalValuePropertyBuilder<ICustomFormation>(out var builder, _formationLock))
            {
                return builder.SetValue(customFormation)
                              .SetReadOnly(true)
                              .BuildResult("Property_Compound");
            }
        }

        private ValueProperty<IConventionalFormation> InitializeConventionalProperty()
        {
            var conventionalFormation = (Type.Value == FormationType.Conventional) ? _conventionalSettings?.Formation : null;
            using (BuilderUtils.CreateLocalValuePropertyBuilder<IConventionalFormation>(out var builder, _formationLock))
            {
                return builder.SetValue(conventionalFormation)
                              .SetReadOnly(true)
                              .BuildResult("Property_Conventional");
            }
        }

        private ValueProperty<IInternalTfmFormation> InitializeTfmProperty()
        {
            TfmFormation tfmFormation = (Type.Value == FormationType.TotalFocusingMethod) ? _totalFocusingMethodSettings?.Formation : null;
            using (BuilderUtils.CreateLocalValuePropertyBuilder<IInternalTfmFormation>(out var builder, _formationLock))
            {
                return builder.SetValue(tfmFormation)
                              .BuildResult("Property_TotalFocusingMethod");
            }
        }

        /// <summary>
        /// Example: a phased array group reports its own beam formation type (say Linear), a
        /// conventional group always maps to Conventional and an FMC group to TotalFocusingMethod;
        /// any other technology throws.
        /// </summary>
        private static FormationType GetFormationType(IContextGroup businessGroup)
        {
            switch (businessGroup.GroupTechnology)
            {
                case Technology.PhasedArrayUltrasound:
                    return ((IPhasedArrayConventionalContextGroup)businessGroup).BeamFormationType.Value;
                case Technology.ConventionalUltrasound:
                    return FormationType.Conventional;
                case Technology.FullMatrixCaptureUltrasound:
                    return FormationType.TotalFocusingMethod;
                default:
                    throw new NotSupportedException(businessGroup.GroupTechnology.ToString());
            }
        }

        /// <summary>
        /// True when the two types belong to different families (phased array, conventional, TFM).
        /// </summary>
        private static bool NeedChangeBusinessGroup(FormationType oldFormationType, FormationType newFormationType)
        {
            return IsPhasedArrayFormation(oldFormationType) != IsPhasedArrayFormation(newFormationType) ||
                   IsConventionalFormation(oldFormationType) != IsConventionalFormation(newFormationType) ||
                   IsTotalFocusingMethodFormation(oldFormationType) != IsTotalFocusingMethodFormation(newFormationType);
        }

        /// <summary>
        /// The seven types served by PhasedArrayFormationSettings; it must list the same types as
        /// the phased array cases in InitializeFormation.
        /// </summary>
        private static bool IsPhasedArrayFormation(FormationType formation)
        {
            return formation is FormationType.Sectorial
                                                     or FormationType.LateralSectorial
                                                     or FormationType.Linear
                                                     or FormationType.LinearAtZero
                                                     or FormationType.CouplingCheck
                                                     or FormationType.Compound
                                                     or FormationType.Custom;
        }

        private static bool IsConventionalFormation(FormationType formation)
        {
            return formation == FormationType.Conventional;
        }

        private static bool IsTotalFocusingMethodFormation(FormationType formation)
        {
            return formation == FormationType.TotalFocusingMethod;
        }

        /// <summary>
        /// Has no effect for conventional and TFM types.
        /// </summary>
        public void TriggerBeamGeneration()
        {
            if (IsPhasedArrayFormation(_currentFormationType))
            {
                _phasedArraySettings.TriggerBeamGeneration();
            }
        }

        /// <summary>
        /// Reads the published typed properties, so it is correct only after SetNewFormation has
        /// run for the current type; TFM returns null.
        /// </summary>
        private IContextCollection GetCurrentContextsOrNull()
        {
            switch (_currentFormationType)
            {
                case FormationType.Sectorial:
                case FormationType.LateralSectorial:
                    return Sectorial.Value.Contexts;
                case FormationType.Linear:
                case FormationType.CouplingCheck:
                case FormationType.LinearAtZero:
                    return Linear.Value.Contexts;
                case FormationType.Compound:
                    return Compound.Value.Contexts;
                case FormationType.Conventional:
                    return Conventional.Value.Contexts;
                case FormationType.Custom:
                    return Custom.Value.Contexts;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Reads the settings objects directly rather than the published properties. TFM, and any
        /// family whose settings are absent, yield null.
        /// </summary>
        public IInternalUltrasoundFormation GetInternalUltrasoundFormation()
        {
            switch (_currentFormationType)
            {
                case FormationType.Sectorial:
                case FormationType.LateralSectorial:
                    return _phasedArraySettings?.SectorialFormation;
                case FormationType.Linear:
                case FormationType.CouplingCheck:
                case FormationType.LinearAtZero:
                    return _phasedArraySettings?.LinearFormation;
                case FormationType.Compound:
                    return _phasedArraySettings?.CompoundFormation;
                case FormationType.Custom:
                    return _phasedArraySettings?.CustomFormation;
                case FormationType.Conventional:
                    return _conventionalSettings?.Formation;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Does nothing unless a TFM formation is currently published.
        /// </summary>
        public void SetTfmCanAutoAdjustGainUpdater(ITfmCanAutoAdjustGainUpdater updater)
        {
            _totalFocusingMethod.Value?.SetTfmCanAutoAdjustGainUpdater(updater);
        }

        /// <summary>
        /// Requires phased array settings, so it is meaningful only while a phased array type is
        /// current.
        /// </summary>
        public void RestoreBeamGenerationParameters(ICommonBeamGenerationParameters parameters)
        {
            _phasedArraySettings.RestoreBeamGenerationParameters(parameters);
        }
    }
}
