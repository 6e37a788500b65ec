/*
 * Defines the root of a saved model setup, whose current version is Major 1, Minor 0, type R,
 * build 3, along with the cursor, general display and palette sections it owns. ModelSetup is an
 * XML root. It holds one instance of each section plus lists of groups, alarms and digital inputs,
 * all made non-null by their field initializers. Equality runs top-down: ModelSetup.Equals calls
 * each section's Equals and compares the lists in order, and the double fields are compared
 * through Comparison.AreApproximatelyEqual with DoublePrecision. Clone follows the same path,
 * cloning every section and list item, then checks the copy with Equals before it returns it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using BaseUtil.Net.Math;
using ModelSetupHistory.V1_0R3.Setup.Enums;
using ModelSetupHistory.V1_0R3.Setup.Layout;

namespace ModelSetupHistory.V1_0R3.Setup
{
    [XmlRoot]
    public class ModelSetup : IEquatable<ModelSetup>
    {
        /// <summary>
        /// This is one shared static instance. Every new ModelSetup starts with its Version field
        /// referring to it, and only Clone replaces that reference with a copy.
        /// </summary>
        internal static readonly Version CurrentVersion = new Version
        {
            Major = 1,
            Minor = 0,
            Type = Version.BuildType.R,
            Build = 3
        };

        /// <summary>
        /// This tolerance is passed to Comparison.AreApproximatelyEqual for the cursor positions
        /// and PercentageMode. How it is applied is up to that helper.
        /// </summary>
        public static readonly double DoublePrecision = 1E-14;

        public Version Version = CurrentVersion;

        public string SaveFileName;

        public Version CreationVersion;

        public CursorsSetup Cursors = new CursorsSetup();

        public GeneralDisplaySetup GeneralDisplay = new GeneralDisplaySetup();

        public AscanSetup Ascan = new AscanSetup();

        public SoftwareInformationSetup SoftwareInformation = new SoftwareInformationSetup();

        public HardwareInformationSetup HardwareInformation = new HardwareInformationSetup();

        public List<GroupSetup> GroupSetups = new List<GroupSetup>();

        public List<AlarmSetup> Alarms = new List<AlarmSetup>();

        public List<DigitalInputSetup> DigitalInputs = new List<DigitalInputSetup>();

        public SpecimenSetup Specimen = new SpecimenSetup();

        public ConventionalTechnologySetup ConventionalTechnologySetup = new ConventionalTechnologySetup();

        public PhasedArrayTechnologySetup PhasedArrayTechnologySetup = new PhasedArrayTechnologySetup();

        /// <summary>
        /// Version and CreationVersion are not compared, so two setups that differ only in them are
        /// equal. Calling Equals on a null section of this setup throws. A null section on the
        /// other side returns false, but a null list on either side makes SequenceEqual throw.
        /// </summary>
        public bool Equals(ModelSetup other)
        {
            if (other == null)
            {
                return false;
            }

            return ReferenceEquals(this, other) || 
                   SaveFileName == other.SaveFileName &&
                   this.Cursors.Equals(other.Cursors) &&
                   GeneralDisplay.Equals(other.GeneralDisplay) &&
                   Ascan.Equals(other.Ascan) &&
                   SoftwareInformation.Equals(other.SoftwareInformation) &&
                   HardwareInformation.Equals(other.HardwareInformation) &&
                   GroupSetups.SequenceEqual(other.GroupSetups) &&
                   Alarms.SequenceEqual(other.Alarms) &&
                   DigitalInputs.SequenceEqual(other.DigitalInputs) &&
                   Specimen.Equals(other.Specimen) &&
                   ConventionalTechnologySetup.Equals(other.ConventionalTechnologySetup) &&
                   PhasedArrayTechnologySetup.Equals(other.PhasedArrayTechnologySetup);
        }

        public override bool Equals(object other)
        {
            return Equals(other as ModelSetup);
        }

        /// <summary>
        /// The hash comes from object identity, not from the compared sections.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Deep copy, checked against the original before it is returned.
        /// </summary>
        public ModelSetup Clone()
        {
            // Each section and every list item is cloned, so the copy shares no section object
            // with the original. SaveFileName is shared, as strings are immutable, and each
            // version object is cloned when it is non-null.
            ModelSetup newObj = new ModelSetup
            {
                Cursors = Cursors.Clone(),
                GeneralDisplay = GeneralDisplay.Clone(),
                Ascan = Ascan.Clone(),
                SoftwareInformation = SoftwareInformation.Clone(),
                HardwareInformation = HardwareInformation.Clone(),
                GroupSetups = GroupSetups.Select(item => item.Clone()).ToList(),
                Alarms = Alarms.Select(item => item.Clone()).ToList(),
                DigitalInputs = DigitalInputs.Select(item => item.Clone()).ToList(),
                Specimen = Specimen.Clone(),
                ConventionalTechnologySetup = ConventionalTechnologySetup.Clone(),
                PhasedArrayTechnologySetup = PhasedArrayTechnologySetup.Clone(),

                SaveFileName = SaveFileName,
                CreationVersion = CreationVersion == null ? null : CreationVersion.Clone(),
                Version = Version == null ? null : Version.Clone(),
            };

            // This calls the typed Equals on the copy. A section whose Clone left out a field that
            // its Equals compares would make this throw. Version and CreationVersion are not
            // checked here.
            if (!Equals(newObj))
            {
                throw new InvalidOperationException("Cloned setup is not equal to original.");
            }

            return newObj;
        }
    }

    /// <summary>
    /// Holds the cursor moving mode, the reference, measure and data cursor positions along the
    /// amplitude, ultrasound, index and scan axes, and two show flags.
    /// </summary>
    public class CursorsSetup : IEquatable<CursorsSetup>
    {
        public CursorMovingMode MovingMode;

        public double AmplitudeMeasureCursorPosition;

        public double AmplitudeReferenceCursorPosition;

        public double UltrasoundReferenceCursorPosition;

        public double UltrasoundMeasureCursorPosition;

        public double IndexReferenceCursorPosition;

        public double IndexMeasureCursorPosition;

        public double ScanReferenceCursorPosition;

        public double ScanMeasureCursorPosition;

        public double ScanDataCursorPosition;

        public double IndexDataCursorPosition;

        public bool ShowCursor;

        public bool ShowCursorValues;

        public bool Equals(CursorsSetup other)
        {
            if (other == null)
            {
                return false;
            }

            // Each position goes through Comparison.AreApproximatelyEqual with
            // ModelSetup.DoublePrecision instead of ==. The enum and the two flags are compared
            // exactly.
            return ReferenceEquals(this, other) || MovingMode == other.MovingMode &&
                    Comparison.AreApproximatelyEqual(AmplitudeMeasureCursorPosition, other.AmplitudeMeasureCursorPosition, ModelSetup.DoublePrecision) &&
                    Comparison.AreApproximatelyEqual(AmplitudeReferenceCursorPosition, other.AmplitudeReferenceCursorPosition, ModelSetup.DoublePrecision) &&
                    Comparison.AreApproximatelyEqual(UltrasoundReferenceCursorPosition, other.UltrasoundReferenceCursorPosition, ModelSetup.DoublePrecision) &&
                    Comparison.AreApproximatelyEqual(UltrasoundMeasureCursorPosition, other.UltrasoundMeasureCursorPosition, ModelSetup.DoublePrecision) &&
                    Comparison.AreApproximatelyEqual(IndexReferenceCursorPosition, other.IndexReferenceCursorPosition, ModelSetup.DoublePrecision) &&
                    Comparison.AreApproximatelyEqual(IndexMeasureCursorPosition, other.IndexMeasureCursorPosition, ModelSetup.DoublePrecision) &&
                    Comparison.AreApproximatelyEqual(ScanReferenceCursorPosition, other.ScanReferenceCursorPosition, ModelSetup.DoublePrecision) &&
                    Comparison.AreApproximatelyEqual(ScanMeasureCursorPosition, other.ScanMeasureCursorPosition, ModelSetup.DoublePrecision) &&
                    Comparison.AreApproximatelyEqual(ScanDataCursorPosition, other.ScanDataCursorPosition, ModelSetup.DoublePrecision) &&
                    Comparison.AreApproximatelyEqual(IndexDataCursorPosition, other.IndexDataCursorPosition, ModelSetup.DoublePrecision) &&
                ShowCursor == other.ShowCursor &&
                ShowCursorValues == other.ShowCursorValues;
        }

        public override bool Equals(object other)
        {
            return Equals(other as CursorsSetup);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Only the mode and the two flags are hashed. Leaving the positions out keeps the
                // hash in line with Equals, since approximately equal doubles can have different
                // hash codes. Mode 0 with both flags false gives 17*23*23*23 = 206839.
                int hash = 17;
                hash = hash * 23 + MovingMode.GetHashCode();
                hash = hash * 23 + ShowCursor.GetHashCode();
                hash = hash * 23 + ShowCursorValues.GetHashCode();
                return hash;
            }
        }

        /// <summary>
        /// Every field is a value type, so this member-wise copy is independent of the original.
        /// </summary>
        public CursorsSetup Clone()
        {
            return new CursorsSetup
            {
                MovingMode = MovingMode,
                AmplitudeMeasureCursorPosition = AmplitudeMeasureCursorPosition,
                AmplitudeReferenceCursorPosition = AmplitudeReferenceCursorPosition,
                UltrasoundReferenceCursorPosition = UltrasoundReferenceCursorPosition,
                UltrasoundMeasureCursorPosition = UltrasoundMeasureCursorPosition,
                IndexReferenceCursorPosition = IndexReferenceCursorPosition,
                IndexMeasureCursorPosition = IndexMeasureCursorPosition,
                ScanReferenceCursorPosition = ScanReferenceCursorPosition,
                ScanMeasureCursorPosition = ScanMeasureCursorPosition,
                ScanDataCursorPosition = ScanDataCursorPosition,
                IndexDataCursorPosition = IndexDataCursorPosition,
                ShowCursor = ShowCursor,
                ShowCursorValues = ShowCursorValues
            };
        }
    }

    /// <summary>
    /// Holds the general display state: the current group, context and layout, the layout modes,
    /// the theme, display flags, a percentage mode, the save time, notes, a header, and the palette
    /// collections.
    /// </summary>
    public class GeneralDisplaySetup : IEquatable<GeneralDisplaySetup>
    {
        public uint CurrentGroupId;

        public uint CurrentContextId;

        public LayoutType CurrentLayout;

        public LayoutGroupMode LayoutGroupMode;

        public LayoutScreenMode LayoutScreenMode;

        public bool ShowIndicationTable;

        public ThemeType Theme;

        public bool ShowHelpInWizard;

        public double PercentageMode;

        public bool ShowWeld;

        public bool ShowLegs;

        /// <summary>
        /// This field is compared with DateTime ==, which checks ticks only, so two values that
        /// differ only in Kind compare equal.
        /// </summary>
        public DateTime SaveDateTime;

        public string Notes;

        public string Header;

        public PalettesSetup PalettesSetup = new PalettesSetup();

        public bool Equals(GeneralDisplaySetup other)
        {
            if (other == null)
            {
                return false;
            }

            // PercentageMode is the only double here and goes through the DoublePrecision
            // comparison. PalettesSetup must be non-null on this side.
            return ReferenceEquals(this, other) || CurrentGroupId == other.CurrentGroupId &&
                                    CurrentContextId == other.CurrentContextId &&
                                    CurrentLayout == other.CurrentLayout &&
                                    LayoutGroupMode == other.LayoutGroupMode &&
                                    LayoutScreenMode == other.LayoutScreenMode &&
                                    ShowIndicationTable == other.ShowIndicationTable &&
                                    Theme == other.Theme &&
                                    Comparison.AreApproximatelyEqual(PercentageMode, other.PercentageMode, ModelSetup.DoublePrecision) &&
                                    ShowHelpInWizard == other.ShowHelpInWizard &&
                                    ShowWeld == other.ShowWeld &&
                                    ShowLegs == other.ShowLegs &&
                                    SaveDateTime == other.SaveDateTime &&
                                    Notes == other.Notes &&
                                    Header == other.Header &&
                                    PalettesSetup.Equals(other.PalettesSetup);
        }

        public override bool Equals(object other)
        {
            return Equals(other as GeneralDisplaySetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// PalettesSetup is the only nested object and is cloned. The other fields are copied by
        /// value, and the strings are shared.
        /// </summary>
        public GeneralDisplaySetup Clone()
        {
            return new GeneralDisplaySetup
            {
                CurrentGroupId = CurrentGroupId,
                CurrentContextId = CurrentContextId,
                CurrentLayout = CurrentLayout,
                LayoutGroupMode = LayoutGroupMode,
                LayoutScreenMode = LayoutScreenMode,
                ShowIndicationTable = ShowIndicationTable,
                Theme = Theme,
                ShowHelpInWizard = ShowHelpInWizard,
                PercentageMode = PercentageMode,
                ShowWeld = ShowWeld,
                ShowLegs = ShowLegs,
                SaveDateTime = SaveDateTime,
                Notes = Notes,
                Header = Header,
                PalettesSetup = PalettesSetup.Clone()
            };
        }
    }

    /// <summary>
    /// Holds four named lists of palettes, each starting empty and each owned by this instance.
    /// </summary>
    public class PalettesSetup : IEquatable<PalettesSetup>
    {
        public List<PaletteSetup> AmplitudePalettes = new List<PaletteSetup>();

        public List<PaletteSetup> PositionPalettes = new List<PaletteSetup>();

        public List<PaletteSetup> TofdPalettes = new List<PaletteSetup>();

        public List<PaletteSetup> TFMZoneOfInfluencePalettes = new List<PaletteSetup>();

        public bool Equals(PalettesSetup other)
        {
            if (other == null)
            {
                return false;
            }

            // Each list is compared in order, so the same palettes in a different order are
            // unequal. A null list on either side makes SequenceEqual throw.
            return ReferenceEquals(this, other) || AmplitudePalettes.SequenceEqual(other.AmplitudePalettes) &&
                                    PositionPalettes.SequenceEqual(other.PositionPalettes) &&
                                    TofdPalettes.SequenceEqual(other.TofdPalettes) &&
                                    TFMZoneOfInfluencePalettes.SequenceEqual(other.TFMZoneOfInfluencePalettes);
        }

        public override bool Equals(object other)
        {
            return Equals(other as PalettesSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Each palette is cloned into a fresh list, so editing the colours of a copied palette
        /// leaves the original unchanged.
        /// </summary>
        public PalettesSetup Clone()
        {
            return new PalettesSetup
            {
                AmplitudePalettes = AmplitudePalettes.Select(setup => setup.Clone()).ToList(),
                PositionPalettes = PositionPalettes.Select(setup => setup.Clone()).ToList(),
                TofdPalettes = TofdPalettes.Select(setup => setup.Clone()).ToList(),
                TFMZoneOfInfluencePalettes = TFMZoneOfInfluencePalettes.Select(setup => setup.Clone()).ToList()
            };
        }
    }
}
