/*
 * Root of a serialized setup. It aggregates cursors, general display, A-scan, software and
 * hardware information, groups, alarms, digital inputs, specimen, conventional and phased array
 * technology, versions and the encoder preset. Equals walks every part except the two version
 * fields, calling each part's own equality and comparing the lists in order. Clone deep-copies
 * every part and then checks the copy against the original with Equals, throwing if they differ.
 * This catches any part whose Clone drops a value that its Equals compares.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using BaseUtil.Net.Math;

namespace ModelSetupHistory.V1_0R18.Setup
{
    [XmlRoot]
    public class ModelSetup : IEquatable<ModelSetup>
    {
        /// <summary>
        /// Version 1.0, build type R, build 18. New instances start with this as their Version.
        /// </summary>
        public static readonly Version CurrentVersion = new Version { Major = 1, Minor = 0, Type = Version.BuildType.R, Build = 18 };
        /// <summary>
        /// Shared tolerance passed to Comparison.AreApproximatelyEqual by FormationSetup and
        /// GeneralDisplaySetup for their double fields.
        /// </summary>
        public static readonly double DoublePrecision = 1e-14;

        public string SaveFileName;
        /// <summary>
        /// Every new instance starts at CurrentVersion. Clone copies Version.
        /// </summary>
        public Version Version = CurrentVersion;
        /// <summary>
        /// These members start with new instances because Equals and Clone dereference them without
        /// null checks.
        /// </summary>
        public CursorsSetup Cursors = new CursorsSetup();
        public GeneralDisplaySetup GeneralDisplay = new GeneralDisplaySetup();
        public AscanSetup Ascan = new AscanSetup();
        public SoftwareInformationSetup SoftwareInformation = new SoftwareInformationSetup();
        public HardwareInformationSetup HardwareInformation = new HardwareInformationSetup();
        public GroupsSetup GroupSetups = new GroupsSetup();
        public List<AlarmSetup> Alarms = new List<AlarmSetup>();
        public List<DigitalInputSetup> DigitalInputs = new List<DigitalInputSetup>();
        public SpecimenSetup Specimen = new SpecimenSetup();
        public ConventionalTechnologySetup ConventionalTechnologySetup = new ConventionalTechnologySetup();
        public PhasedArrayTechnologySetup PhasedArrayTechnologySetup = new PhasedArrayTechnologySetup();
        /// <summary>
        /// CreationVersion and EncoderPresetSetup have no initializer. Clone keeps a null
        /// CreationVersion null, and Equals and Clone allow for a null EncoderPresetSetup.
        /// </summary>
        public Version CreationVersion;
        public EncoderPresetSetup EncoderPresetSetup;

        public bool Equals(ModelSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Version and CreationVersion are not compared, so setups that differ only in version
            // are equal. Alarms and DigitalInputs are compared element by element in order.
            return SaveFileName == other.SaveFileName && Cursors.Equals(other.Cursors) &&
                   GeneralDisplay.Equals(other.GeneralDisplay) && Ascan.Equals(other.Ascan) &&
                   SoftwareInformation.Equals(other.SoftwareInformation) &&
                   HardwareInformation.Equals(other.HardwareInformation) &&
                   GroupSetups.Equals(other.GroupSetups) && Alarms.SequenceEqual(other.Alarms) &&
                   DigitalInputs.SequenceEqual(other.DigitalInputs) &&
                   Specimen.Equals(other.Specimen) &&
                   ConventionalTechnologySetup.Equals(other.ConventionalTechnologySetup) &&
                   (EncoderPresetSetup == null ? other.EncoderPresetSetup == null : EncoderPresetSetup.Equals(other.EncoderPresetSetup)) &&
                   PhasedArrayTechnologySetup.Equals(other.PhasedArrayTechnologySetup);
        }

        public override bool Equals(object other)
        {
            return Equals(other as ModelSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public ModelSetup Clone()
        {
            // The nested objects and lists are all cloned, while SaveFileName is a string and is
            // shared with the original.
            var cloned = new ModelSetup
            {
                Cursors = Cursors.Clone(),
                GeneralDisplay = GeneralDisplay.Clone(),
                Ascan = Ascan.Clone(),
                SoftwareInformation = SoftwareInformation.Clone(),
                HardwareInformation = HardwareInformation.Clone(),
                GroupSetups = GroupSetups.Clone(),
                Alarms = Alarms.Select(item => item.Clone()).ToList(),
                DigitalInputs = DigitalInputs.Select(item => item.Clone()).ToList(),
                Specimen = Specimen.Clone(),
                ConventionalTechnologySetup = ConventionalTechnologySetup.Clone(),
                PhasedArrayTechnologySetup = PhasedArrayTechnologySetup.Clone(),
                SaveFileName = SaveFileName,
                CreationVersion = CreationVersion == null ? null : CreationVersion.Clone(),
                Version = Version == null ? null : Version.Clone(),
                EncoderPresetSetup = EncoderPresetSetup == null ? null : EncoderPresetSetup.Clone()
            };

            // Because Equals ignores the version fields, this check cannot catch a mismatch in
            // Version or CreationVersion.
            if (!Equals(cloned))
            {
                throw new InvalidOperationException("Cloned setup is not equal to original.");
            }
            return cloned;
        }
    }
}
