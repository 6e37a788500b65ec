/*
 * Holds general display preferences: the current layout with its group and screen modes, the
 * palettes, the theme, several show flags, a percentage mode value, and a save time with notes and
 * header text. Equals compares all of them and uses an approximate comparison for the one double.
 * Clone copies them and deep-copies the palettes. ModelSetup calls the typed Equals and Clone
 * directly on its instance.
 */
using System;
using BaseUtil.Net.Math;
using ModelSetupHistory.V1_0R12.Setup.Enums;

namespace ModelSetupHistory.V1_0R12.Setup
{
    public class GeneralDisplaySetup : IEquatable<GeneralDisplaySetup>
    {
        public LayoutType CurrentLayout;
        public LayoutGroupMode LayoutGroupMode;
        public LayoutScreenMode LayoutScreenMode;

        /// <summary>
        /// Starts non-null, because Equals and Clone both dereference it without a null check.
        /// </summary>
        public PalettesSetup PalettesSetup = new PalettesSetup();

        public bool ShowIndicationTable;
        public ThemeType Theme;

        public bool ShowHelpInWizard;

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

            if (this == other)
            {
                return true;
            }

            // PercentageMode matches when it is within ModelSetup.DoublePrecision. SaveDateTime
            // uses DateTime ==, which compares ticks only, so two values that differ only in Kind
            // still match. Notes and Header use string ==, which is case-sensitive and treats two
            // nulls as equal.
            return CurrentLayout == other.CurrentLayout &&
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

        public override bool Equals(Object other)
        {
            return Equals(other as GeneralDisplaySetup);
        }

        public override int GetHashCode()
        {
            // ReSharper disable once BaseObjectGetHashCodeCallInGetHashCode
            return base.GetHashCode();
        }

        public GeneralDisplaySetup Clone()
        {
            // Strings are immutable and DateTime is a value type, so sharing or copying them
            // directly is enough; only PalettesSetup gets a new object.
            return new GeneralDisplaySetup
            {
                CurrentLayout = CurrentLayout,
                LayoutGroupMode = LayoutGroupMode,
                LayoutScreenMode = LayoutScreenMode,
                PalettesSetup = PalettesSetup.Clone(),
                ShowIndicationTable = ShowIndicationTable,
                Theme = Theme,
                ShowHelpInWizard = ShowHelpInWizard,
                PercentageMode = PercentageMode,
                ShowWeld = ShowWeld,
                ShowLegs = ShowLegs,
                SaveDateTime = SaveDateTime,
                Notes = Notes,
                Header = Header,
            };
        }
    }
}
