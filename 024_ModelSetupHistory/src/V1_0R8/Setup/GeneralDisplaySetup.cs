/*
 * Gathers general display settings: the layout choice and modes, theme, visibility flags, a
 * percentage mode value, save time, free-text notes and header, and a nested palettes setup.
 * Equals compares all of them, using approximate comparison only for PercentageMode and passing
 * the palettes to PalettesSetup's own Equals. Clone copies the values and clones the palettes.
 */
using System;
using BaseUtil.Net.Math;

using ModelSetupHistory.V1_0R8.Setup.Enums;

namespace ModelSetupHistory.V1_0R8.Setup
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

            // DateTime == compares ticks only, so two times with the same ticks but a different
            // Kind still match. Strings compare by ordinal value, and two null notes or headers
            // are equal. PalettesSetup must not be null, since its Equals is called on it
            // directly.
            return 
                CurrentLayout == other.CurrentLayout &&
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

        public GeneralDisplaySetup Clone()
        {
            var generalDisplaySetup = new GeneralDisplaySetup();
            generalDisplaySetup.CurrentLayout = CurrentLayout;
            generalDisplaySetup.LayoutGroupMode = LayoutGroupMode;
            generalDisplaySetup.LayoutScreenMode = LayoutScreenMode;
            generalDisplaySetup.ShowIndicationTable = ShowIndicationTable;
            generalDisplaySetup.Theme = Theme;
            generalDisplaySetup.ShowHelpInWizard = ShowHelpInWizard;
            generalDisplaySetup.PercentageMode = PercentageMode;
            generalDisplaySetup.ShowWeld = ShowWeld;
            generalDisplaySetup.ShowLegs = ShowLegs;
            generalDisplaySetup.SaveDateTime = SaveDateTime;
            generalDisplaySetup.Notes = Notes;
            generalDisplaySetup.Header = Header;
            // The palettes are cloned, so the copy gets its own palettes object. Notes and Header
            // can be shared because strings are immutable.
            generalDisplaySetup.PalettesSetup = PalettesSetup.Clone();

            return generalDisplaySetup;
        }
    }
}
