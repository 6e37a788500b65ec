/*
 * Builds a V1_0R1 business setup object graph from a V1_0R0 one by walking the source tree from
 * the top down and creating a new target object at every node. One static class holds a Convert
 * overload per source type. C# overload resolution picks the method from the argument's static
 * type. The root overload fans out to the technology, context group, specimen, mechanical, data
 * area and output sections, and each of those calls the overloads for its children. No state is
 * shared between calls and no call order is required. Null objects and null lists come back as
 * null, lists keep their length and order, and enum values go through a mapping built by
 * BidirectionalEnumDictionaryBuilder rather than a cast.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BaseUtil.Net;

namespace BusinessSetupHistory.V1_0R1
{
    /// <summary>
    /// Every overload is named Convert, so a parent that passes a given source type binds to the
    /// matching overload with no extra wiring. A new source type needs only one more overload with
    /// that parameter type. A member whose type has no matching overload cannot be written as
    /// Convert(...) and is assigned directly instead, as the scalar and identifier members are.
    /// </summary>
    internal static class OldSetupConverter
    {

        /// <summary>
        /// Entry point for a whole setup. Each section is converted on its own, so a null section
        /// in the source leaves only that property null while the rest of the tree is still built.
        /// </summary>
        public static Setup.BusinessSetup Convert(V1_0R0.Setup.BusinessSetup setup)
        {
            if (setup == null)
            {
                return null;
            }
            // AcquisitionRate and InterleaveEnabled are assigned unchanged, so their types must be
            // assignable as is between the two models. CreationVersion is rebuilt inline from
            // setup.Version, which is read directly with no null guard, unlike the sections above
            // it. Its Type uses a plain cast, which keeps the underlying numeric value instead of
            // going through an enum mapping: a source member whose integer is 2 becomes the target
            // member whose integer is 2, whatever its name.
            return new Setup.BusinessSetup()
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
                CreationVersion = new Setup.Version()
                {
                    Major = setup.Version.Major,
                    Minor = setup.Version.Minor,
                    Type = (Setup.Version.BuildType)setup.Version.Type,
                    Build = setup.Version.Build
                }
            };
        }

        /// <summary>
        /// The technology wrapper carries nothing but its connector list, which goes through the
        /// list overload below and then, element by element, through the conventional connector
        /// converter.
        /// </summary>
        public static Setup.Conventional.ConventionalTechnologySetup Convert(V1_0R0.Setup.Conventional.ConventionalTechnologySetup setup)
        {
            if (setup == null)
            {
                return null;
            }
            return new Setup.Conventional.ConventionalTechnologySetup()
            {
                Connectors = Convert(setup.Connectors)
            };
        }

        /// <summary>
        /// Worked example: a source list [A, null, B] yields a new three-entry list [Convert(A),
        /// null, Convert(B)], because the element converter maps a null element to null instead of
        /// skipping it. An empty list yields a new empty list. Every list overload in this class
        /// has this same shape.
        /// </summary>
        public static List<Setup.Conventional.ConventionalConnectorSetup> Convert(List<V1_0R0.Setup.Conventional.ConventionalConnectorSetup> setup)
        {
            if (setup == null)
            {
                return null;
            }
            // Select(Convert) binds to the element overload whose parameter is the V1_0R0
            // conventional connector type. ToList runs it at once, so the result is a new List
            // that does not change if the source list later gains or loses entries.
            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// ProbePulser and ProbeReceiver both go through the same probe converter, and each call
        /// creates a new object, so a connector that uses one source probe for both roles ends up
        /// with two distinct converted probes. Identifier, PulserVoltage and the two indices are
        /// copied unchanged, so anything that finds this connector by Identifier still matches.
        /// </summary>
        public static Setup.Conventional.ConventionalConnectorSetup Convert(V1_0R0.Setup.Conventional.ConventionalConnectorSetup setup)
        {
            if (setup == null)
            {
                return null;
            }
            return new Setup.Conventional.ConventionalConnectorSetup()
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
        /// ProbeType goes through the ProbeType enum mapping, and Pulser and Wedge each go through
        /// the overload matching their declared type. IsIntegratedWedge is copied as is. The flag
        /// and the Wedge object are carried over independently, and nothing here checks that they
        /// agree.
        /// </summary>
        public static Setup.Conventional.ConventionalProbeSetup Convert(V1_0R0.Setup.Conventional.ConventionalProbeSetup setup)
        {
            if (setup == null)
            {
                return null;
            }
            return new Setup.Conventional.ConventionalProbeSetup()
            {
                Pulser = Convert(setup.Pulser),
                Wedge = Convert(setup.Wedge),
                ProbeType = Convert(setup.ProbeType),
                IsIntegratedWedge = setup.IsIntegratedWedge,
            };
        }

        /// <summary>
        /// RectangularElement and RoundElement are converted independently: whichever is null in
        /// the source stays null, and if both are set, both are carried over. Frequency and the
        /// identification strings keep their source values.
        /// </summary>
        public static Setup.Conventional.ConventionalTransducerSetup Convert(V1_0R0.Setup.Conventional.ConventionalTransducerSetup setup)
        {
            if (setup == null)
            {
                return null;
            }
            return new Setup.Conventional.ConventionalTransducerSetup()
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
        /// Leaf converter: Length and Width are copied with no unit or range change.
        /// </summary>
        public static Setup.Conventional.ConventionalRectangularElementSetup Convert(V1_0R0.Setup.Conventional.ConventionalRectangularElementSetup setup)
        {
            if (setup == null)
            {
                return null;
            }
            return new Setup.Conventional.ConventionalRectangularElementSetup()
            {
                Length = setup.Length,
                Width = setup.Width
            };
        }

        /// <summary>
        /// Leaf converter that carries only Diameter.
        /// </summary>
        public static Setup.Conventional.ConventionalRoundElementSetup Convert(V1_0R0.Setup.Conventional.ConventionalRoundElementSetup setup)
        {
            if (setup == null)
            {
                return null;
            }
            return new Setup.Conventional.ConventionalRoundElementSetup()
            {
                Diameter = setup.Diameter
            };
        }

        /// <summary>
        /// Most fields are copied unchanged. Only WaveType, through the WaveType enum mapping, and
        /// Offset, through the conventional wedge offset converter, are transformed. Angle and
        /// WedgeAngle are separate fields, and each keeps its own value.
        /// </summary>
        public static Setup.Conventional.ConventionalWedgeSetup Convert(V1_0R0.Setup.Conventional.ConventionalWedgeSetup setup)
        {
            if (setup == null)
            {
                return null;
            }
            return new Setup.Conventional.ConventionalWedgeSetup()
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
        /// Enum values are not cast here. A new BidirectionalEnumDictionaryBuilder for the source
        /// and target enum pair is created and filled through AutomaticFill.
        /// BuildBidirectionalDictionary(false) then turns it into a dictionary, whose Convert
        /// returns the target value. Nothing is cached, so the builder runs again on every call,
        /// including once per element when a list of wave types is converted. Every enum overload
        /// in this class uses this same chain with its own type pair.
        /// </summary>
        public static Setup.Enums.WaveType Convert(V1_0R0.Setup.Enums.WaveType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R0.Setup.Enums.WaveType, Setup.Enums.WaveType>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup);
        }

        /// <summary>
        /// Primary, Secondary and Tertiary are copied as is. This type is distinct from the
        /// phased-array wedge offset even though the fields share names, so each has its own
        /// overload.
        /// </summary>
        public static Setup.Conventional.ConventionalWedgeOffsetSetup Convert(V1_0R0.Setup.Conventional.ConventionalWedgeOffsetSetup setup)
        {
            if (setup == null)
            {
                return null;
            }
            return new Setup.Conventional.ConventionalWedgeOffsetSetup()
            {
                Primary = setup.Primary,
                Secondary = setup.Secondary,
                Tertiary = setup.Tertiary
            };
        }

        /// <summary>
        /// Same builder chain as the WaveType mapping, for the conventional ProbeType enum pair.
        /// </summary>
        public static Setup.Enums.ProbeType Convert(V1_0R0.Setup.Enums.ProbeType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R0.Setup.Enums.ProbeType, Setup.Enums.ProbeType>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup);
        }

        /// <summary>
        /// Mirrors the conventional technology wrapper, but its connector list binds to the
        /// phased-array list overload because the element type differs.
        /// </summary>
        public static Setup.PhasedArray.PhasedArrayTechnologySetup Convert(V1_0R0.Setup.PhasedArray.PhasedArrayTechnologySetup setup)
        {
            if (setup == null)
            {
                return null;
            }
            return new Setup.PhasedArray.PhasedArrayTechnologySetup()
            {
                Connectors = Convert(setup.Connectors)
            };
        }

        /// <summary>
        /// Same list rule as the conventional connector list, with each element going to the
        /// phased-array connector converter.
        /// </summary>
        public static List<Setup.PhasedArray.PhasedArrayConnectorSetup> Convert(List<V1_0R0.Setup.PhasedArray.PhasedArrayConnectorSetup> setup)
        {
            if (setup == null)
            {
                return null;
            }
            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// Probe and Adapter go through their own overloads. An adapter brings in further connector
        /// lists, so one connector can pull in a nested tree of phased-array and conventional
        /// connectors. PulseSafety, PulserVoltage and ElementOffset are copied unchanged.
        /// </summary>
        public static Setup.PhasedArray.PhasedArrayConnectorSetup Convert(V1_0R0.Setup.PhasedArray.PhasedArrayConnectorSetup setup)
        {
            if (setup == null)
            {
                return null;
            }
            return new Setup.PhasedArray.PhasedArrayConnectorSetup()
            {
                Identifier = setup.Identifier,
                Probe = Convert(setup.Probe),
                Adapter = Convert(setup.Adapter),
                PulseSafety = setup.PulseSafety,
                PulserVoltage = setup.PulserVoltage,
                ElementOffset = setup.ElementOffset
            };
        }

        /// <summary>
        /// Wedge and DualWedge are each converted regardless of the other and of IsIntegratedWedge,
        /// so a source with only one kind of wedge set gives a target with the other left null.
        /// Orientation goes through the ProbeOrientation mapping, and ProbeType through the
        /// phased-array probe type mapping.
        /// </summary>
        public static Setup.PhasedArray.PhasedArrayProbeSetup Convert(V1_0R0.Setup.PhasedArray.PhasedArrayProbeSetup setup)
        {
            if (setup == null)
            {
                return null;
            }
            return new Setup.PhasedArray.PhasedArrayProbeSetup()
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
        /// Builder chain for the phased-array probe type pair; a new mapping is built for each
        /// probe converted.
        /// </summary>
        public static Setup.Enums.PhasedArrayProbeType Convert(V1_0R0.Setup.Enums.PhasedArrayProbeType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R0.Setup.Enums.PhasedArrayProbeType, Setup.Enums.PhasedArrayProbeType>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup);
        }

        /// <summary>
        /// PrimaryAxis and SecondaryAxis both go through the axis layout converter, so each axis is
        /// rebuilt as its own object. Elements goes through the element list overload, which keeps
        /// element order. ProgrammationDate, Elevation and Housing are assigned directly, so their
        /// types must be assignable between the two models.
        /// </summary>
        public static Setup.PhasedArray.PhasedArrayTransducerSetup Convert(V1_0R0.Setup.PhasedArray.PhasedArrayTransducerSetup setup)
        {
            if (setup == null)
            {
                return null;
            }
            return new Setup.PhasedArray.PhasedArrayTransducerSetup()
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
                Housing = setup.Housing
            };
        }

        /// <summary>
        /// Only Type goes through an enum mapping. CasingLength, ElementGap, ElementLength,
        /// ElementQuantity and ReferencePoint are copied unchanged, so any geometry callers derive
        /// from them comes out the same.
        /// </summary>
        public static Setup.PhasedArray.PhasedArrayAxisLayoutSetup Convert(V1_0R0.Setup.PhasedArray.PhasedArrayAxisLayoutSetup setup)
        {
            if (setup == null)
            {
                return null;
            }
            return new Setup.PhasedArray.PhasedArrayAxisLayoutSetup()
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
        /// Builder chain for the axis layout type pair. It is called once per axis, so twice per
        /// transducer when both axes are set.
        /// </summary>
        public static Setup.Enums.PhasedArrayAxisLayoutType Convert(V1_0R0.Setup.Enums.PhasedArrayAxisLayoutType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R0.Setup.Enums.PhasedArrayAxisLayoutType, Setup.Enums.PhasedArrayAxisLayoutType>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup);
        }

        /// <summary>
        /// Element order is kept, so position-based lookups into Elements still line up after
        /// conversion, and null entries stay in place as null.
        /// </summary>
        public static List<Setup.PhasedArray.PhasedArrayElementSetup> Convert(List<V1_0R0.Setup.PhasedArray.PhasedArrayElementSetup> setup)
        {
            if (setup == null)
            {
                return null;
            }
            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// Enabled, Number and the two indices are copied unchanged. The converter neither
        /// renumbers elements nor checks Number against the element's position in the list.
        /// </summary>
        public static Setup.PhasedArray.PhasedArrayElementSetup Convert(V1_0R0.Setup.PhasedArray.PhasedArrayElementSetup setup)
        {
            if (setup == null)
            {
                return null;
            }
            return new Setup.PhasedArray.PhasedArrayElementSetup()
            {
                Enabled = setup.Enabled,
                Number = setup.Number,
                PrimaryIndex = setup.PrimaryIndex,
                SecondaryIndex = setup.SecondaryIndex
            };
        }

        /// <summary>
        /// Model data and geometry are copied unchanged, including PocketDepth and Velocity. Only
        /// Offset is rebuilt, through the phased-array wedge offset converter.
        /// </summary>
        public static Setup.PhasedArray.PhasedArrayWedgeSetup Convert(V1_0R0.Setup.PhasedArray.PhasedArrayWedgeSetup setup)
        {
            if (setup == null)
            {
                return null;
            }
            return new Setup.PhasedArray.PhasedArrayWedgeSetup()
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
        /// Same three fields as the conventional wedge offset, but a distinct type pair, so this
        /// overload is picked only where a phased-array wedge offset type is passed, as in the
        /// single and dual wedge converters.
        /// </summary>
        public static Setup.PhasedArray.PhasedArrayWedgeOffsetSetup Convert(V1_0R0.Setup.PhasedArray.PhasedArrayWedgeOffsetSetup setup)
        {
            if (setup == null)
            {
                return null;
            }
            return new Setup.PhasedArray.PhasedArrayWedgeOffsetSetup()
            {
                Primary = setup.Primary,
                Secondary = setup.Secondary,
                Tertiary = setup.Tertiary
            };
        }

        /// <summary>
        /// The angles (Angle, RoofAngle, SquintAngle), the dimensions, Damping,
        /// TransducerSeparation and Velocity are copied as is. Offset shares the phased-array wedge
        /// offset converter with the single wedge.
        /// </summary>
        public static Setup.PhasedArray.PhasedArrayDualWedgeSetup Convert(V1_0R0.Setup.PhasedArray.PhasedArrayDualWedgeSetup setup)
        {
            if (setup == null)
            {
                return null;
            }
            return new Setup.PhasedArray.PhasedArrayDualWedgeSetup()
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
        /// Builder chain for the ProbeOrientation pair, used once per phased-array probe.
        /// </summary>
        public static Setup.Enums.ProbeOrientation Convert(V1_0R0.Setup.Enums.ProbeOrientation setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R0.Setup.Enums.ProbeOrientation, Setup.Enums.ProbeOrientation>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup);
        }

        /// <summary>
        /// Model is copied. The two connector lists go through the same list overloads used by the
        /// technology sections, so connectors reached through an adapter are converted exactly like
        /// top-level ones.
        /// </summary>
        public static Setup.PhasedArray.PhasedArrayAdapterSetup Convert(V1_0R0.Setup.PhasedArray.PhasedArrayAdapterSetup setup)
        {
            if (setup == null)
            {
                return null;
            }
            return new Setup.PhasedArray.PhasedArrayAdapterSetup()
            {
                Model = setup.Model,
                PhasedArrayConnectorSetups = Convert(setup.PhasedArrayConnectorSetups),
                ConventionalConnectorSetups = Convert(setup.ConventionalConnectorSetups)
            };
        }

        /// <summary>
        /// Settings and context groups are converted as two separate lists. The identifier values
        /// on both sides, including FullMatrixCaptureSettingsIdentifier on each group, are copied
        /// unchanged, so any matching between them gives the same result after conversion.
        /// </summary>
        public static Setup.TotalFocusingMethod.FullMatrixCaptureTechnologySetup Convert(V1_0R0.Setup.TotalFocusingMethod.FullMatrixCaptureTechnologySetup setup)
        {
            if (setup == null)
            {
                return null;
            }
            return new Setup.TotalFocusingMethod.FullMatrixCaptureTechnologySetup()
            {
                SettingsSetups = Convert(setup.SettingsSetups),
                ContextGroupSetups = Convert(setup.ContextGroupSetups)
            };
        }

        /// <summary>
        /// Same list rule: equal count, same order, nulls kept in place.
        /// </summary>
        public static List<Setup.TotalFocusingMethod.FullMatrixCaptureSettingsSetup> Convert(List<V1_0R0.Setup.TotalFocusingMethod.FullMatrixCaptureSettingsSetup> setup)
        {
            if (setup == null)
            {
                return null;
            }
            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// Every field is copied unchanged. Pulsers and Receivers are assigned directly rather than
        /// converted, so their type must be assignable as is between the two models.
        /// </summary>
        public static Setup.TotalFocusingMethod.FullMatrixCaptureSettingsSetup Convert(V1_0R0.Setup.TotalFocusingMethod.FullMatrixCaptureSettingsSetup setup)
        {
            if (setup == null)
            {
                return null;
            }
            return new Setup.TotalFocusingMethod.FullMatrixCaptureSettingsSetup()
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
        /// Same list rule. Each group goes through the total focusing method context group
        /// converter, not the general ContextGroupSetup one, because the element type differs.
        /// </summary>
        public static List<Setup.TotalFocusingMethod.TotalFocusingMethodContextGroupSetups> Convert(List<V1_0R0.Setup.TotalFocusingMethod.TotalFocusingMethodContextGroupSetups> setup)
        {
            if (setup == null)
            {
                return null;
            }
            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// Identifier, the offsets, Gain and the settings identifier are copied unchanged, and
        /// Pulsers and Receivers are again assigned directly. RectificationType and
        /// InspectionTechnique go through their enum mappings. The two wave type lists use the wave
        /// type list overload, and SoundVelocities uses the sound velocity list overload.
        /// </summary>
        public static Setup.TotalFocusingMethod.TotalFocusingMethodContextGroupSetups Convert(V1_0R0.Setup.TotalFocusingMethod.TotalFocusingMethodContextGroupSetups setup)
        {
            if (setup == null)
            {
                return null;
            }
            return new Setup.TotalFocusingMethod.TotalFocusingMethodContextGroupSetups()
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
            };
        }

        /// <summary>
        /// Same list rule, keeping the order of contexts within the group.
        /// </summary>
        public static List<Setup.TotalFocusingMethod.TotalFocusingMethodContextSetup> Convert(List<V1_0R0.Setup.TotalFocusingMethod.TotalFocusingMethodContextSetup> setup)
        {
            if (setup == null)
            {
                return null;
            }
            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// All six fields are copied unchanged; DepthOffsetIntervalMin and DepthOffsetIntervalMax
        /// are not compared with each other.
        /// </summary>
        public static Setup.TotalFocusingMethod.TotalFocusingMethodContextSetup Convert(V1_0R0.Setup.TotalFocusingMethod.TotalFocusingMethodContextSetup setup)
        {
            if (setup == null)
            {
                return null;
            }
            return new Setup.TotalFocusingMethod.TotalFocusingMethodContextSetup()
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
        /// All nine interval fields are copied unchanged, including ScanoffsetIntervalMax, which
        /// has that spelling on both sides. The converter does not check that each Min, Step and
        /// Max triple forms a valid range.
        /// </summary>
        public static Setup.TotalFocusingMethod.TotalFocusingMethodComputationZoneSetup Convert(V1_0R0.Setup.TotalFocusingMethod.TotalFocusingMethodComputationZoneSetup setup)
        {
            if (setup == null)
            {
                return null;
            }
            return new Setup.TotalFocusingMethod.TotalFocusingMethodComputationZoneSetup()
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
        /// Builder chain for the RectificationType pair, shared by total focusing method groups and
        /// general context groups.
        /// </summary>
        public static Setup.Enums.RectificationType Convert(V1_0R0.Setup.Enums.RectificationType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R0.Setup.Enums.RectificationType, Setup.Enums.RectificationType>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup);
        }
        
        /// <summary>
        /// The elements are enum values, so none can be null, and each element rebuilds the
        /// WaveType mapping. Example: a three-value list gives a new three-value list in the same
        /// order, each value mapped separately.
        /// </summary>
        public static List<Setup.Enums.WaveType> Convert(List<V1_0R0.Setup.Enums.WaveType> setup)
        {
            if (setup == null)
            {
                return null;
            }
            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// Builder chain for the total focusing method inspection technique pair, kept apart from
        /// the general InspectionTechnique mapping further down.
        /// </summary>
        public static Setup.Enums.TotalFocusingMethodInspectionTechnique Convert(V1_0R0.Setup.Enums.TotalFocusingMethodInspectionTechnique setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R0.Setup.Enums.TotalFocusingMethodInspectionTechnique, Setup.Enums.TotalFocusingMethodInspectionTechnique>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup);
        }

        /// <summary>
        /// Same list rule for sound velocities, kept in source order.
        /// </summary>
        public static List<Setup.SoundVelocitySetup> Convert(List<V1_0R0.Setup.SoundVelocitySetup> setup)
        {
            if (setup == null)
            {
                return null;
            }
            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// WaveType goes through the WaveType mapping, and TotalVelocity is copied unchanged.
        /// </summary>
        public static Setup.SoundVelocitySetup Convert(V1_0R0.Setup.SoundVelocitySetup setup)
        {
            if (setup == null)
            {
                return null;
            }
            return new Setup.SoundVelocitySetup()
            {
                WaveType = Convert(setup.WaveType),
                TotalVelocity = setup.TotalVelocity
            };
        }

        /// <summary>
        /// Same list rule; the root converter calls it for its ContextGroupSetups.
        /// </summary>
        public static List<Setup.ContextGroupSetup> Convert(List<V1_0R0.Setup.ContextGroupSetup> setup)
        {
            if (setup == null)
            {
                return null;
            }
            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// The largest node in the tree. Scalars such as Gain, the A-scan start and range,
        /// WedgeDelay, SoundVelocity and AScanSynchronization are copied unchanged. The enum
        /// members go through their own mappings, with Technology used for both GroupTechnology and
        /// ConnectorTechnology. The conventional, sectorial, linear and compound beam setups are
        /// all converted whatever BeamFormationType holds, so unused ones carry over as they are,
        /// null or not. ConnectorIdentifier is copied, so matching it against connector Identifier
        /// values still works.
        /// </summary>
        public static Setup.ContextGroupSetup Convert(V1_0R0.Setup.ContextGroupSetup setup)
        {
            if (setup == null)
            {
                return null;
            }
            return new Setup.ContextGroupSetup()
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
                InspectionTechnique = Convert(setup.InspectionTechnique)
            };
        }

        /// <summary>
        /// Builder chain for AscanExtraRangeType, used once per context group.
        /// </summary>
        public static Setup.Enums.AscanExtraRangeType Convert(V1_0R0.Setup.Enums.AscanExtraRangeType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R0.Setup.Enums.AscanExtraRangeType, Setup.Enums.AscanExtraRangeType>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup);
        }

        /// <summary>
        /// Builder chain for TransceiverMode, used once per context group.
        /// </summary>
        public static Setup.Enums.TransceiverMode Convert(V1_0R0.Setup.Enums.TransceiverMode setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R0.Setup.Enums.TransceiverMode, Setup.Enums.TransceiverMode>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup);
        }

        /// <summary>
        /// Type goes through the FilterType mapping. The cutoff and center frequencies and
        /// HasTofdCustomization are copied unchanged, and the lower cutoff is not compared with the
        /// upper.
        /// </summary>
        public static Setup.FilterSetup Convert(V1_0R0.Setup.FilterSetup setup)
        {
            if (setup == null)
            {
                return null;
            }
            return new Setup.FilterSetup()
            {
                Type = Convert(setup.Type),
                LowerCutoffFrequency = setup.LowerCutoffFrequency,
                UpperCutoffFrequency = setup.UpperCutoffFrequency,
                CenterFreq = setup.CenterFreq,
                HasTofdCustomization = setup.HasTofdCustomization
            };
        }

        /// <summary>
        /// Builder chain for FilterType.
        /// </summary>
        public static Setup.Enums.FilterType Convert(V1_0R0.Setup.Enums.FilterType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R0.Setup.Enums.FilterType, Setup.Enums.FilterType>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup);
        }

        /// <summary>
        /// Builder chain for Technology. Each context group calls it twice, once for
        /// GroupTechnology and once for ConnectorTechnology, building two separate mappings.
        /// </summary>
        public static Setup.Enums.Technology Convert(V1_0R0.Setup.Enums.Technology setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R0.Setup.Enums.Technology, Setup.Enums.Technology>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup);
        }

        /// <summary>
        /// Same list rule, keeping the order of contexts inside a context group.
        /// </summary>
        public static List<Setup.ContextSetup> Convert(List<V1_0R0.Setup.ContextSetup> setup)
        {
            if (setup == null)
            {
                return null;
            }
            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// GateSetups and TimeCorrectedGainCurve are rebuilt through their converters, and
        /// SumGainMode goes through its mapping. BeamDelay, GainOffset, SumGain and SkewAngle keep
        /// their source values.
        /// </summary>
        public static Setup.ContextSetup Convert(V1_0R0.Setup.ContextSetup setup)
        {
            if (setup == null)
            {
                return null;
            }
            return new Setup.ContextSetup()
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
        /// Same list rule; gate order is kept, so positions in GateSetups line up between source
        /// and result.
        /// </summary>
        public static List<Setup.GateSetup> Convert(List<V1_0R0.Setup.GateSetup> setup)
        {
            if (setup == null)
            {
                return null;
            }
            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// EventType, PeakType, SignalPolarity and ConfigurationType each go through their own
        /// mapping. ID and SynchronizationSourceGateId are copied unchanged, so a gate synchronized
        /// on another gate still names a gate with the same ID after conversion.
        /// </summary>
        public static Setup.GateSetup Convert(V1_0R0.Setup.GateSetup setup)
        {
            if (setup == null)
            {
                return null;
            }
            return new Setup.GateSetup()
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
        /// Builder chain for GateEventType; the nullable overload further down repeats the same
        /// chain for present values.
        /// </summary>
        public static Setup.Enums.GateEventType Convert(V1_0R0.Setup.Enums.GateEventType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R0.Setup.Enums.GateEventType, Setup.Enums.GateEventType>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup);
        }

        /// <summary>
        /// Builder chain for GatePeakType.
        /// </summary>
        public static Setup.Enums.GatePeakType Convert(V1_0R0.Setup.Enums.GatePeakType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R0.Setup.Enums.GatePeakType, Setup.Enums.GatePeakType>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup);
        }

        /// <summary>
        /// Builder chain for GateSignalPolarity.
        /// </summary>
        public static Setup.Enums.GateSignalPolarity Convert(V1_0R0.Setup.Enums.GateSignalPolarity setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R0.Setup.Enums.GateSignalPolarity, Setup.Enums.GateSignalPolarity>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup);
        }

        /// <summary>
        /// Builder chain for GateConfigurationType.
        /// </summary>
        public static Setup.Enums.GateConfigurationType Convert(V1_0R0.Setup.Enums.GateConfigurationType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R0.Setup.Enums.GateConfigurationType, Setup.Enums.GateConfigurationType>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup);
        }

        /// <summary>
        /// Builder chain for SumGainMode, used once per context.
        /// </summary>
        public static Setup.Enums.SumGainMode Convert(V1_0R0.Setup.Enums.SumGainMode setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R0.Setup.Enums.SumGainMode, Setup.Enums.SumGainMode>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup);
        }

        /// <summary>
        /// TCGIndex and IsSynchro are copied unchanged, and the point list is rebuilt by the list
        /// overload below.
        /// </summary>
        public static Setup.TimeCorrectedGainCurveSetup Convert(V1_0R0.Setup.TimeCorrectedGainCurveSetup setup)
        {
            if (setup == null)
            {
                return null;
            }
            return new Setup.TimeCorrectedGainCurveSetup()
            {
                TCGIndex = setup.TCGIndex,
                Points = Convert(setup.Points),
                IsSynchro = setup.IsSynchro
            };
        }

        /// <summary>
        /// Point order is kept, so a curve sorted by Time in the source stays sorted in the result;
        /// the converter neither sorts nor removes duplicate times.
        /// </summary>
        public static List<Setup.TimeCorrectedGainPointSetup> Convert(List<V1_0R0.Setup.TimeCorrectedGainPointSetup> setup)
        {
            if (setup == null)
            {
                return null;
            }
            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// Time and Gain are copied as a pair with no rescaling.
        /// </summary>
        public static Setup.TimeCorrectedGainPointSetup Convert(V1_0R0.Setup.TimeCorrectedGainPointSetup setup)
        {
            if (setup == null)
            {
                return null;
            }
            return new Setup.TimeCorrectedGainPointSetup()
            {
                Time = setup.Time,
                Gain = setup.Gain
            };
        }

        /// <summary>
        /// Conventional beam: RefractedAngle and the two offsets are copied unchanged.
        /// </summary>
        public static Setup.Conventional.ConventionalBeamSetup Convert(V1_0R0.Setup.Conventional.ConventionalBeamSetup setup)
        {
            if (setup == null)
            {
                return null;
            }
            return new Setup.Conventional.ConventionalBeamSetup()
            {
                RefractedAngle = setup.RefractedAngle,
                PrimaryOffset = setup.PrimaryOffset,
                SecondaryOffset = setup.SecondaryOffset
            };
        }

        /// <summary>
        /// The angle range (first, last, step), FirstElement, ElementAperture and FocusDepth are
        /// copied unchanged, and only FocusingDepthType goes through a mapping.
        /// </summary>
        public static Setup.FocalLaws.SectorialBeamFormationSetup Convert(V1_0R0.Setup.FocalLaws.SectorialBeamFormationSetup setup)
        {
            if (setup == null)
            {
                return null;
            }
            return new Setup.FocalLaws.SectorialBeamFormationSetup()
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
        /// Builder chain for FocusingDepthType, shared by the sectorial, linear and compound beam
        /// converters.
        /// </summary>
        public static Setup.Enums.FocusingDepthType Convert(V1_0R0.Setup.Enums.FocusingDepthType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R0.Setup.Enums.FocusingDepthType, Setup.Enums.FocusingDepthType>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup);
        }

        /// <summary>
        /// Linear beam: the element range, aperture, step, angle and depth are copied unchanged,
        /// and FocusingDepthType is mapped.
        /// </summary>
        public static Setup.FocalLaws.LinearBeamFormationSetup Convert(V1_0R0.Setup.FocalLaws.LinearBeamFormationSetup setup)
        {
            if (setup == null)
            {
                return null;
            }
            return new Setup.FocalLaws.LinearBeamFormationSetup()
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
        /// Compound beam: holds both an element range and a refracted angle range. All its numbers
        /// are copied unchanged, and FocusingDepthType is mapped.
        /// </summary>
        public static Setup.FocalLaws.CompoundBeamFormationSetup Convert(V1_0R0.Setup.FocalLaws.CompoundBeamFormationSetup setup)
        {
            if (setup == null)
            {
                return null;
            }
            return new Setup.FocalLaws.CompoundBeamFormationSetup()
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
        /// Builder chain for BeamFormationType. The mapped value is stored beside all four beam
        /// setups and is not checked against which of them are present.
        /// </summary>
        public static Setup.Enums.BeamFormationType Convert(V1_0R0.Setup.Enums.BeamFormationType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R0.Setup.Enums.BeamFormationType, Setup.Enums.BeamFormationType>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup);
        }

        /// <summary>
        /// Builder chain for PulseWidthType, stored beside the numeric PulseWidth, which is copied
        /// separately.
        /// </summary>
        public static Setup.Enums.PulseWidthType Convert(V1_0R0.Setup.Enums.PulseWidthType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R0.Setup.Enums.PulseWidthType, Setup.Enums.PulseWidthType>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup);
        }

        /// <summary>
        /// Each of the four calibration parts goes through its own converter, so one being null
        /// does not affect the others.
        /// </summary>
        public static Setup.Calibration.CalibrationStateSetup Convert(V1_0R0.Setup.Calibration.CalibrationStateSetup setup)
        {
            if (setup == null)
            {
                return null;
            }
            return new Setup.Calibration.CalibrationStateSetup()
            {
                VelocityCalibration = Convert(setup.VelocityCalibration),
                WedgeDelayCalibration = Convert(setup.WedgeDelayCalibration),
                SensitivityCalibration = Convert(setup.SensitivityCalibration),
                TimeCorrectedGainCalibration = Convert(setup.TimeCorrectedGainCalibration)
            };
        }

        /// <summary>
        /// Carries only the IsCalibrated flag for velocity calibration.
        /// </summary>
        public static Setup.Calibration.VelocityCalibrationSetup Convert(V1_0R0.Setup.Calibration.VelocityCalibrationSetup setup)
        {
            if (setup == null)
            {
                return null;
            }
            return new Setup.Calibration.VelocityCalibrationSetup()
            {
                IsCalibrated = setup.IsCalibrated
            };
        }

        /// <summary>
        /// Carries only IsCalibrated for wedge delay calibration.
        /// </summary>
        public static Setup.Calibration.WedgeDelayCalibrationSetup Convert(V1_0R0.Setup.Calibration.WedgeDelayCalibrationSetup setup)
        {
            if (setup == null)
            {
                return null;
            }
            return new Setup.Calibration.WedgeDelayCalibrationSetup()
            {
                IsCalibrated = setup.IsCalibrated
            };
        }

        /// <summary>
        /// Carries only IsCalibrated for sensitivity calibration.
        /// </summary>
        public static Setup.Calibration.SensitivityCalibrationSetup Convert(V1_0R0.Setup.Calibration.SensitivityCalibrationSetup setup)
        {
            if (setup == null)
            {
                return null;
            }
            return new Setup.Calibration.SensitivityCalibrationSetup()
            {
                IsCalibrated = setup.IsCalibrated
            };
        }

        /// <summary>
        /// Carries only IsCalibrated for TCG calibration; the curve itself lives on each context
        /// and is converted there.
        /// </summary>
        public static Setup.Calibration.TimeCorrectedGainCalibrationSetup Convert(V1_0R0.Setup.Calibration.TimeCorrectedGainCalibrationSetup setup)
        {
            if (setup == null)
            {
                return null;
            }
            return new Setup.Calibration.TimeCorrectedGainCalibrationSetup()
            {
                IsCalibrated = setup.IsCalibrated
            };
        }

        /// <summary>
        /// Same list rule for alarms, kept in source order.
        /// </summary>
        public static List<Setup.Alarm.AlarmSetup> Convert(List<V1_0R0.Setup.Alarm.AlarmSetup> setup)
        {
            if (setup == null)
            {
                return null;
            }
            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// SecondCondition is converted whether or not SecondConditionEnabled is set, so a disabled
        /// second condition keeps its stored values. SecondOperator goes through the AlarmOperator
        /// mapping. CountToRaise, Delay, HoldTime and the three output members are copied
        /// unchanged.
        /// </summary>
        public static Setup.Alarm.AlarmSetup Convert(V1_0R0.Setup.Alarm.AlarmSetup setup)
        {
            if (setup == null)
            {
                return null;
            }
            return new Setup.Alarm.AlarmSetup()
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
                BuzzerOutput = setup.BuzzerOutput
            };
        }

        /// <summary>
        /// GateCondition and ThicknessCondition are both converted; the converter does not require
        /// exactly one of them to be set.
        /// </summary>
        public static Setup.Alarm.AlarmConditionSetup Convert(V1_0R0.Setup.Alarm.AlarmConditionSetup setup)
        {
            if (setup == null)
            {
                return null;
            }
            return new Setup.Alarm.AlarmConditionSetup()
            {
                GateCondition = Convert(setup.GateCondition),
                ThicknessCondition = Convert(setup.ThicknessCondition)
            };
        }

        /// <summary>
        /// GateID is copied unchanged, so it still names a gate with the same ID after conversion.
        /// SignalState and LimitType go through their mappings.
        /// </summary>
        public static Setup.Alarm.GateConditionSetup Convert(V1_0R0.Setup.Alarm.GateConditionSetup setup)
        {
            if (setup == null)
            {
                return null;
            }
            return new Setup.Alarm.GateConditionSetup()
            {
                GateID = setup.GateID,
                SignalState = Convert(setup.SignalState),
                LimitType = Convert(setup.LimitType)
            };
        }

        /// <summary>
        /// Builder chain for AlarmGateSignalState.
        /// </summary>
        public static Setup.Enums.AlarmGateSignalState Convert(V1_0R0.Setup.Enums.AlarmGateSignalState setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R0.Setup.Enums.AlarmGateSignalState, Setup.Enums.AlarmGateSignalState>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup);
        }

        /// <summary>
        /// Builder chain for AlarmAmplitudeLimitType. It is a separate type pair from the thickness
        /// limit type, so gate and thickness conditions each bind to their own overload.
        /// </summary>
        public static Setup.Enums.AlarmAmplitudeLimitType Convert(V1_0R0.Setup.Enums.AlarmAmplitudeLimitType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R0.Setup.Enums.AlarmAmplitudeLimitType, Setup.Enums.AlarmAmplitudeLimitType>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup);
        }

        /// <summary>
        /// FirstGateID, SecondGateID and Limit are copied. The two event types bind to whichever
        /// GateEventType overload, plain or nullable, matches their declared type, and LimitType
        /// binds to the thickness limit mapping.
        /// </summary>
        public static Setup.Alarm.ThicknessConditionSetup Convert(V1_0R0.Setup.Alarm.ThicknessConditionSetup setup)
        {
            if (setup == null)
            {
                return null;
            }
            return new Setup.Alarm.ThicknessConditionSetup()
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
        /// Nullable variant. A missing value yields null, and the mapping is never built. A present
        /// value is unwrapped, mapped with the same chain as the plain GateEventType overload, and
        /// wrapped back into a nullable on return.
        /// </summary>
        public static Setup.Enums.GateEventType? Convert(V1_0R0.Setup.Enums.GateEventType? setup)
        {
            if (!setup.HasValue)
            {
                return null;
            }
            return new BidirectionalEnumDictionaryBuilder<V1_0R0.Setup.Enums.GateEventType, Setup.Enums.GateEventType>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup.Value);
        }

        /// <summary>
        /// Builder chain for AlarmThicknessLimitType.
        /// </summary>
        public static Setup.Enums.AlarmThicknessLimitType Convert(V1_0R0.Setup.Enums.AlarmThicknessLimitType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R0.Setup.Enums.AlarmThicknessLimitType, Setup.Enums.AlarmThicknessLimitType>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup);
        }

        /// <summary>
        /// Builder chain for AlarmOperator, used for an alarm's SecondOperator.
        /// </summary>
        public static Setup.Enums.AlarmOperator Convert(V1_0R0.Setup.Enums.AlarmOperator setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R0.Setup.Enums.AlarmOperator, Setup.Enums.AlarmOperator>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup);
        }

        /// <summary>
        /// Builder chain for the general InspectionTechnique pair used by context groups.
        /// </summary>
        public static Setup.Enums.InspectionTechnique Convert(V1_0R0.Setup.Enums.InspectionTechnique setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R0.Setup.Enums.InspectionTechnique, Setup.Enums.InspectionTechnique>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup);
        }

        /// <summary>
        /// PartType is mapped, and all three shapes (Plate, Pipe, Bar) are converted regardless of
        /// it, so shapes that PartType does not select are carried over too.
        /// </summary>
        public static Setup.SpecimenSetup Convert(V1_0R0.Setup.SpecimenSetup setup)
        {
            if (setup == null)
            {
                return null;
            }
            return new Setup.SpecimenSetup()
            {
                PartType = Convert(setup.PartType),
                Plate = Convert(setup.Plate),
                Pipe = Convert(setup.Pipe),
                Bar = Convert(setup.Bar)
            };
        }

        /// <summary>
        /// Builder chain for PartType.
        /// </summary>
        public static Setup.Enums.PartType Convert(V1_0R0.Setup.Enums.PartType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R0.Setup.Enums.PartType, Setup.Enums.PartType>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup);
        }

        /// <summary>
        /// Material and Weld are rebuilt through their converters, and Counterbores through the
        /// counterbore list overload. Thickness, Length and Width are copied unchanged.
        /// </summary>
        public static Setup.PlateSetup Convert(V1_0R0.Setup.PlateSetup setup)
        {
            if (setup == null)
            {
                return null;
            }
            return new Setup.PlateSetup()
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
        /// Key and the acoustic values (velocities, density, attenuation coefficients) are copied
        /// unchanged. A material reached from both a part and its weld is converted twice, giving
        /// two separate objects.
        /// </summary>
        public static Setup.MaterialSetup Convert(V1_0R0.Setup.MaterialSetup setup)
        {
            if (setup == null)
            {
                return null;
            }
            return new Setup.MaterialSetup()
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
        /// Fill, HotPass, LandForCrossPenetration and Root each bind to the angular or plain weld
        /// section converter according to their declared type. WeldType and WeldSymmetry are
        /// mapped, and Offset is copied.
        /// </summary>
        public static Setup.WeldSetup Convert(V1_0R0.Setup.WeldSetup setup)
        {
            if (setup == null)
            {
                return null;
            }
            return new Setup.WeldSetup()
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
        /// Builder chain for WeldType.
        /// </summary>
        public static Setup.Enums.WeldType Convert(V1_0R0.Setup.Enums.WeldType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R0.Setup.Enums.WeldType, Setup.Enums.WeldType>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup);
        }

        /// <summary>
        /// Builder chain for WeldSymmetry.
        /// </summary>
        public static Setup.Enums.WeldSymmetry Convert(V1_0R0.Setup.Enums.WeldSymmetry setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R0.Setup.Enums.WeldSymmetry, Setup.Enums.WeldSymmetry>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup);
        }

        /// <summary>
        /// Angled weld section: Angle and Height are copied unchanged.
        /// </summary>
        public static Setup.AngularWeldSectionSetup Convert(V1_0R0.Setup.AngularWeldSectionSetup setup)
        {
            if (setup == null)
            {
                return null;
            }
            return new Setup.AngularWeldSectionSetup()
            {
                Angle = setup.Angle,
                Height = setup.Height
            };
        }

        /// <summary>
        /// Plain weld section: only Height is carried.
        /// </summary>
        public static Setup.WeldSectionSetup Convert(V1_0R0.Setup.WeldSectionSetup setup)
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
        /// Same list rule, shared by plate and pipe counterbores.
        /// </summary>
        public static List<Setup.CounterboreSetup> Convert(List<V1_0R0.Setup.CounterboreSetup> setup)
        {
            if (setup == null)
            {
                return null;
            }
            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// Type goes through the CounterboreType mapping, and the slope offset, width and height
        /// are copied unchanged.
        /// </summary>
        public static Setup.CounterboreSetup Convert(V1_0R0.Setup.CounterboreSetup setup)
        {
            if (setup == null)
            {
                return null;
            }
            return new Setup.CounterboreSetup()
            {
                Type = Convert(setup.Type),
                SlopeOffset = setup.SlopeOffset,
                SlopeWidth = setup.SlopeWidth,
                SlopeHeight = setup.SlopeHeight
            };
        }

        /// <summary>
        /// Builder chain for CounterboreType.
        /// </summary>
        public static Setup.Enums.CounterboreType Convert(V1_0R0.Setup.Enums.CounterboreType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R0.Setup.Enums.CounterboreType, Setup.Enums.CounterboreType>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup);
        }

        /// <summary>
        /// InnerRadius, OuterRadius, Length and AngularOpening are copied unchanged, and the two
        /// radii are not compared. ScanOrientation is mapped, while Weld and Counterbores reuse the
        /// converters used for plates.
        /// </summary>
        public static Setup.PipeSetup Convert(V1_0R0.Setup.PipeSetup setup)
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
        /// Builder chain for ScanOrientation, shared by pipe and bar.
        /// </summary>
        public static Setup.Enums.ScanOrientation Convert(V1_0R0.Setup.Enums.ScanOrientation setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R0.Setup.Enums.ScanOrientation, Setup.Enums.ScanOrientation>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup);
        }

        /// <summary>
        /// Radius and Length are copied as is. Material and ScanOrientation go through the same
        /// converters used for pipes.
        /// </summary>
        public static Setup.BarSetup Convert(V1_0R0.Setup.BarSetup setup)
        {
            if (setup == null)
            {
                return null;
            }
            return new Setup.BarSetup()
            {
                Material = Convert(setup.Material),
                Radius = setup.Radius,
                Length = setup.Length,
                ScanOrientation = Convert(setup.ScanOrientation)
            };
        }

        /// <summary>
        /// Four separate members: the lists of probe positions and encoders, the InspectionType
        /// mapping, and the list that assigns encoders to inspection axes.
        /// </summary>
        public static Setup.MechanicalSetup Convert(V1_0R0.Setup.MechanicalSetup setup)
        {
            if (setup == null)
            {
                return null;
            }
            return new Setup.MechanicalSetup()
            {
                ProbePositioningSetups = Convert(setup.ProbePositioningSetups),
                EncoderSetups = Convert(setup.EncoderSetups),
                InspectionType = Convert(setup.InspectionType),
                InspectionEncoderSetups = Convert(setup.InspectionEncoderSetups)
            };
        }

        /// <summary>
        /// Same list rule for probe positions, kept in source order.
        /// </summary>
        public static List<Setup.ProbePositioningSetup> Convert(List<V1_0R0.Setup.ProbePositioningSetup> setup)
        {
            if (setup == null)
            {
                return null;
            }
            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// ConnectorIdentifier is copied unchanged, so each position still matches a connector with
        /// that Identifier value. The offsets, SkewAngle and IsReceiver keep their values.
        /// </summary>
        public static Setup.ProbePositioningSetup Convert(V1_0R0.Setup.ProbePositioningSetup setup)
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
        /// Same list rule for encoders.
        /// </summary>
        public static List<Setup.EncoderSetup> Convert(List<V1_0R0.Setup.EncoderSetup> setup)
        {
            if (setup == null)
            {
                return null;
            }
            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// Identifier and Resolution are copied unchanged, and ResetOtherEncoderOnCount is assigned
        /// directly. EncoderType, Polarity and DirectionMode each go through their own mapping.
        /// </summary>
        public static Setup.EncoderSetup Convert(V1_0R0.Setup.EncoderSetup setup)
        {
            if (setup == null)
            {
                return null;
            }
            return new Setup.EncoderSetup()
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
        /// Builder chain for EncoderType.
        /// </summary>
        public static Setup.Enums.EncoderType Convert(V1_0R0.Setup.Enums.EncoderType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R0.Setup.Enums.EncoderType, Setup.Enums.EncoderType>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup);
        }

        /// <summary>
        /// Builder chain for Polarity.
        /// </summary>
        public static Setup.Enums.Polarity Convert(V1_0R0.Setup.Enums.Polarity setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R0.Setup.Enums.Polarity, Setup.Enums.Polarity>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup);
        }

        /// <summary>
        /// Builder chain for DirectionMode.
        /// </summary>
        public static Setup.Enums.DirectionMode Convert(V1_0R0.Setup.Enums.DirectionMode setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R0.Setup.Enums.DirectionMode, Setup.Enums.DirectionMode>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup);
        }

        /// <summary>
        /// Builder chain for InspectionType, called once per mechanical setup.
        /// </summary>
        public static Setup.Enums.InspectionType Convert(V1_0R0.Setup.Enums.InspectionType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R0.Setup.Enums.InspectionType, Setup.Enums.InspectionType>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup);
        }

        /// <summary>
        /// Same list rule for the encoder-to-axis assignments.
        /// </summary>
        public static List<Setup.InspectionEncoderSetup> Convert(List<V1_0R0.Setup.InspectionEncoderSetup> setup)
        {
            if (setup == null)
            {
                return null;
            }
            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// Axis goes through the EncoderAxis mapping. EncoderIdentifier is copied unchanged, so
        /// matching it against encoder Identifier values gives the same result as before
        /// conversion.
        /// </summary>
        public static Setup.InspectionEncoderSetup Convert(V1_0R0.Setup.InspectionEncoderSetup setup)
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
        /// Builder chain for EncoderAxis.
        /// </summary>
        public static Setup.Enums.EncoderAxis Convert(V1_0R0.Setup.Enums.EncoderAxis setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R0.Setup.Enums.EncoderAxis, Setup.Enums.EncoderAxis>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup);
        }

        /// <summary>
        /// ScanStart, ScanEnd, ScanResolution and ScanPosition are copied unchanged; no ordering or
        /// non-zero check is made on them.
        /// </summary>
        public static Setup.DataAreaSetup Convert(V1_0R0.Setup.DataAreaSetup setup)
        {
            if (setup == null)
            {
                return null;
            }
            return new Setup.DataAreaSetup()
            {
                ScanStart = setup.ScanStart,
                ScanEnd = setup.ScanEnd,
                ScanResolution = setup.ScanResolution,
                ScanPosition = setup.ScanPosition
            };
        }

        /// <summary>
        /// Output side of the tree: only the context group output list is carried, converted
        /// through the chain of output overloads below.
        /// </summary>
        public static Setup.Outputs.OutputSetup Convert(V1_0R0.Setup.Outputs.OutputSetup setup)
        {
            if (setup == null)
            {
                return null;
            }
            return new Setup.Outputs.OutputSetup()
            {
                ContextGroupOutputSetups = Convert(setup.ContextGroupOutputSetups)
            };
        }

        /// <summary>
        /// Same list rule for context group outputs.
        /// </summary>
        public static List<Setup.Outputs.ContextGroupOutputSetup> Convert(List<V1_0R0.Setup.Outputs.ContextGroupOutputSetup> setup)
        {
            if (setup == null)
            {
                return null;
            }
            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// ID and WedgeDelay are copied, and the context output list is rebuilt by the overloads
        /// below.
        /// </summary>
        public static Setup.Outputs.ContextGroupOutputSetup Convert(V1_0R0.Setup.Outputs.ContextGroupOutputSetup setup)
        {
            if (setup == null)
            {
                return null;
            }
            return new Setup.Outputs.ContextGroupOutputSetup()
            {
                ContextOutputSetups = Convert(setup.ContextOutputSetups),
                ID = setup.ID,
                WedgeDelay = setup.WedgeDelay
            };
        }

        /// <summary>
        /// Same list rule for context outputs.
        /// </summary>
        public static List<Setup.Outputs.ContextOutputSetup> Convert(List<V1_0R0.Setup.Outputs.ContextOutputSetup> setup)
        {
            if (setup == null)
            {
                return null;
            }
            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// Gate outputs and the emitter and receiver element outputs are rebuilt, with both element
        /// lists sharing the element output converter. ID, AScanStart, AScanRange and BeamDelay are
        /// copied unchanged.
        /// </summary>
        public static Setup.Outputs.ContextOutputSetup Convert(V1_0R0.Setup.Outputs.ContextOutputSetup setup)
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
        /// Same list rule for gate outputs.
        /// </summary>
        public static List<Setup.Outputs.GateOutputSetup> Convert(List<V1_0R0.Setup.Outputs.GateOutputSetup> setup)
        {
            if (setup == null)
            {
                return null;
            }
            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// GateConfiguration is passed to the Convert overload matching its type. ID, GateEnabled,
        /// GateStart, GateRange and Threshold are copied unchanged.
        /// </summary>
        public static Setup.Outputs.GateOutputSetup Convert(V1_0R0.Setup.Outputs.GateOutputSetup setup)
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
        /// Same list rule, used for both the emitter and the receiver element lists.
        /// </summary>
        public static List<Setup.Outputs.ElementOutputSetup> Convert(List<V1_0R0.Setup.Outputs.ElementOutputSetup> setup)
        {
            if (setup == null)
            {
                return null;
            }
            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// Delay, Index and State are all assigned directly. State does not go through an enum
        /// mapping, so its type must be assignable as is in both models.
        /// </summary>
        public static Setup.Outputs.ElementOutputSetup Convert(V1_0R0.Setup.Outputs.ElementOutputSetup setup)
        {
            if (setup == null)
            {
                return null;
            }
            return new Setup.Outputs.ElementOutputSetup()
            {
                Delay = setup.Delay,
                Index = setup.Index,
                State = setup.State
            };
        }
    }
}
