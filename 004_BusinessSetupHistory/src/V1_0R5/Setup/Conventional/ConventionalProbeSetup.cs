using BusinessSetupHistory.V1_0R5.Setup.Enums;
using System;
using System.Xml.Serialization;

namespace BusinessSetupHistory.V1_0R5.Setup.Conventional
{
    public class ConventionalProbeSetup : IEquatable<ConventionalProbeSetup>
    {
        [XmlElement(IsNullable = false)]
        public ConventionalTransducerSetup Pulser;

        [XmlElement(IsNullable = false)]
        public ConventionalWedgeSetup Wedge;

        [XmlElement(IsNullable = false)]
        public ProbeType ProbeType;

        public bool IsIntegratedWedge = false;

        #region Implementation of IEquatable<ConventionalProbeSetup>

        /// <summary>
        /// Pulser and Wedge on this instance must be non-null, since their Equals is called
        /// directly; a null on the other side gives false.
        /// </summary>
        public bool Equals(ConventionalProbeSetup other)
        {
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return 
                Pulser.Equals(other.Pulser) &&
                Wedge.Equals(other.Wedge) &&
                ProbeType == other.ProbeType &&
                IsIntegratedWedge == other.IsIntegratedWedge;
        }

        #endregion

        #region Overrides of Object

        public override bool Equals(object other)
        {
            return Equals(other as ConventionalProbeSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion
    }
}
