/*
 * Describes a counterbore by its type and three slope dimensions. Equals matches Type exactly and
 * the dimensions within the tolerance of Comparison.AreApproximatelyEqual, and the hash is based
 * on Type alone.
 */
using System;
using System.Xml.Serialization;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R45.Setup.Enums;

namespace BusinessSetupHistory.V1_0R45.Setup
{
    [Serializable]
    [XmlInclude(typeof(PipeSetup))]
    [XmlInclude(typeof(PlateSetup))]
    public class CounterboreSetup:IEquatable<CounterboreSetup>
    {
        [XmlAttribute]
        public CounterboreType Type;
        [XmlAttribute]
        public double SlopeOffset;
        [XmlAttribute]
        public double SlopeWidth;
        [XmlAttribute]
        public double SlopeHeight;

        public bool Equals(CounterboreSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }


            return this.Type == other.Type
                && Comparison.AreApproximatelyEqual(this.SlopeOffset, other.SlopeOffset) 
                && Comparison.AreApproximatelyEqual(this.SlopeWidth, other.SlopeWidth)
                && Comparison.AreApproximatelyEqual(this.SlopeHeight, other.SlopeHeight);
        }

        public override bool Equals(object other)
        {
            return this.Equals(other as CounterboreSetup);
        }

        /// <summary>
        /// Type is the only field compared exactly, so it is the only one that can feed a hash that
        /// agrees with the tolerant Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return Type.GetHashCode();
        }
    }
}
