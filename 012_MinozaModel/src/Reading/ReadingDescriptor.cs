/*
 * Describes one requested reading: its type, the gates it samples in order, and the position
 * correction, TFM mode and technology settings that go with it. ReadingConfigurationFactory turns
 * these into configuration entries. The four constructors fill GateConfigs differently. The
 * general one picks a default gate (A, B or I) from the type and may append a synchronization
 * gate. The thickness-source one copies one or two measures, and the other two leave the list
 * empty. Index 0 holds the measured gate; index 1, when present, holds either the synchronization
 * gate or a second thickness measure.
 */
using System;
using System.Collections.Generic;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.Gate;
using Minoza.Model.UltrasoundTechnology.TotalFocusingMethod;

namespace Minoza.Model.Reading
{
    internal class ReadingDescriptor
    {
        internal ReadingType Type { get; }

        /// <summary>
        /// readonly fixes the list reference, not its contents. The entries are structs, so
        /// changing one means replacing it in the list.
        /// </summary>
        internal readonly List<GateConfig> GateConfigs;
        internal UltrasoundPositionCorrectionType PositionCorrectionType { get; set; }
        /// <summary>
        /// Only the TfmMode constructor sets this; the other constructors leave the enum default.
        /// </summary>
        internal TfmMode TfmMode { get; set; }
        /// <summary>
        /// Only the general constructor sets this; the other constructors leave the enum default.
        /// </summary>
        internal Technology TechnologyType { get; set; }

        /// <summary>
        /// Types not listed in the switch get an empty GateConfigs list, and
        /// gateSynchronizationType is never examined for them. The factory reads the gate, event
        /// and polarity from these configs but not the peak type.
        /// </summary>
        internal ReadingDescriptor(
            ReadingType type,
            GateEventType eventType = GateEventType.Crossing,
            GatePeakType peakType = GatePeakType.Highest,
            UltrasoundPositionCorrectionType positionCorrection = UltrasoundPositionCorrectionType.Parallel,
            GateSynchronizationType gateSynchronizationType = GateSynchronizationType.Pulse,
            Technology technology = Technology.ConventionalUltrasound)
        {
            Type = type;
            GateConfigs = new List<GateConfig>();
            PositionCorrectionType = positionCorrection;
            TechnologyType = technology;

            // Thickness gets gate A while TrueDepth and PeakToPeakThickness get gate B.
            // Attenuation and Velocity receive gates although the factory has no case for them.
            switch (type)
            {
                case ReadingType.Amplitude:
                case ReadingType.Thickness:
                case ReadingType.Envelop:
                case ReadingType.PeakToPeak:
                case ReadingType.AmplitudeEnvelope:
                case ReadingType.TrueDepthEnvelope:
                case ReadingType.EchodynamicQueryProbe:
                case ReadingType.PeakToPeakAmplitude:
                case ReadingType.CycleCount:
                case ReadingType.CycleEnd:
                case ReadingType.FrequencyRatio:
                case ReadingType.FallTime:
                case ReadingType.Attenuation:
                case ReadingType.Skip1:
                case ReadingType.WeldDepth:
                //TFM
                case ReadingType.TotalFocusingMethod:
                case ReadingType.TfmAmplitude:
                case ReadingType.TfmPng:
                case ReadingType.TfmTrueDepth:
                case ReadingType.TfmThickness:
                case ReadingType.TfmSkip1:
                case ReadingType.TfmWidth:
                    // The caller's event and peak apply to this measured gate, and the polarity is
                    // always Absolute.
                    GateConfigs.Add(
                        new GateConfig(
                            GateID.A,
                            eventType,
                            peakType,
                            GateSignalPolarity.Absolute));
                    // This runs after the measured gate is added, so any synchronization gate
                    // lands at index 1.
                    AddSynchronizationGateConfig(gateSynchronizationType);
                    break;

                case ReadingType.TrueDepth:
                case ReadingType.PeakToPeakThickness:
                case ReadingType.PhaseInversion:
                case ReadingType.PhaseInversionEnvelope:
                case ReadingType.CycleStart:
                case ReadingType.EchodynamicDecay:
                case ReadingType.LowToHighFrequency:
                case ReadingType.RiseTime:
                case ReadingType.PulseWidth:
                case ReadingType.Velocity:
                case ReadingType.Skip2:
                case ReadingType.TfmPhaseInversion:
                case ReadingType.TfmPhaseInversionEnvelope:
                    // Same pattern as above but on gate B, again followed by the optional
                    // synchronization gate.
                    GateConfigs.Add(
                        new GateConfig(
                            GateID.B,
                            eventType,
                            peakType,
                            GateSignalPolarity.Absolute));
                    AddSynchronizationGateConfig(gateSynchronizationType);
                    break;

                case ReadingType.WaterPath:
                case ReadingType.StartCrossing:
                case ReadingType.TfmGatedAmplitude:
                    // No synchronization gate is appended for these types, so
                    // gateSynchronizationType has no effect on them.
                    GateConfigs.Add(
                        new GateConfig(
                            GateID.I,
                            eventType,
                            peakType,
                            GateSignalPolarity.Absolute));
                    break;
            }
        }

        /// <summary>
        /// Appends the gate that synchronizes the measurement as a second entry. Pulse adds
        /// nothing, and values other than the listed ones throw.
        /// </summary>
        private void AddSynchronizationGateConfig(GateSynchronizationType gateSynchronizationType)
        {
            switch (gateSynchronizationType)
            {
                case GateSynchronizationType.GateACrossing:
                    {
                        GateConfigs.Add(new GateConfig(GateID.A, GateEventType.Crossing, GatePeakType.First,
                            GateSignalPolarity.Absolute));
                        break;
                    }
                case GateSynchronizationType.GateAPeak:
                    {
                        GateConfigs.Add(new GateConfig(GateID.A, GateEventType.Crossing, GatePeakType.First,
                            GateSignalPolarity.Absolute));
                        break;
                    }
                case GateSynchronizationType.GateICrossing:
                    {
                        GateConfigs.Add(new GateConfig(GateID.I, GateEventType.Crossing, GatePeakType.First,
                            GateSignalPolarity.Absolute));
                        break;
                    }
                case GateSynchronizationType.Pulse:
                    break;
                default:
                    // Only reached for types that add a gate, because types outside the
                    // constructor's switch never call this method.
                    throw new ArgumentOutOfRangeException(nameof(gateSynchronizationType), gateSynchronizationType,
                        null);
            }
        }

        /// <summary>
        /// The defaults here differ from the general constructor: correction is Curved, and
        /// TechnologyType and TfmMode stay at their enum defaults.
        /// </summary>
        internal ReadingDescriptor(
            ReadingType readingType,
            IThicknessSource thicknessSource,
            UltrasoundPositionCorrectionType positionCorrection = UltrasoundPositionCorrectionType.Curved)
        {
            Type = readingType;
            GateConfigs = new List<GateConfig>();
            PositionCorrectionType = positionCorrection;

            if (thicknessSource == null)
            {
                // Without a source, the reading falls back to gate A with a crossing event and the
                // highest peak.
                GateConfigs.Add(new GateConfig(GateID.A, GateEventType.Crossing, GatePeakType.Highest,
                    GateSignalPolarity.Absolute));
            }
            else if (thicknessSource.Measure2 == null)
            {
                // With no second measure, the factory treats a thickness type as a single gate
                // position.
                GateConfigs.Add(new GateConfig(
                    thicknessSource.Measure1.Gate,
                    thicknessSource.Measure1.Event,
                    thicknessSource.Measure1.PeakType,
                    GateSignalPolarity.Absolute));
            }
            else
            {
                GateConfigs.Add(new GateConfig(
                    thicknessSource.Measure1.Gate,
                    thicknessSource.Measure1.Event,
                    thicknessSource.Measure1.PeakType,
                    GateSignalPolarity.Absolute));
                // Measure2 goes to index 1, and the factory passes that index first to
                // AddThickness.
                GateConfigs.Add(new GateConfig(
                    thicknessSource.Measure2.Gate,
                    thicknessSource.Measure2.Event,
                    thicknessSource.Measure2.PeakType,
                    GateSignalPolarity.Absolute));
            }
        }

        /// <summary>
        /// Leaves GateConfigs empty. That suits gate-free types such as Ascan, ZoneAmplitude,
        /// AdvancedUltrasoundPosition or FlawDepth. Gate-based types that check the list make the
        /// factory throw ArgumentException.
        /// </summary>
        internal ReadingDescriptor(
            ReadingType type,
            UltrasoundPositionCorrectionType positionCorrection)
        {
            Type = type;
            GateConfigs = new List<GateConfig>();
            PositionCorrectionType = positionCorrection;
        }

        /// <summary>
        /// For TFM readings whose gates are not set here. GateConfigs stays empty and
        /// TechnologyType keeps its enum default.
        /// </summary>
        internal ReadingDescriptor(
            ReadingType type,
            TfmMode tfmMode,
            UltrasoundPositionCorrectionType positionCorrection = UltrasoundPositionCorrectionType.Parallel)
        {
            Type = type;
            TfmMode = tfmMode;

            GateConfigs = new List<GateConfig>();
            PositionCorrectionType = positionCorrection;
        }
    }
}
