/*
 * Identifies which gate and which measurement a C-Scan takes its data from. Instances come only
 * from the three factories or from default. Each factory sets exactly one measurement flag, and
 * only thickness may have no gate. Equality, hashing and ToString look at the flags and the
 * nullable gate together, so two thickness sources with different gates differ.
 */
using System;

using Minoza.Model.UltrasoundTechnology.Gate;


namespace Minoza.Model.UltrasoundTechnology
{
    /// <summary>
    /// Describes a possible source of C-Scan data, by indicating which gate its data should be taken from
    /// and which type of measurements should be taken from the gate (i.e amplitude, position, or thickness)
    /// </summary>
    public readonly struct CScanDataSource
    {

        public bool IsThickness { get; }
        public bool IsPosition { get; }
        public bool IsAmplitude { get; }
        public GateID? Gate { get; }

        /// <summary>
        /// Private so that callers cannot set more than one flag. default(CScanDataSource) is still
        /// possible and has all three flags false and no gate.
        /// </summary>
        private CScanDataSource(bool isThickness, bool isPosition, bool isAmplitude, GateID? gate)
        {
            IsThickness = isThickness;
            IsPosition = isPosition;
            IsAmplitude = isAmplitude;
            Gate = gate;
        }

        public static CScanDataSource CreateThicknessDataSource(GateID? gateId = null)
        {
            return new CScanDataSource(isThickness: true, isPosition: false, isAmplitude: false, gate: gateId);
        }

        public static CScanDataSource CreatePositionDataSource(GateID gate)
        {
            return new CScanDataSource(isThickness: false, isPosition: true, isAmplitude: false, gate: gate);
        }

        public static CScanDataSource CreateAmplitudeDataSource(GateID gate)
        {
            return new CScanDataSource(isThickness: false, isPosition: false, isAmplitude: true, gate: gate);
        }

        public static bool operator ==(CScanDataSource c1, CScanDataSource c2)
        {
            return c1.Equals(c2);
        }

        public static bool operator !=(CScanDataSource c1, CScanDataSource c2)
        {
            return !c1.Equals(c2);
        }
        /// <summary>
        /// Compares all three flags and the gate; two null gates count as equal.
        /// </summary>
        public bool Equals(CScanDataSource other)
        {
            return IsThickness == other.IsThickness && IsPosition == other.IsPosition 
                && IsAmplitude == other.IsAmplitude && Gate == other.Gate;
        }

        public override bool Equals(object obj)
        {
            if (obj is null)
            {
                return false;
            }

            return obj is CScanDataSource source && Equals(source);
        }

        /// <summary>
        /// Combines the four parts with the multiplier 397, where true hashes as 1 and a null gate
        /// as 0. A thickness source with no gate steps through 1, 397 and 157609, ending at
        /// 62570773.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = IsThickness.GetHashCode();
                hashCode = (hashCode * 397) ^ IsPosition.GetHashCode();
                hashCode = (hashCode * 397) ^ IsAmplitude.GetHashCode();
                hashCode = (hashCode * 397) ^ Gate.GetHashCode();

                return hashCode;
            }
        }

        /// <summary>
        /// Amplitude is checked before position and thickness. A default instance falls through to
        /// the struct's base ToString.
        /// </summary>
        public override string ToString()
        {
            string result;
            if (IsAmplitude)
            {
                result = Gate.ToString() + " Amplitude";
            }
            else if (IsPosition)
            {
                result = Gate.ToString() + " Position";
            }
            else if (IsThickness)
            {
                result = "Thickness";
            }
            else
            {
                result = base.ToString();
            }

            return result;
        }
    }
}
