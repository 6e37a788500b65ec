using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R12.Setup.Enums;
using JetBrains.Annotations;

namespace BusinessSetupHistory.V1_0R12.Setup
{
    /// <summary>
    /// Class to define the setup of a specimen.
    /// </summary>
    public class SpecimenSetup : System.IEquatable<SpecimenSetup>
    {
        /// <summary>
        /// The specimen shape.
        /// </summary>
        public PartType PartType;

        /// <summary> Define specimen if it is a plate. </summary>
        [CanBeNull]
        public PlateSetup Plate;

        /// <summary> Define specimen if it is a pipe. </summary>
        [CanBeNull]
        public PipeSetup Pipe;

        /// <summary> Define specimen if it is a bar. </summary>     
        [CanBeNull]
        public BarSetup Bar;

        public bool Equals(SpecimenSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // All three shape fields are compared whatever PartType says, so an unused shape must
            // be null or equal on both sides. Static Equals makes two nulls match.
            return PartType == other.PartType &&
                   Equals(Plate, other.Plate) &&
                   Equals(Pipe, other.Pipe) &&
                   Equals(Bar, other.Bar);
        }

        public override bool Equals(object other)
        {
            return this.Equals(other as SpecimenSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
