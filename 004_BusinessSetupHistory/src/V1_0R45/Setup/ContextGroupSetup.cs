/*
 * Holds one group's acquisition settings as public fields that XmlSerializer writes mostly as
 * attributes. Its per-beam ContextSetup list, filter, beam-formation, calibration and window
 * objects are written as child elements. Equals compares the context list in order, then most
 * scalar fields exactly or through Comparison.AreApproximatelyEqual, then each optional child
 * object, where a null child matches only a null child. Because several numbers are compared with
 * a tolerance, GetHashCode returns a constant, so any two equal instances hash alike.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R45.Setup
{
    [Serializable]
    public class ContextGroupSetup : IEquatable<ContextGroupSetup>
    {
        /// <summary>
        /// Starts empty rather than null because Equals passes it straight to SequenceEqual, which
        /// throws on a null source. Order matters there, so the same contexts listed in another
        /// order make two groups unequal.
        /// </summary>
        public List<ContextSetup> ContextSetups=new List<ContextSetup>();

        [XmlAttribute]
        public uint ID;

        [XmlAttribute]
        public double Gain;

        /// <summary>
        /// Controls the ReferenceGain comparison: ReferenceGain only counts in Equals when this
        /// flag is true on both groups.
        /// </summary>
        [XmlAttribute]
        public bool HasAReferenceGain;

        [XmlAttribute]
        public double ReferenceGain;

        [XmlAttribute]
        public double SoftGain;

        [XmlAttribute]
        public long AScanStart;

        [XmlAttribute]
        public long ProgrammedAScanStart;

        [XmlAttribute]
        public long AScanRange;

        [XmlAttribute]
        public long ProgrammedAScanRange;

        [XmlAttribute]
        public Enums.AscanExtraRangeType AScanExtraRangeType;

        [XmlAttribute]
        public double WedgeDelay;

        [XmlAttribute]
        public double SoundVelocity;

        [XmlAttribute]
        public double PulseWidth;

        [XmlAttribute]
        public double RejectionLevel;

        [XmlAttribute]
        public double ReferenceAmplitude;

        [XmlAttribute]
        public uint AScanPointQuantity;

        [XmlAttribute]
        public bool IsVideoFilterEnabled;

        [XmlAttribute]
        public uint AveragingFactor;

        [XmlAttribute]
        public Enums.TransceiverMode TransceiverMode;

        [XmlAttribute]
        public Enums.RectificationType RectificationType;

        [XmlAttribute]
        public Enums.WaveType WaveType;

        [XmlAttribute]
        public Enums.Technology GroupTechnology;

        [XmlAttribute]
        public uint ConnectorIdentifier;

        [XmlAttribute]
        public Enums.Technology ConnectorTechnology;


        public Conventional.ConventionalBeamSetup ConventionalBeamSetup;
        public FocalLaws.SectorialBeamFormationSetup SectorialBeamSetup;
        public FocalLaws.LinearBeamFormationSetup LinearBeamSetup;
        public FocalLaws.CompoundBeamFormationSetup CompoundBeamSetup;
        public FocalLaws.CustomBeamFormationSetup CustomBeamSetup;

        [XmlAttribute]
        public Enums.BeamFormationType BeamFormationType;

        /// <summary>
        /// When this is Auto on both groups, PulseWidth is left out of Equals, so two Auto groups
        /// with widths 50 and 60 still compare equal.
        /// </summary>
        [XmlAttribute]
        public Enums.PulseWidthType PulseWidthType;

        public uint? AScanSynchronization;
        public Calibration.CalibrationStateSetup CalibrationState;

        [XmlAttribute]
        public bool IsAutoNumberOfPoints;

        [XmlAttribute]
        public Enums.InspectionTechnique InspectionTechnique;

        [XmlAttribute]
        public double SmoothingFilter;


        /// <summary>
        /// Equals calls Filter.Equals directly on this instance's filter, so this one must stay
        /// non-null. A null filter on the other group just makes the groups unequal.
        /// </summary>
        public FilterSetup Filter=new FilterSetup();

        [XmlAttribute]
        public Enums.SizingType SizingType;

        public ComplianceSetup ComplianceSetup;
        public AscanSampleInformation AscanSampleInformation;

        public MergedBScanWindowSetup MergedBScanWindow;

        /// <summary>
        /// Works in stages: null and same-reference shortcuts, an early exit on the ordered context
        /// list, one short-circuit chain over the scalar fields, then non-short-circuit &amp;=
        /// steps for ReferenceGain and the optional child objects.
        /// </summary>
        public bool Equals(ContextGroupSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // SequenceEqual requires equal counts and calls ContextSetup.Equals element by
            // element.
            if (!this.ContextSetups.SequenceEqual(other.ContextSetups))
            {
                return false;
            }


            // Long fields such as AScanStart go through the same tolerant comparison as the
            // doubles, while IDs, counts, flags and enums must match exactly. Once one field
            // differs, && stops evaluating the later ones. PulseWidthType must match before the
            // Auto test, so that test sees the same mode on both sides.
            bool areEquals= this.ID == other.ID
                && Comparison.AreApproximatelyEqual(this.Gain, other.Gain)
                && Comparison.AreApproximatelyEqual(this.AScanStart, other.AScanStart)
                && Comparison.AreApproximatelyEqual(this.AScanRange, other.AScanRange)
                && Comparison.AreApproximatelyEqual(this.WedgeDelay, other.WedgeDelay)
                && Comparison.AreApproximatelyEqual(this.SoundVelocity, other.SoundVelocity)
                && Comparison.AreApproximatelyEqual(this.RejectionLevel, other.RejectionLevel)
                && Comparison.AreApproximatelyEqual(this.ReferenceAmplitude, other.ReferenceAmplitude)
                && this.HasAReferenceGain == other.HasAReferenceGain
                && this.AScanPointQuantity==other.AScanPointQuantity
                && this.IsVideoFilterEnabled == other.IsVideoFilterEnabled
                && this.AveragingFactor == other.AveragingFactor
                && this.TransceiverMode == other.TransceiverMode
                && this.InspectionTechnique == other.InspectionTechnique
                && this.RectificationType == other.RectificationType
                && this.Filter.Equals(other.Filter)
                && this.WaveType == other.WaveType
                && this.GroupTechnology == other.GroupTechnology
                && this.ConnectorIdentifier == other.ConnectorIdentifier
                && BeamFormationType == other.BeamFormationType
                && AScanExtraRangeType == other.AScanExtraRangeType
                && PulseWidthType == other.PulseWidthType
                && (PulseWidthType == Enums.PulseWidthType.Auto || Comparison.AreApproximatelyEqual ( PulseWidth , other.PulseWidth))
                && AScanSynchronization == other.AScanSynchronization
                && Equals(CalibrationState, other.CalibrationState)
                && IsAutoNumberOfPoints == other.IsAutoNumberOfPoints
                && Comparison.AreApproximatelyEqual(SmoothingFilter, other.SmoothingFilter)
                && Comparison.AreApproximatelyEqual(SoftGain, other.SoftGain)
                && SizingType == other.SizingType;
            
            // HasAReferenceGain already had to match in the chain above, so this compares
            // ReferenceGain only when both groups have one. Two groups without one are equal
            // whatever ReferenceGain holds.
            if (HasAReferenceGain && other.HasAReferenceGain)
            {
                areEquals &= Comparison.AreApproximatelyEqual(ReferenceGain, other.ReferenceGain);
            }
         

            // Each optional child uses the same pattern: if this side is null, the result is
            // whether the other side is null too; otherwise the child's own Equals decides.
            // Because &= does not short-circuit, every line runs even after a mismatch.
            areEquals &= this.ConventionalBeamSetup?.Equals(other.ConventionalBeamSetup) ?? other.ConventionalBeamSetup == null;
            areEquals &= this.SectorialBeamSetup?.Equals(other.SectorialBeamSetup) ?? other.SectorialBeamSetup == null;
            areEquals &= this.LinearBeamSetup?.Equals(other.LinearBeamSetup) ?? other.LinearBeamSetup == null;
            areEquals &= this.CompoundBeamSetup?.Equals(other.CompoundBeamSetup) ?? other.CompoundBeamSetup == null;
            areEquals &= this.CustomBeamSetup?.Equals(other.CustomBeamSetup) ?? other.CustomBeamSetup == null;
            areEquals &= this.AscanSampleInformation?.Equals(other.AscanSampleInformation) ?? other.AscanSampleInformation == null;
            areEquals &= this.MergedBScanWindow?.Equals(other.MergedBScanWindow) ?? other.MergedBScanWindow == null;
            
            return areEquals;
            
        }

        /// <summary>
        /// For any object that is not a ContextGroupSetup, as yields null, so the comparison
        /// returns false through the null check.
        /// </summary>
        public override bool Equals(object other)
        {
            return this.Equals(other as ContextGroupSetup);
        }

        /// <summary>
        /// A constant agrees with the tolerant Equals, but every instance shares one hash, so a
        /// hashed collection of these falls back to calling Equals on each candidate.
        /// </summary>
        public override int GetHashCode()
        {
            return 0;
        }
    }
}
