/*
 * Collects the general display settings: layout, theme, wizard help, weld and leg flags, a
 * percentage value, the save time, notes, a header and a nested palettes setup created at
 * construction. Equals compares all of them and checks the double against a tolerance. Clone
 * copies each field and calls Clone on the nested palettes setup rather than sharing it.
 */
using System;
using ModelSetupHistory.V1_0R7.Setup.Enums;
using BaseUtil.Net.Math;

namespace ModelSetupHistory.V1_0R7.Setup
{
    public class GeneralDisplaySetup : IEquatable<GeneralDisplaySetup>
    {
        #region Members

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
        public PalettesSetup PalettesSetup = new PalettesSetup();

        #endregion Members

        #region Operators

        public bool Equals(GeneralDisplaySetup other)
        {
            if (other == null) { return false; }
            if (ReferenceEquals(this, other)) { return true; }
            // PercentageMode is compared with Comparison.AreApproximatelyEqual using
            // ModelSetup.DoublePrecision rather than with exact ==. Strings compare by value, and
            // two nulls count as equal. DateTime equality compares ticks only. PalettesSetup must
            // be non-null on this instance, because its Equals is called directly.
            return CurrentLayout == other.CurrentLayout && LayoutGroupMode == other.LayoutGroupMode
                && LayoutScreenMode == other.LayoutScreenMode && ShowIndicationTable == other.ShowIndicationTable
                && Theme == other.Theme && ShowHelpInWizard == other.ShowHelpInWizard
                && Comparison.AreApproximatelyEqual(PercentageMode, other.PercentageMode, ModelSetup.DoublePrecision)
                && ShowWeld == other.ShowWeld && ShowLegs == other.ShowLegs
                && SaveDateTime == other.SaveDateTime && Notes == other.Notes && Header == other.Header
                && PalettesSetup.Equals(other.PalettesSetup);
        }

        public override bool Equals(object other)
        {
            return Equals(other as GeneralDisplaySetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion Operators

        #region Methods

        public GeneralDisplaySetup Clone()
        {
            // Strings are assigned by reference, which is enough because strings are immutable.
            // PalettesSetup is the only member that is cloned rather than assigned, so it must be
            // non-null.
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

        #endregion Methods
    }
}
