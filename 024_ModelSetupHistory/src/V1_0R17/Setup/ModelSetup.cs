namespace ModelSetupHistory.V1_0R17.Setup {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Serialization;

    /// <summary>
    /// Root element of the saved settings file. XmlSerializer writes the public fields, so renaming
    /// or reordering them changes the file format.
    /// </summary>
    [XmlRoot]
    public class ModelSetup: IEquatable<ModelSetup> {
        ///<summary>Stores the latest version of setup</summary>
        public static readonly Version CurrentVersion = new Version {Major = 1, Minor = 0,
                                                                     Type = Version.BuildType.R, Build = 17};

        ///<summary>Precision for double comparison</summary>
        public static readonly double DoublePrecision = 1e-14;

        ///<summary>Name of the source file. Not saved in file. Used only for display</summary>
        public string SaveFileName;

        ///<summary>Version of the file format used when the setup was created</summary>
        public Version CreationVersion;

        ///<summary>Version of the file format. Useful to open old files</summary>
        public Version Version = CurrentVersion;

        ///<summary>Setup for cursors and related options</summary>
        public CursorsSetup Cursors = new CursorsSetup();

        ///<summary>Setup for waveform and signal information display options</summary>
        public GeneralDisplaySetup GeneralDisplay = new GeneralDisplaySetup();

        ///<summary>Setup for A-Scan options (grid, colors...)</summary>
        public AscanSetup Ascan = new AscanSetup();

        ///<summary>Setup for software version information</summary>
        public SoftwareInformationSetup SoftwareInformation = new SoftwareInformationSetup();

        ///<summary>Setup for hardware and GCS information</summary>
        public HardwareInformationSetup HardwareInformation = new HardwareInformationSetup();

        ///<summary>Multi-group setup</summary>
        public GroupsSetup GroupSetups = new GroupsSetup();

        ///<summary>List of digital alarms</summary>
        public List<AlarmSetup> Alarms = new List<AlarmSetup>();

        ///<summary>List of digital inputs</summary>
        public List<DigitalInputSetup> DigitalInputs = new List<DigitalInputSetup>();

        ///<summary>Setup for specimen data</summary>
        public SpecimenSetup Specimen = new SpecimenSetup();

        ///<summary>Setup for SE technology</summary>
        public ConventionalTechnologySetup ConventionalTechnologySetup = new ConventionalTechnologySetup();

        ///<summary>Setup for PA technology</summary>
        public PhasedArrayTechnologySetup PhasedArrayTechnologySetup = new PhasedArrayTechnologySetup();

        ///<summary>Compare current model setup to other</summary>
        public bool Equals(ModelSetup other) {
            if (other == null) {
                return false;
            }
            if (ReferenceEquals(this, other)) {
                return true;
            }

            // SaveFileName takes part in the comparison, but Version and CreationVersion do not.
            // Alarms and DigitalInputs must match in list order.
            return SaveFileName == other.SaveFileName && Cursors.Equals(other.Cursors) &&
                   GeneralDisplay.Equals(other.GeneralDisplay) && Ascan.Equals(other.Ascan) &&
                   SoftwareInformation.Equals(other.SoftwareInformation) &&
                   HardwareInformation.Equals(other.HardwareInformation) && GroupSetups.Equals(other.GroupSetups) &&
                   Alarms.SequenceEqual(other.Alarms) && DigitalInputs.SequenceEqual(other.DigitalInputs) &&
                   Specimen.Equals(other.Specimen) &&
                   ConventionalTechnologySetup.Equals(other.ConventionalTechnologySetup) &&
                   (PhasedArrayTechnologySetup.Equals(other.PhasedArrayTechnologySetup));
        }

        public override bool Equals(object other) => Equals(other as ModelSetup);

        public override int GetHashCode() => base.GetHashCode();

        ///<summary>Clone model setup</summary>
        public ModelSetup Clone() {
            var modelSetup = new ModelSetup {
                                                Cursors = Cursors.Clone(), GeneralDisplay = GeneralDisplay.Clone(),
                                                Ascan = Ascan.Clone(),
                                                SoftwareInformation = SoftwareInformation.Clone(),
                                                HardwareInformation = HardwareInformation.Clone(),
                                                GroupSetups = GroupSetups.Clone(),
                                                Alarms = Alarms.Select(item => item.Clone()).ToList(),
                                                DigitalInputs = DigitalInputs.Select(item => item.Clone()).ToList(),
                                                Specimen = Specimen.Clone(),
                                                ConventionalTechnologySetup =
                                                    ConventionalTechnologySetup.Clone(),
                                                PhasedArrayTechnologySetup =
                                                    PhasedArrayTechnologySetup.Clone(),
                                                SaveFileName = SaveFileName,
                                                CreationVersion = CreationVersion == null ? null : CreationVersion.Clone(),
                                                Version = Version == null ? null : Version.Clone()
                                            };
            // The copy is checked against the original, so Clone never returns a setup unequal to
            // it. Any field added to Equals must also be copied above, or every Clone throws.
            if (!Equals(modelSetup)) {
                throw new InvalidOperationException("Cloned setup is not equal to original.");
            }
            return modelSetup;
        }
    }
}
