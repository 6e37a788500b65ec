/*
 * Copies a setup object tree from the V1_0R7 model types into the matching V1_0R8 types, with one
 * Convert overload for each source type. The root overload builds a new BusinessSetup and walks
 * down through the technology, context group, specimen, mechanical, data area, output and version
 * branches. Each overload fills its target with an object initializer and passes nested members
 * back to Convert, where the compiler picks the overload from the member's declared type. Class
 * inputs and lists turn null into null, and lists keep element order. Enum values go through a
 * BidirectionalEnumDictionaryBuilder mapping that is built anew on each call, and no state is kept
 * between calls, so any overload can be used on its own for a subtree.
 */
using System.Collections.Generic;
using System.Linq;
using BusinessSetupHistory.V1_0R8.Setup;
using BusinessSetupHistory.V1_0R8.Setup.Conventional;
using BusinessSetupHistory.V1_0R8.Setup.Enums;
using BaseUtil.Net;

using BusinessSetupHistory.V1_0R8.Setup.Alarm;
using BusinessSetupHistory.V1_0R8.Setup.Calibration;
using BusinessSetupHistory.V1_0R8.Setup.FocalLaws;
using BusinessSetupHistory.V1_0R8.Setup.Outputs;
using BusinessSetupHistory.V1_0R8.Setup.PhasedArray;
using BusinessSetupHistory.V1_0R8.Setup.TotalFocusingMethod;

    namespace BusinessSetupHistory.V1_0R8
{
    /// <summary>
    /// The class has no fields, and every overload reads only its argument and the builders it
    /// creates. Each call allocates new target objects and caches nothing, so if one source object
    /// is referenced from two places in the tree, the result holds two separate target objects with
    /// equal contents.
    /// </summary>
    internal static class OldSetupConverter
    {
        /// <summary>
        /// Entry point for a whole setup. A null setup gives null. Otherwise each branch is
        /// converted on its own, so a branch that is null in the source, such as a missing
        /// PhasedArrayTechnology, is null in the result without affecting the other branches.
        /// AcquisitionRate and InterleaveEnabled are copied as they stand. CreationVersion is
        /// converted from the source value rather than replaced, so the result still records the
        /// version the setup was created with.
        /// </summary>
        public static BusinessSetup Convert(BusinessSetupHistory.V1_0R7.Setup.BusinessSetup setup)
        {
            if(setup == null)
            {
                return null;
            }

            return new BusinessSetup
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
                CreationVersion = Convert(setup.CreationVersion)     
            };
        }

        /// <summary>
        /// The conventional technology carries only its connector list. A null Connectors list
        /// gives a technology whose Connectors is null, not an empty list.
        /// </summary>
        public static ConventionalTechnologySetup Convert(BusinessSetupHistory.V1_0R7.Setup.Conventional.ConventionalTechnologySetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new ConventionalTechnologySetup
            {
                Connectors = Convert(setup.Connectors)
            };
        }

        /// <summary>
        /// List overload used by the conventional technology and by phased-array adapters. A null
        /// list gives null and an empty list gives a new empty list. Each element goes through the
        /// single-connector overload in order, and a null entry stays null at the same index. For
        /// example, [a, null, b] becomes [a', null, b'], with three entries, not two.
        /// </summary>
        public static List<ConventionalConnectorSetup> Convert(List<BusinessSetupHistory.V1_0R7.Setup.Conventional.ConventionalConnectorSetup> setup)
        {
            if (setup == null)
            {
                return null;
            }


            // The method group Convert is resolved against the element type, so the single
            // ConventionalConnectorSetup overload is chosen. ToList runs the conversion at once,
            // so later changes to the source list do not change which entries the result holds.
            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// Identifier, PulserVoltage, PulserIndex and ReceiverIndex are copied unchanged. The
        /// ConnectorIdentifier values in other branches are also copied unchanged, so any matching
        /// between them and this Identifier still holds after conversion. ProbePulser and
        /// ProbeReceiver are converted by separate calls, so they become two distinct objects even
        /// when both referred to one source probe.
        /// </summary>
        public static ConventionalConnectorSetup Convert(BusinessSetupHistory.V1_0R7.Setup.Conventional.ConventionalConnectorSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new ConventionalConnectorSetup
            {
                Identifier = setup.Identifier,
                ProbePulser = Convert(setup.ProbePulser),
                ProbeReceiver = Convert(setup.ProbeReceiver),
                PulserVoltage = setup.PulserVoltage,
                PulserIndex = setup.PulserIndex,
                ReceiverIndex = setup.ReceiverIndex,
            };
        }

        /// <summary>
        /// Pulser and Wedge go to the overloads that match their declared types, and ProbeType goes
        /// through its enum mapping. IsIntegratedWedge is copied without looking at Wedge, so the
        /// flag and a null or non-null Wedge are related only as they were in the source.
        /// </summary>
        public static ConventionalProbeSetup Convert(BusinessSetupHistory.V1_0R7.Setup.Conventional.ConventionalProbeSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new ConventionalProbeSetup
            {
                Pulser = Convert(setup.Pulser),
                Wedge = Convert(setup.Wedge),
                ProbeType = Convert(setup.ProbeType),
                IsIntegratedWedge = setup.IsIntegratedWedge,
            };
        }

        /// <summary>
        /// ModelName, Serie, SerialNumber and Frequency are copied as they stand.
        /// RectangularElement and RoundElement are converted independently, so a source holding one
        /// element shape and null for the other keeps the same pattern.
        /// </summary>
        public static ConventionalTransducerSetup Convert(BusinessSetupHistory.V1_0R7.Setup.Conventional.ConventionalTransducerSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new ConventionalTransducerSetup
            {
                ModelName = setup.ModelName,
                Serie = setup.Serie,
                SerialNumber = setup.SerialNumber,
                Frequency = setup.Frequency,
                RectangularElement = Convert(setup.RectangularElement),
                RoundElement = Convert(setup.RoundElement),
            };
        }

        /// <summary>
        /// Length and Width are copied with no unit change or range check, so zero or negative
        /// sizes pass through unchanged.
        /// </summary>
        public static ConventionalRectangularElementSetup Convert(BusinessSetupHistory.V1_0R7.Setup.Conventional.ConventionalRectangularElementSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new ConventionalRectangularElementSetup
            {
                Length = setup.Length,
                Width = setup.Width,
            };
        }

        /// <summary>
        /// Only Diameter is carried over. Like the other leaf converters here, it applies no
        /// validation.
        /// </summary>
        public static ConventionalRoundElementSetup Convert(BusinessSetupHistory.V1_0R7.Setup.Conventional.ConventionalRoundElementSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new ConventionalRoundElementSetup
            {
                Diameter = setup.Diameter
            };
        }

        /// <summary>
        /// All scalar wedge fields, including Angle, Delay, Velocity, WedgeAngle and Inset, are
        /// copied as they stand. Only WaveType and Offset are converted: WaveType through its enum
        /// mapping, and Offset through the conventional wedge offset overload, which gives null
        /// when the source offset is null.
        /// </summary>
        public static ConventionalWedgeSetup Convert(BusinessSetupHistory.V1_0R7.Setup.Conventional.ConventionalWedgeSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new ConventionalWedgeSetup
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
                Inset = setup.Inset,
            };
        }

        /// <summary>
        /// A new builder and a new bidirectional dictionary are built on every call, and the value
        /// is then looked up in it. Nothing is cached, so a list of N wave types builds the
        /// dictionary N times. Which source value pairs with which target value, and what happens
        /// to a value with no counterpart, is decided entirely inside the builder's AutomaticFill
        /// step.
        /// </summary>
        public static BusinessSetupHistory.V1_0R8.Setup.Enums.WaveType Convert(BusinessSetupHistory.V1_0R7.Setup.Enums.WaveType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<BusinessSetupHistory.V1_0R7.Setup.Enums.WaveType, BusinessSetupHistory.V1_0R8.Setup.Enums.WaveType>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        /// <summary>
        /// The Primary, Secondary and Tertiary offsets are copied directly, with no conversion
        /// between axes.
        /// </summary>
        public static ConventionalWedgeOffsetSetup Convert(BusinessSetupHistory.V1_0R7.Setup.Conventional.ConventionalWedgeOffsetSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new ConventionalWedgeOffsetSetup
            {
                Primary = setup.Primary,
                Secondary = setup.Secondary,
                Tertiary = setup.Tertiary,
            };
        }

        /// <summary>
        /// Maps ProbeType with its own builder instance. No dictionary is shared with any other
        /// enum overload in this class.
        /// </summary>
        public static BusinessSetupHistory.V1_0R8.Setup.Enums.ProbeType Convert(BusinessSetupHistory.V1_0R7.Setup.Enums.ProbeType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<BusinessSetupHistory.V1_0R7.Setup.Enums.ProbeType, BusinessSetupHistory.V1_0R8.Setup.Enums.ProbeType>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        /// <summary>
        /// Mirrors the conventional technology: only the connector list is carried over, and a null
        /// list stays null.
        /// </summary>
        public static PhasedArrayTechnologySetup Convert(BusinessSetupHistory.V1_0R7.Setup.PhasedArray.PhasedArrayTechnologySetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new PhasedArrayTechnologySetup
            {
                Connectors = Convert(setup.Connectors)
            };
        }

        /// <summary>
        /// Follows the same list rules as the conventional connector list: null gives null, an
        /// empty list gives an empty list, and order and null entries are kept by position.
        /// </summary>
        public static List<PhasedArrayConnectorSetup> Convert(List<BusinessSetupHistory.V1_0R7.Setup.PhasedArray.PhasedArrayConnectorSetup> setup)
        {
            if (setup == null)
            {
                return null;
            }


            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// Probe and Adapter are converted as separate subtrees. PulseSafety, PulserVoltage and
        /// ElementOffset are copied as they stand. The adapter can itself hold phased-array and
        /// conventional connector lists, which reuse the list overloads above, so converting a
        /// connector can recurse through its adapter into further connectors.
        /// </summary>
        public static PhasedArrayConnectorSetup Convert(BusinessSetupHistory.V1_0R7.Setup.PhasedArray.PhasedArrayConnectorSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new PhasedArrayConnectorSetup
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
        /// ProbeType and Orientation go through their enum mappings. Pulser, Receiver, Wedge and
        /// DualWedge are each converted by their own call, so whichever of Wedge and DualWedge is
        /// null in the source stays null. IsIntegratedWedge is copied without regard to either of
        /// them.
        /// </summary>
        public static PhasedArrayProbeSetup Convert(BusinessSetupHistory.V1_0R7.Setup.PhasedArray.PhasedArrayProbeSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new PhasedArrayProbeSetup
            {
                ProbeType = Convert(setup.ProbeType),
                IsIntegratedWedge = setup.IsIntegratedWedge,
                Pulser = Convert(setup.Pulser),
                Receiver = Convert(setup.Receiver),
                Wedge = Convert(setup.Wedge),
                DualWedge = Convert(setup.DualWedge),
                Orientation = Convert(setup.Orientation),
            };
        }

        /// <summary>
        /// Maps the phased-array probe type. Like every enum overload here, it builds a new builder
        /// and dictionary on each call.
        /// </summary>
        public static BusinessSetupHistory.V1_0R8.Setup.Enums.PhasedArrayProbeType Convert(BusinessSetupHistory.V1_0R7.Setup.Enums.PhasedArrayProbeType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<BusinessSetupHistory.V1_0R7.Setup.Enums.PhasedArrayProbeType, BusinessSetupHistory.V1_0R8.Setup.Enums.PhasedArrayProbeType>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        /// <summary>
        /// Identification fields, ProgrammationDate, Frequency, Elevation and Housing are copied
        /// directly. PrimaryAxis and SecondaryAxis both use the axis layout overload, and Elements
        /// uses the element list overload. Nothing here checks that the number of elements agrees
        /// with the ElementQuantity of either axis.
        /// </summary>
        public static PhasedArrayTransducerSetup Convert(BusinessSetupHistory.V1_0R7.Setup.PhasedArray.PhasedArrayTransducerSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new PhasedArrayTransducerSetup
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
        /// Type goes through the layout-type enum mapping. CasingLength, ElementGap, ElementLength,
        /// ElementQuantity and ReferencePoint are each copied on their own, and none is recomputed
        /// from the others.
        /// </summary>
        public static PhasedArrayAxisLayoutSetup Convert(BusinessSetupHistory.V1_0R7.Setup.PhasedArray.PhasedArrayAxisLayoutSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new PhasedArrayAxisLayoutSetup
            {
                Type = Convert(setup.Type),
                CasingLength = setup.CasingLength,
                ElementGap = setup.ElementGap,
                ElementLength = setup.ElementLength,
                ElementQuantity = setup.ElementQuantity,
                ReferencePoint = setup.ReferencePoint,
            };
        }

        /// <summary>
        /// Maps the axis layout type through a freshly built dictionary.
        /// </summary>
        public static BusinessSetupHistory.V1_0R8.Setup.Enums.PhasedArrayAxisLayoutType Convert(BusinessSetupHistory.V1_0R7.Setup.Enums.PhasedArrayAxisLayoutType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<BusinessSetupHistory.V1_0R7.Setup.Enums.PhasedArrayAxisLayoutType, BusinessSetupHistory.V1_0R8.Setup.Enums.PhasedArrayAxisLayoutType>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        /// <summary>
        /// Element list overload. A null list gives null, and each element keeps its position.
        /// Because each element's Number and indexes are also copied, both the position and the
        /// numbering match the source.
        /// </summary>
        public static List<PhasedArrayElementSetup> Convert(List<BusinessSetupHistory.V1_0R7.Setup.PhasedArray.PhasedArrayElementSetup> setup)
        {
            if (setup == null)
            {
                return null;
            }


            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// Enabled, Number, PrimaryIndex and SecondaryIndex are copied unchanged, and no
        /// renumbering or compaction of disabled elements takes place.
        /// </summary>
        public static PhasedArrayElementSetup Convert(BusinessSetupHistory.V1_0R7.Setup.PhasedArray.PhasedArrayElementSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new PhasedArrayElementSetup
            {
                Enabled = setup.Enabled,
                Number = setup.Number,
                PrimaryIndex = setup.PrimaryIndex,
                SecondaryIndex = setup.SecondaryIndex,
            };
        }

        /// <summary>
        /// Geometry, PocketDepth and Velocity are copied as they stand, and Offset goes through the
        /// phased-array wedge offset overload. This wedge type has no WaveType member to map,
        /// unlike the conventional wedge.
        /// </summary>
        public static PhasedArrayWedgeSetup Convert(BusinessSetupHistory.V1_0R7.Setup.PhasedArray.PhasedArrayWedgeSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new PhasedArrayWedgeSetup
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
                Offset = Convert(setup.Offset),
            };
        }

        /// <summary>
        /// Three offset values are copied one to one, with null input giving null, matching the
        /// conventional wedge offset overload.
        /// </summary>
        public static PhasedArrayWedgeOffsetSetup Convert(BusinessSetupHistory.V1_0R7.Setup.PhasedArray.PhasedArrayWedgeOffsetSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new PhasedArrayWedgeOffsetSetup
            {
                Primary = setup.Primary,
                Secondary = setup.Secondary,
                Tertiary = setup.Tertiary,
            };
        }

        /// <summary>
        /// The dual wedge copies its angles (Angle, RoofAngle, SquintAngle), sizes, Damping,
        /// TransducerSeparation and Velocity directly. Offset is converted through the overload
        /// that matches its declared type, and a null Offset stays null.
        /// </summary>
        public static PhasedArrayDualWedgeSetup Convert(BusinessSetupHistory.V1_0R7.Setup.PhasedArray.PhasedArrayDualWedgeSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new PhasedArrayDualWedgeSetup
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
                Offset = Convert(setup.Offset),
            };
        }

        /// <summary>
        /// Maps the probe orientation through a freshly built dictionary.
        /// </summary>
        public static BusinessSetupHistory.V1_0R8.Setup.Enums.ProbeOrientation Convert(BusinessSetupHistory.V1_0R7.Setup.Enums.ProbeOrientation setup)
        {
            return new BidirectionalEnumDictionaryBuilder<BusinessSetupHistory.V1_0R7.Setup.Enums.ProbeOrientation, BusinessSetupHistory.V1_0R8.Setup.Enums.ProbeOrientation>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        /// <summary>
        /// Model is copied, and the two connector lists are sent to the list overloads for their
        /// element types. Either list can be null independently of the other.
        /// </summary>
        public static PhasedArrayAdapterSetup Convert(BusinessSetupHistory.V1_0R7.Setup.PhasedArray.PhasedArrayAdapterSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new PhasedArrayAdapterSetup
            {
                Model = setup.Model,
                PhasedArrayConnectorSetups = Convert(setup.PhasedArrayConnectorSetups),
                ConventionalConnectorSetups = Convert(setup.ConventionalConnectorSetups),
            };
        }

        /// <summary>
        /// Converts the settings list and the context group list of the full matrix capture
        /// technology. This ContextGroupSetups member and the one on BusinessSetup share a name,
        /// but each is resolved by its own declared element type to whichever list overload
        /// matches.
        /// </summary>
        public static FullMatrixCaptureTechnologySetup Convert(BusinessSetupHistory.V1_0R7.Setup.TotalFocusingMethod.FullMatrixCaptureTechnologySetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new FullMatrixCaptureTechnologySetup
            {
                SettingsSetups = Convert(setup.SettingsSetups),
                ContextGroupSetups = Convert(setup.ContextGroupSetups),
            };
        }

        /// <summary>
        /// Settings list overload. Null gives null, and entries keep their order.
        /// </summary>
        public static List<FullMatrixCaptureSettingsSetup> Convert(List<BusinessSetupHistory.V1_0R7.Setup.TotalFocusingMethod.FullMatrixCaptureSettingsSetup> setup)
        {
            if (setup == null)
            {
                return null;
            }


            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// Identifier is copied unchanged, as is FullMatrixCaptureSettingsIdentifier on the total
        /// focusing method context groups, so any matching between a group and its settings still
        /// holds. Pulsers and Receivers are assigned as they stand rather than passed through a
        /// Convert overload.
        /// </summary>
        public static FullMatrixCaptureSettingsSetup Convert(BusinessSetupHistory.V1_0R7.Setup.TotalFocusingMethod.FullMatrixCaptureSettingsSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new FullMatrixCaptureSettingsSetup
            {
                Identifier = setup.Identifier,
                AnalogGain = setup.AnalogGain,
                ConnectorIdentifier = setup.ConnectorIdentifier,
                PulseWidth = setup.PulseWidth,
                PulserFrequency = setup.PulserFrequency,
                Pulsers = setup.Pulsers,
                Receivers = setup.Receivers,
            };
        }

        /// <summary>
        /// List overload for total focusing method context groups. Null gives null, order is kept,
        /// and null entries stay null.
        /// </summary>
        public static List<TotalFocusingMethodContextGroupSetups> Convert(List<BusinessSetupHistory.V1_0R7.Setup.TotalFocusingMethod.TotalFocusingMethodContextGroupSetups> setup)
        {
            if (setup == null)
            {
                return null;
            }


            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// Offsets, Gain, ReferenceGain and scatterer values are copied. HasAReferenceGain and
        /// ReferenceGain are both copied whatever the flag holds. ContextSetups,
        /// ComputationZoneSetup and SoundVelocities use their own overloads.
        /// WaveTypesInTransmission and WaveTypesInReception go through the wave-type list overload,
        /// so two entries in transmission and one in reception build three dictionaries. Pulsers
        /// and Receivers are assigned as they stand.
        /// </summary>
        public static TotalFocusingMethodContextGroupSetups Convert(BusinessSetupHistory.V1_0R7.Setup.TotalFocusingMethod.TotalFocusingMethodContextGroupSetups setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new TotalFocusingMethodContextGroupSetups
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
                HasAReferenceGain = setup.HasAReferenceGain,
                ReferenceGain = setup.ReferenceGain,              
                SoundVelocities = Convert(setup.SoundVelocities),              
                ScattererAngle = setup.ScattererAngle,              
                IsScattererDirectional = setup.IsScattererDirectional,
            };
        }

        /// <summary>
        /// List overload for total focusing method contexts, with the usual null, empty and order
        /// handling.
        /// </summary>
        public static List<TotalFocusingMethodContextSetup> Convert(List<BusinessSetupHistory.V1_0R7.Setup.TotalFocusingMethod.TotalFocusingMethodContextSetup> setup)
        {
            if (setup == null)
            {
                return null;
            }


            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// Copies the context's scan and index offsets, the depth interval bounds and GainOffset.
        /// DepthOffsetIntervalMin and DepthOffsetIntervalMax are carried over without checking that
        /// min is less than or equal to max.
        /// </summary>
        public static TotalFocusingMethodContextSetup Convert(BusinessSetupHistory.V1_0R7.Setup.TotalFocusingMethod.TotalFocusingMethodContextSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new TotalFocusingMethodContextSetup
            {
                Identifier = setup.Identifier,
                ScanOffset = setup.ScanOffset,
                IndexOffset = setup.IndexOffset,
                DepthOffsetIntervalMin = setup.DepthOffsetIntervalMin,
                DepthOffsetIntervalMax = setup.DepthOffsetIntervalMax,
                GainOffset = setup.GainOffset,
            };
        }

        /// <summary>
        /// Copies the minimum, step and maximum for each of the scan, index and depth intervals one
        /// to one, so a zero step passes through unchanged. The scan maximum uses the member name
        /// ScanoffsetIntervalMax on both sides, and that pairing must stay in step with both
        /// models.
        /// </summary>
        public static TotalFocusingMethodComputationZoneSetup Convert(BusinessSetupHistory.V1_0R7.Setup.TotalFocusingMethod.TotalFocusingMethodComputationZoneSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new TotalFocusingMethodComputationZoneSetup
            {
                ScanOffsetIntervalMin = setup.ScanOffsetIntervalMin,
                ScanOffsetIntervalStep = setup.ScanOffsetIntervalStep,
                ScanoffsetIntervalMax = setup.ScanoffsetIntervalMax,
                IndexOffsetIntervalMin = setup.IndexOffsetIntervalMin,
                IndexOffsetIntervalStep = setup.IndexOffsetIntervalStep,
                IndexOffsetIntervalMax = setup.IndexOffsetIntervalMax,
                DepthOffsetIntervalMin = setup.DepthOffsetIntervalMin,
                DepthOffsetIntervalStep = setup.DepthOffsetIntervalStep,
                DepthOffsetIntervalMax = setup.DepthOffsetIntervalMax,
            };
        }

        /// <summary>
        /// Maps the rectification type through a freshly built dictionary.
        /// </summary>
        public static BusinessSetupHistory.V1_0R8.Setup.Enums.RectificationType Convert(BusinessSetupHistory.V1_0R7.Setup.Enums.RectificationType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<BusinessSetupHistory.V1_0R7.Setup.Enums.RectificationType, BusinessSetupHistory.V1_0R8.Setup.Enums.RectificationType>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        /// <summary>
        /// A null list gives null. Enum values cannot be null, so every entry maps to a value, and
        /// the result always has the same length as the source. Each entry builds its own
        /// dictionary through the single WaveType overload.
        /// </summary>
        public static List<BusinessSetupHistory.V1_0R8.Setup.Enums.WaveType> Convert(List<BusinessSetupHistory.V1_0R7.Setup.Enums.WaveType> setup)
        {
            if (setup == null)
            {
                return null;
            }

            return setup.Select(Convert).ToList();
        }


        /// <summary>
        /// Maps the inspection technique enum that is specific to total focusing method. It is a
        /// separate mapping from the general InspectionTechnique overload further down.
        /// </summary>
        public static BusinessSetupHistory.V1_0R8.Setup.Enums.TotalFocusingMethodInspectionTechnique Convert(BusinessSetupHistory.V1_0R7.Setup.Enums.TotalFocusingMethodInspectionTechnique setup)
        {
            return new BidirectionalEnumDictionaryBuilder<BusinessSetupHistory.V1_0R7.Setup.Enums.TotalFocusingMethodInspectionTechnique, BusinessSetupHistory.V1_0R8.Setup.Enums.TotalFocusingMethodInspectionTechnique>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        /// <summary>
        /// Sound velocity list overload. Null gives null, entries keep their order, and null
        /// entries stay null.
        /// </summary>
        public static List<BusinessSetupHistory.V1_0R8.Setup.SoundVelocitySetup> Convert(List<BusinessSetupHistory.V1_0R7.Setup.SoundVelocitySetup> setup)
        {
            if (setup == null)
            {
                return null;
            }

            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// TotalVelocity is copied, and WaveType goes through the enum overload for its declared
        /// type.
        /// </summary>
        public static BusinessSetupHistory.V1_0R8.Setup.SoundVelocitySetup Convert (BusinessSetupHistory.V1_0R7.Setup.SoundVelocitySetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new BusinessSetupHistory.V1_0R8.Setup.SoundVelocitySetup
            {
                WaveType = Convert(setup.WaveType),
                TotalVelocity = setup.TotalVelocity,
            };
        }

        /// <summary>
        /// List overload for the general context groups referenced from the root setup.
        /// </summary>
        public static List<ContextGroupSetup> Convert(List<BusinessSetupHistory.V1_0R7.Setup.ContextGroupSetup> setup)
        {
            if (setup == null)
            {
                return null;
            }


            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// The widest single mapping in this class. Scalars such as Gain, AScanStart, AScanRange,
        /// SoundVelocity and AScanSynchronization are copied. The four beam setups (conventional,
        /// sectorial, linear and compound) are each converted whatever BeamFormationType says, so
        /// any that are null in the source stay null and any that are filled are kept.
        /// HasAReferenceGain and ReferenceGain are both copied whatever the flag holds.
        /// ConnectorIdentifier is copied unchanged.
        /// </summary>
        public static ContextGroupSetup Convert(BusinessSetupHistory.V1_0R7.Setup.ContextGroupSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new ContextGroupSetup
            {
                ID = setup.ID,
                Gain = setup.Gain,
                HasAReferenceGain = setup.HasAReferenceGain,
                ReferenceGain = setup.ReferenceGain,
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
        /// Maps the A-scan extra range type. The source and target enum types are each named
        /// AscanExtraRangeType.
        /// </summary>
        public static BusinessSetupHistory.V1_0R8.Setup.Enums.AscanExtraRangeType Convert(BusinessSetupHistory.V1_0R7.Setup.Enums.AscanExtraRangeType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<BusinessSetupHistory.V1_0R7.Setup.Enums.AscanExtraRangeType, BusinessSetupHistory.V1_0R8.Setup.Enums.AscanExtraRangeType>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        /// <summary>
        /// Maps the transceiver mode through a freshly built dictionary.
        /// </summary>
        public static BusinessSetupHistory.V1_0R8.Setup.Enums.TransceiverMode Convert(BusinessSetupHistory.V1_0R7.Setup.Enums.TransceiverMode setup)
        {
            return new BidirectionalEnumDictionaryBuilder<BusinessSetupHistory.V1_0R7.Setup.Enums.TransceiverMode, BusinessSetupHistory.V1_0R8.Setup.Enums.TransceiverMode>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        /// <summary>
        /// Type goes through the filter-type mapping. LowerCutoffFrequency, UpperCutoffFrequency
        /// and CenterFreq are copied without checking that the lower cutoff is below the upper one,
        /// and HasTofdCustomization is copied as it stands.
        /// </summary>
        public static FilterSetup Convert(BusinessSetupHistory.V1_0R7.Setup.FilterSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new FilterSetup
            {
                Type = Convert(setup.Type),
                LowerCutoffFrequency = setup.LowerCutoffFrequency,
                UpperCutoffFrequency = setup.UpperCutoffFrequency,
                CenterFreq = setup.CenterFreq,
                HasTofdCustomization = setup.HasTofdCustomization,     
            };
        }

        /// <summary>
        /// Maps the filter type through a freshly built dictionary.
        /// </summary>
        public static BusinessSetupHistory.V1_0R8.Setup.Enums.FilterType Convert(BusinessSetupHistory.V1_0R7.Setup.Enums.FilterType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<BusinessSetupHistory.V1_0R7.Setup.Enums.FilterType, BusinessSetupHistory.V1_0R8.Setup.Enums.FilterType>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        /// <summary>
        /// Maps the Technology enum through a freshly built dictionary.
        /// </summary>
        public static BusinessSetupHistory.V1_0R8.Setup.Enums.Technology Convert(BusinessSetupHistory.V1_0R7.Setup.Enums.Technology setup)
        {
            return new BidirectionalEnumDictionaryBuilder<BusinessSetupHistory.V1_0R7.Setup.Enums.Technology, BusinessSetupHistory.V1_0R8.Setup.Enums.Technology>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        /// <summary>
        /// List overload for context setups. Null gives null, order is kept, and null entries stay
        /// null.
        /// </summary>
        public static List<ContextSetup> Convert(List<BusinessSetupHistory.V1_0R7.Setup.ContextSetup> setup)
        {
            if (setup == null)
            {
                return null;
            }


            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// ID, BeamDelay, GainOffset, SumGain and SkewAngle are copied. GateSetups and
        /// TimeCorrectedGainCurve use their own overloads, and SumGainMode goes through its enum
        /// mapping. SumGain is copied independently of SumGainMode.
        /// </summary>
        public static ContextSetup Convert(BusinessSetupHistory.V1_0R7.Setup.ContextSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new ContextSetup
            {
                ID = setup.ID,
                GateSetups = Convert(setup.GateSetups),
                BeamDelay = setup.BeamDelay,
                GainOffset = setup.GainOffset,
                SumGain = setup.SumGain,
                SumGainMode = Convert(setup.SumGainMode),
                SkewAngle = setup.SkewAngle,
                TimeCorrectedGainCurve = Convert(setup.TimeCorrectedGainCurve),
            };
        }

        /// <summary>
        /// Gate list overload. The order of gates is kept exactly, which keeps positions aligned
        /// with the source.
        /// </summary>
        public static List<GateSetup> Convert(List<BusinessSetupHistory.V1_0R7.Setup.GateSetup> setup)
        {
            if (setup == null)
            {
                return null;
            }


            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// ID and SynchronizationSourceGateId are both copied unchanged, so a gate that named
        /// another gate's ID as its synchronization source still names the same ID after
        /// conversion. The event, peak, polarity and configuration enums each go through their own
        /// mapping.
        /// </summary>
        public static GateSetup Convert(BusinessSetupHistory.V1_0R7.Setup.GateSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new GateSetup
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
                SynchronizationSourceGateId = setup.SynchronizationSourceGateId,
            };
        }

        /// <summary>
        /// Maps the non-nullable GateEventType. The nullable overload further down unwraps its
        /// value and builds the same kind of dictionary.
        /// </summary>
        public static BusinessSetupHistory.V1_0R8.Setup.Enums.GateEventType Convert(BusinessSetupHistory.V1_0R7.Setup.Enums.GateEventType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<BusinessSetupHistory.V1_0R7.Setup.Enums.GateEventType, BusinessSetupHistory.V1_0R8.Setup.Enums.GateEventType>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        /// <summary>
        /// Maps the gate peak type through a freshly built dictionary.
        /// </summary>
        public static BusinessSetupHistory.V1_0R8.Setup.Enums.GatePeakType Convert(BusinessSetupHistory.V1_0R7.Setup.Enums.GatePeakType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<BusinessSetupHistory.V1_0R7.Setup.Enums.GatePeakType, BusinessSetupHistory.V1_0R8.Setup.Enums.GatePeakType>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        /// <summary>
        /// Maps the gate signal polarity through a freshly built dictionary.
        /// </summary>
        public static BusinessSetupHistory.V1_0R8.Setup.Enums.GateSignalPolarity Convert(BusinessSetupHistory.V1_0R7.Setup.Enums.GateSignalPolarity setup)
        {
            return new BidirectionalEnumDictionaryBuilder<BusinessSetupHistory.V1_0R7.Setup.Enums.GateSignalPolarity, BusinessSetupHistory.V1_0R8.Setup.Enums.GateSignalPolarity>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        /// <summary>
        /// Maps the gate configuration type through a freshly built dictionary.
        /// </summary>
        public static BusinessSetupHistory.V1_0R8.Setup.Enums.GateConfigurationType Convert(BusinessSetupHistory.V1_0R7.Setup.Enums.GateConfigurationType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<BusinessSetupHistory.V1_0R7.Setup.Enums.GateConfigurationType, BusinessSetupHistory.V1_0R8.Setup.Enums.GateConfigurationType>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        /// <summary>
        /// Maps the sum gain mode through a freshly built dictionary.
        /// </summary>
        public static BusinessSetupHistory.V1_0R8.Setup.Enums.SumGainMode Convert(BusinessSetupHistory.V1_0R7.Setup.Enums.SumGainMode setup)
        {
            return new BidirectionalEnumDictionaryBuilder<BusinessSetupHistory.V1_0R7.Setup.Enums.SumGainMode, BusinessSetupHistory.V1_0R8.Setup.Enums.SumGainMode>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        /// <summary>
        /// TCGIndex and IsSynchro are copied, and Points goes through the point list overload. A
        /// null Points list stays null rather than becoming an empty curve.
        /// </summary>
        public static TimeCorrectedGainCurveSetup Convert(BusinessSetupHistory.V1_0R7.Setup.TimeCorrectedGainCurveSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new TimeCorrectedGainCurveSetup
            {
                TCGIndex = setup.TCGIndex,
                Points = Convert(setup.Points),
                IsSynchro = setup.IsSynchro,
            };
        }

        /// <summary>
        /// Point list overload. Points keep the source order and are not sorted by Time, so an
        /// unsorted source curve stays unsorted.
        /// </summary>
        public static List<TimeCorrectedGainPointSetup> Convert(List<BusinessSetupHistory.V1_0R7.Setup.TimeCorrectedGainPointSetup> setup)
        {
            if (setup == null)
            {
                return null;
            }


            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// Each point is a Time and Gain pair, copied as it stands.
        /// </summary>
        public static TimeCorrectedGainPointSetup Convert(BusinessSetupHistory.V1_0R7.Setup.TimeCorrectedGainPointSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new TimeCorrectedGainPointSetup
            {
                Time = setup.Time,
                Gain = setup.Gain,
            };
        }

        /// <summary>
        /// RefractedAngle, PrimaryOffset and SecondaryOffset are copied directly, with no enum or
        /// nested member to convert.
        /// </summary>
        public static ConventionalBeamSetup Convert(BusinessSetupHistory.V1_0R7.Setup.Conventional.ConventionalBeamSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new ConventionalBeamSetup
            {
                RefractedAngle = setup.RefractedAngle,
                PrimaryOffset = setup.PrimaryOffset,
                SecondaryOffset = setup.SecondaryOffset
            };
        }

        /// <summary>
        /// FirstBeamRefractedAngle, LastBeamRefractedAngle and BeamRefractedAngleStep are copied,
        /// but the number of beams they imply is not computed or checked here. FirstElement,
        /// ElementAperture and FocusDepth are copied, and FocusingDepthType goes through the enum
        /// overload for its declared type.
        /// </summary>
        public static SectorialBeamFormationSetup Convert(BusinessSetupHistory.V1_0R7.Setup.FocalLaws.SectorialBeamFormationSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new SectorialBeamFormationSetup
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
        /// Maps the focusing depth type through a freshly built dictionary.
        /// </summary>
        public static BusinessSetupHistory.V1_0R8.Setup.Enums.FocusingDepthType Convert(BusinessSetupHistory.V1_0R7.Setup.Enums.FocusingDepthType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<BusinessSetupHistory.V1_0R7.Setup.Enums.FocusingDepthType, BusinessSetupHistory.V1_0R8.Setup.Enums.FocusingDepthType>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        /// <summary>
        /// FirstElement, LastElement, ElementAperture, ElementStep, BeamRefractedAngle and
        /// FocusDepth are copied unchanged. Nothing checks that the aperture fits between the first
        /// and last elements.
        /// </summary>
        public static LinearBeamFormationSetup Convert(BusinessSetupHistory.V1_0R7.Setup.FocalLaws.LinearBeamFormationSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new LinearBeamFormationSetup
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
        /// Combines the element range of the linear setup with the angle sweep of the sectorial
        /// one. All values are copied unchanged, and only FocusingDepthType is mapped.
        /// </summary>
        public static CompoundBeamFormationSetup Convert(BusinessSetupHistory.V1_0R7.Setup.FocalLaws.CompoundBeamFormationSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new CompoundBeamFormationSetup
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
        /// Maps the beam formation type. Its result is stored beside the four beam setups, but it
        /// does not decide which of them are converted.
        /// </summary>
        public static BusinessSetupHistory.V1_0R8.Setup.Enums.BeamFormationType Convert(BusinessSetupHistory.V1_0R7.Setup.Enums.BeamFormationType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<BusinessSetupHistory.V1_0R7.Setup.Enums.BeamFormationType, BusinessSetupHistory.V1_0R8.Setup.Enums.BeamFormationType>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        /// <summary>
        /// Maps the pulse width type. It is stored next to the numeric PulseWidth, which the
        /// context group copies separately.
        /// </summary>
        public static BusinessSetupHistory.V1_0R8.Setup.Enums.PulseWidthType Convert(BusinessSetupHistory.V1_0R7.Setup.Enums.PulseWidthType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<BusinessSetupHistory.V1_0R7.Setup.Enums.PulseWidthType, BusinessSetupHistory.V1_0R8.Setup.Enums.PulseWidthType>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        /// <summary>
        /// Each of the four calibration sub-states is converted on its own. A null sub-state stays
        /// null rather than becoming an uncalibrated state.
        /// </summary>
        public static CalibrationStateSetup Convert(BusinessSetupHistory.V1_0R7.Setup.Calibration.CalibrationStateSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new CalibrationStateSetup
            {
                VelocityCalibration = Convert(setup.VelocityCalibration),
                WedgeDelayCalibration = Convert(setup.WedgeDelayCalibration),
                SensitivityCalibration = Convert(setup.SensitivityCalibration),
                TimeCorrectedGainCalibration = Convert(setup.TimeCorrectedGainCalibration)
            };
        }

        /// <summary>
        /// Only the IsCalibrated flag is carried over.
        /// </summary>
        public static VelocityCalibrationSetup Convert(BusinessSetupHistory.V1_0R7.Setup.Calibration.VelocityCalibrationSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new VelocityCalibrationSetup
            {
                IsCalibrated = setup.IsCalibrated
            };
        }

        /// <summary>
        /// Only the IsCalibrated flag is carried over.
        /// </summary>
        public static WedgeDelayCalibrationSetup Convert(BusinessSetupHistory.V1_0R7.Setup.Calibration.WedgeDelayCalibrationSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new WedgeDelayCalibrationSetup
            {
                IsCalibrated = setup.IsCalibrated
            };
        }

        /// <summary>
        /// Only the IsCalibrated flag is carried over.
        /// </summary>
        public static SensitivityCalibrationSetup Convert(BusinessSetupHistory.V1_0R7.Setup.Calibration.SensitivityCalibrationSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new SensitivityCalibrationSetup
            {
                IsCalibrated = setup.IsCalibrated
            };
        }

        /// <summary>
        /// Only the IsCalibrated flag is carried over.
        /// </summary>
        public static TimeCorrectedGainCalibrationSetup Convert(BusinessSetupHistory.V1_0R7.Setup.Calibration.TimeCorrectedGainCalibrationSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new TimeCorrectedGainCalibrationSetup
            {
                IsCalibrated = setup.IsCalibrated
            };
        }

        /// <summary>
        /// Alarm list overload. Null gives null, order is kept, and null entries stay null.
        /// </summary>
        public static List<BusinessSetupHistory.V1_0R8.Setup.Alarm.AlarmSetup> Convert(List<BusinessSetupHistory.V1_0R7.Setup.Alarm.AlarmSetup> setup)
        {
            if (setup == null)
            {
                return null;
            }

            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// SecondCondition and SecondOperator are converted even when SecondConditionEnabled is
        /// false, so a disabled second condition keeps its stored values. CountToRaise, Delay and
        /// HoldTime are copied. LedOutputs, AlarmOutputs and BuzzerOutput are assigned as they
        /// stand rather than passed through a Convert overload.
        /// </summary>
        public static BusinessSetupHistory.V1_0R8.Setup.Alarm.AlarmSetup Convert(BusinessSetupHistory.V1_0R7.Setup.Alarm.AlarmSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new BusinessSetupHistory.V1_0R8.Setup.Alarm.AlarmSetup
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
        /// GateCondition and ThicknessCondition are both converted. Neither is chosen over the
        /// other, so a condition holding both, or neither, keeps that state.
        /// </summary>
        public static BusinessSetupHistory.V1_0R8.Setup.Alarm.AlarmConditionSetup Convert(BusinessSetupHistory.V1_0R7.Setup.Alarm.AlarmConditionSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new BusinessSetupHistory.V1_0R8.Setup.Alarm.AlarmConditionSetup
            {
                GateCondition = Convert(setup.GateCondition),
                ThicknessCondition = Convert(setup.ThicknessCondition),
            };
        }

        /// <summary>
        /// GateID is copied unchanged, so it still matches the ID of the gate copied in the
        /// context's gate list. SignalState and LimitType go through their enum mappings.
        /// </summary>
        public static BusinessSetupHistory.V1_0R8.Setup.Alarm.GateConditionSetup Convert(BusinessSetupHistory.V1_0R7.Setup.Alarm.GateConditionSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new BusinessSetupHistory.V1_0R8.Setup.Alarm.GateConditionSetup
            {
                GateID = setup.GateID,
                SignalState = Convert(setup.SignalState),
                LimitType = Convert(setup.LimitType),
            };
        }

        /// <summary>
        /// Maps the alarm gate signal state through a freshly built dictionary.
        /// </summary>
        public static BusinessSetupHistory.V1_0R8.Setup.Enums.AlarmGateSignalState Convert(BusinessSetupHistory.V1_0R7.Setup.Enums.AlarmGateSignalState setup)
        {
            return new BidirectionalEnumDictionaryBuilder<BusinessSetupHistory.V1_0R7.Setup.Enums.AlarmGateSignalState, BusinessSetupHistory.V1_0R8.Setup.Enums.AlarmGateSignalState>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        /// <summary>
        /// Maps the amplitude limit type used by gate conditions.
        /// </summary>
        public static BusinessSetupHistory.V1_0R8.Setup.Enums.AlarmAmplitudeLimitType Convert(BusinessSetupHistory.V1_0R7.Setup.Enums.AlarmAmplitudeLimitType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<BusinessSetupHistory.V1_0R7.Setup.Enums.AlarmAmplitudeLimitType, BusinessSetupHistory.V1_0R8.Setup.Enums.AlarmAmplitudeLimitType>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        /// <summary>
        /// FirstGateID, SecondGateID and Limit are copied unchanged. FirstEventType and
        /// SecondEventType go through the GateEventType overload that matches their declared type,
        /// which can be the nullable one below. LimitType goes through the thickness limit mapping.
        /// </summary>
        public static BusinessSetupHistory.V1_0R8.Setup.Alarm.ThicknessConditionSetup Convert(BusinessSetupHistory.V1_0R7.Setup.Alarm.ThicknessConditionSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new BusinessSetupHistory.V1_0R8.Setup.Alarm.ThicknessConditionSetup
            {
                FirstGateID = setup.FirstGateID,
                FirstEventType = Convert(setup.FirstEventType),
                SecondGateID = setup.SecondGateID,
                SecondEventType = Convert(setup.SecondEventType),
                Limit = setup.Limit,
                LimitType = Convert(setup.LimitType),
            };
        }

        /// <summary>
        /// A null value returns null before any builder is created. Otherwise Value is mapped
        /// through a new dictionary, and the result is lifted back to a nullable value. For
        /// example, null gives null, while a set value gives its mapped counterpart wrapped as
        /// nullable.
        /// </summary>
        public static BusinessSetupHistory.V1_0R8.Setup.Enums.GateEventType? Convert(BusinessSetupHistory.V1_0R7.Setup.Enums.GateEventType? setup)
        {
            if(setup == null)
            {
                return null;
            }

            return new BidirectionalEnumDictionaryBuilder<BusinessSetupHistory.V1_0R7.Setup.Enums.GateEventType, BusinessSetupHistory.V1_0R8.Setup.Enums.GateEventType>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup.Value);
        }

        /// <summary>
        /// Maps the thickness limit type used by thickness conditions.
        /// </summary>
        public static BusinessSetupHistory.V1_0R8.Setup.Enums.AlarmThicknessLimitType Convert(BusinessSetupHistory.V1_0R7.Setup.Enums.AlarmThicknessLimitType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<BusinessSetupHistory.V1_0R7.Setup.Enums.AlarmThicknessLimitType, BusinessSetupHistory.V1_0R8.Setup.Enums.AlarmThicknessLimitType>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        /// <summary>
        /// Maps the operator that joins an alarm's first and second conditions.
        /// </summary>
        public static BusinessSetupHistory.V1_0R8.Setup.Enums.AlarmOperator Convert(BusinessSetupHistory.V1_0R7.Setup.Enums.AlarmOperator setup)
        {
            return new BidirectionalEnumDictionaryBuilder<BusinessSetupHistory.V1_0R7.Setup.Enums.AlarmOperator, BusinessSetupHistory.V1_0R8.Setup.Enums.AlarmOperator>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        /// <summary>
        /// Maps the general inspection technique. It is distinct from the total focusing method
        /// technique mapping above.
        /// </summary>
        public static BusinessSetupHistory.V1_0R8.Setup.Enums.InspectionTechnique Convert(BusinessSetupHistory.V1_0R7.Setup.Enums.InspectionTechnique setup)
        {
            return new BidirectionalEnumDictionaryBuilder<BusinessSetupHistory.V1_0R7.Setup.Enums.InspectionTechnique, BusinessSetupHistory.V1_0R8.Setup.Enums.InspectionTechnique>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        /// <summary>
        /// PartType is mapped, while Plate, Pipe and Bar are all converted whatever PartType says.
        /// Any of the three that are filled in the source stay filled, and the others stay null.
        /// </summary>
        public static SpecimenSetup Convert(BusinessSetupHistory.V1_0R7.Setup.SpecimenSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new SpecimenSetup
            {
                PartType = Convert(setup.PartType),
                Plate = Convert(setup.Plate),
                Pipe = Convert(setup.Pipe),
                Bar = Convert(setup.Bar),
            };
        }

        /// <summary>
        /// Maps the part type through a freshly built dictionary.
        /// </summary>
        public static BusinessSetupHistory.V1_0R8.Setup.Enums.PartType Convert(BusinessSetupHistory.V1_0R7.Setup.Enums.PartType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<BusinessSetupHistory.V1_0R7.Setup.Enums.PartType, BusinessSetupHistory.V1_0R8.Setup.Enums.PartType>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        /// <summary>
        /// Material, Weld and Counterbores use their own overloads, and Thickness, Length and Width
        /// are copied as they stand.
        /// </summary>
        public static PlateSetup Convert(BusinessSetupHistory.V1_0R7.Setup.PlateSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new PlateSetup
            {
                Material = Convert(setup.Material),
                Thickness = setup.Thickness,
                Length = setup.Length,
                Width = setup.Width,
                Weld = Convert(setup.Weld),
                Counterbores = Convert(setup.Counterbores),
            };
        }

        /// <summary>
        /// Key, the two wave velocities, Density and the two attenuation coefficients are copied.
        /// Each material reference, whether from a plate, pipe, bar or weld, produces its own
        /// target object.
        /// </summary>
        public static MaterialSetup Convert(BusinessSetupHistory.V1_0R7.Setup.MaterialSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new MaterialSetup
            {
                Key = setup.Key,
                LongitudinalWaveVelocity = setup.LongitudinalWaveVelocity,
                ShearWaveVelocity = setup.ShearWaveVelocity,
                Density = setup.Density,
                LongitudinalWaveAttenuationCoefficient = setup.LongitudinalWaveAttenuationCoefficient,
                ShearWaveAttenuationCoefficient = setup.ShearWaveAttenuationCoefficient,
            };
        }

        /// <summary>
        /// The weld's Material is converted separately from the part's material, even if both
        /// referred to one source object. Offset is copied. Fill, HotPass, LandForCrossPenetration
        /// and Root each go to the section overload for their declared type, either angular or
        /// plain.
        /// </summary>
        public static WeldSetup Convert(BusinessSetupHistory.V1_0R7.Setup.WeldSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new WeldSetup
            {
                Material = Convert(setup.Material),
                WeldType = Convert(setup.WeldType),
                WeldSymmetry = Convert(setup.WeldSymmetry),
                Offset = setup.Offset,
                Fill = Convert(setup.Fill),
                HotPass = Convert(setup.HotPass),
                LandForCrossPenetration = Convert(setup.LandForCrossPenetration),
                Root = Convert(setup.Root),
            };
        }

        /// <summary>
        /// Maps the weld type through a freshly built dictionary.
        /// </summary>
        public static BusinessSetupHistory.V1_0R8.Setup.Enums.WeldType Convert(BusinessSetupHistory.V1_0R7.Setup.Enums.WeldType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<BusinessSetupHistory.V1_0R7.Setup.Enums.WeldType, BusinessSetupHistory.V1_0R8.Setup.Enums.WeldType>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        /// <summary>
        /// Maps the weld symmetry through a freshly built dictionary.
        /// </summary>
        public static BusinessSetupHistory.V1_0R8.Setup.Enums.WeldSymmetry Convert(BusinessSetupHistory.V1_0R7.Setup.Enums.WeldSymmetry setup)
        {
            return new BidirectionalEnumDictionaryBuilder<BusinessSetupHistory.V1_0R7.Setup.Enums.WeldSymmetry, BusinessSetupHistory.V1_0R8.Setup.Enums.WeldSymmetry>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        /// <summary>
        /// Angle and Height are copied one to one.
        /// </summary>
        public static AngularWeldSectionSetup Convert(BusinessSetupHistory.V1_0R7.Setup.AngularWeldSectionSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new AngularWeldSectionSetup
            {
                Angle = setup.Angle,
                Height = setup.Height,
            };
        }

        /// <summary>
        /// Only Height is carried over for a plain weld section.
        /// </summary>
        public static WeldSectionSetup Convert(BusinessSetupHistory.V1_0R7.Setup.WeldSectionSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new WeldSectionSetup
            {
                Height = setup.Height,
            };
        }

        /// <summary>
        /// Counterbore list overload shared by plates and pipes. Null gives null, order is kept,
        /// and null entries stay null.
        /// </summary>
        public static List<CounterboreSetup> Convert(List<BusinessSetupHistory.V1_0R7.Setup.CounterboreSetup> setup)
        {
            if (setup == null)
            {
                return null;
            }


            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// Type is mapped, and SlopeOffset, SlopeWidth and SlopeHeight are copied unchanged.
        /// </summary>
        public static CounterboreSetup Convert(BusinessSetupHistory.V1_0R7.Setup.CounterboreSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new CounterboreSetup
            {
                Type = Convert(setup.Type),
                SlopeOffset = setup.SlopeOffset,
                SlopeWidth = setup.SlopeWidth,
                SlopeHeight = setup.SlopeHeight,
            };
        }

        /// <summary>
        /// Maps the counterbore type through a freshly built dictionary.
        /// </summary>
        public static BusinessSetupHistory.V1_0R8.Setup.Enums.CounterboreType Convert(BusinessSetupHistory.V1_0R7.Setup.Enums.CounterboreType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<BusinessSetupHistory.V1_0R7.Setup.Enums.CounterboreType, BusinessSetupHistory.V1_0R8.Setup.Enums.CounterboreType>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        /// <summary>
        /// InnerRadius and OuterRadius are copied without checking that the inner radius is
        /// smaller. Length and AngularOpening are also copied. ScanOrientation is mapped, and Weld
        /// and Counterbores reuse the same overloads as plates.
        /// </summary>
        public static PipeSetup Convert(BusinessSetupHistory.V1_0R7.Setup.PipeSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new PipeSetup
            {
                Material = Convert(setup.Material),
                InnerRadius = setup.InnerRadius,
                OuterRadius = setup.OuterRadius,
                Length = setup.Length,
                AngularOpening = setup.AngularOpening,
                ScanOrientation = Convert(setup.ScanOrientation),
                Weld = Convert(setup.Weld),
                Counterbores = Convert(setup.Counterbores),
            };
        }

        /// <summary>
        /// Maps the scan orientation through a freshly built dictionary.
        /// </summary>
        public static BusinessSetupHistory.V1_0R8.Setup.Enums.ScanOrientation Convert(BusinessSetupHistory.V1_0R7.Setup.Enums.ScanOrientation setup)
        {
            return new BidirectionalEnumDictionaryBuilder<BusinessSetupHistory.V1_0R7.Setup.Enums.ScanOrientation, BusinessSetupHistory.V1_0R8.Setup.Enums.ScanOrientation>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        /// <summary>
        /// Material is converted, Radius and Length are copied, and ScanOrientation is mapped. A
        /// bar has no weld or counterbores to carry over.
        /// </summary>
        public static BarSetup Convert(BusinessSetupHistory.V1_0R7.Setup.BarSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new BarSetup
            {
                Material = Convert(setup.Material),
                Radius = setup.Radius,
                Length = setup.Length,
                ScanOrientation = Convert(setup.ScanOrientation),
            };
        }

        /// <summary>
        /// The four mechanical parts (probe positions, encoders, inspection type and inspection
        /// encoders) are converted independently, and any that are null stay null.
        /// </summary>
        public static MechanicalSetup Convert(BusinessSetupHistory.V1_0R7.Setup.MechanicalSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new MechanicalSetup
            {
                ProbePositioningSetups = Convert(setup.ProbePositioningSetups),
                EncoderSetups = Convert(setup.EncoderSetups),
                InspectionType = Convert(setup.InspectionType),
                InspectionEncoderSetups = Convert(setup.InspectionEncoderSetups),
            };
        }

        /// <summary>
        /// List overload for probe positions. Null gives null, order is kept, and null entries stay
        /// null.
        /// </summary>
        public static List<ProbePositioningSetup> Convert(List<BusinessSetupHistory.V1_0R7.Setup.ProbePositioningSetup> setup)
        {
            if (setup == null)
            {
                return null;
            }


            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// ConnectorIdentifier is copied unchanged, so any matching against connector identifiers
        /// still holds. ScanOffset, IndexOffset, SkewAngle and IsReceiver are copied as they stand.
        /// </summary>
        public static ProbePositioningSetup Convert(BusinessSetupHistory.V1_0R7.Setup.ProbePositioningSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new ProbePositioningSetup
            {
                ConnectorIdentifier = setup.ConnectorIdentifier,
                ScanOffset = setup.ScanOffset,
                IndexOffset = setup.IndexOffset,
                SkewAngle = setup.SkewAngle,
                IsReceiver = setup.IsReceiver,
            };
        }

        /// <summary>
        /// Encoder list overload. Order and null entries are kept by position.
        /// </summary>
        public static List<EncoderSetup> Convert(List<BusinessSetupHistory.V1_0R7.Setup.EncoderSetup> setup)
        {
            if (setup == null)
            {
                return null;
            }


            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// Identifier is copied unchanged, as is EncoderIdentifier on inspection encoder setups, so
        /// any matching between them survives. Resolution and ResetOtherEncoderOnCount are copied,
        /// and three enums are mapped.
        /// </summary>
        public static EncoderSetup Convert(BusinessSetupHistory.V1_0R7.Setup.EncoderSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new EncoderSetup
            {
                Identifier = setup.Identifier,
                EncoderType = Convert(setup.EncoderType),
                Resolution = setup.Resolution,
                Polarity = Convert(setup.Polarity),
                DirectionMode = Convert(setup.DirectionMode),
                ResetOtherEncoderOnCount = setup.ResetOtherEncoderOnCount,
            };
        }

        /// <summary>
        /// Maps the encoder type through a freshly built dictionary.
        /// </summary>
        public static BusinessSetupHistory.V1_0R8.Setup.Enums.EncoderType Convert(BusinessSetupHistory.V1_0R7.Setup.Enums.EncoderType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<BusinessSetupHistory.V1_0R7.Setup.Enums.EncoderType, BusinessSetupHistory.V1_0R8.Setup.Enums.EncoderType>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        /// <summary>
        /// Maps the encoder polarity through a freshly built dictionary.
        /// </summary>
        public static BusinessSetupHistory.V1_0R8.Setup.Enums.Polarity Convert(BusinessSetupHistory.V1_0R7.Setup.Enums.Polarity setup)
        {
            return new BidirectionalEnumDictionaryBuilder<BusinessSetupHistory.V1_0R7.Setup.Enums.Polarity, BusinessSetupHistory.V1_0R8.Setup.Enums.Polarity>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        /// <summary>
        /// Maps the encoder direction mode through a freshly built dictionary.
        /// </summary>
        public static BusinessSetupHistory.V1_0R8.Setup.Enums.DirectionMode Convert(BusinessSetupHistory.V1_0R7.Setup.Enums.DirectionMode setup)
        {
            return new BidirectionalEnumDictionaryBuilder<BusinessSetupHistory.V1_0R7.Setup.Enums.DirectionMode, BusinessSetupHistory.V1_0R8.Setup.Enums.DirectionMode>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        /// <summary>
        /// Maps the inspection type through a freshly built dictionary.
        /// </summary>
        public static BusinessSetupHistory.V1_0R8.Setup.Enums.InspectionType Convert(BusinessSetupHistory.V1_0R7.Setup.Enums.InspectionType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<BusinessSetupHistory.V1_0R7.Setup.Enums.InspectionType, BusinessSetupHistory.V1_0R8.Setup.Enums.InspectionType>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        /// <summary>
        /// Inspection encoder list overload. Null gives null, order is kept, and null entries stay
        /// null.
        /// </summary>
        public static List<InspectionEncoderSetup> Convert(List<BusinessSetupHistory.V1_0R7.Setup.InspectionEncoderSetup> setup)
        {
            if (setup == null)
            {
                return null;
            }


            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// Axis is mapped, and EncoderIdentifier is copied unchanged.
        /// </summary>
        public static InspectionEncoderSetup Convert(BusinessSetupHistory.V1_0R7.Setup.InspectionEncoderSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new InspectionEncoderSetup
            {
                Axis = Convert(setup.Axis),
                EncoderIdentifier = setup.EncoderIdentifier,
            };
        }

        /// <summary>
        /// Maps the encoder axis through a freshly built dictionary.
        /// </summary>
        public static BusinessSetupHistory.V1_0R8.Setup.Enums.EncoderAxis Convert(BusinessSetupHistory.V1_0R7.Setup.Enums.EncoderAxis setup)
        {
            return new BidirectionalEnumDictionaryBuilder<BusinessSetupHistory.V1_0R7.Setup.Enums.EncoderAxis, BusinessSetupHistory.V1_0R8.Setup.Enums.EncoderAxis>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        /// <summary>
        /// ScanStart, ScanEnd and ScanResolution are copied without checking that the start
        /// precedes the end or that the resolution is positive.
        /// </summary>
        public static DataAreaSetup Convert(BusinessSetupHistory.V1_0R7.Setup.DataAreaSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new DataAreaSetup
            {
                ScanStart = setup.ScanStart,
                ScanEnd = setup.ScanEnd,
                ScanResolution = setup.ScanResolution
            };
        }

        /// <summary>
        /// The output setup carries only its context group output list, and a null list stays null.
        /// </summary>
        public static OutputSetup Convert(BusinessSetupHistory.V1_0R7.Setup.Outputs.OutputSetup setup)
        {
            if(setup == null)
            {
                return null;
            }

            return new OutputSetup
            {
                ContextGroupOutputSetups = Convert(setup.ContextGroupOutputSetups)
            };
        }

        /// <summary>
        /// List overload for context group outputs. Null gives null, order is kept, and null
        /// entries stay null.
        /// </summary>
        public static List<ContextGroupOutputSetup> Convert(List<BusinessSetupHistory.V1_0R7.Setup.Outputs.ContextGroupOutputSetup> setup)
        {
            if(setup == null)
            {
                return null;
            }

            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// ContextOutputSetups goes through its list overload, and ID and WedgeDelay are copied
        /// unchanged.
        /// </summary>
        public static ContextGroupOutputSetup Convert(BusinessSetupHistory.V1_0R7.Setup.Outputs.ContextGroupOutputSetup setup)
        {
            if(setup == null)
            {
                return null;
            }

            return new ContextGroupOutputSetup
            {
                ContextOutputSetups = Convert(setup.ContextOutputSetups),
                ID = setup.ID,
                WedgeDelay = setup.WedgeDelay,
            };
        }

        /// <summary>
        /// List overload for context outputs. Null gives null, order is kept, and null entries stay
        /// null.
        /// </summary>
        public static List<ContextOutputSetup> Convert(List<BusinessSetupHistory.V1_0R7.Setup.Outputs.ContextOutputSetup> setup)
        {
            if(setup == null)
            {
               return null;
            }

            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// This is the only mapping in the class that stores members under different names: the
        /// source AScanStart and AScanRange become RequestedAScanStart and RequestedAScanRange.
        /// ProgrammedAScanStart and ProgrammedAScanRange keep their names. The emitter and receiver
        /// element lists both use the element output list overload.
        /// </summary>
        public static ContextOutputSetup Convert(BusinessSetupHistory.V1_0R7.Setup.Outputs.ContextOutputSetup setup)
        {
            if(setup == null)
            {
                return null;
            }

            return new ContextOutputSetup
            {
                GateOutputSetups = Convert(setup.GateOutputSetups),
                EmitterElementOutputSetups = Convert(setup.EmitterElementOutputSetups),
                ReceiverElementOutputSetups = Convert(setup.ReceiverElementOutputSetups),
                ID = setup.ID,
                RequestedAScanStart = setup.AScanStart,
                RequestedAScanRange = setup.AScanRange,
                ProgrammedAScanStart = setup.ProgrammedAScanStart,
                ProgrammedAScanRange = setup.ProgrammedAScanRange,
                BeamDelay = setup.BeamDelay,
            };
        }

        /// <summary>
        /// Gate output list overload. Order and null entries are kept by position.
        /// </summary>
        public static List<GateOutputSetup> Convert(List<BusinessSetupHistory.V1_0R7.Setup.Outputs.GateOutputSetup> setup)
        {
            if(setup == null)
            {
                return null;
            }

            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// ID, GateEnabled, GateStart, GateRange and Threshold are copied. GateConfiguration goes
        /// through the overload for its declared type.
        /// </summary>
        public static GateOutputSetup Convert(BusinessSetupHistory.V1_0R7.Setup.Outputs.GateOutputSetup setup)
        {
            if(setup == null)
            {
                return null;
            }

            return new GateOutputSetup
            {
                ID = setup.ID,
                GateEnabled = setup.GateEnabled,
                GateConfiguration = Convert(setup.GateConfiguration),
                GateStart = setup.GateStart,
                GateRange = setup.GateRange,
                Threshold = setup.Threshold,
            };
        }

        /// <summary>
        /// Element output list overload, used for both the emitter and the receiver element lists.
        /// A null list gives null, and entries keep their order.
        /// </summary>
        public static List<ElementOutputSetup> Convert(List<BusinessSetupHistory.V1_0R7.Setup.Outputs.ElementOutputSetup> setup)
        {
            if(setup == null)
            {
                return null;
            }

            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// Delay, Index and State are copied as they stand, with no overload used for State.
        /// </summary>
        public static ElementOutputSetup Convert(BusinessSetupHistory.V1_0R7.Setup.Outputs.ElementOutputSetup setup)
        {
            if(setup == null)
            {
                return null;
            }

            return new ElementOutputSetup
            {
                Delay = setup.Delay,
                Index = setup.Index,
                State = setup.State,
            };
        }

        /// <summary>
        /// Maps the data storage type stored on the root setup.
        /// </summary>
        public static BusinessSetupHistory.V1_0R8.Setup.Enums.DataStorageType Convert(BusinessSetupHistory.V1_0R7.Setup.Enums.DataStorageType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<BusinessSetupHistory.V1_0R7.Setup.Enums.DataStorageType, BusinessSetupHistory.V1_0R8.Setup.Enums.DataStorageType>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);   
        }

        /// <summary>
        /// Major, Minor and Build are copied unchanged, and Type goes through the nested BuildType
        /// mapping. Because the root passes CreationVersion here, the result keeps the source's
        /// version numbers.
        /// </summary>
        public static BusinessSetupHistory.V1_0R8.Setup.Version Convert(BusinessSetupHistory.V1_0R7.Setup.Version setup)
        {
            if(setup == null)
            {
                return null;
            }

            return new BusinessSetupHistory.V1_0R8.Setup.Version()
            {
                Major = setup.Major,
                Minor = setup.Minor,
                Type = Convert(setup.Type),
                Build = setup.Build,
            };
        }

        /// <summary>
        /// Maps the BuildType enum nested inside Version, with the same builder steps as the
        /// top-level enums.
        /// </summary>
        public static BusinessSetupHistory.V1_0R8.Setup.Version.BuildType Convert(BusinessSetupHistory.V1_0R7.Setup.Version.BuildType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<BusinessSetupHistory.V1_0R7.Setup.Version.BuildType, BusinessSetupHistory.V1_0R8.Setup.Version.BuildType>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }
    }
}
