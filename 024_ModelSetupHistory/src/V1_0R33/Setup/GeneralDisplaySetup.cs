/*
 * Holds display preferences: layout choice and modes, theme, several show flags, a percentage
 * value, C-scan reversal, save time, notes, header and the palette set. Equality comes at two
 * levels. EqualsWithExclusions compares everything except SaveDateTime, and Equals adds the
 * SaveDateTime check on top. ModelSetup.Equals and ModelSetup.EqualsWithExclusions call the
 * matching level. Clone copies every field and deep-copies the palettes through
 * PalettesSetup.Clone.
 */
using System;
using BaseUtil.Net.Math;
using ModelSetupHistory.V1_0R33.Setup.Enums;

namespace ModelSetupHistory.V1_0R33.Setup
{
    public class GeneralDisplaySetup : System.IEquatable<GeneralDisplaySetup>
    {
        public //RW
        LayoutType
        CurrentLayout;

        public //RW
        LayoutGroupMode
        LayoutGroupMode;

        public LayoutScreenMode LayoutScreenMode;

        public //RW
        bool
        ShowIndicationTable;

        public //RW
        ThemeType
        Theme;

        public //RW
        bool
        ShowHelpInWizard;

        public //RW
        double
        PercentageMode;

        public //RW
        bool
        ShowWeld;

        public //RW
        bool
        ShowLegs;

        public //RW
        bool
        ShowMultipleLegs;

        public //RW
        bool
        IsCScanReversed;

        /// <summary>
        /// Only the full Equals compares this field. EqualsWithExclusions skips it, so two setups
        /// saved at different times still match under exclusions.
        /// </summary>
        public //RW
        System.DateTime
        SaveDateTime;

        public //RW
        string
        Notes;

        public //RW
        string
        Header;

        /// <summary>
        /// Created non-null here. EqualsWithExclusions and Clone call members on it directly, so it
        /// must stay non-null.
        /// </summary>
        public //RW
        PalettesSetup
        PalettesSetup = new PalettesSetup();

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

            // The cheap time comparison runs first, so setups with different save times return
            // false before any field-by-field work.
            return this.SaveDateTime == other.SaveDateTime &&
                   this.EqualsWithExclusions(other);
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

            // PercentageMode is the only field compared approximately, using
            // ModelSetup.DoublePrecision. Notes and Header use ordinal string equality, where null
            // matches null. Palettes are compared deeply, list by list.
            return this.CurrentLayout == other.CurrentLayout &&
                   this.LayoutGroupMode == other.LayoutGroupMode &&
                   this.LayoutScreenMode == other.LayoutScreenMode &&
                   this.ShowIndicationTable == other.ShowIndicationTable &&
                   this.Theme == other.Theme &&
                   this.ShowHelpInWizard == other.ShowHelpInWizard &&
                   Comparison.AreApproximatelyEqual(this.PercentageMode, other.PercentageMode, ModelSetup.DoublePrecision) &&
                   this.ShowWeld == other.ShowWeld &&
                   this.ShowLegs == other.ShowLegs &&
                   this.ShowMultipleLegs == other.ShowMultipleLegs &&
                   this.IsCScanReversed == other.IsCScanReversed &&
                   this.Notes == other.Notes &&
                   this.Header == other.Header &&
                   this.PalettesSetup.Equals(other.PalettesSetup);
        }

        public override bool Equals(object other)
        {
            return this.Equals(other as GeneralDisplaySetup);
        }

        /// <summary>
        /// A constant hash agrees with both equality levels, because every instance gets the same
        /// value regardless of which fields differ.
        /// </summary>
        public override int GetHashCode()
        {
            return 0;
        }

        /// <summary>
        /// Strings and the DateTime are immutable and can be shared. The palettes are deep-copied,
        /// so editing the copy's colors leaves this instance's palettes unchanged.
        /// </summary>
        public GeneralDisplaySetup Clone()
        {
            return new GeneralDisplaySetup
                       {
                           CurrentLayout = this.CurrentLayout,
                           LayoutGroupMode = this.LayoutGroupMode,
                           LayoutScreenMode = this.LayoutScreenMode,
                           ShowIndicationTable = this.ShowIndicationTable,
                           Theme = this.Theme,
                           ShowHelpInWizard = this.ShowHelpInWizard,
                           PercentageMode = this.PercentageMode,
                           ShowWeld = this.ShowWeld,
                           ShowLegs = this.ShowLegs,
                           ShowMultipleLegs = this.ShowMultipleLegs,
                           IsCScanReversed = this.IsCScanReversed,
                           SaveDateTime = this.SaveDateTime,
                           Notes = this.Notes,
                           Header = this.Header,
                           PalettesSetup = this.PalettesSetup.Clone()
                       };
        }
    }
}
