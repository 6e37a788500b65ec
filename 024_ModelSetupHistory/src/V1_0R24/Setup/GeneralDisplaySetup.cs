/*
 * Holds display-wide settings: layout, theme, visibility flags, a percentage value, save time,
 * notes, header and a nested palettes setup. Equals compares every field, with the percentage
 * compared within ModelSetup.DoublePrecision. Clone copies the values and clones the palettes.
 */
using System;
using BaseUtil.Net.Math;
using ModelSetupHistory.V1_0R24.Setup.Enums;

namespace ModelSetupHistory.V1_0R24.Setup
{
    [Serializable]
    public class GeneralDisplaySetup : IEquatable<GeneralDisplaySetup>
    {
        #region Fields

        /// <summary>
        /// Created along with the object; Equals and Clone use it without a null check, so it has
        /// to stay non-null.
        /// </summary>
        public PalettesSetup PalettesSetup = new PalettesSetup();

        // General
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
        /// DateTime == compares ticks only, so times that differ only in Kind count as equal.
        /// </summary>
        public DateTime SaveDateTime;
        public string Notes;
        public string Header;

        #endregion Fields

        #region Methods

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
            // The palettes comparison sits last in the && chain, so it runs only after every
            // scalar field has matched.
            return CurrentLayout == other.CurrentLayout && LayoutGroupMode == other.LayoutGroupMode && LayoutScreenMode == other.LayoutScreenMode && ShowIndicationTable == other.ShowIndicationTable && Theme == other.Theme
                && ShowHelpInWizard == other.ShowHelpInWizard && Comparison.AreApproximatelyEqual(PercentageMode, other.PercentageMode, ModelSetup.DoublePrecision) && ShowWeld == other.ShowWeld && ShowLegs == other.ShowLegs && ShowMultipleLegs == other.ShowMultipleLegs
                && SaveDateTime == other.SaveDateTime && Notes == other.Notes && Header == other.Header && PalettesSetup.Equals(other.PalettesSetup);
        }

        public override bool Equals(object other)
        {
            return Equals(other as GeneralDisplaySetup);
        }

        public override int GetHashCode()
        {
            // Uses the identity hash from object, so two separate instances that are Equal need
            // not share a hash code, and hashed collections key them by instance.
            return base.GetHashCode();
        }

        /// <summary>
        /// Strings and value fields are copied by assignment; only PalettesSetup needs its own
        /// Clone.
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

        #endregion Methods
    }
}
