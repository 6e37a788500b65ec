using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R21.Setup.Enums;

namespace BusinessSetupHistory.V1_0R21.Setup.TotalFocusingMethod
{
    /// <summary>
    /// One regulation context group of the total focusing method: its contexts, computation zone,
    /// pulsers, receivers, wave types, gains and sound velocities.
    /// </summary>
    public class TotalFocusingMethodContextGroupSetups : IEquatable<TotalFocusingMethodContextGroupSetups>
    {
        #region private methods
        /// <summary>
        /// Each velocity in list1 must equal the list2 entry of the same wave type. A wave type
        /// missing from list2 is skipped, and wave types found only in list2 are never checked. For
        /// example, if list1 holds one wave type and list2 holds an equal entry for it plus a
        /// second wave type, the result is true.
        /// </summary>
        private static bool AreSameVelocities(IReadOnlyList<SoundVelocitySetup> list1,
            IReadOnlyList<SoundVelocitySetup> list2)
        {
            //if both or one of lists are null or empty then there are considered to be equal.
            if (list1 == null || list1.Count == 0 || list2 == null || list2.Count == 0)
                return true;

            foreach (var velocity1 in list1)
            {
                var sameWaveType =
                    list2.FirstOrDefault(
                        v => v.WaveType == velocity1.WaveType);

                // FirstOrDefault takes the first list2 entry of that wave type, so later entries
                // with the same wave type are ignored.
                if (sameWaveType != null && !velocity1.Equals(sameWaveType))
                    return false;
            }

            return true;
        }
        #endregion

        #region Public methods               
        #region IEquatable<TotalFocusingMethodContextGroupSetups> implementation
        public bool Equals(TotalFocusingMethodContextGroupSetups other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;
            

            // The lists compare in order, and two null lists match while a null list never
            // matches a set one.
            bool result = Identifier == other.Identifier
                && Comparison.AreApproximatelyEqual(IndexOffset, other.IndexOffset)
                && AreSameSequences(ContextSetups, other.ContextSetups)
                && Equals(ComputationZoneSetup, other.ComputationZoneSetup)
                && Equals(FullMatrixCaptureSettingsIdentifier, other.FullMatrixCaptureSettingsIdentifier)
                && AreSameSequences(Pulsers, other.Pulsers)
                && AreSameSequences(Receivers, other.Receivers)
                && RectificationType == other.RectificationType
                && AreSameSequences(WaveTypesInTransmission, other.WaveTypesInTransmission)
                && AreSameSequences(WaveTypesInReception, other.WaveTypesInReception)
                && InspectionTechnique == other.InspectionTechnique
                && Comparison.AreApproximatelyEqual(Gain, other.Gain)
                && Comparison.AreApproximatelyEqual(SoftGain, other.SoftGain)
                && HasAReferenceGain == other.HasAReferenceGain
                && AreSameVelocities(SoundVelocities, other.SoundVelocities)
                && Comparison.AreApproximatelyEqual(ScattererAngle, other.ScattererAngle)
                && IsScattererDirectional == other.IsScattererDirectional;

            // HasAReferenceGain already had to match above. When neither group uses a reference
            // gain, differing ReferenceGain values do not affect the result.
            if (HasAReferenceGain && other.HasAReferenceGain)
            {
                // Greater precision for ReferenceGain because the decibel conversion is unstable
                // at low values, and several computations are involved.
                result &= Comparison.AreApproximatelyEqual(ReferenceGain, other.ReferenceGain, 1e-14);
            }

            return result;
        }

        private static bool AreSameSequences<T>(IEnumerable<T> first, IEnumerable<T> second)
        {
            if (first == null || second == null)
            {
                return first == null && second == null;
            }

            return first.SequenceEqual(second);
        }
        #endregion

        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((TotalFocusingMethodContextGroupSetups)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Only Identifier is hashed. Equal groups always share it, so the hash stays
                // consistent with the tolerant Equals.
                return Identifier;
            }
        }

        /// <summary>
        /// A null identifier keeps the source Identifier. A value renumbers the clone only.
        /// </summary>
        public TotalFocusingMethodContextGroupSetups Clone(int? identifier = null)
        {
            // The memberwise copy comes first. Every list and the zone are then replaced, so edits
            // to the clone's collections do not reach the source.
            TotalFocusingMethodContextGroupSetups clone = MemberwiseClone() as TotalFocusingMethodContextGroupSetups;

            if (identifier != null)
            {
                clone.Identifier = identifier.Value;
            }
            
            // Each context is cloned one by one. A null list stays null through the memberwise
            // copy.
            if (ContextSetups != null)
            {
                clone.ContextSetups = new List<TotalFocusingMethodContextSetup>();
                foreach (TotalFocusingMethodContextSetup contextSetup in ContextSetups)
                {
                    var cloneContextSetup = contextSetup.Clone();
                    clone.ContextSetups.Add(cloneContextSetup);
                }
            }
            
            clone.ComputationZoneSetup = ComputationZoneSetup?.Clone();

            if (Pulsers != null)
                clone.Pulsers = new List<int>(Pulsers);

            if (Receivers != null)
                clone.Receivers = new List<int>(Receivers);

            if (WaveTypesInTransmission != null)
                clone.WaveTypesInTransmission = new List<WaveType>(WaveTypesInTransmission);

            if (WaveTypesInReception != null)
                clone.WaveTypesInReception = new List<WaveType>(WaveTypesInReception);

            // This is a new list, but it holds the same SoundVelocitySetup instances as the
            // source.
            if (SoundVelocities != null)
                clone.SoundVelocities = new List<SoundVelocitySetup>(SoundVelocities);

            return clone;
        }

        #endregion
        #region Public properties and fields                 
        public int Identifier;
        // operator replaces manually 0.0 by the other value given by a calculator in the setup files.
        public double IndexOffset;                       
        public List<TotalFocusingMethodContextSetup> ContextSetups;
        public TotalFocusingMethodComputationZoneSetup ComputationZoneSetup;
        public int FullMatrixCaptureSettingsIdentifier;
        public List<int> Pulsers;                        
        public List<int> Receivers;                      
        public RectificationType RectificationType;
        public List<WaveType> WaveTypesInTransmission;        
        public List<WaveType> WaveTypesInReception;        
        public TotalFocusingMethodInspectionTechnique InspectionTechnique;
        // the maximum gain for the given regulation context group
        public double Gain;                                        
        //For sectors with "axial direction", the gain can be decreased by 20 * Log10 (0.5/EffD_C) using "EffD_C" the effective diameter according to the constant distance corresponding to the area
        // of the total depth of the sample (T). If the computed value is above 0, change this value to 0
        public double ReferenceGain;                               
        // the value to use to adjust the difference of sensitivity between IDC and TFM reception.
        public double SoftGain;
        // This variable gives the choice of gain managment by absolute gain value or by recale on a reference (computed and display by ...)
        public bool HasAReferenceGain;                                         
        public List<SoundVelocitySetup> SoundVelocities;
        // the scatterer angle to use for the computation curve on a directional echo
        public double ScattererAngle;                              
        // specify if default reflector is omni-directionnal (False) or directionnal (True)
        public bool IsScattererDirectional;       
        #endregion    
    }
}
