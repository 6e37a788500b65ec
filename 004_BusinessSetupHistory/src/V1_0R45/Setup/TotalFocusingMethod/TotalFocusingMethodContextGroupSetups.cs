using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R45.Setup.Enums;

namespace BusinessSetupHistory.V1_0R45.Setup.TotalFocusingMethod
{
    /// <summary>
    /// One TFM group: apertures, gains, wave types, velocities, gates, uncalibrated area and the
    /// contexts positioned along the scan. It is linked to its capture settings by
    /// FullMatrixCaptureSettingsIdentifier.
    /// </summary>
    public class TotalFocusingMethodContextGroupSetups : IEquatable<TotalFocusingMethodContextGroupSetups>
    {
        /// <summary>
        /// Backup of the uncalibrated area if the inspection technique
        /// </summary>
        public UncalibratedAreaSetup UncalibratedArea = new UncalibratedAreaSetup();

        /// <summary>
        /// List of all the gates linked to the <see cref="TotalFocusingMethodContextGroupSetups"/> construction.
        /// </summary>
        public List<BoxGateSetup> GateSetups = new List<BoxGateSetup>();

        /// <summary>
        /// First dimension of the FMC group usable to position the group within the scan lines
        /// </summary>
        public double IndexOffset;

        /// <summary>
        /// Unique identifier of the Tfm group among all the Tfm group.
        /// </summary>
        public int Identifier;

        /// <summary>
        /// List of all the <see cref="TotalFocusingMethodContextSetup"/> in the same FMC group
        /// </summary>
        public List<TotalFocusingMethodContextSetup> ContextSetups;

        /// <summary>
        /// Computation zone of the Tfm group
        /// </summary>
        public TotalFocusingMethodComputationZoneSetup ComputationZoneSetup;

        /// <summary>
        /// Unique identifier of the FMC configuration to use to generate the source FMC
        /// </summary>
        public int FullMatrixCaptureSettingsIdentifier;

        /// <summary>
        /// First active element in transmission for the full matrix capture
        /// </summary>
        public int FirstPulser;

        /// <summary>
        /// Number of active elements in transmission for the full matrix capture
        /// </summary>
        public int PulserAperture;

        /// <summary>
        /// First active element in reception for the full matrix capture
        /// </summary>
        public int FirstReceiver;

        /// <summary>
        /// Number of active elements in reception for the FMC
        /// </summary>
        public int ReceiverAperture;

        /// <summary>
        /// Method of rectification TFM
        /// </summary>
        public RectificationType RectificationType;

        /// <summary>
        /// Wave types to be transmitted in TFM.
        /// </summary>
        public List<WaveType> WaveTypesInTransmission;

        /// <summary>
        /// Wave types to be used to send TFM in reception.
        /// </summary>
        public List<WaveType> WaveTypesInReception;

        /// <summary>
        /// Technique of the inspection
        /// </summary>
        public TotalFocusingMethodInspectionTechnique InspectionTechnique;

        /// <summary>
        /// Gain in hardware
        /// </summary>
        public double Gain;

        /// <summary>
        /// Whether or not there is a reference gain.
        /// </summary>
        public bool HasAReferenceGain;

        /// <summary>
        /// Reference gain in hardware
        /// </summary>
        public double ReferenceGain;

        /// <summary>
        /// Gain in software
        /// </summary>
        public double SoftGain;

        /// <summary>
        /// Velocities of the sound in mm/μs
        /// </summary>
        public List<SoundVelocitySetup> SoundVelocities;

        /// <summary>
        /// Angle of the scatterer in the computation area.
        /// </summary>
        public double ScattererAngle;

        public bool IsScattererDirectional;

        public ComplianceSetup ComplianceSetup;

        public double ReferenceAmplitude;

        /// <summary>
        /// If TCG (time corrected gain i.e. the A-scan modification over distance) calibrated or not
        /// </summary>
        public bool IsTcgCalibrated;

        public TfmDataSource DataSource;

        /// <summary>
        /// Backup of the phase coherence configuration in case of <see cref="TotalFocusingMethodInspectionTechnique.Pyhsd"/>.
        /// </summary>
        public PhaseCoherenceConfigurationBackupSetup PhaseCoherenceBackup;

        public bool Equals(TotalFocusingMethodContextGroupSetups other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // ContextSetups, both wave-type lists and GateSetups match when both are null or both
            // hold equal sequences. ComplianceSetup, ComputationZoneSetup, UncalibratedArea and
            // PhaseCoherenceBackup go through object.Equals, where two nulls match. ReferenceGain
            // is checked separately below.
            bool isEqual = this.Identifier == other.Identifier
                           && Comparison.AreApproximatelyEqual(this.IndexOffset, other.IndexOffset)
                           && AreSameSequences(this.ContextSetups, other.ContextSetups)
                           && object.Equals(this.ComputationZoneSetup, other.ComputationZoneSetup)
                           && object.Equals(this.FullMatrixCaptureSettingsIdentifier, other.FullMatrixCaptureSettingsIdentifier)
                           && this.RectificationType == other.RectificationType
                           && AreSameSequences(this.WaveTypesInTransmission, other.WaveTypesInTransmission)
                           && AreSameSequences(this.WaveTypesInReception, other.WaveTypesInReception)
                           && this.InspectionTechnique == other.InspectionTechnique
                           && Comparison.AreApproximatelyEqual(this.Gain, other.Gain)
                           && Comparison.AreApproximatelyEqual(this.SoftGain, other.SoftGain)
                           && this.HasAReferenceGain == other.HasAReferenceGain
                           && AreSameVelocities(this.SoundVelocities, other.SoundVelocities)
                           && Comparison.AreApproximatelyEqual(this.ScattererAngle, other.ScattererAngle)
                           && this.IsScattererDirectional == other.IsScattererDirectional
                           && object.Equals(this.ComplianceSetup, other.ComplianceSetup)
                           && this.FirstPulser == other.FirstPulser
                           && this.PulserAperture == other.PulserAperture
                           && this.FirstReceiver == other.FirstReceiver
                           && this.ReceiverAperture == other.ReceiverAperture
                           && Comparison.AreApproximatelyEqual(this.ReferenceAmplitude, other.ReferenceAmplitude, 1e-14)
                           && this.IsTcgCalibrated == other.IsTcgCalibrated
                           && object.Equals(this.UncalibratedArea, other.UncalibratedArea)
                           && AreSameSequences(this.GateSetups, other.GateSetups)
                           && this.DataSource == other.DataSource
                           && object.Equals(this.PhaseCoherenceBackup, other.PhaseCoherenceBackup)
                ;

            // When neither group has a reference gain, the stored ReferenceGain is ignored. When
            // only one has it, the HasAReferenceGain check above has already made the result
            // false.
            if (this.HasAReferenceGain && other.HasAReferenceGain)
            {
                isEqual &= Comparison.AreApproximatelyEqual(ReferenceGain, other.ReferenceGain, 1e-14);
            }

            return isEqual;
        }

        private static bool AreSameSequences<T>(IEnumerable<T> first, IEnumerable<T> second)
        {
            if (first == null || second == null)
            {
                return first == null && second == null;
            }

            return first.SequenceEqual(second);
        }

        /// <summary>
        /// Velocities match by wave type, not by position. A null or empty list on either side
        /// counts as a match. A wave type present in only one list is never compared, so a list1
        /// holding only type A and a list2 holding only type B give true.
        /// </summary>
        private static bool AreSameVelocities(IReadOnlyList<SoundVelocitySetup> list1, IReadOnlyList<SoundVelocitySetup> list2)
        {
            if (list1 == null || list1.Count == 0 || list2 == null || list2.Count == 0)
            {
                return true;
            }

            foreach (SoundVelocitySetup velocity1 in list1)
            {
                // If list2 holds the same wave type more than once, only its first entry is
                // compared.
                SoundVelocitySetup velocity2 = list2.FirstOrDefault(v => v.WaveType == velocity1.WaveType);
                if (velocity2 != null && !velocity1.Equals(velocity2))
                {
                    return false;
                }
            }

            return true;
        }

        public override bool Equals(object obj)
        {
            if (obj is null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            if (obj.GetType() != this.GetType())
            {
                return false;
            }

            return Equals((TotalFocusingMethodContextGroupSetups)obj);
        }

        /// <summary>
        /// Equals requires equal identifiers, so equal groups always share this hash.
        /// </summary>
        public override int GetHashCode()
        {
            return this.Identifier;
        }

        /// <summary>
        /// Memberwise copy, then the context list, computation zone and the three lists are
        /// replaced with new ones, so edits to them stay out of the original; the gates are copied.
        /// The uncalibrated area, compliance setup, phase coherence backup and the velocity objects
        /// themselves remain shared.
        /// </summary>
        public TotalFocusingMethodContextGroupSetups Clone(int? identifier = null)
        {
            var clone = this.MemberwiseClone() as TotalFocusingMethodContextGroupSetups;

            // A null identifier keeps the original's value, so the copy then has the same hash as
            // the original.
            if (identifier.HasValue)
            {
                clone.Identifier = identifier.Value;
            }

            if (this.ContextSetups != null)
            {
                clone.ContextSetups = new List<TotalFocusingMethodContextSetup>();

                foreach (TotalFocusingMethodContextSetup contextSetup in this.ContextSetups)
                {
                    // Each context is cloned memberwise, so its SizingCurve instance remains
                    // shared with the original context.
                    var copy = contextSetup.Clone();
                    clone.ContextSetups.Add(copy);
                }
            }

            clone.ComputationZoneSetup = this.ComputationZoneSetup?.Clone();

            if (this.WaveTypesInTransmission != null)
            {
                clone.WaveTypesInTransmission = new List<WaveType>(this.WaveTypesInTransmission);
            }

            if (this.WaveTypesInReception != null)
            {
                clone.WaveTypesInReception = new List<WaveType>(this.WaveTypesInReception);
            }

            if (this.SoundVelocities != null)
            {
                clone.SoundVelocities = new List<SoundVelocitySetup>(this.SoundVelocities);
            }

            clone.GateSetups = this.GateSetups?.Select(g => new BoxGateSetup { Id = g.Id, Enabled = g.Enabled, Threshold = g.Threshold, DepthStart = g.DepthStart, DepthEnd = g.DepthEnd, IndexStart = g.IndexStart, IndexEnd = g.IndexEnd }).ToList();

            return clone;
        }
    }
}
