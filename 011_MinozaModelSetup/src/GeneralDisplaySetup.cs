/*
 * Gathers the general display settings of a setup, including a nested palette setup, and offers
 * two levels of equality. Equals also requires the save timestamp to match, while
 * EqualsWithExclusions compares every other field and ignores the timestamp. Clone copies every
 * field and calls Clone on the palette setup.
 */
using System;
using Enums = Minoza.Model.Setup.Enums;

namespace Minoza.Model.Setup
{
    public class GeneralDisplaySetup : IEquatable<GeneralDisplaySetup>
    {
        public Enums.LayoutType CurrentLayout;
        public Enums.LayoutGroupMode LayoutGroupMode;
        public Enums.LayoutScreenMode LayoutScreenMode;

        public bool ShowIndicationTable;
        public Enums.ThemeType Theme;

        /// <summary>
        /// Starts as a fresh instance because both the equality check and Clone call methods on it
        /// directly; if it is null on this side, both throw NullReferenceException.
        /// </summary>
        public PalettesSetup PalettesSetup = new PalettesSetup();

        public double PercentageMode;

        public bool ShowWeld;
        public bool ShowLegs;
        public bool ShowMultipleLegs;

        public bool IsCScanReversed;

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

            // DateTime equality compares ticks only, so two timestamps with the same ticks but a
            // different Kind count as equal.
            return SaveDateTime == other.SaveDateTime
                && EqualsWithExclusions(other);
        }
        public bool EqualsWithExclusions(GeneralDisplaySetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Notes and Header are compared by ordinal string value, where two nulls are equal;
            // PercentageMode is compared with the approximate comparison, using
            // ModelSetup.DoublePrecision as the tolerance, instead of exact equality.
            return CurrentLayout == other.CurrentLayout
                && LayoutGroupMode == other.LayoutGroupMode
                && LayoutScreenMode == other.LayoutScreenMode
                && ShowIndicationTable == other.ShowIndicationTable
                && Theme == other.Theme
                && BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(PercentageMode, other.PercentageMode, ModelSetup.DoublePrecision)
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
            return 0;
        }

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
                PalettesSetup = PalettesSetup.Clone()
            };
        }
    }

}
