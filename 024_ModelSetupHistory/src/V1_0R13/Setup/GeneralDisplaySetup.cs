/*
 * Gathers display preferences into one object with value equality and a deep copy. It covers
 * layout, theme, the indication table, weld and leg display, a percentage mode, notes, a header, a
 * save timestamp and a nested PalettesSetup. Equals compares most fields exactly, compares
 * PercentageMode within ModelSetup.DoublePrecision, and checks the palettes last through
 * PalettesSetup.Equals. Clone copies each field and clones the palettes, so the copy owns its own
 * PalettesSetup.
 */
using System;
using BaseUtil.Net.Math;
using ModelSetupHistory.V1_0R13.Setup.Enums;

namespace ModelSetupHistory.V1_0R13.Setup
{
    /// <summary>
    /// Contains general (not related to patch, or project) settings.
    /// </summary>
    public class GeneralDisplaySetup : IEquatable<GeneralDisplaySetup>
    {
        /// <summary>
        /// Created with the object. Equals and Clone both call methods on it, so it must not be
        /// null when they run.
        /// </summary>
        public PalettesSetup PalettesSetup = new PalettesSetup();
        public LayoutType CurrentLayout;
        public LayoutGroupMode LayoutGroupMode;
        public LayoutScreenMode LayoutScreenMode;
        public bool ShowIndicationTable;
        public ThemeType Theme;
        public bool ShowHelpInWizard;
        public double PercentageMode = 0;
        public bool ShowWeld;
        public bool ShowLegs;
        /// <summary>
        /// Part of equality. DateTime == compares ticks only, so two setups saved at different
        /// moments never compare equal.
        /// </summary>
        public DateTime SaveDateTime;
        public string Notes;
        public string Header;

        #region Equality members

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

            // PercentageMode is the only double here and is compared approximately. A difference
            // within ModelSetup.DoublePrecision still counts as equal.
            return CurrentLayout == other.CurrentLayout && 
                   LayoutGroupMode == other.LayoutGroupMode && 
                   LayoutScreenMode == other.LayoutScreenMode && 
                   ShowIndicationTable == other.ShowIndicationTable && 
                   Theme == other.Theme && 
                   ShowHelpInWizard == other.ShowHelpInWizard && 
                   Comparison.AreApproximatelyEqual(PercentageMode, other.PercentageMode, ModelSetup.DoublePrecision)  && 
                   ShowWeld == other.ShowWeld && 
                   ShowLegs == other.ShowLegs && 
                   SaveDateTime == other.SaveDateTime && 
                   Notes == other.Notes && 
                   Header == other.Header && 
                   PalettesSetup.Equals(other.PalettesSetup);
        }

        public override bool Equals(object other)
        {
            // `as` turns any other type into null, so the typed Equals returns false for it.
            return Equals(other as GeneralDisplaySetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Strings and the DateTime are immutable and can be shared, but PalettesSetup is cloned so
        /// the two objects do not share it.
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
                PalettesSetup = PalettesSetup.Clone(),
            };
        }

        #endregion
    }
}
