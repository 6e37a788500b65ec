/*
 * Turns reading descriptors into entries on a SingleContextCScanDataConfiguration. For each
 * reading type it chooses which gate amplitude, gate position, water position, probe-to-gate
 * distance, thickness or plain position data to register. AddRange drops null descriptors and
 * types whose own identifier is already a key, then passes each remaining one to Add. Add's switch
 * makes the configuration calls, and several cases also register an identifier of another type the
 * reading relies on: Amplitude, TrueDepth, TfmAmplitude, TfmSkip1 or AdvancedUltrasoundPosition.
 * Gate-based cases read GateConfigs[0]; thickness types also read GateConfigs[1] when it exists.
 * Values outside the ReadingType enum throw.
 */
using System;
using System.Collections.Generic;
using Minoza.BusinessCore.Pipeline;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.Gate;

namespace Minoza.Model.Reading
{
    internal static class ReadingConfigurationFactory
    {
        /// <summary>
        /// Descriptors are handled in list order, so when several readings touch the same
        /// identifier, the first one to reach Add decides how that entry is set up.
        /// </summary>
        internal static void AddRange(
            IEnumerable<ReadingDescriptor> readings, SingleContextCScanDataConfiguration configuration)
        {
            foreach (ReadingDescriptor reading in readings)
            {
                if (reading != null)
                {
                    // The identifier is built from the type alone, so this check cannot tell apart
                    // two descriptors of one type with different gate settings. Identifiers that
                    // Add registers under other types are not checked here.
                    CScanDataIdentifier identifier = new CScanDataIdentifier(reading.Type);
                    if (!configuration.Configurations.ContainsKey(identifier))
                    {
                        Add(reading, configuration);
                    }
                }
            }
        }

        /// <summary>
        /// Add does no duplicate check of its own; AddRange does that. Cases that read gates throw
        /// ArgumentException when GateConfigs is empty.
        /// </summary>
        internal static void Add(ReadingDescriptor reading, SingleContextCScanDataConfiguration configuration)
        {
            switch (reading.Type)
            {
                // Amplitude, trueDepth, peakToPeak & envelop
                case ReadingType.Amplitude:
                case ReadingType.TrueDepth:
                case ReadingType.PeakToPeak:
                case ReadingType.Envelop:
                case ReadingType.TfmAmplitude:
                case ReadingType.TfmTrueDepth:
                case ReadingType.TfmGatedAmplitude:
                {
                    // Only the first gate config is used. A synchronization gate appended by
                    // ReadingDescriptor at index 1 is ignored for these types.
                    if (reading.GateConfigs.Count < 1)
                    {
                        throw new ArgumentException("Gate Config missing");
                    }

                    // The (ushort) cast hands the configuration the GateID enum's numeric value.
                    // The reading's own polarity is passed through unchanged.
                    configuration.AddGateAmplitude(
                        new CScanDataIdentifier(reading.Type),
                        (ushort)reading.GateConfigs[0].GateId,
                        reading.GateConfigs[0].GateSignalPolarity);
                    break;
                }
                case ReadingType.AmplitudeEnvelope:
                case ReadingType.TrueDepthEnvelope:
                case ReadingType.EchodynamicQueryProbe:
                case ReadingType.TotalFocusingMethod:
                case ReadingType.TfmPng:
                {
                    // Amplitude is registered under the Amplitude identifier rather than the
                    // reading's type, with polarity forced to Positive whatever the gate config
                    // says.
                    if (reading.GateConfigs.Count < 1)
                    {
                        throw new ArgumentException("Gate Config missing");
                    }

                    // These types does not force gate to have the matching polarity but they need a positive detection. 
                    configuration.AddGateAmplitude(
                        new CScanDataIdentifier(ReadingType.Amplitude),
                        (ushort)reading.GateConfigs[0].GateId,
                        GateSignalPolarity.Positive);
                    // Position goes under the reading's own type, so one reading of this group
                    // yields two entries: Amplitude and its own type.
                    configuration.AddGatePosition(
                        new CScanDataIdentifier(reading.Type),
                        (ushort)reading.GateConfigs[0].GateId,
                        reading.GateConfigs[0].EventType,
                        reading.PositionCorrectionType);
                    break;
                }
                case ReadingType.PhaseInversion:
                case ReadingType.PhaseInversionEnvelope:
                case ReadingType.TfmPhaseInversion:
                case ReadingType.TfmPhaseInversionEnvelope:
                {
                    if (reading.GateConfigs.Count < 1)
                    {
                        throw new ArgumentException("Gate Config missing");
                    }

                    // This types does force gate to have the matching polarity. 
                    configuration.AddGateAmplitude(
                        new CScanDataIdentifier(ReadingType.TrueDepth),
                        (ushort)reading.GateConfigs[0].GateId,
                        reading.GateConfigs[0].GateSignalPolarity);
                    // Unlike the group above, the amplitude goes under the TrueDepth identifier
                    // and keeps the reading's own polarity. Position is keyed by the reading's
                    // type.
                    configuration.AddGatePosition(
                        new CScanDataIdentifier(reading.Type),
                        (ushort)reading.GateConfigs[0].GateId,
                        reading.GateConfigs[0].EventType,
                        reading.PositionCorrectionType);

                    break;
                }
                case ReadingType.CycleCount:
                case ReadingType.CycleStart:
                case ReadingType.CycleEnd:
                case ReadingType.EchodynamicDecay:
                case ReadingType.FrequencyRatio:
                case ReadingType.LowToHighFrequency:
                case ReadingType.StartCrossing:
                case ReadingType.PeakToPeakAmplitude:
                case ReadingType.RiseTime:
                case ReadingType.FallTime:
                case ReadingType.PulseWidth:
                case ReadingType.TfmSkip1:
                {
                    if (reading.GateConfigs.Count < 1)
                    {
                        throw new ArgumentException("Gate Config missing");
                    }

                    // These types need only a gate position, keyed by their own type and taken
                    // from the first gate's event.
                    configuration.AddGatePosition(
                        new CScanDataIdentifier(reading.Type),
                        (ushort)reading.GateConfigs[0].GateId,
                        reading.GateConfigs[0].EventType,
                        reading.PositionCorrectionType);
                    break;
                }
                case ReadingType.WaterPath:
                {
                    if (reading.GateConfigs.Count < 1)
                    {
                        throw new ArgumentException("Gate Config missing");
                    }

                    configuration.AddGateWaterPosition(
                        new CScanDataIdentifier(reading.Type),
                        (ushort)reading.GateConfigs[0].GateId,
                        reading.GateConfigs[0].EventType,
                        reading.PositionCorrectionType);
                    break;
                }
                case ReadingType.Skip1:
                case ReadingType.Skip2:
                {
                    if (reading.GateConfigs.Count < 1)
                    {
                        throw new ArgumentException("Gate Config missing");
                    }

                    // Records the distance from the probe front face to the gate position. No
                    // position correction type is passed for these.
                    configuration.AddDistanceBetweenProbeFrontFaceAndGatePosition(
                        new CScanDataIdentifier(reading.Type), (ushort)reading.GateConfigs[0].GateId,
                        reading.GateConfigs[0].EventType);
                    break;
                }
                // For a configuration AddPosition is required, no need to use type Position.
                // At the time of implementation this array was not used as position.
                case ReadingType.TrueDepthMinimum:
                case ReadingType.TrueDepthMinimumInWindow:
                case ReadingType.Thickness:
                case ReadingType.PeakToPeakThickness:
                case ReadingType.PeakToPeakMinimumThickness:
                case ReadingType.PeakToPeakMinimumThicknessInWindow:
                case ReadingType.PhaseInversionMinimumThickness:
                case ReadingType.PhaseInversionMinimumThicknessInWindow:
                case ReadingType.EchoToEchoThickness:
                case ReadingType.TfmThickness:
                {
                    if (reading.GateConfigs.Count < 1)
                    {
                        throw new ArgumentException("Gate Config missing");
                    }

                    // With one gate the reading is a single gate position. With two or more, a
                    // thickness is measured between the first two gates.
                    if (reading.GateConfigs.Count == 1)
                    {
                        // The two flags follow the helpers below. Example:
                        // TrueDepthMinimumInWindow sets both, TrueDepthMinimum sets only the
                        // first, and Thickness sets neither.
                        configuration.AddGatePosition(
                            new CScanDataIdentifier(reading.Type),
                            (ushort)reading.GateConfigs[0].GateId,
                            reading.GateConfigs[0].EventType,
                            reading.PositionCorrectionType,
                            IsReadingTypeMinimumThickness(reading),
                            IsReadingTypeMinimumThicknessInZone(reading));
                    }
                    else
                    {
                        // The argument order is reversed: GateConfigs[1] goes first and
                        // GateConfigs[0] second. Example: a thickness source with Measure1 on gate
                        // A and Measure2 on gate B passes B, then A. A Thickness descriptor built
                        // with GateICrossing sync has [A, I] and so passes I, then A.
                        configuration.AddThickness(
                            new CScanDataIdentifier(reading.Type),
                            (ushort)reading.GateConfigs[1].GateId,
                            reading.GateConfigs[1].EventType,
                            (ushort)reading.GateConfigs[0].GateId,
                            reading.GateConfigs[0].EventType,
                            reading.PositionCorrectionType,
                            IsReadingTypeMinimumThickness(reading),
                            IsReadingTypeMinimumThicknessInZone(reading));
                    }

                    break;
                }
                case ReadingType.Ascan:
                {
                    // Ascan needs no gate config, so an empty GateConfigs list is fine here.
                    configuration.AddAmplitude(new CScanDataIdentifier(reading.Type));
                    break;
                }
                case ReadingType.ZoneAmplitude:
                {
                    // ZoneAmplitude also needs no gate.
                    configuration.AddZoneAmplitude(new CScanDataIdentifier(reading.Type));
                    break;
                }
                case ReadingType.AdvancedUltrasoundPosition:
                {
                    // Plain position with the reading's correction type and no gate.
                    configuration.AddPosition(
                        new CScanDataIdentifier(reading.Type),
                        reading.PositionCorrectionType);
                    break;
                }
                // FlawDepth reading also uses AdvancedUltrasoundPosition configuration.
                case ReadingType.FlawDepth:
                {
                    configuration.AddPosition(
                        new CScanDataIdentifier(reading.Type),
                        reading.PositionCorrectionType);

                    // Dynamic config requirement added to support viewer backward compatibility with files containing 
                    // a FlawDepth reading, but no AdvancedUltrasoundPosition reading.
                    CScanDataIdentifier identifier = new CScanDataIdentifier(ReadingType.AdvancedUltrasoundPosition);
                    // The fallback entry always uses VolumeScan, whatever correction the FlawDepth
                    // reading carries. If it has been added, AddRange then finds the key and skips
                    // a later AdvancedUltrasoundPosition reading, so reading order decides that
                    // entry's correction.
                    if (!configuration.Configurations.ContainsKey(identifier))
                    {
                        configuration.AddPosition(identifier, UltrasoundPositionCorrectionType.VolumeScan);
                    }

                    break;
                }
                case ReadingType.WeldDepth:
                {
                    // ReadingDescriptor's general constructor gives WeldDepth gate A as its first
                    // config.
                    configuration.AddGatePosition(
                        new CScanDataIdentifier(reading.Type),
                        (ushort)reading.GateConfigs[0].GateId,
                        reading.GateConfigs[0].EventType,
                        reading.PositionCorrectionType);
                    break;
                }
                case ReadingType.TfmWidth:
                {
                    if (reading.GateConfigs.Count < 1)
                    {
                        throw new ArgumentException("Gate Config missing");
                    }

                    // TfmWidth registers data under TfmAmplitude and TfmSkip1, and nothing under
                    // its own identifier.
                    configuration.AddGateAmplitude(
                        new CScanDataIdentifier(ReadingType.TfmAmplitude),
                        (ushort)reading.GateConfigs[0].GateId,
                        reading.GateConfigs[0].GateSignalPolarity);
                    configuration.AddGatePosition(
                        new CScanDataIdentifier(ReadingType.TfmSkip1),
                        (ushort)reading.GateConfigs[0].GateId,
                        reading.GateConfigs[0].EventType,
                        reading.PositionCorrectionType);
                    break;
                }
                default:
                {
                    // Other known reading types need no configuration.
                    if (Enum.IsDefined(typeof(ReadingType), reading.Type))
                    {
                        break;
                    }

                    // An undefined value, such as an integer cast to ReadingType, throws with
                    // parameter name "Type".
                    throw new ArgumentOutOfRangeException("Type", reading.Type, null);
                }
            }
        }

        /// <summary>
        /// Every in-zone minimum type also counts as a minimum type, so a true result from the
        /// in-zone helper makes this one true as well.
        /// </summary>
        private static bool IsReadingTypeMinimumThickness(ReadingDescriptor reading)
        {
            return IsReadingTypeMinimumThicknessInZone(reading) ||
                   reading.Type == ReadingType.TrueDepthMinimum ||
                   reading.Type == ReadingType.PeakToPeakMinimumThickness ||
                   reading.Type == ReadingType.PhaseInversionMinimumThickness;
        }

        /// <summary>
        /// True only for the three InWindow types. AddGatePosition and AddThickness receive this as
        /// their last argument.
        /// </summary>
        private static bool IsReadingTypeMinimumThicknessInZone(ReadingDescriptor reading)
        {
            return reading.Type == ReadingType.TrueDepthMinimumInWindow ||
                   reading.Type == ReadingType.PeakToPeakMinimumThicknessInWindow ||
                   reading.Type == ReadingType.PhaseInversionMinimumThicknessInWindow;
        }
    }
}
