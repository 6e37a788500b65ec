/*
 * Holds the general display options: layout, theme, visibility flags, notes, header, palettes and
 * the save time. Equals requires the same SaveDateTime and then passes to EqualsWithExclusions,
 * which checks the rest, so code comparing a clone against a loaded setup can call the latter on
 * its own. Clone copies every field, SaveDateTime included, and clones PalettesSetup.
 */
using ModelSetupHistory.V1_0R29.Setup.Enums;
using BaseUtil.Net.Math;
using System;

namespace ModelSetupHistory.V1_0R29.Setup
{
    public class GeneralDisplaySetup : IEquatable<GeneralDisplaySetup>
    {
        public bool Equals(GeneralDisplaySetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // DateTime == compares ticks only, so equal times with a different Kind still match.
            return SaveDateTime == other.SaveDateTime &&
                   EqualsWithExclusions(other);
        }

        // Because cloned setups are being compared against loaded setups,
        // they will not be identical due to different save date/time
        // Therefore, comparison is done without comparing those.
        public bool EqualsWithExclusions(GeneralDisplaySetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Notes and Header compare as ordinal strings, and PercentageMode is a double checked
            // within ModelSetup.DoublePrecision. PalettesSetup must be non-null on this side.
            return (CurrentLayout == other.CurrentLayout &&
                    LayoutGroupMode == other.LayoutGroupMode &&
                    LayoutScreenMode == other.LayoutScreenMode &&
                    ShowIndicationTable == other.ShowIndicationTable &&
                    Theme == other.Theme &&
                    ShowHelpInWizard == other.ShowHelpInWizard &&
                    PercentageMode.AreApproximatelyEqual(other.PercentageMode, ModelSetup.DoublePrecision) &&
                    ShowWeld == other.ShowWeld &&
                    ShowLegs == other.ShowLegs &&
                    ShowMultipleLegs == other.ShowMultipleLegs &&
                    Notes == other.Notes &&
                    Header == other.Header &&
                    PalettesSetup.Equals(other.PalettesSetup));
        }

        public override bool Equals(object other)
        {
            // The as cast sends null or another type to the typed Equals as null.
            return Equals(other as GeneralDisplaySetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// PalettesSetup must be non-null, because it is cloned without a null check. The field
        /// initializer ensures this for new instances.
        /// </summary>
        public GeneralDisplaySetup Clone()
        {
            return new GeneralDisplaySetup()
            {
                CurrentLayout = CurrentLayout,
                LayoutGroupMode = LayoutGroupMode,
                LayoutScreenMode = LayoutScreenMode,
                ShowIndicationTable = ShowIndicationTable,
                Theme = Theme,
                ShowHelpInWizard = ShowHelpInWizard,
                PercentageMode = PercentageMode,
                ShowWeld = ShowWeld,
                ShowLegs = ShowLegs,
                ShowMultipleLegs = ShowMultipleLegs,
                SaveDateTime = SaveDateTime,
                Notes = Notes,
                Header = Header,
                PalettesSetup = PalettesSetup.Clone()
            };
        }

        public LayoutType CurrentLayout;
        public LayoutGroupMode LayoutGroupMode;
        public LayoutScreenMode LayoutScreenMode;
        public bool ShowIndicationTable;
        public ThemeType Theme;
        public bool ShowHelpInWizard;
        public double PercentageMode;
        public bool ShowWeld;
        public bool ShowLegs;
        public bool ShowMultipleLegs;
        /// <summary>
        /// EqualsWithExclusions leaves this field out, but Equals and Clone keep it.
        /// </summary>
        public DateTime SaveDateTime;
        /// <summary>
        /// The palettes are created here so that Equals and Clone can call into them on a fresh
        /// setup.
        /// </summary>
        public PalettesSetup PalettesSetup = new PalettesSetup();
        public string Notes;
        public string Header;
    }
}
