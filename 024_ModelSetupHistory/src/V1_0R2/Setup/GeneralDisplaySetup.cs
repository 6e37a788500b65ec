/*
 * Holds display-wide state such as the current group, context and layout, the theme, notes, header
 * and the color palettes. Equals checks each field exactly, except PercentageMode, which uses the
 * ModelSetup.DoublePrecision tolerance, and it ends by delegating to PalettesSetup.Equals. Clone
 * copies the value fields and strings and clones the palettes, so the copy owns its own palette
 * lists.
 */
using System;
using BaseUtil.Net.Math;
using ModelSetupHistory.V1_0R2.Setup.Enums;

namespace ModelSetupHistory.V1_0R2.Setup
{
    public class GeneralDisplaySetup : IEquatable<GeneralDisplaySetup>
    {
        /// <summary>
        /// Starts non-null, and Equals and Clone both call into it without a null check, so it must
        /// stay set.
        /// </summary>
        public PalettesSetup PalettesSetup = new PalettesSetup();
        public uint CurrentGroupId;
        public uint CurrentContextId;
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

            // Notes and Header compare by string value, and two nulls count as equal. SaveDateTime
            // compares by ticks through DateTime ==, which ignores Kind.
            return CurrentGroupId == other.CurrentGroupId &&
                   CurrentContextId == other.CurrentContextId &&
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
            // A null or non-GeneralDisplaySetup argument becomes null via as, and the typed Equals
            // then returns false.
            return Equals(other as GeneralDisplaySetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public GeneralDisplaySetup Clone()
        {
            // Strings are immutable, so sharing the Notes and Header references with the source
            // has the same effect as copying them.
            return new GeneralDisplaySetup
            {
                CurrentGroupId = CurrentGroupId,
                CurrentContextId = CurrentContextId,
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
                PalettesSetup = PalettesSetup.Clone()
            };
        }
    }
}
