using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R2.Setup.Enums;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R2.Setup.TotalFocusingMethod
{
    /// <summary>
    /// Collection de plan parallèles décrivant comment reconstruire une image suivant un système de coordonnée local à la sonde.
    /// </summary>
    public class TotalFocusingMethodContextGroupSetups : IEquatable<TotalFocusingMethodContextGroupSetups>
    {
        /// <summary>
        /// Identifiant du groupe de contexte.
        /// </summary>
        public int Identifier;

        /// <summary>
        /// Déport en x depuis la source du repère du scan [mm].
        /// </summary>
        public double IndexOffset;

        /// <summary>
        /// Déport en y depuis la source du repère du scan [mm].
        /// </summary>
        public double ScanOffset;

        /// <summary>
        /// Contextes des groupes d'aquisition. Ceux-ci représentent les angles de visée lors de la construction d'une image du TFM.
        /// </summary>
        public List<TotalFocusingMethodContextSetup> ContextSetups;

        /// <summary>
        /// Zone de calcul.
        /// </summary>
        public TotalFocusingMethodComputationZoneSetup ComputationZoneSetup;

        /// <summary>
        /// Identifiant du paramètre d'inspection.
        /// </summary>
        public int FullMatrixCaptureSettingsIdentifier;

        /// <summary>
        /// Identifiants des voies actives dans la couche électronique utilisé à l'émission.
        /// </summary>
        public List<int> Pulsers;

        /// <summary>
        ///  Identifiants des voies actives dans la couche électronique utilisé à l'éception.
        /// </summary>
        public List<int> Receivers;

        /// <summary>
        ///  Rectification du TFM.
        /// </summary>
        public RectificationType RectificationType;

        /// <summary>
        /// Types d'onde ayant servi à l'émission.
        /// </summary>
        public List<WaveType> WaveTypesInTransmission;

        /// <summary>
        /// Types d'onde ayant servi à la réception.
        /// </summary>
        public List<WaveType> WaveTypesInReception;

        /// <summary>
        /// Technique de focalisation totale appliquée.
        /// </summary>
        public TotalFocusingMethodInspectionTechnique InspectionTechnique;

        /// <summary>
        /// Gain appliqué [dB].
        /// </summary>
        public double Gain;

        /// <summary>
        /// Vitesses du son dans le média considéré.
        /// </summary>
        public List<SoundVelocitySetup> SoundVelocities;

        /// <inheritdoc />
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

            // ContextSetups, Pulsers, Receivers and both wave type lists match when both are null
            // or both hold equal sequences, and their order counts. ComputationZoneSetup may be
            // null on either side. Sound velocities follow the looser AreSameVelocities rule
            // instead of a sequence match.
            return Identifier == other.Identifier && Comparison.AreApproximatelyEqual(IndexOffset, other.IndexOffset) && Comparison.AreApproximatelyEqual(ScanOffset, other.ScanOffset) && AreSameSequences(ContextSetups, other.ContextSetups) &&
                   Equals(ComputationZoneSetup, other.ComputationZoneSetup) && Equals(FullMatrixCaptureSettingsIdentifier, other.FullMatrixCaptureSettingsIdentifier) && AreSameSequences(Pulsers, other.Pulsers) && AreSameSequences(Receivers, other.Receivers) &&
                   RectificationType == other.RectificationType && AreSameSequences(WaveTypesInTransmission, other.WaveTypesInTransmission) && AreSameSequences(WaveTypesInReception, other.WaveTypesInReception) && InspectionTechnique == other.InspectionTechnique && Comparison.AreApproximatelyEqual(Gain, other.Gain) &&
                   AreSameVelocities(SoundVelocities, other.SoundVelocities);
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
        /// Velocities are matched by WaveType, not by position. A null or empty list on either side
        /// matches anything. Only wave types present in both lists are compared, and if list2 holds
        /// duplicates, only its first entry per type is used. Example: type A at 5900 against A at
        /// 5900 plus B at 3200 gives true. A at 5900 against A at 5920 gives false.
        /// </summary>
        private static bool AreSameVelocities(IReadOnlyList<SoundVelocitySetup> list1, IReadOnlyList<SoundVelocitySetup> list2)
        {
            if (list1 == null || list1.Count == 0 || list2 == null || list2.Count == 0)
            {
                return true;
            }

            foreach (var velocity1 in list1)
            {
                var velocity2 = list2.FirstOrDefault(v => v.WaveType == velocity1.WaveType);
                if (velocity2 == null)
                {
                    continue;
                }

                if (!velocity1.Equals(velocity2))
                {
                    return false;
                }
            }

            return true;
        }

        /// <inheritdoc />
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
            if (obj.GetType() != GetType())
            {
                return false;
            }
            return Equals((TotalFocusingMethodContextGroupSetups) obj);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // Identifier is compared exactly in Equals, so equal groups always share this hash.
            return Identifier;
        }

        /// <summary>
        /// Clone l'objet.
        /// </summary>
        /// <returns>
        /// The <see cref="TotalFocusingMethodContextGroupSetups"/>.
        /// </returns>
        public TotalFocusingMethodContextGroupSetups Clone(int? identifier = null)
        {
            // The shallow copy carries the value fields and enums. Every reference field below is
            // then replaced, so the clone does not share lists with the source.
            var clone = MemberwiseClone() as TotalFocusingMethodContextGroupSetups;
            // When identifier is null, the clone keeps the source Identifier.
            if(identifier != null)
            {
                clone.Identifier = identifier.Value;
            }

            // A null ContextSetups stays null through the shallow copy. Each element is cloned on
            // its own, so a null element throws.
            if (ContextSetups != null)
            {
                clone.ContextSetups = new List<TotalFocusingMethodContextSetup>();
                foreach (var contextSetup in ContextSetups)
                {
                    var contextClone = contextSetup.Clone();
                    clone.ContextSetups.Add(contextClone);
                }
            }
            // ?. keeps a null zone null instead of throwing.
            clone.ComputationZoneSetup = ComputationZoneSetup?.Clone();

            if (Pulsers != null)
            {
                clone.Pulsers = new List<int>(Pulsers);
            }

            if (Receivers != null)
            {
                clone.Receivers = new List<int>(Receivers);
            }

            if (WaveTypesInTransmission != null)
            {
                clone.WaveTypesInTransmission = new List<WaveType>(WaveTypesInTransmission);
            }

            if (WaveTypesInReception != null)
            {
                clone.WaveTypesInReception = new List<WaveType>(WaveTypesInReception);
            }

            if (SoundVelocities != null)
            {
                // The list is new, but its SoundVelocitySetup items are the same objects as in the
                // source. Changing a velocity through the clone also changes the source.
                clone.SoundVelocities = new List<SoundVelocitySetup>(SoundVelocities);
            }

            return clone;
        }
    }
}
