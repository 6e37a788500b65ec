/*
 * Turns a requested reading type into one or more reading descriptors, each fixing the reading
 * type actually used, the gate whose event and peak settings apply, the position correction, the
 * gate synchronization and the technology. The choices depend on the group currently selected. Its
 * technology decides whether the full matrix capture (TFM) substitutions apply. Its C-scan gate
 * selector supplies gate settings, and its TFM mode is attached to some descriptors. The thickness
 * source and the synchronization types come from delegates called at creation time. Create is the
 * entry point: A-curve types may give two descriptors, every other type exactly one, and unlisted
 * types throw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Extensions;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.Gate;
using Minoza.Model.UltrasoundTechnology.TotalFocusingMethod;
using Minoza.Model.Probe;
using BaseUtil.Net.Value.Presentation;
using static Minoza.BusinessCore.PhasedArray.ProbeConfigurationTypeExtensions;

namespace Minoza.Model.Reading
{
    internal class ReadingDescriptorFactory : IReadingDescriptorFactory
    {
        /// <summary>Gets the thickness source.</summary>
        private readonly Func<IThicknessSource> _thicknessSourceGetter;

        /// <summary>Gets the group.</summary>
        private readonly IChoiceProperty<IGroup> _groupSelector;
        /// <summary>
        /// Consulted only for TfmAmplitudeGate1 and TfmAmplitudeGate2 requests; every other gate
        /// descriptor ends up with Pulse synchronization.
        /// </summary>
        private readonly Func<GateID, GateSynchronizationType> _gateSynchronizationTypeGetter;

        public ReadingDescriptorFactory(IChoiceProperty<IGroup> groupSelector, Func<IThicknessSource> thicknessSourceGetter, Func<GateID, GateSynchronizationType> gateSynchronizationTypeGetter)
        {
            thicknessSourceGetter.ThrowIfNull("thicknessSourceGetter");
            groupSelector.ThrowIfNull("groupSelector");
            _gateSynchronizationTypeGetter = gateSynchronizationTypeGetter;
            gateSynchronizationTypeGetter.ThrowIfNull("gateSynchronizationTypeGetter");

            _thicknessSourceGetter = thicknessSourceGetter;
            _groupSelector = groupSelector;
        }

        /// <summary>Creates the specified type.</summary>
        /// <param name="readingType">Type of the reading.</param>
        /// <returns>The descriptor.</returns>
        public IReadOnlyList<ReadingDescriptor> Create(ReadingType readingType)
        {
            // The four A-curve types are routed separately because they can yield more than one
            // descriptor: two for a TFM group, otherwise one.
            if (readingType == ReadingType.AcurveAmplitude || readingType == ReadingType.AcurveFlaw
                || readingType == ReadingType.AcurveAmplitudeEcho || readingType == ReadingType.AcurveFlawEcho)
                return CreateACurve(readingType);

            // Every other type gives one descriptor wrapped in a new list; unsupported types throw
            // ArgumentOutOfRangeException from the switch.
            var descriptor = CreateSingleDescriptor(readingType);
            return new List<ReadingDescriptor> { descriptor };
        }

        private IReadOnlyList<ReadingDescriptor> CreateACurve(ReadingType readingType)
        {
            // For TFM the requested A-curve type is dropped: the result is a gate A
            // TfmAmplitudeGate1 descriptor followed by an APercent descriptor carrying the group's
            // TFM mode.
            if (IsTfm())
                return CreateTfmACurve();

            return CreateNonTfmACurve(readingType);
        }

        private IReadOnlyList<ReadingDescriptor> CreateTfmACurve()
        {
            // Synchronization is fixed to Pulse here, not taken from the delegate used when
            // TfmAmplitudeGate1 is requested on its own.
            var firstReading = CreateGate(ReadingType.TfmAmplitudeGate1, GateID.A, UltrasoundPositionCorrectionType.AngleCorrectedDepth, GateSynchronizationType.Pulse);
            var secondReading = CreateAPercent();

            var readingList = new List<ReadingDescriptor> { firstReading, secondReading };

            return readingList;
        }

        private IReadOnlyList<ReadingDescriptor> CreateNonTfmACurve(ReadingType readingType)
        {
            // Keeps the caller's A-curve type on gate A with the default Pulse synchronization.
            var firstReading = CreateGate(readingType, GateID.A, UltrasoundPositionCorrectionType.AngleCorrectedDepth);

            var readingList = new List<ReadingDescriptor> { firstReading };

            return readingList;
        }

        /// <summary>Determines whether this instance is TFM.</summary>
        /// <returns><c>true</c> if this instance is TFM.</returns>
        private bool IsTfm()
        {
            // Compares the selected group's technology with full matrix capture; with no group
            // selected, Value is null and the dereference throws NullReferenceException.
            return _groupSelector.Value.GroupTechnology.Value == Technology.FullMatrixCaptureUltrasound;
        }

        /// <summary>Creates the specified type.</summary>
        /// <param name="type">The type.</param>
        /// <returns>The descriptor.</returns>
        private ReadingDescriptor CreateSingleDescriptor(ReadingType type)
        {
            // Evaluated once before the switch, so even types that ignore it need a selected
            // group.
            bool isTfm = IsTfm();

            switch (type)
            {
                case ReadingType.TfmAmplitudeGate1:
                    // Only the two TFM gate-amplitude types take their synchronization from the
                    // injected delegate, queried with the same gate the descriptor uses.
                    return CreateGate(type, GateID.A, UltrasoundPositionCorrectionType.AngleCorrectedDepth, _gateSynchronizationTypeGetter(GateID.A));
                case ReadingType.TfmAmplitudeGate2:
                    return CreateGate(type, GateID.B, UltrasoundPositionCorrectionType.AngleCorrectedDepth, _gateSynchronizationTypeGetter(GateID.B));
                case ReadingType.TfmAmplitudeIG:
                    return CreateGate(type, GateID.I, UltrasoundPositionCorrectionType.AngleCorrectedDepth);
                case ReadingType.TfmDepthIG:
                    return CreateGate(type, GateID.I, UltrasoundPositionCorrectionType.AngleCorrectedDepth);
                case ReadingType.TfmEchoToEcho:
                    // On a TFM group the type is rewritten to TfmAmplitudeGate1; otherwise it
                    // stays TfmEchoToEcho. A dual phased array probe on the group's source probe
                    // assembly selects angle-corrected depth, and any other probe selects adapted
                    // thickness.
                    ReadingType adaptedReadingType = isTfm ? ReadingType.TfmAmplitudeGate1 : ReadingType.TfmEchoToEcho;
                    if (_groupSelector.Value.SourceProbeAssembly.Value.Pulser.ProbeConfiguration.IsDualPhasedArray())
                        return CreateGate(adaptedReadingType, GateID.A, UltrasoundPositionCorrectionType.AngleCorrectedDepth);
                    else
                        return CreateGate(adaptedReadingType, GateID.A, UltrasoundPositionCorrectionType.AdaptedThickness);
                case ReadingType.TfmDepthGate2:
                    return CreateGate(type, GateID.B, UltrasoundPositionCorrectionType.AdaptedThickness);
                case ReadingType.TfmBeamIndexGate1:
                    return CreateGate(type, GateID.A, UltrasoundPositionCorrectionType.AngleCorrectedDepth);
                case ReadingType.TfmBeamIndexGate2:
                    return CreateGate(type, GateID.B, UltrasoundPositionCorrectionType.AngleCorrectedDepth);
                case ReadingType.MinThickness:
                    return CreateGate(type, GateID.A, UltrasoundPositionCorrectionType.AdaptedPositionWithInterfaceEcho);
                case ReadingType.MinWallMcCallion:
                    return CreateGate(type, GateID.B, UltrasoundPositionCorrectionType.AdaptedPositionWithInterfaceEcho);

                // Readings based on thickness source
                case ReadingType.TofdTotal:
                case ReadingType.TofdIn:
                case ReadingType.RFCrossOver:
                    // These descriptors carry the current thickness source instead of gate
                    // settings; the three groups of cases differ only in position correction.
                    return new ReadingDescriptor(type, _thicknessSourceGetter(), UltrasoundPositionCorrectionType.AngleCorrectedDepth);
                case ReadingType.TfmAmplitudeAdapted:
                case ReadingType.TfmAmplitude:
                    return new ReadingDescriptor(type, _thicknessSourceGetter(), UltrasoundPositionCorrectionType.RearSurface);
                case ReadingType.TfmPhaseAdapted:
                case ReadingType.TfmPhase:
                    return new ReadingDescriptor(type, _thicknessSourceGetter(), UltrasoundPositionCorrectionType.Adapted);
                case ReadingType.Amplitude:
                case ReadingType.AmplitudeFlaw:
                case ReadingType.AmplitudeMax:
                    // On a TFM group the amplitude types are replaced by APercent. Unlike the
                    // APercent case, this descriptor is built by CreateGate alone, so no TFM mode
                    // is assigned to it.
                    if (isTfm)
                    {
                        return CreateGate(ReadingType.APercent, GateID.A, UltrasoundPositionCorrectionType.AngleCorrectedDepth, GateSynchronizationType.Pulse);
                    }
                    return CreateGate(type, GateID.A, UltrasoundPositionCorrectionType.AngleCorrectedDepth, GateSynchronizationType.Pulse);
                case ReadingType.AmplitudeEcho:
                case ReadingType.Depth:
                case ReadingType.GatedAmplitude:
                case ReadingType.GatedLocation:
                case ReadingType.TofdPeakToPeak:
                case ReadingType.TofdPositiveAmp:
                case ReadingType.TofdNegativeAmp:
                case ReadingType.MinWallMichelson:
                    // Gate A, angle-corrected depth and Pulse synchronization, with event and peak
                    // types taken from gate A when it exists.
                    return CreateGate(type, GateID.A, UltrasoundPositionCorrectionType.AngleCorrectedDepth, GateSynchronizationType.Pulse);
                case ReadingType.APercent:
                    return CreateAPercent();
                case ReadingType.DepthEcho:
                case ReadingType.DepthForEcho:
                case ReadingType.TofdTotalInTenthOfNanosecond:
                case ReadingType.DepthForMaxEcho:
                case ReadingType.DepthIn:
                case ReadingType.WallLossPercentage:
                case ReadingType.WallLossThickness:
                    // Same settings as the gate A group above, but gate B supplies the event and
                    // peak types.
                    return CreateGate(type, GateID.B, UltrasoundPositionCorrectionType.AngleCorrectedDepth, GateSynchronizationType.Pulse);
                case ReadingType.EchoCount:
                    return CreateGate(type, GateID.I, UltrasoundPositionCorrectionType.AngleCorrectedDepth);
                case ReadingType.Thickness:
                    // Thickness and ThicknessEcho become TfmAmplitudeGate1 on a TFM group; either
                    // way they keep gate A and interface-echo position correction.
                    if (isTfm)
                    {
                        return CreateGate(ReadingType.TfmAmplitudeGate1, GateID.A, UltrasoundPositionCorrectionType.AdaptedPositionWithInterfaceEcho);
                    }
                    return CreateGate(type, GateID.A, UltrasoundPositionCorrectionType.AdaptedPositionWithInterfaceEcho);
                case ReadingType.ThicknessAdapted:
                    return CreateGate(type, GateID.B, UltrasoundPositionCorrectionType.AdaptedPositionWithInterfaceEcho);
                case ReadingType.ThicknessEcho:
                    if (isTfm)
                    {
                        return CreateGate(ReadingType.TfmAmplitudeGate1, GateID.A, UltrasoundPositionCorrectionType.AdaptedPositionWithInterfaceEcho);
                    }
                    return CreateGate(type, GateID.A, UltrasoundPositionCorrectionType.AdaptedPositionWithInterfaceEcho);
                case ReadingType.ThicknessAdaptedEcho:
                    return CreateGate(type, GateID.B, UltrasoundPositionCorrectionType.AdaptedPositionWithInterfaceEcho);
                case ReadingType.ThicknessAllMAPS:
                    // The MAPS thickness and flaw-length descriptors carry the group's TFM mode
                    // instead of gate settings.
                    return new ReadingDescriptor(type, GetTfmMode(), UltrasoundPositionCorrectionType.AdaptedThickness);
                case ReadingType.FlawLengthAllMAPS:
                    return new ReadingDescriptor(type, GetTfmMode(), UltrasoundPositionCorrectionType.RearSurface);
                case ReadingType.TfmEchoToEchoGateA:
                    return CreateGate(type, GateID.A, UltrasoundPositionCorrectionType.AdaptedThickness);
                case ReadingType.Arrival:
                case ReadingType.ArrivalFlaw:
                case ReadingType.ArrivalN1:
                case ReadingType.ArrivalN2:
                case ReadingType.ArrivalN3:
                case ReadingType.ArrivalN4:
                case ReadingType.IE1Amplitude:
                case ReadingType.IE1Width:
                case ReadingType.IE1Position:
                case ReadingType.IE2Amplitude:
                case ReadingType.IE2Width:
                case ReadingType.IE2Position:
                case ReadingType.Echo1Amplitude:
                case ReadingType.Echo1Width:
                case ReadingType.Echo1Position:
                case ReadingType.Echo2Amplitude:
                case ReadingType.Echo2Width:
                case ReadingType.Echo2Position:
                case ReadingType.Echo3Amplitude:
                case ReadingType.Echo3Width:
                case ReadingType.Echo3Position:
                case ReadingType.Echo4Amplitude:
                case ReadingType.Echo4Width:
                case ReadingType.Echo4Position:
                case ReadingType.TofdThicknessAtWaveCrossing:
                case ReadingType.TofdThicknessAtPositiveAmp:
                case ReadingType.TofdThicknessAtNegativeAmp:
                case ReadingType.TofdThicknessTotal:
                case ReadingType.TofdThicknessIn:
                case ReadingType.EchoToEcho:
                case ReadingType.EfficiencyAmp:
                case ReadingType.EfficiencyWidth:
                case ReadingType.SignalToNoiseRatio:
                case ReadingType.VelocityRatio:
                case ReadingType.Attenuation:
                case ReadingType.EchoToEchoFlaw:
                case ReadingType.InterfaceEchoCount:
                case ReadingType.Gate1Amplitude:
                case ReadingType.Gate1Position:
                case ReadingType.Gate1Width:
                case ReadingType.Gate2Amplitude:
                case ReadingType.Gate2Position:
                case ReadingType.Gate2Width:
                case ReadingType.Gate3Amplitude:
                case ReadingType.Gate3Position:
                case ReadingType.Gate3Width:
                case ReadingType.GateIAmplitude:
                case ReadingType.GateIPosition:
                case ReadingType.GateIWidth:
                case ReadingType.PulseWidth:
                case ReadingType.RiseTime:
                case ReadingType.Velocity:
                case ReadingType.TimeOfFlight:
                case ReadingType.TimeOfFlightFlaw:
                case ReadingType.SoundPath:
                case ReadingType.SoundPathFlaw:
                case ReadingType.Material_Path:
                case ReadingType.IW:
                case ReadingType.SelectedAngle:
                case ReadingType.CScanX:
                case ReadingType.CScanY:
                case ReadingType.CScanZ:
                case ReadingType.Gain:
                case ReadingType.ReferenceAmplitude:
                    // All these types get one fixed descriptor: crossing event, first peak,
                    // sound-path-time correction, Pulse and conventional ultrasound, whatever the
                    // group's technology or gate settings.
                    return new ReadingDescriptor(type, GateEventType.Crossing, GatePeakType.First, UltrasoundPositionCorrectionType.SoundPathTime, GateSynchronizationType.Pulse, Technology.ConventionalUltrasound);
                case ReadingType.AmplitudeAllMAPS:
                case ReadingType.AmplitudeFlawAllMAPS:
                case ReadingType.AmplitudeEchoAllMAPS:
                    // Amplitude MAPS types carry the TFM mode with sound-path-time correction.
                    return new ReadingDescriptor(type, GetTfmMode(), UltrasoundPositionCorrectionType.SoundPathTime);
                case ReadingType.HardnessDepth:
                    return CreateHardnessDepth();
                default:
                    // Any type not listed above throws; the A-curve types never get here because
                    // Create sends them to CreateACurve.
                    throw new ArgumentOutOfRangeException("type", type, null);
            }
        }

        private ReadingDescriptor CreateAPercent()
        {
            // Built like a gate A amplitude descriptor, then the TFM mode is assigned after
            // construction because CreateGate does not set it.
            var descriptor = CreateGate(ReadingType.APercent, GateID.A, UltrasoundPositionCorrectionType.AngleCorrectedDepth, GateSynchronizationType.Pulse);
            descriptor.TfmMode = GetTfmMode();
            return descriptor;
        }

        private ReadingDescriptor CreateHardnessDepth()
        {
            // Uses the default Pulse synchronization, then attaches the group's TFM mode in the
            // same way as CreateAPercent.
            var adcDescriptor = CreateGate(ReadingType.HardnessDepth, GateID.A, UltrasoundPositionCorrectionType.AngleCorrectedDepth);
            adcDescriptor.TfmMode = GetTfmMode();
            return adcDescriptor;
        }

        /// <summary>Creates the gate descriptor.</summary>
        /// <param name="type">The type.</param>
        /// <param name="gateId">The gate identifier.</param>
        /// <param name="ultrasoundPositionCorrectionType">Type of position correction for gate calibration.</param>
        /// <param name="gateSynchronizationType">Type of data sent to synchronize readings between two gates.</param>
        /// <returns>The descriptor.</returns>
        private ReadingDescriptor CreateGate(ReadingType type, GateID gateId, UltrasoundPositionCorrectionType ultrasoundPositionCorrectionType, GateSynchronizationType gateSynchronizationType = GateSynchronizationType.Pulse)
        {
            // Looks the gate up in the group's current C-scan gate selector; the result is null
            // when there is no group, no ultrasound formation, or no gate with that ID.
            IGate gate = GetGate(gateId);
            if (gate == null)
            {
                // Without a gate, a crossing event and first peak are assumed and synchronization
                // is forced to Pulse, ignoring the gateSynchronizationType argument; technology
                // still comes from the selected group, so a group is required.
                return new ReadingDescriptor(type, GateEventType.Crossing, GatePeakType.First, ultrasoundPositionCorrectionType, GateSynchronizationType.Pulse, _groupSelector.Value.GroupTechnology.Value);
            }
            // With a gate, its current event and peak settings are copied into the descriptor
            // together with the requested synchronization.
            return new ReadingDescriptor(type, gate.EventType.Value, gate.PeakType.Value, ultrasoundPositionCorrectionType, gateSynchronizationType, _groupSelector.Value.GroupTechnology.Value);
        }

        private IChoiceProperty<IGate> GetCurrentGateSelector()
        {
            // The null-conditional steps return null when no group is selected or the group has no
            // ultrasound formation.
            return _groupSelector.Value?.FormationSettings.UltrasoundFormation.Value?.CScanGateAccessor.GetCurrentGateSelector();
        }

        /// <summary>Gets the gate for the specified identifier.</summary>
        /// <param name="gateId">The gate identifier.</param>
        /// <returns>The <see cref="IGate"/>.</returns>
        public IGate GetGate(GateID gateId)
        {
            // The explicit cast throws InvalidCastException if the selector does not implement the
            // read-only interface; a null selector passes through as null.
            IReadOnlyChoiceProperty<IGate> gateSelector = (IReadOnlyChoiceProperty<IGate>)GetCurrentGateSelector();
            if (gateSelector == null)
                return null;

            // Compares the enum value cast to uint with each available gate's ID and takes the
            // first match, or null when none match.
            return gateSelector.AvailableValues.FirstOrDefault(g => g.ID == (uint)gateId);
        }

        private TfmMode GetTfmMode()
        {
            // Dereferences the selected group directly, so a group must be selected.
            return _groupSelector.Value.TfmMode;
        }
    }
}
