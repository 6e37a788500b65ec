/*
 * Holds the general display settings: the layout choice and modes, the theme, display flags, a
 * percentage value, a save timestamp, notes and header text, and a nested palette setup. Equals
 * checks every field, comparing PercentageMode within ModelSetup.DoublePrecision and passing the
 * palettes to PalettesSetup.Equals. Clone copies the rest and clones the palette setup, so the
 * copy has its own.
 */
using System;
using ModelSetupHistory.V1_0R14.Setup.Enums;
using BaseUtil.Net.Math;

namespace ModelSetupHistory.V1_0R14.Setup
{
    public class GeneralDisplaySetup : IEquatable<GeneralDisplaySetup>
    {
        /// <summary>
        /// Created here because Equals and Clone call into it without null checks; setting it to
        /// null makes both throw.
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

        #region IEquatable Implementations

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

            // DateTime == compares ticks only, so timestamps with equal ticks but a different Kind
            // still match. Notes and Header use ordinal string equality, under which two nulls are
            // equal.
            return CurrentLayout == other.CurrentLayout &&
                   LayoutGroupMode == other.LayoutGroupMode &&
                   LayoutScreenMode == other.LayoutScreenMode &&
                   ShowIndicationTable == other.ShowIndicationTable &&
                   Theme == other.Theme &&
                   ShowHelpInWizard == other.ShowHelpInWizard &&
                   Comparison.AreApproximatelyEqual(PercentageMode, other.PercentageMode, ModelSetup.DoublePrecision) &&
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

        #endregion

        #region ClonableProperty Implementation

        /// <summary>
        /// Strings are immutable and DateTime is a struct, so only PalettesSetup needs its own
        /// Clone for the copy to be independent.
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

        #endregion
    }
}
