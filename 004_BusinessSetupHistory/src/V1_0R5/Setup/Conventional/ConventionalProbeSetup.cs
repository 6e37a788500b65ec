/*
 * Groups a transducer, a wedge, a probe type and an integrated-wedge flag into one probe setup.
 * Two probes are compared by delegating to the transducer and wedge setups' own equality.
 */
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
        /// Pulser and Wedge may be null on either side; two nulls count as equal.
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

            // object.Equals handles nulls first and then calls ConventionalTransducerSetup.Equals
            // and ConventionalWedgeSetup.Equals. The wedge comparison needs ModelName, Serie and
            // Offset to be set on this probe's wedge.
            return 
                object.Equals(Pulser, other.Pulser) &&
                object.Equals(Wedge, other.Wedge) &&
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
