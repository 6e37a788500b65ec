/*
 * Describes the inspected part by a part type plus plate, pipe and bar setups. Equals compares all
 * three shape setups whatever the part type is, so an unused shape that differs still makes two
 * specimens unequal. A null shape equals only another null.
 */
using System;
using BusinessSetupHistory.V1_0R36.Setup.Enums;

namespace BusinessSetupHistory.V1_0R36.Setup
{
  public class SpecimenSetup : IEquatable<SpecimenSetup>
  {
    public PartType PartType;
    public PlateSetup Plate;
    public PipeSetup Pipe;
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

      return PartType == other.PartType &&
        Equals(Plate, other.Plate) &&
        Equals(Pipe, other.Pipe) &&
        Equals(Bar, other.Bar);
    }

    public override bool Equals(object other)
    {
      return Equals(other as SpecimenSetup);
    }

    public override int GetHashCode()
    {
      return base.GetHashCode();
    }
  }
}
