using System;
using ModelSetupHistory.V1_0R10.Setup.Enums;
using BaseUtil.Net.Math;

namespace ModelSetupHistory.V1_0R10.Setup
{
    /// <summary>
    /// Container for general display setup.
    /// Contains parameters that are applicable globally.
    /// </summary>
    public class GeneralDisplaySetup : IEquatable<GeneralDisplaySetup>
    {
        /// <summary>
        /// Layout currently in use by the user.
        /// </summary>
        public LayoutType CurrentLayout;

        /// <summary>
        /// Mode of behavior when a group change is triggered.
        /// </summary>
        public LayoutGroupMode LayoutGroupMode;

        /// <summary>
        /// Mode of behavior when the popup views are open.
        /// </summary>
        public LayoutScreenMode LayoutScreenMode;

        /// <summary>
        /// Flag indicating whether to show the indication table option.
        /// </summary>
        public bool ShowIndicationTable;

        /// <summary>
        /// Theme that is currently in use.
        /// </summary>
        public ThemeType Theme;

        /// <summary>
        /// Flag indicating whether to show help in the setup wizard.
        /// </summary>
        public bool ShowHelpInWizard;

        /// <summary>
        /// Percentage mode.
        /// Start from 0.0 until 1.0, and represent respectively 5% and 95%.
        /// </summary>
        public double PercentageMode;

        /// <summary>
        /// Flag indicating whether to show the weld.
        /// </summary>
        public bool ShowWeld;

        /// <summary>
        /// Flag indicating whether to show the weld legs.
        /// </summary>
        public bool ShowLegs;

        /// <summary>
        /// Date and time this setup was saved.
        /// </summary>
        public DateTime SaveDateTime;

        /// <summary>
        /// Notes about the current setup.
        /// </summary>
        public string Notes;

        /// <summary>
        /// Header with information about the current setup (to display on reports).
        /// </summary>
        public string Header;

        /// <summary>
        /// Palettes of colors for the several displayed topics.
        /// </summary>
        public PalettesSetup PalettesSetup = new PalettesSetup();

        /// <summary>
        /// Tests whether the given setup matches this one.
        /// </summary>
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

            // Only PercentageMode uses a tolerance. Notes and Header use ordinal string ==, so
            // null and empty differ. DateTime == compares ticks and ignores Kind.
            // PalettesSetup.Equals is called directly, so a null palette on this instance throws
            // NullReferenceException.
            return (CurrentLayout == other.CurrentLayout) &&
                   (LayoutGroupMode == other.LayoutGroupMode) &&
                   (LayoutScreenMode == other.LayoutScreenMode) &&
                   (ShowIndicationTable == other.ShowIndicationTable) &&
                   (Theme == other.Theme) &&
                   (ShowHelpInWizard == other.ShowHelpInWizard) &&
                   (PercentageMode.AreApproximatelyEqual(other.PercentageMode, ModelSetup.DoublePrecision)) &&
                   (ShowWeld == other.ShowWeld) &&
                   (ShowLegs == other.ShowLegs) && 
                   SaveDateTime == other.SaveDateTime &&
                   Notes == other.Notes &&
                   Header == other.Header &&
                   (PalettesSetup.Equals(other.PalettesSetup));
        }
        public override bool Equals(object other)
        {
            // Any object that is not a GeneralDisplaySetup becomes null through the as-cast and
            // never matches.
            return Equals(other as GeneralDisplaySetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// PalettesSetup is cloned rather than shared, so palette edits on the copy stay local. A
        /// null PalettesSetup throws NullReferenceException.
        /// </summary>
        public GeneralDisplaySetup Clone()
		{
			// Notes and Header are shared references, but strings are immutable, so the copy
			// cannot change the original's text.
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
                SaveDateTime = SaveDateTime,
                Notes = Notes,
                Header = Header,
			    PalettesSetup = PalettesSetup.Clone(),
			};
		}

	}
}
