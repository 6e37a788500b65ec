/*
 * Groups the four developer setting sections under one XML root that DeveloperSettingsFile reads
 * and writes. The constructor fills each section with its defaults. Equality compares the sections
 * pairwise through their own Equals, and the hash code folds their hash codes together.
 */
using System;
using System.Xml.Serialization;

namespace Minoza.BusinessCore.DeveloperSettings
{
  [XmlRoot]
  public sealed class DeveloperSettings : ICloneable, IEquatable<DeveloperSettings>
  {
    public EquipmentConnectionEmulation EquipmentConnectionEmulation { get; set; }

    public TfmCalculatorSettings TfmCalculatorSettings { get; set; }

    public BusinessPipelineSettings BusinessPipelineSettings { get; set; }

    public PipelineFactorySettings PipelineFactorySettings { get; set; }

    public DeveloperSettings()
    {
      EquipmentConnectionEmulation = new EquipmentConnectionEmulation();
      TfmCalculatorSettings = new TfmCalculatorSettings();
      BusinessPipelineSettings = new BusinessPipelineSettings();
      PipelineFactorySettings = new PipelineFactorySettings();
    }

    public object Clone()
    {
      // MemberwiseClone is shallow: the copy refers to the same four section objects, so changing
      // a section through the copy also changes it in the original.
      return MemberwiseClone();
    }

    public bool Equals(DeveloperSettings other)
    {
      if (other == null)
      {
        return false;
      }

      if (ReferenceEquals(this, other))
      {
        return true;
      }

      // The static object.Equals treats two null sections as equal and a single null as unequal
      // before calling the section's own Equals.
      return Equals(EquipmentConnectionEmulation, other.EquipmentConnectionEmulation)
        && Equals(TfmCalculatorSettings, other.TfmCalculatorSettings)
        && Equals(BusinessPipelineSettings, other.BusinessPipelineSettings)
        && Equals(PipelineFactorySettings, other.PipelineFactorySettings);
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

      // An exact type match is required; since the class is sealed, this only rules out objects of
      // other types.
      if (obj.GetType() != GetType())
      {
        return false;
      }

      return Equals((DeveloperSettings)obj);
    }

    public override int GetHashCode()
    {
      unchecked
      {
        // A null section contributes 0 instead of throwing, and unchecked lets the 397
        // multiplications wrap.
        var hashCode = EquipmentConnectionEmulation != null ? EquipmentConnectionEmulation.GetHashCode() : 0;

        hashCode = (hashCode * 397) ^ (TfmCalculatorSettings != null ? TfmCalculatorSettings.GetHashCode() : 0);
        hashCode = (hashCode * 397) ^ (BusinessPipelineSettings != null ? BusinessPipelineSettings.GetHashCode() : 0);
        hashCode = (hashCode * 397) ^ (PipelineFactorySettings != null ? PipelineFactorySettings.GetHashCode() : 0);

        return hashCode;
      }
    }
  }
}
