/*
 * Defines the scan and index extents and resolutions of the acquired data area, plus whether the
 * index start is referenced to zero. Equals compares the six doubles with a tolerance and the flag
 * exactly, and Clone returns a field-by-field copy.
 */
using System;
using System.Xml.Serialization;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R45.Setup
{
    [Serializable]
    public class DataAreaSetup : IEquatable<DataAreaSetup>
    {
        [XmlAttribute]
        public double ScanStart;

        [XmlAttribute]
        public double ScanEnd;

        [XmlAttribute]
        public double ScanResolution;

        [XmlAttribute]
        public double IndexStart;

        [XmlAttribute]
        public double IndexEnd;

        [XmlAttribute]
        public double IndexResolution;

        [XmlAttribute]
        public bool IsIndexStartReferencedToZero;

        /// <summary>
        /// There is no same-reference shortcut, so comparing an instance with itself still runs
        /// every comparison.
        /// </summary>
        public bool  Equals(DataAreaSetup other)
        {
            if (other == null)
            {
                return false;
            }

            return  Comparison.AreApproximatelyEqual(this.ScanStart, other.ScanStart)
                && Comparison.AreApproximatelyEqual(this.ScanEnd, other.ScanEnd) 
                && Comparison.AreApproximatelyEqual(this.ScanResolution, other.ScanResolution) 
                && Comparison.AreApproximatelyEqual(this.IndexStart, other.IndexStart) 
                && Comparison.AreApproximatelyEqual(this.IndexEnd, other.IndexEnd) 
                && Comparison.AreApproximatelyEqual(this.IndexResolution, other.IndexResolution) 
                && this.IsIndexStartReferencedToZero == other.IsIndexStartReferencedToZero;
        }

        public override bool Equals(object other)
        {
            return this.Equals(other as DataAreaSetup);
        }

        public override int GetHashCode()
        {
            // The doubles are compared with tolerance, so only the exact flag can feed the hash.
            return this.IsIndexStartReferencedToZero.GetHashCode();
        }

        /// <summary>
        /// MemberwiseClone copies fields shallowly, and every field here is a value type, so the
        /// copy shares nothing with the original. The copy keeps the runtime type, so the as cast
        /// yields the clone for this class and for subclasses.
        /// </summary>
        public DataAreaSetup Clone()
        {
            return this.MemberwiseClone() as DataAreaSetup;
        }
    }
}
