/*
 * Holds general display settings: palettes, layout choices, theme, several show flags, a
 * percentage value, a save time and two texts. Equals compares them all, matching PercentageMode
 * approximately and handing the palettes to PalettesSetup.Equals. Clone copies the values and
 * deep-copies the palettes, and SetupConverter fills every field from the previous version's
 * setup.
 */
using System;
using BaseUtil.Net.Math;
using ModelSetupHistory.V1_0R16.Setup.Enums;

namespace ModelSetupHistory.V1_0R16.Setup
{
    public class GeneralDisplaySetup : IEquatable<GeneralDisplaySetup>
    {
        /// <summary>
        /// Equals and Clone both dereference this field, so both need it non-null.
        /// </summary>
        public PalettesSetup PalettesSetup = new PalettesSetup();

        public LayoutType CurrentLayout;

        public LayoutGroupMode LayoutGroupMode;

        public LayoutScreenMode LayoutScreenMode;

        public bool ShowIndicationTable;

        public ThemeType Theme;

        public bool ShowHelpInWizard;

        public double PercentageMode;

        public bool ShowWeld;

        public bool ShowLegs;

        public DateTime SaveDateTime;

        public string Notes;

        public string Header;

        public bool Equals(GeneralDisplaySetup other)
        {
            if (other == null) { return false; }
            if (ReferenceEquals(this, other)) { return true; }

            // SaveDateTime uses DateTime ==, which compares ticks and ignores Kind; Notes and
            // Header use string ==, an ordinal match in which two nulls are equal.
            return CurrentLayout == other.CurrentLayout
                && LayoutGroupMode == other.LayoutGroupMode
                && LayoutScreenMode == other.LayoutScreenMode
                && ShowIndicationTable == other.ShowIndicationTable
                && Theme == other.Theme
                && ShowHelpInWizard == other.ShowHelpInWizard
                && Comparison.AreApproximatelyEqual(PercentageMode, other.PercentageMode, ModelSetup.DoublePrecision)
                && ShowWeld == other.ShowWeld
                && ShowLegs == other.ShowLegs
                && SaveDateTime == other.SaveDateTime
                && Notes == other.Notes
                && Header == other.Header
                && PalettesSetup.Equals(other.PalettesSetup);
        }

        public override bool Equals(Object other)
        {
            return Equals(other as GeneralDisplaySetup);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                return base.GetHashCode();
            }
        }

        /// <summary>
        /// Strings are immutable, so sharing Notes and Header is enough; only PalettesSetup needs
        /// its own Clone.
        /// </summary>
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
                SaveDateTime = SaveDateTime,
                Notes = Notes,
                Header = Header,
                PalettesSetup = PalettesSetup.Clone()
            };
        }
    }
}
