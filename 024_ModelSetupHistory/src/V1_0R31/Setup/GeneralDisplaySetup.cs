/*
 * Gathers general display preferences and compares them either fully or with the save time left
 * out. The preferences are layout, theme, palettes, visibility flags, notes, header and a save
 * time. Equals checks SaveDateTime and then calls EqualsWithExclusions, which holds every other
 * comparison, so a new member added there counts in both. Clone assigns every member and passes
 * the palettes through their own Clone.
 */
using System;
using ModelSetupHistory.V1_0R31.Setup.Enums;

#pragma warning disable 660, 661
namespace ModelSetupHistory.V1_0R31.Setup
{
    public class GeneralDisplaySetup : IEquatable<GeneralDisplaySetup>
    {
        /// <summary>
        /// Initialized so that a new setup has palettes, since EqualsWithExclusions calls Equals on
        /// this member directly.
        /// </summary>
        public PalettesSetup PalettesSetup = new PalettesSetup();

        public LayoutType CurrentLayout;

        public LayoutGroupMode LayoutGroupMode;

        public LayoutScreenMode LayoutScreenMode;

        public bool ShowIndicationTable;

        public ThemeType Theme;

        public bool ShowHelpInWizard;

        public double PercentageMode;

        public bool ShowWeld;

        public bool ShowLegs;

        public bool ShowMultipleLegs;

        /// <summary>
        /// DateTime == compares ticks only, so two times with the same ticks but a different Kind
        /// are equal.
        /// </summary>
        public DateTime SaveDateTime;

        public string Notes;

        public string Header;
        
        #region IEquatable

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

            return
                SaveDateTime == other.SaveDateTime
                && EqualsWithExclusions(other);
        }

        /// <summary>
        /// Leaves out SaveDateTime, so the same display settings saved at different moments compare
        /// equal here but not through Equals.
        /// </summary>
        public bool EqualsWithExclusions(GeneralDisplaySetup other)
        {
            if (other == null)
            {
                return false;
            }

            if(ReferenceEquals(this, other))
            {
                return true;
            }

            // PercentageMode is compared within ModelSetup.DoublePrecision. Notes and Header use
            // ordinal string ==, where null equals only null.
            return
                CurrentLayout == other.CurrentLayout &&
                LayoutGroupMode == other.LayoutGroupMode &&
                LayoutScreenMode == other.LayoutScreenMode &&
                ShowIndicationTable == other.ShowIndicationTable &&
                Theme == other.Theme &&
                ShowHelpInWizard == other.ShowHelpInWizard &&
                BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(PercentageMode, other.PercentageMode, ModelSetup.DoublePrecision) &&
                ShowWeld == other.ShowWeld &&
                ShowLegs == other.ShowLegs &&
                ShowMultipleLegs == other.ShowMultipleLegs &&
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
        
        #endregion

        #region Clone

        /// <summary>
        /// PalettesSetup goes through its own Clone rather than being assigned directly.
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
                ShowMultipleLegs = ShowMultipleLegs,
                SaveDateTime = SaveDateTime,
                Notes = Notes,
                Header = Header,
                PalettesSetup = PalettesSetup.Clone()
            };
        }

        #endregion

    }
}
