/*
 * Converts a whole V1_0R8 business setup object graph into the matching V1_0R9 types, starting
 * from the BusinessSetup overload of Convert and descending through technologies, context groups,
 * specimen, mechanics, data area, outputs and version. Every Convert overload takes one old type
 * and returns its new counterpart. C# overload resolution picks the overload from the argument's
 * declared type, so nested objects, lists and enums are handled recursively with no shared state
 * and no required call order. Reference inputs that are null give null, lists are projected
 * element by element, and enums are mapped through a bidirectional dictionary built on each call.
 * Every call creates new target objects, so one source object reached twice becomes two separate
 * converted objects.
 */
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net;
using BusinessSetupHistory.V1_0R9.Setup;
using BusinessSetupHistory.V1_0R9.Setup.Alarm;
using BusinessSetupHistory.V1_0R9.Setup.Calibration;
using BusinessSetupHistory.V1_0R9.Setup.Conventional;
using BusinessSetupHistory.V1_0R9.Setup.Enums;
using BusinessSetupHistory.V1_0R9.Setup.FocalLaws;
using BusinessSetupHistory.V1_0R9.Setup.Outputs;
using BusinessSetupHistory.V1_0R9.Setup.PhasedArray;
using BusinessSetupHistory.V1_0R9.Setup.TotalFocusingMethod;

namespace BusinessSetupHistory.V1_0R9
{
    /// <summary>
    /// Holds only static overloads and no fields, so no call depends on an earlier one. Adding a
    /// new R8 type to the graph means adding an overload here, or the parent initializer will not
    /// compile.
    /// </summary>
    internal static class OldSetupConverter
    {
        /// <summary>
        /// Entry point for a whole setup. AcquisitionRate and InterleaveEnabled are copied as they
        /// are. Every other property is handed to its own overload, which rebuilds that branch.
        /// Object initializers run in the order written, so if a nested conversion throws, the
        /// exception propagates and no partial R9 setup is returned.
        /// </summary>
        public static BusinessSetup Convert(V1_0R8.Setup.BusinessSetup setup)
        {
            // A null setup gives null, not an empty R9 setup, so callers must still check the
            // result.
            if (setup == null) return null;

            // Any R9 property not named in this initializer keeps the default of the R9 type. Each
            // technology branch, including FullMatrixCaptureTechnology, comes back null when the
            // old setup had none.
            return new BusinessSetup
                   {
                       AcquisitionRate        = setup.AcquisitionRate,
                       ConventionalTechnology = Convert(setup.ConventionalTechnology),
                       PhasedArrayTechnology  = Convert(setup.PhasedArrayTechnology),
                       ContextGroupSetups     = Convert(setup.ContextGroupSetups),
                       SpecimenSetup          = Convert(setup.SpecimenSetup),
                       MechanicalSetup        = Convert(setup.MechanicalSetup),
                       DataAreaSetup          = Convert(setup.DataAreaSetup),
                       OutputSetup            = Convert(setup.OutputSetup),
                       InterleaveEnabled      = setup.InterleaveEnabled,
                       DataStorageType        = Convert(setup.DataStorageType),
                       CreationVersion        = Convert(setup.CreationVersion),
                       FullMatrixCaptureTechnology = Convert(setup.FullMatrixCaptureTechnology)
                   };
        }

        /// <summary>
        /// Only wraps the connector list. A null Connectors list stays null rather than becoming
        /// empty, so code reading the R9 technology must handle both null and empty.
        /// </summary>
        public static ConventionalTechnologySetup Convert(V1_0R8.Setup.Conventional.ConventionalTechnologySetup setup)
        {
            if (setup == null) return null;

            return new ConventionalTechnologySetup
                   {
                       Connectors = Convert(setup.Connectors)
                   };
        }

        /// <summary>
        /// The method group in Select binds to the single-connector overload through the element
        /// type. Count and order are kept, so an index into the old list still points at the same
        /// connector. A null element becomes a null entry, because the element overload returns
        /// null for it. An empty list gives a new empty list.
        /// </summary>
        public static List<ConventionalConnectorSetup> Convert(List<V1_0R8.Setup.Conventional.ConventionalConnectorSetup> setup)
        {
            if (setup == null) return null;

            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// Identifier, both indices and PulserVoltage are copied unchanged. ProbePulser and
        /// ProbeReceiver are converted separately and each has its own null check, so a connector
        /// with only one side set keeps the other side null.
        /// </summary>
        public static ConventionalConnectorSetup Convert(V1_0R8.Setup.Conventional.ConventionalConnectorSetup setup)
        {
            if (setup == null) return null;

            return new ConventionalConnectorSetup
                   {
                       Identifier    = setup.Identifier,
                       ProbePulser   = Convert(setup.ProbePulser),
                       ProbeReceiver = Convert(setup.ProbeReceiver),
                       PulserVoltage = setup.PulserVoltage,
                       PulserIndex   = setup.PulserIndex,
                       ReceiverIndex = setup.ReceiverIndex
                   };
        }

        /// <summary>
        /// Pulser and Wedge are nested objects converted recursively, while ProbeType is an enum
        /// value mapped through its dictionary. IsIntegratedWedge is copied even when Wedge is
        /// null, and this method does not reconcile the flag with the wedge.
        /// </summary>
        public static ConventionalProbeSetup Convert(V1_0R8.Setup.Conventional.ConventionalProbeSetup setup)
        {
            if (setup == null) return null;

            return new ConventionalProbeSetup
                   {
                       Pulser           = Convert(setup.Pulser),
                       Wedge            = Convert(setup.Wedge),
                       ProbeType        = Convert(setup.ProbeType),
                       IsIntegratedWedge = setup.IsIntegratedWedge
                   };
        }

        /// <summary>
        /// Each element shape goes through its own overload. If the source carries both a
        /// rectangular and a round element, both are kept, and this method does not choose between
        /// them.
        /// </summary>
        public static ConventionalTransducerSetup Convert(V1_0R8.Setup.Conventional.ConventionalTransducerSetup setup)
        {
            if (setup == null) return null;
            return new ConventionalTransducerSetup
                   {
                       ModelName        = setup.ModelName,
                       Serie            = setup.Serie,
                       SerialNumber     = setup.SerialNumber,
                       Frequency        = setup.Frequency,
                       RectangularElement = Convert(setup.RectangularElement),
                       RoundElement     = Convert(setup.RoundElement)
                   };
        }

        /// <summary>
        /// Length and Width are copied as plain values, with no unit change and no check that
        /// either is positive.
        /// </summary>
        public static ConventionalRectangularElementSetup Convert(V1_0R8.Setup.Conventional.ConventionalRectangularElementSetup setup)
        {
            if (setup == null) return null;

            return new ConventionalRectangularElementSetup
                   {
                       Length = setup.Length,
                       Width  = setup.Width
                   };
        }

        /// <summary>
        /// A round element carries only its diameter, copied unchanged.
        /// </summary>
        public static ConventionalRoundElementSetup Convert(V1_0R8.Setup.Conventional.ConventionalRoundElementSetup setup)
        {
            if (setup == null) return null;

            return new ConventionalRoundElementSetup
                   {
                       Diameter = setup.Diameter
                   };
        }

        /// <summary>
        /// WaveType is mapped through the enum dictionary and Offset goes through the conventional
        /// wedge offset overload. Angle, Delay, every dimension, Velocity, WedgeAngle and Inset are
        /// copied as they are.
        /// </summary>
        public static ConventionalWedgeSetup Convert(V1_0R8.Setup.Conventional.ConventionalWedgeSetup setup)
        {
            if (setup == null) return null;

            return new ConventionalWedgeSetup
                   {
                       ModelName    = setup.ModelName,
                       Serie        = setup.Serie,
                       SerialNumber = setup.SerialNumber,
                       Angle        = setup.Angle,
                       Delay        = setup.Delay,
                       Length       = setup.Length,
                       Width        = setup.Width,
                       Height       = setup.Height,
                       WaveType     = Convert(setup.WaveType),
                       Velocity     = setup.Velocity,
                       Offset       = Convert(setup.Offset),
                       WedgeAngle   = setup.WedgeAngle,
                       Inset        = setup.Inset
                   };
        }

        /// <summary>
        /// Creates a new builder and dictionary for the two WaveType enums on every call, then
        /// converts one value with it. Nothing is cached, so converting a list of N wave types
        /// builds N dictionaries. The parameter is a non-nullable enum, so no null branch is
        /// needed. How a value with no counterpart is treated is decided by the dictionary, not by
        /// this class.
        /// </summary>
        public static V1_0R9.Setup.Enums.WaveType Convert(V1_0R8.Setup.Enums.WaveType setup)
        {
            // The builder's type arguments are given in old, new order, which is what lets the
            // final Convert accept the R8 value and return the R9 type declared by this method.
            return new BidirectionalEnumDictionaryBuilder<V1_0R8.Setup.Enums.WaveType, V1_0R9.Setup.Enums.WaveType>()
                   .AutomaticFill()
                   .BuildBidirectionalDictionary()
                   .Convert(setup);
        }

        /// <summary>
        /// The three offset axes are copied one to one, so no axis is swapped or rescaled.
        /// </summary>
        public static ConventionalWedgeOffsetSetup Convert(V1_0R8.Setup.Conventional.ConventionalWedgeOffsetSetup setup)
        {
            if (setup == null) return null;

            return new ConventionalWedgeOffsetSetup
                   {
                       Primary   = setup.Primary,
                       Secondary = setup.Secondary,
                       Tertiary  = setup.Tertiary
                   };
        }

        /// <summary>
        /// Uses the same per-call dictionary pattern as the WaveType overload, here for
        /// conventional probe types.
        /// </summary>
        public static V1_0R9.Setup.Enums.ProbeType Convert(V1_0R8.Setup.Enums.ProbeType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R8.Setup.Enums.ProbeType, V1_0R9.Setup.Enums.ProbeType>()
                   .AutomaticFill()
                   .BuildBidirectionalDictionary()
                   .Convert(setup);
        }

        /// <summary>
        /// Same shape as the conventional technology: only the connector list is converted, and a
        /// null list stays null.
        /// </summary>
        public static PhasedArrayTechnologySetup Convert(V1_0R8.Setup.PhasedArray.PhasedArrayTechnologySetup setup)
        {
            if (setup == null) return null;

            return new PhasedArrayTechnologySetup
                   {
                       Connectors = Convert(setup.Connectors)
                   };
        }

        /// <summary>
        /// Projects phased array connectors one by one. Order is kept and null entries stay null,
        /// as in the conventional connector list.
        /// </summary>
        public static List<PhasedArrayConnectorSetup> Convert(List<V1_0R8.Setup.PhasedArray.PhasedArrayConnectorSetup> setup)
        {
            if (setup == null) return null;

            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// Probe and Adapter are converted recursively. The adapter overload converts lists of
        /// phased array connectors again, so this overload can be re-entered through an adapter's
        /// connectors. PulseSafety, PulserVoltage and ElementOffset are copied as they are.
        /// </summary>
        public static PhasedArrayConnectorSetup Convert(V1_0R8.Setup.PhasedArray.PhasedArrayConnectorSetup setup)
        {
            if (setup == null) return null;

            return new PhasedArrayConnectorSetup
                   {
                       Identifier     = setup.Identifier,
                       Probe          = Convert(setup.Probe),
                       Adapter        = Convert(setup.Adapter),
                       PulseSafety    = setup.PulseSafety,
                       PulserVoltage  = setup.PulserVoltage,
                       ElementOffset = setup.ElementOffset
                   };
        }

        /// <summary>
        /// Wedge and DualWedge are converted independently, so a probe can come out with either,
        /// both or neither. Pulser and Receiver are also converted separately, each with its own
        /// null check. ProbeType and Orientation are enum values mapped through their dictionaries.
        /// </summary>
        public static PhasedArrayProbeSetup Convert(V1_0R8.Setup.PhasedArray.PhasedArrayProbeSetup setup)
        {
            if (setup == null) return null;

            return new PhasedArrayProbeSetup
                   {
                       ProbeType         = Convert(setup.ProbeType),
                       IsIntegratedWedge = setup.IsIntegratedWedge,
                       Pulser            = Convert(setup.Pulser),
                       Receiver          = Convert(setup.Receiver),
                       Wedge             = Convert(setup.Wedge),
                       DualWedge         = Convert(setup.DualWedge),
                       Orientation       = Convert(setup.Orientation)
                   };
        }

        /// <summary>
        /// Builds the phased array probe type dictionary fresh on each call and maps one value.
        /// </summary>
        public static PhasedArrayProbeType Convert(V1_0R8.Setup.Enums.PhasedArrayProbeType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R8.Setup.Enums.PhasedArrayProbeType, V1_0R9.Setup.Enums.PhasedArrayProbeType>()
                   .AutomaticFill()
                   .BuildBidirectionalDictionary()
                   .Convert(setup);
        }

        /// <summary>
        /// Both axes go through the axis layout overload, and Elements goes through the element
        /// list overload. Model, the serial fields, ProgrammationDate, Frequency, Elevation and
        /// Housing are copied as they are.
        /// </summary>
        public static PhasedArrayTransducerSetup Convert(V1_0R8.Setup.PhasedArray.PhasedArrayTransducerSetup setup)
        {
            if (setup == null) return null;

            return new PhasedArrayTransducerSetup
                   {
                       Model               = setup.Model,
                       Serie               = setup.Serie,
                       SerialNumber        = setup.SerialNumber,
                       ProgrammationDate   = setup.ProgrammationDate,
                       Frequency           = setup.Frequency,
                       PrimaryAxis         = Convert(setup.PrimaryAxis),
                       SecondaryAxis       = Convert(setup.SecondaryAxis),
                       Elements            = Convert(setup.Elements),
                       Elevation           = setup.Elevation,
                       Housing             = setup.Housing
                   };
        }

        /// <summary>
        /// Only Type needs mapping. ElementQuantity and the lengths are copied without being
        /// compared to the Elements list converted next to it in the transducer, so any mismatch in
        /// the source is carried across.
        /// </summary>
        public static PhasedArrayAxisLayoutSetup Convert(V1_0R8.Setup.PhasedArray.PhasedArrayAxisLayoutSetup setup)
        {
            if (setup == null) return null;

            return new PhasedArrayAxisLayoutSetup
                   {
                       Type           = Convert(setup.Type),
                       CasingLength   = setup.CasingLength,
                       ElementGap     = setup.ElementGap,
                       ElementLength  = setup.ElementLength,
                       ElementQuantity= setup.ElementQuantity,
                       ReferencePoint = setup.ReferencePoint
                   };
        }

        /// <summary>
        /// Maps the axis layout type value with a newly built dictionary.
        /// </summary>
        public static PhasedArrayAxisLayoutType Convert(V1_0R8.Setup.Enums.PhasedArrayAxisLayoutType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R8.Setup.Enums.PhasedArrayAxisLayoutType, V1_0R9.Setup.Enums.PhasedArrayAxisLayoutType>()
                   .AutomaticFill()
                   .BuildBidirectionalDictionary()
                   .Convert(setup);
        }

        /// <summary>
        /// Converts the element list in order. Element positions depend on Number and the indices,
        /// not on list position, and this method keeps both.
        /// </summary>
        public static List<PhasedArrayElementSetup> Convert(List<V1_0R8.Setup.PhasedArray.PhasedArrayElementSetup> setup)
        {
            if (setup == null) return null;

            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// Enabled, Number and both indices are copied, so every element keeps its place on the
        /// primary and secondary axes exactly as in the source.
        /// </summary>
        public static PhasedArrayElementSetup Convert(V1_0R8.Setup.PhasedArray.PhasedArrayElementSetup setup)
        {
            if (setup == null) return null;

            return new PhasedArrayElementSetup
                   {
                       Enabled        = setup.Enabled,
                       Number         = setup.Number,
                       PrimaryIndex   = setup.PrimaryIndex,
                       SecondaryIndex = setup.SecondaryIndex
                   };
        }

        /// <summary>
        /// All wedge geometry, PocketDepth and Velocity are copied. Only Offset is nested and goes
        /// through the phased array offset overload, not the conventional one.
        /// </summary>
        public static PhasedArrayWedgeSetup Convert(V1_0R8.Setup.PhasedArray.PhasedArrayWedgeSetup setup)
        {
            if (setup == null) return null;

            return new PhasedArrayWedgeSetup
                   {
                       Model        = setup.Model,
                       Serie        = setup.Serie,
                       SerialNumber = setup.SerialNumber,
                       Angle        = setup.Angle,
                       Height       = setup.Height,
                       Length       = setup.Length,
                       Width        = setup.Width,
                       PocketDepth  = setup.PocketDepth,
                       Velocity     = setup.Velocity,
                       Offset       = Convert(setup.Offset)
                   };
        }

        /// <summary>
        /// Copies the three offset axes one to one, like the conventional offset but into the
        /// phased array type.
        /// </summary>
        public static PhasedArrayWedgeOffsetSetup Convert(V1_0R8.Setup.PhasedArray.PhasedArrayWedgeOffsetSetup setup)
        {
            if (setup == null) return null;

            return new PhasedArrayWedgeOffsetSetup
                   {
                       Primary   = setup.Primary,
                       Secondary = setup.Secondary,
                       Tertiary  = setup.Tertiary
                   };
        }

        /// <summary>
        /// The dual wedge keeps all its angles (Angle, RoofAngle, SquintAngle), its sizes,
        /// TransducerSeparation and Damping unchanged. Offset is rebuilt through the phased array
        /// wedge offset overload.
        /// </summary>
        public static PhasedArrayDualWedgeSetup Convert(V1_0R8.Setup.PhasedArray.PhasedArrayDualWedgeSetup setup)
        {
            if (setup == null) return null;

            return new PhasedArrayDualWedgeSetup
                   {
                       Model               = setup.Model,
                       Serie               = setup.Serie,
                       SerialNumber        = setup.SerialNumber,
                       Damping             = setup.Damping,
                       Angle               = setup.Angle,
                       RoofAngle           = setup.RoofAngle,
                       SquintAngle         = setup.SquintAngle,
                       Height              = setup.Height,
                       Length              = setup.Length,
                       Width               = setup.Width,
                       TransducerSeparation= setup.TransducerSeparation,
                       Velocity            = setup.Velocity,
                       Offset              = Convert(setup.Offset)
                   };
        }

        /// <summary>
        /// Maps the probe orientation through a dictionary built for this call only.
        /// </summary>
        public static ProbeOrientation Convert(V1_0R8.Setup.Enums.ProbeOrientation setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R8.Setup.Enums.ProbeOrientation, V1_0R9.Setup.Enums.ProbeOrientation>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        /// <summary>
        /// Reuses both connector list overloads, so an adapter's nested phased array and
        /// conventional connectors follow the same rules as top-level ones, including null lists
        /// staying null.
        /// </summary>
        public static PhasedArrayAdapterSetup Convert(V1_0R8.Setup.PhasedArray.PhasedArrayAdapterSetup setup)
        {
            if (setup == null) return null;

            return new PhasedArrayAdapterSetup
                   {
                       Model = setup.Model,
                       PhasedArrayConnectorSetups = Convert(setup.PhasedArrayConnectorSetups),
                       ConventionalConnectorSetups = Convert(setup.ConventionalConnectorSetups)
                   };
        }

        /// <summary>
        /// Settings and context groups are separate lists converted independently. A group refers
        /// to its settings through FullMatrixCaptureSettingsIdentifier, and both that value and
        /// each settings Identifier are copied unchanged, so the link between them still holds
        /// after conversion.
        /// </summary>
        public static FullMatrixCaptureTechnologySetup Convert(V1_0R8.Setup.TotalFocusingMethod.FullMatrixCaptureTechnologySetup setup)
        {
            if (setup == null) return null;

            return new FullMatrixCaptureTechnologySetup
                   {
                       SettingsSetups     = Convert(setup.SettingsSetups),
                       ContextGroupSetups = Convert(setup.ContextGroupSetups)
                   };
        }

        /// <summary>
        /// Projects each capture settings entry in order, and keeps null entries as null.
        /// </summary>
        public static List<FullMatrixCaptureSettingsSetup> Convert(List<V1_0R8.Setup.TotalFocusingMethod.FullMatrixCaptureSettingsSetup> setup)
        {
            if (setup == null) return null;

            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// Every field here is assigned directly, without a Convert call. Pulsers and Receivers are
        /// handed over as they are rather than rebuilt.
        /// </summary>
        public static FullMatrixCaptureSettingsSetup Convert(V1_0R8.Setup.TotalFocusingMethod.FullMatrixCaptureSettingsSetup setup)
        {
            if (setup == null) return null;

            return new FullMatrixCaptureSettingsSetup
                   {
                       Identifier          = setup.Identifier,
                       AnalogGain          = setup.AnalogGain,
                       ConnectorIdentifier = setup.ConnectorIdentifier,
                       PulseWidth          = setup.PulseWidth,
                       PulserFrequency     = setup.PulserFrequency,
                       Pulsers             = setup.Pulsers,
                       Receivers           = setup.Receivers
                   };
        }

        /// <summary>
        /// Projects the total focusing method context groups in order, through the group overload.
        /// </summary>
        public static List<TotalFocusingMethodContextGroupSetups> Convert(List<V1_0R8.Setup.TotalFocusingMethod.TotalFocusingMethodContextGroupSetups> setup)
        {
            if (setup == null) return null;

            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// The widest mapping in the total focusing branch. Nested contexts and the computation
        /// zone are rebuilt. Rectification type and inspection technique are mapped as enums. Both
        /// wave type lists go through the enum list overload, and SoundVelocities through the sound
        /// velocity list overload. Offsets, gains, Pulsers, Receivers and the scatterer fields are
        /// assigned directly.
        /// </summary>
        public static TotalFocusingMethodContextGroupSetups Convert(V1_0R8.Setup.TotalFocusingMethod.TotalFocusingMethodContextGroupSetups setup)
        {
            if (setup == null) return null;

            return new TotalFocusingMethodContextGroupSetups
                   {
                       Identifier                     = setup.Identifier,
                       IndexOffset                    = setup.IndexOffset,
                       ScanOffset                     = setup.ScanOffset,
                       ContextSetups                  = Convert(setup.ContextSetups),
                       ComputationZoneSetup           = Convert(setup.ComputationZoneSetup),
                       FullMatrixCaptureSettingsIdentifier        = setup.FullMatrixCaptureSettingsIdentifier,
                       Pulsers                        = setup.Pulsers,
                       Receivers                      = setup.Receivers,
                       RectificationType              = Convert(setup.RectificationType),
                       WaveTypesInTransmission        = Convert(setup.WaveTypesInTransmission),
                       WaveTypesInReception           = Convert(setup.WaveTypesInReception),
                       InspectionTechnique            = Convert(setup.InspectionTechnique),
                       Gain                           = setup.Gain,
                       HasAReferenceGain              = setup.HasAReferenceGain,
                       ReferenceGain                  = setup.ReferenceGain,
                       SoundVelocities                = Convert(setup.SoundVelocities),
                       ScattererAngle                 = setup.ScattererAngle,
                       IsScattererDirectional         = setup.IsScattererDirectional
            };
        }

        /// <summary>
        /// Converts the per-context entries of a total focusing group in order.
        /// </summary>
        public static List<TotalFocusingMethodContextSetup> Convert(List<V1_0R8.Setup.TotalFocusingMethod.TotalFocusingMethodContextSetup> setup)
        {
            if (setup == null) return null;

            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// Unlike the ultrasonic ContextSetup overload, this one takes ScanOffset and IndexOffset
        /// from the source instead of setting them to zero. The depth interval and GainOffset are
        /// copied too.
        /// </summary>
        public static TotalFocusingMethodContextSetup Convert(V1_0R8.Setup.TotalFocusingMethod.TotalFocusingMethodContextSetup setup)
        {
            if (setup == null) return null;

            return new TotalFocusingMethodContextSetup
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
        /// Copies three min, step and max triples for scan, index and depth. The scan maximum is
        /// named ScanoffsetIntervalMax, with a lowercase o, on both sides, so it must be renamed on
        /// both types together. With min 0, step 1 and max 10, the converted zone holds exactly
        /// those three numbers, and no point count is derived here.
        /// </summary>
        public static TotalFocusingMethodComputationZoneSetup Convert(V1_0R8.Setup.TotalFocusingMethod.TotalFocusingMethodComputationZoneSetup setup)
        {
            if (setup == null) return null;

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
                       DepthOffsetIntervalMax = setup.DepthOffsetIntervalMax
                   };
        }

        /// <summary>
        /// Maps the rectification type with a dictionary built for this call. It is used by both
        /// the total focusing groups and the ultrasonic context groups.
        /// </summary>
        public static V1_0R9.Setup.Enums.RectificationType Convert(V1_0R8.Setup.Enums.RectificationType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R8.Setup.Enums.RectificationType, V1_0R9.Setup.Enums.RectificationType>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        /// <summary>
        /// Maps a list of wave type enums value by value through the single WaveType overload, so
        /// each element builds its own dictionary. A null list gives null, an empty list a new
        /// empty list.
        /// </summary>
        public static List<V1_0R9.Setup.Enums.WaveType> Convert(List<V1_0R8.Setup.Enums.WaveType> setup)
        {
            if (setup == null) return null;

            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// Maps the total focusing inspection technique, which is a separate enum from the
        /// InspectionTechnique used on ultrasonic context groups.
        /// </summary>
        public static V1_0R9.Setup.Enums.TotalFocusingMethodInspectionTechnique Convert(V1_0R8.Setup.Enums.TotalFocusingMethodInspectionTechnique setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R8.Setup.Enums.TotalFocusingMethodInspectionTechnique, V1_0R9.Setup.Enums.TotalFocusingMethodInspectionTechnique>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        /// <summary>
        /// Projects sound velocities in order and keeps null entries as null.
        /// </summary>
        public static List<SoundVelocitySetup> Convert(List<V1_0R8.Setup.SoundVelocitySetup> setup)
        {
            if (setup == null) return null;

            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// Each velocity entry keeps its TotalVelocity as it is and maps its WaveType, so a
        /// velocity stays paired with the same wave type.
        /// </summary>
        public static SoundVelocitySetup Convert(V1_0R8.Setup.SoundVelocitySetup setup)
        {
            if (setup == null) return null;

            return new SoundVelocitySetup
                   {
                       WaveType      = Convert(setup.WaveType),
                       TotalVelocity = setup.TotalVelocity
                   };
        }

        /// <summary>
        /// Projects the top-level ultrasonic context groups in order. It serves
        /// BusinessSetup.ContextGroupSetups.
        /// </summary>
        public static List<ContextGroupSetup> Convert(List<V1_0R8.Setup.ContextGroupSetup> setup)
        {
            if (setup == null) return null;

            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// Converts a group in one pass. All four beam setups (conventional, sectorial, linear and
        /// compound) are converted whatever BeamFormationType holds, so every non-null one is kept.
        /// GroupTechnology and ConnectorTechnology share the Technology enum overload.
        /// CalibrationState and Alarms go into their own branches. ConnectorIdentifier,
        /// AScanSynchronization and IsAutoNumberOfPoints are copied as they are.
        /// </summary>
        public static ContextGroupSetup Convert(V1_0R8.Setup.ContextGroupSetup setup)
        {
            if (setup == null) return null;

            return new ContextGroupSetup
                   {
                       ID                        = setup.ID,
                       Gain                      = setup.Gain,
                       HasAReferenceGain         = setup.HasAReferenceGain,
                       ReferenceGain             = setup.ReferenceGain,
                       AScanStart                = setup.AScanStart,
                       AScanRange                = setup.AScanRange,
                       AScanExtraRangeType       = Convert(setup.AScanExtraRangeType),
                       WedgeDelay                = setup.WedgeDelay,
                       SoundVelocity             = setup.SoundVelocity,
                       PulseWidth                = setup.PulseWidth,
                       RejectionLevel            = setup.RejectionLevel,
                       ReferenceAmplitude        = setup.ReferenceAmplitude,
                       AScanPointQuantity        = setup.AScanPointQuantity,
                       IsVideoFilterEnabled      = setup.IsVideoFilterEnabled,
                       AveragingFactor           = setup.AveragingFactor,
                       TransceiverMode           = Convert(setup.TransceiverMode),
                       RectificationType         = Convert(setup.RectificationType),
                       Filter                    = Convert(setup.Filter),
                       WaveType                  = Convert(setup.WaveType),
                       GroupTechnology           = Convert(setup.GroupTechnology),
                       ConnectorIdentifier       = setup.ConnectorIdentifier,
                       ConnectorTechnology       = Convert(setup.ConnectorTechnology),
                       ContextSetups             = Convert(setup.ContextSetups),
                       ConventionalBeamSetup     = Convert(setup.ConventionalBeamSetup),
                       SectorialBeamSetup        = Convert(setup.SectorialBeamSetup),
                       LinearBeamSetup           = Convert(setup.LinearBeamSetup),
                       CompoundBeamSetup         = Convert(setup.CompoundBeamSetup),
                       BeamFormationType         = Convert(setup.BeamFormationType),
                       PulseWidthType            = Convert(setup.PulseWidthType),
                       AScanSynchronization = setup.AScanSynchronization,
                       CalibrationState = Convert(setup.CalibrationState),
                       Alarms = Convert(setup.Alarms),
                       IsAutoNumberOfPoints = setup.IsAutoNumberOfPoints,
                       InspectionTechnique = Convert(setup.InspectionTechnique)
                   };
        }

        /// <summary>
        /// Maps the A-scan extra range type. The enum is spelled AscanExtraRangeType, while the
        /// property using it is AScanExtraRangeType.
        /// </summary>
        public static V1_0R9.Setup.Enums.AscanExtraRangeType Convert(V1_0R8.Setup.Enums.AscanExtraRangeType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R8.Setup.Enums.AscanExtraRangeType, V1_0R9.Setup.Enums.AscanExtraRangeType>()
                   .AutomaticFill()
                   .BuildBidirectionalDictionary()
                   .Convert(setup);
        }

        /// <summary>
        /// Maps the transceiver mode with a dictionary built for this call.
        /// </summary>
        public static V1_0R9.Setup.Enums.TransceiverMode Convert(V1_0R8.Setup.Enums.TransceiverMode setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R8.Setup.Enums.TransceiverMode, V1_0R9.Setup.Enums.TransceiverMode>()
                   .AutomaticFill()
                   .BuildBidirectionalDictionary()
                   .Convert(setup);
        }

        /// <summary>
        /// Only the filter Type is mapped. Both cutoff frequencies, CenterFreq and
        /// HasTofdCustomization are copied as they are, with no range checks.
        /// </summary>
        public static FilterSetup Convert(V1_0R8.Setup.FilterSetup setup)
        {
            if (setup == null) return null;

            return new FilterSetup
                   {
                       Type               = Convert(setup.Type),
                       LowerCutoffFrequency = setup.LowerCutoffFrequency,
                       UpperCutoffFrequency = setup.UpperCutoffFrequency,
                       CenterFreq           = setup.CenterFreq,
                       HasTofdCustomization = setup.HasTofdCustomization
                   };
        }

        /// <summary>
        /// Maps the filter type value through a newly built dictionary.
        /// </summary>
        public static V1_0R9.Setup.Enums.FilterType Convert(V1_0R8.Setup.Enums.FilterType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R8.Setup.Enums.FilterType, V1_0R9.Setup.Enums.FilterType>()
                   .AutomaticFill()
                   .BuildBidirectionalDictionary()
                   .Convert(setup);
        }

        /// <summary>
        /// Serves both GroupTechnology and ConnectorTechnology on a context group, each call
        /// building its own dictionary.
        /// </summary>
        public static V1_0R9.Setup.Enums.Technology Convert(V1_0R8.Setup.Enums.Technology setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R8.Setup.Enums.Technology, V1_0R9.Setup.Enums.Technology>()
                   .AutomaticFill()
                   .BuildBidirectionalDictionary()
                   .Convert(setup);
        }

        /// <summary>
        /// Projects the contexts of an ultrasonic group in order, with null entries kept.
        /// </summary>
        public static List<ContextSetup> Convert(List<V1_0R8.Setup.ContextSetup> setup)
        {
            if (setup == null) return null;

            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// ScanOffset and IndexOffset are set to 0 rather than read from the source, so every
        /// converted ultrasonic context starts with no offset. Gates and the TCG curve are rebuilt,
        /// SumGainMode is mapped, and BeamDelay, GainOffset, SumGain and SkewAngle are copied.
        /// </summary>
        public static ContextSetup Convert(V1_0R8.Setup.ContextSetup setup)
        {
            if (setup == null) return null;

            return new ContextSetup
                   {
                       ID                        = setup.ID,
                       GateSetups                = Convert(setup.GateSetups),
                       BeamDelay                 = setup.BeamDelay,
                       GainOffset                = setup.GainOffset,
                       SumGain                   = setup.SumGain,
                       SumGainMode               = Convert(setup.SumGainMode),
                       SkewAngle                 = setup.SkewAngle,
                       TimeCorrectedGainCurve    = Convert(setup.TimeCorrectedGainCurve),
                       ScanOffset = 0,
                       IndexOffset = 0
                   };
        }

        /// <summary>
        /// Projects gates in order. List position is not used as a gate ID, because every gate
        /// carries its own ID.
        /// </summary>
        public static List<GateSetup> Convert(List<V1_0R8.Setup.GateSetup> setup)
        {
            if (setup == null) return null;

            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// Both ID and SynchronizationSourceGateId are copied unchanged, so a gate synchronized on
        /// another gate still points at the same ID after conversion. All four enum properties go
        /// through their own dictionaries.
        /// </summary>
        public static GateSetup Convert(V1_0R8.Setup.GateSetup setup)
        {
            if (setup == null) return null;

            return new GateSetup
                   {
                       ID                          = setup.ID,
                       IsEnabled                   = setup.IsEnabled,
                       Start                       = setup.Start,
                       Width                       = setup.Width,
                       Threshold                   = setup.Threshold,
                       EventType                   = Convert(setup.EventType),
                       PeakType                    = Convert(setup.PeakType),
                       SignalPolarity              = Convert(setup.SignalPolarity),
                       ConfigurationType           = Convert(setup.ConfigurationType),
                       SynchronizationSourceGateId = setup.SynchronizationSourceGateId
                   };
        }

        /// <summary>
        /// Non-nullable gate event type mapping, used by GateSetup. Thickness conditions use the
        /// nullable overload further down.
        /// </summary>
        public static V1_0R9.Setup.Enums.GateEventType Convert(V1_0R8.Setup.Enums.GateEventType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R8.Setup.Enums.GateEventType, V1_0R9.Setup.Enums.GateEventType>()
                   .AutomaticFill()
                   .BuildBidirectionalDictionary()
                   .Convert(setup);
        }

        /// <summary>
        /// Maps the gate peak type value with a newly built dictionary.
        /// </summary>
        public static V1_0R9.Setup.Enums.GatePeakType Convert(V1_0R8.Setup.Enums.GatePeakType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R8.Setup.Enums.GatePeakType, V1_0R9.Setup.Enums.GatePeakType>()
                   .AutomaticFill()
                   .BuildBidirectionalDictionary()
                   .Convert(setup);
        }

        /// <summary>
        /// Maps the gate signal polarity value with a newly built dictionary.
        /// </summary>
        public static V1_0R9.Setup.Enums.GateSignalPolarity Convert(V1_0R8.Setup.Enums.GateSignalPolarity setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R8.Setup.Enums.GateSignalPolarity, V1_0R9.Setup.Enums.GateSignalPolarity>()
                   .AutomaticFill()
                   .BuildBidirectionalDictionary()
                   .Convert(setup);
        }

        /// <summary>
        /// Maps the gate configuration type value with a newly built dictionary.
        /// </summary>
        public static V1_0R9.Setup.Enums.GateConfigurationType Convert(V1_0R8.Setup.Enums.GateConfigurationType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R8.Setup.Enums.GateConfigurationType, V1_0R9.Setup.Enums.GateConfigurationType>()
                   .AutomaticFill()
                   .BuildBidirectionalDictionary()
                   .Convert(setup);
        }

        /// <summary>
        /// Maps the sum gain mode used by ultrasonic contexts.
        /// </summary>
        public static V1_0R9.Setup.Enums.SumGainMode Convert(V1_0R8.Setup.Enums.SumGainMode setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R8.Setup.Enums.SumGainMode, V1_0R9.Setup.Enums.SumGainMode>()
                   .AutomaticFill()
                   .BuildBidirectionalDictionary()
                   .Convert(setup);
        }

        /// <summary>
        /// TCGIndex and IsSynchro are copied, and Points goes through the point list overload, so
        /// the curve keeps its identity and synchronization flag.
        /// </summary>
        public static TimeCorrectedGainCurveSetup Convert(V1_0R8.Setup.TimeCorrectedGainCurveSetup setup)
        {
            if (setup == null) return null;

            return new TimeCorrectedGainCurveSetup
                   {
                       TCGIndex = setup.TCGIndex,
                       Points   = Convert(setup.Points),
                       IsSynchro = setup.IsSynchro
                   };
        }

        /// <summary>
        /// Keeps point order, so a curve whose points are sorted by Time in the source stays
        /// sorted. No sorting happens here.
        /// </summary>
        public static List<TimeCorrectedGainPointSetup> Convert(List<V1_0R8.Setup.TimeCorrectedGainPointSetup> setup)
        {
            if (setup == null) return null;

            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// Each point keeps its Time and Gain pair unchanged. For example, a point at time 5 with
        /// gain 12 comes out as time 5 and gain 12.
        /// </summary>
        public static TimeCorrectedGainPointSetup Convert(V1_0R8.Setup.TimeCorrectedGainPointSetup setup)
        {
            if (setup == null) return null;

            return new TimeCorrectedGainPointSetup
                   {
                       Time = setup.Time,
                       Gain = setup.Gain
                   };
        }

        /// <summary>
        /// A conventional beam keeps its refracted angle and both offsets, copied as they are.
        /// </summary>
        public static ConventionalBeamSetup Convert(V1_0R8.Setup.Conventional.ConventionalBeamSetup setup)
        {
            if (setup == null) return null;

            return new ConventionalBeamSetup
                   {
                       RefractedAngle = setup.RefractedAngle,
                       PrimaryOffset  = setup.PrimaryOffset,
                       SecondaryOffset= setup.SecondaryOffset
                   };
        }

        /// <summary>
        /// The angle range and step are copied, not expanded into beams. First 40, last 70 and step
        /// 1 stay those three numbers, and no beam count is computed here. FocusingDepthType goes
        /// through the shared focusing depth overload.
        /// </summary>
        public static SectorialBeamFormationSetup Convert(V1_0R8.Setup.FocalLaws.SectorialBeamFormationSetup setup)
        {
            if (setup == null) return null;

            return new SectorialBeamFormationSetup
                   {
                       FirstBeamRefractedAngle = setup.FirstBeamRefractedAngle,
                       LastBeamRefractedAngle  = setup.LastBeamRefractedAngle,
                       BeamRefractedAngleStep  = setup.BeamRefractedAngleStep,
                       FirstElement            = setup.FirstElement,
                       ElementAperture         = setup.ElementAperture,
                       FocusDepth              = setup.FocusDepth,
                       FocusingDepthType       = Convert(setup.FocusingDepthType)
                   };
        }

        /// <summary>
        /// Shared by the sectorial, linear and compound beam setups, each call building its own
        /// dictionary.
        /// </summary>
        public static V1_0R9.Setup.Enums.FocusingDepthType Convert(V1_0R8.Setup.Enums.FocusingDepthType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R8.Setup.Enums.FocusingDepthType, V1_0R9.Setup.Enums.FocusingDepthType>()
                   .AutomaticFill()
                   .BuildBidirectionalDictionary()
                   .Convert(setup);
        }

        /// <summary>
        /// The element range, aperture, step and the single refracted angle are copied. Only
        /// FocusingDepthType is mapped.
        /// </summary>
        public static LinearBeamFormationSetup Convert(V1_0R8.Setup.FocalLaws.LinearBeamFormationSetup setup)
        {
            if (setup == null) return null;

            return new LinearBeamFormationSetup
                   {
                       FirstElement      = setup.FirstElement,
                       LastElement       = setup.LastElement,
                       ElementAperture   = setup.ElementAperture,
                       ElementStep       = setup.ElementStep,
                       BeamRefractedAngle= setup.BeamRefractedAngle,
                       FocusDepth        = setup.FocusDepth,
                       FocusingDepthType = Convert(setup.FocusingDepthType)
                   };
        }

        /// <summary>
        /// Combines an element range with an angle sweep. Every number is copied as it is, and only
        /// FocusingDepthType is mapped.
        /// </summary>
        public static CompoundBeamFormationSetup Convert(V1_0R8.Setup.FocalLaws.CompoundBeamFormationSetup setup)
        {
            if (setup == null) return null;

            return new CompoundBeamFormationSetup
                   {
                       FirstElement            = setup.FirstElement,
                       LastElement             = setup.LastElement,
                       ElementAperture         = setup.ElementAperture,
                       FirstBeamRefractedAngle = setup.FirstBeamRefractedAngle,
                       LastBeamRefractedAngle  = setup.LastBeamRefractedAngle,
                       BeamRefractedAngleStep  = setup.BeamRefractedAngleStep,
                       FocusDepth              = setup.FocusDepth,
                       FocusingDepthType       = Convert(setup.FocusingDepthType)
                   };
        }

        /// <summary>
        /// Maps the beam formation type. It does not decide which of the beam setups in a context
        /// group is converted.
        /// </summary>
        public static BeamFormationType Convert(V1_0R8.Setup.Enums.BeamFormationType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R8.Setup.Enums.BeamFormationType, V1_0R9.Setup.Enums.BeamFormationType>()
                   .AutomaticFill()
                   .BuildBidirectionalDictionary()
                   .Convert(setup);
        }

        /// <summary>
        /// Maps the pulse width type with a dictionary built for this call.
        /// </summary>
        public static PulseWidthType Convert(V1_0R8.Setup.Enums.PulseWidthType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R8.Setup.Enums.PulseWidthType, V1_0R9.Setup.Enums.PulseWidthType>()
                   .AutomaticFill()
                   .BuildBidirectionalDictionary()
                   .Convert(setup);
        }

        /// <summary>
        /// Each of the four calibration parts is converted on its own, so a missing part stays null
        /// while the others are kept.
        /// </summary>
        public static CalibrationStateSetup Convert(V1_0R8.Setup.Calibration.CalibrationStateSetup setup)
        {
            if (setup == null) return null;

            return new CalibrationStateSetup
            {
                VelocityCalibration = Convert(setup.VelocityCalibration),
                WedgeDelayCalibration = Convert(setup.WedgeDelayCalibration),
                SensitivityCalibration = Convert(setup.SensitivityCalibration),
                TimeCorrectedGainCalibration = Convert(setup.TimeCorrectedGainCalibration),
            };
        }

        /// <summary>
        /// The velocity calibration carries only IsCalibrated, and it is copied as it is.
        /// </summary>
        public static VelocityCalibrationSetup Convert(V1_0R8.Setup.Calibration.VelocityCalibrationSetup setup)
        {
            if (setup == null) return null;

            return new VelocityCalibrationSetup
            {
                IsCalibrated = setup.IsCalibrated
            };
        }

        /// <summary>
        /// Copies the wedge delay calibration flag alone, like the velocity calibration.
        /// </summary>
        public static WedgeDelayCalibrationSetup Convert(V1_0R8.Setup.Calibration.WedgeDelayCalibrationSetup setup)
        {
            if (setup == null) return null;

            return new WedgeDelayCalibrationSetup
            {
                IsCalibrated = setup.IsCalibrated
            };
        }

        /// <summary>
        /// Copies the sensitivity calibration flag alone.
        /// </summary>
        public static SensitivityCalibrationSetup Convert(V1_0R8.Setup.Calibration.SensitivityCalibrationSetup setup)
        {
            if (setup == null) return null;

            return new SensitivityCalibrationSetup
            {
                IsCalibrated = setup.IsCalibrated
            };
        }

        /// <summary>
        /// Copies the time corrected gain calibration flag alone.
        /// </summary>
        public static TimeCorrectedGainCalibrationSetup Convert(V1_0R8.Setup.Calibration.TimeCorrectedGainCalibrationSetup setup)
        {
            if (setup == null) return null;

            return new TimeCorrectedGainCalibrationSetup
            {
                IsCalibrated = setup.IsCalibrated
            };
        }

        /// <summary>
        /// Projects alarms in order, and null entries stay null.
        /// </summary>
        public static List<AlarmSetup> Convert(List<V1_0R8.Setup.Alarm.AlarmSetup> setup)
        {
            if (setup == null) return null;

            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// SecondCondition and SecondOperator are converted even when SecondConditionEnabled is
        /// false, so a disabled second condition is kept for later use. LedOutputs, AlarmOutputs
        /// and BuzzerOutput are assigned directly, and CountToRaise, Delay and HoldTime are copied
        /// as they are.
        /// </summary>
        public static AlarmSetup Convert(V1_0R8.Setup.Alarm.AlarmSetup setup)
        {
            if (setup == null) return null;

            return new AlarmSetup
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
        /// The gate and thickness conditions are both converted, each with its own null check, so
        /// the R9 condition holds whatever combination the source had.
        /// </summary>
        public static AlarmConditionSetup Convert(V1_0R8.Setup.Alarm.AlarmConditionSetup setup)
        {
            if (setup == null) return null;

            return new AlarmConditionSetup
            {
                GateCondition = Convert(setup.GateCondition),
                ThicknessCondition = Convert(setup.ThicknessCondition)
            };
        }

        /// <summary>
        /// GateID is copied unchanged, so it still names the same gate as the converted GateSetup
        /// IDs. SignalState and LimitType are mapped through their enum overloads.
        /// </summary>
        public static GateConditionSetup Convert(V1_0R8.Setup.Alarm.GateConditionSetup setup)
        {
            if (setup == null) return null;

            return new GateConditionSetup
            {
                GateID = setup.GateID,
                SignalState = Convert(setup.SignalState),
                LimitType = Convert(setup.LimitType)
            };
        }

        /// <summary>
        /// Maps the gate signal state of an alarm with a newly built dictionary.
        /// </summary>
        public static AlarmGateSignalState Convert(V1_0R8.Setup.Enums.AlarmGateSignalState setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R8.Setup.Enums.AlarmGateSignalState, V1_0R9.Setup.Enums.AlarmGateSignalState>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        /// <summary>
        /// Maps the amplitude limit type with a newly built dictionary.
        /// </summary>
        public static AlarmAmplitudeLimitType Convert(V1_0R8.Setup.Enums.AlarmAmplitudeLimitType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R8.Setup.Enums.AlarmAmplitudeLimitType, V1_0R9.Setup.Enums.AlarmAmplitudeLimitType>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        /// <summary>
        /// Both event types are nullable and resolve to the nullable GateEventType overload, so an
        /// unset event type stays unset. Both gate IDs and Limit are copied, and LimitType goes
        /// through the enum overload that matches its declared type.
        /// </summary>
        public static ThicknessConditionSetup Convert(V1_0R8.Setup.Alarm.ThicknessConditionSetup setup)
        {
            if (setup == null) return null;

            return new ThicknessConditionSetup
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
        /// Nullable form of the gate event type mapping. An absent value gives null, and a present
        /// value goes through a dictionary built the same way as in the non-nullable overload.
        /// </summary>
        public static V1_0R9.Setup.Enums.GateEventType? Convert(V1_0R8.Setup.Enums.GateEventType? setup)
        {
            // Without this check, reading Value on an empty nullable would throw
            // InvalidOperationException.
            if (!setup.HasValue) return null;
            return new BidirectionalEnumDictionaryBuilder<V1_0R8.Setup.Enums.GateEventType, V1_0R9.Setup.Enums.GateEventType>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup.Value);
        }

        /// <summary>
        /// Maps the thickness limit type with a newly built dictionary.
        /// </summary>
        public static AlarmThicknessLimitType Convert(V1_0R8.Setup.Enums.AlarmThicknessLimitType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R8.Setup.Enums.AlarmThicknessLimitType, V1_0R9.Setup.Enums.AlarmThicknessLimitType>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        /// <summary>
        /// Maps the operator that joins an alarm's two conditions.
        /// </summary>
        public static AlarmOperator Convert(V1_0R8.Setup.Enums.AlarmOperator setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R8.Setup.Enums.AlarmOperator, V1_0R9.Setup.Enums.AlarmOperator>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        /// <summary>
        /// Maps the ultrasonic inspection technique, which is separate from the total focusing
        /// technique enum.
        /// </summary>
        public static InspectionTechnique Convert(V1_0R8.Setup.Enums.InspectionTechnique setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R8.Setup.Enums.InspectionTechnique, V1_0R9.Setup.Enums.InspectionTechnique>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        /// <summary>
        /// Plate, Pipe and Bar are all converted whatever PartType is set, each with its own null
        /// check, so the R9 specimen holds the same mix of part descriptions as the source.
        /// </summary>
        public static V1_0R9.Setup.SpecimenSetup Convert(V1_0R8.Setup.SpecimenSetup setup)
        {
            if (setup == null) return null;

            return new V1_0R9.Setup.SpecimenSetup
                   {
                       PartType = Convert(setup.PartType),
                       Plate = Convert(setup.Plate),
                       Pipe = Convert(setup.Pipe),
                       Bar = Convert(setup.Bar),
                   };
        }

        /// <summary>
        /// Maps the part type with a dictionary built for this call.
        /// </summary>
        public static V1_0R9.Setup.Enums.PartType Convert(V1_0R8.Setup.Enums.PartType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R8.Setup.Enums.PartType, V1_0R9.Setup.Enums.PartType>()
                   .AutomaticFill()
                   .BuildBidirectionalDictionary()
                   .Convert(setup);
        }

        /// <summary>
        /// Weld and Counterbores use the same overloads as the pipe, so welds and counterbores
        /// follow one conversion path on plates and pipes. Thickness, Length and Width are copied.
        /// </summary>
        public static PlateSetup Convert(V1_0R8.Setup.PlateSetup setup)
        {
            if (setup == null) return null;

            return new PlateSetup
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
        /// Key is copied unchanged. Both wave velocities, Density and both attenuation coefficients
        /// pass through without being recomputed.
        /// </summary>
        public static MaterialSetup Convert(V1_0R8.Setup.MaterialSetup setup)
        {
            if (setup == null) return null;

            return new MaterialSetup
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
        /// The weld converts its own Material separately from the part's material. Fill, HotPass,
        /// LandForCrossPenetration and Root are each sent to the angular or the plain section
        /// overload by their declared types. Offset is copied.
        /// </summary>
        public static WeldSetup Convert(V1_0R8.Setup.WeldSetup setup)
        {
            if (setup == null) return null;

            return new WeldSetup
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
        public static WeldType Convert(V1_0R8.Setup.Enums.WeldType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R8.Setup.Enums.WeldType, V1_0R9.Setup.Enums.WeldType>()
                   .AutomaticFill()
                   .BuildBidirectionalDictionary()
                   .Convert(setup);
        } 

        /// <summary>
        /// Maps the weld symmetry with a dictionary built for this call.
        /// </summary>
        public static WeldSymmetry Convert(V1_0R8.Setup.Enums.WeldSymmetry setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R8.Setup.Enums.WeldSymmetry, V1_0R9.Setup.Enums.WeldSymmetry>()
                   .AutomaticFill()
                   .BuildBidirectionalDictionary()
                   .Convert(setup);
        }

        /// <summary>
        /// An angular section keeps its Angle and Height.
        /// </summary>
        public static AngularWeldSectionSetup Convert(V1_0R8.Setup.AngularWeldSectionSetup setup)
        {
            if (setup == null) return null;
            return new AngularWeldSectionSetup
                   {
                       Angle = setup.Angle,
                       Height = setup.Height
                   };
        }

        /// <summary>
        /// A plain section carries only Height, copied as it is.
        /// </summary>
        public static WeldSectionSetup Convert(V1_0R8.Setup.WeldSectionSetup setup)
        {
            if (setup == null) return null;

            return new WeldSectionSetup
                   {
                       Height = setup.Height
                   };
        }

        /// <summary>
        /// Projects counterbores in order. Plates and pipes share this overload.
        /// </summary>
        public static List<CounterboreSetup> Convert(List<V1_0R8.Setup.CounterboreSetup> setup)
        {
            if (setup == null) return null;
            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// Type is mapped, and the slope offset, width and height are copied.
        /// </summary>
        public static CounterboreSetup Convert(V1_0R8.Setup.CounterboreSetup setup)
        {
            if (setup == null) return null;

            return new CounterboreSetup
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
        public static CounterboreType Convert(V1_0R8.Setup.Enums.CounterboreType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R8.Setup.Enums.CounterboreType, V1_0R9.Setup.Enums.CounterboreType>()
                   .AutomaticFill()
                   .BuildBidirectionalDictionary()
                   .Convert(setup);
        }

        /// <summary>
        /// Both radii, Length and AngularOpening are copied as they are. ScanOrientation shares its
        /// enum overload with BarSetup, and Weld and Counterbores share their overloads with
        /// PlateSetup.
        /// </summary>
        public static PipeSetup Convert(V1_0R8.Setup.PipeSetup setup)
        {
            if (setup == null) return null;

            return new PipeSetup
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
        /// Maps the scan orientation used by pipes and bars.
        /// </summary>
        public static ScanOrientation Convert(V1_0R8.Setup.Enums.ScanOrientation setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R8.Setup.Enums.ScanOrientation, V1_0R9.Setup.Enums.ScanOrientation>()
                   .AutomaticFill()
                   .BuildBidirectionalDictionary()
                   .Convert(setup);
        }

        /// <summary>
        /// A bar has a material, a radius, a length and a scan orientation. Only the material and
        /// orientation need conversion.
        /// </summary>
        public static BarSetup Convert(V1_0R8.Setup.BarSetup setup)
        {
            if (setup == null) return null;

            return new BarSetup
                   {
                       Material = Convert(setup.Material),
                       Radius = setup.Radius,
                       Length = setup.Length,
                       ScanOrientation = Convert(setup.ScanOrientation)
                   };
        }

        /// <summary>
        /// Encoders and inspection encoders are separate lists. An inspection encoder refers to an
        /// encoder through EncoderIdentifier, and both that value and each encoder Identifier are
        /// copied unchanged, so the references still match after conversion.
        /// </summary>
        public static MechanicalSetup Convert(V1_0R8.Setup.MechanicalSetup setup)
        {
            if (setup == null) return null;

            return new MechanicalSetup
            {
                ProbePositioningSetups = Convert(setup.ProbePositioningSetups),
                EncoderSetups = Convert(setup.EncoderSetups),
                InspectionType = Convert(setup.InspectionType),
                InspectionEncoderSetups = Convert(setup.InspectionEncoderSetups)
            };
        }

        /// <summary>
        /// Projects probe positions in order, and null entries stay null.
        /// </summary>
        public static List<ProbePositioningSetup> Convert(List<V1_0R8.Setup.ProbePositioningSetup> setup)
        {
            if (setup == null) return null;

            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// Every field is copied directly. ConnectorIdentifier keeps the same value as before, so a
        /// position still names the same connector identifier.
        /// </summary>
        public static ProbePositioningSetup Convert(V1_0R8.Setup.ProbePositioningSetup setup)
        {
            if (setup == null) return null;

            return new ProbePositioningSetup
            {
                ConnectorIdentifier = setup.ConnectorIdentifier,
                ScanOffset = setup.ScanOffset,
                IndexOffset = setup.IndexOffset,
                SkewAngle = setup.SkewAngle,
                IsReceiver = setup.IsReceiver
            };
        }

        /// <summary>
        /// Projects encoders in order, and null entries stay null.
        /// </summary>
        public static List<EncoderSetup> Convert(List<V1_0R8.Setup.EncoderSetup> setup)
        {
            if (setup == null) return null;

            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// EncoderType, Polarity and DirectionMode are mapped as enums. Identifier, Resolution and
        /// ResetOtherEncoderOnCount are copied as they are.
        /// </summary>
        public static EncoderSetup Convert(V1_0R8.Setup.EncoderSetup setup)
        {
            if (setup == null) return null;

            return new EncoderSetup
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
        /// Maps the encoder type with a dictionary built for this call.
        /// </summary>
        public static EncoderType Convert(V1_0R8.Setup.Enums.EncoderType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R8.Setup.Enums.EncoderType, V1_0R9.Setup.Enums.EncoderType>()
                   .AutomaticFill()
                   .BuildBidirectionalDictionary()
                   .Convert(setup);
        }

        /// <summary>
        /// Maps the encoder polarity with a dictionary built for this call.
        /// </summary>
        public static Polarity Convert(V1_0R8.Setup.Enums.Polarity setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R8.Setup.Enums.Polarity, V1_0R9.Setup.Enums.Polarity>()
                   .AutomaticFill()
                   .BuildBidirectionalDictionary()
                   .Convert(setup);
        }

        /// <summary>
        /// Maps the encoder direction mode with a dictionary built for this call.
        /// </summary>
        public static DirectionMode Convert(V1_0R8.Setup.Enums.DirectionMode setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R8.Setup.Enums.DirectionMode, V1_0R9.Setup.Enums.DirectionMode>()
                   .AutomaticFill()
                   .BuildBidirectionalDictionary()
                   .Convert(setup);
        }

        /// <summary>
        /// Maps the inspection type of the mechanical setup.
        /// </summary>
        public static V1_0R9.Setup.Enums.InspectionType Convert(V1_0R8.Setup.Enums.InspectionType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R8.Setup.Enums.InspectionType, V1_0R9.Setup.Enums.InspectionType>()
                   .AutomaticFill()
                   .BuildBidirectionalDictionary()
                   .Convert(setup);
        }

        /// <summary>
        /// Projects the axis assignments in order, and null entries stay null.
        /// </summary>
        public static List<InspectionEncoderSetup> Convert(List<V1_0R8.Setup.InspectionEncoderSetup> setup)
        {
            if (setup == null) return null;

            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// Axis is mapped and EncoderIdentifier is copied, so each scan axis stays bound to the
        /// same encoder.
        /// </summary>
        public static InspectionEncoderSetup Convert(V1_0R8.Setup.InspectionEncoderSetup setup)
        {
            if (setup == null) return null;

            return new InspectionEncoderSetup
                   {
                       Axis = Convert(setup.Axis),
                       EncoderIdentifier = setup.EncoderIdentifier
                   };
        }

        /// <summary>
        /// Maps the encoder axis with a dictionary built for this call.
        /// </summary>
        public static EncoderAxis Convert(V1_0R8.Setup.Enums.EncoderAxis setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R8.Setup.Enums.EncoderAxis, V1_0R9.Setup.Enums.EncoderAxis>()
                   .AutomaticFill()
                   .BuildBidirectionalDictionary()
                   .Convert(setup);
        }

        /// <summary>
        /// ScanStart, ScanEnd and ScanResolution are plain values copied as they are, with no
        /// nested objects to convert.
        /// </summary>
        public static DataAreaSetup Convert(V1_0R8.Setup.DataAreaSetup setup)
        {
            if (setup == null) return null;

            return new DataAreaSetup
                   {
                       ScanStart = setup.ScanStart,
                       ScanEnd = setup.ScanEnd,
                       ScanResolution = setup.ScanResolution
                   };
        }

        /// <summary>
        /// Only wraps the per-group output list. A null list stays null.
        /// </summary>
        public static OutputSetup Convert(V1_0R8.Setup.Outputs.OutputSetup setup)
        {
            if (setup == null) return null;

            return new OutputSetup
                   {
                       ContextGroupOutputSetups = Convert(setup.ContextGroupOutputSetups)
                   };
        }

        /// <summary>
        /// Projects the group outputs in order, through the group output overload.
        /// </summary>
        public static List<ContextGroupOutputSetup> Convert(List<V1_0R8.Setup.Outputs.ContextGroupOutputSetup> setup)
        {
            if (setup == null) return null;

            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// ID and WedgeDelay are copied, and the nested context outputs go through their list
        /// overload.
        /// </summary>
        public static ContextGroupOutputSetup Convert(V1_0R8.Setup.Outputs.ContextGroupOutputSetup setup)
        {
            if (setup == null) return null;

            return new ContextGroupOutputSetup
                   {
                       ContextOutputSetups = Convert(setup.ContextOutputSetups),
                       ID                  = setup.ID,
                       WedgeDelay          = setup.WedgeDelay
                   };
        }

        /// <summary>
        /// Projects the context outputs in order, and null entries stay null.
        /// </summary>
        public static List<ContextOutputSetup> Convert(List<V1_0R8.Setup.Outputs.ContextOutputSetup> setup)
        {
            if (setup == null) return null;

            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// The emitter and receiver element lists both use the element output list overload.
        /// Requested and programmed A-scan start and range are kept as two separate pairs, and
        /// neither is derived from the other here. BeamDelay is copied.
        /// </summary>
        public static ContextOutputSetup Convert(V1_0R8.Setup.Outputs.ContextOutputSetup setup)
        {
            if (setup == null) return null;

            return new ContextOutputSetup
                   {
                       GateOutputSetups           = Convert(setup.GateOutputSetups),
                       EmitterElementOutputSetups = Convert(setup.EmitterElementOutputSetups),
                       ReceiverElementOutputSetups= Convert(setup.ReceiverElementOutputSetups),
                       ID                         = setup.ID,
                       RequestedAScanStart        = setup.RequestedAScanStart,
                       RequestedAScanRange        = setup.RequestedAScanRange,
                       ProgrammedAScanStart       = setup.ProgrammedAScanStart,
                       ProgrammedAScanRange       = setup.ProgrammedAScanRange,
                       BeamDelay                  = setup.BeamDelay
                   };
        }

        /// <summary>
        /// Projects gate outputs in order, and null entries stay null.
        /// </summary>
        public static List<GateOutputSetup> Convert(List<V1_0R8.Setup.Outputs.GateOutputSetup> setup)
        {
            if (setup == null) return null;

            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// GateConfiguration goes through the enum overload that matches its declared type. ID,
        /// GateEnabled, GateStart, GateRange and Threshold are copied as they are.
        /// </summary>
        public static GateOutputSetup Convert(V1_0R8.Setup.Outputs.GateOutputSetup setup)
        {
            if (setup == null) return null;

            return new GateOutputSetup
                   {
                       ID            = setup.ID,
                       GateEnabled   = setup.GateEnabled,
                       GateConfiguration = Convert(setup.GateConfiguration),
                       GateStart     = setup.GateStart,
                       GateRange     = setup.GateRange,
                       Threshold     = setup.Threshold
                   };
        }

        /// <summary>
        /// Serves both the emitter and receiver element lists of a context output.
        /// </summary>
        public static List<ElementOutputSetup> Convert(List<V1_0R8.Setup.Outputs.ElementOutputSetup> setup)
        {
            if (setup == null) return null;

            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// Delay, Index and State are copied for each element.
        /// </summary>
        public static ElementOutputSetup Convert(V1_0R8.Setup.Outputs.ElementOutputSetup setup)
        {
            if (setup == null) return null;

            return new ElementOutputSetup
                   {
                       Delay = setup.Delay,
                       Index = setup.Index,
                       State = setup.State
                   };
        }

        /// <summary>
        /// Maps the data storage type with a dictionary built for this call.
        /// </summary>
        public static V1_0R9.Setup.Enums.DataStorageType Convert(V1_0R8.Setup.Enums.DataStorageType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R8.Setup.Enums.DataStorageType, V1_0R9.Setup.Enums.DataStorageType>()
                   .AutomaticFill()
                   .BuildBidirectionalDictionary()
                   .Convert(setup);
        }

        /// <summary>
        /// Major, Minor and Build are copied as they are. Only the nested BuildType enum is mapped,
        /// so the numeric parts of the version stay identical after conversion.
        /// </summary>
        public static V1_0R9.Setup.Version Convert(V1_0R8.Setup.Version setup)
        {
            if (setup == null) return null;

            return new V1_0R9.Setup.Version
                   {
                       Major = setup.Major,
                       Minor = setup.Minor,
                       Type = Convert(setup.Type),
                       Build = setup.Build
                   };
        }

        /// <summary>
        /// Maps the BuildType enum nested in Version. Its type arguments name the nested types
        /// explicitly, so it does not clash with the other Convert overloads.
        /// </summary>
        public static V1_0R9.Setup.Version.BuildType Convert(V1_0R8.Setup.Version.BuildType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R8.Setup.Version.BuildType, V1_0R9.Setup.Version.BuildType>()
                   .AutomaticFill()
                   .BuildBidirectionalDictionary()
                   .Convert(setup);
        }
    }
}
