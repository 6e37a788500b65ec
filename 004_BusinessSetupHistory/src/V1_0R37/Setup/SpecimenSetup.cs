/*
 * Describes the inspected part by its type and optional plate, pipe and bar setups, each of which
 * starts null. Equals requires the same PartType and, for each of the three shapes, either null on
 * both sides or values that the shape's own Equals(object) accepts.
 */
using BusinessSetupHistory.V1_0R37.Setup.Enums;
using System;
using System.Xml.Serialization;

namespace BusinessSetupHistory.V1_0R37.Setup
{
    public class SpecimenSetup : IEquatable<SpecimenSetup>
    {
        public PartType PartType;
        public PlateSetup Plate = null;
        public PipeSetup Pipe = null;
        public BarSetup Bar = null;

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

            return PartType.Equals(other.PartType) &&
                Equals(Plate, other.Plate) &&
                Equals(Pipe, other.Pipe) &&
                Equals(Bar, other.Bar);
        }


        public override bool Equals(object other)
        {
            // The as cast maps null or another type to null, which the typed Equals rejects.
            return Equals(other as SpecimenSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
