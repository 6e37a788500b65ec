using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R4.Setup.Enums;

namespace BusinessSetupHistory.V1_0R4.Setup.TotalFocusingMethod
{
    /// <summary>
    /// Setup de grupo de contexto del metodo de enfocado total.
    /// </summary>
    public class TotalFocusingMethodContextGroupSetups : System.IEquatable<TotalFocusingMethodContextGroupSetups>
    {
        /// <summary>
        /// Identificador del grupo de contexto
        /// </summary>
        public int Identifier;

        /// <summary>
        /// Offset del indice
        /// </summary>
        public double IndexOffset;

        /// <summary>
        /// Offset del scan
        /// </summary>
        public double ScanOffset;

        /// <summary>
        /// Contextos del TFM.
        /// </summary>
        public List<TotalFocusingMethodContextSetup> ContextSetups;

        /// <summary>
        /// Computation Zone setup of Total focusing method
        /// </summary>
        public TotalFocusingMethodComputationZoneSetup ComputationZoneSetup;

        /// <summary>
        /// Settings Identifier for the full matrix capture.
        /// </summary>
        public int FullMatrixCaptureSettingsIdentifier;

        /// <summary>
        /// List of pulsers identifiers.
        /// </summary>
        public List<int> Pulsers;

        /// <summary>
        /// List of receivers identifiers.
        /// </summary>
        public List<int> Receivers;

        /// <summary>
        /// Wtype de rectificado de senial.
        /// </summary>
        public RectificationType RectificationType;

        /// <summary>
        /// Tipo de onda en transmision
        /// </summary>
        public List<WaveType> WaveTypesInTransmission;

        /// <summary>
        /// Tipo de onda en recepcion
        /// </summary>
        public List<WaveType> WaveTypesInReception;

        /// <summary>
        /// Technique de inspeccion de Total Focusing Method to perform
        /// </summary>
        public TotalFocusingMethodInspectionTechnique InspectionTechnique;

        /// <summary>
        /// Ganancia
        /// </summary>
        public double Gain;

        /// <summary>
        /// Velocidades del sonido
        /// </summary>
        public List<SoundVelocitySetup> SoundVelocities;

        /// <summary>
        /// Angulo del Dispersor
        /// </summary>
        public double ScattererAngle;

        /// <summary>
        /// Si el Dispersor es o no direccional
        /// </summary>
        public bool IsScattererDirectional;

        /// <summary>
        /// Determina si this es igual a other.
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public bool Equals(TotalFocusingMethodContextGroupSetups other)
        {
            // A null argument is never equal; the reference check that follows skips the field
            // comparison when both sides are the same instance.
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            // Lists are compared in order; ContextSetups, Pulsers, Receivers and either wave-type
            // list match when both are null, and differ when only one is.
            // Doubles use the math helper's default tolerance. SoundVelocities go through
            // AreSameVelocities instead, so they may be null.
            return Identifier == other.Identifier &&
                   Comparison.AreApproximatelyEqual(IndexOffset, other.IndexOffset) &&
                   Comparison.AreApproximatelyEqual(ScanOffset, other.ScanOffset) &&
                   (AreSameSequences(ContextSetups, other.ContextSetups)) &&
                   Equals(ComputationZoneSetup, other.ComputationZoneSetup) &&
                   Equals(FullMatrixCaptureSettingsIdentifier, other.FullMatrixCaptureSettingsIdentifier) &&
                   AreSameSequences(Pulsers, other.Pulsers) &&
                   AreSameSequences(Receivers, other.Receivers) &&
                   RectificationType == other.RectificationType &&
                   AreSameSequences(WaveTypesInTransmission, other.WaveTypesInTransmission) &&
                   AreSameSequences(WaveTypesInReception, other.WaveTypesInReception) &&
                   InspectionTechnique == other.InspectionTechnique &&
                   Comparison.AreApproximatelyEqual(Gain, other.Gain) &&
                   AreSameVelocities(SoundVelocities, other.SoundVelocities) &&
                   Comparison.AreApproximatelyEqual(ScattererAngle, other.ScattererAngle) &&
                   IsScattererDirectional == other.IsScattererDirectional;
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
        /// Pairs velocities by WaveType rather than by position. If either list is null or empty,
        /// the result is true. A wave type found in list1 but not in list2 is skipped, and only the
        /// first entry of list2 with that type is used. Example: list1 holds one velocity of type A
        /// and list2 holds one of type B; nothing pairs up, so the result is true.
        /// </summary>
        private static bool AreSameVelocities(IReadOnlyList<SoundVelocitySetup> list1,
            IReadOnlyList<SoundVelocitySetup> list2)
        {
            if (list1 == null || list1.Count == 0 || list2 == null || list2.Count == 0)
            {
                return true;
            }

            foreach (var velocity1 in list1)
            {
                var velocity2 = list2.FirstOrDefault(v => v.WaveType == velocity1.WaveType);
                if (velocity2 != null && !velocity1.Equals(velocity2))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Determina si this es igual a other.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            // Exact type check, so an instance of a derived type never equals an instance of this
            // type.
            if (obj.GetType() != GetType())
            {
                return false;
            }
            return Equals((TotalFocusingMethodContextGroupSetups)obj);
        }

        /// <summary>
        /// Obtiene el hascode del objeto.
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // Equals requires the same Identifier, so equal objects always get the same hash.
            return Identifier;
        }

        /// <summary>
        /// Deep copy del objeto.
        /// </summary>
        /// <returns></returns>
        public TotalFocusingMethodContextGroupSetups Clone(int? identifier = null)
        {
            // MemberwiseClone copies every field first. The reference fields below are then
            // replaced so the clone does not share those lists or the computation zone with the
            // source. A null list stays null.
            var clone = MemberwiseClone() as TotalFocusingMethodContextGroupSetups;

            // When identifier is null, the clone keeps the source Identifier.
            if (identifier != null)
            {
                clone.Identifier = identifier.Value;
            }
            if (ContextSetups != null)
            {
                clone.ContextSetups = new List<TotalFocusingMethodContextSetup>();
                // Each context is cloned, so changing a cloned context does not reach the source.
                // A null entry throws NullReferenceException here.
                foreach (var context in ContextSetups)
                {
                    var contextClone = context.Clone();
                    clone.ContextSetups.Add(contextClone);
                }
            }

            clone.ComputationZoneSetup = ComputationZoneSetup?.Clone();

            // Int and enum lists hold values, so the copied list is independent of the source.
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
                clone.SoundVelocities = new List<SoundVelocitySetup>(SoundVelocities);
            }

            return clone;
        }
    }
}
