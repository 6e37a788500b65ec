/*
 * Holds the display preferences of a setup: layout modes, theme, visibility flags, a percentage
 * value, notes, header and the palette set. It offers two strengths of equality and a deep copy.
 * Equals adds SaveDateTime to the comparison done by EqualsWithExclusions, so callers that must
 * ignore when a setup was saved use EqualsWithExclusions. Clone copies each field and clones the
 * nested PalettesSetup, so edits to the copy's palettes never reach the original.
 */
using ModelSetupHistory.V1_0R35.Setup.Enums;
using System;
using System.Xml.Serialization;

namespace ModelSetupHistory.V1_0R35.Setup
{
    public class GeneralDisplaySetup : IEquatable<GeneralDisplaySetup>
    {
        /// <summary>
        /// Starts non-null. EqualsWithExclusions and Clone both dereference it, so setting it to
        /// null makes either throw NullReferenceException.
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
        public bool ShowMultipleLegs;
        public bool IsCScanReversed;
        /// <summary>
        /// Compared only by Equals, never by EqualsWithExclusions, and copied as is by Clone.
        /// </summary>
        public DateTime SaveDateTime;
        public string Notes;
        public string Header;

        #region EqualityComparison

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
            // SaveDateTime is checked first, so setups saved at different times fail without
            // running the longer field comparison.
            return SaveDateTime == other.SaveDateTime && EqualsWithExclusions(other);
        }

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

            // PercentageMode is the only field compared with a tolerance,
            // ModelSetup.DoublePrecision. Every other field uses exact ==, with Notes and Header
            // compared as ordinal strings, and the palette set goes through PalettesSetup.Equals.
            return CurrentLayout == other.CurrentLayout &&
                   LayoutGroupMode == other.LayoutGroupMode &&
                   LayoutScreenMode == other.LayoutScreenMode &&
                   ShowIndicationTable == other.ShowIndicationTable &&
                   Theme == other.Theme &&
                   ShowHelpInWizard == other.ShowHelpInWizard &&
                   BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(PercentageMode, other.PercentageMode, ModelSetup.DoublePrecision) &&
                   ShowWeld == other.ShowWeld &&
                   ShowLegs == other.ShowLegs &&
                   ShowMultipleLegs == other.ShowMultipleLegs && 
                   IsCScanReversed == other.IsCScanReversed &&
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
            // Every instance hashes to 0, so equal setups, including those equal only within the
            // PercentageMode tolerance, always share a hash, and hashed collections tell them
            // apart with Equals alone.
            return 0;
        }

        #endregion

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
                IsCScanReversed = IsCScanReversed,
                SaveDateTime = SaveDateTime,
                Notes = Notes,
                Header = Header,
                PalettesSetup = PalettesSetup.Clone()
            };
        }
    }
}
