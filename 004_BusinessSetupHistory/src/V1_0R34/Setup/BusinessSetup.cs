/*
 * Forms the root object of a version 1.0 R34 setup document: it owns the group list and the
 * specimen, mechanical, encoding, data-area, output, acquisition and per-technology sub-setups,
 * each created non-null by its field initializer. Value equality walks each of these through its
 * own Equals. ToString and Clone both go through XmlSerializer, so only what that serializer
 * writes survives a text dump or a copy. DoublePrecision is the shared tolerance that the other
 * setup classes pass to their approximate double comparisons.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using BusinessSetupHistory.V1_0R34.Setup.Conventional;
using BusinessSetupHistory.V1_0R34.Setup.Enums;
using BusinessSetupHistory.V1_0R34.Setup.Outputs;
using BusinessSetupHistory.V1_0R34.Setup.PhasedArray;
using BusinessSetupHistory.V1_0R34.Setup.TotalFocusingMethod;
using OutputSetup = BusinessSetupHistory.V1_0R34.Setup.Outputs.OutputSetup;

namespace BusinessSetupHistory.V1_0R34.Setup
{
  [XmlRoot]
  public class BusinessSetup : IEquatable<BusinessSetup>
  {
    public static readonly Version CurrentVersion = new Version
    {
      Major = 1,
      Minor = 0,
      Type = Version.BuildType.R,
      Build = 34
    };

    /// <summary>
    /// Tolerance of 1e-14 passed to the approximate comparisons in the setup classes.
    /// </summary>
    public const double DoublePrecision = 0.00000000000001;

    /// <summary>
    /// New instances are stamped with CurrentVersion; deserialization can overwrite it with the
    /// stored value.
    /// </summary>
    public Version Version = CurrentVersion;

    public List<ContextGroupSetup> ContextGroupSetups = new List<ContextGroupSetup>();

    public SpecimenSetup SpecimenSetup = new SpecimenSetup();

    public MechanicalSetup MechanicalSetup = new MechanicalSetup();

    public EncodingSetup EncodingSetup = new EncodingSetup();
    
    public DataAreaSetup DataAreaSetup = new DataAreaSetup();

    public Setup.Outputs.OutputSetup OutputSetup = new Setup.Outputs.OutputSetup();

    public DataStorageType DataStorageType;

    public AcquisitionSettingsSetup AcquisitionSettingsSetup = new AcquisitionSettingsSetup();

    public ConventionalTechnologySetup ConventionalTechnology = new ConventionalTechnologySetup();
    
    public PhasedArrayTechnologySetup PhasedArrayTechnology = new PhasedArrayTechnologySetup();

    public FullMatrixCaptureTechnologySetup FullMatrixCaptureTechnology = new FullMatrixCaptureTechnologySetup();

    public Version CreationVersion;

    public bool Equals(BusinessSetup other)
    {
      if (other == null)
      {
        return false;
      }

      if (ReferenceEquals(this, other))
      {
        return true;
      }

      // Version and CreationVersion take no part in equality, and ContextGroupSetups must match in
      // count and order; each member is dereferenced directly, so a sub-setup set to null throws
      // NullReferenceException here.
      return DataStorageType == other.DataStorageType &&
             ConventionalTechnology.Equals(other.ConventionalTechnology) &&
             PhasedArrayTechnology.Equals(other.PhasedArrayTechnology) &&
             FullMatrixCaptureTechnology.Equals(other.FullMatrixCaptureTechnology) &&
             ContextGroupSetups.SequenceEqual(other.ContextGroupSetups) &&
             DataAreaSetup.Equals(other.DataAreaSetup) &&
             SpecimenSetup.Equals(other.SpecimenSetup) &&
             MechanicalSetup.Equals(other.MechanicalSetup) &&
             EncodingSetup.Equals(other.EncodingSetup) &&
             OutputSetup.Equals(other.OutputSetup) &&
             AcquisitionSettingsSetup.Equals(other.AcquisitionSettingsSetup);
    }

    public override bool Equals(object other)
    {
      return Equals(other as BusinessSetup);
    }
    
    public override int GetHashCode()
    {
      return base.GetHashCode();
    }

    public override string ToString()
    {
      var sw = new StringWriter();
      var serializer = new XmlSerializer(typeof(BusinessSetup));
      serializer.Serialize(sw, this);
      return sw.ToString();
    }

    public BusinessSetup Clone()
    {
      var sw = new StringWriter();
      var serializer = new XmlSerializer(typeof(BusinessSetup));
      serializer.Serialize(sw, this);
      // Serializing and then deserializing yields a deep copy that shares no references with this
      // instance; any field that XmlSerializer skips comes back at its constructor default.
      return (BusinessSetup)serializer.Deserialize(new StringReader(sw.ToString()));
    }
  }
}
