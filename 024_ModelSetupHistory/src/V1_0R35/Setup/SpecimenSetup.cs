/*
 * Describes a specimen as a plate part, a pipe part and an optional custom weld overlay, with
 * value equality and a deep copy. Plate and Pipe start as fresh parts, while CustomOverlay starts
 * null.
 */
using System;

using static Minoza.SetupHistoryConverter.ReflectionConverter;

namespace ModelSetupHistory.V1_0R35.Setup
{
    public class SpecimenSetup : IEquatable<SpecimenSetup>
    {
        #region Variables

        public WeldedPartSetup Plate = new WeldedPartSetup();

        public WeldedPartSetup Pipe = new WeldedPartSetup();

        public CustomWeldOverlaySetup CustomOverlay;

        #endregion

        #region IEquatable<SpecimenSetup> Methods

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

            // The static object.Equals treats two nulls as equal and otherwise calls each part's
            // Equals override.
            return
                Equals(Plate, other.Plate) && 
                Equals(Pipe, other.Pipe) &&
                Equals(CustomOverlay, other.CustomOverlay);
        }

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

            // The runtime types must match exactly, so an instance of a derived type never equals
            // a base instance.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((SpecimenSetup)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Only the Plate hash is multiplied by 397; the Pipe and CustomOverlay hashes are
                // XORed in unchanged, and a null part adds 0.
                return ((Plate != null ? Plate.GetHashCode() : 0) * 397) ^ (Pipe != null ? Pipe.GetHashCode() : 0) ^ (CustomOverlay != null ? CustomOverlay.GetHashCode() : 0);
            }
        }

        public SpecimenSetup Clone()
        {
            // Plate and Pipe must be non-null here or their Clone call throws; CustomOverlay may
            // stay null.
            return new SpecimenSetup
            {
                Plate = Plate.Clone(),
                Pipe = Pipe.Clone(),
                CustomOverlay = CustomOverlay?.Clone()
            };
        }

        #endregion
    }

}
