/*
 * Defines a tree of setup records that can be serialized to XML. BusinessSetup is the root, and
 * the nested objects hold groups, contexts, gates, encoders, probe positions, pipe geometry and
 * materials. Equality works top-down: each Equals compares its own scalars, mostly with tolerance
 * DoublePrecision through the aliased BaseUtil.Net.Math comparison helper. It then hands off to
 * child Equals, or to SequenceEqual over child lists, which calls those same overrides element by
 * element. Some lists are compared in stored order, but encoder, inspection-encoder and
 * probe-positioning lists are first sorted by a key, so their order does not matter. The using
 * static import makes DoublePrecision usable unqualified in every class here, and both text output
 * and deep copies go through XmlSerializer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using BusinessSetupHistory.V1_0R30.Setup.Alarm;
using BusinessSetupHistory.V1_0R30.Setup.Calibration;
using BusinessSetupHistory.V1_0R30.Setup.Conventional;
using BusinessSetupHistory.V1_0R30.Setup.Enums;
using BusinessSetupHistory.V1_0R30.Setup.FocalLaws;
using BusinessSetupHistory.V1_0R30.Setup.Outputs;
using BusinessSetupHistory.V1_0R30.Setup.PhasedArray;
using BusinessSetupHistory.V1_0R30.Setup.TotalFocusingMethod;
using Math = BaseUtil.Net.Math;
using static BusinessSetupHistory.V1_0R30.Setup.BusinessSetup;

namespace BusinessSetupHistory.V1_0R30.Setup
{
    /// <summary>
    /// Root of the serialized graph; with no arguments the attribute keeps the class name as the
    /// root element name.
    /// </summary>
    [XmlRoot]
    public class BusinessSetup : IEquatable<BusinessSetup>
    {
        /// <summary>
        /// Tolerance passed to AreApproximatelyEqual in most comparisons below; calls that omit it
        /// rely on the helper's own overload instead.
        /// </summary>
        public const double DoublePrecision = 1e-14;
        /// <summary>
        /// Build identity that the Version field initializer gives every newly constructed setup.
        /// </summary>
        public static readonly Version CurrentVersion = new Version {Major = 1, Minor = 0, Type = Version.BuildType.R, Build = 30};

        public DataStorageType DataStorageType;
        /// <summary>
        /// Neither this nor Version below is part of Equals, so setups stamped with different
        /// versions can still compare equal.
        /// </summary>
        public Version CreationVersion;
        public ConventionalTechnologySetup ConventionalTechnology = new ConventionalTechnologySetup();
        public PhasedArrayTechnologySetup PhasedArrayTechnology = new PhasedArrayTechnologySetup();
        public FullMatrixCaptureTechnologySetup FullMatrixCaptureTechnology = new FullMatrixCaptureTechnologySetup();
        /// <summary>
        /// Starts as CurrentVersion on construction; when deserializing, the serializer replaces it
        /// with the value read from the XML if the element is present.
        /// </summary>
        public Version Version = CurrentVersion;

        /// <summary>
        /// Compared in stored order by SequenceEqual, so reordering the same groups makes two
        /// setups unequal.
        /// </summary>
        public List<ContextGroupSetup> ContextGroupSetups = new List<ContextGroupSetup>();
        public SpecimenSetup SpecimenSetup = new SpecimenSetup();
        public MechanicalSetup MechanicalSetup = new MechanicalSetup();
        public EncodingSetup EncodingSetup = new EncodingSetup();
        public DataAreaSetup DataAreaSetup = new DataAreaSetup();
        public OutputSetup OutputSetup = new OutputSetup();
        public AcquisitionSettingsSetup AcquisitionSettingsSetup = new AcquisitionSettingsSetup();

        /// <summary>
        /// A null other gives false and the same reference gives true; otherwise every section must
        /// match, with each child's Equals applying its own tolerances. This instance's sections
        /// must be non-null, because their Equals is called on them directly; the field
        /// initializers provide that.
        /// </summary>
        public bool Equals(BusinessSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            return DataStorageType == other.DataStorageType &&
                    ConventionalTechnology.Equals(other.ConventionalTechnology) &&
                    PhasedArrayTechnology.Equals(other.PhasedArrayTechnology) &&
                    FullMatrixCaptureTechnology.Equals(other.FullMatrixCaptureTechnology) &&
                    ContextGroupSetups.SequenceEqual(other.ContextGroupSetups) &&
                    DataAreaSetup.Equals(other.DataAreaSetup) &&
                    SpecimenSetup.Equals(other.SpecimenSetup) &&
                    MechanicalSetup.Equals(other.MechanicalSetup) &&
                    EncodingSetup.Equals(other.EncodingSetup) &&
                    OutputSetup.Equals(other.OutputSetup) &&
                    AcquisitionSettingsSetup.Equals(other.AcquisitionSettingsSetup);
        }

        public override bool Equals(object other)
        {
            // The as cast yields null for any other type, and the typed overload returns false for
            // null.
            return Equals(other as BusinessSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Returns the whole setup as an XML document string, not a short summary; a new serializer
        /// is built on every call.
        /// </summary>
        public override string ToString()
        {
            var stringWriter = new System.IO.StringWriter();
            var serializer = new System.Xml.Serialization.XmlSerializer(typeof(BusinessSetup));

            serializer.Serialize(stringWriter, this);
            return stringWriter.ToString();
        }

        /// <summary>
        /// Makes a deep copy by round-tripping through XML: the setup is serialized to a string and
        /// read back into a brand-new object graph. Only state that XmlSerializer writes, such as
        /// public read/write fields and properties, survives the trip; anything it skips comes back
        /// at its default or initializer value.
        /// </summary>
        public BusinessSetup Clone()
        {
            var stringWriter = new System.IO.StringWriter();
            var serializer = new System.Xml.Serialization.XmlSerializer(typeof(BusinessSetup));

            serializer.Serialize(stringWriter, this);

            // The cast cannot fail, because the serializer was created for BusinessSetup.
            return (BusinessSetup)serializer.Deserialize(new System.IO.StringReader(stringWriter.ToString()));
        }
    }

    /// <summary>
    /// Settings for one group: gains, A-scan window, pulse and filter values, one beam-formation
    /// setup, plus the group's contexts and alarms.
    /// </summary>
    public class ContextGroupSetup : IEquatable<ContextGroupSetup>
    {
        public uint ID;
        public double Gain;
        public bool HasAReferenceGain;
        public double ReferenceGain;
        public double SoftGain;
        public long AScanStart;
        public long AScanRange;
        public AscanExtraRangeType AScanExtraRangeType;
        public double WedgeDelay;
        public double SoundVelocity;
        public double PulseWidth;
        public double RejectionLevel;
        public double ReferenceAmplitude;
        public uint AScanPointQuantity;
        public bool IsVideoFilterEnabled;
        public uint AveragingFactor;
        public TransceiverMode TransceiverMode;
        public RectificationType RectificationType;
        public WaveType WaveType;
        public Technology GroupTechnology;
        public uint ConnectorIdentifier;
        public Technology ConnectorTechnology;

        /// <summary>
        /// Equals expects only one of these four to be set on this instance, and it checks them in
        /// the order declared here.
        /// </summary>
        public ConventionalBeamSetup ConventionalBeamSetup;
        public SectorialBeamFormationSetup SectorialBeamSetup;
        public LinearBeamFormationSetup LinearBeamSetup;
        public CompoundBeamFormationSetup CompoundBeamSetup;
        public BeamFormationType BeamFormationType;

        public PulseWidthType PulseWidthType;

        /// <summary>
        /// Nullable, so == in Equals is true when both are null or both hold the same value.
        /// </summary>
        public uint? AScanSynchronization;
        public FilterSetup Filter = new FilterSetup();

        public CalibrationStateSetup CalibrationState;

        public List<ContextSetup> ContextSetups = new List<ContextSetup>();
        public List<Alarm.AlarmSetup> Alarms = new List<Alarm.AlarmSetup>();

        public bool IsAutoNumberOfPoints;

        public InspectionTechnique InspectionTechnique;
        public double SmoothingFilter;

        /// <summary>
        /// Compares contexts first so a mismatch there ends the check early. It then evaluates the
        /// large scalar expression, and finally folds the conditional reference-gain and beam-setup
        /// checks into areEquals with &amp;=.
        /// </summary>
        public bool Equals(ContextGroupSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            if (!ContextSetups.SequenceEqual(other.ContextSetups))
                return false;

            // AScanStart and AScanRange are long values widened to double for the tolerance
            // comparison. PulseWidth is skipped when the pulse width type is Auto; PulseWidthType
            // must already be equal, so checking only this side's type is enough. CalibrationState
            // goes through static object.Equals, so two nulls match.
            bool areEquals = (ID == other.ID) &&
                        Math.Comparison.AreApproximatelyEqual(Gain, other.Gain, DoublePrecision) &&
                        Math.Comparison.AreApproximatelyEqual(AScanStart, other.AScanStart, DoublePrecision) &&
                        Math.Comparison.AreApproximatelyEqual(AScanRange, other.AScanRange, DoublePrecision) &&
                        Math.Comparison.AreApproximatelyEqual(WedgeDelay, other.WedgeDelay, DoublePrecision) &&
                        Math.Comparison.AreApproximatelyEqual(SoundVelocity, other.SoundVelocity, DoublePrecision) &&
                        Math.Comparison.AreApproximatelyEqual(RejectionLevel, other.RejectionLevel, DoublePrecision) &&
                        Math.Comparison.AreApproximatelyEqual(ReferenceAmplitude, other.ReferenceAmplitude, DoublePrecision) &&
                        HasAReferenceGain == other.HasAReferenceGain &&
                        AScanPointQuantity == other.AScanPointQuantity &&
                        IsVideoFilterEnabled == other.IsVideoFilterEnabled &&
                        AveragingFactor == other.AveragingFactor &&
                        TransceiverMode == other.TransceiverMode &&
                        InspectionTechnique == other.InspectionTechnique &&
                        RectificationType == other.RectificationType &&
                        Filter.Equals(other.Filter) &&
                        WaveType == other.WaveType &&
                        GroupTechnology == other.GroupTechnology &&
                        ConnectorIdentifier == other.ConnectorIdentifier &&
                        BeamFormationType == other.BeamFormationType &&
                        AScanExtraRangeType == other.AScanExtraRangeType &&
                        PulseWidthType == other.PulseWidthType && 
                        (PulseWidthType == PulseWidthType.Auto || Math.Comparison.AreApproximatelyEqual(PulseWidth, other.PulseWidth, DoublePrecision)) &&
                        AScanSynchronization == other.AScanSynchronization &&
                        Equals(CalibrationState, other.CalibrationState) &&
                        Alarms.SequenceEqual(other.Alarms) &&
                        IsAutoNumberOfPoints == other.IsAutoNumberOfPoints &&
                        Math.Comparison.AreApproximatelyEqual(SmoothingFilter, other.SmoothingFilter, DoublePrecision) &&
                        Math.Comparison.AreApproximatelyEqual(SoftGain, other.SoftGain, DoublePrecision);

            // HasAReferenceGain is already required to be equal, so ReferenceGain is compared only
            // when both groups have one. Example: both flags false with ReferenceGain 3 versus 5
            // still counts as equal.
            if (HasAReferenceGain && other.HasAReferenceGain)
            {
                areEquals &= Math.Comparison.AreApproximatelyEqual(ReferenceGain, other.ReferenceGain, DoublePrecision);
            }


            // The first non-null beam setup on this side, in the order Conventional, Sectorial,
            // Linear, Compound, is compared with the other's matching field through its own
            // Equals, and the remaining three on this side must be null. Example: with only
            // LinearBeamSetup set, the first two tests fail and the Linear branch decides the
            // result. When none is set, the other group must have none either.
            if (ConventionalBeamSetup != null)
            {
                areEquals &= ConventionalBeamSetup.Equals(other.ConventionalBeamSetup);
                areEquals &= ((SectorialBeamSetup == null) && (LinearBeamSetup == null)) && (CompoundBeamSetup == null);
                
            }
            else if (SectorialBeamSetup != null)
            {
                areEquals &= SectorialBeamSetup.Equals(other.SectorialBeamSetup);
                areEquals &= ((ConventionalBeamSetup == null)) &&  (LinearBeamSetup == null) && (CompoundBeamSetup == null);
            }
            else if (LinearBeamSetup != null)
            {
                areEquals &= LinearBeamSetup.Equals(other.LinearBeamSetup);
                areEquals &= ((ConventionalBeamSetup == null) && (SectorialBeamSetup == null) && (CompoundBeamSetup == null));
            }
            else if (CompoundBeamSetup != null)
            {
                areEquals &= CompoundBeamSetup.Equals(other.CompoundBeamSetup);
                areEquals &= ((ConventionalBeamSetup == null) && (SectorialBeamSetup == null) && (LinearBeamSetup == null));
            }
            else
                areEquals &= other.ConventionalBeamSetup == null &&
                             other.SectorialBeamSetup == null &&
                             other.LinearBeamSetup == null &&
                             other.CompoundBeamSetup == null;


            return areEquals;
        }

        public override bool Equals(object other)
        {
            return Equals(other as ContextGroupSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    /// <summary>
    /// One context of a group: delay, gain offsets, angles, positional offsets, an optional
    /// time-corrected gain curve and its gates.
    /// </summary>
    public class ContextSetup : IEquatable<ContextSetup>
    {
        public uint ID;
        public double BeamDelay;
        public double GainOffset;
        public double SumGain;
        public SumGainMode SumGainMode;
        public double SkewAngle;
        public TimeCorrectedGainCurveSetup TimeCorrectedGainCurve;
        public double ScanOffset;
        public double IndexOffset;
        public double RefractedAngle;

        /// <summary>
        /// Compared in stored order, so gate order matters for equality.
        /// </summary>
        public List<GateSetup> GateSetups = new List<GateSetup>();

        public bool Equals(ContextSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // SumGain only matters when the shared SumGainMode is not Auto. ScanOffset and
            // IndexOffset use the overload without DoublePrecision, so they get the helper's
            // default tolerance. TimeCorrectedGainCurve goes through static object.Equals, so two
            // nulls match.
            return ID == other.ID &&
                    Math.Comparison.AreApproximatelyEqual(BeamDelay, other.BeamDelay, DoublePrecision) &&
                   Math.Comparison.AreApproximatelyEqual(GainOffset, other.GainOffset, DoublePrecision) &&
                   (SumGainMode == other.SumGainMode &&
                               (SumGainMode == SumGainMode.Auto || Math.Comparison.AreApproximatelyEqual(SumGain, other.SumGain, DoublePrecision))) &&
                   Math.Comparison.AreApproximatelyEqual(SkewAngle, other.SkewAngle, DoublePrecision) &&
                   Equals(TimeCorrectedGainCurve, other.TimeCorrectedGainCurve) &&
                   Math.Comparison.AreApproximatelyEqual(ScanOffset, other.ScanOffset) &&
                   Math.Comparison.AreApproximatelyEqual(IndexOffset, other.IndexOffset) &&
                   Math.Comparison.AreApproximatelyEqual(RefractedAngle, other.RefractedAngle, DoublePrecision) &&
                   GateSetups.SequenceEqual(other.GateSetups);
        }

        public override bool Equals(object other)
        {
            return Equals(other as ContextSetup);
        }

        /// <summary>
        /// Built only from ID, SumGainMode and gate count, all of which Equals requires to match
        /// exactly, so equal contexts always hash alike even though the tolerance-compared fields
        /// are left out. Multiplying by the prime 397 spreads bits between steps, and unchecked
        /// lets the product wrap instead of throwing under checked compilation.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                var hash = ID.GetHashCode();
                hash = (hash * 397) ^ SumGainMode.GetHashCode();
                hash = (hash * 397) ^ (GateSetups == null ? 0 : GateSetups.Count);
                return hash;
            }
        }
    }

    /// <summary>
    /// Shape of one counterbore: its type plus slope offset, width and height.
    /// </summary>
    public class CounterboreSetup : IEquatable<CounterboreSetup>
    {
        public CounterboreType Type;
        public double SlopeOffset;
        public double SlopeWidth;
        public double SlopeHeight;

        public bool Equals(CounterboreSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            return (Type == other.Type)
                   && Math.Comparison.AreApproximatelyEqual(SlopeOffset, other.SlopeOffset, DoublePrecision)
                   && Math.Comparison.AreApproximatelyEqual(SlopeWidth, other.SlopeWidth, DoublePrecision)
                   && Math.Comparison.AreApproximatelyEqual(SlopeHeight, other.SlopeHeight, DoublePrecision);
        }

        public override bool Equals(object other)
        {
            return Equals(other as CounterboreSetup);
        }

        /// <summary>
        /// Type is the only exactly compared field, so equal counterbores always share this hash;
        /// the slope values, which are compared with a tolerance, stay out of it.
        /// </summary>
        public override int GetHashCode()
        {
            return Type.GetHashCode();
        }
    }

    /// <summary>
    /// Scan and index extents and resolutions of the data area.
    /// </summary>
    public class DataAreaSetup : IEquatable<DataAreaSetup>
    {
        public double ScanStart;
        public double ScanEnd;
        public double ScanResolution;
        public double IndexStart;
        public double IndexEnd;
        public double IndexResolution;

        /// <summary>
        /// All six values are compared with DoublePrecision; without a same-reference shortcut,
        /// comparing an instance with itself simply runs the six comparisons.
        /// </summary>
        public bool Equals(DataAreaSetup other)
        {
            if (other == null)
                return false;

            return Math.Comparison.AreApproximatelyEqual(ScanStart, other.ScanStart, DoublePrecision) &&
                    Math.Comparison.AreApproximatelyEqual(ScanEnd, other.ScanEnd, DoublePrecision) &&
                    Math.Comparison.AreApproximatelyEqual(ScanResolution, other.ScanResolution, DoublePrecision) &&
                    Math.Comparison.AreApproximatelyEqual(IndexStart, other.IndexStart, DoublePrecision) &&
                    Math.Comparison.AreApproximatelyEqual(IndexEnd, other.IndexEnd, DoublePrecision) &&
                    Math.Comparison.AreApproximatelyEqual(IndexResolution, other.IndexResolution, DoublePrecision);
        }

        public override bool Equals(object other)
        {
            return Equals(other as DataAreaSetup);
        }

        /// <summary>
        /// Constant hash: every field is compared with a tolerance, so any hash derived from them
        /// could split instances that Equals treats as equal. The cost is that all instances land
        /// in one bucket.
        /// </summary>
        public override int GetHashCode()
        {
            return 0;
        }

        /// <summary>
        /// MemberwiseClone copies the six doubles, so the clone shares no state with the original.
        /// </summary>
        public DataAreaSetup Clone()
        {
            return MemberwiseClone() as DataAreaSetup;
        }
    }

    public class EncoderSetup : IEquatable<EncoderSetup>
    {
        public uint Identifier;
        public EncoderType EncoderType;
        public double Resolution;
        public Polarity Polarity;
        public DirectionMode DirectionMode;
        public bool ResetOtherEncoderOnCount;

        public bool Equals(EncoderSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Resolution uses double.Equals, an exact comparison unlike the tolerant ones
            // elsewhere; under it NaN equals NaN.
            return Identifier == other.Identifier &&
                   EncoderType == other.EncoderType &&
                   Resolution.Equals(other.Resolution) &&
                   Polarity == other.Polarity &&
                   DirectionMode == other.DirectionMode &&
                   ResetOtherEncoderOnCount == other.ResetOtherEncoderOnCount;
        }

        /// <summary>
        /// Requires the exact runtime type, so a derived-class instance never equals a base
        /// instance through this overload.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != this.GetType()) return false;
            return Equals((EncoderSetup)obj);
        }

        /// <summary>
        /// Mixes the fields Equals compares exactly, except ResetOtherEncoderOnCount. In the
        /// Polarity step, * binds tighter than ^, so Polarity is multiplied by 397 before the XOR.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = (int)Identifier;
                hashCode = (hashCode * 397) ^ (int)EncoderType;
                hashCode = (hashCode * 397) ^ Resolution.GetHashCode();
                hashCode = (hashCode * 397) ^ (int)Polarity * 397;
                hashCode = (hashCode * 397) ^ (int)DirectionMode;
                return hashCode;
            }
        }
    }

    /// <summary>
    /// Encoder definitions, inspection type, clicker-reset and acquisition-start positions, and the
    /// mapping of axes to encoders.
    /// </summary>
    public class EncodingSetup : IEquatable<EncodingSetup>
    {
        public List<EncoderSetup> EncoderSetups = new List<EncoderSetup>();
        public InspectionType InspectionType;
        public double ClickerResetScanPosition;
        public double ClickerResetIndexPosition;
        public double AcquisitionStartScanPosition;
        public double AcquisitionStartIndexPosition;
        public List<InspectionEncoderSetup> InspectionEncoderSetups = new List<InspectionEncoderSetup>();

        public bool Equals(EncodingSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Both encoder lists are sorted by Identifier before comparison, so stored order does
            // not matter: a list holding ids 2 then 1 matches one holding 1 then 2. OrderBy is
            // stable, so encoders that share an identifier keep their relative order and must line
            // up as stored.
            var orderedEncoderSetup = EncoderSetups.OrderBy(e => e.Identifier); 
            var orderedOtherEncoderSetup = other.EncoderSetups.OrderBy(e => e.Identifier);
            if (!orderedEncoderSetup.SequenceEqual(orderedOtherEncoderSetup))
                return false;

            if (InspectionType != other.InspectionType)
                return false;

            // These four positions use the overload without DoublePrecision, so the helper's
            // default tolerance applies.
            if (!Math.Comparison.AreApproximatelyEqual(ClickerResetScanPosition, other.ClickerResetScanPosition))
                return false;

            if (!Math.Comparison.AreApproximatelyEqual(ClickerResetIndexPosition, other.ClickerResetIndexPosition))
                return false;

            if (!Math.Comparison.AreApproximatelyEqual(AcquisitionStartScanPosition, other.AcquisitionStartScanPosition))
                return false;

            if (!Math.Comparison.AreApproximatelyEqual(AcquisitionStartIndexPosition, other.AcquisitionStartIndexPosition))
                return false;

            // Same order-insensitive rule as the encoders, keyed on Axis.
            var orderedInspectionEncoderSetups = InspectionEncoderSetups.OrderBy(i => i.Axis); 
            var orderedOtherInspectionEncoderSetups = other.InspectionEncoderSetups.OrderBy(i => i.Axis);
            return orderedInspectionEncoderSetups.SequenceEqual(orderedOtherInspectionEncoderSetups);
        }

        public override bool Equals(object other)
        {
            return Equals(other as EncodingSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    /// <summary>
    /// Filter type, cutoff and center frequencies, and a TOFD customization flag.
    /// </summary>
    public class FilterSetup : IEquatable<FilterSetup>
    {
        public FilterType Type;
        public double LowerCutoffFrequency;
        public double UpperCutoffFrequency;
        public double CenterFreq;
        public bool HasTofdCustomization;

        public bool Equals(FilterSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Frequencies use the default-tolerance overload; Type and the TOFD flag must match
            // exactly.
            return Type == other.Type &&
                    Math.Comparison.AreApproximatelyEqual(LowerCutoffFrequency, other.LowerCutoffFrequency) &&
                    Math.Comparison.AreApproximatelyEqual(UpperCutoffFrequency, other.UpperCutoffFrequency) &&
                    Math.Comparison.AreApproximatelyEqual(CenterFreq, other.CenterFreq) &&
                    HasTofdCustomization.Equals(other.HasTofdCustomization);
        }

        public override bool Equals(object other)
        {
            return Equals(other as FilterSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    /// <summary>
    /// One gate: enable flag, start, width, threshold, detection settings and an optional source
    /// gate for synchronization.
    /// </summary>
    public class GateSetup : IEquatable<GateSetup>
    {
        public uint ID;
        public bool IsEnabled;
        public long Start;
        public long Width;
        public double Threshold;
        public GateEventType EventType;
        public GatePeakType PeakType;
        public GateSignalPolarity SignalPolarity;
        public GateConfigurationType ConfigurationType;
        public uint? SynchronizationSourceGateId;

        public bool Equals(GateSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Start and Width are long values widened to double for the tolerance comparison.
            // SynchronizationSourceGateId matches when both are null or both hold the same id.
            return ID == other.ID &&
                    IsEnabled == other.IsEnabled &&
                    Math.Comparison.AreApproximatelyEqual(Start, other.Start, DoublePrecision) &&
                    Math.Comparison.AreApproximatelyEqual(Width, other.Width, DoublePrecision) &&
                    Math.Comparison.AreApproximatelyEqual(Threshold, other.Threshold, DoublePrecision) &&
                    EventType == other.EventType &&
                    PeakType == other.PeakType &&
                    SignalPolarity == other.SignalPolarity &&
                    ConfigurationType == other.ConfigurationType &&
                    SynchronizationSourceGateId == other.SynchronizationSourceGateId;
        }

        public override bool Equals(object other)
        {
            return Equals(other as GateSetup);
        }

        /// <summary>
        /// Leaves out Start, Width and Threshold, the tolerance-compared fields, so equal gates
        /// always hash alike; a null SynchronizationSourceGateId contributes 0.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                var hash = ID.GetHashCode();
                hash = (hash * 397) ^ IsEnabled.GetHashCode();
                hash = (hash * 397) ^ EventType.GetHashCode();
                hash = (hash * 397) ^ PeakType.GetHashCode();
                hash = (hash * 397) ^ SignalPolarity.GetHashCode();
                hash = (hash * 397) ^ ConfigurationType.GetHashCode();
                hash = (hash * 397) ^ SynchronizationSourceGateId.GetHashCode();
                return hash;
            }
        }
    }

    /// <summary>
    /// Links one axis to the identifier of an encoder in EncodingSetup.EncoderSetups.
    /// </summary>
    public class InspectionEncoderSetup : IEquatable<InspectionEncoderSetup>
    {
        public EncoderAxis Axis;
        public uint EncoderIdentifier;

        public bool Equals(InspectionEncoderSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            return Axis == other.Axis &&
                   EncoderIdentifier == other.EncoderIdentifier;
        }

        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != this.GetType()) return false;
            return Equals((InspectionEncoderSetup)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // The unchecked cast turns identifiers above int.MaxValue into negative values,
                // which still serve as hash input.
                return ((int)Axis * 397) ^ (int)EncoderIdentifier;
            }
        }
    }

    /// <summary>
    /// Acoustic and physical properties of a material, with an optional shear-wave velocity.
    /// </summary>
    public class MaterialSetup : IEquatable<MaterialSetup>
    {
        /// <summary>
        /// Key takes no part in Equals, so materials with different keys but matching properties
        /// compare equal.
        /// </summary>
        public string Key;
        public double LongitudinalWaveVelocity;
        public double? ShearWaveVelocity;
        public double Density;
        public double LongitudinalWaveAttenuationCoefficient;
        public double ShearWaveAttenuationCoefficient;

        public bool Equals(MaterialSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Presence of a shear velocity must match first. One null and one set is unequal; both
            // null skips the value check below. Example: null versus 3200 returns false here,
            // while 3200 versus 3200 moves on to the value comparison.
            if ((ShearWaveVelocity != null) != (other.ShearWaveVelocity != null))
                return false;

            if  (!Math.Comparison.AreApproximatelyEqual(LongitudinalWaveVelocity, other.LongitudinalWaveVelocity, DoublePrecision) ||
                     !Math.Comparison.AreApproximatelyEqual(Density, other.Density, DoublePrecision) ||
                     !Math.Comparison.AreApproximatelyEqual(LongitudinalWaveAttenuationCoefficient, 
                                                   other.LongitudinalWaveAttenuationCoefficient, DoublePrecision) ||
                     !Math.Comparison.AreApproximatelyEqual(ShearWaveAttenuationCoefficient, 
                                                            other.ShearWaveAttenuationCoefficient, DoublePrecision))
            {
                return false;
            }
            if (ShearWaveVelocity != null && other.ShearWaveVelocity != null &&
                !Math.Comparison.AreApproximatelyEqual(ShearWaveVelocity.Value, other.ShearWaveVelocity.Value,
                    DoublePrecision))
            {
                return false;
            }

            return true;
        }

        public override bool Equals(object other)
        {
            return Equals(other as MaterialSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    /// <summary>
    /// Probe positioning entries, compared without regard to stored order.
    /// </summary>
    public class MechanicalSetup : IEquatable<MechanicalSetup>
    {
        public List<ProbePositioningSetup> ProbePositioningSetups = new List<ProbePositioningSetup>();

        public bool Equals(MechanicalSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;
            
            // Sorted by connector, then by IsReceiver with false before true, so a transmitting
            // and a receiving entry on the same connector line up in both lists whatever their
            // stored order.
            var orderedProbePositioning = ProbePositioningSetups.OrderBy(p => p.ConnectorIdentifier).ThenBy(p => p.IsReceiver);
            var orderedOtherProbePositioning = other.ProbePositioningSetups.OrderBy(p => p.ConnectorIdentifier).ThenBy(p => p.IsReceiver);

            return orderedProbePositioning.SequenceEqual(orderedOtherProbePositioning);
        }

        public override bool Equals(object other)
        {
            return Equals(other as MechanicalSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    /// <summary>
    /// Pipe geometry, scan orientation, material, optional weld and counterbores.
    /// </summary>
    public class PipeSetup : IEquatable<PipeSetup>
    {
        public double InnerRadius;
        public double OuterRadius;
        public double Length;
        public double AngularOpening;
        public ScanOrientation ScanOrientation;
        public MaterialSetup Material = new MaterialSetup();
        public WeldSetup Weld;
        public List<CounterboreSetup> Counterbores = new List<CounterboreSetup>();

        public bool Equals(PipeSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Material and Weld go through static object.Equals, which treats two nulls as equal
            // and otherwise calls the virtual Equals. Counterbores must match in stored order.
            return Equals(Material, other.Material) &&
                    Math.Comparison.AreApproximatelyEqual(InnerRadius, other.InnerRadius, DoublePrecision) &&
                    Math.Comparison.AreApproximatelyEqual(OuterRadius, other.OuterRadius, DoublePrecision) &&
                    Math.Comparison.AreApproximatelyEqual(Length, other.Length, DoublePrecision) &&
                    Math.Comparison.AreApproximatelyEqual(AngularOpening, other.AngularOpening, DoublePrecision) &&
                    ScanOrientation == other.ScanOrientation &&
                    Equals(Weld, other.Weld) &&
                    Counterbores.SequenceEqual(other.Counterbores);
        }

        public override bool Equals(object other)
        {
            return Equals(other as PipeSetup);
        }

        public override int GetHashCode()
        {
            // Uses ScanOrientation and the counterbore count, both of which Equals requires to
            // match, so equal pipes share a hash.
            unchecked { return (ScanOrientation.GetHashCode() * 397) ^ (Counterbores == null ? 0 : Counterbores.Count); }
        }
    }
}
