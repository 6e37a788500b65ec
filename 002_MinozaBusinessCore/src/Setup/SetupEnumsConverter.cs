/*
 * Translates enum values in both directions between the setup enums of
 * Minoza.BusinessCore.Setup.Enums and their counterparts in the Minoza.Model namespaces and in
 * BusinessCore itself. Each enum pair is held in one private static BidirectionalDictionary built
 * by a BidirectionalEnumDictionaryBuilder. Most tables are filled by AutomaticFill; two are built
 * from pairs listed with Add. Callers see only the public extension methods, all named Convert,
 * and the receiver's type picks the overload. The setup-to-target method calls the table's Convert
 * and the reverse method calls ConvertBack on the same table, so both directions share one
 * mapping. PartType has no table and is mapped by two switch statements that throw
 * ArgumentException for any value they do not list.
 */
using BaseUtil.Net;
using Minoza.BusinessCore.PhasedArray;
using Minoza.BusinessCore.Specimen;
using Minoza.Model.Data;
using Minoza.Model.Filter;
using Minoza.Model.Inspection;
using Minoza.Model.Inspection.Encoder;
using Minoza.Model.Probe;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.Gate;
using Minoza.Model.UltrasoundTechnology.MultiElement;
using Minoza.Model.UltrasoundTechnology.SingleElement;
using Minoza.Model.UltrasoundTechnology.Sizing;
using Minoza.Model.UltrasoundTechnology.TotalFocusingMethod;
using System;
using Minoza.Model.Specimen;

namespace Minoza.BusinessCore.Setup
{
    using Minoza.BusinessCore.Setup.Enums;

    /// <summary>
    /// The class holds no instance state. The tables are static auto-properties with initializers,
    /// so they are built in textual order when the type is first used, before any Convert method
    /// runs. If any builder throws while building its table, the language makes the whole class
    /// fail with TypeInitializationException on that use and every later one, for every enum pair
    /// and not only the faulty one.
    /// </summary>
    public static class SetupEnumsConverter
    {
        #region Conversion dictionaries
        /// <summary>
        /// The two sides have different names here: the setup enum FocusingDepthType pairs with
        /// FocusingType. Because AutomaticFill builds the pairs, no member list appears in this
        /// file, so check this table whenever either enum gains or renames a member.
        /// </summary>
        private static BidirectionalDictionary<FocusingDepthType, FocusingType> FocusingDepthTypeConverter { get; } =
            new BidirectionalEnumDictionaryBuilder<FocusingDepthType, FocusingType>().
            AutomaticFill().
            BuildBidirectionalDictionary();

        /// <summary>
        /// The unqualified WaveType on the left is the setup enum, and only the
        /// Model.UltrasoundTechnology prefix selects the target of the same name. Dropping that
        /// prefix would make both type arguments the same enum.
        /// </summary>
        private static BidirectionalDictionary<WaveType, Model.UltrasoundTechnology.WaveType> WaveTypeConverter { get; } =
            new BidirectionalEnumDictionaryBuilder<WaveType, Model.UltrasoundTechnology.WaveType>().
            AutomaticFill().
            BuildBidirectionalDictionary();

        /// <summary>
        /// The property name speaks of full matrix capture, but the types are
        /// TotalFocusingMethodInspectionTechnique and Model.Inspection.InspectionTechnique. Its
        /// target is the Inspection-namespace enum, not the SingleElement InspectionTechnique that
        /// InspectionTechniqueConverter further down uses.
        /// </summary>
        private static BidirectionalDictionary<TotalFocusingMethodInspectionTechnique, Model.Inspection.InspectionTechnique> FullMatrixCaptureInspectionTechniqueConverter { get; } =
            new BidirectionalEnumDictionaryBuilder<TotalFocusingMethodInspectionTechnique, Model.Inspection.InspectionTechnique>().
            AutomaticFill().
            BuildBidirectionalDictionary();

        /// <summary>
        /// FormationType is written without a prefix, so it resolves through the using directives.
        /// Names from the using inside the namespace are found before those in the outer
        /// directives, so a setup enum named FormationType, if one were added, would take its place
        /// here.
        /// </summary>
        private static BidirectionalDictionary<BeamFormationType, FormationType> BeamFormationTypeConverter { get; } =
            new BidirectionalEnumDictionaryBuilder<BeamFormationType, FormationType>().
            AutomaticFill().
            BuildBidirectionalDictionary();

        /// <summary>
        /// This is another same-name pair: the setup FilterType on the left and
        /// Model.Filter.FilterType as the target. The Model prefix is what keeps the two type
        /// arguments apart.
        /// </summary>
        private static BidirectionalDictionary<FilterType, Model.Filter.FilterType> FilterTypeConverter { get; } =
            new BidirectionalEnumDictionaryBuilder<FilterType, Model.Filter.FilterType>().
            AutomaticFill().
            BuildBidirectionalDictionary();

        /// <summary>
        /// The four Gate tables here (configuration, event, peak and signal polarity) each pair a
        /// setup enum with the Model.UltrasoundTechnology.Gate enum of the same name. Each is
        /// filled by AutomaticFill, and each relies on the Gate prefix to name the target.
        /// </summary>
        private static BidirectionalDictionary<GateConfigurationType, Model.UltrasoundTechnology.Gate.GateConfigurationType> GateConfigurationTypeConverter { get; } =
            new BidirectionalEnumDictionaryBuilder<GateConfigurationType, Model.UltrasoundTechnology.Gate.GateConfigurationType>().
            AutomaticFill().
            BuildBidirectionalDictionary();

        private static BidirectionalDictionary<GateEventType, Model.UltrasoundTechnology.Gate.GateEventType> GateEventTypeConverter { get; } =
            new BidirectionalEnumDictionaryBuilder<GateEventType, Model.UltrasoundTechnology.Gate.GateEventType>().
            AutomaticFill().
            BuildBidirectionalDictionary();

        private static BidirectionalDictionary<GatePeakType, Model.UltrasoundTechnology.Gate.GatePeakType> GatePeakTypeConverter { get; } =
            new BidirectionalEnumDictionaryBuilder<GatePeakType, Model.UltrasoundTechnology.Gate.GatePeakType>().
            AutomaticFill().
            BuildBidirectionalDictionary();

        private static BidirectionalDictionary<GateSignalPolarity, Model.UltrasoundTechnology.Gate.GateSignalPolarity> GateSignalPolarityConverter { get; } =
            new BidirectionalEnumDictionaryBuilder<GateSignalPolarity, Model.UltrasoundTechnology.Gate.GateSignalPolarity>().
            AutomaticFill().
            BuildBidirectionalDictionary();

        /// <summary>
        /// Both sides are named PhasedArrayAxisLayoutType. The full Minoza.BusinessCore.PhasedArray prefix
        /// picks the business type, and the unqualified name resolves to the setup enum through the
        /// using inside the namespace.
        /// </summary>
        private static BidirectionalDictionary<PhasedArrayAxisLayoutType, Minoza.BusinessCore.PhasedArray.PhasedArrayAxisLayoutType> PhasedArrayAxisLayoutTypeConverter { get; } =
            new BidirectionalEnumDictionaryBuilder<PhasedArrayAxisLayoutType, Minoza.BusinessCore.PhasedArray.PhasedArrayAxisLayoutType>().
            AutomaticFill().
            BuildBidirectionalDictionary();

        /// <summary>
        /// The names differ between the sides: setup ProbeOrientation maps to
        /// TransducerOrientation. TransducerOrientation is unqualified, so it is found through the
        /// using directives rather than by a prefix.
        /// </summary>
        private static BidirectionalDictionary<ProbeOrientation, TransducerOrientation> ProbeOrientationConverter { get; } =
            new BidirectionalEnumDictionaryBuilder<ProbeOrientation, TransducerOrientation>().
            AutomaticFill().
            BuildBidirectionalDictionary();

        /// <summary>
        /// The pulse width, rectification, technology and transceiver mode tables here all follow
        /// the same pattern. Each unqualified setup enum pairs with the Model.UltrasoundTechnology
        /// enum of the same name.
        /// </summary>
        private static BidirectionalDictionary<PulseWidthType, Model.UltrasoundTechnology.PulseWidthType> PulseWidthTypeConverter { get; } =
            new BidirectionalEnumDictionaryBuilder<PulseWidthType, Model.UltrasoundTechnology.PulseWidthType>().
            AutomaticFill().
            BuildBidirectionalDictionary();

        private static BidirectionalDictionary<RectificationType, Model.UltrasoundTechnology.RectificationType> RectificationTypeConverter { get; } =
            new BidirectionalEnumDictionaryBuilder<RectificationType, Model.UltrasoundTechnology.RectificationType>().
            AutomaticFill().
            BuildBidirectionalDictionary();

        private static BidirectionalDictionary<Technology, Model.UltrasoundTechnology.Technology> TechnologyConverter { get; } =
            new BidirectionalEnumDictionaryBuilder<Technology, Model.UltrasoundTechnology.Technology>().
            AutomaticFill().
            BuildBidirectionalDictionary();

        private static BidirectionalDictionary<TransceiverMode, Model.UltrasoundTechnology.TransceiverMode> TransceiverModeConverter { get; } =
            new BidirectionalEnumDictionaryBuilder<TransceiverMode, Model.UltrasoundTechnology.TransceiverMode>().
            AutomaticFill().
            BuildBidirectionalDictionary();

        /// <summary>
        /// The file-side enum is PhasedArrayProbeType and the model side is
        /// Minoza.BusinessCore.PhasedArray.ProbeType. The names differ, so keep the qualified type when
        /// editing.
        /// </summary>
        private static BidirectionalDictionary<PhasedArrayProbeType, Minoza.BusinessCore.PhasedArray.ProbeType> PhasedArrayProbeTypeConverter { get; } =
            new BidirectionalEnumDictionaryBuilder<PhasedArrayProbeType, Minoza.BusinessCore.PhasedArray.ProbeType>().
            AutomaticFill().
            BuildBidirectionalDictionary();

        /// <summary>
        /// The target is Minoza.BusinessCore.SumGainMode, not a Model type. Both names are SumGainMode and
        /// only the prefix tells them apart.
        /// </summary>
        private static BidirectionalDictionary<SumGainMode, Minoza.BusinessCore.SumGainMode> SumGainModeConverter { get; } =
            new BidirectionalEnumDictionaryBuilder<SumGainMode, Minoza.BusinessCore.SumGainMode>().
            AutomaticFill().
            BuildBidirectionalDictionary();

        /// <summary>
        /// The weld type, weld symmetry and scan orientation tables here map to Model.Specimen.
        /// Their counterbore neighbour maps to BusinessCore.Specimen instead.
        /// </summary>
        private static BidirectionalDictionary<WeldType, Model.Specimen.WeldType> WeldTypeConverter { get; } =
            new BidirectionalEnumDictionaryBuilder<WeldType, Model.Specimen.WeldType>().
            AutomaticFill().
            BuildBidirectionalDictionary();

        private static BidirectionalDictionary<WeldSymmetry, Model.Specimen.WeldSymmetry> WeldSymmetryConverter { get; } =
            new BidirectionalEnumDictionaryBuilder<WeldSymmetry, Model.Specimen.WeldSymmetry>().
            AutomaticFill().
            BuildBidirectionalDictionary();

        private static BidirectionalDictionary<ScanOrientation, Model.Specimen.ScanOrientation> ScanOrientationConverter { get; } =
            new BidirectionalEnumDictionaryBuilder<ScanOrientation, Model.Specimen.ScanOrientation>().
            AutomaticFill().
            BuildBidirectionalDictionary();

        /// <summary>
        /// The target CounterboreType lives in Minoza.BusinessCore.Specimen, while the other specimen
        /// enums above map to Model.Specimen.
        /// </summary>
        private static BidirectionalDictionary<CounterboreType, Minoza.BusinessCore.Specimen.CounterboreType> CounterboreTypeConverter { get; } =
            new BidirectionalEnumDictionaryBuilder<CounterboreType, Minoza.BusinessCore.Specimen.CounterboreType>().
            AutomaticFill().
            BuildBidirectionalDictionary();

        /// <summary>
        /// The pairs are listed by hand here rather than with AutomaticFill, so only Standard, TOFD
        /// and PitchCatch are in this table. Adding a member to either enum does not add it here;
        /// list the new pair explicitly.
        /// </summary>
        private static BidirectionalDictionary<InspectionTechnique, Model.UltrasoundTechnology.SingleElement.InspectionTechnique> InspectionTechniqueConverter { get; } =
            new BidirectionalEnumDictionaryBuilder<InspectionTechnique, Model.UltrasoundTechnology.SingleElement.InspectionTechnique>().
            Add(InspectionTechnique.Standard, Model.UltrasoundTechnology.SingleElement.InspectionTechnique.Standard).
            Add(InspectionTechnique.TimeOfFlightDiffraction, Model.UltrasoundTechnology.SingleElement.InspectionTechnique.Tofd).
            Add(InspectionTechnique.PitchCatch, Model.UltrasoundTechnology.SingleElement.InspectionTechnique.PitchCatch).
            BuildBidirectionalDictionary();

        /// <summary>
        /// The encoder axis target lives in Model.Inspection, while the polarity, type and
        /// direction-mode targets further down live one level deeper, in Model.Inspection.Encoder.
        /// </summary>
        private static BidirectionalDictionary<EncoderAxis, Model.Inspection.EncoderAxis> EncoderAxisConverter { get; } =
           new BidirectionalEnumDictionaryBuilder<EncoderAxis, Model.Inspection.EncoderAxis>().
           AutomaticFill().
           BuildBidirectionalDictionary();

        /// <summary>
        /// The names differ between the sides: setup EncoderPolarity maps to the model enum named
        /// just Polarity in Model.Inspection.Encoder.
        /// </summary>
        private static BidirectionalDictionary<EncoderPolarity, Model.Inspection.Encoder.Polarity> EncoderPolarityConverter { get; } =
            new BidirectionalEnumDictionaryBuilder<EncoderPolarity, Model.Inspection.Encoder.Polarity>().
            AutomaticFill().
            BuildBidirectionalDictionary();

        /// <summary>
        /// This pair is filled automatically. The target is Model.Inspection.InspectionType, which
        /// sits in the same namespace as the FMC inspection technique target above.
        /// </summary>
        private static BidirectionalDictionary<InspectionType, Model.Inspection.InspectionType> InspectionTypeConverter { get; } =
            new BidirectionalEnumDictionaryBuilder<InspectionType, Model.Inspection.InspectionType>().
            AutomaticFill().
            BuildBidirectionalDictionary();

        /// <summary>
        /// The four encoder types are listed by hand rather than with AutomaticFill, so this table
        /// holds only Time, Quad, ClockDirection and Clicker. Any other member on either side
        /// has no entry until it is added here.
        /// </summary>
        private static BidirectionalDictionary<EncoderType, Model.Inspection.Encoder.EncoderType> EncoderTypeConverter { get; } =
            new BidirectionalEnumDictionaryBuilder<EncoderType, Model.Inspection.Encoder.EncoderType>().
            Add(EncoderType.Time, Model.Inspection.Encoder.EncoderType.Time).
            Add(EncoderType.Quad, Model.Inspection.Encoder.EncoderType.Quad).
            Add(EncoderType.ClockDirection, Model.Inspection.Encoder.EncoderType.ClockDirection).
            Add(EncoderType.Clicker, Model.Inspection.Encoder.EncoderType.Clicker).
            BuildBidirectionalDictionary();

        /// <summary>
        /// This table maps DirectionMode to the encoder-namespace enum of the same name and is
        /// filled by AutomaticFill, unlike the hand-built EncoderType table just above.
        /// </summary>
        private static BidirectionalDictionary<DirectionMode, Model.Inspection.Encoder.DirectionMode> DirectionModeConverter { get; } =
            new BidirectionalEnumDictionaryBuilder<DirectionMode, Model.Inspection.Encoder.DirectionMode>().
            AutomaticFill().
            BuildBidirectionalDictionary();

        /// <summary>
        /// The target is Model.Data.DataStorageType. TfmDataSource further down is the only other
        /// table that maps to Model.Data.
        /// </summary>
        private static BidirectionalDictionary<DataStorageType, Model.Data.DataStorageType> DataStorageTypeConverter { get; } =
            new BidirectionalEnumDictionaryBuilder<DataStorageType, Model.Data.DataStorageType>().
            AutomaticFill().
            BuildBidirectionalDictionary();

        /// <summary>
        /// The declaration is split over two lines only for width. From this table on, the public
        /// methods for several pairs list the model-to-setup overload first.
        /// </summary>
        private static BidirectionalDictionary<ProbeConfigurationType, Model.Probe.ProbeConfigurationType>
            ProbeConfigurationTypeConverter { get; } =
            new BidirectionalEnumDictionaryBuilder<ProbeConfigurationType, Model.Probe.ProbeConfigurationType>().
                AutomaticFill().
                BuildBidirectionalDictionary();

        /// <summary>
        /// This pair maps WedgePartType to Model.Probe.WedgePartType. It is filled automatically,
        /// like the probe configuration table just above.
        /// </summary>
        private static BidirectionalDictionary<WedgePartType, Model.Probe.WedgePartType> WedgePartTypeConverter { get; } =
            new BidirectionalEnumDictionaryBuilder<WedgePartType, Model.Probe.WedgePartType>().
            AutomaticFill().
            BuildBidirectionalDictionary();

        /// <summary>
        /// The property is named MatrixSparsityTypeConverter, but the enums are
        /// TxMatrixSparsityType on both sides. Search for the property name, not the type name, to
        /// find the two Convert methods that read it.
        /// </summary>
        private static BidirectionalDictionary<TxMatrixSparsityType, Model.UltrasoundTechnology.TotalFocusingMethod.TxMatrixSparsityType>
            MatrixSparsityTypeConverter { get; } =
            new BidirectionalEnumDictionaryBuilder<TxMatrixSparsityType, Model.UltrasoundTechnology.TotalFocusingMethod.TxMatrixSparsityType>().
                AutomaticFill().
                BuildBidirectionalDictionary();

        /// <summary>
        /// This pair maps FmcMode to the TotalFocusingMethod namespace's FmcMode. The prefix alone
        /// separates the target from the setup enum.
        /// </summary>
        private static BidirectionalDictionary<FmcMode, Model.UltrasoundTechnology.TotalFocusingMethod.FmcMode>
            FmcModeConverter { get; } =
            new BidirectionalEnumDictionaryBuilder<FmcMode, Model.UltrasoundTechnology.TotalFocusingMethod.FmcMode>().
                AutomaticFill().
                BuildBidirectionalDictionary();

        /// <summary>
        /// The sizing type, curve type and curve family tables here all map to
        /// Model.UltrasoundTechnology.Sizing enums of the same name. Each is filled automatically.
        /// </summary>
        private static BidirectionalDictionary<SizingType, Model.UltrasoundTechnology.Sizing.SizingType>
            SizingTypeConverter { get; } =
            new BidirectionalEnumDictionaryBuilder<SizingType, Model.UltrasoundTechnology.Sizing.SizingType>().
                AutomaticFill().
                BuildBidirectionalDictionary();

        private static BidirectionalDictionary<CurveType, Model.UltrasoundTechnology.Sizing.CurveType>
            CurveTypeConverter { get; } =
            new BidirectionalEnumDictionaryBuilder<CurveType, Model.UltrasoundTechnology.Sizing.CurveType>().
                AutomaticFill().
                BuildBidirectionalDictionary();

        private static BidirectionalDictionary<CurveFamilyType, Model.UltrasoundTechnology.Sizing.CurveFamilyType>
            CurveFamilyTypeConverter { get; } =
            new BidirectionalEnumDictionaryBuilder<CurveFamilyType, Model.UltrasoundTechnology.Sizing.CurveFamilyType>().
                AutomaticFill().
                BuildBidirectionalDictionary();

        /// <summary>
        /// The names differ between the sides: setup PulserPolarity maps to
        /// Model.Probe.PulserPolarityType, with a Type suffix only on the model side.
        /// </summary>
        private static BidirectionalDictionary<PulserPolarity, Model.Probe.PulserPolarityType>
            PulserPolarityConverter { get; } =
            new BidirectionalEnumDictionaryBuilder<PulserPolarity, Model.Probe.PulserPolarityType>().
                AutomaticFill().
                BuildBidirectionalDictionary();

        /// <summary>
        /// This pair maps TfmDataSource to Model.Data, not to the TotalFocusingMethod namespace
        /// that holds TfmMode and the other total focusing method targets.
        /// </summary>
        private static BidirectionalDictionary<TfmDataSource, Model.Data.TfmDataSource>
            TfmDataSourceConverter { get; } =
            new BidirectionalEnumDictionaryBuilder<TfmDataSource, Model.Data.TfmDataSource>().
                AutomaticFill().
                BuildBidirectionalDictionary();

        /// <summary>
        /// TfmMode and MatrixCaptureType, in the table below, both map to
        /// Model.UltrasoundTechnology.TotalFocusingMethod enums of the same name.
        /// </summary>
        private static BidirectionalDictionary<TfmMode, Model.UltrasoundTechnology.TotalFocusingMethod.TfmMode>
            TfmModeConverter { get; } =
            new BidirectionalEnumDictionaryBuilder<TfmMode, Model.UltrasoundTechnology.TotalFocusingMethod.TfmMode>().
                AutomaticFill().
                BuildBidirectionalDictionary();

        private static BidirectionalDictionary<MatrixCaptureType, Model.UltrasoundTechnology.TotalFocusingMethod.MatrixCaptureType>
            MatrixCaptureTypeConverter { get; } =
            new BidirectionalEnumDictionaryBuilder<MatrixCaptureType, Model.UltrasoundTechnology.TotalFocusingMethod.MatrixCaptureType>().
                AutomaticFill().
                BuildBidirectionalDictionary();
        #endregion

        #region Public Methods

        /// <summary>
        /// This is the forward direction: a setup value goes in and the paired model value comes
        /// out through the table's Convert. Every method in this region except the two PartType
        /// ones is a single delegation like this.
        /// </summary>
        public static FocusingType Convert(this FocusingDepthType value)
        {
            return FocusingDepthTypeConverter.Convert(value);
        }

        /// <summary>
        /// This is the reverse of the method above; it reads the same table with ConvertBack.
        /// Because the overload is chosen by the receiver type each time, value.Convert().Convert()
        /// on a FocusingDepthType goes to FocusingType and lands back on a FocusingDepthType.
        /// </summary>
        public static FocusingDepthType Convert(this FocusingType value)
        {
            return FocusingDepthTypeConverter.ConvertBack(value);
        }

        /// <summary>
        /// Both enums are named WaveType, so the prefix on this return type and on the next
        /// parameter is the only thing telling the two overloads apart. A call on a setup WaveType
        /// binds here.
        /// </summary>
        public static Model.UltrasoundTechnology.WaveType Convert(this WaveType value)
        {
            return WaveTypeConverter.Convert(value);
        }

        /// <summary>
        /// C# does not tell overloads apart by return type. Without the Model prefix on this
        /// parameter, this method and the one above would have the same signature and the class
        /// would not compile.
        /// </summary>
        public static WaveType Convert(this Model.UltrasoundTechnology.WaveType value)
        {
            return WaveTypeConverter.ConvertBack(value);
        }

        /// <summary>
        /// The receiver's exact type picks the table: a Model.Inspection.InspectionTechnique comes
        /// back through the method below, while a SingleElement InspectionTechnique binds to its
        /// own overload further down.
        /// </summary>
        public static Model.Inspection.InspectionTechnique Convert(this TotalFocusingMethodInspectionTechnique value)
        {
            return FullMatrixCaptureInspectionTechniqueConverter.Convert(value);
        }

        public static TotalFocusingMethodInspectionTechnique Convert(this Model.Inspection.InspectionTechnique value)
        {
            return FullMatrixCaptureInspectionTechniqueConverter.ConvertBack(value);
        }

        /// <summary>
        /// BeamFormationType goes to FormationType here. The reverse overload below takes a
        /// FormationType receiver, so the two never collide despite sharing the Convert name.
        /// </summary>
        public static FormationType Convert(this BeamFormationType value)
        {
            return BeamFormationTypeConverter.Convert(value);
        }

        public static BeamFormationType Convert(this FormationType value)
        {
            return BeamFormationTypeConverter.ConvertBack(value);
        }

        /// <summary>
        /// This is the same pattern as WaveType: the Model.Filter prefix on the return type and on
        /// the next parameter is all that separates the two FilterType overloads.
        /// </summary>
        public static Model.Filter.FilterType Convert(this FilterType value)
        {
            return FilterTypeConverter.Convert(value);
        }

        public static FilterType Convert(this Model.Filter.FilterType value)
        {
            return FilterTypeConverter.ConvertBack(value);
        }

        /// <summary>
        /// The eight Gate methods that follow read the four Gate tables, using Convert for
        /// setup-to-model and ConvertBack for model-to-setup.
        /// </summary>
        public static Model.UltrasoundTechnology.Gate.GateConfigurationType Convert(this GateConfigurationType value)
        {
            return GateConfigurationTypeConverter.Convert(value);
        }

        public static GateConfigurationType Convert(this Model.UltrasoundTechnology.Gate.GateConfigurationType value)
        {
            return GateConfigurationTypeConverter.ConvertBack(value);
        }

        public static Model.UltrasoundTechnology.Gate.GateEventType Convert(this GateEventType value)
        {
            return GateEventTypeConverter.Convert(value);
        }

        public static GateEventType Convert(this Model.UltrasoundTechnology.Gate.GateEventType value)
        {
            return GateEventTypeConverter.ConvertBack(value);
        }

        public static Model.UltrasoundTechnology.Gate.GatePeakType Convert(this GatePeakType value)
        {
            return GatePeakTypeConverter.Convert(value);
        }

        public static GatePeakType Convert(this Model.UltrasoundTechnology.Gate.GatePeakType value)
        {
            return GatePeakTypeConverter.ConvertBack(value);
        }

        public static Model.UltrasoundTechnology.Gate.GateSignalPolarity Convert(this GateSignalPolarity value)
        {
            return GateSignalPolarityConverter.Convert(value);
        }

        public static GateSignalPolarity Convert(this Model.UltrasoundTechnology.Gate.GateSignalPolarity value)
        {
            return GateSignalPolarityConverter.ConvertBack(value);
        }

        /// <summary>
        /// The return type needs the full Minoza.BusinessCore.PhasedArray prefix, because the unqualified
        /// name means the setup enum.
        /// </summary>
        public static Minoza.BusinessCore.PhasedArray.PhasedArrayAxisLayoutType Convert(this PhasedArrayAxisLayoutType value)
        {
            // This is the forward lookup in the axis layout table. The reverse overload below
            // needs the same full prefix on its parameter to avoid duplicating this signature.
            return PhasedArrayAxisLayoutTypeConverter.Convert(value);
        }

        public static PhasedArrayAxisLayoutType Convert(this Minoza.BusinessCore.PhasedArray.PhasedArrayAxisLayoutType value)
        {
            return PhasedArrayAxisLayoutTypeConverter.ConvertBack(value);
        }

        /// <summary>
        /// The names differ, so a ProbeOrientation value turns into a TransducerOrientation. The
        /// reverse overload takes a TransducerOrientation and gives back a ProbeOrientation.
        /// </summary>
        public static TransducerOrientation Convert(this ProbeOrientation value)
        {
            return ProbeOrientationConverter.Convert(value);
        }

        public static ProbeOrientation Convert(this TransducerOrientation value)
        {
            return ProbeOrientationConverter.ConvertBack(value);
        }

        /// <summary>
        /// The pulse width, rectification, technology and transceiver mode methods here each come
        /// in a forward/back pair over one table, with the Model prefix deciding direction.
        /// </summary>
        public static Model.UltrasoundTechnology.PulseWidthType Convert(this PulseWidthType value)
        {
            return PulseWidthTypeConverter.Convert(value);
        }

        public static PulseWidthType Convert(this Model.UltrasoundTechnology.PulseWidthType value)
        {
            return PulseWidthTypeConverter.ConvertBack(value);
        }

        public static Model.UltrasoundTechnology.RectificationType Convert(this RectificationType value)
        {
            return RectificationTypeConverter.Convert(value);
        }

        public static RectificationType Convert(this Model.UltrasoundTechnology.RectificationType value)
        {
            return RectificationTypeConverter.ConvertBack(value);
        }

        public static Model.UltrasoundTechnology.Technology Convert(this Technology value)
        {
            return TechnologyConverter.Convert(value);
        }

        public static Technology Convert(this Model.UltrasoundTechnology.Technology value)
        {
            return TechnologyConverter.ConvertBack(value);
        }

        public static Model.UltrasoundTechnology.TransceiverMode Convert(this TransceiverMode value)
        {
            return TransceiverModeConverter.Convert(value);
        }

        public static TransceiverMode Convert(this Model.UltrasoundTechnology.TransceiverMode value)
        {
            return TransceiverModeConverter.ConvertBack(value);
        }

        /// <summary>
        /// The target is the BusinessCore SumGainMode, reached through the table's forward Convert.
        /// </summary>
        public static Minoza.BusinessCore.SumGainMode Convert(this SumGainMode value)
        {
            return SumGainModeConverter.Convert(value);
        }

        /// <summary>
        /// The full prefix on this parameter is required: without it this overload would take the
        /// setup SumGainMode, duplicating the parameter type of the method above, which C# rejects.
        /// </summary>
        public static SumGainMode Convert(this Minoza.BusinessCore.SumGainMode value)
        {
            return SumGainModeConverter.ConvertBack(value);
        }

        /// <summary>
        /// The three Model.Specimen pairs here (weld type, weld symmetry and scan orientation) each
        /// convert forward with Convert and back with ConvertBack on their own table.
        /// </summary>
        public static Model.Specimen.WeldType Convert(this WeldType value)
        {
            return WeldTypeConverter.Convert(value);
        }

        public static WeldType Convert(this Model.Specimen.WeldType value)
        {
            return WeldTypeConverter.ConvertBack(value);
        }

        public static Model.Specimen.WeldSymmetry Convert(this WeldSymmetry value)
        {
            return WeldSymmetryConverter.Convert(value);
        }

        public static WeldSymmetry Convert(this Model.Specimen.WeldSymmetry value)
        {
            return WeldSymmetryConverter.ConvertBack(value);
        }

        public static Model.Specimen.ScanOrientation Convert(this ScanOrientation value)
        {
            return ScanOrientationConverter.Convert(value);
        }

        public static ScanOrientation Convert(this Model.Specimen.ScanOrientation value)
        {
            return ScanOrientationConverter.ConvertBack(value);
        }

        /// <summary>
        /// The target is the BusinessCore.Specimen CounterboreType, not a Model.Specimen type like
        /// the weld and scan orientation methods above.
        /// </summary>
        public static Minoza.BusinessCore.Specimen.CounterboreType Convert(this CounterboreType value)
        {
            return CounterboreTypeConverter.Convert(value);
        }

        public static CounterboreType Convert(this Minoza.BusinessCore.Specimen.CounterboreType value)
        {
            return CounterboreTypeConverter.ConvertBack(value);
        }

        /// <summary>
        /// PartType has no table. This switch maps Plate, Pipe, Bar and CurvedPlate by name, and
        /// any other value, including an integer cast to PartType that names no member, reaches
        /// default and throws ArgumentException. A new PartType member needs a case here and in the
        /// reverse switch.
        /// </summary>
        public static Model.Specimen.PartType Convert(this PartType value)
        {
            switch (value)
            {
                case PartType.Plate: return Model.Specimen.PartType.Plate;
                // Example: PartType.Pipe returns Model.Specimen.PartType.Pipe here, and passing
                // that result through the reverse switch below returns PartType.Pipe again.
                case PartType.Pipe: return Model.Specimen.PartType.Pipe;
                case PartType.Bar: return Model.Specimen.PartType.Bar;
                case PartType.CurvedPlate: return Model.Specimen.PartType.CurvedPlate;
                default:
                    throw new ArgumentException("Invalid specimen type");
            }
        }

        public static PartType Convert(this Model.Specimen.PartType value)
        {
            // This switch mirrors the one above. The two must list the same members, or a value
            // that converts one way would throw ArgumentException when converted back.
            switch (value)
            {
                case Model.Specimen.PartType.Plate: return PartType.Plate;
                case Model.Specimen.PartType.Pipe: return PartType.Pipe;
                case Model.Specimen.PartType.Bar: return PartType.Bar;
                case Model.Specimen.PartType.CurvedPlate: return PartType.CurvedPlate;
                default:
                    throw new ArgumentException("Invalid specimen type");
            }
        }

        /// <summary>
        /// This is the forward lookup in the phased-array probe table: setup PhasedArrayProbeType
        /// in, BusinessCore.PhasedArray.ProbeType out.
        /// </summary>
        public static Minoza.BusinessCore.PhasedArray.ProbeType Convert(this PhasedArrayProbeType value)
        {
            return PhasedArrayProbeTypeConverter.Convert(value);
        }

        public static PhasedArrayProbeType Convert(this Minoza.BusinessCore.PhasedArray.ProbeType value)
        {
            return PhasedArrayProbeTypeConverter.ConvertBack(value);
        }

        /// <summary>
        /// Example: InspectionTechnique.TimeOfFlightDiffraction comes out as the model's Tofd, the
        /// one pair in this hand-built table whose member names differ.
        /// </summary>
        public static Model.UltrasoundTechnology.SingleElement.InspectionTechnique Convert(this InspectionTechnique value)
        {
            return InspectionTechniqueConverter.Convert(value);
        }

        /// <summary>
        /// This is the reverse lookup. Tofd comes back as TimeOfFlightDiffraction through
        /// ConvertBack on the same hand-built table, and Standard and PitchCatch map to themselves
        /// by name.
        /// </summary>
        public static InspectionTechnique Convert(this Model.UltrasoundTechnology.SingleElement.InspectionTechnique value)
        {
            return InspectionTechniqueConverter.ConvertBack(value);
        }

        /// <summary>
        /// EncoderAxis converts against the Model.Inspection enum, not the Encoder sub-namespace
        /// used by the polarity, type and direction-mode methods below.
        /// </summary>
        public static Model.Inspection.EncoderAxis Convert(this EncoderAxis value)
        {
            return EncoderAxisConverter.Convert(value);
        }

        public static EncoderAxis Convert(this Model.Inspection.EncoderAxis value)
        {
            return EncoderAxisConverter.ConvertBack(value);
        }

        /// <summary>
        /// Setup EncoderPolarity comes out as Model.Inspection.Encoder.Polarity. The reverse
        /// overload takes that Polarity receiver.
        /// </summary>
        public static Model.Inspection.Encoder.Polarity Convert(this EncoderPolarity value)
        {
            return EncoderPolarityConverter.Convert(value);
        }

        public static EncoderPolarity Convert(this Model.Inspection.Encoder.Polarity value)
        {
            return EncoderPolarityConverter.ConvertBack(value);
        }

        public static Model.Inspection.InspectionType Convert(this InspectionType value)
        {
            return InspectionTypeConverter.Convert(value);
        }

        public static InspectionType Convert(this Model.Inspection.InspectionType value)
        {
            return InspectionTypeConverter.ConvertBack(value);
        }

        /// <summary>
        /// This reads the hand-built encoder table, whose member names match one for one. For
        /// example, EncoderType.Quad becomes Model.Inspection.Encoder.EncoderType.Quad, and
        /// ConvertBack returns it to the setup Quad.
        /// </summary>
        public static Model.Inspection.Encoder.EncoderType Convert(this EncoderType value)
        {
            return EncoderTypeConverter.Convert(value);
        }

        public static EncoderType Convert(this Model.Inspection.Encoder.EncoderType value)
        {
            return EncoderTypeConverter.ConvertBack(value);
        }

        /// <summary>
        /// DirectionMode converts against the Encoder namespace enum of the same name, through an
        /// automatically filled table.
        /// </summary>
        public static Model.Inspection.Encoder.DirectionMode Convert(this DirectionMode value)
        {
            return DirectionModeConverter.Convert(value);
        }

        public static DirectionMode Convert(this Model.Inspection.Encoder.DirectionMode value)
        {
            return DirectionModeConverter.ConvertBack(value);
        }

        /// <summary>
        /// DataStorageType goes to Model.Data.DataStorageType. The reverse overload follows below.
        /// </summary>
        public static Model.Data.DataStorageType Convert(this DataStorageType value)
        {
            return DataStorageTypeConverter.Convert(value);
        }

        public static DataStorageType Convert(this Model.Data.DataStorageType value)
        {
            return DataStorageTypeConverter.ConvertBack(value);
        }

        /// <summary>
        /// The model-to-setup overload comes first here. The direction is set by the call,
        /// ConvertBack, and by the receiver type, not by the order of the methods.
        /// </summary>
        public static ProbeConfigurationType Convert(this Model.Probe.ProbeConfigurationType value)
        {
            return ProbeConfigurationTypeConverter.ConvertBack(value);
        }

        public static Model.Probe.ProbeConfigurationType Convert(this ProbeConfigurationType value)
        {
            return ProbeConfigurationTypeConverter.Convert(value);
        }

        public static Model.Probe.WedgePartType Convert(this WedgePartType value)
        {
            return WedgePartTypeConverter.Convert(value);
        }

        public static WedgePartType Convert(this Model.Probe.WedgePartType value)
        {
            return WedgePartTypeConverter.ConvertBack(value);
        }

        /// <summary>
        /// This reads MatrixSparsityTypeConverter, the table whose property name drops the Tx of
        /// the enum names, in the reverse direction.
        /// </summary>
        public static TxMatrixSparsityType Convert(this Model.UltrasoundTechnology.TotalFocusingMethod.TxMatrixSparsityType value)
        {
            return MatrixSparsityTypeConverter.ConvertBack(value);
        }

        public static Model.UltrasoundTechnology.TotalFocusingMethod.TxMatrixSparsityType Convert(this TxMatrixSparsityType value)
        {
            return MatrixSparsityTypeConverter.Convert(value);
        }

        /// <summary>
        /// The FMC mode pair goes model-to-setup first with ConvertBack; the forward overload
        /// follows.
        /// </summary>
        public static FmcMode Convert(this Model.UltrasoundTechnology.TotalFocusingMethod.FmcMode value)
        {
            return FmcModeConverter.ConvertBack(value);
        }

        public static Model.UltrasoundTechnology.TotalFocusingMethod.FmcMode Convert(this FmcMode value)
        {
            return FmcModeConverter.Convert(value);
        }

        /// <summary>
        /// The sizing, curve family and curve overloads here each pair a ConvertBack for the Sizing
        /// model enum with a Convert for the setup enum.
        /// </summary>
        public static SizingType Convert(this Model.UltrasoundTechnology.Sizing.SizingType value)
        {
            return SizingTypeConverter.ConvertBack(value);
        }

        public static Model.UltrasoundTechnology.Sizing.SizingType Convert(this SizingType value)
        {
            return SizingTypeConverter.Convert(value);
        }

        public static CurveFamilyType Convert(this Model.UltrasoundTechnology.Sizing.CurveFamilyType value)
        {
            return CurveFamilyTypeConverter.ConvertBack(value);
        }

        public static Model.UltrasoundTechnology.Sizing.CurveFamilyType Convert(this CurveFamilyType value)
        {
            return CurveFamilyTypeConverter.Convert(value);
        }

        public static CurveType Convert(this Model.UltrasoundTechnology.Sizing.CurveType value)
        {
            return CurveTypeConverter.ConvertBack(value);
        }

        public static Model.UltrasoundTechnology.Sizing.CurveType Convert(this CurveType value)
        {
            return CurveTypeConverter.Convert(value);
        }

        /// <summary>
        /// A Model.Probe.PulserPolarityType value returns to the setup PulserPolarity through
        /// ConvertBack. The overload below goes the other way.
        /// </summary>
        public static PulserPolarity Convert(this Model.Probe.PulserPolarityType value)
        {
            return PulserPolarityConverter.ConvertBack(value);
        }

        public static Model.Probe.PulserPolarityType Convert(this PulserPolarity value)
        {
            return PulserPolarityConverter.Convert(value);
        }

        /// <summary>
        /// TfmDataSource converts against Model.Data, so its receiver and return types carry the
        /// Data prefix rather than TotalFocusingMethod.
        /// </summary>
        public static TfmDataSource Convert(this Model.Data.TfmDataSource value)
        {
            return TfmDataSourceConverter.ConvertBack(value);
        }

        public static Model.Data.TfmDataSource Convert(this TfmDataSource value)
        {
            return TfmDataSourceConverter.Convert(value);
        }

        /// <summary>
        /// TfmMode converts in both directions over one table; this overload is the model-to-setup
        /// side.
        /// </summary>
        public static TfmMode Convert(this Model.UltrasoundTechnology.TotalFocusingMethod.TfmMode value)
        {
            return TfmModeConverter.ConvertBack(value);
        }

        public static Model.UltrasoundTechnology.TotalFocusingMethod.TfmMode Convert(this TfmMode value)
        {
            return TfmModeConverter.Convert(value);
        }

        /// <summary>
        /// This is the forward lookup for the matrix capture type, setup to the TotalFocusingMethod
        /// model enum.
        /// </summary>
        public static Model.UltrasoundTechnology.TotalFocusingMethod.MatrixCaptureType Convert(this MatrixCaptureType value)
        {
            return MatrixCaptureTypeConverter.Convert(value);
        }

        /// <summary>
        /// This is the last reverse lookup. It maps the model MatrixCaptureType back to the setup
        /// enum with ConvertBack on the same table as the method above.
        /// </summary>
        public static MatrixCaptureType Convert(this Model.UltrasoundTechnology.TotalFocusingMethod.MatrixCaptureType value)
        {
            return MatrixCaptureTypeConverter.ConvertBack(value);
        }
        #endregion
    }
}
