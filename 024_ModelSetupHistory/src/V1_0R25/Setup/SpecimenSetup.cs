/*
 * Groups plate and pipe welded-part setups with an optional custom weld overlay. Comparison,
 * hashing and cloning all go through those parts.
 */
using System;
using ModelSetupHistory.V1_0R25.Setup.Enums;

namespace ModelSetupHistory.V1_0R25.Setup
{
    public class SpecimenSetup : IEquatable<SpecimenSetup>
    {
        /// <summary>
        /// Plate and Pipe start as new instances, so a new specimen has both parts, each with a
        /// default weld.
        /// </summary>
        public WeldedPartSetup Plate = new WeldedPartSetup();

        public WeldedPartSetup Pipe = new WeldedPartSetup();

        public CustomWeldOverlaySetup CustomOverlay;

        public bool Equals(SpecimenSetup other)
        {
            if (other == null)
            {
                return false;
            }
            if (this == other)
            {
                return true;
            }
            // object.Equals handles a null on either side and otherwise calls each part's
            // overridden Equals, so the parts compare by value.
            return object.Equals(Plate, other.Plate) && object.Equals(Pipe, other.Pipe) && object.Equals(CustomOverlay, other.CustomOverlay);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            if (this == obj)
            {
                return true;
            }
            if (obj.GetType() != GetType())
            {
                return false;
            }
            return Equals((ModelSetupHistory.V1_0R25.Setup.SpecimenSetup)obj);
        }

        public override int GetHashCode()
        {
            return (((Plate != null) ? Plate.GetHashCode() : 0) * 397) ^ ((Pipe != null) ? Pipe.GetHashCode() : 0) ^ ((CustomOverlay != null) ? CustomOverlay.GetHashCode() : 0);
        }

        /// <summary>
        /// Plate and Pipe are cloned directly. CustomOverlay goes through the null-conditional
        /// operator and stays null when unset.
        /// </summary>
        public ModelSetupHistory.V1_0R25.Setup.SpecimenSetup Clone()
        {
            return new ModelSetupHistory.V1_0R25.Setup.SpecimenSetup
            {
                Plate = Plate.Clone(),
                Pipe = Pipe.Clone(),
                CustomOverlay = CustomOverlay?.Clone()
            };
        }
    }
}
