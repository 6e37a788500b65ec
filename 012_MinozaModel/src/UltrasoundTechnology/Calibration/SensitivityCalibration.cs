/*
 * Runs a sensitivity calibration session on the group selected at construction. The constructor
 * registers gate A on two pipelines, both writing into the acquisition controller: a
 * single-context C-scan that follows the context of maximum amplitude, and a multi-context
 * amplitude envelope. It then builds the properties and calls RebuildSections and UpdateLayout.
 * Changing the number of sections or of manually calibrated contexts rebuilds the sections, and
 * each section calls back to clear the envelope and to drop a stale interpolation. When
 * interpolating, FinishCalibration must succeed before AcceptCalibration. Leave tears everything
 * down, after which the getters return null and the public methods throw.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Extensions;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;
using Minoza.BusinessCore;
using Minoza.BusinessCore.Calibration;
using Minoza.BusinessCore.Pipeline;
using static Minoza.BusinessCore.Pipeline.DataConfiguration;
using Minoza.Model.Diagnostic;
using Minoza.Model.Display;
using Minoza.Model.Display.Palette;
using Minoza.Model.Layout;
using Minoza.Model.Layout.Builders;
using Minoza.Model.Layout.Configuration;
using Minoza.Model.Layout.Data;
using Minoza.Model.Layout.Disposition;
using Minoza.Model.Layout.Scans;
using Minoza.Model.Reading;
using Minoza.Model.Specimen;
using Minoza.Model.Tool;
using Minoza.Model.Tool.Property;
using Minoza.Model.UltrasoundTechnology.Gate;
using Minoza.Model.UltrasoundTechnology.Zoom;
using DataType = Minoza.Model.Data.DataType;
using GateConfigurationType = Minoza.Model.UltrasoundTechnology.Gate.GateConfigurationType;
using IGate = Minoza.Model.UltrasoundTechnology.Gate.IGate;

namespace Minoza.Model.UltrasoundTechnology.Calibration
{
    /// <summary>
    /// Sensitivity calibration session for one group. The contexts are calibrated in sections:
    /// with all contexts calibrated by hand, each section brings the gate A amplitude of its range
    /// of contexts to the reference amplitude; with two or three contexts calibrated by hand, each
    /// section calibrates one context and FinishCalibration interpolates the gains of the others.
    /// </summary>
    internal sealed class SensitivityCalibration : ISensitivityCalibration, ILeavable
    {
        /// <summary>
        /// Raised at the start of Leave, before any teardown.
        /// </summary>
        public event LeavedEventHandler Leaved;

        /// <summary>
        /// Readings shown during the session; Leave replaces them with an empty list.
        /// </summary>
        private static readonly ReadingType[] ReadingTypes = { ReadingType.Amplitude, ReadingType.ReferenceAmplitude, ReadingType.Depth };

        /// <summary>
        /// Kept only to pass to the scan configuration factory of the layout.
        /// </summary>
        private readonly IChoiceProperty<IGroup> _groupSelector;
        private readonly Group _targetGroup;
        private readonly ICalibrationService _calibrationService;
        private readonly ICalibrationAcquisitionController _calibrationAcquisitionController;
        private readonly IBusinessPipelineConfigurator _businessPipelineConfigurator;
        private readonly IDisplaySettings _displaySettings;
        private readonly IPalettes _palettes;
        private readonly EmptyCyclePublisher _emptyCyclePublisher;
        private readonly IMergedAxisUpdater _mergedAxisUpdater;
        private readonly IInternalSpecimen _specimen;
        /// <summary>
        /// Business sensitivity state of the group; subscribed in the constructor and unsubscribed
        /// in Leave, so the read-only flags follow it.
        /// </summary>
        private readonly IObservableValue<bool> _calibrationState;

        private readonly ConfigurationGatePositionsAccessor _configurationGatePositionsAccessor;
        private readonly CalibrationReadingSetter _calibrationReadingSetter;
        private readonly ICalibrationReadingConfigurator _readingsConfigurator;
        private readonly CalibrationContextSelection _calibrationContextSelection;
        /// <summary>
        /// Identifier of the gate A amplitude data registered on the single-context C-scan; every
        /// section receives it.
        /// </summary>
        private readonly CScanDataIdentifier _referenceAmplitudeGateSourceDataId;

        private readonly NumericPropertyDecorator<double> _referenceAmplitude;
        /// <summary>
        /// Tolerance in percent, from 0 up to CalculateAmplitudeToleranceMaximum; the upper bound
        /// is recomputed whenever the reference amplitude or its limits change.
        /// </summary>
        private readonly BoundedValue<double> _amplitudeTolerance;
        private readonly NumericPropertyDecorator<double> _referenceAmplitudeTolerance;

        /// <summary>
        /// Backing field of Geometry, written only by SetGeometryType so that the group and gate A
        /// change with it.
        /// </summary>
        private GeometryType _geometryType;
        private readonly ChoiceProperty<GeometryType> _geometryProperty;

        /// <summary>
        /// Backing field of SectionQty; it sets the number of sections only while all contexts are
        /// calibrated by hand.
        /// </summary>
        private int _sectionQuantity = 1;
        private readonly BoundedValue<int> _sectionQuantityValue;
        private readonly NumericProperty<int> _sectionQuantityProperty;
        /// <summary>
        /// Owned sections: ClearSections makes each one leave and disposes it before the list is
        /// emptied.
        /// </summary>
        private readonly List<SensitivityCalibrationSection> _sections = new List<SensitivityCalibrationSection>();
        /// <summary>
        /// The sections offered by the Section choice; RebuildSections swaps in the current list.
        /// </summary>
        private readonly LocalObservableList<ISensitivityCalibrationSection> _availableSections = new LocalObservableList<ISensitivityCalibrationSection>();
        private readonly ChoiceValue<ISensitivityCalibrationSection> _sectionValue;
        private readonly ChoiceProperty<ISensitivityCalibrationSection> _sectionProperty;

        /// <summary>
        /// Starts at All, so the first sections split the contexts by SectionQty.
        /// </summary>
        private ManuallyCalibratedContexts _manuallyCalibratedContexts = Calibration.ManuallyCalibratedContexts.All;
        private readonly ChoiceProperty<ManuallyCalibratedContexts> _manuallyCalibratedContextsProperty;

        private readonly ObservableValue<ILayout> _layoutValue;
        private readonly ValueProperty<ILayout> _layoutProperty;
        /// <summary>
        /// Layout owned by this session; disposed when UpdateLayout replaces it and in Leave.
        /// </summary>
        private IInternalLayout _layoutDisplayed;

        /// <summary>
        /// Set only by FinishCalibration when interpolating; cleared by Reset, by a change of
        /// manually calibrated contexts, and whenever a section is calibrated.
        /// </summary>
        private ISensitivityCalibrationResult _interpolatedResult;
        /// <summary>
        /// False before the end of the constructor and after Leave; while it is false the session
        /// getters return null and EnsureInitialized throws.
        /// </summary>
        private bool _isInitialized;

        public SensitivityCalibration(IChoiceProperty<IGroup> groupSelector,
            ICalibrationAcquisitionController calibrationAcquisitionController,
            IBusinessPipelineConfigurator businessPipelineConfigurator,
            ICalibrationReadingConfiguratorFactory readingConfiguratorFactory, ICalibrationService calibrationService,
            IDisplaySettings displaySettings, IReadingDescriptorFactory readingDescriptorFactory, IPalettes palettes,
            EmptyCyclePublisher emptyCyclePublisher, IMergedAxisUpdater mergedAxisUpdater, IInternalSpecimen specimen)
        {
            groupSelector.ThrowIfNull(nameof(groupSelector));
            calibrationAcquisitionController.ThrowIfNull(nameof(calibrationAcquisitionController));
            businessPipelineConfigurator.ThrowIfNull(nameof(businessPipelineConfigurator));
            readingConfiguratorFactory.ThrowIfNull(nameof(readingConfiguratorFactory));
            calibrationService.ThrowIfNull(nameof(calibrationService));
            displaySettings.ThrowIfNull(nameof(displaySettings));
            readingDescriptorFactory.ThrowIfNull(nameof(readingDescriptorFactory));
            palettes.ThrowIfNull(nameof(palettes));
            emptyCyclePublisher.ThrowIfNull(nameof(emptyCyclePublisher));
            mergedAxisUpdater.ThrowIfNull(nameof(mergedAxisUpdater));

            _groupSelector = groupSelector;
            // The group selected now stays the target; later changes of the selector do not
            // retarget this session.
            _targetGroup = (Group)groupSelector.Value;
            _calibrationService = calibrationService;
            _calibrationAcquisitionController = calibrationAcquisitionController;
            _businessPipelineConfigurator = businessPipelineConfigurator;
            _displaySettings = displaySettings;
            _palettes = palettes;
            _emptyCyclePublisher = emptyCyclePublisher;
            _mergedAxisUpdater = mergedAxisUpdater;
            _specimen = specimen;

            var valueBuilderPool = ValueBuilderPool.Instance;
            var propertyBuilderPool = PropertyBuilderPool.Instance;
            var contextGroup = _targetGroup.BusinessPhasedArrayConventionalGroup;

            // When the business state changes, availability and read-only flags are refreshed.
            _calibrationState = contextGroup.CalibrationState.SensitivityCalibrated;
            _calibrationState.ValueChanged += OnSensitivityCalibrationStateChanged;
            IsCalibrated = propertyBuilderPool.GetValuePropertyBuilderInstance<bool>(DiagnosticSingleton.HandlePropertyLogging)
                .SetSourceValue(_calibrationState)
                .SetReadOnly(true)
                .BuildResult(nameof(IsCalibrated));

            // Gate A is looked up before the pipelines are set up, because its signal polarity is
            // needed to register the amplitude gate.
            var targetGate = GetGateA();

            // The readings and the C-scan follow the context where gate A holds the highest
            // amplitude; the envelope gathers gate A amplitude over every context.
            _readingsConfigurator = readingConfiguratorFactory.CreateCalibrationReadingConfigurator(_targetGroup);
            _calibrationReadingSetter = new CalibrationReadingSetter(_readingsConfigurator, new List<ReadingType>(ReadingTypes));

            // Configurator of the single-context C-scan, found by acquisition type and group ID.
            var targetCycleScanConfigurator = _businessPipelineConfigurator.SingleContextCScanData[
                MergedDataAcquisitionType.InspectionCalibration_UTSetup, _targetGroup.ID];
            targetCycleScanConfigurator.SetAmplitudeContextTracking(GateID.A,
                SourceContextConfiguration.SourceCondition.Maximum);
            var cycleGroupDataAccessor = targetCycleScanConfigurator.RegisterCycleDataHandler(
                new BusinessCycleDataHandler(_calibrationAcquisitionController.WriteData));
            _calibrationAcquisitionController.SetCScanGroupDataAccessor(cycleGroupDataAccessor);
            _referenceAmplitudeGateSourceDataId = targetCycleScanConfigurator.RegisterAmplitudeGate(GateID.A,
                targetGate.SignalPolarity.Value);

            // This is the same acquisition type and group ID key that ClearEnvelope uses to reach
            // this envelope.
            var envelopeConfigurator = _businessPipelineConfigurator.MultiContextEnvelopeCScanData[
                MergedDataAcquisitionType.InspectionCalibration_UTSetup_XScan, _targetGroup.ID];
            envelopeConfigurator.SetDataType(DataType.Amplitude);
            envelopeConfigurator.SetAScanSynchronization(_targetGroup.AScanSynchronization.Value);
            var envelopeGroupDataAccessor = envelopeConfigurator.RegisterCycleDataHandler(
                new BusinessCycleDataHandler(_calibrationAcquisitionController.WriteData));
            _calibrationAcquisitionController.SetFirstEnvelopeGroupDataAccessor(envelopeGroupDataAccessor);

            var referenceAmplitudeProperty = _targetGroup.AmplitudeSettings.ReferenceAmplitude;
            // Unsubscribed in Leave; keeps the tolerance bound in step with the reference
            // amplitude.
            referenceAmplitudeProperty.PropertyChanged += OnReferenceAmplitudeChanged;
            // UpdateAvailabilityAndReadOnly overrides availability and read-only on this decorator
            // over the group's property.
            _referenceAmplitude = new NumericPropertyDecorator<double>(referenceAmplitudeProperty);

            // The tolerance keeps the reference amplitude plus or minus the tolerance inside the
            // reference amplitude range.
            _amplitudeTolerance = valueBuilderPool.GetBoundedValueBuilderInstance<double>(DiagnosticSingleton.HandlePropertyLogging)
                .Reset()
                .SetUnitType(UnitType.Percent)
                .SetFullBoundary(0, CalculateAmplitudeToleranceMaximum())
                .SetFixedResolution(contextGroup.ReferenceAmplitude.Resolution)
                .SetValue(0)
                .BuildResult($"{nameof(AmplitudeTolerance)}_Value");
            // Percent property over the bounded tolerance value, exposed as AmplitudeTolerance.
            _referenceAmplitudeTolerance = new NumericPropertyDecorator<double>(propertyBuilderPool
                .GetNumericPropertyBuilderInstance<double>(DiagnosticSingleton.HandlePropertyLogging)
                .Reset()
                .SetSourceValue(_amplitudeTolerance)
                .SetUnit(UnitType.Percent)
                .AddUnitParameters(UnitType.Percent, new[] { 1.0, 5.0, 10.0 }, 1, 0)
                .BuildResult($"{nameof(AmplitudeTolerance)}_Property"));

            // True depth by default; SetGeometryType later writes it to the group and gate A.
            _geometryType = GeometryType.TrueDepth;
            // The choice reads and writes the field through the getter and SetGeometryType, so
            // choosing a geometry reconfigures the group at once.
            var geometryValue = valueBuilderPool
                .GetChoiceValueBuilderInstance<GeometryType>(DiagnosticSingleton.HandlePropertyLogging)
                .SetAvailableItemsLocal(Enum.GetValues(typeof(GeometryType)).Cast<GeometryType>())
                .SetValue(() => _geometryType, SetGeometryType)
                .BuildResult($"{nameof(Geometry)}_Value");
            _geometryProperty = propertyBuilderPool.GetChoicePropertyBuilderInstance<GeometryType>(DiagnosticSingleton.HandlePropertyLogging)
                .SetSourceValue(geometryValue)
                .BuildResult($"{nameof(Geometry)}_Property");

            // Choosing a value runs SetManuallyCalibratedContexts, which rebuilds the sections and
            // the layout.
            var manuallyCalibratedContextsValue = valueBuilderPool
                .GetChoiceValueBuilderInstance<ManuallyCalibratedContexts>(DiagnosticSingleton.HandlePropertyLogging)
                .SetAvailableItemsLocal(Enum.GetValues(typeof(ManuallyCalibratedContexts)).Cast<ManuallyCalibratedContexts>())
                .SetValue(() => _manuallyCalibratedContexts, SetManuallyCalibratedContexts)
                .BuildResult($"{nameof(ManuallyCalibratedContexts)}_Value");
            _manuallyCalibratedContextsProperty = propertyBuilderPool.GetChoicePropertyBuilderInstance<ManuallyCalibratedContexts>(DiagnosticSingleton.HandlePropertyLogging)
                .SetSourceValue(manuallyCalibratedContextsValue)
                .BuildResult($"{nameof(ManuallyCalibratedContexts)}_Property");

            // One section per context at most.
            _sectionQuantityValue = valueBuilderPool.GetBoundedValueBuilderInstance<int>(DiagnosticSingleton.HandlePropertyLogging)
                .Reset()
                .SetDelegatedBoundary(() => 1, () => Math.Max(1, _targetGroup.FormationSettings.Contexts.Value.Count))
                .SetValue(() => _sectionQuantity, SetSectionQuantity)
                .BuildResult($"{nameof(SectionQty)}_Value");
            // Steps by one section at a time.
            _sectionQuantityProperty = propertyBuilderPool.GetNumericPropertyBuilderInstance<int>(DiagnosticSingleton.HandlePropertyLogging)
                .SetSourceValue(_sectionQuantityValue)
                .SetIncrementPreDefined(new[] { 1 })
                .BuildResult($"{nameof(SectionQty)}_Property");

            // No section is selected until RebuildSections selects the first one.
            _sectionValue = valueBuilderPool.GetChoiceValueBuilderInstance<ISensitivityCalibrationSection>(DiagnosticSingleton.HandlePropertyLogging)
                .SetAvailableItemsExternal(_availableSections)
                .SetValue((ISensitivityCalibrationSection)null)
                .BuildResult($"{nameof(Section)}_Value");
            _sectionProperty = propertyBuilderPool.GetChoicePropertyBuilderInstance<ISensitivityCalibrationSection>(DiagnosticSingleton.HandlePropertyLogging)
                .SetSourceValue(_sectionValue)
                .BuildResult($"{nameof(Section)}_Property");

            // Built from the context list as it stands now; UpdateAvailabilityAndReadOnly keeps it
            // read-only, while RebuildSections sets each section's own context selectors.
            _calibrationContextSelection = new CalibrationContextSelection(_targetGroup.FormationSettings.Contexts.Value,
                businessPipelineConfigurator, _targetGroup.ID);

            // Shares the acquisition controller's data lock and tracks gate A positions; disposed
            // in Leave.
            _configurationGatePositionsAccessor = new ConfigurationGatePositionsAccessor(_calibrationAcquisitionController.DataLock);
            _configurationGatePositionsAccessor.AddGate(targetGate);
            _calibrationAcquisitionController.SetContextGroup(contextGroup);

            // Null until UpdateLayout builds the first layout.
            _layoutValue = valueBuilderPool.GetObservableValueBuilderInstance<ILayout>(DiagnosticSingleton.HandlePropertyLogging)
                .Reset()
                .SetValue((ILayout)null)
                .BuildResult($"{nameof(LayoutDisplayed)}_Value");
            _layoutProperty = propertyBuilderPool.GetValuePropertyBuilderInstance<ILayout>(DiagnosticSingleton.HandlePropertyLogging)
                .SetSourceValue(_layoutValue)
                .SetReadOnly(true)
                .BuildResult($"{nameof(LayoutDisplayed)}_Property");

            // Set before the calls below: they build sections and the layout through the getters.
            _isInitialized = true;

            // Writes the default geometry to the group and gate A when the session starts.
            SetGeometryType(_geometryType);
            RebuildSections();
            UpdateLayout();
            // Runs last so that the read-only flags cover the sections just built.
            UpdateAvailabilityAndReadOnly();
        }

        public uint SourceGroupId => _targetGroup.ID;

        public string SourceGroupAutoName => _targetGroup.AutoName.Value;

        public string SourceGroupUserName => _targetGroup.UserName.Value;

        public FormationType LawConfiguration => _targetGroup.FormationSettings.Type.Value;

        public IValueProperty<bool> IsCalibrated { get; }

        // The session-bound getters return null once Leave has run.
        public IReadOnlyValueProperty<ILayout> LayoutDisplayed => _isInitialized ? _layoutProperty : null;

        public IObservableReadOnlyList<IReading> Readings => _isInitialized ? _readingsConfigurator.SelectedActiveReadings : null;

        public INumericProperty<double> ReferenceAmplitude => _isInitialized ? _referenceAmplitude : null;

        public INumericProperty<double> AmplitudeTolerance => _isInitialized ? _referenceAmplitudeTolerance : null;

        public IChoiceProperty<GeometryType> Geometry => _isInitialized ? _geometryProperty : null;

        public ICalibrationContextSelection ContextSelection => _isInitialized ? _calibrationContextSelection : null;

        public INumericProperty<int> SectionQty => _isInitialized ? _sectionQuantityProperty : null;

        public IChoiceProperty<ISensitivityCalibrationSection> Section => _isInitialized ? _sectionProperty : null;

        public IChoiceProperty<ManuallyCalibratedContexts> ManuallyCalibratedContexts => _isInitialized ? _manuallyCalibratedContextsProperty : null;

        /// <summary>
        /// True for any choice but All, that is, two or three contexts calibrated by hand with the
        /// rest interpolated.
        /// </summary>
        private bool IsInterpolating => _manuallyCalibratedContexts != Calibration.ManuallyCalibratedContexts.All;

        /// <summary>
        /// With all contexts calibrated by hand the sections have already applied their gains, so
        /// the calibration is done once every section is calibrated. Otherwise the gains of the
        /// contexts between the calibrated ones are interpolated and applied.
        /// </summary>
        public SensitivityCalibrationResult FinishCalibration()
        {
            EnsureInitialized();
            var result = new SensitivityCalibrationResult();

            // Every section needs a calibrated result first; with no sections nothing can be
            // finished.
            if (_sections.Count == 0 || _sections.Any(section => !section.IsCalibrated.Value))
            {
                result.Type = SensitivityCalibrationResult.ResultType.NotAvailable;
                return result;
            }

            if (!IsInterpolating)
            {
                result.Type = SensitivityCalibrationResult.ResultType.Valid;
                return result;
            }

            try
            {
                using (_businessPipelineConfigurator.GetPipelineConfigurationScope())
                {
                    // Context IDs in formation order, passed together with one last result per
                    // section, in section order.
                    var contextIds = _targetGroup.FormationSettings.Contexts.Value.Select(context => context.ID).ToList();
                    _interpolatedResult = _calibrationService.Interpolate(_sections.Select(section => section.LastCalibratedResults), contextIds);
                    if (_interpolatedResult.IsValid)
                    {
                        // Applied unaccepted so the interpolated gains take effect now;
                        // AcceptCalibration applies the same result with true.
                        _interpolatedResult.Apply(null, false);
                        result.Type = SensitivityCalibrationResult.ResultType.Valid;
                    }
                    else
                    {
                        result.Type = SensitivityCalibrationResult.ResultType.InvalidComputedInterpolation;
                    }
                }
            }
            catch (Exception exception)
            {
                // Any exception, including one from the scope, is returned as an invalid
                // interpolation carrying the error rather than thrown.
                result.LastError = exception;
                result.Type = SensitivityCalibrationResult.ResultType.InvalidComputedInterpolation;
            }

            return result;
        }

        /// <summary>
        /// Marks the group calibrated with the results of the sections, or with the interpolated
        /// result when two or three contexts were calibrated by hand.
        /// </summary>
        public void AcceptCalibration()
        {
            EnsureInitialized();

            // A calibrated group must be reset before it can be accepted again.
            if (IsCalibrated.Value)
            {
                throw new InvalidOperationException("Cannot accept calibration over a calibrated group. Reset first.");
            }

            if (IsInterpolating)
            {
                // FinishCalibration must have produced a valid interpolation since the last
                // section calibration, Reset or mode change.
                if (_interpolatedResult == null || !_interpolatedResult.IsValid)
                {
                    throw new InvalidOperationException("Cannot accept calibration before finishing it.");
                }

                // In interpolation mode only the interpolated result is accepted; the section
                // results are not applied here.
                _interpolatedResult.Apply(null, true);
                return;
            }

            // Sections without a valid result are skipped; this branch does not require
            // FinishCalibration to have run.
            foreach (var section in _sections.Where(section => section.LastCalibratedResults?.IsValid == true))
            {
                section.LastCalibratedResults.Apply(null, true);
            }
        }

        public void ClearEnvelope()
        {
            EnsureInitialized();
            _businessPipelineConfigurator.MultiContextEnvelopeCScanData[
                    MergedDataAcquisitionType.InspectionCalibration_UTSetup_XScan, _targetGroup.ID]
                .ClearEnvelope();
        }

        public void Reset()
        {
            // EnsureInitialized runs inside the scope, so a call after Leave throws with the scope
            // disposed.
            using (_businessPipelineConfigurator.GetPipelineConfigurationScope())
            {
                EnsureInitialized();
                _calibrationService.CreateResetCalibrationResult(_targetGroup.BusinessPhasedArrayConventionalGroup,
                        Minoza.BusinessCore.Calibration.CalibrationType.Sensitivity)
                    .Apply(null, false);
                _interpolatedResult = null;
                // Fresh sections replace the old ones, so their results are gone and the first
                // section is selected again.
                RebuildSections();
            }
        }

        /// <summary>
        /// Same as Leave.
        /// </summary>
        public void LeaveCalibrationState()
        {
            Leave();
        }

        /// <summary>
        /// Subscribers are told first, while the getters still answer. Results not accepted are
        /// cancelled.
        /// </summary>
        public void Leave()
        {
            // Leaving twice throws here, before Leaved is raised again.
            EnsureInitialized();

            Leaved?.Invoke();

            // When the group ended calibrated, the applied results are kept.
            if (!IsCalibrated.Value)
            {
                _interpolatedResult?.Cancel();
                foreach (var section in _sections)
                {
                    section.LastCalibratedResults?.Cancel();
                }
            }
            // Sections leave and are disposed after their results are cancelled.
            ClearSections();

            _layoutDisplayed?.Dispose();
            _layoutDisplayed = null;

            _calibrationReadingSetter.SetCurrentReadings(new List<ReadingType>());

            // From here the getters return null, and Leave, Reset and the other checked methods
            // throw.
            _isInitialized = false;

            // Unsubscribed so that the group no longer calls back into this disposed session.
            _calibrationState.ValueChanged -= OnSensitivityCalibrationStateChanged;
            _targetGroup.AmplitudeSettings.ReferenceAmplitude.PropertyChanged -= OnReferenceAmplitudeChanged;

            _calibrationContextSelection.Dispose();
            _configurationGatePositionsAccessor.Dispose();

            _geometryProperty.Dispose();
            _manuallyCalibratedContextsProperty.Dispose();
            _sectionProperty.Dispose();
            _sectionQuantityProperty.Dispose();
            _sectionQuantityValue.Dispose();
            _layoutProperty.Dispose();

            _referenceAmplitude.Dispose();
            _referenceAmplitudeTolerance.Dispose();
            _amplitudeTolerance.Dispose();
        }

        /// <summary>
        /// Builds the sections again: with all contexts calibrated by hand, SectionQty sections
        /// share the contexts in consecutive ranges; otherwise there are two or three sections of
        /// one context each, spread from the first context to the last one.
        /// </summary>
        private void RebuildSections()
        {
            // Previous sections leave and are disposed first, and the selection is cleared.
            ClearSections();

            // Contexts are read at each rebuild, so the sections follow the current context list.
            var contexts = _targetGroup.FormationSettings.Contexts.Value;
            var sectionQuantity = GetSectionQuantity();
            var gateA = GetGateA();

            for (var sectionIndex = 0; sectionIndex < sectionQuantity; sectionIndex++)
            {
                var businessGroup = _targetGroup.BusinessPhasedArrayConventionalGroup;
                // Each section gets its own calibration inputs and compensation gain inputs from
                // the service.
                var inputs = _calibrationService.CreateSensitivityCalibrationInputs(businessGroup);
                // Tells the inputs whether this session calibrates two or three contexts by hand.
                inputs.Is2or3AnglesCalibration = IsInterpolating;
                var compensationGainInputs = _calibrationService.CreateCompensationGainInputs(businessGroup);

                // ReferenceAmplitude is read through its getter, which returns a value because
                // RebuildSections runs only while initialized; the section calls back into
                // ClearEnvelopeIfInitialized and OnSectionCalibrated.
                var section = new SensitivityCalibrationSection(ReferenceAmplitude,
                    () => ((IContextGroup)businessGroup).ReferenceAmplitude.Value,
                    _targetGroup.AmplitudeSettings.TotalGain, gateA, _calibrationService, inputs, contexts,
                    _calibrationAcquisitionController, compensationGainInputs,
                    _targetGroup.AScanStart, _targetGroup.AScanRange,
                    _referenceAmplitudeGateSourceDataId, ClearEnvelopeIfInitialized, OnSectionCalibrated,
                    sectionIndex, _businessPipelineConfigurator, _targetGroup.ID);

                // With no contexts, the section's context selectors are left as the section built
                // them.
                if (contexts.Count > 0)
                {
                    int firstIndex;
                    int lastIndex;
                    if (IsInterpolating)
                    {
                        // Spreads the calibrated contexts evenly from first to last: 5 contexts
                        // and 3 sections give indices 0, 2 and 4; with 2 sections they are 0 and
                        // 4.
                        firstIndex = sectionQuantity == 1 ? 0 : sectionIndex * (contexts.Count - 1) / (sectionQuantity - 1);
                        lastIndex = firstIndex;
                    }
                    else
                    {
                        // Consecutive ranges by integer division, with no gap or overlap: 10
                        // contexts in 3 sections give 0 to 2, 3 to 5 and 6 to 9.
                        firstIndex = sectionIndex * contexts.Count / sectionQuantity;
                        lastIndex = (sectionIndex + 1) * contexts.Count / sectionQuantity - 1;
                    }
                    // A group of one context keeps the read-only range the section starts with.
                    SelectContext(section.FirstContext, contexts[firstIndex]);
                    // Math.Max keeps the last index from falling below the first, as when section
                    // 0 of 3 over 2 contexts computes a last index of -1.
                    SelectContext(section.LastContext, contexts[Math.Max(firstIndex, lastIndex)]);
                }

                // New sections of a calibrated group start read-only.
                section.SetReadOnly(IsCalibrated.Value);
                _sections.Add(section);
            }

            // The exposed list is replaced in one call, then the first section, or null if there
            // is none, is selected.
            _availableSections.Swap(_sections);
            _sectionValue.SetValue(_sections.FirstOrDefault());
        }

        private static void SelectContext(IContextSelector contextSelector, IContext context)
        {
            // Skips the assignment when the same context instance is already selected.
            if (!ReferenceEquals(contextSelector.Contexts.Value, context))
            {
                contextSelector.Contexts.Value = context;
            }
        }

        private void ClearSections()
        {
            // The choice is emptied and cleared before the sections are disposed, so no disposed
            // section stays selectable.
            _availableSections.Clear();
            _sectionValue?.SetValue(null);
            foreach (var section in _sections)
            {
                section.Leave();
                section.Dispose();
            }
            _sections.Clear();
        }

        /// <summary>
        /// Two and Three fix the count; All uses the SectionQty value.
        /// </summary>
        private int GetSectionQuantity()
        {
            switch (_manuallyCalibratedContexts)
            {
                case Calibration.ManuallyCalibratedContexts.Two:
                    return 2;
                case Calibration.ManuallyCalibratedContexts.Three:
                    return 3;
                default:
                    return _sectionQuantity;
            }
        }

        private void SetSectionQuantity(int sectionQuantity)
        {
            _sectionQuantity = sectionQuantity;
            // While interpolating, the value is only stored; it takes effect when All is chosen
            // again.
            if (_isInitialized && !IsInterpolating)
            {
                RebuildSections();
            }
        }

        private void SetManuallyCalibratedContexts(ManuallyCalibratedContexts manuallyCalibratedContexts)
        {
            _manuallyCalibratedContexts = manuallyCalibratedContexts;
            // During construction only the field is set; the constructor builds the sections and
            // the layout itself afterwards.
            if (!_isInitialized)
            {
                return;
            }

            // A mode change voids any interpolation and needs new sections, another layout and new
            // read-only flags, because the section quantity lock depends on the mode.
            _interpolatedResult = null;
            RebuildSections();
            UpdateLayout();
            UpdateAvailabilityAndReadOnly();
        }

        /// <summary>
        /// The group correction type and gate A follow the geometry: true depth, or the sound path
        /// with a sound path gate.
        /// </summary>
        private void SetGeometryType(GeometryType geometryType)
        {
            // Writes both the group's ultrasound correction type and gate A's configuration type
            // before storing the choice.
            var gateA = GetGateA();
            if (geometryType == GeometryType.SoundPath)
            {
                _targetGroup.UltrasoundCorrectionType.Value = UltrasoundCorrectionType.FullPath;
                gateA.ConfigurationType.Value = GateConfigurationType.SoundPath;
            }
            else
            {
                _targetGroup.UltrasoundCorrectionType.Value = UltrasoundCorrectionType.TrueDepth;
                gateA.ConfigurationType.Value = GateConfigurationType.TrueDepth;
            }
            _geometryType = geometryType;
        }

        /// <summary>
        /// All contexts calibrated by hand show the envelope of every context; two or three show
        /// the A-scan and the S-scan only.
        /// </summary>
        private void UpdateLayout()
        {
            // The old layout is disposed before the new one is built and published.
            _layoutDisplayed?.Dispose();

            var layoutRoot = SetupLayoutDispositionConverter.Convert(IsInterpolating
                ? LayoutDispositionDatabase.SensitivityCalibration23Angles
                : LayoutDispositionDatabase.SensitivityCalibration);
            // The factory gets this session's context selection and tolerance through the getters,
            // which are non-null only once initialized.
            _layoutDisplayed = LayoutBuilder.CreateLayout(
                new CalibrationScanConfigurationFactory(ContextSelection, _groupSelector, new List<INumericProperty<double>>(),
                    null, AmplitudeTolerance,
                    _displaySettings, null, _businessPipelineConfigurator, false, _palettes,
                    _emptyCyclePublisher, 0, null, null, _specimen, false, false), _mergedAxisUpdater,
                _businessPipelineConfigurator, null,
                playbackCommandManager: null, new NullZoomCommand(), () => false, null, null, layoutRoot);
            _layoutValue.SetValue(_layoutDisplayed);
        }

        private IGate GetGateA()
        {
            // Gate A is looked up in the current gate selector on each call; First throws
            // InvalidOperationException when no gate has A's ID.
            return _targetGroup.FormationSettings.UltrasoundFormation.Value.CScanGateAccessor.GetCurrentGateSelector()
                .AvailableValues.First(gate => gate.ID == (uint)GateID.A);
        }

        private void ClearEnvelopeIfInitialized()
        {
            // A section can call this after Leave.
            if (_isInitialized)
            {
                ClearEnvelope();
            }
        }

        private void OnSectionCalibrated()
        {
            // A new calibration makes any earlier interpolation stale.
            _interpolatedResult = null;
        }

        private void OnSensitivityCalibrationStateChanged(object sender, EventArgs e)
        {
            UpdateAvailabilityAndReadOnly();
        }

        private void OnReferenceAmplitudeChanged(object sender, PropertyChangedEventArgs eventArgs)
        {
            // Only changes of the value or of its bounds move the tolerance limit; other property
            // names are ignored.
            if (eventArgs.PropertyName == nameof(NumericProperty<double>.Value) ||
                eventArgs.PropertyName == nameof(NumericProperty<double>.Maximum) ||
                eventArgs.PropertyName == nameof(NumericProperty<double>.Minimum))
            {
                _amplitudeTolerance.Maximum = CalculateAmplitudeToleranceMaximum();
            }
        }

        /// <summary>
        /// The smaller distance from the reference amplitude to its limits: 80 in 0 to 100 gives 20.
        /// </summary>
        private double CalculateAmplitudeToleranceMaximum()
        {
            var referenceAmplitudeProperty = _targetGroup.AmplitudeSettings.ReferenceAmplitude;
            double minimumDelta = referenceAmplitudeProperty.Value - referenceAmplitudeProperty.Minimum;
            double maximumDelta = referenceAmplitudeProperty.Maximum - referenceAmplitudeProperty.Value;
            // 30 in 0 to 100 gives 30, the distance to the lower limit.
            return Math.Min(minimumDelta, maximumDelta);
        }

        /// <summary>
        /// A calibrated group shows its settings read-only until Reset; the section quantity is
        /// chosen only while all contexts are calibrated by hand.
        /// </summary>
        private void UpdateAvailabilityAndReadOnly()
        {
            if (!_isInitialized)
            {
                return;
            }

            // A calibrated group hides and locks the reference amplitude and tolerance; an
            // uncalibrated group shows and unlocks them.
            bool isCalibrated = IsCalibrated.Value;
            _referenceAmplitude.OverrideAvailability(!isCalibrated);
            _referenceAmplitudeTolerance.OverrideAvailability(!isCalibrated);
            _referenceAmplitude.OverrideReadOnly(isCalibrated);
            _referenceAmplitudeTolerance.OverrideReadOnly(isCalibrated);
            _geometryProperty.IsReadOnly = isCalibrated;
            _manuallyCalibratedContextsProperty.IsReadOnly = isCalibrated;
            // The quantity is also locked while interpolating, because the number of sections is
            // then fixed at two or three.
            _sectionQuantityProperty.IsReadOnly = isCalibrated || IsInterpolating;
            // The shared context selection is always read-only here; sections select their
            // contexts through their own selectors.
            _calibrationContextSelection.SetReadOnly(true);
            foreach (var section in _sections)
            {
                section.SetReadOnly(isCalibrated);
            }
        }

        private void EnsureInitialized()
        {
            // Guards every public action after Leave.
            if (!_isInitialized)
            {
                throw new InvalidOperationException("Uninitialized calibration cannot be used.");
            }
        }
    }
}
