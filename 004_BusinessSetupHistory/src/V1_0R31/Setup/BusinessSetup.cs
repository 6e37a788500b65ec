/*
 * Root of the saved setup: it gathers the technology, context group, specimen, mechanical,
 * encoding, data area, output and acquisition settings into one XmlRoot object. Equality walks
 * every section through its own Equals. ToString and Clone both push the whole tree through
 * XmlSerializer, so any field they must carry has to be XML-serializable.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R31.Setup.Calibration;
using BusinessSetupHistory.V1_0R31.Setup.Conventional;
using BusinessSetupHistory.V1_0R31.Setup.Enums;
using BusinessSetupHistory.V1_0R31.Setup.Outputs;
using BusinessSetupHistory.V1_0R31.Setup.PhasedArray;
using BusinessSetupHistory.V1_0R31.Setup.TotalFocusingMethod;

namespace BusinessSetupHistory.V1_0R31.Setup
{
  // This request the Serializable attribute to work with any serialization methods
  [XmlRoot]
  public class BusinessSetup : IEquatable<BusinessSetup>
  {
    #region Fields

    public DataStorageType                            DataStorageType;
    public ConventionalTechnologySetup              ConventionalTechnology = new ConventionalTechnologySetup();
    public PhasedArrayTechnologySetup               PhasedArrayTechnology = new PhasedArrayTechnologySetup();
    public FullMatrixCaptureTechnologySetup         FullMatrixCaptureTechnology = new FullMatrixCaptureTechnologySetup();

    /// <summary>
    /// New instances start with CurrentVersion, including the ones XmlSerializer builds before it
    /// reads the XML. A file that omits Version therefore keeps this value.
    /// </summary>
    public Version Version = CurrentVersion;
    public List<ContextGroupSetup> ContextGroupSetups = new List<ContextGroupSetup>();
    public SpecimenSetup    SpecimenSetup = new SpecimenSetup();
    public MechanicalSetup  MechanicalSetup = new MechanicalSetup();
    public EncodingSetup    EncodingSetup = new EncodingSetup();
    public DataAreaSetup DataAreaSetup = new DataAreaSetup();
    public OutputSetup            OutputSetup = new OutputSetup();
    public AcquisitionSettingsSetup AcquisitionSettingsSetup = new AcquisitionSettingsSetup();

    public Version CreationVersion;
    #endregion

    #region Constants

    public const double DoublePrecision = 0.00000000000001;
    public static readonly Version CurrentVersion = new Version() { Major = 1, Minor = 0, Type = Version.BuildType.R, Build = 31 };
    #endregion

    #region Comparison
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

      // Version and CreationVersion are not compared, so two setups that differ only in version
      // match. ContextGroupSetups must hold equal groups in the same order and in the same count.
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
    #endregion Comparison

    #region public methods

    /// <summary>
    /// Returns the XML text of the whole setup rather than a short description, so its length and
    /// cost grow with the number of context groups.
    /// </summary>
    public override string ToString()
    {
      var writer = new StringWriter();
      var serializer = new XmlSerializer(typeof(BusinessSetup));
      serializer.Serialize(writer, this);
      return writer.ToString();
    }

    /// <summary>
    /// Deep copy by XML round trip: the clone shares no references with this setup, and only what
    /// XmlSerializer writes survives. Anything it skips comes back as the constructor default.
    /// </summary>
    public BusinessSetup Clone()
    {
      var writer = new StringWriter();
      var serializer = new XmlSerializer(typeof(BusinessSetup));
      serializer.Serialize(writer, this);
      return (BusinessSetup)serializer.Deserialize(new StringReader(writer.ToString()));
    }
    #endregion
  }
}
