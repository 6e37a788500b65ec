/*
 * Collects the model's display preferences: layout choices, theme, help and weld or leg
 * visibility, a percentage value, save time, free-text notes and header, and a nested
 * PalettesSetup. Equals compares every field and then recurses into the palettes. Clone copies
 * value fields and strings directly and deep-copies the palettes through PalettesSetup.Clone.
 */
using BaseUtil.Net.Math;
using ModelSetupHistory.V1_0R21.Setup.Enums;
using System;

namespace ModelSetupHistory.V1_0R21.Setup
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
        /// This is initialized so that Equals and Clone can dereference it; if it is set to null,
        /// both of them throw.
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

            // PercentageMode is the only approximate comparison, within
            // ModelSetup.DoublePrecision. SaveDateTime uses DateTime ==, which compares ticks and
            // ignores Kind. Notes and Header use ordinal string ==, so null equals only null. The
            // palette check comes last, so the cheap field tests short-circuit before it runs.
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
            // Strings are immutable, so sharing Notes and Header with the copy has the same effect
            // as copying them.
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
    }
}
