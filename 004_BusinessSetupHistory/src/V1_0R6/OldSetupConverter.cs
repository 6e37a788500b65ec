/*
 * Converts a whole V1_0R5 business setup into the V1_0R6 model by walking the old object tree from
 * the top down and building a new object for each node. Every conversion is an overload of one
 * static Convert method, and the compiler picks the overload from the static type of each old
 * property. A parent converts its children by calling Convert inside its own object initializer.
 * Class and list converters return null for null input, lists keep their count and order, and enum
 * values go through a bidirectional enum dictionary that is built again on each call. No state is
 * kept between calls, so any subtree can be converted alone and calls can come in any order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Setup = BusinessSetupHistory.V1_0R6.Setup;
using OldSetup = BusinessSetupHistory.V1_0R5.Setup;
using AlarmSetup = BusinessSetupHistory.V1_0R6.Setup.Alarm;
using OldAlarmSetup = BusinessSetupHistory.V1_0R5.Setup.Alarm;
using CalibrationSetup = BusinessSetupHistory.V1_0R6.Setup.Calibration;
using OldCalibrationSetup = BusinessSetupHistory.V1_0R5.Setup.Calibration;
using ConventionalSetup = BusinessSetupHistory.V1_0R6.Setup.Conventional;
using OldConventionalSetup = BusinessSetupHistory.V1_0R5.Setup.Conventional;
using EnumsSetup = BusinessSetupHistory.V1_0R6.Setup.Enums;
using OldEnumsSetup = BusinessSetupHistory.V1_0R5.Setup.Enums;
using FocalLawsSetup = BusinessSetupHistory.V1_0R6.Setup.FocalLaws;
using OldFocalLawsSetup = BusinessSetupHistory.V1_0R5.Setup.FocalLaws;
using OutputsSetup = BusinessSetupHistory.V1_0R6.Setup.Outputs;
using OldOutputsSetup = BusinessSetupHistory.V1_0R5.Setup.Outputs;
using PhasedArraySetup = BusinessSetupHistory.V1_0R6.Setup.PhasedArray;
using OldPhasedArraySetup = BusinessSetupHistory.V1_0R5.Setup.PhasedArray;
using TotalFocusingMethodSetup = BusinessSetupHistory.V1_0R6.Setup.TotalFocusingMethod;
using OldTotalFocusingMethodSetup = BusinessSetupHistory.V1_0R5.Setup.TotalFocusingMethod;
using BaseUtil.Net;

namespace BusinessSetupHistory.V1_0R6
{
    /// <summary>
    /// Has no fields, and each overload reads only its argument and returns a newly built V1_0R6
    /// object. If one old object is reached through two properties, it becomes two separate new
    /// objects with equal values. A property added to an old or new type needs a matching line in
    /// the right overload. A property left out of an initializer keeps whatever the new type's
    /// constructor gives it.
    /// </summary>
    internal static class OldSetupConverter
    {
        #region BusinessSetup

        /// <summary>
        /// Entry point for a whole setup. It returns null for a null setup. Otherwise it returns a
        /// new BusinessSetup whose technology, context group, specimen, mechanical, data area and
        /// output subtrees are each rebuilt by their own overload. AcquisitionRate and
        /// InterleaveEnabled are copied as they are.
        /// </summary>
        public static Setup.BusinessSetup Convert(OldSetup.BusinessSetup setup)
        {
            // A null root gives a null result, not an empty setup, so callers must handle null
            // themselves.
            if (setup == null)
            {
                return null;
            }

            // No converter reads the object under construction, so the order of these assignments
            // does not change the result. CreationVersion goes through the Version overload, so
            // the new setup keeps the old Major, Minor and Build numbers.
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
                DataStorageType = Convert(setup.DataStorageType),
                
                CreationVersion = Convert(setup.CreationVersion)
            };
        }

        #endregion

        #region ConventionalTechnology

        /// <summary>
        /// Wraps the connector list conversion. A technology whose Connectors list is null gives a
        /// new technology with null Connectors, not an empty list.
        /// </summary>
        public static ConventionalSetup.ConventionalTechnologySetup Convert(OldConventionalSetup.ConventionalTechnologySetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new ConventionalSetup.ConventionalTechnologySetup()
            {
                Connectors = Convert(setup.Connectors),
            };
        }

        /// <summary>
        /// Maps each connector through the single-connector overload using Select, so the result
        /// has the same count and order. Null entries stay null because the element overload
        /// returns null for them. For example, [A, null, B] becomes [A', null, B'], and an empty
        /// list becomes a new empty list.
        /// </summary>
        public static List<ConventionalSetup.ConventionalConnectorSetup> Convert(List<OldConventionalSetup.ConventionalConnectorSetup> setup)
        {
            if (setup == null)
            {
                return null;
            }

            // ToList runs every element conversion now, so the returned list holds the new
            // objects. Later changes to the old list do not reach it.
            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// Identifier, PulserVoltage, PulserIndex and ReceiverIndex pass through unchanged, so
        /// anything that names this connector by identifier still matches after conversion.
        /// ProbePulser and ProbeReceiver are each converted by their own call, so one old probe
        /// object used for both becomes two separate new objects.
        /// </summary>
        public static ConventionalSetup.ConventionalConnectorSetup Convert(OldConventionalSetup.ConventionalConnectorSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new ConventionalSetup.ConventionalConnectorSetup()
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
        /// Converts the Pulser and Wedge subtrees and maps ProbeType through its enum overload.
        /// IsIntegratedWedge is copied. The wedge is converted whatever that flag says, so an
        /// integrated-wedge probe still keeps any wedge data it had.
        /// </summary>
        public static ConventionalSetup.ConventionalProbeSetup Convert(OldConventionalSetup.ConventionalProbeSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new ConventionalSetup.ConventionalProbeSetup()
            {
                Pulser = Convert(setup.Pulser),
                Wedge = Convert(setup.Wedge),
                ProbeType = Convert(setup.ProbeType),
                IsIntegratedWedge = setup.IsIntegratedWedge,
            };
        }

        /// <summary>
        /// Copies ModelName, Serie, SerialNumber and Frequency as they are. The rectangular and
        /// round element shapes are converted independently, so a transducer with only one shape
        /// set comes out with the other still null.
        /// </summary>
        public static ConventionalSetup.ConventionalTransducerSetup Convert(OldConventionalSetup.ConventionalTransducerSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new ConventionalSetup.ConventionalTransducerSetup()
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
        /// Copies Length and Width as they are, with no unit change or range check, so every value,
        /// zero or negative included, comes through unchanged.
        /// </summary>
        public static ConventionalSetup.ConventionalRectangularElementSetup Convert(OldConventionalSetup.ConventionalRectangularElementSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new ConventionalSetup.ConventionalRectangularElementSetup()
            {
                Length = setup.Length,
                Width = setup.Width
            };
        }

        /// <summary>
        /// Carries only Diameter. A missing round element stays null because of the early return.
        /// </summary>
        public static ConventionalSetup.ConventionalRoundElementSetup Convert(OldConventionalSetup.ConventionalRoundElementSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new ConventionalSetup.ConventionalRoundElementSetup()
            {
                Diameter = setup.Diameter
            };
        }

        /// <summary>
        /// Copies the wedge's identity, angle, delay, size, velocity, WedgeAngle and Inset
        /// unchanged. WaveType goes through the enum overload, and Offset goes through the
        /// conventional wedge offset overload, which gives null when the old wedge had no offset.
        /// </summary>
        public static ConventionalSetup.ConventionalWedgeSetup Convert(OldConventionalSetup.ConventionalWedgeSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new ConventionalSetup.ConventionalWedgeSetup()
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
        /// Builds a new bidirectional dictionary between the old and new WaveType enums on every
        /// call and maps the value from old to new. Nothing is cached, so converting a list of wave
        /// types rebuilds the dictionary once per element. Setup.Enums here names the same
        /// namespace as the EnumsSetup alias.
        /// </summary>
        public static Setup.Enums.WaveType Convert(OldSetup.Enums.WaveType setup)
        {
            // AutomaticFill runs before BuildBidirectionalDictionary, so the dictionary is built
            // from the filled mapping. Every enum overload in this class uses this same three-step
            // chain.
            var converter = new BidirectionalEnumDictionaryBuilder<OldSetup.Enums.WaveType, EnumsSetup.WaveType>()
                                .AutomaticFill()
                                .BuildBidirectionalDictionary();

            // Looks up the old value and returns its counterpart in the V1_0R6 enum.
            return converter.Convert(setup);
        }

        /// <summary>
        /// Copies the three offset components into the fields of the same name. No axis is swapped
        /// or renamed, so Primary stays Primary.
        /// </summary>
        public static ConventionalSetup.ConventionalWedgeOffsetSetup Convert(OldConventionalSetup.ConventionalWedgeOffsetSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new ConventionalSetup.ConventionalWedgeOffsetSetup()
            {
                Primary = setup.Primary,
                Secondary = setup.Secondary,
                Tertiary = setup.Tertiary
            };
        }

        /// <summary>
        /// Maps the probe type enum with a dictionary built for this call alone. The conventional
        /// probe converter uses this overload for its ProbeType.
        /// </summary>
        public static Setup.Enums.ProbeType Convert(OldSetup.Enums.ProbeType setup)
        {
            var converter = new BidirectionalEnumDictionaryBuilder<OldSetup.Enums.ProbeType, EnumsSetup.ProbeType>()
                                .AutomaticFill()
                                .BuildBidirectionalDictionary();

            return converter.Convert(setup);
        }
        #endregion

        #region PhasedArrayTechnology

        /// <summary>
        /// Wraps the phased-array connector list. As on the conventional side, a null list stays
        /// null rather than becoming empty.
        /// </summary>
        public static PhasedArraySetup.PhasedArrayTechnologySetup Convert(OldPhasedArraySetup.PhasedArrayTechnologySetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new PhasedArraySetup.PhasedArrayTechnologySetup()
            {
                Connectors = Convert(setup.Connectors),
            };
        }

        /// <summary>
        /// Keeps the connectors in their old order, and each null connector stays null in its slot.
        /// Select passes each element to the single phased-array connector overload.
        /// </summary>
        public static List<PhasedArraySetup.PhasedArrayConnectorSetup> Convert(List<OldPhasedArraySetup.PhasedArrayConnectorSetup> setup)
        {
            if (setup == null)
            {
                return null;
            }

            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// PulseSafety, PulserVoltage and ElementOffset are copied as they are, and Identifier is
        /// kept so references by identifier still resolve. Probe and Adapter go through their own
        /// overloads. The adapter then converts its own connector lists, so nested connector trees
        /// are rebuilt as deep as the old data goes.
        /// </summary>
        public static PhasedArraySetup.PhasedArrayConnectorSetup Convert(OldPhasedArraySetup.PhasedArrayConnectorSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new PhasedArraySetup.PhasedArrayConnectorSetup()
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
        /// Converts Pulser, Receiver, Wedge and DualWedge independently, so any of them can be null
        /// while the others are set. Each call builds a fresh object, so one old object used as
        /// both Pulser and Receiver turns into two separate new objects with equal values.
        /// </summary>
        public static PhasedArraySetup.PhasedArrayProbeSetup Convert(OldPhasedArraySetup.PhasedArrayProbeSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new PhasedArraySetup.PhasedArrayProbeSetup()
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
        /// Maps the phased-array probe type through a dictionary built for this call. The
        /// phased-array probe converter calls it for its ProbeType.
        /// </summary>
        public static EnumsSetup.PhasedArrayProbeType Convert(OldEnumsSetup.PhasedArrayProbeType setup)
        {
            var converter = new BidirectionalEnumDictionaryBuilder<OldEnumsSetup.PhasedArrayProbeType, EnumsSetup.PhasedArrayProbeType>()
                                .AutomaticFill()
                                .BuildBidirectionalDictionary();

            return converter.Convert(setup);
        }

        /// <summary>
        /// Model, Serie, SerialNumber, ProgrammationDate, Frequency, Elevation and Housing are
        /// assigned as they are. The two axis layouts and the element list are rebuilt through
        /// their overloads, so each axis keeps its own layout object.
        /// </summary>
        public static PhasedArraySetup.PhasedArrayTransducerSetup Convert(OldPhasedArraySetup.PhasedArrayTransducerSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new PhasedArraySetup.PhasedArrayTransducerSetup()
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
        /// Type is mapped through the axis layout type enum. CasingLength, ElementGap,
        /// ElementLength, ElementQuantity and ReferencePoint are copied unchanged, and none of them
        /// is recomputed from the others.
        /// </summary>
        public static PhasedArraySetup.PhasedArrayAxisLayoutSetup Convert(OldPhasedArraySetup.PhasedArrayAxisLayoutSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new PhasedArraySetup.PhasedArrayAxisLayoutSetup()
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
        /// Maps the axis layout type enum with a dictionary built for this call. Both PrimaryAxis
        /// and SecondaryAxis reach it through the layout converter.
        /// </summary>
        public static EnumsSetup.PhasedArrayAxisLayoutType Convert(OldEnumsSetup.PhasedArrayAxisLayoutType setup)
        {
            var converter = new BidirectionalEnumDictionaryBuilder<OldEnumsSetup.PhasedArrayAxisLayoutType, EnumsSetup.PhasedArrayAxisLayoutType>()
                                .AutomaticFill()
                                .BuildBidirectionalDictionary();

            return converter.Convert(setup);
        }

        /// <summary>
        /// Order is kept element for element, and each element keeps its Number and indices. A list
        /// of 64 elements therefore comes out as 64 elements in the same positions.
        /// </summary>
        public static List<PhasedArraySetup.PhasedArrayElementSetup> Convert(List<OldPhasedArraySetup.PhasedArrayElementSetup> setup)
        {
            if (setup == null)
            {
                return null;
            }

            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// Copies Enabled, Number, PrimaryIndex and SecondaryIndex without change, so disabled
        /// elements stay disabled and keep their numbering.
        /// </summary>
        public static PhasedArraySetup.PhasedArrayElementSetup Convert(OldPhasedArraySetup.PhasedArrayElementSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new PhasedArraySetup.PhasedArrayElementSetup()
            {
                Enabled = setup.Enabled,
                Number = setup.Number,
                PrimaryIndex = setup.PrimaryIndex,
                SecondaryIndex = setup.SecondaryIndex,
            };
        }

        /// <summary>
        /// Copies identity, angle, size, PocketDepth and Velocity unchanged. Unlike the
        /// conventional wedge, it has no wave type to map. Offset goes through the phased-array
        /// wedge offset overload, which the compiler picks from its static type.
        /// </summary>
        public static PhasedArraySetup.PhasedArrayWedgeSetup Convert(OldPhasedArraySetup.PhasedArrayWedgeSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new PhasedArraySetup.PhasedArrayWedgeSetup()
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
        /// Copies Primary, Secondary and Tertiary in place, the same way the conventional offset
        /// overload does for its own type.
        /// </summary>
        public static PhasedArraySetup.PhasedArrayWedgeOffsetSetup Convert(OldPhasedArraySetup.PhasedArrayWedgeOffsetSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new PhasedArraySetup.PhasedArrayWedgeOffsetSetup()
            {
                Primary = setup.Primary,
                Secondary = setup.Secondary,
                Tertiary = setup.Tertiary
            };
        }

        /// <summary>
        /// Copies Damping, the three angles (Angle, RoofAngle, SquintAngle), the size,
        /// TransducerSeparation and Velocity as they are. Offset is converted by whichever offset
        /// overload matches its declared type and gives null when absent.
        /// </summary>
        public static PhasedArraySetup.PhasedArrayDualWedgeSetup Convert(OldPhasedArraySetup.PhasedArrayDualWedgeSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new PhasedArraySetup.PhasedArrayDualWedgeSetup()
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
        /// Maps probe orientation through a dictionary built for this call. The phased-array probe
        /// converter uses it for Orientation.
        /// </summary>
        public static EnumsSetup.ProbeOrientation Convert(OldSetup.Enums.ProbeOrientation setup)
        {
            var converter = new BidirectionalEnumDictionaryBuilder<OldSetup.Enums.ProbeOrientation, EnumsSetup.ProbeOrientation>()
                                .AutomaticFill()
                                .BuildBidirectionalDictionary();

            return converter.Convert(setup);
        }

        /// <summary>
        /// Model is copied. The two connector lists go through the list overloads that match their
        /// element types, so an adapter's connectors are converted exactly like connectors at the
        /// top level, and null lists stay null.
        /// </summary>
        public static PhasedArraySetup.PhasedArrayAdapterSetup Convert(OldPhasedArraySetup.PhasedArrayAdapterSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new PhasedArraySetup.PhasedArrayAdapterSetup()
            {
                Model = setup.Model,
                PhasedArrayConnectorSetups = Convert(setup.PhasedArrayConnectorSetups),
                ConventionalConnectorSetups = Convert(setup.ConventionalConnectorSetups)
            };
        }

        #endregion

        #region FullMatrixCaptureTechnology

        /// <summary>
        /// Converts the capture settings list and the context group list separately. Groups name
        /// their settings by FullMatrixCaptureSettingsIdentifier, and both that value and each
        /// settings Identifier are copied unchanged, so the link between them survives conversion.
        /// </summary>
        public static TotalFocusingMethodSetup.FullMatrixCaptureTechnologySetup Convert(OldTotalFocusingMethodSetup.FullMatrixCaptureTechnologySetup setup)
        {
            if (setup == null)
            {
                return null;
            }
            return new TotalFocusingMethodSetup.FullMatrixCaptureTechnologySetup
            {
                SettingsSetups = Convert(setup.SettingsSetups),
                ContextGroupSetups = Convert(setup.ContextGroupSetups)
            };
        }
        /// <summary>
        /// Maps each capture settings entry in order and keeps null entries null. A null list
        /// returns null instead of an empty list.
        /// </summary>
        public static List<TotalFocusingMethodSetup.FullMatrixCaptureSettingsSetup> Convert(List<OldTotalFocusingMethodSetup.FullMatrixCaptureSettingsSetup> setup)
        {
            if (setup == null)
            {
                return null;
            }
            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// Identifier and ConnectorIdentifier are kept as they are, so group references and
        /// connector references still match. Pulsers and Receivers are assigned directly, not
        /// through a converter.
        /// </summary>
        public static TotalFocusingMethodSetup.FullMatrixCaptureSettingsSetup Convert(OldTotalFocusingMethodSetup.FullMatrixCaptureSettingsSetup setup)
        {
            if (setup == null)
            {
                return null;
            }
            
            // AnalogGain, PulseWidth and PulserFrequency are copied as numbers, with no conversion
            // between units.
            return new TotalFocusingMethodSetup.FullMatrixCaptureSettingsSetup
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
        /// Rebuilds each focusing-method context group in order through the single-group overload.
        /// A null list returns null.
        /// </summary>
        public static List<TotalFocusingMethodSetup.TotalFocusingMethodContextGroupSetups> Convert(List<OldTotalFocusingMethodSetup.TotalFocusingMethodContextGroupSetups> setup)
        {
            if (setup == null)
            {
                return null;
            }

            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// The largest focusing-method converter. Offsets, gains, identifiers, Pulsers, Receivers
        /// and the scatterer values are copied. Contexts, the computation zone, rectification, both
        /// wave type lists, the inspection technique and the sound velocities are converted.
        /// ReferenceGain is copied whatever HasAReferenceGain holds, so the pair keeps its old
        /// values together.
        /// </summary>
        public static TotalFocusingMethodSetup.TotalFocusingMethodContextGroupSetups Convert(OldTotalFocusingMethodSetup.TotalFocusingMethodContextGroupSetups setup)
        {
            if (setup == null)
            {
                return null;
            }

            // WaveTypesInTransmission and WaveTypesInReception each go through the wave type list
            // overload. Each list keeps its own length and order, and a null list stays null.
            return new TotalFocusingMethodSetup.TotalFocusingMethodContextGroupSetups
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
        /// Maps each focusing-method context in order. Null entries and a null list carry through
        /// as null.
        /// </summary>
        public static List<TotalFocusingMethodSetup.TotalFocusingMethodContextSetup> Convert(List<OldTotalFocusingMethodSetup.TotalFocusingMethodContextSetup> setup)
        {
            if (setup == null)
            {
                return null;
            }

            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// Copies Identifier, the scan and index offsets, GainOffset and the two depth bounds. Min
        /// and max are copied separately and their order is not compared, so whatever pair was
        /// stored comes through as it was.
        /// </summary>
        public static TotalFocusingMethodSetup.TotalFocusingMethodContextSetup Convert(OldTotalFocusingMethodSetup.TotalFocusingMethodContextSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new TotalFocusingMethodSetup.TotalFocusingMethodContextSetup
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
        /// Copies the min, step and max for scan, index and depth, and the name
        /// ScanoffsetIntervalMax matches on both sides. A zone running from 0 to 100 in steps of 2
        /// on one axis comes through as the same three numbers, with nothing rescaled or recounted.
        /// </summary>
        public static TotalFocusingMethodSetup.TotalFocusingMethodComputationZoneSetup Convert(OldTotalFocusingMethodSetup.TotalFocusingMethodComputationZoneSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new TotalFocusingMethodSetup.TotalFocusingMethodComputationZoneSetup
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
        /// Maps the rectification enum with a dictionary built for this call. The focusing-method
        /// group converter and the context group converter both pass RectificationType here.
        /// </summary>
        public static EnumsSetup.RectificationType Convert(OldSetup.Enums.RectificationType setup)
        {
            var converter = new BidirectionalEnumDictionaryBuilder<OldSetup.Enums.RectificationType, EnumsSetup.RectificationType>()
                                .AutomaticFill()
                                .BuildBidirectionalDictionary();

            return converter.Convert(setup);
        }

        /// <summary>
        /// Maps a list of wave types through the single WaveType overload, building one dictionary
        /// per element. For example, three values give three mapped values in the same order. A
        /// null list gives null, and an empty list gives a new empty list.
        /// </summary>
        public static List<EnumsSetup.WaveType> Convert(List<OldSetup.Enums.WaveType> setup)
        {
            if (setup == null)
            {
                return null;
            }

            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// Maps the focusing-method inspection technique with its own dictionary. This is a
        /// separate enum from the InspectionTechnique overload further down.
        /// </summary>
        public static EnumsSetup.TotalFocusingMethodInspectionTechnique Convert(OldSetup.Enums.TotalFocusingMethodInspectionTechnique setup)
        {
            var converter = new BidirectionalEnumDictionaryBuilder<OldSetup.Enums.TotalFocusingMethodInspectionTechnique, EnumsSetup.TotalFocusingMethodInspectionTechnique>()
                                .AutomaticFill()
                                .BuildBidirectionalDictionary();

            return converter.Convert(setup);
        }

        /// <summary>
        /// Converts each sound velocity in order. A null list stays null.
        /// </summary>
        public static List<Setup.SoundVelocitySetup> Convert(List<OldSetup.SoundVelocitySetup> setup)
        {
            if (setup == null)
            {
                return null;
            }

            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// Keeps TotalVelocity and maps WaveType through the enum overload, so each velocity stays
        /// tied to the same wave type after conversion.
        /// </summary>
        public static Setup.SoundVelocitySetup Convert(OldSetup.SoundVelocitySetup setup)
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
        #endregion

        #region ContextGroupSetup

        /// <summary>
        /// Rebuilds each context group in order through the single-group overload. A null list
        /// returns null.
        /// </summary>
        public static List<Setup.ContextGroupSetup> Convert(List<OldSetup.ContextGroupSetup> setup)
        {
            if (setup == null)
            {
                return null;
            }

            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// Rebuilds one context group. Scalar acquisition values such as gain, A-scan start and
        /// range, velocity, pulse width, rejection level, point count and averaging are copied.
        /// Enums, the filter, contexts, beam setups, calibration state and alarms each go through
        /// their own overload. The conventional beam setup and all three focal-law beam setups are
        /// converted regardless of BeamFormationType, so any that were set stay set.
        /// </summary>
        public static Setup.ContextGroupSetup Convert(OldSetup.ContextGroupSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            // ID and ConnectorIdentifier are copied unchanged, so the group keeps its identity and
            // still points at the same connector, and output setups that carry matching IDs still
            // line up with it.
            return new Setup.ContextGroupSetup()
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
        /// Maps the A-scan extra range type through a dictionary built for this call. The context
        /// group converter uses it for AScanExtraRangeType.
        /// </summary>
        public static EnumsSetup.AscanExtraRangeType Convert(OldSetup.Enums.AscanExtraRangeType setup)
        {
            var converter = new BidirectionalEnumDictionaryBuilder<OldSetup.Enums.AscanExtraRangeType, EnumsSetup.AscanExtraRangeType>()
                                .AutomaticFill()
                                .BuildBidirectionalDictionary();

            return converter.Convert(setup);
        }

        /// <summary>
        /// Maps the transceiver mode with a freshly built dictionary. The context group converter
        /// calls it once per group.
        /// </summary>
        public static EnumsSetup.TransceiverMode Convert(OldSetup.Enums.TransceiverMode setup)
        {
            var converter = new BidirectionalEnumDictionaryBuilder<OldSetup.Enums.TransceiverMode, EnumsSetup.TransceiverMode>()
                                .AutomaticFill()
                                .BuildBidirectionalDictionary();

            return converter.Convert(setup);
        }

        /// <summary>
        /// Type is mapped through the filter type enum. LowerCutoffFrequency, UpperCutoffFrequency,
        /// CenterFreq and HasTofdCustomization are copied unchanged, and the cutoffs are not
        /// checked against each other.
        /// </summary>
        public static Setup.FilterSetup Convert(OldSetup.FilterSetup setup)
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
        /// Maps the filter type enum with a dictionary built for this call alone.
        /// </summary>
        public static EnumsSetup.FilterType Convert(OldSetup.Enums.FilterType setup)
        {
            var converter = new BidirectionalEnumDictionaryBuilder<OldSetup.Enums.FilterType, EnumsSetup.FilterType>()
                                .AutomaticFill()
                                .BuildBidirectionalDictionary();

            return converter.Convert(setup);
        }

        /// <summary>
        /// Maps the technology enum through a freshly built dictionary. Each context group property
        /// of this enum type is resolved here by the compiler.
        /// </summary>
        public static EnumsSetup.Technology Convert(OldSetup.Enums.Technology setup)
        {
            var converter = new BidirectionalEnumDictionaryBuilder<OldSetup.Enums.Technology, EnumsSetup.Technology>()
                                .AutomaticFill()
                                .BuildBidirectionalDictionary();

            return converter.Convert(setup);
        }
        #endregion

        #region ContextSetup

        /// <summary>
        /// Rebuilds each context in order through the single-context overload. A null list returns
        /// null.
        /// </summary>
        public static List<Setup.ContextSetup> Convert(List<OldSetup.ContextSetup> setup)
        {
            if (setup == null)
            {
                return null;
            }

            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// GateSetups and TimeCorrectedGainCurve are rebuilt through their overloads. BeamDelay,
        /// GainOffset, SumGain and SkewAngle are copied, and SumGainMode goes through its enum
        /// overload.
        /// </summary>
        public static Setup.ContextSetup Convert(OldSetup.ContextSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            // ID is copied unchanged so each context keeps the identity that its matching output
            // context carries.
            return new Setup.ContextSetup()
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

        #endregion

        #region Gates

        /// <summary>
        /// Rebuilds gates in order, so a gate keeps its position in the list as well as its ID.
        /// </summary>
        public static List<Setup.GateSetup> Convert(List<OldSetup.GateSetup> setup)
        {
            if (setup == null)
            {
                return null;
            }

            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// Copies ID, IsEnabled, Start, Width and Threshold. The four gate enums are mapped.
        /// SynchronizationSourceGateId is copied, so a gate synchronized on another gate still
        /// names that gate's ID, which this conversion also keeps.
        /// </summary>
        public static Setup.GateSetup Convert(OldSetup.GateSetup setup)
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
        /// Maps a non-nullable gate event type. The compiler picks this overload for plain values
        /// and the nullable overload further down for optional ones, because OldSetup.Enums and
        /// OldEnumsSetup name the same namespace.
        /// </summary>
        public static EnumsSetup.GateEventType Convert(OldSetup.Enums.GateEventType setup)
        {
            var converter = new BidirectionalEnumDictionaryBuilder<OldSetup.Enums.GateEventType, EnumsSetup.GateEventType>()
                                .AutomaticFill()
                                .BuildBidirectionalDictionary();

            return converter.Convert(setup);
        }

        /// <summary>
        /// Maps the gate peak type through a freshly built dictionary. The gate converter calls it
        /// once per gate.
        /// </summary>
        public static EnumsSetup.GatePeakType Convert(OldSetup.Enums.GatePeakType setup)
        {
            var converter = new BidirectionalEnumDictionaryBuilder<OldSetup.Enums.GatePeakType, EnumsSetup.GatePeakType>()
                                .AutomaticFill()
                                .BuildBidirectionalDictionary();

            return converter.Convert(setup);
        }

        /// <summary>
        /// Maps the gate signal polarity with a dictionary built for this call.
        /// </summary>
        public static EnumsSetup.GateSignalPolarity Convert(OldSetup.Enums.GateSignalPolarity setup)
        {
            var converter = new BidirectionalEnumDictionaryBuilder<OldSetup.Enums.GateSignalPolarity, EnumsSetup.GateSignalPolarity>()
                                .AutomaticFill()
                                .BuildBidirectionalDictionary();

            return converter.Convert(setup);
        }

        /// <summary>
        /// Maps the gate configuration type. The gate converter and the gate output converter both
        /// pass their configuration values here.
        /// </summary>
        public static EnumsSetup.GateConfigurationType Convert(OldSetup.Enums.GateConfigurationType setup)
        {
            var converter = new BidirectionalEnumDictionaryBuilder<OldSetup.Enums.GateConfigurationType, EnumsSetup.GateConfigurationType>()
                                .AutomaticFill()
                                .BuildBidirectionalDictionary();

            return converter.Convert(setup);
        }

        /// <summary>
        /// Maps the sum gain mode through a dictionary built for this call. The context converter
        /// uses it for SumGainMode.
        /// </summary>
        public static EnumsSetup.SumGainMode Convert(OldSetup.Enums.SumGainMode setup)
        {
            var converter = new BidirectionalEnumDictionaryBuilder<OldSetup.Enums.SumGainMode, EnumsSetup.SumGainMode>()
                                .AutomaticFill()
                                .BuildBidirectionalDictionary();

            return converter.Convert(setup);
        }
        #endregion

        #region TimeCorrectedGainCurveSetup

        /// <summary>
        /// TCGIndex and IsSynchro are copied. Points are rebuilt in order, so the curve keeps its
        /// sequence of time and gain pairs.
        /// </summary>
        public static Setup.TimeCorrectedGainCurveSetup Convert(OldSetup.TimeCorrectedGainCurveSetup setup)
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
        /// Keeps the points in their old order with no sorting by Time. A curve stored as [(10, 3),
        /// (5, 6)] comes out in that same order.
        /// </summary>
        public static List<Setup.TimeCorrectedGainPointSetup> Convert(List<OldSetup.TimeCorrectedGainPointSetup> setup)
        {
            if (setup == null)
            {
                return null;
            }

            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// Copies one Time and Gain pair as it is.
        /// </summary>
        public static Setup.TimeCorrectedGainPointSetup Convert(OldSetup.TimeCorrectedGainPointSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new Setup.TimeCorrectedGainPointSetup()
            {
                Time = setup.Time,
                Gain = setup.Gain,
            };
        }
        #endregion

        #region ConventionalBeamSetup

        /// <summary>
        /// Copies RefractedAngle and the two offsets unchanged. This beam setup has no enum to map.
        /// </summary>
        public static ConventionalSetup.ConventionalBeamSetup Convert(OldConventionalSetup.ConventionalBeamSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new ConventionalSetup.ConventionalBeamSetup()
            {
                RefractedAngle = setup.RefractedAngle,
                PrimaryOffset = setup.PrimaryOffset,
                SecondaryOffset = setup.SecondaryOffset,
            };
        }
        #endregion

        #region SectorialBeamSetup

        /// <summary>
        /// Copies the first and last refracted angles, the angle step, FirstElement,
        /// ElementAperture and FocusDepth as separate numbers, with nothing derived from them here.
        /// FocusingDepthType goes through its enum overload.
        /// </summary>
        public static FocalLawsSetup.SectorialBeamFormationSetup Convert(OldFocalLawsSetup.SectorialBeamFormationSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new FocalLawsSetup.SectorialBeamFormationSetup()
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
        /// Maps the focusing depth type with a dictionary built for this call. The sectorial,
        /// linear and compound beam converters all pass their FocusingDepthType here.
        /// </summary>
        public static EnumsSetup.FocusingDepthType Convert(OldEnumsSetup.FocusingDepthType setup)
        {
            var converter = new BidirectionalEnumDictionaryBuilder<OldEnumsSetup.FocusingDepthType, EnumsSetup.FocusingDepthType>()
                                .AutomaticFill()
                                .BuildBidirectionalDictionary();

            return converter.Convert(setup);
        }
        #endregion

        #region LinearBeamSetup

        /// <summary>
        /// Copies the element range, ElementAperture, ElementStep, the single BeamRefractedAngle
        /// and FocusDepth, and maps FocusingDepthType. No element count is recomputed from the
        /// range and step.
        /// </summary>
        public static FocalLawsSetup.LinearBeamFormationSetup Convert(OldFocalLawsSetup.LinearBeamFormationSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new FocalLawsSetup.LinearBeamFormationSetup()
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
        #endregion

        #region CompoundBeamSetup

        /// <summary>
        /// Carries both an element range with aperture and an angle range with step, all copied
        /// unchanged. FocusingDepthType is mapped the same way as in the sectorial and linear
        /// forms.
        /// </summary>
        public static FocalLawsSetup.CompoundBeamFormationSetup Convert(OldFocalLawsSetup.CompoundBeamFormationSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new FocalLawsSetup.CompoundBeamFormationSetup()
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
        #endregion

        #region BeamFormationType

        /// <summary>
        /// Maps the beam formation type. The beam setup objects in the context group are converted
        /// separately, whatever value this holds.
        /// </summary>
        public static EnumsSetup.BeamFormationType Convert(OldSetup.Enums.BeamFormationType setup)
        {
            var converter = new BidirectionalEnumDictionaryBuilder<OldSetup.Enums.BeamFormationType, EnumsSetup.BeamFormationType>()
                                .AutomaticFill()
                                .BuildBidirectionalDictionary();

            return converter.Convert(setup);
        }
        #endregion

        #region PulseWidthType

        /// <summary>
        /// Maps the pulse width type with a dictionary built for this call. It sits next to the
        /// numeric PulseWidth, which is copied.
        /// </summary>
        public static EnumsSetup.PulseWidthType Convert(OldSetup.Enums.PulseWidthType setup)
        {
            var converter = new BidirectionalEnumDictionaryBuilder<OldSetup.Enums.PulseWidthType, EnumsSetup.PulseWidthType>()
                                .AutomaticFill()
                                .BuildBidirectionalDictionary();

            return converter.Convert(setup);
        }
        #endregion

        #region CalibrationState

        /// <summary>
        /// Converts each of the four calibration records independently, so a null record for one
        /// kind leaves the other three as they were.
        /// </summary>
        public static CalibrationSetup.CalibrationStateSetup Convert(OldCalibrationSetup.CalibrationStateSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new CalibrationSetup.CalibrationStateSetup()
            {
                VelocityCalibration = Convert(setup.VelocityCalibration),
                WedgeDelayCalibration = Convert(setup.WedgeDelayCalibration),
                SensitivityCalibration = Convert(setup.SensitivityCalibration),
                TimeCorrectedGainCalibration = Convert(setup.TimeCorrectedGainCalibration),
            };
        }

        /// <summary>
        /// Velocity calibration carries only IsCalibrated, so its calibrated flag is the only state
        /// carried over.
        /// </summary>
        public static CalibrationSetup.VelocityCalibrationSetup Convert(OldCalibrationSetup.VelocityCalibrationSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new CalibrationSetup.VelocityCalibrationSetup()
            {
                IsCalibrated = setup.IsCalibrated,
            };
        }

        /// <summary>
        /// Same single-flag copy as velocity calibration, applied to wedge delay calibration.
        /// </summary>
        public static CalibrationSetup.WedgeDelayCalibrationSetup Convert(OldCalibrationSetup.WedgeDelayCalibrationSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new CalibrationSetup.WedgeDelayCalibrationSetup()
            {
                IsCalibrated = setup.IsCalibrated,
            };
        }

        /// <summary>
        /// Sensitivity calibration keeps only its IsCalibrated flag.
        /// </summary>
        public static CalibrationSetup.SensitivityCalibrationSetup Convert(OldCalibrationSetup.SensitivityCalibrationSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new CalibrationSetup.SensitivityCalibrationSetup()
            {
                IsCalibrated = setup.IsCalibrated,
            };
        }

        /// <summary>
        /// TCG calibration keeps only its flag. The curve points themselves are converted with each
        /// context, not here.
        /// </summary>
        public static CalibrationSetup.TimeCorrectedGainCalibrationSetup Convert(OldCalibrationSetup.TimeCorrectedGainCalibrationSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new CalibrationSetup.TimeCorrectedGainCalibrationSetup()
            {
                IsCalibrated = setup.IsCalibrated,
            };
        }

        #endregion

        #region Alarms

        /// <summary>
        /// Rebuilds alarms in order through the single-alarm overload. A null list returns null.
        /// </summary>
        public static List<AlarmSetup.AlarmSetup> Convert(List<OldAlarmSetup.AlarmSetup> setup)
        {
            if (setup == null)
            {
                return null;
            }

            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// SecondCondition and SecondOperator are converted even when SecondConditionEnabled is
        /// false, so a disabled second condition keeps its old content. LedOutputs, AlarmOutputs
        /// and BuzzerOutput are assigned directly, not through a converter. CountToRaise, Delay and
        /// HoldTime are copied.
        /// </summary>
        public static AlarmSetup.AlarmSetup Convert(OldAlarmSetup.AlarmSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new AlarmSetup.AlarmSetup()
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
        /// Holds a gate condition and a thickness condition, each converted on its own. Either or
        /// both may be null in the result.
        /// </summary>
        public static AlarmSetup.AlarmConditionSetup Convert(OldAlarmSetup.AlarmConditionSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new AlarmSetup.AlarmConditionSetup()
            {
                GateCondition = Convert(setup.GateCondition),
                ThicknessCondition = Convert(setup.ThicknessCondition),
            };
        }

        /// <summary>
        /// GateID is copied, so it still names the same gate that the gate converter kept.
        /// SignalState and LimitType go through the alarm enum overloads.
        /// </summary>
        public static AlarmSetup.GateConditionSetup Convert(OldAlarmSetup.GateConditionSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new AlarmSetup.GateConditionSetup()
            {
                GateID = setup.GateID,
                SignalState = Convert(setup.SignalState),
                LimitType = Convert(setup.LimitType),                
            };
        }

        /// <summary>
        /// Maps the alarm gate signal state with a dictionary built for this call.
        /// </summary>
        public static EnumsSetup.AlarmGateSignalState Convert(OldEnumsSetup.AlarmGateSignalState setup)
        {
            var converter = new BidirectionalEnumDictionaryBuilder<OldEnumsSetup.AlarmGateSignalState, EnumsSetup.AlarmGateSignalState>()
                                .AutomaticFill()
                                .BuildBidirectionalDictionary();

            return converter.Convert(setup);
        }

        /// <summary>
        /// Maps the alarm amplitude limit type. The gate condition converter uses it for LimitType.
        /// </summary>
        public static EnumsSetup.AlarmAmplitudeLimitType Convert(OldEnumsSetup.AlarmAmplitudeLimitType setup)
        {
            var converter = new BidirectionalEnumDictionaryBuilder<OldEnumsSetup.AlarmAmplitudeLimitType, EnumsSetup.AlarmAmplitudeLimitType>()
                                .AutomaticFill()
                                .BuildBidirectionalDictionary();

            return converter.Convert(setup);
        }

        /// <summary>
        /// Copies both gate IDs and Limit. The two event types go through the gate event type
        /// overloads, and the compiler picks the nullable one for nullable properties, so an unset
        /// event type stays unset. LimitType goes through the thickness limit enum.
        /// </summary>
        public static AlarmSetup.ThicknessConditionSetup Convert(OldAlarmSetup.ThicknessConditionSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new AlarmSetup.ThicknessConditionSetup()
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
        /// Optional gate event types end up here. It returns null when no value is set. Otherwise
        /// it builds the same mapping as the non-nullable overload and converts the underlying
        /// value, which C# then wraps back into a nullable.
        /// </summary>
        public static EnumsSetup.GateEventType? Convert(OldEnumsSetup.GateEventType? setup)
        {
            // Checking HasValue first matters because reading Value on an empty nullable throws
            // InvalidOperationException.
            if (!setup.HasValue)
            {
                return null;
            }

            var converter = new BidirectionalEnumDictionaryBuilder<OldEnumsSetup.GateEventType, EnumsSetup.GateEventType>()
                                .AutomaticFill()
                                .BuildBidirectionalDictionary();

            return converter.Convert(setup.Value);
        }

        /// <summary>
        /// Maps the thickness limit type with a dictionary built for this call.
        /// </summary>
        public static EnumsSetup.AlarmThicknessLimitType Convert(OldEnumsSetup.AlarmThicknessLimitType setup)
        {
            var converter = new BidirectionalEnumDictionaryBuilder<OldEnumsSetup.AlarmThicknessLimitType, EnumsSetup.AlarmThicknessLimitType>()
                                .AutomaticFill()
                                .BuildBidirectionalDictionary();

            return converter.Convert(setup);
        }

        /// <summary>
        /// Maps the operator that joins the first and second alarm conditions.
        /// </summary>
        public static EnumsSetup.AlarmOperator Convert(OldEnumsSetup.AlarmOperator setup)
        {
            var converter = new BidirectionalEnumDictionaryBuilder<OldEnumsSetup.AlarmOperator, EnumsSetup.AlarmOperator>()
                                .AutomaticFill()
                                .BuildBidirectionalDictionary();

            return converter.Convert(setup);
        }

        #endregion     

        #region InspectionTechnique

        /// <summary>
        /// Maps the general inspection technique enum. This is a separate enum from the
        /// focusing-method inspection technique mapped further up.
        /// </summary>
        public static EnumsSetup.InspectionTechnique Convert(OldEnumsSetup.InspectionTechnique setup)
        {
            var converter = new BidirectionalEnumDictionaryBuilder<OldEnumsSetup.InspectionTechnique, EnumsSetup.InspectionTechnique>()
                                .AutomaticFill()
                                .BuildBidirectionalDictionary();

            return converter.Convert(setup);
        }
        #endregion

        #region Specimen

        /// <summary>
        /// Converts plate, pipe and bar whatever PartType says. A specimen that still holds more
        /// than one shape keeps all of them, and the ones not set stay null.
        /// </summary>
        public static Setup.SpecimenSetup Convert(OldSetup.SpecimenSetup setup)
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
                Bar = Convert(setup.Bar),
            };
        }

        /// <summary>
        /// Maps the part type with a dictionary built for this call alone.
        /// </summary>
        public static EnumsSetup.PartType Convert(OldEnumsSetup.PartType setup)
        {
            var converter = new BidirectionalEnumDictionaryBuilder<OldEnumsSetup.PartType, EnumsSetup.PartType>()
                                .AutomaticFill()
                                .BuildBidirectionalDictionary();

            return converter.Convert(setup);
        }

        /// <summary>
        /// Material and Weld go through their overloads, and Counterbores through the counterbore
        /// list overload. Thickness, Length and Width are copied.
        /// </summary>
        public static Setup.PlateSetup Convert(OldSetup.PlateSetup setup)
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
                Counterbores = Convert(setup.Counterbores),
            };
        }

        /// <summary>
        /// Copies Key together with the velocities, density and attenuation coefficients, so the
        /// material keeps its key and its numbers side by side. Nothing is looked up by Key here.
        /// </summary>
        public static Setup.MaterialSetup Convert(OldSetup.MaterialSetup setup)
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
                ShearWaveAttenuationCoefficient = setup.ShearWaveAttenuationCoefficient,
            };
        }

        /// <summary>
        /// Copies Offset. Material reuses the material overload, and the section properties go
        /// through the weld section overloads chosen by their declared types. A weld material that
        /// is the same object as its part's material becomes a separate new object.
        /// </summary>
        public static Setup.WeldSetup Convert(OldSetup.WeldSetup setup)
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
        /// Maps the weld type with a dictionary built for this call.
        /// </summary>
        public static EnumsSetup.WeldType Convert(OldEnumsSetup.WeldType setup)
        {
            var converter = new BidirectionalEnumDictionaryBuilder<OldEnumsSetup.WeldType, EnumsSetup.WeldType>()
                                .AutomaticFill()
                                .BuildBidirectionalDictionary();

            return converter.Convert(setup);
        }

        /// <summary>
        /// Maps the weld symmetry with a dictionary built for this call.
        /// </summary>
        public static EnumsSetup.WeldSymmetry Convert(OldEnumsSetup.WeldSymmetry setup)
        {
            var converter = new BidirectionalEnumDictionaryBuilder<OldEnumsSetup.WeldSymmetry, EnumsSetup.WeldSymmetry>()
                                .AutomaticFill()
                                .BuildBidirectionalDictionary();

            return converter.Convert(setup);
        }

        /// <summary>
        /// Copies a weld section's Angle and Height. The weld converter picks this overload for any
        /// section declared with the angular type.
        /// </summary>
        public static Setup.AngularWeldSectionSetup Convert(OldSetup.AngularWeldSectionSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new Setup.AngularWeldSectionSetup()
            {
                Angle = setup.Angle,
                Height = setup.Height,
            };
        }

        /// <summary>
        /// Copies only Height, for weld sections declared with the plain section type.
        /// </summary>
        public static Setup.WeldSectionSetup Convert(OldSetup.WeldSectionSetup setup)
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
        /// Rebuilds counterbores in order. Plates and pipes share this list overload.
        /// </summary>
        public static List<Setup.CounterboreSetup> Convert(List<OldSetup.CounterboreSetup> setup)
        {
            if (setup == null)
            {
                return null;
            }

            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// Type is mapped through the counterbore type enum. SlopeOffset, SlopeWidth and
        /// SlopeHeight are copied as they are.
        /// </summary>
        public static Setup.CounterboreSetup Convert(OldSetup.CounterboreSetup setup)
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
        /// Maps the counterbore type with a dictionary built for this call.
        /// </summary>
        public static EnumsSetup.CounterboreType Convert(OldEnumsSetup.CounterboreType setup)
        {
            var converter = new BidirectionalEnumDictionaryBuilder<OldEnumsSetup.CounterboreType, EnumsSetup.CounterboreType>()
                                .AutomaticFill()
                                .BuildBidirectionalDictionary();

            return converter.Convert(setup);
        }

        /// <summary>
        /// InnerRadius, OuterRadius, Length and AngularOpening are copied separately, with no check
        /// of their order. ScanOrientation, Weld and Counterbores go through the same overloads the
        /// plate and bar use.
        /// </summary>
        public static Setup.PipeSetup Convert(OldSetup.PipeSetup setup)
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
                Counterbores = Convert(setup.Counterbores),
            };
        }

        /// <summary>
        /// Maps scan orientation with a dictionary built for this call. The pipe and bar converters
        /// both use it.
        /// </summary>
        public static EnumsSetup.ScanOrientation Convert(OldEnumsSetup.ScanOrientation setup)
        {
            var converter = new BidirectionalEnumDictionaryBuilder<OldEnumsSetup.ScanOrientation, EnumsSetup.ScanOrientation>()
                                .AutomaticFill()
                                .BuildBidirectionalDictionary();

            return converter.Convert(setup);
        }

        /// <summary>
        /// Material and ScanOrientation go through their overloads, and Radius and Length are
        /// copied. A bar has no weld or counterbores to convert.
        /// </summary>
        public static Setup.BarSetup Convert(OldSetup.BarSetup setup)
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
                ScanOrientation = Convert(setup.ScanOrientation),
            };
        }
        #endregion

        #region Mechanical

        /// <summary>
        /// Converts the probe positions, encoders, inspection type and inspection encoder bindings
        /// separately, so a null list in one part leaves the others intact.
        /// </summary>
        public static Setup.MechanicalSetup Convert(OldSetup.MechanicalSetup setup)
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
                InspectionEncoderSetups = Convert(setup.InspectionEncoderSetups),
            };
        }

        /// <summary>
        /// Rebuilds probe positions in order. A null list returns null.
        /// </summary>
        public static List<Setup.ProbePositioningSetup> Convert(List<OldSetup.ProbePositioningSetup> setup)
        {
            if (setup == null)
            {
                return null;
            }

            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// ConnectorIdentifier, which ties a position to a connector, is copied unchanged.
        /// ScanOffset, IndexOffset, SkewAngle and IsReceiver are copied as they are.
        /// </summary>
        public static Setup.ProbePositioningSetup Convert(OldSetup.ProbePositioningSetup setup)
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
                IsReceiver = setup.IsReceiver,
            };
        }

        /// <summary>
        /// Rebuilds encoders in order. A null list returns null.
        /// </summary>
        public static List<Setup.EncoderSetup> Convert(List<OldSetup.EncoderSetup> setup)
        {
            if (setup == null)
            {
                return null;
            }

            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// Identifier and Resolution are copied, and ResetOtherEncoderOnCount is carried as it is.
        /// EncoderType, Polarity and DirectionMode go through their enum overloads.
        /// </summary>
        public static Setup.EncoderSetup Convert(OldSetup.EncoderSetup setup)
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
        /// Maps the encoder type with a dictionary built for this call.
        /// </summary>
        public static EnumsSetup.EncoderType Convert(OldEnumsSetup.EncoderType setup)
        {
            var converter = new BidirectionalEnumDictionaryBuilder<OldEnumsSetup.EncoderType, EnumsSetup.EncoderType>()
                                .AutomaticFill()
                                .BuildBidirectionalDictionary();

            return converter.Convert(setup);
        }

        /// <summary>
        /// Maps encoder polarity with a dictionary built for this call.
        /// </summary>
        public static EnumsSetup.Polarity Convert(OldEnumsSetup.Polarity setup)
        {
            var converter = new BidirectionalEnumDictionaryBuilder<OldEnumsSetup.Polarity, EnumsSetup.Polarity>()
                                .AutomaticFill()
                                .BuildBidirectionalDictionary();

            return converter.Convert(setup);
        }

        /// <summary>
        /// Maps the encoder direction mode with a dictionary built for this call.
        /// </summary>
        public static EnumsSetup.DirectionMode Convert(OldEnumsSetup.DirectionMode setup)
        {
            var converter = new BidirectionalEnumDictionaryBuilder<OldEnumsSetup.DirectionMode, EnumsSetup.DirectionMode>()
                                .AutomaticFill()
                                .BuildBidirectionalDictionary();

            return converter.Convert(setup);
        }

        /// <summary>
        /// Maps the inspection type. The mechanical converter uses it for its InspectionType.
        /// </summary>
        public static EnumsSetup.InspectionType Convert(OldEnumsSetup.InspectionType setup)
        {
            var converter = new BidirectionalEnumDictionaryBuilder<OldEnumsSetup.InspectionType, EnumsSetup.InspectionType>()
                                .AutomaticFill()
                                .BuildBidirectionalDictionary();

            return converter.Convert(setup);
        }

        /// <summary>
        /// Rebuilds each axis-to-encoder binding in order. A null list returns null.
        /// </summary>
        public static List<Setup.InspectionEncoderSetup> Convert(List<OldSetup.InspectionEncoderSetup> setup)
        {
            if (setup == null)
            {
                return null;
            }

            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// Axis is mapped, and EncoderIdentifier is copied so it still matches the Identifier that
        /// the encoder converter keeps.
        /// </summary>
        public static Setup.InspectionEncoderSetup Convert(OldSetup.InspectionEncoderSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new Setup.InspectionEncoderSetup()
            {
                Axis = Convert(setup.Axis),
                EncoderIdentifier = setup.EncoderIdentifier,
            };
        }

        /// <summary>
        /// Maps the encoder axis with a dictionary built for this call.
        /// </summary>
        public static EnumsSetup.EncoderAxis Convert(OldEnumsSetup.EncoderAxis setup)
        {
            var converter = new BidirectionalEnumDictionaryBuilder<OldEnumsSetup.EncoderAxis, EnumsSetup.EncoderAxis>()
                                .AutomaticFill()
                                .BuildBidirectionalDictionary();

            return converter.Convert(setup);
        }
        #endregion

        #region DataArea

        /// <summary>
        /// ScanStart, ScanEnd and ScanResolution are copied as three numbers. Nothing is derived
        /// from them, such as a point count.
        /// </summary>
        public static Setup.DataAreaSetup Convert(OldSetup.DataAreaSetup setup)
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
        #endregion

        #region Outputs

        /// <summary>
        /// The output setup holds only context group outputs, so this wraps a single list
        /// conversion and keeps null as null.
        /// </summary>
        public static OutputsSetup.OutputSetup Convert(OldOutputsSetup.OutputSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new OutputsSetup.OutputSetup()
            {
                ContextGroupOutputSetups = Convert(setup.ContextGroupOutputSetups),
            };
        }

        /// <summary>
        /// Rebuilds each group output in order. A null list returns null.
        /// </summary>
        public static List<OutputsSetup.ContextGroupOutputSetup> Convert(List<OldOutputsSetup.ContextGroupOutputSetup> setup)
        {
            if (setup == null)
            {
                return null;
            }

            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// ID and WedgeDelay are copied, and the nested context outputs go through their list
        /// overload.
        /// </summary>
        public static OutputsSetup.ContextGroupOutputSetup Convert(OldOutputsSetup.ContextGroupOutputSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new OutputsSetup.ContextGroupOutputSetup()
            {
                ContextOutputSetups = Convert(setup.ContextOutputSetups),
                ID = setup.ID,
                WedgeDelay = setup.WedgeDelay,
            };
        }

        /// <summary>
        /// Rebuilds each context output in order. A null list returns null.
        /// </summary>
        public static List<OutputsSetup.ContextOutputSetup> Convert(List<OldOutputsSetup.ContextOutputSetup> setup)
        {
            if (setup == null)
            {
                return null;
            }

            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// Rebuilds one context output. The gate outputs and both element output lists are
        /// converted. ID, AScanStart, AScanRange and BeamDelay are copied.
        /// </summary>
        public static OutputsSetup.ContextOutputSetup Convert(OldOutputsSetup.ContextOutputSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            // ProgrammedAScanStart and ProgrammedAScanRange have no separate source here, so they
            // are filled from the old AScanStart and AScanRange. For example, a start of 10 and a
            // range of 50 give both the plain pair and the programmed pair the values 10 and 50.
            return new OutputsSetup.ContextOutputSetup()
            {
                GateOutputSetups = Convert(setup.GateOutputSetups),
                EmitterElementOutputSetups = Convert(setup.EmitterElementOutputSetups),
                ReceiverElementOutputSetups = Convert(setup.ReceiverElementOutputSetups),
                ID = setup.ID,
                AScanStart = setup.AScanStart,
                AScanRange = setup.AScanRange,
                ProgrammedAScanStart = setup.AScanStart,
                ProgrammedAScanRange = setup.AScanRange,
                BeamDelay = setup.BeamDelay,
            };
        }

        /// <summary>
        /// Rebuilds gate outputs in order. A null list returns null.
        /// </summary>
        public static List<OutputsSetup.GateOutputSetup> Convert(List<OldOutputsSetup.GateOutputSetup> setup)
        {
            if (setup == null)
            {
                return null;
            }

            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// Copies ID, GateEnabled, GateStart, GateRange and Threshold. GateConfiguration goes
        /// through the gate configuration enum overload that the gate converter also uses.
        /// </summary>
        public static OutputsSetup.GateOutputSetup Convert(OldOutputsSetup.GateOutputSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new OutputsSetup.GateOutputSetup()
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
        /// Serves both EmitterElementOutputSetups and ReceiverElementOutputSetups, keeping each
        /// list's order and length.
        /// </summary>
        public static List<OutputsSetup.ElementOutputSetup> Convert(List<OldOutputsSetup.ElementOutputSetup> setup)
        {
            if (setup == null)
            {
                return null;
            }

            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// Copies one element's Delay, Index and State unchanged.
        /// </summary>
        public static OutputsSetup.ElementOutputSetup Convert(OldOutputsSetup.ElementOutputSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new OutputsSetup.ElementOutputSetup()
            {
                Delay = setup.Delay,
                Index = setup.Index,
                State = setup.State,
            };
        }
        #endregion

        #region DataStorageTye

        /// <summary>
        /// Maps the data storage type with a dictionary built for this call. The top-level
        /// converter uses it for DataStorageType.
        /// </summary>
        public static EnumsSetup.DataStorageType Convert(OldEnumsSetup.DataStorageType setup)
        {
            var converter = new BidirectionalEnumDictionaryBuilder<OldEnumsSetup.DataStorageType, EnumsSetup.DataStorageType>()
                                .AutomaticFill()
                                .BuildBidirectionalDictionary();

            return converter.Convert(setup);
        }
        #endregion

        #region Version

        /// <summary>
        /// Major, Minor and Build are copied, and Type goes through the BuildType overload. A 3.2
        /// version with some build type comes through as 3.2 with the mapped build type.
        /// </summary>
        public static Setup.Version Convert(OldSetup.Version setup)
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
        /// BuildType is nested inside the Version class on both sides. It is mapped with the same
        /// builder chain as the other enums.
        /// </summary>
        public static Setup.Version.BuildType Convert(OldSetup.Version.BuildType setup)
        {
            var converter = new BidirectionalEnumDictionaryBuilder<OldSetup.Version.BuildType, Setup.Version.BuildType>()
                                .AutomaticFill()
                                .BuildBidirectionalDictionary();

            return converter.Convert(setup);
        }
        #endregion
    }
}
