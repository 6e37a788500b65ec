/*
 * Gathers the general display settings: the layout with its group and screen modes, theme, help
 * and overlay switches, a percentage value, a save timestamp with notes and header text, and a
 * nested palettes setup. Equals compares all of them, PercentageMode within
 * ModelSetup.DoublePrecision and the rest exactly. Clone copies the values and clones the
 * palettes, so the copy does not share them.
 */
namespace ModelSetupHistory.V1_0R5.Setup
{
    using System;

    using BaseUtil.Net.Math;

    using ModelSetupHistory.V1_0R5.Setup.Enums;

    public class GeneralDisplaySetup : IEquatable<GeneralDisplaySetup>
    {
        public LayoutType CurrentLayout;
        public LayoutGroupMode LayoutGroupMode;
        public LayoutScreenMode LayoutScreenMode;
        public bool ShowIndicationTable;
        public ThemeType Theme;
        public bool ShowHelpInWizard;
        /// <summary>
        /// Starts as a new PalettesSetup; Equals and Clone call members on it directly, so a null
        /// value here makes both throw.
        /// </summary>
        public PalettesSetup PalettesSetup = new PalettesSetup();

        public double PercentageMode;

        public bool ShowWeld;
        public bool ShowLegs;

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

            // SaveDateTime uses the DateTime == operator, which compares ticks only and ignores
            // Kind. Notes and Header use ordinal string equality, where two nulls match.
            // PalettesSetup is compared last and is reached only when every other field has
            // matched.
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

        /// <summary>
        /// Notes and Header share their string instances with the original, which is harmless
        /// because strings are immutable.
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
