/*
 * Holds display preferences (layout, theme, overlay toggles, percentage mode and palettes)
 * together with save metadata: a timestamp, notes and a header. Equals demands the same timestamp
 * on top of everything EqualsWithExclusions checks, so EqualsWithExclusions alone answers whether
 * two setups differ in content regardless of when they were saved. Clone copies every field and
 * the palettes through PalettesSetup.Clone.
 */
using System;
using BaseUtil.Net.Math;
using ModelSetupHistory.V1_0R27.Setup.Enums;

namespace ModelSetupHistory.V1_0R27.Setup
{
    public class GeneralDisplaySetup : IEquatable<GeneralDisplaySetup>
    {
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
        /// Created at construction, so a new instance already has palettes to compare and clone.
        /// </summary>
        public PalettesSetup PalettesSetup = new PalettesSetup();

        public DateTime SaveDateTime;
        public string Notes;
        public string Header;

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

            // DateTime == compares ticks only, so equal moments with different Kind values still
            // match.
            return SaveDateTime == other.SaveDateTime
                && EqualsWithExclusions(other);
        }

        /// <summary>
        /// Compares every field except SaveDateTime; two saves of the same settings minutes apart
        /// are equal here but not in Equals.
        /// </summary>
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

            // PercentageMode is compared within ModelSetup.DoublePrecision, the strings by value
            // with null matching only null, and the palettes through PalettesSetup.Equals.
            return CurrentLayout == other.CurrentLayout &&
                   LayoutGroupMode == other.LayoutGroupMode &&
                   LayoutScreenMode == other.LayoutScreenMode &&
                   ShowIndicationTable == other.ShowIndicationTable &&
                   Theme == other.Theme &&
                   ShowHelpInWizard == other.ShowHelpInWizard &&
                   Comparison.AreApproximatelyEqual(PercentageMode, other.PercentageMode, ModelSetup.DoublePrecision) &&
                   ShowWeld == other.ShowWeld &&
                   ShowLegs == other.ShowLegs &&
                   ShowMultipleLegs == other.ShowMultipleLegs &&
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

        public GeneralDisplaySetup Clone()
        {
            return new GeneralDisplaySetup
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
    }
}
