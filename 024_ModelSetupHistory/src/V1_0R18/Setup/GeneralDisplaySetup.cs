/*
 * Collects the general display settings: layout, screen and group modes, theme, visibility flags,
 * the saved time, notes, header text and the nested palette set. Equals compares every field and
 * passes PercentageMode through the shared tolerance. Clone copies the values directly and
 * deep-clones PalettesSetup, so the copy can change its palettes without touching the original's.
 */
using System;
using BaseUtil.Net.Math;
using ModelSetupHistory.V1_0R18.Setup.Enums;

namespace ModelSetupHistory.V1_0R18.Setup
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
        public DateTime SaveDateTime;
        public string Notes;
        public string Header;
        /// <summary>
        /// The field starts with an empty instance because both Equals and Clone dereference it
        /// without a null check.
        /// </summary>
        public PalettesSetup PalettesSetup = new PalettesSetup();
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

            // PercentageMode is compared within ModelSetup.DoublePrecision, while every other
            // field must match exactly. Notes and Header compare by string value. SaveDateTime
            // uses DateTime equality, which compares ticks only.
            return CurrentLayout == other.CurrentLayout && LayoutGroupMode == other.LayoutGroupMode &&
                   LayoutScreenMode == other.LayoutScreenMode && ShowIndicationTable == other.ShowIndicationTable &&
                   Theme == other.Theme && ShowHelpInWizard == other.ShowHelpInWizard &&
                   Comparison.AreApproximatelyEqual(PercentageMode, other.PercentageMode,
                       ModelSetup.DoublePrecision) && ShowWeld == other.ShowWeld && ShowLegs == other.ShowLegs &&
                   SaveDateTime == other.SaveDateTime && Notes == other.Notes && Header == other.Header &&
                   PalettesSetup.Equals(other.PalettesSetup);
        }

        /// <summary>
        /// The as-cast gives null for any other type, so the typed Equals returns false for that
        /// case.
        /// </summary>
        public override bool Equals(object other)
        {
            return Equals(other as GeneralDisplaySetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// The strings are shared with the original because they are immutable. PalettesSetup is
        /// the only member that is cloned.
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
