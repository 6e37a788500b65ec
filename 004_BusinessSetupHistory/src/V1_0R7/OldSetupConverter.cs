/*
 * Builds a new V1_0R7 business setup tree from a V1_0R6 one by walking the source graph from the
 * root down. Every method is named Convert, and the compiler picks the overload from the static
 * type of each argument. Each class converter returns null for a null input; otherwise it creates
 * a fresh target object, assigns plain values as they are, and sends nested objects, lists and
 * enums back through Convert. List converters keep the order and the count, null entries included,
 * and every enum value is mapped through a bidirectional dictionary built anew on each call. The
 * overload taking a whole BusinessSetup is the root: once the tree is built it overwrites the IDs
 * of the output context groups, and it assigns only to the new objects.
 */
using System.Collections.Generic;
using System.Linq;

using BaseUtil.Net;

namespace BusinessSetupHistory.V1_0R7
{
    /// <summary>
    /// Outil permettant de convertir un Setup entre 2 versions oldest et newest
    /// </summary>
    internal static class OldSetupConverter
    {
        /// <summary>
        /// Effectue la conversion d'un setup en version oldest vers un setup en version newest
        /// </summary>
        public static Setup.BusinessSetup Convert(BusinessSetupHistory.V1_0R6.Setup.BusinessSetup setup)
        {
            // A null root yields null before anything is built, so the renumbering step below
            // never runs against a missing setup.
            if (setup == null)
            {
                return null;
            }

            // Each member goes through the Convert overload that matches its static source type.
            // The root's ContextGroupSetups and the full matrix capture technology's own
            // ContextGroupSetups are different types, so they reach different converters.
            // AcquisitionRate and InterleaveEnabled are assigned as they are. Any target property
            // not named in this initializer keeps the default the newer BusinessSetup gives it, so
            // a member added to that type stays unset until a line is added here.
            Setup.BusinessSetup newSetup = new Setup.BusinessSetup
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

            // The counter is a local uint that starts at zero on every call, so each conversion
            // numbers from scratch. Only output context groups get renumbered. The
            // ContextGroupSetup.ID values in ContextGroupSetups are copied unchanged by their
            // converter, so this code does not tie the two kinds of ID together.
            uint ID = 0;

            // The loop numbers output groups by their position in the list. If the groups held IDs
            // 5, 2 and 9, they become 0, 1 and 2. Reordering the list before this point changes
            // which group gets which ID. A null OutputSetup or ContextGroupOutputSetups list is
            // skipped, and a null element stays null but still takes up its position, matching
            // the converters above, which pass nulls through untouched.
            if (newSetup.OutputSetup != null && newSetup.OutputSetup.ContextGroupOutputSetups != null)
            {
                // Walks the converted list, not the source one. The values written here replace
                // the IDs that the ContextGroupOutputSetup converter copied from the source while
                // the initializer ran.
                foreach (Setup.Outputs.ContextGroupOutputSetup CGOS in newSetup.OutputSetup.ContextGroupOutputSetups)
                {
                    if (CGOS != null)
                    {
                        // The assignment changes the object already held inside newSetup, so the
                        // returned setup shows the new ID without the list being rebuilt.
                        CGOS.ID = ID;
                    }
                    ID++;
                }
            }

            // The returned tree holds the renumbered output IDs. Every other member mirrors the
            // source member by member.
            return newSetup;
        }
        /// <summary>
        /// Wraps the conventional connector list. An absent technology gives null and an empty
        /// connector list gives an empty list, so callers can still tell the two cases apart.
        /// </summary>
        public static Setup.Conventional.ConventionalTechnologySetup Convert(BusinessSetupHistory.V1_0R6.Setup.Conventional.ConventionalTechnologySetup setup)
        {
            if (setup == null)
            {
                return null;
            }
            return new  Setup.Conventional.ConventionalTechnologySetup
            {
                Connectors = Convert(setup.Connectors)
            };
        }

        
        /// <summary>
        /// Maps each connector through the single-connector overload via Select, keeping order and
        /// length. A null entry comes back as null at the same index, because the element converter
        /// returns null for null. ToList runs the mapping at once, so later changes to the source
        /// list do not reach the result.
        /// </summary>
        public static List<Setup.Conventional.ConventionalConnectorSetup> Convert(List<BusinessSetupHistory.V1_0R6.Setup.Conventional.ConventionalConnectorSetup> setup)
        {
            if(setup == null)
            {
                return null;
            }
            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// Identifier, PulserVoltage and both indices are copied as they are. ProbePulser and
        /// ProbeReceiver are each converted through the conventional probe overload, so a connector
        /// where only one of them is set keeps the other as null.
        /// </summary>
        public static Setup.Conventional.ConventionalConnectorSetup Convert(BusinessSetupHistory.V1_0R6.Setup.Conventional.ConventionalConnectorSetup setup)
        {
            if(setup == null)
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
        /// Pulser, Wedge and ProbeType each go through the overload for their own type.
        /// IsIntegratedWedge is copied whether or not Wedge is null; this code does not check the
        /// two against each other.
        /// </summary>
        public static Setup.Conventional.ConventionalProbeSetup Convert(BusinessSetupHistory.V1_0R6.Setup.Conventional.ConventionalProbeSetup setup)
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
        /// RectangularElement and RoundElement are converted independently. The code does not
        /// require exactly one of them, so both, one or neither may come through, just as the
        /// source held them.
        /// </summary>
        public static Setup.Conventional.ConventionalTransducerSetup Convert(BusinessSetupHistory.V1_0R6.Setup.Conventional.ConventionalTransducerSetup setup)
        {
            if(setup == null)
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
                RoundElement = Convert(setup.RoundElement),
            };
        }

        /// <summary>
        /// Length and Width are copied with no range check, so zero or negative values pass through
        /// unchanged.
        /// </summary>
        public static Setup.Conventional.ConventionalRectangularElementSetup Convert(BusinessSetupHistory.V1_0R6.Setup.Conventional.ConventionalRectangularElementSetup setup)
        {
            if(setup == null)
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
        /// The round shape carries only Diameter. A null element returns null, like every other
        /// class converter here.
        /// </summary>
        public static Setup.Conventional.ConventionalRoundElementSetup Convert(BusinessSetupHistory.V1_0R6.Setup.Conventional.ConventionalRoundElementSetup setup)
        {
            if(setup == null)
            {
                return null;
            }

            return new Setup.Conventional.ConventionalRoundElementSetup
            {
                Diameter = setup.Diameter
            };
        }

        /// <summary>
        /// Wedge identity, geometry, Delay and Velocity are copied as they are. WaveType is mapped
        /// through the enum dictionary, and Offset goes through the conventional offset converter,
        /// which keeps its three axes.
        /// </summary>
        public static Setup.Conventional.ConventionalWedgeSetup Convert(BusinessSetupHistory.V1_0R6.Setup.Conventional.ConventionalWedgeSetup setup)
        {
            if(setup == null)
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
        /// Builds a fresh bidirectional dictionary on every call and converts one value with it, so
        /// converting a list of N wave types builds N dictionaries. Every enum converter in this
        /// class follows the same pattern. The pairs come from the library's AutomaticFill; no
        /// table is written here.
        /// </summary>
        public static Setup.Enums.WaveType Convert(BusinessSetupHistory.V1_0R6.Setup.Enums.WaveType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<BusinessSetupHistory.V1_0R6.Setup.Enums.WaveType, Setup.Enums.WaveType>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup);
        }

        /// <summary>
        /// Primary, Secondary and Tertiary are copied one to one. The phased array offset has the
        /// same shape but is a separate type with its own converter further down.
        /// </summary>
        public static Setup.Conventional.ConventionalWedgeOffsetSetup Convert(BusinessSetupHistory.V1_0R6.Setup.Conventional.ConventionalWedgeOffsetSetup setup)
        {
            if(setup == null)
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
        /// Maps the conventional probe type enum. Phased array probes use the separate
        /// PhasedArrayProbeType converter, so the two enums never share a dictionary.
        /// </summary>
        public static Setup.Enums.ProbeType Convert(BusinessSetupHistory.V1_0R6.Setup.Enums.ProbeType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<BusinessSetupHistory.V1_0R6.Setup.Enums.ProbeType, Setup.Enums.ProbeType>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup);
        }

        /// <summary>
        /// Same shape as the conventional technology: null stays null, and the connector list is
        /// mapped element by element through the phased array list overload.
        /// </summary>
        public static Setup.PhasedArray.PhasedArrayTechnologySetup Convert(BusinessSetupHistory.V1_0R6.Setup.PhasedArray.PhasedArrayTechnologySetup setup)
        {
            if(setup == null)
            {
                return null;
            }
            return new Setup.PhasedArray.PhasedArrayTechnologySetup
            {
                Connectors = Convert(setup.Connectors)
            };
        }

        /// <summary>
        /// Order, length and null entries are kept, because Select calls the single-connector
        /// overload on each item in turn and ToList collects the results immediately.
        /// </summary>
        public static List<Setup.PhasedArray.PhasedArrayConnectorSetup> Convert(List<BusinessSetupHistory.V1_0R6.Setup.PhasedArray.PhasedArrayConnectorSetup> setup)
        {
            if(setup == null)
            {
                return null;
            }
            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// Probe and Adapter go through their own converters. PulseSafety, PulserVoltage and
        /// ElementOffset are copied as they are, and a null Adapter stays null in the result.
        /// </summary>
        public static Setup.PhasedArray.PhasedArrayConnectorSetup Convert(BusinessSetupHistory.V1_0R6.Setup.PhasedArray.PhasedArrayConnectorSetup setup)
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
                ElementOffset = setup.ElementOffset
            };
        }

        /// <summary>
        /// Pulser and Receiver are converted separately. If the source points both at the same
        /// object, the result holds two distinct new objects, because no converter here caches or
        /// reuses an earlier result. DualWedge and Wedge are likewise converted independently of
        /// each other.
        /// </summary>
        public static Setup.PhasedArray.PhasedArrayProbeSetup Convert(BusinessSetupHistory.V1_0R6.Setup.PhasedArray.PhasedArrayProbeSetup setup)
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
        /// Maps the phased array probe type with a freshly built dictionary, separate from the
        /// conventional ProbeType mapping.
        /// </summary>
        public static Setup.Enums.PhasedArrayProbeType Convert(BusinessSetupHistory.V1_0R6.Setup.Enums.PhasedArrayProbeType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<BusinessSetupHistory.V1_0R6.Setup.Enums.PhasedArrayProbeType, Setup.Enums.PhasedArrayProbeType>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup);
        }

        /// <summary>
        /// The identity fields, ProgrammationDate, Frequency, Elevation and Housing are copied as
        /// they are. The two axis layouts and the element list are rebuilt through their
        /// converters, so every element becomes a new object.
        /// </summary>
        public static Setup.PhasedArray.PhasedArrayTransducerSetup Convert(BusinessSetupHistory.V1_0R6.Setup.PhasedArray.PhasedArrayTransducerSetup setup)
        {
            if(setup == null)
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
        /// Only Type needs mapping. CasingLength, ElementGap, ElementLength, ElementQuantity and
        /// ReferencePoint pass through unchanged, and no relation between them is checked or
        /// adjusted here.
        /// </summary>
        public static Setup.PhasedArray.PhasedArrayAxisLayoutSetup Convert(BusinessSetupHistory.V1_0R6.Setup.PhasedArray.PhasedArrayAxisLayoutSetup setup)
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
        /// Maps the axis layout type through its own dictionary. PrimaryAxis and SecondaryAxis both
        /// reach it through the layout converter above.
        /// </summary>
        public static Setup.Enums.PhasedArrayAxisLayoutType Convert(BusinessSetupHistory.V1_0R6.Setup.Enums.PhasedArrayAxisLayoutType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<BusinessSetupHistory.V1_0R6.Setup.Enums.PhasedArrayAxisLayoutType, Setup.Enums.PhasedArrayAxisLayoutType>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup);
        }

        /// <summary>
        /// Keeps the element count and order, so an index-based lookup into Elements finds the same
        /// element after conversion as before.
        /// </summary>
        public static List<Setup.PhasedArray.PhasedArrayElementSetup> Convert(List<BusinessSetupHistory.V1_0R6.Setup.PhasedArray.PhasedArrayElementSetup> setup)
        {
            if (setup == null)
            {
                return null;
            }

            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// Enabled, Number and both indices are copied. Element numbering stays as the source had
        /// it, unlike output context group IDs, which the root converter renumbers.
        /// </summary>
        public static Setup.PhasedArray.PhasedArrayElementSetup Convert(BusinessSetupHistory.V1_0R6.Setup.PhasedArray.PhasedArrayElementSetup setup)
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
                SecondaryIndex = setup.SecondaryIndex
            };
        }

        /// <summary>
        /// Copies the phased array wedge identity, angle, dimensions, PocketDepth and Velocity.
        /// Offset goes through the phased array offset converter, not the conventional one.
        /// </summary>
        public static Setup.PhasedArray.PhasedArrayWedgeSetup Convert(BusinessSetupHistory.V1_0R6.Setup.PhasedArray.PhasedArrayWedgeSetup setup)
        {
            if(setup == null)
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
        /// Three offset axes copied one to one. The dual wedge converter below reuses this one for
        /// its own Offset.
        /// </summary>
        public static Setup.PhasedArray.PhasedArrayWedgeOffsetSetup Convert(BusinessSetupHistory.V1_0R6.Setup.PhasedArray.PhasedArrayWedgeOffsetSetup setup)
        {
            if(setup == null)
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
        /// Carries the extra dual-wedge geometry as plain values, including RoofAngle, SquintAngle,
        /// TransducerSeparation and Damping, next to the usual identity and size fields.
        /// </summary>
        public static Setup.PhasedArray.PhasedArrayDualWedgeSetup Convert(BusinessSetupHistory.V1_0R6.Setup.PhasedArray.PhasedArrayDualWedgeSetup setup)
        {
            if(setup == null)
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
        /// Maps the probe orientation enum. The phased array probe converter calls it once per
        /// probe.
        /// </summary>
        public static Setup.Enums.ProbeOrientation Convert(BusinessSetupHistory.V1_0R6.Setup.Enums.ProbeOrientation setup)
        {
            return new BidirectionalEnumDictionaryBuilder<BusinessSetupHistory.V1_0R6.Setup.Enums.ProbeOrientation, Setup.Enums.ProbeOrientation>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup);
        }

        /// <summary>
        /// An adapter can carry connectors of both technologies. Each list goes through the same
        /// list converter used at technology level, so nulls, empty lists and ordering follow the
        /// same rules there and here.
        /// </summary>
        public static Setup.PhasedArray.PhasedArrayAdapterSetup Convert(BusinessSetupHistory.V1_0R6.Setup.PhasedArray.PhasedArrayAdapterSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new Setup.PhasedArray.PhasedArrayAdapterSetup
            {
                Model = setup.Model,
                PhasedArrayConnectorSetups = Convert(setup.PhasedArrayConnectorSetups),
                ConventionalConnectorSetups = Convert(setup.ConventionalConnectorSetups)
            };
        }

        /// <summary>
        /// Settings and context groups are converted as two independent lists. Nothing here checks
        /// that each group's settings identifier names an entry in SettingsSetups.
        /// </summary>
        public static Setup.TotalFocusingMethod.FullMatrixCaptureTechnologySetup Convert (BusinessSetupHistory.V1_0R6.Setup.TotalFocusingMethod.FullMatrixCaptureTechnologySetup setup)
        {
            if(setup == null)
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
        /// Keeps order and count of the settings, including null entries, so a position-based
        /// reference into this list stays valid.
        /// </summary>
        public static List<Setup.TotalFocusingMethod.FullMatrixCaptureSettingsSetup> Convert (List<BusinessSetupHistory.V1_0R6.Setup.TotalFocusingMethod.FullMatrixCaptureSettingsSetup> setup)
        {
            if(setup == null)
            {
                return null;
            }

            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// Identifier and ConnectorIdentifier are copied unchanged. A context group's
        /// FullMatrixCaptureSettingsIdentifier that named these settings before conversion
        /// therefore still names them afterwards, since this class renumbers neither side.
        /// </summary>
        public static Setup.TotalFocusingMethod.FullMatrixCaptureSettingsSetup Convert (BusinessSetupHistory.V1_0R6.Setup.TotalFocusingMethod.FullMatrixCaptureSettingsSetup setup)
        {
            if(setup == null)
            {
                return null;
            }
            return new Setup.TotalFocusingMethod.FullMatrixCaptureSettingsSetup
            {
                Identifier = setup.Identifier,
                AnalogGain = setup.AnalogGain,
                ConnectorIdentifier = setup.ConnectorIdentifier,
                PulseWidth =  setup.PulseWidth,
                PulserFrequency = setup.PulserFrequency,
                Pulsers = setup.Pulsers,
                Receivers = setup.Receivers,
            };
        }

        /// <summary>
        /// Maps each TFM context group through its single-item overload, keeping nulls in place.
        /// </summary>
        public static List<Setup.TotalFocusingMethod.TotalFocusingMethodContextGroupSetups> Convert (List<BusinessSetupHistory.V1_0R6.Setup.TotalFocusingMethod.TotalFocusingMethodContextGroupSetups> setup)
        {
            if(setup == null)
            {
                return null;
            }

            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// WaveTypesInTransmission and WaveTypesInReception go through the list overload, which
        /// maps each value with its own dictionary. RectificationType and InspectionTechnique are
        /// routed by their declared types to single-value converters. ContextSetups,
        /// ComputationZoneSetup and SoundVelocities are rebuilt, and the gain, scatterer and offset
        /// values are copied.
        /// </summary>
        public static Setup.TotalFocusingMethod.TotalFocusingMethodContextGroupSetups Convert (BusinessSetupHistory.V1_0R6.Setup.TotalFocusingMethod.TotalFocusingMethodContextGroupSetups setup)
        {
            if(setup == null)
            {
                return null;
            }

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
                HasAReferenceGain = setup.HasAReferenceGain,
                ReferenceGain = setup.ReferenceGain,
                SoundVelocities = Convert(setup.SoundVelocities),
                ScattererAngle = setup.ScattererAngle,
                IsScattererDirectional = setup.IsScattererDirectional
            };
        }

        /// <summary>
        /// Same list rule as elsewhere: null gives null, and each item is converted in place.
        /// </summary>
        public static List<Setup.TotalFocusingMethod.TotalFocusingMethodContextSetup> Convert (List<BusinessSetupHistory.V1_0R6.Setup.TotalFocusingMethod.TotalFocusingMethodContextSetup> setup)
        {
            if(setup == null)
            {
                return null;
            }

            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// Offsets, the depth interval bounds and GainOffset are copied. DepthOffsetIntervalMin is
        /// not compared with DepthOffsetIntervalMax, so an inverted interval comes through as
        /// found.
        /// </summary>
        public static Setup.TotalFocusingMethod.TotalFocusingMethodContextSetup Convert (BusinessSetupHistory.V1_0R6.Setup.TotalFocusingMethod.TotalFocusingMethodContextSetup setup)
        {
            if(setup == null)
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
        /// Nine plain values forming three min, step and max triples are copied one to one. A zero
        /// step, or a minimum above the maximum, passes through unchanged.
        /// </summary>
        public static Setup.TotalFocusingMethod.TotalFocusingMethodComputationZoneSetup Convert (BusinessSetupHistory.V1_0R6.Setup.TotalFocusingMethod.TotalFocusingMethodComputationZoneSetup setup)
        {
            if(setup == null)
            {
                return null;
            }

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
        /// Maps the rectification enum. ContextGroupSetup and the TFM context group both pass their
        /// RectificationType here.
        /// </summary>
        public static Setup.Enums.RectificationType Convert (BusinessSetupHistory.V1_0R6.Setup.Enums.RectificationType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<BusinessSetupHistory.V1_0R6.Setup.Enums.RectificationType, Setup.Enums.RectificationType>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup);
        }
        /// <summary>
        /// Converts each wave type through the single-value overload, so a list of three builds
        /// three dictionaries. A null list returns null, and an empty list returns a new empty
        /// list.
        /// </summary>
        public static List<Setup.Enums.WaveType> Convert (List<BusinessSetupHistory.V1_0R6.Setup.Enums.WaveType> setup)
        {
            if(setup == null)
            {
                return null;
            }

            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// Maps the TFM-specific inspection technique enum, which is a separate type from the
        /// InspectionTechnique enum converted further down.
        /// </summary>
        public static Setup.Enums.TotalFocusingMethodInspectionTechnique Convert (BusinessSetupHistory.V1_0R6.Setup.Enums.TotalFocusingMethodInspectionTechnique setup)
        {
            return new BidirectionalEnumDictionaryBuilder<BusinessSetupHistory.V1_0R6.Setup.Enums.TotalFocusingMethodInspectionTechnique, Setup.Enums.TotalFocusingMethodInspectionTechnique>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup);
        }

        /// <summary>
        /// Keeps the order of the sound velocity entries and their null entries.
        /// </summary>
        public static List<Setup.SoundVelocitySetup> Convert (List<BusinessSetupHistory.V1_0R6.Setup.SoundVelocitySetup> setup)
        {
            if(setup == null)
            {
                return null;
            }

            return setup.Select(Convert).ToList();
        }
        /// <summary>
        /// Pairs a converted wave type with TotalVelocity, which is copied without any change of
        /// value.
        /// </summary>
        public static Setup.SoundVelocitySetup Convert (BusinessSetupHistory.V1_0R6.Setup.SoundVelocitySetup setup)
        {
            if(setup == null)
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
        /// Root-level context groups keep their order and count here, and their IDs are not touched
        /// by the root's renumbering loop.
        /// </summary>
        public static List<Setup.ContextGroupSetup> Convert (List<BusinessSetupHistory.V1_0R6.Setup.ContextGroupSetup> setup)
        {
            if(setup == null)
            {
                return null;
            }
            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// The widest converter in the class. Gain, A-scan timing, filter, pulse and calibration
        /// values are copied or mapped member by member, and ID is kept as is. The conventional,
        /// sectorial, linear and compound beam setups are each converted whether or not
        /// BeamFormationType selects them, so all four come through if the source held all four.
        /// AScanSynchronization is assigned directly without a converter.
        /// </summary>
        public static Setup.ContextGroupSetup Convert (BusinessSetupHistory.V1_0R6.Setup.ContextGroupSetup setup)
        {
            if (setup == null)
            {
                return null;
            }
            return new Setup.ContextGroupSetup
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
                InspectionTechnique = Convert(setup.InspectionTechnique)
            };
        }

        /// <summary>
        /// Maps the A-scan extra range type with its own dictionary.
        /// </summary>
        public static Setup.Enums.AscanExtraRangeType Convert (BusinessSetupHistory.V1_0R6.Setup.Enums.AscanExtraRangeType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<BusinessSetupHistory.V1_0R6.Setup.Enums.AscanExtraRangeType, Setup.Enums.AscanExtraRangeType>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup);
        }

        /// <summary>
        /// Maps the transceiver mode used by ContextGroupSetup.
        /// </summary>
        public static Setup.Enums.TransceiverMode Convert (BusinessSetupHistory.V1_0R6.Setup.Enums.TransceiverMode setup)
        {
            return new BidirectionalEnumDictionaryBuilder<BusinessSetupHistory.V1_0R6.Setup.Enums.TransceiverMode, Setup.Enums.TransceiverMode>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup);
        }

        /// <summary>
        /// LowerCutoffFrequency, UpperCutoffFrequency, CenterFreq and HasTofdCustomization are
        /// copied. Only the filter type goes through a dictionary, and the frequencies are not
        /// checked against it.
        /// </summary>
        public static Setup.FilterSetup Convert (BusinessSetupHistory.V1_0R6.Setup.FilterSetup setup)
        {
            if(setup == null)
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
        /// Maps FilterType, building the dictionary on every call like the other enum converters.
        /// </summary>
        public static Setup.Enums.FilterType Convert(BusinessSetupHistory.V1_0R6.Setup.Enums.FilterType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<BusinessSetupHistory.V1_0R6.Setup.Enums.FilterType, Setup.Enums.FilterType>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup);
        }
        
        /// <summary>
        /// Maps one Technology value through a freshly built dictionary. ContextGroupSetup's
        /// technology members reach whichever overload matches their declared type.
        /// </summary>
        public static Setup.Enums.Technology Convert (BusinessSetupHistory.V1_0R6.Setup.Enums.Technology setup)
        {
            return new BidirectionalEnumDictionaryBuilder<BusinessSetupHistory.V1_0R6.Setup.Enums.Technology, Setup.Enums.Technology>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup);
        }

        /// <summary>
        /// Keeps the context order, so the position of a context within its group is the same
        /// before and after conversion.
        /// </summary>
        public static List<Setup.ContextSetup> Convert (List<BusinessSetupHistory.V1_0R6.Setup.ContextSetup> setup)
        {
            if(setup == null)
            {
                return null;
            }
            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// GateSetups and TimeCorrectedGainCurve are rebuilt. BeamDelay, GainOffset, SumGain and
        /// SkewAngle are copied, and SumGainMode goes through its enum converter.
        /// </summary>
        public static Setup.ContextSetup Convert (BusinessSetupHistory.V1_0R6.Setup.ContextSetup setup)
        {
            if(setup == null)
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
        /// Converts gates in order. Since gate IDs are copied rather than reassigned, their order
        /// in the list does not change any ID.
        /// </summary>
        public static List<Setup.GateSetup> Convert (List<BusinessSetupHistory.V1_0R6.Setup.GateSetup> setup)
        {
            if(setup == null)
            {
                return null;
            }
            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// SynchronizationSourceGateId is copied next to ID with no renumbering, so a gate that
        /// synchronises on another keeps pointing at the same ID value it had before conversion.
        /// </summary>
        public static Setup.GateSetup Convert (BusinessSetupHistory.V1_0R6.Setup.GateSetup setup)
        {
            if(setup == null)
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
        /// Maps GateEventType. The nullable variant further down reuses the same mapping for
        /// optional values.
        /// </summary>
        public static Setup.Enums.GateEventType Convert(BusinessSetupHistory.V1_0R6.Setup.Enums.GateEventType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<BusinessSetupHistory.V1_0R6.Setup.Enums.GateEventType, Setup.Enums.GateEventType>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup);
        }

        /// <summary>
        /// Maps the gate peak type.
        /// </summary>
        public static Setup.Enums.GatePeakType Convert(BusinessSetupHistory.V1_0R6.Setup.Enums.GatePeakType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<BusinessSetupHistory.V1_0R6.Setup.Enums.GatePeakType, Setup.Enums.GatePeakType>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup);
        }
        
        /// <summary>
        /// Maps the gate signal polarity.
        /// </summary>
        public static Setup.Enums.GateSignalPolarity Convert(BusinessSetupHistory.V1_0R6.Setup.Enums.GateSignalPolarity setup)
        {
            return new BidirectionalEnumDictionaryBuilder<BusinessSetupHistory.V1_0R6.Setup.Enums.GateSignalPolarity, Setup.Enums.GateSignalPolarity>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup);
        }

        /// <summary>
        /// Maps the gate configuration type used by GateSetup.
        /// </summary>
        public static Setup.Enums.GateConfigurationType Convert(BusinessSetupHistory.V1_0R6.Setup.Enums.GateConfigurationType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<BusinessSetupHistory.V1_0R6.Setup.Enums.GateConfigurationType, Setup.Enums.GateConfigurationType>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup);
        }

        /// <summary>
        /// Maps the sum gain mode carried by each context.
        /// </summary>
        public static Setup.Enums.SumGainMode Convert(BusinessSetupHistory.V1_0R6.Setup.Enums.SumGainMode setup)
        {
            return new BidirectionalEnumDictionaryBuilder<BusinessSetupHistory.V1_0R6.Setup.Enums.SumGainMode, Setup.Enums.SumGainMode>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup);
        }

        /// <summary>
        /// TCGIndex and IsSynchro are copied, and the point list is rebuilt in its original order.
        /// </summary>
        public static Setup.TimeCorrectedGainCurveSetup Convert(BusinessSetupHistory.V1_0R6.Setup.TimeCorrectedGainCurveSetup setup)
        {
            if(setup == null)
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
        /// Point order is kept as the source had it; this code does not sort the points by Time.
        /// </summary>
        public static List<Setup.TimeCorrectedGainPointSetup> Convert(List<BusinessSetupHistory.V1_0R6.Setup.TimeCorrectedGainPointSetup> setup)
        {
            if(setup == null)
            {
                return null;
            }
            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// Time and Gain are copied as a pair with no range or unit change.
        /// </summary>
        public static Setup.TimeCorrectedGainPointSetup Convert(BusinessSetupHistory.V1_0R6.Setup.TimeCorrectedGainPointSetup setup)
        {
            if(setup == null)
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
        /// RefractedAngle and both offsets are copied as they are.
        /// </summary>
        public static Setup.Conventional.ConventionalBeamSetup Convert(BusinessSetupHistory.V1_0R6.Setup.Conventional.ConventionalBeamSetup setup)
        {
            if(setup == null)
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
        /// The first, last and step refracted angles are copied without checking that the step
        /// divides the range. FocusingDepthType is mapped through the shared focusing converter.
        /// </summary>
        public static Setup.FocalLaws.SectorialBeamFormationSetup Convert(BusinessSetupHistory.V1_0R6.Setup.FocalLaws.SectorialBeamFormationSetup setup)
        {
            if(setup == null)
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
        /// Shared by the sectorial, linear and compound beam converters, so all three map the
        /// focusing type in the same way.
        /// </summary>
        public static Setup.Enums.FocusingDepthType Convert(BusinessSetupHistory.V1_0R6.Setup.Enums.FocusingDepthType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<BusinessSetupHistory.V1_0R6.Setup.Enums.FocusingDepthType, Setup.Enums.FocusingDepthType>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup);
        }

        /// <summary>
        /// The element range, ElementAperture, ElementStep and BeamRefractedAngle are copied, and
        /// FocusingDepthType is mapped.
        /// </summary>
        public static Setup.FocalLaws.LinearBeamFormationSetup Convert(BusinessSetupHistory.V1_0R6.Setup.FocalLaws.LinearBeamFormationSetup setup)
        {
            if(setup == null)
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
        /// Combines an element range with an angle sweep. All bounds and steps are copied as found.
        /// </summary>
        public static Setup.FocalLaws.CompoundBeamFormationSetup Convert(BusinessSetupHistory.V1_0R6.Setup.FocalLaws.CompoundBeamFormationSetup setup)
        {
            if(setup == null)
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
       /// Maps the beam formation type. This value selects no beam setup during conversion, since
       /// every beam setup is converted anyway.
       /// </summary>
       public static Setup.Enums.BeamFormationType Convert(BusinessSetupHistory.V1_0R6.Setup.Enums.BeamFormationType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<BusinessSetupHistory.V1_0R6.Setup.Enums.BeamFormationType, Setup.Enums.BeamFormationType>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup);
        }

        /// <summary>
        /// Maps the pulse width type.
        /// </summary>
        public static Setup.Enums.PulseWidthType Convert(BusinessSetupHistory.V1_0R6.Setup.Enums.PulseWidthType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<BusinessSetupHistory.V1_0R6.Setup.Enums.PulseWidthType, Setup.Enums.PulseWidthType>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup);
        }

        /// <summary>
        /// Each of the four calibration parts is converted on its own, so a null part stays null
        /// while the others still convert.
        /// </summary>
        public static Setup.Calibration.CalibrationStateSetup Convert(BusinessSetupHistory.V1_0R6.Setup.Calibration.CalibrationStateSetup setup)
        {
            if(setup == null)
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
        /// Only IsCalibrated is carried. The wedge delay, sensitivity and TCG calibration
        /// converters below have the same one-flag shape.
        /// </summary>
        public static Setup.Calibration.VelocityCalibrationSetup Convert(BusinessSetupHistory.V1_0R6.Setup.Calibration.VelocityCalibrationSetup setup)
        {
            if(setup == null)
            {
                return null;
            }
            return new Setup.Calibration.VelocityCalibrationSetup
            {
                IsCalibrated = setup.IsCalibrated
            };
        }

        /// <summary>
        /// Copies the single calibration flag, or returns null.
        /// </summary>
        public static Setup.Calibration.WedgeDelayCalibrationSetup Convert(BusinessSetupHistory.V1_0R6.Setup.Calibration.WedgeDelayCalibrationSetup setup)
        {
            if(setup == null)
            {
                return null;
            }

            return new Setup.Calibration.WedgeDelayCalibrationSetup
            {
                IsCalibrated = setup.IsCalibrated
            };
        }

        /// <summary>
        /// Copies the single calibration flag, or returns null.
        /// </summary>
        public static Setup.Calibration.SensitivityCalibrationSetup Convert(BusinessSetupHistory.V1_0R6.Setup.Calibration.SensitivityCalibrationSetup setup)
        {
            if(setup == null)
            {
                return null;
            }

            return new Setup.Calibration.SensitivityCalibrationSetup
            {
                IsCalibrated = setup.IsCalibrated
            };
        }

        /// <summary>
        /// Copies the single calibration flag, or returns null.
        /// </summary>
        public static Setup.Calibration.TimeCorrectedGainCalibrationSetup Convert(BusinessSetupHistory.V1_0R6.Setup.Calibration.TimeCorrectedGainCalibrationSetup setup)
        {
            if(setup == null)
            {
                return null;
            }

            return new Setup.Calibration.TimeCorrectedGainCalibrationSetup
            {
                IsCalibrated = setup.IsCalibrated
            };
        }

        /// <summary>
        /// Keeps alarm order and count, with alarm IDs copied unchanged.
        /// </summary>
        public static List<Setup.Alarm.AlarmSetup> Convert(List<BusinessSetupHistory.V1_0R6.Setup.Alarm.AlarmSetup> setup)
        {
            if(setup == null)
            {
                return null;
            }

            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// SecondCondition and SecondOperator are converted even when SecondConditionEnabled is
        /// false, so a disabled second condition is carried over intact. CountToRaise, Delay and
        /// HoldTime are copied, and LedOutputs, AlarmOutputs and BuzzerOutput are assigned directly
        /// without a converter.
        /// </summary>
        public static Setup.Alarm.AlarmSetup Convert(BusinessSetupHistory.V1_0R6.Setup.Alarm.AlarmSetup setup)
        {
            if(setup == null)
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
                BuzzerOutput = setup.BuzzerOutput
            };
        }

        /// <summary>
        /// GateCondition and ThicknessCondition are converted independently, so a condition that
        /// holds both, one or neither comes through the same way.
        /// </summary>
        public static Setup.Alarm.AlarmConditionSetup Convert(BusinessSetupHistory.V1_0R6.Setup.Alarm.AlarmConditionSetup setup)
        {
            if(setup == null)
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
        /// GateID is copied as a plain value. Because gate IDs are not renumbered, it still matches
        /// the gate it named before conversion.
        /// </summary>
        public static Setup.Alarm.GateConditionSetup Convert(BusinessSetupHistory.V1_0R6.Setup.Alarm.GateConditionSetup setup)
        {
            if(setup == null)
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
        /// Maps the gate signal state used by alarm gate conditions.
        /// </summary>
        public static Setup.Enums.AlarmGateSignalState Convert(BusinessSetupHistory.V1_0R6.Setup.Enums.AlarmGateSignalState setup)
        {
            return new BidirectionalEnumDictionaryBuilder<BusinessSetupHistory.V1_0R6.Setup.Enums.AlarmGateSignalState, Setup.Enums.AlarmGateSignalState>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup);
        }

        /// <summary>
        /// Maps the amplitude limit type for alarm conditions.
        /// </summary>
        public static Setup.Enums.AlarmAmplitudeLimitType Convert(BusinessSetupHistory.V1_0R6.Setup.Enums.AlarmAmplitudeLimitType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<BusinessSetupHistory.V1_0R6.Setup.Enums.AlarmAmplitudeLimitType, Setup.Enums.AlarmAmplitudeLimitType>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup);
        }

        /// <summary>
        /// The two gate IDs and Limit are copied. The event types and LimitType each go through the
        /// converter for their declared type, including the nullable event type overload when that
        /// is the declared type.
        /// </summary>
        public static Setup.Alarm.ThicknessConditionSetup Convert(BusinessSetupHistory.V1_0R6.Setup.Alarm.ThicknessConditionSetup setup)
        {
            if(setup == null)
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
        /// A missing value returns null without building a dictionary, and a present one is mapped
        /// with the same dictionary pattern as the non-nullable overload. The compiler picks this
        /// version only when the argument's static type is the nullable enum.
        /// </summary>
        public static Setup.Enums.GateEventType? Convert(BusinessSetupHistory.V1_0R6.Setup.Enums.GateEventType? setup)
        {
            if(!setup.HasValue)
            {
                return null;
            }

            return new BidirectionalEnumDictionaryBuilder<BusinessSetupHistory.V1_0R6.Setup.Enums.GateEventType, Setup.Enums.GateEventType>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup.Value);
        }
        /// <summary>
        /// Maps the thickness limit type with its own dictionary.
        /// </summary>
        public static Setup.Enums.AlarmThicknessLimitType Convert(BusinessSetupHistory.V1_0R6.Setup.Enums.AlarmThicknessLimitType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<BusinessSetupHistory.V1_0R6.Setup.Enums.AlarmThicknessLimitType, Setup.Enums.AlarmThicknessLimitType>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup);
        }


           
        /// <summary>
        /// Maps the operator joining an alarm's first and second conditions.
        /// </summary>
        public static Setup.Enums.AlarmOperator Convert(BusinessSetupHistory.V1_0R6.Setup.Enums.AlarmOperator setup)
        {
            return new BidirectionalEnumDictionaryBuilder<BusinessSetupHistory.V1_0R6.Setup.Enums.AlarmOperator, Setup.Enums.AlarmOperator>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup);
        }
        /// <summary>
        /// Maps the general inspection technique used by ContextGroupSetup.
        /// </summary>
        public static Setup.Enums.InspectionTechnique Convert(BusinessSetupHistory.V1_0R6.Setup.Enums.InspectionTechnique setup)
        {
            return new BidirectionalEnumDictionaryBuilder<BusinessSetupHistory.V1_0R6.Setup.Enums.InspectionTechnique, Setup.Enums.InspectionTechnique>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup);
        }

        /// <summary>
        /// PartType and all three shape setups are converted. Plate, Pipe and Bar are each carried
        /// over if present, regardless of which PartType is set.
        /// </summary>
        public static Setup.SpecimenSetup Convert(BusinessSetupHistory.V1_0R6.Setup.SpecimenSetup setup)
        {
            if(setup == null)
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
        /// Maps the part type, which is converted independently of the shape setups.
        /// </summary>
        public static Setup.Enums.PartType Convert(BusinessSetupHistory.V1_0R6.Setup.Enums.PartType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<BusinessSetupHistory.V1_0R6.Setup.Enums.PartType, Setup.Enums.PartType>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup);
        }


        /// <summary>
        /// Material, Weld and Counterbores are rebuilt, and Thickness, Length and Width are copied
        /// without any check.
        /// </summary>
        public static Setup.PlateSetup Convert(BusinessSetupHistory.V1_0R6.Setup.PlateSetup setup)
        {
            if(setup == null)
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
                Counterbores = Convert(setup.Counterbores),
            };
        }

        /// <summary>
        /// Key and the velocity, density and attenuation values are copied. This converter serves
        /// plate, pipe, bar and weld materials alike, so each call creates its own MaterialSetup
        /// even when the source shared one object.
        /// </summary>
        public static Setup.MaterialSetup Convert(BusinessSetupHistory.V1_0R6.Setup.MaterialSetup setup)
        {
            if(setup == null)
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
        /// Fill, HotPass, LandForCrossPenetration and Root each go through the section overload
        /// matching their declared type. Offset is copied, and the weld material has its own
        /// MaterialSetup.
        /// </summary>
        public static Setup.WeldSetup Convert(BusinessSetupHistory.V1_0R6.Setup.WeldSetup setup)
        {
            if(setup == null)
            {
                return null;
            }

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
        /// Maps the weld type.
        /// </summary>
        public static Setup.Enums.WeldType Convert(BusinessSetupHistory.V1_0R6.Setup.Enums.WeldType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<BusinessSetupHistory.V1_0R6.Setup.Enums.WeldType, Setup.Enums.WeldType>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup);
        }

        /// <summary>
        /// Maps the weld symmetry.
        /// </summary>
        public static Setup.Enums.WeldSymmetry Convert(BusinessSetupHistory.V1_0R6.Setup.Enums.WeldSymmetry setup)
        {
            return new BidirectionalEnumDictionaryBuilder<BusinessSetupHistory.V1_0R6.Setup.Enums.WeldSymmetry, Setup.Enums.WeldSymmetry>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup);
        }

        /// <summary>
        /// Angle and Height are copied for an angled weld section.
        /// </summary>
        public static Setup.AngularWeldSectionSetup Convert(BusinessSetupHistory.V1_0R6.Setup.AngularWeldSectionSetup setup)
        {
            if(setup == null)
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
        /// Only Height is carried for a plain weld section.
        /// </summary>
        public static Setup.WeldSectionSetup Convert(BusinessSetupHistory.V1_0R6.Setup.WeldSectionSetup setup)
        {
            if(setup == null)
            {
                return null;
            }

            return new Setup.WeldSectionSetup
            {
                Height = setup.Height
            };
        }

        

        /// <summary>
        /// Shared by plates and pipes. It keeps counterbore order and null entries.
        /// </summary>
        public static List<Setup.CounterboreSetup> Convert(List<BusinessSetupHistory.V1_0R6.Setup.CounterboreSetup> setup)
        {
            if(setup == null)
            {
                return null;
            }

            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// SlopeOffset, SlopeWidth and SlopeHeight are copied, and Type goes through the
        /// counterbore enum converter.
        /// </summary>
        public static Setup.CounterboreSetup Convert(BusinessSetupHistory.V1_0R6.Setup.CounterboreSetup setup)
        {
            if(setup == null)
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
        /// Maps the counterbore type.
        /// </summary>
        public static Setup.Enums.CounterboreType Convert(BusinessSetupHistory.V1_0R6.Setup.Enums.CounterboreType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<BusinessSetupHistory.V1_0R6.Setup.Enums.CounterboreType, Setup.Enums.CounterboreType>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup);
        }

        /// <summary>
        /// InnerRadius, OuterRadius, Length and AngularOpening are copied without checking that the
        /// inner radius is below the outer one. Weld and Counterbores reuse the converters used for
        /// plates.
        /// </summary>
        public static Setup.PipeSetup Convert(BusinessSetupHistory.V1_0R6.Setup.PipeSetup setup)
        {
            if(setup == null)
            {
                return null;
            }

            return new Setup.PipeSetup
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
        /// Maps the scan orientation, shared by the pipe and bar converters.
        /// </summary>
        public static Setup.Enums.ScanOrientation Convert(BusinessSetupHistory.V1_0R6.Setup.Enums.ScanOrientation setup)
        {
            return new BidirectionalEnumDictionaryBuilder<BusinessSetupHistory.V1_0R6.Setup.Enums.ScanOrientation, Setup.Enums.ScanOrientation>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup);
        }

        /// <summary>
        /// Material, Radius, Length and ScanOrientation are carried, and a bar has no weld or
        /// counterbores to convert.
        /// </summary>
        public static Setup.BarSetup Convert(BusinessSetupHistory.V1_0R6.Setup.BarSetup setup)
        {
            if( setup == null)
            {
                return null;
            }

            return new Setup.BarSetup
            {
                Material = Convert(setup.Material),
                Radius = setup.Radius,
                Length = setup.Length,
                ScanOrientation = Convert(setup.ScanOrientation)
            };
        }

        /// <summary>
        /// The probe positioning, encoder and inspection encoder lists are converted as separate
        /// lists, and InspectionType is mapped on its own.
        /// </summary>
        public static Setup.MechanicalSetup Convert(BusinessSetupHistory.V1_0R6.Setup.MechanicalSetup setup)
        {
            if(setup == null)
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
        /// Keeps the positioning entries in order, with null entries left at their index.
        /// </summary>
        public static List<Setup.ProbePositioningSetup> Convert(List<BusinessSetupHistory.V1_0R6.Setup.ProbePositioningSetup> setup)
        {
            if(setup == null)
            {
                return null;
            }

            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// ConnectorIdentifier is copied, so each positioning entry still names the same connector
        /// identifier after conversion.
        /// </summary>
        public static Setup.ProbePositioningSetup Convert(BusinessSetupHistory.V1_0R6.Setup.ProbePositioningSetup setup)
        {
            if(setup == null)
            {
                return null;
            }

            return new Setup.ProbePositioningSetup
            {
                ConnectorIdentifier = setup.ConnectorIdentifier,
                ScanOffset = setup.ScanOffset,
                IndexOffset = setup.IndexOffset,
                SkewAngle = setup.SkewAngle,
                IsReceiver = setup.IsReceiver
            };
        }

        /// <summary>
        /// Keeps encoder order and count.
        /// </summary>
        public static List<Setup.EncoderSetup> Convert(List<BusinessSetupHistory.V1_0R6.Setup.EncoderSetup> setup)
        {
            if(setup == null)
            {
                return null;
            }

            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// Identifier and Resolution are copied as they are, along with ResetOtherEncoderOnCount.
        /// EncoderType, Polarity and DirectionMode are each mapped through their own dictionary.
        /// </summary>
        public static Setup.EncoderSetup Convert(BusinessSetupHistory.V1_0R6.Setup.EncoderSetup setup)
        {
            if(setup == null)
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
        /// Maps the encoder type.
        /// </summary>
        public static Setup.Enums.EncoderType Convert(BusinessSetupHistory.V1_0R6.Setup.Enums.EncoderType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<BusinessSetupHistory.V1_0R6.Setup.Enums.EncoderType, Setup.Enums.EncoderType>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup);
        }

        /// <summary>
        /// Maps encoder polarity.
        /// </summary>
        public static Setup.Enums.Polarity Convert(BusinessSetupHistory.V1_0R6.Setup.Enums.Polarity setup)
        {
            return new BidirectionalEnumDictionaryBuilder<BusinessSetupHistory.V1_0R6.Setup.Enums.Polarity, Setup.Enums.Polarity>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup);
        }

        /// <summary>
        /// Maps the encoder direction mode.
        /// </summary>
        public static Setup.Enums.DirectionMode Convert(BusinessSetupHistory.V1_0R6.Setup.Enums.DirectionMode setup)
        {
            return new BidirectionalEnumDictionaryBuilder<BusinessSetupHistory.V1_0R6.Setup.Enums.DirectionMode, Setup.Enums.DirectionMode>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup);
        }

        /// <summary>
        /// Maps the mechanical inspection type.
        /// </summary>
        public static Setup.Enums.InspectionType Convert(BusinessSetupHistory.V1_0R6.Setup.Enums.InspectionType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<BusinessSetupHistory.V1_0R6.Setup.Enums.InspectionType, Setup.Enums.InspectionType>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup);
        }

        /// <summary>
        /// Keeps the axis assignments in order.
        /// </summary>
        public static List<Setup.InspectionEncoderSetup> Convert(List<BusinessSetupHistory.V1_0R6.Setup.InspectionEncoderSetup> setup)
        {
            if(setup == null)
            {
                return null;
            }

            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// EncoderIdentifier is copied, so it still matches an encoder Identifier that was also
        /// copied unchanged above.
        /// </summary>
        public static Setup.InspectionEncoderSetup Convert(BusinessSetupHistory.V1_0R6.Setup.InspectionEncoderSetup setup)
        {
            if(setup == null)
            {
                return null;
            }

            return new Setup.InspectionEncoderSetup
            {
                Axis = Convert(setup.Axis),
                EncoderIdentifier = setup.EncoderIdentifier
            };
        }


        /// <summary>
        /// Maps the encoder axis.
        /// </summary>
        public static Setup.Enums.EncoderAxis Convert(BusinessSetupHistory.V1_0R6.Setup.Enums.EncoderAxis setup)
        {
            return new BidirectionalEnumDictionaryBuilder<BusinessSetupHistory.V1_0R6.Setup.Enums.EncoderAxis, Setup.Enums.EncoderAxis>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup);
        }
        /// <summary>
        /// ScanStart, ScanEnd and ScanResolution are copied without checking that the start lies
        /// below the end.
        /// </summary>
        public static Setup.DataAreaSetup Convert(BusinessSetupHistory.V1_0R6.Setup.DataAreaSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new Setup.DataAreaSetup
            {
                ScanStart = setup.ScanStart,
                ScanEnd = setup.ScanEnd,
                ScanResolution = setup.ScanResolution
            };
        }

        /// <summary>
        /// A null OutputSetup is returned as null here, and the top-level Convert then skips its
        /// renumbering loop.
        /// </summary>
        public static Setup.Outputs.OutputSetup Convert(BusinessSetupHistory.V1_0R6.Setup.Outputs.OutputSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            // Only ContextGroupOutputSetups is carried, through the list converter, which keeps
            // null entries in place for the root's renumbering loop.
            return new Setup.Outputs.OutputSetup
            {
                ContextGroupOutputSetups = Convert(setup.ContextGroupOutputSetups)
            };
        }

        /// <summary>
        /// Preserves positions exactly, which matters because the root converter derives each
        /// group's new ID from its index in this list.
        /// </summary>
        public static List<Setup.Outputs.ContextGroupOutputSetup> Convert(
            List<BusinessSetupHistory.V1_0R6.Setup.Outputs.ContextGroupOutputSetup> setup)
        {
            if (setup == null)
            {
                return null;
            }

            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// The ID copied here survives only when this overload is called outside the root
        /// converter; from the root it is overwritten by position. WedgeDelay and the context
        /// outputs are kept.
        /// </summary>
        public static Setup.Outputs.ContextGroupOutputSetup Convert(
            BusinessSetupHistory.V1_0R6.Setup.Outputs.ContextGroupOutputSetup setup)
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
        /// Keeps context output order and null entries.
        /// </summary>
        public static List<Setup.Outputs.ContextOutputSetup> Convert(
            List<BusinessSetupHistory.V1_0R6.Setup.Outputs.ContextOutputSetup> setup)
        {
            if (setup == null)
            {
                return null;
            }
            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// Emitter and receiver element outputs use the same ElementOutputSetup list converter. The
        /// context ID is copied and not renumbered, and the programmed and plain A-scan start and
        /// range stay as separate values.
        /// </summary>
        public static Setup.Outputs.ContextOutputSetup Convert(
            BusinessSetupHistory.V1_0R6.Setup.Outputs.ContextOutputSetup setup)
        {
            if (setup == null)
            {
                return null;
            }
            return new Setup.Outputs.ContextOutputSetup
            {
                GateOutputSetups = Convert(setup.GateOutputSetups),
                EmitterElementOutputSetups = Convert(setup.EmitterElementOutputSetups),
                ReceiverElementOutputSetups = Convert(setup.ReceiverElementOutputSetups),
                ID = setup.ID,
                AScanStart = setup.AScanStart,
                AScanRange = setup.AScanRange,
                ProgrammedAScanStart = setup.ProgrammedAScanStart,
                ProgrammedAScanRange = setup.ProgrammedAScanRange,
                BeamDelay = setup.BeamDelay
            };
        }

        /// <summary>
        /// Keeps gate output order and count.
        /// </summary>
        public static List<Setup.Outputs.GateOutputSetup> Convert(
            List<BusinessSetupHistory.V1_0R6.Setup.Outputs.GateOutputSetup> setup)
        {
            if (setup == null)
            {
                return null;
            }
            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// ID, GateEnabled, GateStart, GateRange and Threshold are copied, and GateConfiguration
        /// goes through the overload for its declared type.
        /// </summary>
        public static Setup.Outputs.GateOutputSetup Convert(
            BusinessSetupHistory.V1_0R6.Setup.Outputs.GateOutputSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new Setup.Outputs.GateOutputSetup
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
        /// Shared by emitter and receiver element lists. It keeps order and null entries.
        /// </summary>
        public static List<Setup.Outputs.ElementOutputSetup> Convert(
            List<BusinessSetupHistory.V1_0R6.Setup.Outputs.ElementOutputSetup> setup)
        {
            if (setup == null)
            {
                return null;
            }
            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// Delay, Index and State are copied as they are.
        /// </summary>
        public static Setup.Outputs.ElementOutputSetup Convert(
            BusinessSetupHistory.V1_0R6.Setup.Outputs.ElementOutputSetup setup)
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
        /// Maps the data storage type carried on the root setup.
        /// </summary>
        public static Setup.Enums.DataStorageType Convert(BusinessSetupHistory.V1_0R6.Setup.Enums.DataStorageType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<BusinessSetupHistory.V1_0R6.Setup.Enums.DataStorageType, Setup.Enums.DataStorageType>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup);
        }

        /// <summary>
        /// Major, Minor and Build are copied, and Type goes through the nested BuildType converter.
        /// The root uses this for CreationVersion, so the converted setup keeps the creation
        /// version recorded in the source rather than a new one.
        /// </summary>
        public static Setup.Version Convert(BusinessSetupHistory.V1_0R6.Setup.Version setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new Setup.Version()
            {
                Major = setup.Major,
                Minor = setup.Minor,
                Type = Convert(setup.Type),
                Build = setup.Build
            };
        }

        /// <summary>
        /// Maps the build type nested inside Version, using the same per-call dictionary pattern as
        /// the other enums.
        /// </summary>
        public static Setup.Version.BuildType Convert(BusinessSetupHistory.V1_0R6.Setup.Version.BuildType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<BusinessSetupHistory.V1_0R6.Setup.Version.BuildType, Setup.Version.BuildType>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup);
        }
    }
}
