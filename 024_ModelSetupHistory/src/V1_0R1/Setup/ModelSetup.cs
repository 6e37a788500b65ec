using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using ModelSetupHistory.V1_0R1.Setup.Enums;
using ModelSetupHistory.V1_0R1.Setup.Layout;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Math;

namespace ModelSetupHistory.V1_0R1.Setup
{
    /// <summary>
    /// Full setup for an instrument model.
    /// </summary>
    [XmlRoot]
    public class ModelSetup : IEquatable<ModelSetup>
    {
        /// <summary>
        /// Version in which the setup was created
        /// </summary>
        public Version CreationVersion;

        /// <summary>
        /// Every new instance starts at CurrentVersion. Clone copies Version.
        /// </summary>
        public Version Version = CurrentVersion;

        /// <summary>
        /// Cursors settings
        /// </summary>
        public CursorsSetup Cursors = new CursorsSetup();

        /// <summary>
        /// General Display setting
        /// </summary>
        public GeneralDisplaySetup GeneralDisplay = new GeneralDisplaySetup();

        /// <summary>
        /// AScan Settings
        /// </summary>
        public AscanSetup Ascan = new AscanSetup();

        /// <summary>
        /// Software informtion
        /// </summary>
        public SoftwareInformationSetup SoftwareInformation = new SoftwareInformationSetup();

        /// <summary>
        /// Model hardware information
        /// </summary>
        public HardwareInformationSetup HardwareInformation = new HardwareInformationSetup();

        /// <summary>
        /// Group setups
        /// </summary>
        public List<GroupSetup> GroupSetups = new List<GroupSetup>();

        /// <summary>
        /// Alarm setups
        /// </summary>
        public List<AlarmSetup> Alarms = new List<AlarmSetup>();

        /// <summary>
        /// Digital inputs setups
        /// </summary>
        public List<DigitalInputSetup> DigitalInputs = new List<DigitalInputSetup>();

        /// <summary>
        /// Specimen setup for the inspections
        /// </summary>
        public SpecimenSetup Specimen = new SpecimenSetup();

        /// <summary>
        /// Conventional technology setup for the entire model
        /// </summary>
        public ConventionalTechnologySetup ConventionalTechnologySetup = new ConventionalTechnologySetup();

        /// <summary>
        /// Phased array technology setup
        /// </summary>
        public PhasedArrayTechnologySetup PhasedArrayTechnologySetup = new PhasedArrayTechnologySetup();

        #region Implementation of IEquatable<ModelSetup>

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <returns>
        /// true if the current object is equal to the <paramref name="other"/> parameter; otherwise, false.
        /// </returns>
        /// <param name="other">An object to compare with this object.</param>
        public bool Equals(ModelSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (this == other)
            {
                return true;
            }

            // Version is left out of this comparison. Clone never copies it, so a clone of a setup
            // with another Version still passes the check in Clone. CreationVersion goes through
            // static object.Equals, so two nulls count as equal. The lists are compared in order,
            // element by element.
            return
                Cursors.Equals(other.Cursors) &&
                GeneralDisplay.Equals(other.GeneralDisplay) &&
                Ascan.Equals(other.Ascan) &&
                SoftwareInformation.Equals(other.SoftwareInformation) &&
                HardwareInformation.Equals(other.HardwareInformation) &&
                GroupSetups.SequenceEqual(other.GroupSetups) &&
                Alarms.SequenceEqual(other.Alarms) &&
                DigitalInputs.SequenceEqual(other.DigitalInputs) &&
                Specimen.Equals(other.Specimen) &&
                ConventionalTechnologySetup.Equals(other.ConventionalTechnologySetup) &&
                PhasedArrayTechnologySetup.Equals(other.PhasedArrayTechnologySetup) &&
                Equals(CreationVersion, other.CreationVersion);
        }

        /// <summary>
        /// Determines whether the specified <see cref="T:System.Object"/> is equal to the current <see cref="T:System.Object"/>.
        /// </summary>
        /// <returns>
        /// true if the specified object  is equal to the current object; otherwise, false.
        /// </returns>
        /// <param name="other">The object to compare with the current object. </param><filterpriority>2</filterpriority>
        public override bool Equals(object other)
        {
            return Equals(other as ModelSetup);
        }

        /// <summary>
        /// Serves as a hash function for a particular type. 
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="T:System.Object"/>.
        /// </returns>
        /// <filterpriority>2</filterpriority>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>
        /// A new object that is a copy of this instance.
        /// </returns>
        public ModelSetup Clone()
        {
            // Each part is cloned through its own Clone, and the lists element by element, so
            // every part and list must be non-null.
            var c = new ModelSetup
            {
                CreationVersion = CreationVersion,
                Version = Version == null ? null : Version.Clone(),
                Cursors = Cursors.Clone(),
                GeneralDisplay = GeneralDisplay.Clone(),
                Ascan = Ascan.Clone(),
                SoftwareInformation = SoftwareInformation.Clone(),
                HardwareInformation = HardwareInformation.Clone(),
                GroupSetups = GroupSetups.Select(item => item.Clone()).ToList(),
                Alarms = Alarms.Select(item => item.Clone()).ToList(),
                DigitalInputs =DigitalInputs.Select(item => item.Clone()).ToList(),
                Specimen = Specimen.Clone(),
                ConventionalTechnologySetup = ConventionalTechnologySetup.Clone(),
                PhasedArrayTechnologySetup = PhasedArrayTechnologySetup.Clone()
            };

            // This self-check throws if any part's Clone and Equals disagree. A field added to a
            // part must therefore go into both its Clone and its Equals.
            if (!Equals(c))
            {
                throw new InvalidOperationException("Cloned setup is not equal to original.");
            }

            return c;
        }

        /// <summary>
        /// Assigned to Version in every new ModelSetup.
        /// </summary>
        internal static readonly Version CurrentVersion = new Version {Major = 1, Minor = 0, Type = Version.BuildType.R, Build = 1};
        /// <summary>
        /// Tolerance used by CursorsSetup and GeneralDisplaySetup when comparing doubles.
        /// </summary>
        public static readonly double DoublePrecision = 1.0E-14;
    }
}
