/*
 * Holds four switches for the pipeline factory, with value equality and cloning;
 * LimitTransientPipelineRunCount starts true and the other three start false.
 */
using System;

namespace Minoza.BusinessCore.DeveloperSettings
{
  public sealed class PipelineFactorySettings : ICloneable, IEquatable<PipelineFactorySettings>
  {
    public bool LimitTransientPipelineRunCount { get; set; }
    public bool UseAcquisitionProxy { get; set; }
    public bool AcquisitionProxyActivateThrows { get; set; }
    public bool AcquisitionProxyDeactivateThrows { get; set; }

    public PipelineFactorySettings()
    {
      LimitTransientPipelineRunCount = true;
    }

    public override bool Equals(object obj)
    {
      if (ReferenceEquals(null, obj))
      {
        return false;
      }

      if (ReferenceEquals(this, obj))
      {
        return true;
      }

      if (obj.GetType() != this.GetType())
      {
        return false;
      }

      return Equals((PipelineFactorySettings)obj);
    }

    public object Clone()
    {
      // The copy is complete, since every field behind the four properties is a bool.
      return this.MemberwiseClone();
    }

    public bool Equals(PipelineFactorySettings other)
    {
      if (ReferenceEquals(null, other))
      {
        return false;
      }

      if (ReferenceEquals(this, other))
      {
        return true;
      }

      // Equality and the hash code are decided by LimitTransientPipelineRunCount alone, so
      // instances that differ only in the acquisition proxy flags compare equal and hash alike.
      return LimitTransientPipelineRunCount == other.LimitTransientPipelineRunCount;
    }

    public override int GetHashCode()
    {
      return LimitTransientPipelineRunCount.GetHashCode();
    }
  }
}
