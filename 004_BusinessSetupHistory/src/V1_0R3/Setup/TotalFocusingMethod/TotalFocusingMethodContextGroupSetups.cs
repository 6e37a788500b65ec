/*
 * Holds one TFM context group: offsets, per-context setups, a computation zone, a
 * full-matrix-capture settings identifier, pulser and receiver lists, rectification, wave types,
 * inspection technique, gain and sound velocities. Equals compares all of these, using two private
 * helpers for the lists. Clone produces a copy whose lists and nested setups can be edited without
 * touching the original. GetHashCode uses only the exactly compared Identifier, so equal groups
 * hash alike.
 */
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R3.Setup.Enums;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R3.Setup.TotalFocusingMethod
{
    public class TotalFocusingMethodContextGroupSetups : System.IEquatable<TotalFocusingMethodContextGroupSetups>
    {
        public int Identifier;
        public double IndexOffset;
        public double ScanOffset;
        public List<TotalFocusingMethodContextSetup> ContextSetups;
        public TotalFocusingMethodComputationZoneSetup ComputationZoneSetup;
        public int FullMatrixCaptureSettingsIdentifier;
        public List<int> Pulsers;
        public List<int> Receivers;
        public RectificationType RectificationType;
        public List<WaveType> WaveTypesInTransmission;
        public List<WaveType> WaveTypesInReception;
        public TotalFocusingMethodInspectionTechnique InspectionTechnique;
        public double Gain;
        public List<SoundVelocitySetup> SoundVelocities;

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
            // Every list except SoundVelocities matches when both are null or both hold equal
            // sequences. Order counts in each list.
            return Identifier == other.Identifier &&
                   Comparison.AreApproximatelyEqual(IndexOffset, other.IndexOffset) &&
                   Comparison.AreApproximatelyEqual(ScanOffset, other.ScanOffset) &&
                   AreSameSequences(ContextSetups, other.ContextSetups) &&
                   Equals(ComputationZoneSetup, other.ComputationZoneSetup) &&
                   Equals(FullMatrixCaptureSettingsIdentifier, other.FullMatrixCaptureSettingsIdentifier) &&
                   AreSameSequences(Pulsers, other.Pulsers) &&
                   AreSameSequences(Receivers, other.Receivers) &&
                   RectificationType == other.RectificationType &&
                   AreSameSequences(WaveTypesInTransmission, other.WaveTypesInTransmission) &&
                   AreSameSequences(WaveTypesInReception, other.WaveTypesInReception) &&
                   InspectionTechnique == other.InspectionTechnique &&
                   Comparison.AreApproximatelyEqual(Gain, other.Gain) &&
                   AreSameVelocities(SoundVelocities, other.SoundVelocities);
        }

        /// <summary>
        /// Treats two null sequences as equal and a single null sequence as different. Otherwise it
        /// compares element by element, in order, with the default equality comparer, so Pulsers
        /// {1, 2} and {2, 1} differ.
        /// </summary>
        private static bool AreSameSequences<T>(IEnumerable<T> first, IEnumerable<T> second)
        {
            if (first == null || second == null)
            {
                return first == null && second == null;
            }

            return first.SequenceEqual(second);
        }

        /// <summary>
        /// Matches sound velocities loosely: if either list is null or empty the result is true.
        /// Otherwise each entry of list1 is compared with the first entry of list2 that has the
        /// same WaveType. Entries without a partner are skipped, and wave types present only in
        /// list2 are never checked. Example: list1 {A 5900} is equal to list2 {A 5900, B 3200} and
        /// to {B 3200}, but not to {A 5920}.
        /// </summary>
        private static bool AreSameVelocities(IReadOnlyList<SoundVelocitySetup> list1, IReadOnlyList<SoundVelocitySetup> list2)
        {
            if (list1 == null || list1.Count==0 || list2 == null || list2.Count == 0)
            {
                return true;
            }
            foreach (var velocity1 in list1)
            {
                // If list2 holds two entries with this wave type, only the first one is used.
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

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((TotalFocusingMethodContextGroupSetups)obj);
        }

        public override int GetHashCode()
        {
            return Identifier;
        }
        /// <summary>
        /// Copies the group and optionally gives the copy a new Identifier; with no argument the
        /// copy keeps the original's. MemberwiseClone first copies every field, which finishes the
        /// scalars and enums. The following steps replace each shared reference with a fresh one.
        /// </summary>
        public TotalFocusingMethodContextGroupSetups Clone(int? identifier = null)
        {
            var clone= MemberwiseClone() as TotalFocusingMethodContextGroupSetups;
            if (identifier.HasValue)
            {
                clone.Identifier = identifier.Value;
            }
            // A null list stays null in the copy. Otherwise every context setup is cloned into a
            // new list, so editing a copied context does not change the original's.
            if (ContextSetups != null)
            {
                clone.ContextSetups = new List<TotalFocusingMethodContextSetup>();
                foreach (var contextSetup in ContextSetups)
                {
                    TotalFocusingMethodContextSetup newContextSetup = contextSetup.Clone();
                    clone.ContextSetups.Add(newContextSetup);
                }
            }

            // Without this step the copy would share the zone object with the original.
            clone.ComputationZoneSetup = ComputationZoneSetup?.Clone();

            if (Pulsers!=null)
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
            // The list is new, but it holds the same SoundVelocitySetup instances as the original,
            // so changing a velocity's fields shows in both.
            if (SoundVelocities != null)
            {
                clone.SoundVelocities = new List<SoundVelocitySetup>(SoundVelocities);
            }

            return clone;
        }
    }
}
