/*
 * Captures display preferences, layout modes, notes, a header, a palette setup and the time the
 * setup was saved. EqualsWithExclusions compares everything except SaveDateTime, and Equals adds
 * an exact SaveDateTime match on top of it. ModelSetup.EqualsWithExclusions calls the first, and
 * ModelSetup.Equals calls the second. Clone copies every field and deep-copies PalettesSetup
 * through its own Clone.
 */
using System;
using BaseUtil.Net.Math;
using ModelSetupHistory.V1_0R32.Setup.Enums;

namespace ModelSetupHistory.V1_0R32.Setup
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
        /// Compared with == only in Equals; in .NET that compares ticks and ignores DateTimeKind.
        /// </summary>
        public DateTime SaveDateTime;

        public string Notes;
        public string Header;
        /// <summary>
        /// Created with a default instance, and EqualsWithExclusions and Clone call into it without
        /// a null check, so it must stay non-null.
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

            return SaveDateTime == other.SaveDateTime &&
                   EqualsWithExclusions(other);
        }

        /// <summary>
        /// Strings are compared by value with ==, and the palette is compared through
        /// PalettesSetup.Equals.
        /// </summary>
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

            return CurrentLayout == other.CurrentLayout &&
                   LayoutGroupMode == other.LayoutGroupMode &&
                   LayoutScreenMode == other.LayoutScreenMode &&
                   ShowIndicationTable == other.ShowIndicationTable &&
                   Theme == other.Theme &&
                   ShowHelpInWizard == other.ShowHelpInWizard &&
                   Comparison.AreApproximatelyEqual(PercentageMode, other.PercentageMode, ModelSetup.DoublePrecision) &&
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
    }
}
