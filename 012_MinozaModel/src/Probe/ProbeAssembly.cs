/*
 * Models one probe assembly: a pulser probe, optionally paired with a receiver probe for
 * pitch-catch inspection, exposed to the UI through observable values and numeric properties. The
 * constructor resolves business-side pitch-catch parameters from the mechanical layer. It then
 * builds receiver-dependent properties (centering, leg count, probe separation, crossing depth),
 * but only while a receiver is active. Switching the receiver through HasReceiver or
 * UpdateConfiguration rebuilds or disposes those properties, copies pulser settings to the
 * receiver and pushes the assembly state into both probes' mechanical settings. ApplySetup and
 * ExtractSetup restore and capture the saved receiver, centering and leg-count state, and Dispose
 * releases the built properties and both probes.
 */
using System;
using System.Collections.Generic;
using Minoza.BusinessCore.Conventional;
using Minoza.BusinessCore.Mechanical;
using Minoza.BusinessCore.PhasedArray;
using Minoza.Model.Diagnostic;
using Minoza.Model.Specimen;
using Minoza.Model.Tool;
using Minoza.Model.UltrasoundTechnology;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Builder;
using BaseUtil.Net.Value.Presentation;
using BaseUtil.Net.Value.Presentation.Builder;
using JetBrains.Annotations;

namespace Minoza.Model.Probe
{
    internal sealed class ProbeAssembly : IInternalProbeAssembly
    {
        /// <summary>
        /// Leg count used whenever a receiver is switched on, capped by _maxLegCount; for an axial
        /// bar this gives Math.Min(2, 1) = 1.
        /// </summary>
        internal const int DefaultLegCount = 2;
        internal const int MinimumLegCount = 1;
        internal const int MaximumLegCount = 10;
        /// <summary>
        /// Upper leg-count bound that UpdateMaxLegCount picks for a bar scanned axially.
        /// </summary>
        private const int AxialBarMaximumLegCount = 1;

        [NotNull]
        private readonly ObservableValue<IProbe> _receiverValue;

        [NotNull]
        private readonly ValueProperty<IProbe> _receiverValueProperty;

        [CanBeNull]
        private BoundedValue<int> _legCountBoundedValue;

        [CanBeNull]
        private NumericProperty<int> _legCountNumericProperty;

        [CanBeNull]
        private NumericProperty<double> _probeSeparationNumericProperty;

        [CanBeNull]
        private ValueProperty<bool> _isCenteredProperty;

        [NotNull]
        private readonly ObservableValue<string> _userNameValue;

        [NotNull]
        private readonly ValueProperty<string> _userNameProperty;

        /// <summary>
        /// Business pitch-catch parameters. This is null when no receiver probe was passed or the
        /// connector is neither single- nor multi-element, and in that case no assembled mechanical
        /// settings are created.
        /// </summary>
        [CanBeNull]
        private readonly IProbeAssemblyParameters _businessProbeAssemblyParameters;

        private bool _hasReceiver;

        /// <summary>
        /// Backing store that the leg-count bounded value reads and writes; it is forced to 0 while
        /// there is no receiver.
        /// </summary>
        private int _legCount;

        [CanBeNull]
        private NumericProperty<double> _crossingDepthPercentageProperty;

        [CanBeNull]
        private NumericProperty<double> _crossingDepthProperty;

        /// <summary>
        /// Starts at MaximumLegCount and is replaced by UpdateMaxLegCount at the end of the
        /// constructor. The leg-count bound built during construction therefore uses this initial
        /// value, while rebuilds from SetHasReceiver or ApplySetup use the specimen-based value.
        /// </summary>
        private int _maxLegCount = MaximumLegCount;

        /// <summary>
        /// Combined mechanical settings over the business parameters. When present, they take the
        /// place of the pulser's settings in MechanicalSettings and forward skew changes to the
        /// device's coordinate system updater.
        /// </summary>
        [CanBeNull]
        private AssembledMechanicalSetting _assembledMechanicalSettings;

        private readonly List<IDisposable> _disposables;
        private readonly IMechanical _businessMechanical;
        /// <summary>
        /// Callback telling the business layer that the receiver was switched; only SetHasReceiver
        /// invokes it, and only when configureProbeInBusiness is true.
        /// </summary>
        private readonly Action<bool> _onHasReceiverChanged;
        private readonly ProbeAssemblyIdentifier _probeAssemblyIdentifier;
        private readonly IInternalDevice _parentDevice;

        #region Internal Methods

        public ProbeAssembly([NotNull] string name,
            [NotNull] IInternalDevice parentDevice,
            ProbeAssemblyIdentifier probeAssemblyIdentifier,
            [NotNull] Minoza.Model.Setup.ProbeAssemblySetup probeAssemblySetup,
            [NotNull] IInternalProbe pulser,
            [CanBeNull] IInternalProbe receiver,
            [NotNull] IMechanical businessMechanical,
            [NotNull] Action<bool> onHasReceiverChanged,
            [NotNull] ISpecimen specimen)
        {
            if (probeAssemblySetup == null)
            {
                throw new ArgumentNullException("probeAssemblySetup");
            }

            if (businessMechanical == null)
            {
                throw new ArgumentNullException("businessMechanical");
            }

            if (pulser == null)
            {
                throw new ArgumentNullException("pulser");
            }

            if (parentDevice == null)
            {
                throw new ArgumentNullException("parentDevice");
            }

            if (specimen == null)
            {
                throw new ArgumentNullException("specimen");
            }

            _parentDevice = parentDevice;

            // Runs before any field is assigned, so a pulser/receiver element-type mismatch throws
            // before the object is set up; a null receiver passes.
            ValidateReceiverInformation(pulser, receiver);

            // Must exist before CreateMechanicalSettings, which adds the assembled settings to
            // this list.
            _disposables = new List<IDisposable>();

            _businessMechanical = businessMechanical;

            InternalReceiver = receiver;
            InternalPulser = pulser;
            ProbeIdentifier = InternalPulser.Id;
            _onHasReceiverChanged = onHasReceiverChanged;
            _probeAssemblyIdentifier = probeAssemblyIdentifier;

            // Resolved before the receiver properties because InitializeProbeSeparation and the
            // crossing-depth initializers read these parameters. The choice depends on the
            // receiver object being non-null, not on the setup's receiver flag read next.
            _businessProbeAssemblyParameters = GetPitchCatchProbeAssembly();

            InitializeName(out _userNameValue, out _userNameProperty, name);

            _hasReceiver = probeAssemblySetup.ProbeAssemblyHasReceiver;

            InitializeReceiver(out _receiverValue, out _receiverValueProperty);

            // Builds the receiver-only properties from the setup; when the setup has no receiver,
            // they stay null.
            InitializeReceiverProperties(probeAssemblySetup.LegCount, probeAssemblySetup.ProbeAssemblyIsCentered);

            CreateMechanicalSettings();

            // The pulser's own settings, unlike MechanicalSettings, which prefers the assembled
            // settings when they exist.
            InternalMechanicalSettings = InternalPulser.InternalMechanicalSettings;

            // An axial bar limits the assembly to 1 leg; every other specimen allows 10.
            UpdateMaxLegCount(specimen);
        }

        /// <summary>
        /// Picks the business parameters by connector type. Single-element with a receiver gives
        /// the conventional assembly, multi-element with a receiver gives the phased-array one, and
        /// any other case gives null.
        /// </summary>
        [CanBeNull]
        private IProbeAssemblyParameters GetPitchCatchProbeAssembly()
        {
            if (CanCreateConventionalPitchCatchProbeAssembly())
            {
                return GetBusinessConventionalPitchCatchProbeAssemblyParameters();
            }

            if (CanCreatePhasedArrayPitchCatchProbeAssembly())
            {
                return GetBusinessPhasedArrayPitchCatchProbeAssemblyParameters();
            }

            return null;
        }

        [CanBeNull]
        private IProbeAssemblyParameters GetBusinessConventionalPitchCatchProbeAssemblyParameters()
        {
            // Null when the mechanical layer has no conventional assembly for this identifier.
            return _businessMechanical.GetConventionalProbeAssembly(_probeAssemblyIdentifier)?.ProbeAssemblyParameters;
        }

        [CanBeNull]
        private IProbeAssemblyParameters GetBusinessPhasedArrayPitchCatchProbeAssemblyParameters()
        {
            return BusinessPhasedArrayProbeAssembly?.ProbeAssemblyParameters;
        }

        /// <summary>
        /// Restores the business defaults and then zeroes the probe centre separation, so the
        /// separation ends at 0 whatever the defaults set.
        /// </summary>
        public void ResetBusinessAssembly()
        {
            _businessProbeAssemblyParameters.ResetToDefaultValues();
            _businessProbeAssemblyParameters.ProbeCenterSeparation.Value = 0;
        }

        /// <summary>
        /// A conventional assembly with an active receiver gets the standard default probe centre
        /// separation; every other case gets a separation of 0. In both cases both probes' index
        /// offsets are then zeroed.
        /// </summary>
        public void RefreshForStandard()
        {
            if (_hasReceiver && _businessProbeAssemblyParameters is IConventionalProbeAssemblyParameters parameters)
            {
                parameters.SetDefaultPcsForStandardPitchCatch();
            }
            else
            {
                _businessProbeAssemblyParameters.ProbeCenterSeparation.Value = 0f;
            }

            ResetProbePositioning();
        }

        public void UpdateBusinessGeometry([NotNull] Minoza.BusinessCore.Specimen.ISpecimen specimen)
        {
            InternalPulser.UpdateBusinessGeometry(specimen);
            InternalReceiver?.UpdateBusinessGeometry(specimen);
        }

        /// <summary>
        /// When the configuration type is unchanged, SetHasReceiver notifies the business layer.
        /// When it differs, SetHasReceiver skips that callback and the new type is assigned
        /// afterwards. Switching the receiver on also forces centering to true.
        /// </summary>
        public void UpdateConfiguration(ProbeConfigurationType probeConfigurationType, bool hasReceiver)
        {
            if (Pulser.ProbeConfiguration == probeConfigurationType)
            {
                SetHasReceiver(hasReceiver, true);
            }
            else
            {
                SetHasReceiver(hasReceiver, false);
                Pulser.ProbeConfiguration = probeConfigurationType;
            }

            if (hasReceiver && IsCentered != null)
            {
                IsCentered.Value = true;
            }
        }

        private void CreateMechanicalSettings()
        {
            if (_businessProbeAssemblyParameters == null)
            {
                return;
            }

            // Skew changes reported by the assembled settings are forwarded with this assembly's
            // identifier; _disposables ensures the settings are disposed with the assembly.
            _assembledMechanicalSettings = new AssembledMechanicalSetting(_businessProbeAssemblyParameters, probeSkewAngle => {
                _parentDevice.CoordinateSystemUpdater.OnProbeSkewChanged(_probeAssemblyIdentifier, probeSkewAngle);
            });

            _disposables.Add(_assembledMechanicalSettings);
        }

        public void FlipSkew()
        {
            // Rotates the skew by 180 degrees, so 45 becomes 225 and 270 becomes 90.
            MechanicalSettings.SkewAngle.Value = GetOppositeAngle(MechanicalSettings.SkewAngle.Value);
        }

        /// <summary>
        /// Returns true if the skew of the probe assembly can be changed.
        /// </summary>
        /// <returns>A boolean that tells whether the skew can be changed.</returns>
        public bool CanChangeProbeAssemblySkew()
        {
            // A standard pitch-catch assembly defers to the business parameters and answers false
            // when there are none. Otherwise the skew can change when the pulser's skew angle is
            // not read-only; a null pulser or null settings yields false, because null == false is
            // false.
            if (IsStandardPitchCatchProbeAssembly())
            {
                return _businessProbeAssemblyParameters?.CanFlipSkew() ?? false;
            }

            return Pulser?.MechanicalSettings?.SkewAngle.IsReadOnly == false;
        }

        #endregion

        #region Private Methods

        private bool CanCreateConventionalPitchCatchProbeAssembly()
        {
            return ProbeIdentifier.ConnectorType == ConnectorType.SingleElementConnector
                   && InternalReceiver != null;
        }

        private bool CanCreatePhasedArrayPitchCatchProbeAssembly()
        {
            return ProbeIdentifier.ConnectorType == ConnectorType.MultiElementConnector
                   && InternalReceiver != null;
        }

        private static void ValidateReceiverInformation(IProbe pulser, IProbe receiver)
        {
            // Only the transducer element type is compared. The pulser's configured transducer is
            // read before the receiver check, so the pulser must have one.
            var elementType = pulser.ConfiguredTransducer.Value.ElementType.Value;

            if (receiver != null)
            {
                var receiverElementType = receiver.ConfiguredTransducer.Value.ElementType.Value;

                if (elementType != receiverElementType)
                {
                    throw new ArgumentException("Pulser and receiver should have the same element type.");
                }
            }
        }

        private void InitializeReceiverProperties(int legCount, bool isCentered)
        {
            // Order matters: InitializeIsCentered must run first, because the leg-count and
            // separation builders read _isCenteredProperty.Value. Afterwards the receiver's
            // geometry is enabled or disabled to match _hasReceiver.
            InitializeIsCentered(isCentered);
            InitializeLegCount(legCount);
            InitializeProbeSeparation();
            InitializeCrossingDepthPercentage();
            InitializeCrossingDepth();

            InternalReceiver?.SetHasGeometry(_hasReceiver);
        }

        private void InitializeCrossingDepth()
        {
            // Only conventional business parameters expose a crossing depth, so phased-array
            // assemblies and assemblies without a receiver get null here.
            if (_hasReceiver && _businessProbeAssemblyParameters is IConventionalProbeAssemblyParameters conventionalProbeAssemblyParameters)
            {
                _crossingDepthProperty = PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<double>(DiagnosticSingleton.HandlePropertyLogging, nameof(InitializeCrossingDepth))
                    .SetSourceValue(conventionalProbeAssemblyParameters.CrossingDepth)
                    .SetUnit(Units.Instance.DistanceUnitType.ChoiceValue)
                    .AddUnitParameters(UnitType.Millimeter, new double[] {0.1, 1, 5}, 1, 1)
                    .AddUnitParameters(UnitType.Inch, new double[] {0.001, 0.05, 0.125}, 0.125, 3)
                    .BuildResult("CrossingDepth_Property");

                _crossingDepthProperty.UpdateDebugInformation(GetType().FullName, nameof(InitializeCrossingDepth));
            }
            else
            {
                // Releases a property left over from an earlier receiver-on state when
                // SetHasReceiver switches the receiver off.
                _crossingDepthProperty?.Dispose();
                _crossingDepthProperty = null;
            }
        }

        private void InitializeCrossingDepthPercentage()
        {
            if (_hasReceiver && _businessProbeAssemblyParameters is IConventionalProbeAssemblyParameters conventionalProbeAssemblyParameters)
            {
                _crossingDepthPercentageProperty = PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<double>(DiagnosticSingleton.HandlePropertyLogging, nameof(InitializeCrossingDepthPercentage))
                    .SetSourceValue(conventionalProbeAssemblyParameters.CrossingDepthPercentage)
                    .SetUnit(UnitType.Percent)
                    .AddUnitParameters(UnitType.Percent, new double[] {0.1, 1, 10}, 1, 1)
                    .BuildResult("CrossingDepthPercentage_Property");

                _crossingDepthPercentageProperty.UpdateDebugInformation(GetType().FullName, nameof(InitializeCrossingDepthPercentage));
            }
            else
            {
                _crossingDepthPercentageProperty?.Dispose();
                _crossingDepthPercentageProperty = null;
            }
        }

        /// <summary>
        /// The name property is read-only, so SetUserName, which writes the underlying observable
        /// value, is the way to rename.
        /// </summary>
        private static void InitializeName([NotNull, ItemNotNull] out ObservableValue<string> nameValue, [NotNull, ItemNotNull] out ValueProperty<string> nameProperty, string name)
        {
            nameValue = new ObservableValueBuilder<string>(nameof(InitializeName))
                .SetValue(name)
                .BuildResult(null);

            nameProperty = new ValuePropertyBuilder<string>(nameof(InitializeName))
                .SetSourceValue(nameValue)
                .SetReadOnly(true)
                .BuildResult(null);
        }

        private void InitializeReceiver([NotNull, ItemNotNull] out ObservableValue<IProbe> receiverValue, [NotNull, ItemNotNull] out ValueProperty<IProbe> receiver)
        {
            // Starts from the receiver passed to the constructor and may hold null;
            // ResetReceiverValues republishes it when a receiver is switched on.
            receiverValue = ValueBuilderPool.Instance.GetObservableValueBuilderInstance<IProbe>(null, nameof(InitializeReceiver))
                .Reset()
                .SetValue(InternalReceiver)
                .BuildResult("Receiver");

            receiver = PropertyBuilderPool.Instance.GetValuePropertyBuilderInstance<IProbe>(null, nameof(InitializeReceiver))
                .Reset()
                .SetSourceValue(receiverValue)
                .BuildResult("Receiver_Property");
        }

        private void InitializeLegCount(int legCount)
        {
            if (_hasReceiver)
            {
                _legCount = legCount;

                // The bounded value has no storage of its own: it reads _legCount, writes through
                // SetLegCount and is bounded to 1.._maxLegCount, for example 1..1 for an axial
                // bar.
                _legCountBoundedValue = ValueBuilderPool.Instance.GetBoundedValueBuilderInstance<int>(null, nameof(InitializeLegCount))
                    .Reset()
                    .SetValue(() => _legCount, SetLegCount)
                    .SetFullBoundary(MinimumLegCount, _maxLegCount)
                    .BuildResult("LegCount");

                var increments = new[] { 1, 2, 5 };
                // Leg count is read-only while centered, because centering controls it; the preset
                // increments are 1, 2 and 5.
                _legCountNumericProperty = PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<int>(DiagnosticSingleton.HandlePropertyLogging, nameof(InitializeLegCount))
                    .Reset()
                    .SetSourceValue(_legCountBoundedValue)
                    .SetUnit(UnitType.None)
                    .SetIncrementPreDefined(increments)
                    .SetReadonly(_isCenteredProperty.Value)
                    .BuildResult("LegCount_Property");
            }
            else
            {
                // Without a receiver the leg count is 0, which is also the value ExtractSetup
                // saves.
                _legCount = 0;
                _legCountNumericProperty?.Dispose();
                _legCountNumericProperty = null;
                _legCountBoundedValue?.Dispose();
                _legCountBoundedValue = null;
            }
        }

        private void InitializeProbeSeparation()
        {
            var probeCenterSeparation = _businessProbeAssemblyParameters?.ProbeCenterSeparation;

            if (_hasReceiver && probeCenterSeparation != null)
            {
                // Separation is editable only while centered, the reverse of the leg-count rule,
                // so the user edits one or the other depending on centering.
                _probeSeparationNumericProperty = PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<double>(DiagnosticSingleton.HandlePropertyLogging, nameof(InitializeProbeSeparation))
                    .Reset()
                    .SetSourceValue(probeCenterSeparation)
                    .SetUnit(Units.Instance.DistanceUnitType.ChoiceValue)
                    .AddUnitParameters(UnitType.Millimeter, new double[] { 0.1, 1, 5 }, 1, 1)
                    .AddUnitParameters(UnitType.Inch, new double[] { 0.001, 0.05, 0.125 }, 0.125, 3)
                    .SetReadonly(!_isCenteredProperty.Value)
                    .BuildResult("ProbeSeparation_Property");

                _probeSeparationNumericProperty.UpdateDebugInformation(GetType().FullName, nameof(InitializeProbeSeparation));
            }
            else
            {
                _probeSeparationNumericProperty?.Dispose();
                _probeSeparationNumericProperty = null;
            }
        }

        private void InitializeIsCentered(bool isCentered)
        {
            if (_hasReceiver)
            {
                // The initial centering state is pushed into both probes' mechanical settings
                // right after the build; later changes reach them through OnIsCenteredChanged.
                _isCenteredProperty = PropertyBuilderPool.Instance.GetLocalValuePropertyBuilderInstance<bool>(null, nameof(InitializeIsCentered))
                    .Reset()
                    .SetValue(isCentered)
                    .SetCallback(OnIsCenteredChanged)
                    .SetReadOnly(false)
                    .BuildResult("IsCentered");

                InternalReceiver?.InternalMechanicalSettings.SetProbeAssemblyState(_hasReceiver, _isCenteredProperty.Value);
                InternalPulser?.InternalMechanicalSettings.SetProbeAssemblyState(_hasReceiver, _isCenteredProperty.Value);
            }
            else
            {
                _isCenteredProperty?.Dispose();
                _isCenteredProperty = null;
            }
        }

        /// <summary>
        /// Called by the leg-count bounded value; LegCountChanged is raised only while a receiver
        /// is active.
        /// </summary>
        private void SetLegCount(int value)
        {
            _legCount = value;

            if (_hasReceiver)
                LegCountChanged?.Invoke();
        }

        private void OnIsCenteredChanged(bool isCentered, bool previousValue)
        {
            // Keeps leg count and separation in opposite read-only states, then tells both probes
            // the new centering.
            _legCountNumericProperty.IsReadOnly = isCentered;
            if(_probeSeparationNumericProperty != null)
                _probeSeparationNumericProperty.IsReadOnly = !isCentered;

            InternalReceiver?.InternalMechanicalSettings.SetProbeAssemblyState(_hasReceiver, isCentered);
            InternalPulser?.InternalMechanicalSettings.SetProbeAssemblyState(_hasReceiver, isCentered);
        }

        private void SetHasReceiver(bool hasReceiver, bool configureProbeInBusiness)
        {
            // Returns early when the state is unchanged, so the resets, callback and event below
            // run only on a real switch.
            if (_hasReceiver == hasReceiver)
            {
                return;
            }

            _hasReceiver = hasReceiver;

            // Receiver properties are rebuilt with centering on and Math.Min(2, _maxLegCount)
            // legs, for example 1 for an axial bar.
            InitializeReceiverProperties(Math.Min(DefaultLegCount, _maxLegCount), true);

            ResetReceiverValues();

            SetProbeAssemblyStates();

            // Index offset and probe separation restart at 0 on every switch, before any default
            // separation is applied below.
            MechanicalSettings.IndexOffset.Value = 0.0;
            _businessProbeAssemblyParameters.ProbeCenterSeparation.Value = 0.0;

            if (_businessProbeAssemblyParameters is IConventionalProbeAssemblyParameters conventionalProbeAssemblyParameters)
            {
                conventionalProbeAssemblyParameters.SetHasReceiver(hasReceiver);

                if (hasReceiver)
                {
                    conventionalProbeAssemblyParameters.SetDefaultPcsForStandardPitchCatch();
                }
            }

            // With a receiver, the business layer recomputes index positioning; without one, both
            // probes' index offsets are zeroed.
            if (hasReceiver)
            {
                _businessProbeAssemblyParameters?.UpdateIndexProbePositioning();
            }
            else
            {
                _businessProbeAssemblyParameters.ProbeCenterSeparation.Value = 0;
                ResetProbePositioning();
            }

            // Lets listeners of the assembled settings pick up the index offset changes made
            // above.
            _assembledMechanicalSettings?.NotifyIndexOffsetChanged();

            if (configureProbeInBusiness)
            {
                // To notify the business, to sync.
                _onHasReceiverChanged.Invoke(hasReceiver);
            }

            // Raised last, once the properties and business state all match the new receiver
            // state.
            HasReceiverChanged?.Invoke();
        }

        private void ResetProbePositioning()
        {
            // Zeroes the index offset directly in each probe's own mechanical settings.
            InternalPulser.InternalMechanicalSettings.SetIndexOffset(0);
            InternalReceiver.InternalMechanicalSettings.SetIndexOffset(0);
        }

        /// <summary>
        /// Setup-only variant of SetHasReceiver: it rebuilds the receiver properties even when the
        /// value is unchanged, and it skips the business resets, the callback and
        /// HasReceiverChanged.
        /// </summary>
        private void SetupSetHasReceiver(bool value)
        {
            _hasReceiver = value;
            InitializeReceiverProperties(Math.Min(DefaultLegCount, _maxLegCount), true);
            SetProbeAssemblyStates();
        }

        private void ResetReceiverValues()
        {
            // Scan offset and skew are copied even when no receiver is active; only a null
            // receiver skips them. The receiver then takes the pulser's transducer, and also its
            // wedge unless that transducer has an integrated wedge.
            UpdateReceiverScanOffset();

            UpdateReceiverSkewAngle();

            if (_hasReceiver)
            {
                _receiverValueProperty.Value = InternalReceiver;

                InternalReceiver.ConfiguredTransducer.Value = InternalPulser.ConfiguredTransducer.Value;

                if (!InternalReceiver.InternalConfiguredTransducer.Value.IsIntegratedWedge.Value)
                {
                    InternalReceiver.ConfiguredWedge.Value = InternalPulser.ConfiguredWedge.Value;
                }
            }
        }

        private void SetProbeAssemblyStates()
        {
            // Without a centering property, that is without an active receiver, the state is sent
            // as not centered.
            var isCentered = _isCenteredProperty?.Value ?? false;
            InternalReceiver?.InternalMechanicalSettings.SetProbeAssemblyState(_hasReceiver, isCentered);
            InternalPulser.InternalMechanicalSettings.SetProbeAssemblyState(_hasReceiver, isCentered);
        }

        public void SetUserName(string name)
        {
            _userNameValue.Value = name;
        }

        private void UpdateReceiverScanOffset()
        {
            // The pulser's scan offset is in the chosen display distance unit and is converted to
            // millimetres for the receiver; 1 in inches becomes 25.4.
            var convertedValue = UnitUtils.Convert(InternalPulser.MechanicalSettings.ScanOffset.Value, Units.Instance.DistanceUnitType.ChoiceValue.Value, UnitType.Millimeter);

            InternalReceiver?.InternalMechanicalSettings.SetScanOffset(convertedValue);
        }
        private void UpdateReceiverSkewAngle()
        {
            // The receiver takes the pulser's opposite skew: a pulser at 90 degrees gives a
            // receiver at 270.
            InternalReceiver?.InternalMechanicalSettings.SetSkewAngle(GetOppositeAngle(InternalPulser.MechanicalSettings.SkewAngle.Value));
        }

        private static double GetOppositeAngle(double currentAngleDeg)
        {
            // C# % keeps the sign of the dividend, so results lie in (-360, 360): 200 gives 20,
            // while -270 gives -90.
            return (currentAngleDeg + 180.0) % 360.0;
        }

        private void UpdateMaxLegCount(ISpecimen specimen)
        {
            // Only an axial scan of a bar lowers the limit; a bar specimen without Bar details
            // keeps the full maximum.
            if (specimen.PartType.Value == PartType.Bar && specimen.Bar != null && specimen.Bar.ScanOrientation.Value == ScanOrientation.Axial)
            {
                _maxLegCount = AxialBarMaximumLegCount;
            }
            else
            {
                _maxLegCount = MaximumLegCount;
            }
        }

        public bool IsStandardPitchCatchProbeAssembly()
        {
            // An attached TOFD group rules out standard pitch-catch, even when a receiver is
            // active.
            return HasReceiver && !IsTofdGroupAttachedToProbeAssembly;
        }

        #endregion

        #region Internal Properties

        public IInternalProbe InternalPulser { get; }
        public IInternalProbe InternalReceiver { get; }

        public IInternalMechanicalSettings InternalMechanicalSettings { get; }

        public IProbeAssemblyParameters InternalBusinessProbeAssemblyParameters => _businessProbeAssemblyParameters;

        public IValueProperty<string> UserName => _userNameProperty;

        #endregion

        #region Implementation of IProbeAssembly

        public ProbeId ProbeIdentifier { get; }

        public IProbe Pulser => InternalPulser;

        public IValueProperty<IProbe> Receiver => _receiverValueProperty;

        /// <summary>
        /// An element that allows the system to identify whether a probe assembly 
        /// is a single probe assembly with a probe receiving the waves emitted on specimen 
        /// or if it's a probe assembly that combines two probes (One in pulsing, and one in receiving).
        /// </summary>
        public bool HasReceiver
        {
            get => _hasReceiver;
            set
            {
                // The setter is ignored for dual phased-array configurations, leaving the receiver
                // state unchanged.
                if (InternalPulser.ProbeConfiguration.IsDualPhasedArray())
                {
                    return;
                }

                SetHasReceiver(value, true);
            }
        }

        public bool IsTofdGroupAttachedToProbeAssembly { get; set; }

        public INumericProperty<int> LegCount => _legCountNumericProperty;
        public INumericProperty<double> ProbeSeparation => _probeSeparationNumericProperty;

        /// <summary>
        /// Crossing depth expressed as a percentage of the thickness.
        /// </summary>
        public INumericProperty<double> CrossingDepthPercentage => _crossingDepthPercentageProperty;

        /// <summary>
        /// Crossing depth expressed in distance units.
        /// </summary>
        public INumericProperty<double> CrossingDepth => _crossingDepthProperty;

        /// <summary>
        /// tells whether leg count and index offset is controlled automatically in order to maintain the probeAssembly centered regarding the index position.
        /// This is a specific behavior to allow centered pitch catch procedures.
        /// </summary>
        public IValueProperty<bool> IsCentered => _isCenteredProperty;

        /// <summary>
        /// Prefers the assembled settings created for pitch-catch business parameters and falls
        /// back to the pulser's settings when there are none.
        /// </summary>
        public IMechanicalSettings MechanicalSettings => (IMechanicalSettings)_assembledMechanicalSettings ?? InternalPulser.InternalMechanicalSettings;

        public event Action LegCountChanged;
        public event Action HasReceiverChanged;

        public IDevice ParentDevice => _parentDevice;

        /// <summary>
        /// Queried from the mechanical layer on each access; callers use ?. on it, so it may be
        /// null.
        /// </summary>
        public IPhasedArrayProbeAssembly BusinessPhasedArrayProbeAssembly => _businessMechanical.GetPhasedArrayProbeAssembly(_probeAssemblyIdentifier);

        #endregion Implementation of IProbeAssembly

        #region Implementation of IDisposable

        public void Dispose()
        {
            // Owned disposables go first, then the properties, then the values they wrap, and last
            // both probes, which this assembly owns.
            _disposables.ForEach(d => d.Dispose());
            _disposables.Clear();

            _userNameProperty?.Dispose();
            _receiverValueProperty?.Dispose();
            _isCenteredProperty?.Dispose();

            _legCountNumericProperty?.Dispose();
            _probeSeparationNumericProperty?.Dispose();
            _crossingDepthProperty?.Dispose();
            _crossingDepthPercentageProperty?.Dispose();

            _legCountBoundedValue?.Dispose();
            _receiverValue?.Dispose();
            InternalPulser?.Dispose();
            InternalReceiver?.Dispose();
        }

        #endregion

        public void ApplySetup(Minoza.Model.Setup.ProbeAssemblySetup probeAssemblySetup)
        {
            // A setup recorded for another connector is rejected before anything changes.
            if (probeAssemblySetup.ConnectorIdentifier != ProbeIdentifier.Id)
            {
                throw new InvalidOperationException($"Setup for probeAssembly id {probeAssemblySetup.ConnectorIdentifier} passed to probeAssembly {ProbeIdentifier.Id}");
            }

            // Rebuilds the receiver properties first, so the null checks below reflect the setup's
            // receiver state.
            SetupSetHasReceiver(probeAssemblySetup.ProbeAssemblyHasReceiver);

            // reset isCentered because it may have some impact on other properties, for example if it is true and we change leg count, it will be reset during setup and can result to a modified value.
            if (IsCentered != null)
            {
                IsCentered.Value = false;
            }

            if (LegCount != null)
            {
                LegCount.Value = probeAssemblySetup.LegCount;
            }

            if (IsCentered != null)
            {
                IsCentered.Value = probeAssemblySetup.ProbeAssemblyIsCentered;
            }
        }

        public static Minoza.Model.Setup.ProbeAssemblySetup ExtractSetup(IProbeAssembly probeAssembly)
        {
            // Without a receiver, the setup saves not-centered and 0 legs. The short-circuit also
            // avoids reading IsCentered and LegCount, which this class leaves null in that state.
            return new Minoza.Model.Setup.ProbeAssemblySetup
            {
                ConnectorIdentifier = probeAssembly.ProbeIdentifier.Id,
                ProbeAssemblyHasReceiver = probeAssembly.HasReceiver,
                ProbeAssemblyIsCentered = probeAssembly.HasReceiver && probeAssembly.IsCentered.Value,
                LegCount = probeAssembly.HasReceiver ? probeAssembly.LegCount.Value : 0
            };
        }
    }
}
