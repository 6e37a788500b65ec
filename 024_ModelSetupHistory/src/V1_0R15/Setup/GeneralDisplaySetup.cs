using System;
using ModelSetupHistory.V1_0R15.Setup.Enums;
using BaseUtil.Net.Math;

namespace ModelSetupHistory.V1_0R15.Setup
{
    /// <summary>
    /// Display-wide preferences saved with a setup or history file, including save time, notes,
    /// header text and palette settings.
    /// </summary>
    public class GeneralDisplaySetup : IEquatable<GeneralDisplaySetup>
    {
        /// <summary>
        /// Current selected layout
        /// </summary>
        public LayoutType CurrentLayout;

        /// <summary>Group mode chosen for layout.</summary>
        public LayoutGroupMode LayoutGroupMode;

        /// <summary>
        /// Indicates the way the software has to manage the layout for different screens size.
        /// </summary>
        public LayoutScreenMode LayoutScreenMode;

        /// <summary>
        /// Should the indication table be displayed?
        /// </summary>
        public bool ShowIndicationTable;

        /// <summary>
        /// Indicates which theme is applied to the user interface.
        /// </summary>
        public ThemeType Theme;

        /// <summary>
        /// Indicates if the general help is shown in the wizard screens.
        /// </summary>
        public bool ShowHelpInWizard;

        /// <summary>
        /// Multiplication factor for the time (percentage) in multigroup mode.
        /// </summary>
        public double PercentageMode;

        /// <summary>
        /// Set <c>true</c> if the weld view is shown. <c>false</c> is weld view is hidden.
        /// </summary>
        public bool ShowWeld;

        /// <summary>
        /// Set <c>true</c> if the legs are shown. <c>false</c> if the legs are hidden.
        /// </summary>
        public bool ShowLegs;

        /// <summary>
        /// Date and time when this setup was saved
        /// </summary>
        public DateTime SaveDateTime;

        /// <summary>
        /// A custom note to save with the setup or history file
        /// </summary>
        public string Notes;

        /// <summary>
        /// Custom text displayed in header
        /// </summary>
        public string Header;

        /// <summary>
        /// Palette settings
        /// </summary>
        public PalettesSetup PalettesSetup = new PalettesSetup();

        #region IEquatable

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

            // Only PercentageMode is compared within ModelSetup.DoublePrecision; every other field
            // must match exactly. Two setups saved at different times are therefore never equal.
            // DateTime equality compares ticks only, not Kind. Notes and Header use ordinal string
            // equality, where null equals only null. PalettesSetup is created at construction, but
            // this call throws if it is later set to null.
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
            // The as cast turns null or an unrelated type into null, so the result is false.
            return Equals(other as GeneralDisplaySetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion

        public GeneralDisplaySetup Clone()
        {
            // Strings are immutable and are shared with the copy. PalettesSetup is cloned, so
            // palette edits on the copy stay separate.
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
