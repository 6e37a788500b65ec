/*
 * Gathers the screen-wide display settings: layout, theme, help and overlay flags, a percentage
 * value, save date, notes, header and the palettes. Equals compares every field, PercentageMode
 * within ModelSetup.DoublePrecision and the palettes through PalettesSetup.Equals. Clone copies
 * each field and clones the palettes, so a copy keeps matching its source.
 */
using ModelSetupHistory.V1_0R20.Setup.Enums;
using System;
using BaseUtil.Net.Math;

namespace ModelSetupHistory.V1_0R20.Setup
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
        /// Created with the instance so that Equals and Clone can call into it without a null
        /// check; setting it to null makes both throw.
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

            // Notes and Header use string ==, which compares contents and treats two nulls as
            // equal. SaveDateTime compares by ticks with ==, whatever its Kind.
            return CurrentLayout == other.CurrentLayout && LayoutGroupMode == other.LayoutGroupMode &&
                   LayoutScreenMode == other.LayoutScreenMode && ShowIndicationTable == other.ShowIndicationTable &&
                   Theme == other.Theme && ShowHelpInWizard == other.ShowHelpInWizard &&
                   Comparison.AreApproximatelyEqual(PercentageMode, other.PercentageMode, ModelSetup.DoublePrecision) &&
                   ShowWeld == other.ShowWeld && ShowLegs == other.ShowLegs && SaveDateTime == other.SaveDateTime &&
                   Notes == other.Notes && Header == other.Header && PalettesSetup.Equals(other.PalettesSetup);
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
        /// Strings are immutable and the other fields are value types, so only the palettes need
        /// their own copy.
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
    }
}
