/*
 * Collects screen layout, theme and display options plus save time, notes, header and palettes.
 * Equals requires an identical SaveDateTime and then passes the rest to EqualsWithExclusions,
 * which can be called directly to compare settings without regard to when they were saved. Clone
 * copies the value fields and clones PalettesSetup, so the copy gets its own palettes object.
 */
using BaseUtil.Net.Math;
using ModelSetupHistory.V1_0R30.Setup.Enums;
using System;

namespace ModelSetupHistory.V1_0R30.Setup
{
    public class GeneralDisplaySetup : IEquatable<GeneralDisplaySetup>
    {
        public LayoutType CurrentLayout;
        public LayoutGroupMode LayoutGroupMode;
        public LayoutScreenMode LayoutScreenMode;
        public bool ShowIndicationTable;
        public ThemeType Theme;
        public bool ShowHelpInWizard;
        /// <summary>
        /// Compared within ModelSetup.DoublePrecision rather than exactly.
        /// </summary>
        public double PercentageMode;
        public bool ShowWeld;
        public bool ShowLegs;
        public bool ShowMultipleLegs;
        /// <summary>
        /// Compared exactly by Equals but ignored by EqualsWithExclusions. Two setups that differ
        /// only here give false from Equals and true from EqualsWithExclusions.
        /// </summary>
        public DateTime SaveDateTime;
        public string Notes;
        public string Header;

        /// <summary>
        /// Initialised so that a new instance can be compared and cloned without a null palettes
        /// object.
        /// </summary>
        public PalettesSetup PalettesSetup = new PalettesSetup();

        public bool Equals(GeneralDisplaySetup other)
        {
            if (other == null)
            {
                return false;
            }

            // Reference check only, since no == operator is declared in this class.
            if (this == other)
            {
                return true;
            }

            return SaveDateTime == other.SaveDateTime && EqualsWithExclusions(other);
        }

        /// <summary>
        /// Equals to override if a value must be excluded from the set; e.g. dateTime
        /// </summary>
        public bool EqualsWithExclusions(GeneralDisplaySetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (this == other)
            {
                return true;
            }

            // Throws if this PalettesSetup is null. Strings use ordinal ==, so Notes that differ
            // only in case are unequal.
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
                   Notes == other.Notes &&
                   Header == other.Header &&
                   PalettesSetup.Equals(other.PalettesSetup);
        }

        public override bool Equals(object other) => Equals(other as GeneralDisplaySetup);

        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Notes and Header are immutable strings, so sharing them has the same effect as copying
        /// them.
        /// </summary>
        public GeneralDisplaySetup Clone() => new GeneralDisplaySetup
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
            SaveDateTime = this.SaveDateTime,
            Notes = Notes,
            Header = Header,
            PalettesSetup = this.PalettesSetup.Clone()
        };
    }
}
