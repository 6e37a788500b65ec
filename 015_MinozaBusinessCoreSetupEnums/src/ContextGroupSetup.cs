/*
 * Settings of one context group: gains, A-scan window and sampling, acoustic values, filter,
 * transceiver and beam formation, calibration state and sizing, and its list of contexts. Equals
 * decides whether two groups hold the same settings. It checks the context list first, then scalar
 * and enum fields, then the optional beam and sample parts, each allowing null.
 * ProgrammedAScanStart, ProgrammedAScanRange, ConnectorTechnology and ComplianceSetup take no part
 * in that comparison.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using Minoza.BusinessCore.Setup.Conventional;
using Minoza.BusinessCore.Setup.Enums;
using Minoza.BusinessCore.Setup.FocalLaws;
using Minoza.BusinessCore.Setup.Calibration;

namespace Minoza.BusinessCore.Setup
{
    public class ContextGroupSetup : IEquatable<ContextGroupSetup>
    {
        #region Internal Variables

        public uint ID;
        public double Gain;
        public bool HasAReferenceGain;
        public double ReferenceGain;
        public double SoftGain;
        public List<ContextSetup> ContextSetups = new List<ContextSetup>();
        public long AScanStart;
        public long ProgrammedAScanStart;
        public long AScanRange;
        public long ProgrammedAScanRange;
        public uint AScanPointQuantity;
        public uint AScanScaleFactor;
        public double WedgeDelay;
        public double SoundVelocity;
        public double PulseWidth;
        public double RejectionLevel;
        public double ReferenceAmplitude;
        public FilterSetup Filter = new FilterSetup();
        public bool IsVideoFilterEnabled;
        public uint AveragingFactor;
        public TransceiverMode TransceiverMode;
        public RectificationType RectificationType;
        public WaveType WaveType;
        public Technology GroupTechnology;
        public uint ConnectorIdentifier;
        public Technology ConnectorTechnology;
        /// <summary>
        /// Unlike Filter and ContextSetups, the fields from here on start as null, and Equals
        /// accepts null for those it compares.
        /// </summary>
        public ConventionalBeamSetup ConventionalBeamSetup;
        public SectorialBeamFormationSetup SectorialBeamSetup;
        public LinearBeamFormationSetup LinearBeamSetup;
        public CompoundBeamFormationSetup CompoundBeamSetup;
        public CustomBeamFormationSetup CustomBeamSetup;
        public BeamFormationType BeamFormationType;
        public PulseWidthType PulseWidthType;
        /// <summary>
        /// Nullable, so Equals treats two unset values as equal and an unset value as different
        /// from any number.
        /// </summary>
        public uint? AScanSynchronization;
        public CalibrationStateSetup CalibrationState;
        public InspectionTechnique InspectionTechnique;
        public double SmoothingFilter;
        public SizingType SizingType;
        public ComplianceSetup ComplianceSetup;
        public AscanSampleInformation AscanSampleInformation;
        public MergedBScanWindowSetup MergedBScanWindow;
        #endregion

        #region IEquatable<ContextGroupSetup> methods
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

            // A difference in the context list, in length, order or any element, ends the
            // comparison before the field checks.
            if (!ContextSetups.SequenceEqual(other.ContextSetups))
            {
                return false;
            }

            // Any one mismatch makes the groups unequal; floating and A-scan window values go
            // through Comparison.AreApproximatelyEqual without an explicit tolerance, while
            // counts, flags and enums must match exactly. PulseWidth counts only when
            // PulseWidthType is not Auto, and since the types were just found equal, two Auto
            // groups with widths 50 and 100 still match. ReferenceGain counts only when both
            // groups have one, and the HasAReferenceGain check keeps a group with a reference gain
            // from matching one without.
            if (ID != other.ID ||
                !Comparison.AreApproximatelyEqual(Gain, other.Gain) ||
                !Comparison.AreApproximatelyEqual(AScanStart, other.AScanStart) ||
                !Comparison.AreApproximatelyEqual(AScanRange, other.AScanRange) ||
                !Comparison.AreApproximatelyEqual(WedgeDelay, other.WedgeDelay) ||
                !Comparison.AreApproximatelyEqual(SoundVelocity, other.SoundVelocity) ||
                !Comparison.AreApproximatelyEqual(RejectionLevel, other.RejectionLevel) ||
                !Comparison.AreApproximatelyEqual(ReferenceAmplitude, other.ReferenceAmplitude) ||
                HasAReferenceGain != other.HasAReferenceGain ||
                AScanPointQuantity != other.AScanPointQuantity ||
                AScanScaleFactor != other.AScanScaleFactor ||
                IsVideoFilterEnabled != other.IsVideoFilterEnabled ||
                AveragingFactor != other.AveragingFactor ||
                TransceiverMode != other.TransceiverMode ||
                InspectionTechnique != other.InspectionTechnique ||
                RectificationType != other.RectificationType ||
                !Filter.Equals(other.Filter) ||
                WaveType != other.WaveType ||
                GroupTechnology != other.GroupTechnology ||
                ConnectorIdentifier != other.ConnectorIdentifier ||
                BeamFormationType != other.BeamFormationType ||
                PulseWidthType != other.PulseWidthType ||
                (PulseWidthType != PulseWidthType.Auto && !Comparison.AreApproximatelyEqual(PulseWidth, other.PulseWidth)) ||
                AScanSynchronization != other.AScanSynchronization ||
                !Equals(CalibrationState, other.CalibrationState) ||
                !Comparison.AreApproximatelyEqual(SmoothingFilter, other.SmoothingFilter) ||
                !Comparison.AreApproximatelyEqual(SoftGain, other.SoftGain) ||
                SizingType != other.SizingType ||
                (HasAReferenceGain && other.HasAReferenceGain) && !Comparison.AreApproximatelyEqual(ReferenceGain, other.ReferenceGain))
            {
                return false;
            }

            // Each optional part matches when both are null, or when this one is present and its
            // Equals accepts the other; when only this group's part is null the pair fails.
            return (ConventionalBeamSetup == null && other.ConventionalBeamSetup == null || ConventionalBeamSetup != null && ConventionalBeamSetup.Equals(other.ConventionalBeamSetup)) &&
                   (SectorialBeamSetup == null && other.SectorialBeamSetup == null || SectorialBeamSetup != null && SectorialBeamSetup.Equals(other.SectorialBeamSetup)) &&
                   (LinearBeamSetup == null && other.LinearBeamSetup == null || LinearBeamSetup != null && LinearBeamSetup.Equals(other.LinearBeamSetup)) &&
                   (CompoundBeamSetup == null && other.CompoundBeamSetup == null || CompoundBeamSetup != null && CompoundBeamSetup.Equals(other.CompoundBeamSetup)) &&
                   (CustomBeamSetup == null && other.CustomBeamSetup == null || CustomBeamSetup != null && CustomBeamSetup.Equals(other.CustomBeamSetup)) &&
                   (AscanSampleInformation == null && other.AscanSampleInformation == null || AscanSampleInformation != null && AscanSampleInformation.Equals(other.AscanSampleInformation)) &&
                   (MergedBScanWindow == null && other.MergedBScanWindow == null || MergedBScanWindow != null && MergedBScanWindow.Equals(other.MergedBScanWindow));
        }

        public override bool Equals(object other)
        {
            return Equals(other as ContextGroupSetup);
        }

        /// <summary>
        /// Constant because Equals uses tolerances on many fields; every group shares one hash
        /// bucket, so hashed lookups fall back to Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return 0;
        }
        #endregion
    }
}
