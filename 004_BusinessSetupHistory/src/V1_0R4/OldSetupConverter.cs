/*
 * Converts a V1_0R3 business setup object graph into the matching V1_0R4 graph by copying field
 * values and recursing into child objects. Every method is an overload of Convert, and the
 * compiler picks the overload from the declared type of each argument. That lets the single
 * top-level call descend through the technology, context group, specimen, mechanical, data area
 * and output sections without any dispatch code. Reference-type inputs map null to null, lists are
 * rebuilt element by element, and each enum value goes through a bidirectional enum dictionary
 * built on the spot. The class has no fields, so calls share no state and may run in any order or
 * concurrently.
 */
using System.Linq;
using System.Collections.Generic;
using BaseUtil.Net;
using BusinessSetupHistory.V1_0R3.Setup;
using BusinessSetupHistory.V1_0R3.Setup.Alarm;
using BusinessSetupHistory.V1_0R3.Setup.Calibration;
using BusinessSetupHistory.V1_0R3.Setup.Conventional;
using BusinessSetupHistory.V1_0R3.Setup.Enums;
using BusinessSetupHistory.V1_0R3.Setup.FocalLaws;
using BusinessSetupHistory.V1_0R3.Setup.Outputs;
using BusinessSetupHistory.V1_0R3.Setup.PhasedArray;
using BusinessSetupHistory.V1_0R3.Setup.TotalFocusingMethod;
using Enums = BusinessSetupHistory.V1_0R3.Setup.Enums;

namespace BusinessSetupHistory.V1_0R4
{
    /// <summary>
    /// Static holder for the conversion overloads. Source types are the unqualified names brought
    /// in by the V1_0R3 using directives, and the Enums alias points at the V1_0R3 enums. Target
    /// types are written as Setup.X, which resolves inside the enclosing V1_0R4 namespace. Keeping
    /// that split consistent matters: writing an unqualified type as a return type would turn a
    /// converter into an identity-shaped overload that could capture calls meant for another.
    /// </summary>
    static class OldSetupConverter
    {
        /// <summary>
        /// Entry point for a whole setup. Each section is converted independently by the overload
        /// matching its type, so a null section in the source stays null in the result while the
        /// rest is still filled. AcquisitionRate and InterleaveEnabled are plain values and are
        /// assigned without conversion.
        /// </summary>
        public static Setup.BusinessSetup Convert(BusinessSetup setup)
        {
            // A null root yields a null result instead of an exception. Every reference-type
            // overload below follows the same rule, so a caller at any depth can pass a
            // possibly-null child straight through without checking it first.
            if (setup == null)
            {
                return null;
            }

            // Object-initializer assignments run in the order written. Each Convert call here
            // finishes its whole subtree before the next property is assigned, but no conversion
            // reads another's result, so the order has no effect on the output.
            return new Setup.BusinessSetup
            {
                ConventionalTechnology = Convert(setup.ConventionalTechnology),
                PhasedArrayTechnology = Convert(setup.PhasedArrayTechnology),
                FullMatrixCaptureTechnology = Convert(setup.FullMatrixCaptureTechnology),
                ContextGroupSetups = Convert(setup.ContextGroupSetups),
                SpecimenSetup = Convert(setup.SpecimenSetup),
                MechanicalSetup = Convert(setup.MechanicalSetup),
                DataAreaSetup = Convert(setup.DataAreaSetup),
                OutputSetup = Convert(setup.OutputSetup),
                AcquisitionRate = setup.AcquisitionRate,
                InterleaveEnabled = setup.InterleaveEnabled,
                DataStorageType = Convert(setup.DataStorageType),
                CreationVersion = Convert(setup.CreationVersion),
            };
        }

        /// <summary>
        /// Wraps the connector list only. The result holds a new list rather than the source list,
        /// so later edits to either setup's list do not affect the other.
        /// </summary>
        public static Setup.Conventional.ConventionalTechnologySetup Convert(ConventionalTechnologySetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new Setup.Conventional.ConventionalTechnologySetup
            {
                Connectors = Convert(setup.Connectors)
            };
        }

        /// <summary>
        /// Rebuilds the list in the same order and with the same count. An empty list gives a new
        /// empty list, and null entries stay null because the element overload returns null for
        /// them. For example, [a, null, b] becomes [a', null, b']. The adapter converter calls this
        /// same overload for its conventional connectors, so nested connectors follow identical
        /// rules.
        /// </summary>
        public static List<Setup.Conventional.ConventionalConnectorSetup> Convert(List<ConventionalConnectorSetup> setup)
        {
            if (setup == null)
            {
                return null;
            }

            // The method group Convert resolves to the ConventionalConnectorSetup overload because
            // of the list's element type. Adding another Convert overload that also accepts that
            // element type would change which one is chosen or make the call ambiguous, and the
            // same holds for every Select(Convert) in this class.
            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// Copies the identifier and the pulser and receiver indices and voltage as plain values.
        /// The ProbePulser and ProbeReceiver properties both go through the probe overload, so each
        /// side gets its own converted probe even when the source uses one probe for both.
        /// </summary>
        public static Setup.Conventional.ConventionalConnectorSetup Convert(ConventionalConnectorSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new Setup.Conventional.ConventionalConnectorSetup
            {
                Identifier = setup.Identifier,
                ProbePulser = Convert(setup.ProbePulser),
                ProbeReceiver = Convert(setup.ProbeReceiver),
                PulserVoltage = setup.PulserVoltage,
                PulserIndex = setup.PulserIndex,
                ReceiverIndex = setup.ReceiverIndex
            };
        }

        /// <summary>
        /// ProbeType goes through the enum overload. Pulser and Wedge are converted by whichever
        /// overloads match their declared types. IsIntegratedWedge is only copied; the wedge is
        /// converted whether or not that flag is set.
        /// </summary>
        public static Setup.Conventional.ConventionalProbeSetup Convert(ConventionalProbeSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new Setup.Conventional.ConventionalProbeSetup
            {
                Pulser = Convert(setup.Pulser),
                Wedge = Convert(setup.Wedge),
                ProbeType = Convert(setup.ProbeType),
                IsIntegratedWedge = setup.IsIntegratedWedge
            };
        }

        /// <summary>
        /// RectangularElement and RoundElement are each converted on their own, and each yields
        /// null when absent. A transducer that defines only one element shape therefore keeps the
        /// other shape null, and no check ties the shape to anything else.
        /// </summary>
        public static Setup.Conventional.ConventionalTransducerSetup Convert(ConventionalTransducerSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new Setup.Conventional.ConventionalTransducerSetup
            {
                ModelName = setup.ModelName,
                Serie = setup.Serie,
                SerialNumber = setup.SerialNumber,
                Frequency = setup.Frequency,
                RectangularElement = Convert(setup.RectangularElement),
                RoundElement = Convert(setup.RoundElement)
            };
        }

        /// <summary>
        /// Length and Width are copied unchanged, with no unit change or range check. Zero or
        /// negative values pass through as they are.
        /// </summary>
        public static Setup.Conventional.ConventionalRectangularElementSetup Convert(ConventionalRectangularElementSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new Setup.Conventional.ConventionalRectangularElementSetup
            {
                Length = setup.Length,
                Width = setup.Width
            };
        }

        /// <summary>
        /// Copies only the diameter. A null element returns null rather than an element with a zero
        /// diameter, so a missing shape stays distinguishable from a zero one.
        /// </summary>
        public static Setup.Conventional.ConventionalRoundElementSetup Convert(ConventionalRoundElementSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new Setup.Conventional.ConventionalRoundElementSetup
            {
                Diameter = setup.Diameter
            };
        }

        /// <summary>
        /// Dimensions, angles, delay and velocity are copied as plain values. WaveType goes through
        /// its enum overload, and Offset through the conventional wedge offset overload, which
        /// returns null when the source wedge has no offset.
        /// </summary>
        public static Setup.Conventional.ConventionalWedgeSetup Convert(ConventionalWedgeSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new Setup.Conventional.ConventionalWedgeSetup
            {
                ModelName = setup.ModelName,
                Serie = setup.Serie,
                SerialNumber = setup.SerialNumber,
                Angle = setup.Angle,
                Delay = setup.Delay,
                Length = setup.Length,
                Width = setup.Width,
                Height = setup.Height,
                WaveType = Convert(setup.WaveType),
                Velocity = setup.Velocity,
                Offset = Convert(setup.Offset),
                WedgeAngle = setup.WedgeAngle,
                Inset = setup.Inset
            };
        }

        /// <summary>
        /// An enum value cannot be null, so there is no guard. The builder is created, filled by
        /// AutomaticFill with no explicit entries, built with the argument false, used for a single
        /// Convert and then discarded. The correspondence between source and target values
        /// therefore comes entirely from the builder's automatic fill. Because nothing is cached,
        /// every call repeats the build.
        /// </summary>
        public static Setup.Enums.WaveType Convert(Enums.WaveType setup)
        {
            return
                new BidirectionalEnumDictionaryBuilder<Enums.WaveType, Setup.Enums.WaveType>()
                    .AutomaticFill()

                    .BuildBidirectionalDictionary(false)

                    .Convert(setup);
        }

        /// <summary>
        /// The primary, secondary and tertiary offsets are copied unchanged. The structure matches
        /// the phased-array wedge offset, but the two are distinct source types, so each needs its
        /// own overload.
        /// </summary>
        public static Setup.Conventional.ConventionalWedgeOffsetSetup Convert(ConventionalWedgeOffsetSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new Setup.Conventional.ConventionalWedgeOffsetSetup
            {
                Primary = setup.Primary,
                Secondary = setup.Secondary,
                Tertiary = setup.Tertiary
            };
        }

        /// <summary>
        /// Converts a conventional probe type the same way as the other enum overloads, with a new
        /// builder per call. Phased-array probe types are a distinct enum with their own overload,
        /// so this one is never chosen for them.
        /// </summary>
        public static Setup.Enums.ProbeType Convert(Enums.ProbeType setup)
        {
            return
                new BidirectionalEnumDictionaryBuilder<Enums.ProbeType, Setup.Enums.ProbeType>()
                    .AutomaticFill()

                    .BuildBidirectionalDictionary(false)

                    .Convert(setup);
        }

        /// <summary>
        /// Phased-array counterpart of the conventional technology converter. Only the connector
        /// list is carried, so any other data would have to be added here explicitly.
        /// </summary>
        public static Setup.PhasedArray.PhasedArrayTechnologySetup Convert(PhasedArrayTechnologySetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new Setup.PhasedArray.PhasedArrayTechnologySetup
            {
                Connectors = Convert(setup.Connectors)
            };
        }

        /// <summary>
        /// Keeps order and count, and turns null entries into null entries. The adapter converter
        /// reuses this overload for its own connector list, so converting a technology can recurse
        /// into connectors nested inside adapters.
        /// </summary>
        public static List<Setup.PhasedArray.PhasedArrayConnectorSetup> Convert(List<PhasedArrayConnectorSetup> setup)
        {
            if (setup == null)
            {
                return null;
            }

            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// Identifier, PulseSafety, PulserVoltage and ElementOffset are copied as plain values.
        /// Probe and Adapter are converted recursively. Recursion through adapters stops wherever
        /// an Adapter is null.
        /// </summary>
        public static Setup.PhasedArray.PhasedArrayConnectorSetup Convert(PhasedArrayConnectorSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new Setup.PhasedArray.PhasedArrayConnectorSetup
            {
                Identifier = setup.Identifier,
                Probe = Convert(setup.Probe),
                Adapter = Convert(setup.Adapter),
                PulseSafety = setup.PulseSafety,
                PulserVoltage = setup.PulserVoltage,
                ElementOffset = setup.ElementOffset,
            };
        }

        /// <summary>
        /// Wedge and DualWedge are converted separately, each null-checked, so both, one or neither
        /// may be present in the result. IsIntegratedWedge is copied and is not used to decide
        /// which wedge to convert.
        /// </summary>
        public static Setup.PhasedArray.PhasedArrayProbeSetup Convert(PhasedArrayProbeSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new Setup.PhasedArray.PhasedArrayProbeSetup
            {
                ProbeType = Convert(setup.ProbeType),
                IsIntegratedWedge = setup.IsIntegratedWedge,
                Pulser = Convert(setup.Pulser),
                Receiver = Convert(setup.Receiver),
                Wedge = Convert(setup.Wedge),
                DualWedge = Convert(setup.DualWedge),
                Orientation = Convert(setup.Orientation)
            };
        }

        /// <summary>
        /// A separate overload from the conventional ProbeType because the two enums are distinct
        /// types. Overload resolution routes each probe's ProbeType by the declared type of that
        /// property.
        /// </summary>
        public static Setup.Enums.PhasedArrayProbeType Convert(Enums.PhasedArrayProbeType setup)
        {
            return
                new BidirectionalEnumDictionaryBuilder<Enums.PhasedArrayProbeType, Setup.Enums.PhasedArrayProbeType>()
                    .AutomaticFill()

                    .BuildBidirectionalDictionary(false)

                    .Convert(setup);
        }

        /// <summary>
        /// Serial data, frequency, elevation and housing are copied directly, and ProgrammationDate
        /// is assigned without conversion. PrimaryAxis and SecondaryAxis both go through the axis
        /// layout overload, and Elements goes through the element list overload.
        /// </summary>
        public static Setup.PhasedArray.PhasedArrayTransducerSetup Convert(PhasedArrayTransducerSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new Setup.PhasedArray.PhasedArrayTransducerSetup
            {
                Model = setup.Model,
                Serie = setup.Serie,
                SerialNumber = setup.SerialNumber,
                ProgrammationDate = setup.ProgrammationDate,
                Frequency = setup.Frequency,
                PrimaryAxis = Convert(setup.PrimaryAxis),
                SecondaryAxis = Convert(setup.SecondaryAxis),
                Elements = Convert(setup.Elements),
                Elevation = setup.Elevation,
                Housing = setup.Housing,
            };
        }

        /// <summary>
        /// ElementQuantity, ElementGap, ElementLength, CasingLength and ReferencePoint are copied.
        /// Nothing here checks that ElementQuantity matches the number of entries in the
        /// transducer's Elements list.
        /// </summary>
        public static Setup.PhasedArray.PhasedArrayAxisLayoutSetup Convert(PhasedArrayAxisLayoutSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new Setup.PhasedArray.PhasedArrayAxisLayoutSetup
            {
                Type = Convert(setup.Type),
                CasingLength = setup.CasingLength,
                ElementGap = setup.ElementGap,
                ElementLength = setup.ElementLength,
                ElementQuantity = setup.ElementQuantity,
                ReferencePoint = setup.ReferencePoint
            };
        }

        /// <summary>
        /// Maps the axis layout type with a builder built per call. Because the axis layout
        /// converter runs once for each axis, a transducer with both axes builds two dictionaries.
        /// </summary>
        public static Setup.Enums.PhasedArrayAxisLayoutType Convert(Enums.PhasedArrayAxisLayoutType setup)
        {
            return
                new BidirectionalEnumDictionaryBuilder<Enums.PhasedArrayAxisLayoutType, Setup.Enums.PhasedArrayAxisLayoutType>()
                    .AutomaticFill()

                    .BuildBidirectionalDictionary(false)

                    .Convert(setup);
        }

        /// <summary>
        /// Preserves element order, which keeps each element's position in the list unchanged
        /// alongside its Number and indices.
        /// </summary>
        public static List<Setup.PhasedArray.PhasedArrayElementSetup> Convert(List<PhasedArrayElementSetup> setup)
        {
            if (setup == null)
            {
                return null;
            }

            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// Enabled, Number, PrimaryIndex and SecondaryIndex are copied unchanged. There is no
        /// renumbering, so duplicate or gapped numbers in the source carry over as they are.
        /// </summary>
        public static Setup.PhasedArray.PhasedArrayElementSetup Convert(PhasedArrayElementSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new Setup.PhasedArray.PhasedArrayElementSetup
            {
                Enabled = setup.Enabled,
                Number = setup.Number,
                PrimaryIndex = setup.PrimaryIndex,
                SecondaryIndex = setup.SecondaryIndex,
            };
        }

        /// <summary>
        /// Copies model, serial and geometry fields, and converts Offset through the phased-array
        /// offset overload. A missing offset yields null, not a zero offset.
        /// </summary>
        public static Setup.PhasedArray.PhasedArrayWedgeSetup Convert(PhasedArrayWedgeSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new Setup.PhasedArray.PhasedArrayWedgeSetup
            {
                Model = setup.Model,
                Serie = setup.Serie,
                SerialNumber = setup.SerialNumber,
                Angle = setup.Angle,
                Height = setup.Height,
                Length = setup.Length,
                Width = setup.Width,
                PocketDepth = setup.PocketDepth,
                Velocity = setup.Velocity,
                Offset = Convert(setup.Offset)
            };
        }

        /// <summary>
        /// Same three-axis offset as the conventional version, but a distinct source type, so the
        /// compiler needs this separate overload for phased-array and dual wedges.
        /// </summary>
        public static Setup.PhasedArray.PhasedArrayWedgeOffsetSetup Convert(PhasedArrayWedgeOffsetSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new Setup.PhasedArray.PhasedArrayWedgeOffsetSetup
            {
                Primary = setup.Primary,
                Secondary = setup.Secondary,
                Tertiary = setup.Tertiary
            };
        }

        /// <summary>
        /// Dual wedge fields, including roof angle, squint angle and transducer separation, are
        /// copied directly. Offset reuses the phased-array wedge offset overload, the same one the
        /// single wedge uses.
        /// </summary>
        public static Setup.PhasedArray.PhasedArrayDualWedgeSetup Convert(PhasedArrayDualWedgeSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new Setup.PhasedArray.PhasedArrayDualWedgeSetup
            {
                Model = setup.Model,
                Serie = setup.Serie,
                SerialNumber = setup.SerialNumber,
                Damping = setup.Damping,
                Angle = setup.Angle,
                RoofAngle = setup.RoofAngle,
                SquintAngle = setup.SquintAngle,
                Height = setup.Height,
                Length = setup.Length,
                Width = setup.Width,
                TransducerSeparation = setup.TransducerSeparation,
                Velocity = setup.Velocity,
                Offset = Convert(setup.Offset)
            };
        }

        /// <summary>
        /// Converts the probe orientation with a builder built per call, like every other enum
        /// overload in this class.
        /// </summary>
        public static Setup.Enums.ProbeOrientation Convert(Enums.ProbeOrientation setup)
        {
            return
                new BidirectionalEnumDictionaryBuilder<Enums.ProbeOrientation, Setup.Enums.ProbeOrientation>()
                    .AutomaticFill()

                    .BuildBidirectionalDictionary(false)

                    .Convert(setup);
        }

        /// <summary>
        /// An adapter carries two connector lists, converted by the phased-array and conventional
        /// list overloads that also serve the technology sections. Either list may be null
        /// independently, and each null list stays null.
        /// </summary>
        public static Setup.PhasedArray.PhasedArrayAdapterSetup Convert(PhasedArrayAdapterSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new Setup.PhasedArray.PhasedArrayAdapterSetup
            {
                Model = setup.Model,
                PhasedArrayConnectorSetups = Convert(setup.PhasedArrayConnectorSetups),
                ConventionalConnectorSetups = Convert(setup.ConventionalConnectorSetups),
            };
        }

        /// <summary>
        /// The FMC technology holds settings and TFM context groups. These ContextGroupSetups are
        /// TotalFocusingMethodContextGroupSetups, distinct from the business-level
        /// ContextGroupSetup list, so overload resolution sends each list to a different converter.
        /// </summary>
        public static Setup.TotalFocusingMethod.FullMatrixCaptureTechnologySetup Convert(FullMatrixCaptureTechnologySetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new Setup.TotalFocusingMethod.FullMatrixCaptureTechnologySetup
            {
                SettingsSetups = Convert(setup.SettingsSetups),
                ContextGroupSetups = Convert(setup.ContextGroupSetups)
            };
        }

        /// <summary>
        /// Keeps order and count, and null entries stay null.
        /// </summary>
        public static List<Setup.TotalFocusingMethod.FullMatrixCaptureSettingsSetup> Convert(List<FullMatrixCaptureSettingsSetup> setup)
        {
            if (setup == null)
            {
                return null;
            }

            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// Identifier, gain, connector identifier, pulse width and frequency are copied. Pulsers
        /// and Receivers are assigned directly rather than through a Convert overload, so their
        /// values move across unchanged.
        /// </summary>
        public static Setup.TotalFocusingMethod.FullMatrixCaptureSettingsSetup Convert(FullMatrixCaptureSettingsSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new Setup.TotalFocusingMethod.FullMatrixCaptureSettingsSetup
            {
                Identifier = setup.Identifier,
                AnalogGain = setup.AnalogGain,
                ConnectorIdentifier = setup.ConnectorIdentifier,
                PulseWidth = setup.PulseWidth,
                PulserFrequency = setup.PulserFrequency,
                Pulsers = setup.Pulsers,
                Receivers = setup.Receivers
            };
        }

        /// <summary>
        /// List wrapper for TFM context groups. An empty list stays empty, and a null list stays
        /// null.
        /// </summary>
        public static List<Setup.TotalFocusingMethod.TotalFocusingMethodContextGroupSetups> Convert(List<TotalFocusingMethodContextGroupSetups> setup)
        {
            if (setup == null)
            {
                return null;
            }

            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// Offsets, gain and FullMatrixCaptureSettingsIdentifier are copied. Nothing here checks
        /// that a settings entry with that identifier exists in the converted settings list. Enum
        /// fields and wave type lists go through their own overloads, and Pulsers and Receivers are
        /// assigned directly, as in the settings converter.
        /// </summary>
        public static Setup.TotalFocusingMethod.TotalFocusingMethodContextGroupSetups Convert(TotalFocusingMethodContextGroupSetups setup)
        {
            if (setup == null)
            {
                return null;
            }

            // ScattererAngle and IsScattererDirectional read no source field. Every converted TFM
            // group therefore gets angle 0 and a non-directional scatterer, whatever the source
            // holds. Changing these literals changes all migrated groups at once.
            return new Setup.TotalFocusingMethod.TotalFocusingMethodContextGroupSetups
            {
                Identifier = setup.Identifier,
                IndexOffset = setup.IndexOffset,
                ScanOffset = setup.ScanOffset,
                ContextSetups = Convert(setup.ContextSetups),
                ComputationZoneSetup = Convert(setup.ComputationZoneSetup),
                FullMatrixCaptureSettingsIdentifier = setup.FullMatrixCaptureSettingsIdentifier,
                Pulsers = setup.Pulsers,
                Receivers = setup.Receivers,
                RectificationType = Convert(setup.RectificationType),
                WaveTypesInTransmission = Convert(setup.WaveTypesInTransmission),
                WaveTypesInReception = Convert(setup.WaveTypesInReception),
                InspectionTechnique = Convert(setup.InspectionTechnique),
                Gain = setup.Gain,
                SoundVelocities = Convert(setup.SoundVelocities),
                ScattererAngle = 0,
                IsScattererDirectional = false
            };
        }

        /// <summary>
        /// Rebuilds the TFM context list in order, with null entries kept as null.
        /// </summary>
        public static List<Setup.TotalFocusingMethod.TotalFocusingMethodContextSetup> Convert(List<TotalFocusingMethodContextSetup> setup)
        {
            if (setup == null)
            {
                return null;
            }

            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// Copies the identifier, scan and index offsets, depth interval bounds and gain offset.
        /// The depth bounds are not compared, so a minimum greater than the maximum passes through
        /// unchanged.
        /// </summary>
        public static Setup.TotalFocusingMethod.TotalFocusingMethodContextSetup Convert(TotalFocusingMethodContextSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new Setup.TotalFocusingMethod.TotalFocusingMethodContextSetup
            {
                Identifier = setup.Identifier,
                ScanOffset = setup.ScanOffset,
                IndexOffset = setup.IndexOffset,
                DepthOffsetIntervalMin = setup.DepthOffsetIntervalMin,
                DepthOffsetIntervalMax = setup.DepthOffsetIntervalMax,
                GainOffset = setup.GainOffset
            };
        }

        /// <summary>
        /// Carries the scan, index and depth intervals, each as a min, step and max triple.
        /// </summary>
        public static Setup.TotalFocusingMethod.TotalFocusingMethodComputationZoneSetup Convert(TotalFocusingMethodComputationZoneSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            // All nine interval values are copied one-for-one, with no validation that a step is
            // nonzero or that a minimum does not exceed its maximum. The target property names are
            // matched exactly to the source names.
            return new Setup.TotalFocusingMethod.TotalFocusingMethodComputationZoneSetup
            {
                ScanOffsetIntervalMin = setup.ScanOffsetIntervalMin,
                ScanOffsetIntervalStep = setup.ScanOffsetIntervalStep,
                ScanoffsetIntervalMax = setup.ScanoffsetIntervalMax,
                IndexOffsetIntervalMin = setup.IndexOffsetIntervalMin,
                IndexOffsetIntervalStep = setup.IndexOffsetIntervalStep,
                IndexOffsetIntervalMax = setup.IndexOffsetIntervalMax,
                DepthOffsetIntervalMin = setup.DepthOffsetIntervalMin,
                DepthOffsetIntervalStep = setup.DepthOffsetIntervalStep,
                DepthOffsetIntervalMax = setup.DepthOffsetIntervalMax
            };
        }

        /// <summary>
        /// Serves both the TFM context group and the business-level context group, because both
        /// call Convert on a RectificationType value.
        /// </summary>
        public static Setup.Enums.RectificationType Convert(Enums.RectificationType setup)
        {
            return
                new BidirectionalEnumDictionaryBuilder<Enums.RectificationType, Setup.Enums.RectificationType>()
                    .AutomaticFill()

                    .BuildBidirectionalDictionary(false)

                    .Convert(setup);
        }

        /// <summary>
        /// Select(Convert) here selects the WaveType enum overload, which builds one dictionary per
        /// element. A list of three wave types builds three dictionaries. Order and duplicates are
        /// kept, so [A, A, B] maps to three entries in the same order.
        /// </summary>
        public static List<Setup.Enums.WaveType> Convert(List<Enums.WaveType> setup)
        {
            if (setup == null)
            {
                return null;
            }

            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// The TFM inspection technique is a separate enum from InspectionTechnique, so the TFM
        /// group and the business-level context group each reach their own overload through their
        /// declared property types.
        /// </summary>
        public static Setup.Enums.TotalFocusingMethodInspectionTechnique Convert(Enums.TotalFocusingMethodInspectionTechnique setup)
        {
            return
                new BidirectionalEnumDictionaryBuilder<Enums.TotalFocusingMethodInspectionTechnique, Setup.Enums.TotalFocusingMethodInspectionTechnique>()
                    .AutomaticFill()

                    .BuildBidirectionalDictionary(false)

                    .Convert(setup);
        }

        /// <summary>
        /// List wrapper used for the TFM group's SoundVelocities. A null list stays null, and an
        /// empty list stays empty.
        /// </summary>
        public static List<Setup.SoundVelocitySetup> Convert(List<SoundVelocitySetup> setup)
        {
            if (setup == null)
            {
                return null;
            }

            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// Converts the wave type through its enum overload and copies TotalVelocity unchanged.
        /// </summary>
        public static Setup.SoundVelocitySetup Convert(SoundVelocitySetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new Setup.SoundVelocitySetup
            {
                WaveType = Convert(setup.WaveType),
                TotalVelocity = setup.TotalVelocity
            };
        }

        /// <summary>
        /// Called from the top-level converter for the business-level context groups. It keeps
        /// their order and count.
        /// </summary>
        public static List<Setup.ContextGroupSetup> Convert(List<ContextGroupSetup> setup)
        {
            if (setup == null)
            {
                return null;
            }

            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// The broadest converter: it carries acquisition parameters, enums, filter, contexts, four
        /// beam setups, calibration and alarms. The conventional, sectorial, linear and compound
        /// beam setups are each converted independently, so whichever are non-null survive.
        /// BeamFormationType is converted separately and is not checked against which beam setup is
        /// present.
        /// </summary>
        public static Setup.ContextGroupSetup Convert(ContextGroupSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            // Numeric and boolean fields such as gain, A-scan start and range, wedge delay,
            // velocity, averaging factor, AScanSynchronization and IsAutoNumberOfPoints are
            // assigned unchanged. Everything else goes through a Convert overload chosen by the
            // property's type.
            return new Setup.ContextGroupSetup
            {
                ID = setup.ID,
                Gain = setup.Gain,
                AScanStart = setup.AScanStart,
                AScanRange = setup.AScanRange,
                AScanExtraRangeType = Convert(setup.AScanExtraRangeType),
                WedgeDelay = setup.WedgeDelay,
                SoundVelocity = setup.SoundVelocity,
                PulseWidth = setup.PulseWidth,
                RejectionLevel = setup.RejectionLevel,
                ReferenceAmplitude = setup.ReferenceAmplitude,
                AScanPointQuantity = setup.AScanPointQuantity,
                IsVideoFilterEnabled = setup.IsVideoFilterEnabled,
                AveragingFactor = setup.AveragingFactor,
                TransceiverMode = Convert(setup.TransceiverMode),
                RectificationType = Convert(setup.RectificationType),
                Filter = Convert(setup.Filter),
                WaveType = Convert(setup.WaveType),
                GroupTechnology = Convert(setup.GroupTechnology),
                ConnectorIdentifier = setup.ConnectorIdentifier,
                ConnectorTechnology = Convert(setup.ConnectorTechnology),
                ContextSetups = Convert(setup.ContextSetups),
                ConventionalBeamSetup = Convert(setup.ConventionalBeamSetup),
                SectorialBeamSetup = Convert(setup.SectorialBeamSetup),
                LinearBeamSetup = Convert(setup.LinearBeamSetup),
                CompoundBeamSetup = Convert(setup.CompoundBeamSetup),
                BeamFormationType = Convert(setup.BeamFormationType),
                PulseWidthType = Convert(setup.PulseWidthType),
                AScanSynchronization = setup.AScanSynchronization,
                CalibrationState = Convert(setup.CalibrationState),
                Alarms = Convert(setup.Alarms),
                IsAutoNumberOfPoints = setup.IsAutoNumberOfPoints,
                InspectionTechnique = Convert(setup.InspectionTechnique),
            };
        }

        /// <summary>
        /// Converts the A-scan extra range type with a builder built per call.
        /// </summary>
        public static Setup.Enums.AscanExtraRangeType Convert(Enums.AscanExtraRangeType setup)
        {
            return
                new BidirectionalEnumDictionaryBuilder<Enums.AscanExtraRangeType, Setup.Enums.AscanExtraRangeType>()
                    .AutomaticFill()

                    .BuildBidirectionalDictionary(false)

                    .Convert(setup);
        }

        /// <summary>
        /// Converts the transceiver mode the same way. No fallback value is supplied here; the
        /// result is whatever the built dictionary returns.
        /// </summary>
        public static Setup.Enums.TransceiverMode Convert(Enums.TransceiverMode setup)
        {
            return
                new BidirectionalEnumDictionaryBuilder<Enums.TransceiverMode, Setup.Enums.TransceiverMode>()
                    .AutomaticFill()

                    .BuildBidirectionalDictionary(false)

                    .Convert(setup);
        }

        /// <summary>
        /// Filter type goes through its enum overload. The cutoff and center frequencies and the
        /// TOFD customization flag are copied without checking that the lower cutoff stays below
        /// the upper one.
        /// </summary>
        public static Setup.FilterSetup Convert(FilterSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new Setup.FilterSetup
            {
                Type = Convert(setup.Type),
                LowerCutoffFrequency = setup.LowerCutoffFrequency,
                UpperCutoffFrequency = setup.UpperCutoffFrequency,
                CenterFreq = setup.CenterFreq,
                HasTofdCustomization = setup.HasTofdCustomization
            };
        }

        /// <summary>
        /// Maps FilterSetup.Type with a builder built per call.
        /// </summary>
        public static Setup.Enums.FilterType Convert(Enums.FilterType setup)
        {
            return
                new BidirectionalEnumDictionaryBuilder<Enums.FilterType, Setup.Enums.FilterType>()
                    .AutomaticFill()

                    .BuildBidirectionalDictionary(false)

                    .Convert(setup);
        }

        /// <summary>
        /// The context group calls Convert on both GroupTechnology and ConnectorTechnology, and
        /// each call builds its own dictionary.
        /// </summary>
        public static Setup.Enums.Technology Convert(Enums.Technology setup)
        {
            return
                new BidirectionalEnumDictionaryBuilder<Enums.Technology, Setup.Enums.Technology>()
                    .AutomaticFill()

                    .BuildBidirectionalDictionary(false)

                    .Convert(setup);
        }

        /// <summary>
        /// Keeps the contexts in order, with null entries becoming null entries.
        /// </summary>
        public static List<Setup.ContextSetup> Convert(List<ContextSetup> setup)
        {
            if (setup == null)
            {
                return null;
            }

            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// Gates and the TCG curve are converted recursively. Delay, gain offsets and skew angle
        /// are copied, and SumGainMode goes through its enum overload.
        /// </summary>
        public static Setup.ContextSetup Convert(ContextSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new Setup.ContextSetup
            {
                ID = setup.ID,
                GateSetups = Convert(setup.GateSetups),
                BeamDelay = setup.BeamDelay,
                GainOffset = setup.GainOffset,
                SumGain = setup.SumGain,
                SumGainMode = Convert(setup.SumGainMode),
                SkewAngle = setup.SkewAngle,
                TimeCorrectedGainCurve = Convert(setup.TimeCorrectedGainCurve)
            };
        }

        /// <summary>
        /// Rebuilds the gate list in order. Gate IDs are not checked for duplicates.
        /// </summary>
        public static List<Setup.GateSetup> Convert(List<GateSetup> setup)
        {
            if (setup == null)
            {
                return null;
            }

            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// Start, width and threshold are copied, and the four gate enums are converted.
        /// SynchronizationSourceGateId is copied as-is, with no check that a gate with that ID
        /// exists in the same list.
        /// </summary>
        public static Setup.GateSetup Convert(GateSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new Setup.GateSetup
            {
                ID = setup.ID,
                IsEnabled = setup.IsEnabled,
                Start = setup.Start,
                Width = setup.Width,
                Threshold = setup.Threshold,
                EventType = Convert(setup.EventType),
                PeakType = Convert(setup.PeakType),
                SignalPolarity = Convert(setup.SignalPolarity),
                ConfigurationType = Convert(setup.ConfigurationType),
                SynchronizationSourceGateId = setup.SynchronizationSourceGateId
            };
        }

        /// <summary>
        /// Non-nullable gate event conversion used by GateSetup.EventType. The nullable overload
        /// further down reuses the same builder setup for values that are present.
        /// </summary>
        public static Setup.Enums.GateEventType Convert(Enums.GateEventType setup)
        {
            return
                new BidirectionalEnumDictionaryBuilder<Enums.GateEventType, Setup.Enums.GateEventType>()
                    .AutomaticFill()

                    .BuildBidirectionalDictionary(false)

                    .Convert(setup);
        }

        /// <summary>
        /// Maps the gate peak type with a builder built per call.
        /// </summary>
        public static Setup.Enums.GatePeakType Convert(Enums.GatePeakType setup)
        {
            return
                new BidirectionalEnumDictionaryBuilder<Enums.GatePeakType, Setup.Enums.GatePeakType>()
                    .AutomaticFill()

                    .BuildBidirectionalDictionary(false)

                    .Convert(setup);
        }

        /// <summary>
        /// Maps the gate signal polarity with a builder built per call.
        /// </summary>
        public static Setup.Enums.GateSignalPolarity Convert(Enums.GateSignalPolarity setup)
        {
            return
                new BidirectionalEnumDictionaryBuilder<Enums.GateSignalPolarity, Setup.Enums.GateSignalPolarity>()
                    .AutomaticFill()

                    .BuildBidirectionalDictionary(false)

                    .Convert(setup);
        }

        /// <summary>
        /// Maps the gate configuration type. GateOutputSetup.GateConfiguration also calls Convert,
        /// and it lands here when its declared type is this enum.
        /// </summary>
        public static Setup.Enums.GateConfigurationType Convert(Enums.GateConfigurationType setup)
        {
            return
                new BidirectionalEnumDictionaryBuilder<Enums.GateConfigurationType, Setup.Enums.GateConfigurationType>()
                    .AutomaticFill()

                    .BuildBidirectionalDictionary(false)

                    .Convert(setup);
        }

        /// <summary>
        /// Maps the sum gain mode for each context.
        /// </summary>
        public static Setup.Enums.SumGainMode Convert(Enums.SumGainMode setup)
        {
            return
                new BidirectionalEnumDictionaryBuilder<Enums.SumGainMode, Setup.Enums.SumGainMode>()
                    .AutomaticFill()

                    .BuildBidirectionalDictionary(false)

                    .Convert(setup);
        }

        /// <summary>
        /// TCGIndex and IsSynchro are copied, and the point list is rebuilt. A null point list
        /// stays null rather than becoming empty.
        /// </summary>
        public static Setup.TimeCorrectedGainCurveSetup Convert(TimeCorrectedGainCurveSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new Setup.TimeCorrectedGainCurveSetup
            {
                TCGIndex = setup.TCGIndex,
                Points = Convert(setup.Points),
                IsSynchro = setup.IsSynchro
            };
        }

        /// <summary>
        /// Select preserves order, so the time and gain pairs keep their original sequence. No
        /// sorting by time happens here.
        /// </summary>
        public static List<Setup.TimeCorrectedGainPointSetup> Convert(List<TimeCorrectedGainPointSetup> setup)
        {
            if (setup == null)
            {
                return null;
            }

            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// Copies a single time and gain pair unchanged.
        /// </summary>
        public static Setup.TimeCorrectedGainPointSetup Convert(TimeCorrectedGainPointSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new Setup.TimeCorrectedGainPointSetup
            {
                Time = setup.Time,
                Gain = setup.Gain
            };
        }

        /// <summary>
        /// Copies the refracted angle and the primary and secondary offsets for a single
        /// conventional beam.
        /// </summary>
        public static Setup.Conventional.ConventionalBeamSetup Convert(ConventionalBeamSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new Setup.Conventional.ConventionalBeamSetup
            {
                RefractedAngle = setup.RefractedAngle,
                PrimaryOffset = setup.PrimaryOffset,
                SecondaryOffset = setup.SecondaryOffset
            };
        }

        /// <summary>
        /// Copies the angle range, step, first element, aperture and focus depth. There is no check
        /// that the step divides the angle range, so a range of 30 to 70 with step 0 is carried
        /// over unchanged.
        /// </summary>
        public static Setup.FocalLaws.SectorialBeamFormationSetup Convert(SectorialBeamFormationSetup setup)
        {
            if (setup == null)
            {
                return null;
            }
            return new Setup.FocalLaws.SectorialBeamFormationSetup
            {
                FirstBeamRefractedAngle = setup.FirstBeamRefractedAngle,
                LastBeamRefractedAngle = setup.LastBeamRefractedAngle,
                BeamRefractedAngleStep = setup.BeamRefractedAngleStep,
                FirstElement = setup.FirstElement,
                ElementAperture = setup.ElementAperture,
                FocusDepth = setup.FocusDepth,
                FocusingDepthType = Convert(setup.FocusingDepthType)
            };
        }

        /// <summary>
        /// The sectorial, linear and compound beam converters all call this overload for their
        /// FocusingDepthType.
        /// </summary>
        public static Setup.Enums.FocusingDepthType Convert(Enums.FocusingDepthType setup)
        {
            return
                new BidirectionalEnumDictionaryBuilder<Enums.FocusingDepthType, Setup.Enums.FocusingDepthType>()
                    .AutomaticFill()

                    .BuildBidirectionalDictionary(false)

                    .Convert(setup);
        }

        /// <summary>
        /// Element range, aperture, step, angle and focus depth are copied unchanged. FirstElement
        /// is not compared with LastElement.
        /// </summary>
        public static Setup.FocalLaws.LinearBeamFormationSetup Convert(LinearBeamFormationSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new Setup.FocalLaws.LinearBeamFormationSetup
            {
                FirstElement = setup.FirstElement,
                LastElement = setup.LastElement,
                ElementAperture = setup.ElementAperture,
                ElementStep = setup.ElementStep,
                BeamRefractedAngle = setup.BeamRefractedAngle,
                FocusDepth = setup.FocusDepth,
                FocusingDepthType = Convert(setup.FocusingDepthType)
            };
        }

        /// <summary>
        /// Combines the linear element range with the sectorial angle range, and shares the
        /// focusing depth enum overload with both.
        /// </summary>
        public static Setup.FocalLaws.CompoundBeamFormationSetup Convert(CompoundBeamFormationSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new Setup.FocalLaws.CompoundBeamFormationSetup
            {
                FirstElement = setup.FirstElement,
                LastElement = setup.LastElement,
                ElementAperture = setup.ElementAperture,
                FirstBeamRefractedAngle = setup.FirstBeamRefractedAngle,
                LastBeamRefractedAngle = setup.LastBeamRefractedAngle,
                BeamRefractedAngleStep = setup.BeamRefractedAngleStep,
                FocusDepth = setup.FocusDepth,
                FocusingDepthType = Convert(setup.FocusingDepthType)
            };
        }

        /// <summary>
        /// Maps the beam formation type with a builder built per call.
        /// </summary>
        public static Setup.Enums.BeamFormationType Convert(Enums.BeamFormationType setup)
        {
            return
                new BidirectionalEnumDictionaryBuilder<Enums.BeamFormationType, Setup.Enums.BeamFormationType>()
                    .AutomaticFill()

                    .BuildBidirectionalDictionary(false)

                    .Convert(setup);
        }

        /// <summary>
        /// Maps the pulse width type with a builder built per call.
        /// </summary>
        public static Setup.Enums.PulseWidthType Convert(Enums.PulseWidthType setup)
        {
            return
                new BidirectionalEnumDictionaryBuilder<Enums.PulseWidthType, Setup.Enums.PulseWidthType>()
                    .AutomaticFill()

                    .BuildBidirectionalDictionary(false)

                    .Convert(setup);
        }

        /// <summary>
        /// Each of the four calibrations is converted separately, and a missing one stays null
        /// rather than becoming uncalibrated.
        /// </summary>
        public static Setup.Calibration.CalibrationStateSetup Convert(CalibrationStateSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new Setup.Calibration.CalibrationStateSetup
            {
                VelocityCalibration = Convert(setup.VelocityCalibration),
                WedgeDelayCalibration = Convert(setup.WedgeDelayCalibration),
                SensitivityCalibration = Convert(setup.SensitivityCalibration),
                TimeCorrectedGainCalibration = Convert(setup.TimeCorrectedGainCalibration)
            };
        }

        /// <summary>
        /// Carries only IsCalibrated. The velocity, wedge delay, sensitivity and TCG calibration
        /// converters all follow this same one-field shape.
        /// </summary>
        public static Setup.Calibration.VelocityCalibrationSetup Convert(VelocityCalibrationSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new Setup.Calibration.VelocityCalibrationSetup
            {
                IsCalibrated = setup.IsCalibrated
            };
        }

        /// <summary>
        /// Carries only IsCalibrated, and a null calibration stays null.
        /// </summary>
        public static Setup.Calibration.WedgeDelayCalibrationSetup Convert(WedgeDelayCalibrationSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new Setup.Calibration.WedgeDelayCalibrationSetup
            {
                IsCalibrated = setup.IsCalibrated
            };
        }

        /// <summary>
        /// Carries only IsCalibrated, and a null calibration stays null.
        /// </summary>
        public static Setup.Calibration.SensitivityCalibrationSetup Convert(SensitivityCalibrationSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new Setup.Calibration.SensitivityCalibrationSetup
            {
                IsCalibrated = setup.IsCalibrated
            };
        }

        /// <summary>
        /// Carries only IsCalibrated, and a null calibration stays null.
        /// </summary>
        public static Setup.Calibration.TimeCorrectedGainCalibrationSetup Convert(TimeCorrectedGainCalibrationSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new Setup.Calibration.TimeCorrectedGainCalibrationSetup
            {
                IsCalibrated = setup.IsCalibrated
            };
        }

        /// <summary>
        /// Rebuilds the alarm list in order, with null entries kept as null.
        /// </summary>
        public static List<Setup.Alarm.AlarmSetup> Convert(List<AlarmSetup> setup)
        {
            if (setup == null)
            {
                return null;
            }

            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// SecondCondition is converted even when SecondConditionEnabled is false, because the flag
        /// is copied and not used to skip anything. LedOutputs, AlarmOutputs and BuzzerOutput are
        /// assigned directly. CountToRaise, Delay and HoldTime are copied unchanged.
        /// </summary>
        public static Setup.Alarm.AlarmSetup Convert(AlarmSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new Setup.Alarm.AlarmSetup
            {
                ID = setup.ID,
                IsEnabled = setup.IsEnabled,
                FirstCondition = Convert(setup.FirstCondition),
                SecondConditionEnabled = setup.SecondConditionEnabled,
                SecondCondition = Convert(setup.SecondCondition),
                SecondOperator = Convert(setup.SecondOperator),
                CountToRaise = setup.CountToRaise,
                Delay = setup.Delay,
                HoldTime = setup.HoldTime,
                LedOutputs = setup.LedOutputs,
                AlarmOutputs = setup.AlarmOutputs,
                BuzzerOutput = setup.BuzzerOutput,
            };
        }

        /// <summary>
        /// The gate condition and the thickness condition are converted independently, so both can
        /// be non-null in the result if both were set in the source.
        /// </summary>
        public static Setup.Alarm.AlarmConditionSetup Convert(AlarmConditionSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new Setup.Alarm.AlarmConditionSetup
            {
                GateCondition = Convert(setup.GateCondition),
                ThicknessCondition = Convert(setup.ThicknessCondition)
            };
        }

        /// <summary>
        /// GateID is copied without checking it against the context's gates. Signal state and limit
        /// type go through their enum overloads.
        /// </summary>
        public static Setup.Alarm.GateConditionSetup Convert(GateConditionSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new Setup.Alarm.GateConditionSetup
            {
                GateID = setup.GateID,
                SignalState = Convert(setup.SignalState),
                LimitType = Convert(setup.LimitType)
            };
        }

        /// <summary>
        /// Maps the alarm gate signal state with a builder built per call.
        /// </summary>
        public static Setup.Enums.AlarmGateSignalState Convert(Enums.AlarmGateSignalState setup)
        {
            return
                new BidirectionalEnumDictionaryBuilder<Enums.AlarmGateSignalState, Setup.Enums.AlarmGateSignalState>()
                    .AutomaticFill()

                    .BuildBidirectionalDictionary(false)

                    .Convert(setup);
        }

        /// <summary>
        /// Amplitude limit type used by the gate condition. It is a distinct enum from the
        /// thickness limit type, so each condition reaches its own overload.
        /// </summary>
        public static Setup.Enums.AlarmAmplitudeLimitType Convert(Enums.AlarmAmplitudeLimitType setup)
        {
            return
                new BidirectionalEnumDictionaryBuilder<Enums.AlarmAmplitudeLimitType, Setup.Enums.AlarmAmplitudeLimitType>()
                    .AutomaticFill()

                    .BuildBidirectionalDictionary(false)

                    .Convert(setup);
        }

        /// <summary>
        /// Both gate IDs and the limit are copied. The event types are converted through whichever
        /// GateEventType overload matches their declared types, which may be the nullable one.
        /// </summary>
        public static Setup.Alarm.ThicknessConditionSetup Convert(ThicknessConditionSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new Setup.Alarm.ThicknessConditionSetup
            {
                FirstGateID = setup.FirstGateID,
                FirstEventType = Convert(setup.FirstEventType),
                SecondGateID = setup.SecondGateID,
                SecondEventType = Convert(setup.SecondEventType),
                Limit = setup.Limit,
                LimitType = Convert(setup.LimitType)
            };
        }

        /// <summary>
        /// Overload for nullable gate event types.
        /// </summary>
        public static Setup.Enums.GateEventType? Convert(Enums.GateEventType? setup)
        {
            // An absent value returns null instead of being mapped, so an unset event type stays
            // unset.
            if (setup == null)
            {
                return null;
            }

            // A present value is unwrapped with Value and mapped like the non-nullable overload.
            // The non-nullable result converts implicitly to the nullable return type. A
            // non-nullable argument elsewhere still binds to the non-nullable overload, because
            // its identity conversion is a better match.
            return
                new BidirectionalEnumDictionaryBuilder<Enums.GateEventType, Setup.Enums.GateEventType>()
                    .AutomaticFill()

                    .BuildBidirectionalDictionary(false)

                    .Convert(setup.Value);
        }

        /// <summary>
        /// Maps the thickness condition's LimitType with a builder built per call.
        /// </summary>
        public static Setup.Enums.AlarmThicknessLimitType Convert(Enums.AlarmThicknessLimitType setup)
        {
            return
                new BidirectionalEnumDictionaryBuilder<Enums.AlarmThicknessLimitType, Setup.Enums.AlarmThicknessLimitType>()
                    .AutomaticFill()

                    .BuildBidirectionalDictionary(false)

                    .Convert(setup);
        }

        /// <summary>
        /// Maps the operator that combines the first and second alarm conditions.
        /// </summary>
        public static Setup.Enums.AlarmOperator Convert(Enums.AlarmOperator setup)
        {
            return
                new BidirectionalEnumDictionaryBuilder<Enums.AlarmOperator, Setup.Enums.AlarmOperator>()
                    .AutomaticFill()

                    .BuildBidirectionalDictionary(false)

                    .Convert(setup);
        }

        /// <summary>
        /// Used by the business-level context group. It is distinct from the TFM inspection
        /// technique overload.
        /// </summary>
        public static Setup.Enums.InspectionTechnique Convert(Enums.InspectionTechnique setup)
        {
            return
                new BidirectionalEnumDictionaryBuilder<Enums.InspectionTechnique, Setup.Enums.InspectionTechnique>()
                    .AutomaticFill()

                    .BuildBidirectionalDictionary(false)

                    .Convert(setup);
        }

        /// <summary>
        /// Plate, pipe and bar are each converted whatever PartType says, so a source with more
        /// than one geometry set keeps all of them.
        /// </summary>
        public static Setup.SpecimenSetup Convert(SpecimenSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new Setup.SpecimenSetup
            {
                PartType = Convert(setup.PartType),
                Plate = Convert(setup.Plate),
                Pipe = Convert(setup.Pipe),
                Bar = Convert(setup.Bar)
            };
        }

        /// <summary>
        /// Maps the part type with a builder built per call.
        /// </summary>
        public static Setup.Enums.PartType Convert(Enums.PartType setup)
        {
            return
                new BidirectionalEnumDictionaryBuilder<Enums.PartType, Setup.Enums.PartType>()
                    .AutomaticFill()

                    .BuildBidirectionalDictionary(false)

                    .Convert(setup);
        }

        /// <summary>
        /// Material and weld go through their own overloads, and the counterbore list goes through
        /// the overload shared with the pipe.
        /// </summary>
        public static Setup.PlateSetup Convert(PlateSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new Setup.PlateSetup
            {
                Material = Convert(setup.Material),
                Thickness = setup.Thickness,
                Length = setup.Length,
                Width = setup.Width,
                Weld = Convert(setup.Weld),
                Counterbores = Convert(setup.Counterbores)
            };
        }

        /// <summary>
        /// Copies the key, velocities, density and attenuation coefficients unchanged. The same
        /// overload serves plate, pipe, bar and weld materials.
        /// </summary>
        public static Setup.MaterialSetup Convert(MaterialSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new Setup.MaterialSetup
            {
                Key = setup.Key,
                LongitudinalWaveVelocity = setup.LongitudinalWaveVelocity,
                ShearWaveVelocity = setup.ShearWaveVelocity,
                Density = setup.Density,
                LongitudinalWaveAttenuationCoefficient = setup.LongitudinalWaveAttenuationCoefficient,
                ShearWaveAttenuationCoefficient = setup.ShearWaveAttenuationCoefficient
            };
        }

        /// <summary>
        /// The weld material reuses the material overload. Type and symmetry are converted as
        /// enums, and Offset is copied unchanged.
        /// </summary>
        public static Setup.WeldSetup Convert(WeldSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            // Fill, HotPass, LandForCrossPenetration and Root each resolve to whichever
            // weld-section overload matches its declared type. Each returns null on its own when
            // absent.
            return new Setup.WeldSetup
            {
                Material = Convert(setup.Material),
                WeldType = Convert(setup.WeldType),
                WeldSymmetry = Convert(setup.WeldSymmetry),
                Offset = setup.Offset,
                Fill = Convert(setup.Fill),
                HotPass = Convert(setup.HotPass),
                LandForCrossPenetration = Convert(setup.LandForCrossPenetration),
                Root = Convert(setup.Root)
            };
        }

        /// <summary>
        /// Maps the weld type with a builder built per call.
        /// </summary>
        public static Setup.Enums.WeldType Convert(Enums.WeldType setup)
        {
            return
                new BidirectionalEnumDictionaryBuilder<Enums.WeldType, Setup.Enums.WeldType>()
                    .AutomaticFill()

                    .BuildBidirectionalDictionary(false)

                    .Convert(setup);
        }

        /// <summary>
        /// Maps the weld symmetry with a builder built per call.
        /// </summary>
        public static Setup.Enums.WeldSymmetry Convert(Enums.WeldSymmetry setup)
        {
            return
                new BidirectionalEnumDictionaryBuilder<Enums.WeldSymmetry, Setup.Enums.WeldSymmetry>()
                    .AutomaticFill()

                    .BuildBidirectionalDictionary(false)

                    .Convert(setup);
        }

        /// <summary>
        /// Copies the angle and height of a weld section unchanged.
        /// </summary>
        public static Setup.AngularWeldSectionSetup Convert(AngularWeldSectionSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new Setup.AngularWeldSectionSetup
            {
                Angle = setup.Angle,
                Height = setup.Height
            };
        }

        /// <summary>
        /// Height-only weld section, copied unchanged.
        /// </summary>
        public static Setup.WeldSectionSetup Convert(WeldSectionSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new Setup.WeldSectionSetup()
            {
                Height = setup.Height
            };
        }

        /// <summary>
        /// Shared by the plate and pipe converters. Order and count are kept.
        /// </summary>
        public static List<Setup.CounterboreSetup> Convert(List<CounterboreSetup> setup)
        {
            if (setup == null)
            {
                return null;
            }

            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// The counterbore type is converted as an enum, and the slope offset, width and height are
        /// copied unchanged.
        /// </summary>
        public static Setup.CounterboreSetup Convert(CounterboreSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new Setup.CounterboreSetup
            {
                Type = Convert(setup.Type),
                SlopeOffset = setup.SlopeOffset,
                SlopeWidth = setup.SlopeWidth,
                SlopeHeight = setup.SlopeHeight
            };
        }

        /// <summary>
        /// Maps the counterbore type with a builder built per call.
        /// </summary>
        public static Setup.Enums.CounterboreType Convert(Enums.CounterboreType setup)
        {
            return
                new BidirectionalEnumDictionaryBuilder<Enums.CounterboreType, Setup.Enums.CounterboreType>()
                    .AutomaticFill()

                    .BuildBidirectionalDictionary(false)

                    .Convert(setup);
        }

        /// <summary>
        /// The inner and outer radii are copied without comparison, so an inner radius larger than
        /// the outer one carries over. Material, weld and counterbores reuse the plate's overloads.
        /// </summary>
        public static Setup.PipeSetup Convert(PipeSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new Setup.PipeSetup()
            {
                Material = Convert(setup.Material),
                InnerRadius = setup.InnerRadius,
                OuterRadius = setup.OuterRadius,
                Length = setup.Length,
                AngularOpening = setup.AngularOpening,
                ScanOrientation = Convert(setup.ScanOrientation),
                Weld = Convert(setup.Weld),
                Counterbores = Convert(setup.Counterbores)
            };
        }

        /// <summary>
        /// The pipe and bar converters both call this overload for their ScanOrientation.
        /// </summary>
        public static Setup.Enums.ScanOrientation Convert(Enums.ScanOrientation setup)
        {
            return
                new BidirectionalEnumDictionaryBuilder<Enums.ScanOrientation, Setup.Enums.ScanOrientation>()
                    .AutomaticFill()

                    .BuildBidirectionalDictionary(false)

                    .Convert(setup);
        }

        /// <summary>
        /// Copies the radius and length, and shares the material and scan orientation overloads
        /// with the pipe.
        /// </summary>
        public static Setup.BarSetup Convert(BarSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new Setup.BarSetup
            {
                Material = Convert(setup.Material),
                Radius = setup.Radius,
                Length = setup.Length,
                ScanOrientation = Convert(setup.ScanOrientation),
            };
        }

        /// <summary>
        /// The probe positions, encoders and inspection encoders are three independent lists, each
        /// converted by its own list overload. InspectionType is converted as an enum.
        /// </summary>
        public static Setup.MechanicalSetup Convert(MechanicalSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new Setup.MechanicalSetup
            {
                ProbePositioningSetups = Convert(setup.ProbePositioningSetups),
                EncoderSetups = Convert(setup.EncoderSetups),
                InspectionType = Convert(setup.InspectionType),
                InspectionEncoderSetups = Convert(setup.InspectionEncoderSetups)
            };
        }

        /// <summary>
        /// Keeps the probe positions in order, with null entries becoming null entries.
        /// </summary>
        public static List<Setup.ProbePositioningSetup> Convert(List<ProbePositioningSetup> setup)
        {
            if (setup == null)
            {
                return null;
            }

            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// ConnectorIdentifier is copied without checking it against the technology connectors. The
        /// offsets, skew angle and receiver flag are copied unchanged.
        /// </summary>
        public static Setup.ProbePositioningSetup Convert(ProbePositioningSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new Setup.ProbePositioningSetup()
            {
                ConnectorIdentifier = setup.ConnectorIdentifier,
                ScanOffset = setup.ScanOffset,
                IndexOffset = setup.IndexOffset,
                SkewAngle = setup.SkewAngle,
                IsReceiver = setup.IsReceiver
            };
        }

        /// <summary>
        /// Rebuilds the encoder list in order.
        /// </summary>
        public static List<Setup.EncoderSetup> Convert(List<EncoderSetup> setup)
        {
            if (setup == null)
            {
                return null;
            }

            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// Resolution and ResetOtherEncoderOnCount are copied. Encoder type, polarity and direction
        /// mode each go through their enum overloads.
        /// </summary>
        public static Setup.EncoderSetup Convert(EncoderSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new Setup.EncoderSetup
            {
                Identifier = setup.Identifier,
                EncoderType = Convert(setup.EncoderType),
                Resolution = setup.Resolution,
                Polarity = Convert(setup.Polarity),
                DirectionMode = Convert(setup.DirectionMode),
                ResetOtherEncoderOnCount = setup.ResetOtherEncoderOnCount
            };
        }

        /// <summary>
        /// Maps the encoder type with a builder built per call.
        /// </summary>
        public static Setup.Enums.EncoderType Convert(Enums.EncoderType setup)
        {
            return
                new BidirectionalEnumDictionaryBuilder<Enums.EncoderType, Setup.Enums.EncoderType>()
                    .AutomaticFill()

                    .BuildBidirectionalDictionary(false)

                    .Convert(setup);
        }

        /// <summary>
        /// Maps the encoder polarity with a builder built per call.
        /// </summary>
        public static Setup.Enums.Polarity Convert(Enums.Polarity setup)
        {
            return
                new BidirectionalEnumDictionaryBuilder<Enums.Polarity, Setup.Enums.Polarity>()
                    .AutomaticFill()

                    .BuildBidirectionalDictionary(false)

                    .Convert(setup);
        }

        /// <summary>
        /// Maps the encoder direction mode with a builder built per call.
        /// </summary>
        public static Setup.Enums.DirectionMode Convert(Enums.DirectionMode setup)
        {
            return
                new BidirectionalEnumDictionaryBuilder<Enums.DirectionMode, Setup.Enums.DirectionMode>()
                    .AutomaticFill()

                    .BuildBidirectionalDictionary(false)

                    .Convert(setup);
        }

        /// <summary>
        /// Maps the mechanical inspection type with a builder built per call.
        /// </summary>
        public static Setup.Enums.InspectionType Convert(Enums.InspectionType setup)
        {
            return
                new BidirectionalEnumDictionaryBuilder<Enums.InspectionType, Setup.Enums.InspectionType>()
                    .AutomaticFill()

                    .BuildBidirectionalDictionary(false)

                    .Convert(setup);
        }

        /// <summary>
        /// Rebuilds the inspection encoder list in order.
        /// </summary>
        public static List<Setup.InspectionEncoderSetup> Convert(List<InspectionEncoderSetup> setup)
        {
            if (setup == null)
            {
                return null;
            }

            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// EncoderIdentifier is copied without checking it against the encoder list. Axis is
        /// converted as an enum.
        /// </summary>
        public static Setup.InspectionEncoderSetup Convert(InspectionEncoderSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new Setup.InspectionEncoderSetup()
            {
                Axis = Convert(setup.Axis),
                EncoderIdentifier = setup.EncoderIdentifier
            };
        }

        /// <summary>
        /// Maps the encoder axis with a builder built per call.
        /// </summary>
        public static Setup.Enums.EncoderAxis Convert(Enums.EncoderAxis setup)
        {
            return
                new BidirectionalEnumDictionaryBuilder<Enums.EncoderAxis, Setup.Enums.EncoderAxis>()
                    .AutomaticFill()

                    .BuildBidirectionalDictionary(false)

                    .Convert(setup);
        }

        /// <summary>
        /// The scan start, end and resolution are copied. Nothing checks that the start is below
        /// the end or that the resolution is nonzero.
        /// </summary>
        public static Setup.DataAreaSetup Convert(DataAreaSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new Setup.DataAreaSetup()
            {
                ScanStart = setup.ScanStart,
                ScanEnd = setup.ScanEnd,
                ScanResolution = setup.ScanResolution
            };
        }

        /// <summary>
        /// Wraps the list of output context groups.
        /// </summary>
        public static Setup.Outputs.OutputSetup Convert(OutputSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new Setup.Outputs.OutputSetup
            {
                ContextGroupOutputSetups = Convert(setup.ContextGroupOutputSetups)
            };
        }

        /// <summary>
        /// Rebuilds the output context groups in order.
        /// </summary>
        public static List<Setup.Outputs.ContextGroupOutputSetup> Convert(List<ContextGroupOutputSetup> setup)
        {
            if (setup == null)
            {
                return null;
            }

            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// Copies the ID and wedge delay unchanged, and converts the nested context outputs.
        /// </summary>
        public static Setup.Outputs.ContextGroupOutputSetup Convert(ContextGroupOutputSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new Setup.Outputs.ContextGroupOutputSetup
            {
                ContextOutputSetups = Convert(setup.ContextOutputSetups),
                ID = setup.ID,
                WedgeDelay = setup.WedgeDelay
            };
        }

        /// <summary>
        /// Rebuilds the context outputs in order.
        /// </summary>
        public static List<Setup.Outputs.ContextOutputSetup> Convert(List<ContextOutputSetup> setup)
        {
            if (setup == null)
            {
                return null;
            }

            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// The emitter and receiver element lists go through the same ElementOutputSetup list
        /// overload, so both follow identical null and order rules.
        /// </summary>
        public static Setup.Outputs.ContextOutputSetup Convert(ContextOutputSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new Setup.Outputs.ContextOutputSetup()
            {
                GateOutputSetups = Convert(setup.GateOutputSetups),
                EmitterElementOutputSetups = Convert(setup.EmitterElementOutputSetups),
                ReceiverElementOutputSetups = Convert(setup.ReceiverElementOutputSetups),
                ID = setup.ID,
                AScanStart = setup.AScanStart,
                AScanRange = setup.AScanRange,
                BeamDelay = setup.BeamDelay
            };
        }

        /// <summary>
        /// Rebuilds the gate outputs in order.
        /// </summary>
        public static List<Setup.Outputs.GateOutputSetup> Convert(List<GateOutputSetup> setup)
        {
            if (setup == null)
            {
                return null;
            }

            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// GateConfiguration goes through a Convert overload. The start, range, threshold and
        /// enabled flag are copied unchanged.
        /// </summary>
        public static Setup.Outputs.GateOutputSetup Convert(GateOutputSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new Setup.Outputs.GateOutputSetup()
            {
                ID = setup.ID,
                GateEnabled = setup.GateEnabled,
                GateConfiguration = Convert(setup.GateConfiguration),
                GateStart = setup.GateStart,
                GateRange = setup.GateRange,
                Threshold = setup.Threshold
            };
        }

        /// <summary>
        /// Rebuilds the element outputs in order.
        /// </summary>
        public static List<Setup.Outputs.ElementOutputSetup> Convert(List<ElementOutputSetup> setup)
        {
            if (setup == null)
            {
                return null;
            }

            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// Delay, Index and State are assigned directly, with State not passing through any enum
        /// overload.
        /// </summary>
        public static Setup.Outputs.ElementOutputSetup Convert(ElementOutputSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new Setup.Outputs.ElementOutputSetup
            {
                Delay = setup.Delay,
                Index = setup.Index,
                State = setup.State
            };
        }

        /// <summary>
        /// Maps the data storage type chosen at the top level.
        /// </summary>
        public static Setup.Enums.DataStorageType Convert(Enums.DataStorageType setup)
        {
            return
                new BidirectionalEnumDictionaryBuilder<Enums.DataStorageType, Setup.Enums.DataStorageType>()
                    .AutomaticFill()

                    .BuildBidirectionalDictionary(false)

                    .Convert(setup);
        }

        /// <summary>
        /// Used for CreationVersion. Major, Minor and Build are copied, and Type goes through the
        /// nested BuildType overload. A null version stays null.
        /// </summary>
        public static Setup.Version Convert(Version setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new Setup.Version
            {
                Major = setup.Major,
                Minor = setup.Minor,
                Type = Convert(setup.Type),
                Build = setup.Build
            };
        }

        /// <summary>
        /// BuildType is nested in Version on both the source and target sides, so it is named
        /// through Version rather than through the Enums alias.
        /// </summary>
        public static Setup.Version.BuildType Convert(Version.BuildType setup)
        {
            return
                new BidirectionalEnumDictionaryBuilder<Version.BuildType, Setup.Version.BuildType>()
                    .AutomaticFill()

                    .BuildBidirectionalDictionary(false)

                    .Convert(setup);
        }
    }
}
