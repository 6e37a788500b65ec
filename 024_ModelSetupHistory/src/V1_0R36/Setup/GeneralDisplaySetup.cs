/*
 * Holds the display settings: layout modes, theme, weld and leg flags, C-scan orientation,
 * palettes, notes, header and save timestamp. Equals demands an identical SaveDateTime on top of
 * EqualsWithExclusions, which compares everything except the timestamp. That lets two setups saved
 * at different times still match through EqualsWithExclusions. Clone copies every field and
 * deep-copies the palettes.
 */
using BaseUtil.Net.Math;
using ModelSetupHistory.V1_0R36.Setup.Enums;
using System;

namespace ModelSetupHistory.V1_0R36.Setup
{
    public class GeneralDisplaySetup : IEquatable<GeneralDisplaySetup>
    {
        public LayoutType       CurrentLayout;
        public LayoutGroupMode  LayoutGroupMode;
        public LayoutScreenMode LayoutScreenMode;
        public bool             ShowIndicationTable;
        public ThemeType        Theme;
        public double           PercentageMode;
        public bool             ShowWeld;
        public bool             ShowLegs;
        public bool             ShowMultipleLegs;
        public bool             IsCScanReversed;
        public PalettesSetup    PalettesSetup = new PalettesSetup();
        public DateTime         SaveDateTime;
        public string           Notes;
        public string           Header;

        #region Equality

        public bool Equals(GeneralDisplaySetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;
            // The timestamp is tested exactly and first. Two otherwise identical setups saved one
            // tick apart are unequal here, but equal through EqualsWithExclusions.
            return SaveDateTime == other.SaveDateTime && EqualsWithExclusions(other);
        }

        public bool EqualsWithExclusions(GeneralDisplaySetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;
            // PercentageMode is compared within ModelSetup.DoublePrecision. Notes and Header use
            // ordinal string equality, where null matches only null.
            return CurrentLayout == other.CurrentLayout
                   && LayoutGroupMode == other.LayoutGroupMode
                   && LayoutScreenMode == other.LayoutScreenMode
                   && ShowIndicationTable == other.ShowIndicationTable
                   && Theme == other.Theme
                   && Comparison.AreApproximatelyEqual(PercentageMode, other.PercentageMode, ModelSetup.DoublePrecision)
                   && ShowWeld == other.ShowWeld
                   && ShowLegs == other.ShowLegs
                   && ShowMultipleLegs == other.ShowMultipleLegs
                   && IsCScanReversed == other.IsCScanReversed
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
            // Every instance hashes to 0, so lookups depend entirely on Equals.
            return 0;
        }

        #endregion

        #region Cloner

        public GeneralDisplaySetup Clone()
        {
            return new GeneralDisplaySetup
            {
                CurrentLayout = CurrentLayout,
                LayoutGroupMode = LayoutGroupMode,
                LayoutScreenMode = LayoutScreenMode,
                ShowIndicationTable = ShowIndicationTable,
                Theme = Theme,
                PercentageMode = PercentageMode,
                ShowWeld = ShowWeld,
                ShowLegs = ShowLegs,
                ShowMultipleLegs = ShowMultipleLegs,
                IsCScanReversed = IsCScanReversed,
                SaveDateTime = SaveDateTime,
                Notes = Notes,
                Header = Header,
                PalettesSetup = PalettesSetup.Clone(),
            };
        }

        #endregion
    }
}
