/*
 * Converts a whole V1_0R4 setup tree into the matching V1_0R5 tree, building new V1_0R5 objects
 * and only reading the input. The top-level Convert walks from the business setup down through
 * technologies, connectors, probes, context groups, specimen, mechanics and outputs. Each property
 * goes to the Convert overload whose parameter type matches the property's static type. Reference
 * objects map null to null, lists are converted item by item in order, and enum values go through
 * a BaseUtil.Net bidirectional enum dictionary that is rebuilt on every call. The class keeps no
 * state, so any overload can be called alone and in any order.
 */
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net;
using BusinessSetupHistory.V1_0R4.Setup;
using BusinessSetupHistory.V1_0R4.Setup.Alarm;
using BusinessSetupHistory.V1_0R4.Setup.Calibration;
using BusinessSetupHistory.V1_0R4.Setup.Conventional;
using BusinessSetupHistory.V1_0R4.Setup.Enums;
using BusinessSetupHistory.V1_0R4.Setup.FocalLaws;
using BusinessSetupHistory.V1_0R4.Setup.Outputs;
using BusinessSetupHistory.V1_0R4.Setup.PhasedArray;
using BusinessSetupHistory.V1_0R4.Setup.TotalFocusingMethod;
using AlarmConditionSetup = BusinessSetupHistory.V1_0R5.Setup.Alarm.AlarmConditionSetup;
using AlarmSetup = BusinessSetupHistory.V1_0R5.Setup.Alarm.AlarmSetup;
using BarSetup = BusinessSetupHistory.V1_0R5.Setup.BarSetup;
using BusinessSetup = BusinessSetupHistory.V1_0R5.Setup.BusinessSetup;
using CalibrationStateSetup = BusinessSetupHistory.V1_0R5.Setup.Calibration.CalibrationStateSetup;
using CompoundBeamFormationSetup = BusinessSetupHistory.V1_0R5.Setup.FocalLaws.CompoundBeamFormationSetup;
using ConventionalBeamSetup = BusinessSetupHistory.V1_0R5.Setup.Conventional.ConventionalBeamSetup;
using ConventionalConnectorSetup = BusinessSetupHistory.V1_0R5.Setup.Conventional.ConventionalConnectorSetup;
using ConventionalProbeSetup = BusinessSetupHistory.V1_0R5.Setup.Conventional.ConventionalProbeSetup;
using ConventionalRectangularElementSetup = BusinessSetupHistory.V1_0R5.Setup.Conventional.ConventionalRectangularElementSetup;
using ConventionalRoundElementSetup = BusinessSetupHistory.V1_0R5.Setup.Conventional.ConventionalRoundElementSetup;
using ConventionalTechnologySetup = BusinessSetupHistory.V1_0R5.Setup.Conventional.ConventionalTechnologySetup;
using ConventionalTransducerSetup = BusinessSetupHistory.V1_0R5.Setup.Conventional.ConventionalTransducerSetup;
using ConventionalWedgeOffsetSetup = BusinessSetupHistory.V1_0R5.Setup.Conventional.ConventionalWedgeOffsetSetup;
using ConventionalWedgeSetup = BusinessSetupHistory.V1_0R5.Setup.Conventional.ConventionalWedgeSetup;
using CounterboreSetup = BusinessSetupHistory.V1_0R5.Setup.CounterboreSetup;
using ContextGroupSetup = BusinessSetupHistory.V1_0R5.Setup.ContextGroupSetup;
using ContextSetup = BusinessSetupHistory.V1_0R5.Setup.ContextSetup;
using DataAreaSetup = BusinessSetupHistory.V1_0R5.Setup.DataAreaSetup;
using EncoderSetup = BusinessSetupHistory.V1_0R5.Setup.EncoderSetup;
using FilterSetup = BusinessSetupHistory.V1_0R5.Setup.FilterSetup;
using FocusingDepthType = BusinessSetupHistory.V1_0R5.Setup.Enums.FocusingDepthType;
using FullMatrixCaptureTechnologySetup = BusinessSetupHistory.V1_0R5.Setup.TotalFocusingMethod.FullMatrixCaptureTechnologySetup;
using FullMatrixCaptureSettingsSetup = BusinessSetupHistory.V1_0R5.Setup.TotalFocusingMethod.FullMatrixCaptureSettingsSetup;
using FilterType = BusinessSetupHistory.V1_0R5.Setup.Enums.FilterType;
using Version = BusinessSetupHistory.V1_0R5.Setup.Version;
using GateConditionSetup = BusinessSetupHistory.V1_0R5.Setup.Alarm.GateConditionSetup;
using GateEventType = BusinessSetupHistory.V1_0R5.Setup.Enums.GateEventType;
using GateSetup = BusinessSetupHistory.V1_0R5.Setup.GateSetup;
using InspectionEncoderSetup = BusinessSetupHistory.V1_0R5.Setup.InspectionEncoderSetup;
using LinearBeamFormationSetup = BusinessSetupHistory.V1_0R5.Setup.FocalLaws.LinearBeamFormationSetup;
using MaterialSetup = BusinessSetupHistory.V1_0R5.Setup.MaterialSetup;
using MechanicalSetup = BusinessSetupHistory.V1_0R5.Setup.MechanicalSetup;
using PartType = BusinessSetupHistory.V1_0R5.Setup.Enums.PartType;
using PhasedArrayAdapterSetup = BusinessSetupHistory.V1_0R5.Setup.PhasedArray.PhasedArrayAdapterSetup;
using PhasedArrayAxisLayoutSetup = BusinessSetupHistory.V1_0R5.Setup.PhasedArray.PhasedArrayAxisLayoutSetup;
using PhasedArrayConnectorSetup = BusinessSetupHistory.V1_0R5.Setup.PhasedArray.PhasedArrayConnectorSetup;
using PhasedArrayDualWedgeSetup = BusinessSetupHistory.V1_0R5.Setup.PhasedArray.PhasedArrayDualWedgeSetup;
using PhasedArrayElementSetup = BusinessSetupHistory.V1_0R5.Setup.PhasedArray.PhasedArrayElementSetup;
using PhasedArrayProbeSetup = BusinessSetupHistory.V1_0R5.Setup.PhasedArray.PhasedArrayProbeSetup;
using PhasedArrayTechnologySetup = BusinessSetupHistory.V1_0R5.Setup.PhasedArray.PhasedArrayTechnologySetup;
using PhasedArrayWedgeOffsetSetup = BusinessSetupHistory.V1_0R5.Setup.PhasedArray.PhasedArrayWedgeOffsetSetup;
using PhasedArrayWedgeSetup = BusinessSetupHistory.V1_0R5.Setup.PhasedArray.PhasedArrayWedgeSetup;
using PipeSetup = BusinessSetupHistory.V1_0R5.Setup.PipeSetup;
using PlateSetup = BusinessSetupHistory.V1_0R5.Setup.PlateSetup;
using ProbeType = BusinessSetupHistory.V1_0R5.Setup.Enums.ProbeType;
using ProbeOrientation = BusinessSetupHistory.V1_0R5.Setup.Enums.ProbeOrientation;
using ProbePositioningSetup = BusinessSetupHistory.V1_0R5.Setup.ProbePositioningSetup;
using PhasedArrayProbeType = BusinessSetupHistory.V1_0R5.Setup.Enums.PhasedArrayProbeType;
using PhasedArrayTransducerSetup = BusinessSetupHistory.V1_0R5.Setup.PhasedArray.PhasedArrayTransducerSetup;
using SectorialBeamFormationSetup = BusinessSetupHistory.V1_0R5.Setup.FocalLaws.SectorialBeamFormationSetup;
using SoundVelocitySetup = BusinessSetupHistory.V1_0R5.Setup.SoundVelocitySetup;
using SensitivityCalibrationSetup = BusinessSetupHistory.V1_0R5.Setup.Calibration.SensitivityCalibrationSetup;
using SpecimenSetup = BusinessSetupHistory.V1_0R5.Setup.SpecimenSetup;
using SumGainMode = BusinessSetupHistory.V1_0R5.Setup.Enums.SumGainMode;
using Technology = BusinessSetupHistory.V1_0R5.Setup.Enums.Technology;
using ThicknessConditionSetup = BusinessSetupHistory.V1_0R5.Setup.Alarm.ThicknessConditionSetup;
using TimeCorrectedGainCurveSetup = BusinessSetupHistory.V1_0R5.Setup.TimeCorrectedGainCurveSetup;
using TimeCorrectedGainCalibrationSetup = BusinessSetupHistory.V1_0R5.Setup.Calibration.TimeCorrectedGainCalibrationSetup;
using TimeCorrectedGainPointSetup = BusinessSetupHistory.V1_0R5.Setup.TimeCorrectedGainPointSetup;
using TotalFocusingMethodComputationZoneSetup = BusinessSetupHistory.V1_0R5.Setup.TotalFocusingMethod.TotalFocusingMethodComputationZoneSetup;
using TotalFocusingMethodContextGroupSetups = BusinessSetupHistory.V1_0R5.Setup.TotalFocusingMethod.TotalFocusingMethodContextGroupSetups;
using TotalFocusingMethodContextSetup = BusinessSetupHistory.V1_0R5.Setup.TotalFocusingMethod.TotalFocusingMethodContextSetup;
using RectificationType = BusinessSetupHistory.V1_0R5.Setup.Enums.RectificationType;
using TransceiverMode = BusinessSetupHistory.V1_0R5.Setup.Enums.TransceiverMode;
using OutputSetup = BusinessSetupHistory.V1_0R5.Setup.Outputs.OutputSetup;
using ContextGroupOutputSetup = BusinessSetupHistory.V1_0R5.Setup.Outputs.ContextGroupOutputSetup;
using ContextOutputSetup = BusinessSetupHistory.V1_0R5.Setup.Outputs.ContextOutputSetup;
using ElementOutputSetup = BusinessSetupHistory.V1_0R5.Setup.Outputs.ElementOutputSetup;
using GateOutputSetup = BusinessSetupHistory.V1_0R5.Setup.Outputs.GateOutputSetup;
using VelocityCalibrationSetup = BusinessSetupHistory.V1_0R5.Setup.Calibration.VelocityCalibrationSetup;
using WedgeDelayCalibrationSetup = BusinessSetupHistory.V1_0R5.Setup.Calibration.WedgeDelayCalibrationSetup;
using WaveType = BusinessSetupHistory.V1_0R5.Setup.Enums.WaveType;
using WeldSectionSetup = BusinessSetupHistory.V1_0R5.Setup.WeldSectionSetup;
using WeldSetup = BusinessSetupHistory.V1_0R5.Setup.WeldSetup;

namespace BusinessSetupHistory.V1_0R5
{
    /// <summary>
    /// Every member is an overload of the single name Convert, chosen by the compiler from the
    /// argument's static type. Adding a V1_0R4 type to the tree needs a matching overload here, or
    /// the initializer that passes that property will not compile.
    /// </summary>
    internal static class OldSetupConverter
    {
        /// <summary>
        /// Entry point for a whole setup. Each top-level part is converted by its own overload, so
        /// a null part in the source stays null in the result and does not affect the other parts.
        /// No step in this class catches exceptions, so a failure in any nested conversion ends the
        /// whole call.
        /// </summary>
        public static BusinessSetup Convert(V1_0R4.Setup.BusinessSetup setup)
        {
            // A null root gives null, not an empty V1_0R5 setup, so callers must check the result.
            if (setup == null)
                return null;
            // Initializer members run in the order written, but no overload reads or writes shared
            // state, so reordering them would not change the result.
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
        /// Thin wrapper: the connector list overload below does the per-item work, and a null list
        /// stays null.
        /// </summary>
        public static ConventionalTechnologySetup Convert(V1_0R4.Setup.Conventional.ConventionalTechnologySetup setup)
        {
            if (setup == null)
                return null;
            return new ConventionalTechnologySetup
                {
                    Connectors = Convert(setup.Connectors)
                };
        }

        /// <summary>
        /// Order and count are kept. A source list of three connectors with a null in the middle
        /// gives a new three-item list whose middle entry is null, because the single-item overload
        /// returns null for it. An empty source list gives a new empty list, not null.
        /// </summary>
        public static List<ConventionalConnectorSetup> Convert(List<V1_0R4.Setup.Conventional.ConventionalConnectorSetup> setup)
        {
            if (setup == null)
                return null;
            // The method group Convert binds to the single-connector overload through the element
            // type, so this line does not recurse into the list overload.
            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// Each call creates a new object. If ProbePulser and ProbeReceiver point to the same
        /// source probe, the result holds two separate but equal probe objects, so shared
        /// references are not preserved. Identifier and the index and voltage values are copied
        /// unchanged, so values that match by identifier elsewhere, such as ConnectorIdentifier
        /// fields, still match after conversion.
        /// </summary>
        public static ConventionalConnectorSetup Convert(V1_0R4.Setup.Conventional.ConventionalConnectorSetup setup)
        {
            if (setup == null)
                return null;
            return new ConventionalConnectorSetup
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
        /// Pulser and Wedge each go through their own overload and ProbeType through the enum
        /// mapping. IsIntegratedWedge is copied as is, so the result can hold both a wedge object
        /// and a set integrated flag, exactly as the source did.
        /// </summary>
        public static ConventionalProbeSetup Convert(V1_0R4.Setup.Conventional.ConventionalProbeSetup setup)
        {
            if (setup == null)
                return null;
            return new ConventionalProbeSetup
                {
                    Pulser = Convert(setup.Pulser),
                    Wedge = Convert(setup.Wedge),
                    ProbeType = Convert(setup.ProbeType),
                    IsIntegratedWedge = setup.IsIntegratedWedge
                };
        }

        /// <summary>
        /// Model, series and serial text and the frequency pass through unchanged. Both element
        /// shapes are converted, and whichever of them is null in the source stays null.
        /// </summary>
        public static ConventionalTransducerSetup Convert(V1_0R4.Setup.Conventional.ConventionalTransducerSetup setup)
        {
            if (setup == null)
                return null;
            return new ConventionalTransducerSetup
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
        /// Plain copy of the two rectangle sizes, with no unit change or range check.
        /// </summary>
        public static ConventionalRectangularElementSetup Convert(V1_0R4.Setup.Conventional.ConventionalRectangularElementSetup setup)
        {
            if (setup == null)
                return null;
            return new ConventionalRectangularElementSetup
                {
                    Length = setup.Length,
                    Width = setup.Width
                };
        }

        /// <summary>
        /// Same pattern for a round element, where only the diameter is carried over.
        /// </summary>
        public static ConventionalRoundElementSetup Convert(V1_0R4.Setup.Conventional.ConventionalRoundElementSetup setup)
        {
            if (setup == null)
                return null;
            return new ConventionalRoundElementSetup
                {
                    Diameter = setup.Diameter
                };
        }

        /// <summary>
        /// All numeric wedge values cross over unchanged. Only WaveType is remapped through the
        /// enum dictionary, and Offset becomes a new conventional offset object, or null when the
        /// source has none.
        /// </summary>
        public static ConventionalWedgeSetup Convert(V1_0R4.Setup.Conventional.ConventionalWedgeSetup setup)
        {
            if (setup == null)
                return null;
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
                    Inset = setup.Inset
                };
        }

        /// <summary>
        /// The builder and its dictionary are created on each call and nothing is cached, so
        /// converting a list of wave types builds one dictionary per item. AutomaticFill is the
        /// only filling step used. How an old value finds its new counterpart, and what happens
        /// when none exists, is decided inside BaseUtil.Net, not in this class.
        /// </summary>
        public static WaveType Convert(V1_0R4.Setup.Enums.WaveType setup)
        {
            // Only the old-to-new direction of the bidirectional dictionary is used, here and in
            // every other enum overload of this class.
            return new BidirectionalEnumDictionaryBuilder<V1_0R4.Setup.Enums.WaveType, WaveType>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        /// <summary>
        /// The three offset values are copied without change. A null offset leaves the wedge's
        /// Offset null.
        /// </summary>
        public static ConventionalWedgeOffsetSetup Convert(V1_0R4.Setup.Conventional.ConventionalWedgeOffsetSetup setup)
        {
            if (setup == null)
                return null;
            return new ConventionalWedgeOffsetSetup
                {
                    Primary = setup.Primary,
                    Secondary = setup.Secondary,
                    Tertiary = setup.Tertiary
                };
        }

        /// <summary>
        /// Same per-call dictionary pattern as the wave type mapping, here for the conventional
        /// probe type.
        /// </summary>
        public static ProbeType Convert(V1_0R4.Setup.Enums.ProbeType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R4.Setup.Enums.ProbeType, ProbeType>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        /// <summary>
        /// Mirrors the conventional technology wrapper, but for phased array connectors.
        /// </summary>
        public static PhasedArrayTechnologySetup Convert(V1_0R4.Setup.PhasedArray.PhasedArrayTechnologySetup setup)
        {
            if (setup == null)
                return null;
            return new PhasedArrayTechnologySetup
                {
                    Connectors = Convert(setup.Connectors)
                };
        }

        /// <summary>
        /// Same list rules as for conventional connectors. Order, count and null entries are kept,
        /// and an empty list stays empty.
        /// </summary>
        public static List<PhasedArrayConnectorSetup> Convert(List<V1_0R4.Setup.PhasedArray.PhasedArrayConnectorSetup> setup)
        {
            if (setup == null)
                return null;
            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// Probe and Adapter are converted in full, and PulseSafety, PulserVoltage and
        /// ElementOffset are copied unchanged. Identifier passes through as a value, so identifier
        /// links elsewhere keep matching.
        /// </summary>
        public static PhasedArrayConnectorSetup Convert(V1_0R4.Setup.PhasedArray.PhasedArrayConnectorSetup setup)
        {
            if (setup == null)
                return null;
            return new PhasedArrayConnectorSetup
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
        /// Pulser and Receiver both use the transducer overload, and Wedge and DualWedge each have
        /// their own. Every nested overload checks for null, so a probe carrying only one wedge
        /// kind converts with the other left null.
        /// </summary>
        public static PhasedArrayProbeSetup Convert(V1_0R4.Setup.PhasedArray.PhasedArrayProbeSetup setup)
        {
            if (setup == null)
                return null;
            return new PhasedArrayProbeSetup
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
        /// Enum remap for the phased array probe type, with the dictionary rebuilt per call like
        /// the others.
        /// </summary>
        public static PhasedArrayProbeType Convert(V1_0R4.Setup.Enums.PhasedArrayProbeType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R4.Setup.Enums.PhasedArrayProbeType, PhasedArrayProbeType>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        /// <summary>
        /// ProgrammationDate, Elevation and Housing are assigned directly, with no Convert step.
        /// The two axes each become new layout objects, and the element list is converted item by
        /// item.
        /// </summary>
        public static PhasedArrayTransducerSetup Convert(V1_0R4.Setup.PhasedArray.PhasedArrayTransducerSetup setup)
        {
            if (setup == null)
                return null;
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
                    Housing = setup.Housing
                };
        }

        /// <summary>
        /// The layout type is remapped. Casing length, gap, element length, quantity and reference
        /// point pass through. ElementQuantity is not compared with the length of the transducer's
        /// element list, so any mismatch in the source carries over.
        /// </summary>
        public static PhasedArrayAxisLayoutSetup Convert(V1_0R4.Setup.PhasedArray.PhasedArrayAxisLayoutSetup setup)
        {
            if (setup == null)
                return null;
            return new PhasedArrayAxisLayoutSetup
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
        /// The return type is written with its full namespace because no alias at the top covers
        /// it. Behaviour is the same per-call dictionary mapping as the other enums.
        /// </summary>
        public static BusinessSetupHistory.V1_0R5.Setup.Enums.PhasedArrayAxisLayoutType Convert(V1_0R4.Setup.Enums.PhasedArrayAxisLayoutType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R4.Setup.Enums.PhasedArrayAxisLayoutType, BusinessSetupHistory.V1_0R5.Setup.Enums.PhasedArrayAxisLayoutType>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        /// <summary>
        /// Order is kept, so each element keeps its list position. Its Number and its PrimaryIndex
        /// and SecondaryIndex values also travel with it.
        /// </summary>
        public static List<PhasedArrayElementSetup> Convert(List<V1_0R4.Setup.PhasedArray.PhasedArrayElementSetup> setup)
        {
            if (setup == null)
                return null;
            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// Unlike the other overloads, this guard compares with the default of the source type
        /// instead of with null. For a class type, default is null, so the check then acts like the
        /// others.
        /// </summary>
        public static PhasedArrayElementSetup Convert(V1_0R4.Setup.PhasedArray.PhasedArrayElementSetup setup)
        {
            if (setup == default(V1_0R4.Setup.PhasedArray.PhasedArrayElementSetup))
                return null;
            return new PhasedArrayElementSetup
                {
                    Enabled = setup.Enabled,
                    Number = setup.Number,
                    PrimaryIndex = setup.PrimaryIndex,
                    SecondaryIndex = setup.SecondaryIndex
                };
        }

        /// <summary>
        /// Offset goes to the phased array offset overload rather than the conventional one,
        /// because the property's declared type picks it. PocketDepth, Velocity and the sizes are
        /// copied as they are.
        /// </summary>
        public static PhasedArrayWedgeSetup Convert(V1_0R4.Setup.PhasedArray.PhasedArrayWedgeSetup setup)
        {
            if (setup == null)
                return null;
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
                    Offset = Convert(setup.Offset)
                };
        }

        /// <summary>
        /// Same three-axis copy as the conventional offset, but producing the phased array offset
        /// type.
        /// </summary>
        public static PhasedArrayWedgeOffsetSetup Convert(V1_0R4.Setup.PhasedArray.PhasedArrayWedgeOffsetSetup setup)
        {
            if (setup == null)
                return null;
            return new PhasedArrayWedgeOffsetSetup
                {
                    Primary = setup.Primary,
                    Secondary = setup.Secondary,
                    Tertiary = setup.Tertiary
                };
        }

        /// <summary>
        /// Damping, every angle, every size and TransducerSeparation are copied unchanged. Only
        /// Offset needs a nested conversion, and it reuses the phased array offset overload.
        /// </summary>
        public static PhasedArrayDualWedgeSetup Convert(V1_0R4.Setup.PhasedArray.PhasedArrayDualWedgeSetup setup)
        {
            if (setup == null)
                return null;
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
                    Offset = Convert(setup.Offset)
                };
        }

        /// <summary>
        /// Probe orientation remapped through a dictionary built on each call.
        /// </summary>
        public static ProbeOrientation Convert(V1_0R4.Setup.Enums.ProbeOrientation setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R4.Setup.Enums.ProbeOrientation, ProbeOrientation>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        /// <summary>
        /// The adapter holds both kinds of connector list and reuses the two list overloads above.
        /// A connector reached through an adapter is therefore converted by the same rules as a
        /// top-level one, including its own Probe and Adapter.
        /// </summary>
        public static PhasedArrayAdapterSetup Convert(V1_0R4.Setup.PhasedArray.PhasedArrayAdapterSetup setup)
        {
            if (setup == null)
                return null;
            return new PhasedArrayAdapterSetup
                {
                    Model = setup.Model,
                    PhasedArrayConnectorSetups = Convert(setup.PhasedArrayConnectorSetups),
                    ConventionalConnectorSetups = Convert(setup.ConventionalConnectorSetups)
                };
        }

        /// <summary>
        /// Settings and context groups are converted independently. A group refers to its settings
        /// only through FullMatrixCaptureSettingsIdentifier, which is copied as a value, so the
        /// link holds by value rather than by object.
        /// </summary>
        public static FullMatrixCaptureTechnologySetup Convert(V1_0R4.Setup.TotalFocusingMethod.FullMatrixCaptureTechnologySetup setup)
        {
            if (setup == null)
                return null;
            return new FullMatrixCaptureTechnologySetup
                {
                    SettingsSetups = Convert(setup.SettingsSetups),
                    ContextGroupSetups = Convert(setup.ContextGroupSetups)
                };
        }

        /// <summary>
        /// Standard list conversion: null stays null, empty stays empty, and order and null entries
        /// are kept.
        /// </summary>
        public static List<FullMatrixCaptureSettingsSetup> Convert(List<V1_0R4.Setup.TotalFocusingMethod.FullMatrixCaptureSettingsSetup> setup)
        {
            if (setup == null)
                return null;
            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// Pulsers and Receivers are assigned directly, without any per-item conversion. Gain,
        /// pulse width and frequency values pass through unchanged.
        /// </summary>
        public static FullMatrixCaptureSettingsSetup Convert(V1_0R4.Setup.TotalFocusingMethod.FullMatrixCaptureSettingsSetup setup)
        {
            if (setup == null)
                return null;
            return new FullMatrixCaptureSettingsSetup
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
        /// Same list rules as the other list overloads, applied to total focusing method context
        /// groups.
        /// </summary>
        public static List<TotalFocusingMethodContextGroupSetups> Convert(List<V1_0R4.Setup.TotalFocusingMethod.TotalFocusingMethodContextGroupSetups> setup)
        {
            if (setup == null)
                return null;
            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// Most fields are copied or go through an overload. HasAReferenceGain and ReferenceGain
        /// are not read from the source: every converted group gets false and 0. Transmission and
        /// reception wave types are each converted as whole lists, keeping order.
        /// </summary>
        public static TotalFocusingMethodContextGroupSetups Convert(V1_0R4.Setup.TotalFocusingMethod.TotalFocusingMethodContextGroupSetups setup)
        {
            if (setup == null)
                return null;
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
                    HasAReferenceGain = false,
                    ReferenceGain = 0,
                    SoundVelocities = Convert(setup.SoundVelocities),
                    ScattererAngle = setup.ScattererAngle,
                    IsScattererDirectional = setup.IsScattererDirectional
                };
        }

        /// <summary>
        /// Null stays null and empty stays empty, with the order of contexts unchanged.
        /// </summary>
        public static List<TotalFocusingMethodContextSetup> Convert(List<V1_0R4.Setup.TotalFocusingMethod.TotalFocusingMethodContextSetup> setup)
        {
            if (setup == null)
                return null;
            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// The depth interval bounds and the gain offset are copied without checking that the
        /// minimum is at most the maximum.
        /// </summary>
        public static TotalFocusingMethodContextSetup Convert(V1_0R4.Setup.TotalFocusingMethod.TotalFocusingMethodContextSetup setup)
        {
            if (setup == null)
                return null;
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
        /// Nine interval values are copied one to one. The member ScanoffsetIntervalMax is spelled
        /// the same way on both sides. Nothing checks that min is at most max or that a step is
        /// non-zero, so a zero step in the source reaches the V1_0R5 zone unchanged.
        /// </summary>
        public static TotalFocusingMethodComputationZoneSetup Convert(V1_0R4.Setup.TotalFocusingMethod.TotalFocusingMethodComputationZoneSetup setup)
        {
            if (setup == null)
                return null;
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
        /// Rectification type remap, also used by ContextGroupSetup.
        /// </summary>
        public static RectificationType Convert(V1_0R4.Setup.Enums.RectificationType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R4.Setup.Enums.RectificationType, RectificationType>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        /// <summary>
        /// Each wave type goes through the single-value overload, so a list of two values builds
        /// two separate dictionaries. A null list gives null, and an empty list gives an empty
        /// list.
        /// </summary>
        public static List<WaveType> Convert(List<V1_0R4.Setup.Enums.WaveType> setup)
        {
            if (setup == null)
                return null;
            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// Inside namespace BusinessSetupHistory.V1_0R5, the Setup.Enums prefix resolves to the
        /// V1_0R5 enums, while the parameter names V1_0R4 explicitly.
        /// </summary>
        public static Setup.Enums.TotalFocusingMethodInspectionTechnique Convert(V1_0R4.Setup.Enums.TotalFocusingMethodInspectionTechnique setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R4.Setup.Enums.TotalFocusingMethodInspectionTechnique, Setup.Enums.TotalFocusingMethodInspectionTechnique>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        /// <summary>
        /// Standard list rules for sound velocities: order kept, null items kept as null.
        /// </summary>
        public static List<SoundVelocitySetup> Convert(List<V1_0R4.Setup.SoundVelocitySetup> setup)
        {
            if (setup == null)
                return null;
            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// The wave type is remapped and TotalVelocity copied, so each velocity stays tied to the
        /// same wave kind after conversion.
        /// </summary>
        public static SoundVelocitySetup Convert(V1_0R4.Setup.SoundVelocitySetup setup)
        {
            if (setup == null)
                return null;
            return new SoundVelocitySetup
                {
                    WaveType = Convert(setup.WaveType),
                    TotalVelocity = setup.TotalVelocity
                };
        }

        /// <summary>
        /// Context groups keep their list order and count. A null group stays a null entry.
        /// </summary>
        public static List<ContextGroupSetup> Convert(List<V1_0R4.Setup.ContextGroupSetup> setup)
        {
            if (setup == null)
                return null;
            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// HasAReferenceGain and ReferenceGain get the same fixed false and 0 as the total focusing
        /// method groups. All four beam setups are converted whatever BeamFormationType says, so
        /// which beam object is non-null comes straight from the source and is not matched against
        /// the type here. GroupTechnology and ConnectorTechnology both use the Technology enum
        /// overload.
        /// </summary>
        public static ContextGroupSetup Convert(V1_0R4.Setup.ContextGroupSetup setup)
        {
            if (setup == null)
                return null;
            return new ContextGroupSetup
                {
                    ID = setup.ID,
                    Gain = setup.Gain,
                    HasAReferenceGain = false,
                    ReferenceGain = 0,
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
        /// The enum is named AscanExtraRangeType while the property feeding it is
        /// AScanExtraRangeType, and each name is used as written.
        /// </summary>
        public static BusinessSetupHistory.V1_0R5.Setup.Enums.AscanExtraRangeType Convert(V1_0R4.Setup.Enums.AscanExtraRangeType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R4.Setup.Enums.AscanExtraRangeType, BusinessSetupHistory.V1_0R5.Setup.Enums.AscanExtraRangeType>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }
        /// <summary>
        /// Transceiver mode remap for context groups, built per call.
        /// </summary>
        public static TransceiverMode Convert(V1_0R4.Setup.Enums.TransceiverMode setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R4.Setup.Enums.TransceiverMode, TransceiverMode>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        /// <summary>
        /// Only Type is remapped. The cutoffs, CenterFreq and HasTofdCustomization are copied, and
        /// there is no check that the lower cutoff is below the upper one.
        /// </summary>
        public static FilterSetup Convert(V1_0R4.Setup.FilterSetup setup)
        {
            if (setup == null)
                return null;
            return new FilterSetup
                {
                    Type = Convert(setup.Type),
                    LowerCutoffFrequency = setup.LowerCutoffFrequency,
                    UpperCutoffFrequency = setup.UpperCutoffFrequency,
                    CenterFreq = setup.CenterFreq,
                    HasTofdCustomization = setup.HasTofdCustomization
                };
        }

        /// <summary>
        /// Filter type remap with the usual per-call dictionary.
        /// </summary>
        public static FilterType Convert(V1_0R4.Setup.Enums.FilterType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R4.Setup.Enums.FilterType, FilterType>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        /// <summary>
        /// Shared by GroupTechnology and ConnectorTechnology, so both fields in one group use the
        /// same mapping.
        /// </summary>
        public static Technology Convert(V1_0R4.Setup.Enums.Technology setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R4.Setup.Enums.Technology, Technology>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        /// <summary>
        /// List rules as elsewhere: each context is converted in order, and null entries stay null.
        /// </summary>
        public static List<ContextSetup> Convert(List<V1_0R4.Setup.ContextSetup> setup)
        {
            if (setup == null)
                return null;
            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// Each context's gate list and time-corrected gain curve are converted in full.
        /// SumGainMode is remapped, and the remaining numeric offsets and angles pass through.
        /// </summary>
        public static ContextSetup Convert(V1_0R4.Setup.ContextSetup setup)
        {
            if (setup == null)
                return null;
            return new ContextSetup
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
        /// Gate lists keep order. A null gate stays null, and an empty list stays empty.
        /// </summary>
        public static List<GateSetup> Convert(List<V1_0R4.Setup.GateSetup> setup)
        {
            if (setup == null)
                return null;
            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// Four enum fields are remapped, and SynchronizationSourceGateId is copied as a value. A
        /// gate synchronized on another gate still names it by ID, but nothing checks that the ID
        /// exists or is unique.
        /// </summary>
        public static GateSetup Convert(V1_0R4.Setup.GateSetup setup)
        {
            if (setup == null)
                return null;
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
                    SynchronizationSourceGateId = setup.SynchronizationSourceGateId
                };
        }

        /// <summary>
        /// Non-nullable gate event mapping. The nullable form further down wraps this same mapping
        /// for nullable properties.
        /// </summary>
        public static GateEventType Convert(V1_0R4.Setup.Enums.GateEventType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R4.Setup.Enums.GateEventType, GateEventType>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        /// <summary>
        /// Peak type remap with a dictionary built per call.
        /// </summary>
        public static Setup.Enums.GatePeakType Convert(V1_0R4.Setup.Enums.GatePeakType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R4.Setup.Enums.GatePeakType, Setup.Enums.GatePeakType>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        /// <summary>
        /// Signal polarity remap with a dictionary built per call.
        /// </summary>
        public static Setup.Enums.GateSignalPolarity Convert(V1_0R4.Setup.Enums.GateSignalPolarity setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R4.Setup.Enums.GateSignalPolarity, Setup.Enums.GateSignalPolarity>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        /// <summary>
        /// Configuration type remap, used both by GateSetup and by GateOutputSetup.
        /// </summary>
        public static Setup.Enums.GateConfigurationType Convert(V1_0R4.Setup.Enums.GateConfigurationType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R4.Setup.Enums.GateConfigurationType, Setup.Enums.GateConfigurationType>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        /// <summary>
        /// Sum gain mode remap for contexts.
        /// </summary>
        public static SumGainMode Convert(V1_0R4.Setup.Enums.SumGainMode setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R4.Setup.Enums.SumGainMode, SumGainMode>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        /// <summary>
        /// TCGIndex and IsSynchro are copied, and the point list goes through the point list
        /// overload.
        /// </summary>
        public static TimeCorrectedGainCurveSetup Convert(V1_0R4.Setup.TimeCorrectedGainCurveSetup setup)
        {
            if (setup == null)
                return null;
            return new TimeCorrectedGainCurveSetup
                {
                    TCGIndex = setup.TCGIndex,
                    Points = Convert(setup.Points),
                    IsSynchro = setup.IsSynchro
                };
        }

        /// <summary>
        /// Points are neither sorted nor deduplicated. Points at times 3, 1 and 1 come out in that
        /// same order with both time-1 entries kept.
        /// </summary>
        public static List<TimeCorrectedGainPointSetup> Convert(List<V1_0R4.Setup.TimeCorrectedGainPointSetup> setup)
        {
            if (setup == null)
                return null;
            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// Each point is an independent time and gain copy, with no interpolation or range check.
        /// </summary>
        public static TimeCorrectedGainPointSetup Convert(V1_0R4.Setup.TimeCorrectedGainPointSetup setup)
        {
            if (setup == null)
                return null;
            return new TimeCorrectedGainPointSetup
                {
                    Time = setup.Time,
                    Gain = setup.Gain
                };
        }

        /// <summary>
        /// The refracted angle and both offsets are copied as they are.
        /// </summary>
        public static ConventionalBeamSetup Convert(V1_0R4.Setup.Conventional.ConventionalBeamSetup setup)
        {
            if (setup == null)
                return null;
            return new ConventionalBeamSetup
                {
                    RefractedAngle = setup.RefractedAngle,
                    PrimaryOffset = setup.PrimaryOffset,
                    SecondaryOffset = setup.SecondaryOffset
                };
        }

        /// <summary>
        /// First angle, last angle and step are copied as three numbers, and no beam list is
        /// expanded here. For example, 40, 70 and 1 stay 40, 70 and 1 rather than becoming 31
        /// beams.
        /// </summary>
        public static SectorialBeamFormationSetup Convert(V1_0R4.Setup.FocalLaws.SectorialBeamFormationSetup setup)
        {
            if (setup == null)
                return null;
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
        /// Shared by the sectorial, linear and compound beam setups.
        /// </summary>
        public static FocusingDepthType Convert(V1_0R4.Setup.Enums.FocusingDepthType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R4.Setup.Enums.FocusingDepthType, FocusingDepthType>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        /// <summary>
        /// Element range, aperture, step and angle are copied. There is no check that FirstElement
        /// is at most LastElement or within the probe's element count.
        /// </summary>
        public static LinearBeamFormationSetup Convert(V1_0R4.Setup.FocalLaws.LinearBeamFormationSetup setup)
        {
            if (setup == null)
                return null;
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
        /// Combines the element range of the linear form with the angle sweep of the sectorial
        /// form. All values are copied, and only FocusingDepthType is remapped.
        /// </summary>
        public static CompoundBeamFormationSetup Convert(V1_0R4.Setup.FocalLaws.CompoundBeamFormationSetup setup)
        {
            if (setup == null)
                return null;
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
        /// Beam formation type remap. It is not used to decide which beam setup is converted.
        /// </summary>
        public static Setup.Enums.BeamFormationType Convert(V1_0R4.Setup.Enums.BeamFormationType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R4.Setup.Enums.BeamFormationType, Setup.Enums.BeamFormationType>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        /// <summary>
        /// Pulse width type remap for context groups.
        /// </summary>
        public static Setup.Enums.PulseWidthType Convert(V1_0R4.Setup.Enums.PulseWidthType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R4.Setup.Enums.PulseWidthType, Setup.Enums.PulseWidthType>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        /// <summary>
        /// Each of the four calibration parts is checked for null and converted on its own, so a
        /// state with only some parts present keeps that shape.
        /// </summary>
        public static CalibrationStateSetup Convert(V1_0R4.Setup.Calibration.CalibrationStateSetup setup)
        {
            if (setup == null)
                return null;
            return new CalibrationStateSetup
                {
                    VelocityCalibration = Convert(setup.VelocityCalibration),
                    WedgeDelayCalibration = Convert(setup.WedgeDelayCalibration),
                    SensitivityCalibration = Convert(setup.SensitivityCalibration),
                    TimeCorrectedGainCalibration = Convert(setup.TimeCorrectedGainCalibration)
                };
        }

        /// <summary>
        /// Carries only the IsCalibrated flag across.
        /// </summary>
        public static VelocityCalibrationSetup Convert(V1_0R4.Setup.Calibration.VelocityCalibrationSetup setup)
        {
            if (setup == null)
                return null;
            return new VelocityCalibrationSetup
                {
                    IsCalibrated = setup.IsCalibrated
                };
        }

        /// <summary>
        /// Carries only the IsCalibrated flag across, like the velocity calibration.
        /// </summary>
        public static WedgeDelayCalibrationSetup Convert(V1_0R4.Setup.Calibration.WedgeDelayCalibrationSetup setup)
        {
            if (setup == null)
                return null;
            return new WedgeDelayCalibrationSetup
                {
                    IsCalibrated = setup.IsCalibrated
                };
        }

        /// <summary>
        /// Carries only the IsCalibrated flag across.
        /// </summary>
        public static SensitivityCalibrationSetup Convert(V1_0R4.Setup.Calibration.SensitivityCalibrationSetup setup)
        {
            if (setup == null)
                return null;
            return new SensitivityCalibrationSetup
                {
                    IsCalibrated = setup.IsCalibrated
                };
        }

        /// <summary>
        /// Carries only the IsCalibrated flag across.
        /// </summary>
        public static TimeCorrectedGainCalibrationSetup Convert(V1_0R4.Setup.Calibration.TimeCorrectedGainCalibrationSetup setup)
        {
            if (setup == null)
                return null;
            return new TimeCorrectedGainCalibrationSetup
                {
                    IsCalibrated = setup.IsCalibrated
                };
        }

        /// <summary>
        /// Alarm lists keep order and count, with null entries staying null.
        /// </summary>
        public static List<BusinessSetupHistory.V1_0R5.Setup.Alarm.AlarmSetup> Convert(List<V1_0R4.Setup.Alarm.AlarmSetup> setup)
        {
            if (setup == null)
                return null;
            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// SecondCondition and SecondOperator are converted even when SecondConditionEnabled is
        /// false, so a disabled second condition still carries its values. LedOutputs, AlarmOutputs
        /// and BuzzerOutput are assigned directly with no conversion step.
        /// </summary>
        public static BusinessSetupHistory.V1_0R5.Setup.Alarm.AlarmSetup Convert(V1_0R4.Setup.Alarm.AlarmSetup setup)
        {
            if (setup == null)
                return null;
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
        /// A condition holds a gate part and a thickness part. Both are converted, and either can
        /// be null in the result if it was null in the source.
        /// </summary>
        public static AlarmConditionSetup Convert(V1_0R4.Setup.Alarm.AlarmConditionSetup setup)
        {
            if (setup == null)
                return null;
            return new AlarmConditionSetup
                {
                    GateCondition = Convert(setup.GateCondition),
                    ThicknessCondition = Convert(setup.ThicknessCondition)
                };
        }

        /// <summary>
        /// GateID is copied as a value, so it still matches the gate's ID after conversion, and the
        /// two enums are remapped.
        /// </summary>
        public static GateConditionSetup Convert(V1_0R4.Setup.Alarm.GateConditionSetup setup)
        {
            if (setup == null)
                return null;
            return new GateConditionSetup
                {
                    GateID = setup.GateID,
                    SignalState = Convert(setup.SignalState),
                    LimitType = Convert(setup.LimitType)
                };
        }

        /// <summary>
        /// Gate signal state remap for alarm gate conditions.
        /// </summary>
        public static BusinessSetupHistory.V1_0R5.Setup.Enums.AlarmGateSignalState Convert(BusinessSetupHistory.V1_0R4.Setup.Enums.AlarmGateSignalState setup)
        {
            return new BidirectionalEnumDictionaryBuilder<BusinessSetupHistory.V1_0R4.Setup.Enums.AlarmGateSignalState, BusinessSetupHistory.V1_0R5.Setup.Enums.AlarmGateSignalState>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        /// <summary>
        /// Amplitude limit type remap. Thickness conditions use the separate thickness limit
        /// overload.
        /// </summary>
        public static BusinessSetupHistory.V1_0R5.Setup.Enums.AlarmAmplitudeLimitType Convert(V1_0R4.Setup.Enums.AlarmAmplitudeLimitType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R4.Setup.Enums.AlarmAmplitudeLimitType, BusinessSetupHistory.V1_0R5.Setup.Enums.AlarmAmplitudeLimitType>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        /// <summary>
        /// The two event types bind either to the nullable or the non-nullable gate event overload,
        /// depending on how the source properties are declared. Gate IDs and Limit are copied as
        /// values.
        /// </summary>
        public static ThicknessConditionSetup Convert(V1_0R4.Setup.Alarm.ThicknessConditionSetup setup)
        {
            if (setup == null)
                return null;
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
        /// A null input returns null without building a dictionary. Otherwise Value is unwrapped,
        /// mapped like the non-nullable overload, and the result is lifted back to a nullable
        /// value.
        /// </summary>
        public static GateEventType? Convert(V1_0R4.Setup.Enums.GateEventType? setup)
        {
            if (setup == null)
                return null;
            return new BidirectionalEnumDictionaryBuilder<V1_0R4.Setup.Enums.GateEventType, GateEventType>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup.Value);
        }

        /// <summary>
        /// Thickness limit type remap.
        /// </summary>
        public static BusinessSetupHistory.V1_0R5.Setup.Enums.AlarmThicknessLimitType Convert(BusinessSetupHistory.V1_0R4.Setup.Enums.AlarmThicknessLimitType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<BusinessSetupHistory.V1_0R4.Setup.Enums.AlarmThicknessLimitType, BusinessSetupHistory.V1_0R5.Setup.Enums.AlarmThicknessLimitType>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        /// <summary>
        /// Operator that joins the first and second alarm conditions, remapped per call.
        /// </summary>
        public static BusinessSetupHistory.V1_0R5.Setup.Enums.AlarmOperator Convert(BusinessSetupHistory.V1_0R4.Setup.Enums.AlarmOperator setup)
        {
            return new BidirectionalEnumDictionaryBuilder<BusinessSetupHistory.V1_0R4.Setup.Enums.AlarmOperator, BusinessSetupHistory.V1_0R5.Setup.Enums.AlarmOperator>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        /// <summary>
        /// Inspection technique for conventional context groups. The total focusing method groups
        /// use their own technique enum above.
        /// </summary>
        public static Setup.Enums.InspectionTechnique Convert(V1_0R4.Setup.Enums.InspectionTechnique setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R4.Setup.Enums.InspectionTechnique, Setup.Enums.InspectionTechnique>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        /// <summary>
        /// The plate, pipe and bar shapes are all converted whatever PartType says, so a source
        /// with several shapes set keeps all of them.
        /// </summary>
        public static SpecimenSetup Convert(V1_0R4.Setup.SpecimenSetup setup)
        {
            if (setup == null)
                return null;
            return new SpecimenSetup
                {
                    PartType = Convert(setup.PartType),
                    Plate = Convert(setup.Plate),
                    Pipe = Convert(setup.Pipe),
                    Bar = Convert(setup.Bar)
                };
        }

        /// <summary>
        /// Part type remap, which has no effect on which shapes are converted.
        /// </summary>
        public static PartType Convert(V1_0R4.Setup.Enums.PartType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R4.Setup.Enums.PartType, PartType>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        /// <summary>
        /// Material, weld and counterbores each go through their own overload. Thickness, length
        /// and width are copied.
        /// </summary>
        public static PlateSetup Convert(V1_0R4.Setup.PlateSetup setup)
        {
            if (setup == null)
                return null;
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
        /// Key, both wave velocities, density and both attenuation coefficients are copied without
        /// unit change, and the same overload serves plate, pipe, bar and weld.
        /// </summary>
        public static MaterialSetup Convert(V1_0R4.Setup.MaterialSetup setup)
        {
            if (setup == null)
                return null;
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
        /// The weld's Material is converted separately from the part's, so if the source shares one
        /// material object, the result holds two equal but distinct copies. Fill, HotPass,
        /// LandForCrossPenetration and Root each pick the section overload that matches their
        /// declared type.
        /// </summary>
        public static WeldSetup Convert(V1_0R4.Setup.WeldSetup setup)
        {
            if (setup == null)
                return null;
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
        /// Weld type remap with the usual per-call dictionary.
        /// </summary>
        public static BusinessSetupHistory.V1_0R5.Setup.Enums.WeldType Convert(BusinessSetupHistory.V1_0R4.Setup.Enums.WeldType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<BusinessSetupHistory.V1_0R4.Setup.Enums.WeldType, BusinessSetupHistory.V1_0R5.Setup.Enums.WeldType>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        /// <summary>
        /// Weld symmetry remap, also per call.
        /// </summary>
        public static BusinessSetupHistory.V1_0R5.Setup.Enums.WeldSymmetry Convert(BusinessSetupHistory.V1_0R4.Setup.Enums.WeldSymmetry setup)
        {
            return new BidirectionalEnumDictionaryBuilder<BusinessSetupHistory.V1_0R4.Setup.Enums.WeldSymmetry, BusinessSetupHistory.V1_0R5.Setup.Enums.WeldSymmetry>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        /// <summary>
        /// Angular section carrying Angle and Height. The type is written with its full namespace
        /// because no alias covers it.
        /// </summary>
        public static BusinessSetupHistory.V1_0R5.Setup.AngularWeldSectionSetup Convert(BusinessSetupHistory.V1_0R4.Setup.AngularWeldSectionSetup setup)
        {
            if (setup == null)
                return null;
            return new BusinessSetupHistory.V1_0R5.Setup.AngularWeldSectionSetup
                {
                    Angle = setup.Angle,
                    Height = setup.Height
                };
        }

        /// <summary>
        /// Plain section with only Height, chosen for weld parts declared as WeldSectionSetup.
        /// </summary>
        public static WeldSectionSetup Convert(V1_0R4.Setup.WeldSectionSetup setup)
        {
            if (setup == null)
                return null;
            return new WeldSectionSetup
                {
                    Height = setup.Height
                };
        }

        /// <summary>
        /// Counterbore lists are shared in form by plate and pipe. Order is kept and null entries
        /// stay null.
        /// </summary>
        public static List<CounterboreSetup> Convert(List<V1_0R4.Setup.CounterboreSetup> setup)
        {
            if (setup == null)
                return null;
            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// Type is remapped, and the three slope values are copied unchanged.
        /// </summary>
        public static CounterboreSetup Convert(V1_0R4.Setup.CounterboreSetup setup)
        {
            if (setup == null)
                return null;
            return new CounterboreSetup
                {
                    Type = Convert(setup.Type),
                    SlopeOffset = setup.SlopeOffset,
                    SlopeWidth = setup.SlopeWidth,
                    SlopeHeight = setup.SlopeHeight
                };
        }

        /// <summary>
        /// Counterbore type remap.
        /// </summary>
        public static BusinessSetupHistory.V1_0R5.Setup.Enums.CounterboreType Convert(BusinessSetupHistory.V1_0R4.Setup.Enums.CounterboreType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<BusinessSetupHistory.V1_0R4.Setup.Enums.CounterboreType, BusinessSetupHistory.V1_0R5.Setup.Enums.CounterboreType>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        /// <summary>
        /// InnerRadius and OuterRadius are copied without checking that the inner one is smaller,
        /// and AngularOpening passes through. Material, weld and counterbores use the same
        /// overloads as the plate.
        /// </summary>
        public static PipeSetup Convert(V1_0R4.Setup.PipeSetup setup)
        {
            if (setup == null)
                return null;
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
        /// Scan orientation remap, used by both pipe and bar.
        /// </summary>
        public static Setup.Enums.ScanOrientation Convert(V1_0R4.Setup.Enums.ScanOrientation setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R4.Setup.Enums.ScanOrientation, Setup.Enums.ScanOrientation>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        /// <summary>
        /// A bar has no weld or counterbores here. Only material, radius, length and scan
        /// orientation are carried.
        /// </summary>
        public static BarSetup Convert(V1_0R4.Setup.BarSetup setup)
        {
            if (setup == null)
                return null;
            return new BarSetup
                {
                    Material = Convert(setup.Material),
                    Radius = setup.Radius,
                    Length = setup.Length,
                    ScanOrientation = Convert(setup.ScanOrientation)
                };
        }

        /// <summary>
        /// The mechanical setup is split into four parts, each converted on its own. The three
        /// lists follow the usual null and order rules.
        /// </summary>
        public static MechanicalSetup Convert(V1_0R4.Setup.MechanicalSetup setup)
        {
            if (setup == null)
                return null;
            return new MechanicalSetup
                {
                    ProbePositioningSetups = Convert(setup.ProbePositioningSetups),
                    EncoderSetups = Convert(setup.EncoderSetups),
                    InspectionType = Convert(setup.InspectionType),
                    InspectionEncoderSetups = Convert(setup.InspectionEncoderSetups)
                };
        }

        /// <summary>
        /// Probe positions keep order. Null entries stay null.
        /// </summary>
        public static List<ProbePositioningSetup> Convert(List<V1_0R4.Setup.ProbePositioningSetup> setup)
        {
            if (setup == null)
                return null;
            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// ConnectorIdentifier ties a position to a connector's Identifier by value only.
        /// IsReceiver and the offsets and skew are copied.
        /// </summary>
        public static ProbePositioningSetup Convert(V1_0R4.Setup.ProbePositioningSetup setup)
        {
            if (setup == null)
                return null;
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
        /// Encoder lists keep order, and null entries stay null.
        /// </summary>
        public static List<EncoderSetup> Convert(List<V1_0R4.Setup.EncoderSetup> setup)
        {
            if (setup == null)
                return null;
            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// Three enums are remapped. Resolution and ResetOtherEncoderOnCount pass through as they
        /// are, with no check of a zero resolution.
        /// </summary>
        public static EncoderSetup Convert(V1_0R4.Setup.EncoderSetup setup)
        {
            if (setup == null)
                return null;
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
        /// Encoder type remap.
        /// </summary>
        public static BusinessSetupHistory.V1_0R5.Setup.Enums.EncoderType Convert(V1_0R4.Setup.Enums.EncoderType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R4.Setup.Enums.EncoderType, BusinessSetupHistory.V1_0R5.Setup.Enums.EncoderType>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        /// <summary>
        /// Encoder polarity remap.
        /// </summary>
        public static BusinessSetupHistory.V1_0R5.Setup.Enums.Polarity Convert(V1_0R4.Setup.Enums.Polarity setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R4.Setup.Enums.Polarity, BusinessSetupHistory.V1_0R5.Setup.Enums.Polarity>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        /// <summary>
        /// Encoder direction mode remap.
        /// </summary>
        public static BusinessSetupHistory.V1_0R5.Setup.Enums.DirectionMode Convert(V1_0R4.Setup.Enums.DirectionMode setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R4.Setup.Enums.DirectionMode, BusinessSetupHistory.V1_0R5.Setup.Enums.DirectionMode>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        /// <summary>
        /// Inspection type remap for the mechanical setup.
        /// </summary>
        public static BusinessSetupHistory.V1_0R5.Setup.Enums.InspectionType Convert(V1_0R4.Setup.Enums.InspectionType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R4.Setup.Enums.InspectionType, BusinessSetupHistory.V1_0R5.Setup.Enums.InspectionType>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        /// <summary>
        /// Inspection encoder list, with the same null, empty and order rules as the other lists.
        /// </summary>
        public static List<InspectionEncoderSetup> Convert(List<V1_0R4.Setup.InspectionEncoderSetup> setup)
        {
            if (setup == null)
                return null;
            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// EncoderIdentifier matches an EncoderSetup.Identifier only by value, and Axis is
        /// remapped.
        /// </summary>
        public static InspectionEncoderSetup Convert(V1_0R4.Setup.InspectionEncoderSetup setup)
        {
            if (setup == null)
                return null;
            return new InspectionEncoderSetup
                {
                    Axis = Convert(setup.Axis),
                    EncoderIdentifier = setup.EncoderIdentifier
                };
        }

        /// <summary>
        /// Encoder axis remap.
        /// </summary>
        public static BusinessSetupHistory.V1_0R5.Setup.Enums.EncoderAxis Convert(V1_0R4.Setup.Enums.EncoderAxis setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R4.Setup.Enums.EncoderAxis, BusinessSetupHistory.V1_0R5.Setup.Enums.EncoderAxis>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        /// <summary>
        /// ScanStart, ScanEnd and ScanResolution are copied without checking that start is at most
        /// end or that the resolution is non-zero.
        /// </summary>
        public static DataAreaSetup Convert(V1_0R4.Setup.DataAreaSetup setup)
        {
            if (setup == null)
                return null;
            return new DataAreaSetup
                {
                    ScanStart = setup.ScanStart,
                    ScanEnd = setup.ScanEnd,
                    ScanResolution = setup.ScanResolution
                };
        }

        /// <summary>
        /// The output tree goes from groups to contexts to gates and elements, and each level uses
        /// its own list overload.
        /// </summary>
        public static OutputSetup Convert(V1_0R4.Setup.Outputs.OutputSetup setup)
        {
            if (setup == null)
                return null;
            return new OutputSetup
                {
                    ContextGroupOutputSetups = Convert(setup.ContextGroupOutputSetups)
                };
        }

        /// <summary>
        /// Output group list, with order and null entries kept.
        /// </summary>
        public static List<ContextGroupOutputSetup> Convert(List<V1_0R4.Setup.Outputs.ContextGroupOutputSetup> setup)
        {
            if (setup == null)
                return null;
            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// ID and WedgeDelay are copied. The nested context outputs are converted in order.
        /// </summary>
        public static ContextGroupOutputSetup Convert(V1_0R4.Setup.Outputs.ContextGroupOutputSetup setup)
        {
            if (setup == null)
                return null;
            return new ContextGroupOutputSetup
                {
                    ContextOutputSetups = Convert(setup.ContextOutputSetups),
                    ID = setup.ID,
                    WedgeDelay = setup.WedgeDelay
                };
        }

        /// <summary>
        /// Context output list, with standard list rules.
        /// </summary>
        public static List<ContextOutputSetup> Convert(List<V1_0R4.Setup.Outputs.ContextOutputSetup> setup)
        {
            if (setup == null)
                return null;
            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// Emitter and receiver element lists both use the same element output overload. Each list
        /// keeps its own order and count.
        /// </summary>
        public static ContextOutputSetup Convert(V1_0R4.Setup.Outputs.ContextOutputSetup setup)
        {
            if (setup == null)
                return null;
            return new ContextOutputSetup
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
        /// Gate output list, with order kept.
        /// </summary>
        public static List<GateOutputSetup> Convert(List<V1_0R4.Setup.Outputs.GateOutputSetup> setup)
        {
            if (setup == null)
                return null;
            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// GateConfiguration picks the configuration overload by its declared type. GateStart,
        /// GateRange and Threshold are copied.
        /// </summary>
        public static GateOutputSetup Convert(V1_0R4.Setup.Outputs.GateOutputSetup setup)
        {
            if (setup == null)
                return null;
            return new GateOutputSetup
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
        /// Element output list, with order kept and null entries kept.
        /// </summary>
        public static List<ElementOutputSetup> Convert(List<V1_0R4.Setup.Outputs.ElementOutputSetup> setup)
        {
            if (setup == null)
                return null;
            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// Delay, Index and State are copied with no conversion.
        /// </summary>
        public static ElementOutputSetup Convert(V1_0R4.Setup.Outputs.ElementOutputSetup setup)
        {
            if (setup == null)
                return null;
            return new ElementOutputSetup
                {
                    Delay = setup.Delay,
                    Index = setup.Index,
                    State = setup.State
                };
        }

        /// <summary>
        /// Storage type remap, used only at the top level.
        /// </summary>
        public static BusinessSetupHistory.V1_0R5.Setup.Enums.DataStorageType Convert(V1_0R4.Setup.Enums.DataStorageType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R4.Setup.Enums.DataStorageType, BusinessSetupHistory.V1_0R5.Setup.Enums.DataStorageType>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        /// <summary>
        /// Major, Minor and Build are copied. Type is remapped through the nested build type enum.
        /// A null CreationVersion stays null.
        /// </summary>
        public static Version Convert(V1_0R4.Setup.Version setup)
        {
            if (setup == null)
                return null;
            return new Version
                {
                    Major = setup.Major,
                    Minor = setup.Minor,
                    Type = Convert(setup.Type),
                    Build = setup.Build
                };
        }

        /// <summary>
        /// Because Version is aliased to the V1_0R5 type at the top, Version.BuildType here is the
        /// V1_0R5 nested enum, while the parameter names the V1_0R4 one explicitly.
        /// </summary>
        public static Version.BuildType Convert(V1_0R4.Setup.Version.BuildType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R4.Setup.Version.BuildType, Version.BuildType>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }
    }
}
