using System;
using BaseUtil.Net.Math;
using ModelSetupHistory.V1_0R4.Setup.Enums;

namespace ModelSetupHistory.V1_0R4.Setup
{
    /// <summary>
    /// GeneralDisplaySetup representation.
    /// </summary>
    public class GeneralDisplaySetup : IEquatable<GeneralDisplaySetup>
    {
        #region Serialized Attributes

        /// <summary>
        /// Current (Selected) Group ID.
        /// </summary>
        public uint CurrentGroupId;

        /// <summary>
        /// Current (Selected) Context ID. Represents the group contexd, such as Setup, Reading or Review.
        /// </summary>
        public uint CurrentContextId;

        /// <summary>
        /// Current (Selected) Layout number.
        /// </summary>
        public LayoutType CurrentLayout;

        /// <summary>
        /// Layout Group Mode.
        /// </summary>
        public LayoutGroupMode LayoutGroupMode;

        /// <summary>
        /// Layout Screen Mode, for only one active group or all groups.
        /// </summary>
        public LayoutScreenMode LayoutScreenMode;

        /// <summary>
        /// Indicates if the indications table is shown or hidden in the screen.
        /// </summary>
        public bool ShowIndicationTable;

        /// <summary>
        /// Theme mode of the display.
        /// </summary>
        public ThemeType Theme;

        /// <summary>
        /// Indicates if the help is shown or hidden, whenn the connector wizard is enabled.
        /// </summary>
        public bool ShowHelpInWizard;

        /// <summary>
        /// Active display mode percentage.
        /// </summary>
        public double PercentageMode;

        /// <summary>
        /// Indicates if the welding is shown or hidden.
        /// </summary>
        public bool ShowWeld;

        /// <summary>
        /// Indicates if the legs are shown or hidden.
        /// </summary>
        public bool ShowLegs;

        /// <summary>
        /// Date time of configuration saving, in UTC.
        /// </summary>
        public DateTime SaveDateTime;

        /// <summary>
        /// User notes stored in the setup file.
        /// </summary>
        public string Notes;

        /// <summary>
        /// Title stored in the setup file and shown in the open dialog.
        /// </summary>
        public string Header;

        /// <summary>
        /// Represents the 4 different color schemes for the LGS (Signal Good = 0 to Signal Lost = 3) components for special indications (like Peak Memory, Weld) 
        /// for each theme (Default, Blue, Dark) in a dictionary.
        /// </summary>
        public PalettesSetup PalettesSetup = new PalettesSetup();

        #endregion

        #region IEquatable

        /// <summary>
        /// Determines weather the specified object is type GeneralDisplaySetup and if all serialized parameters are equal
        /// to the current instance.
        /// </summary>
        public bool Equals(GeneralDisplaySetup other)
        {
            // A null argument is never equal.
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Only PercentageMode uses the ModelSetup.DoublePrecision tolerance; every other field
            // is exact. DateTime equality compares ticks only, so SaveDateTime values with
            // different Kind but the same ticks count as equal. Notes and Header use ordinal,
            // case-sensitive string comparison, and two nulls are equal. PalettesSetup must be
            // non-null, because its Equals is called on the instance.
            return CurrentGroupId == other.CurrentGroupId
                   && CurrentContextId == other.CurrentContextId
                   && CurrentLayout == other.CurrentLayout
                   && LayoutGroupMode == other.LayoutGroupMode
                   && LayoutScreenMode == other.LayoutScreenMode
                   && ShowIndicationTable == other.ShowIndicationTable
                   && Theme == other.Theme
                   && ShowHelpInWizard == other.ShowHelpInWizard
                   && Comparison.AreApproximatelyEqual(PercentageMode, other.PercentageMode, ModelSetup.DoublePrecision)
                   && ShowWeld == other.ShowWeld
                   && ShowLegs == other.ShowLegs
                   && SaveDateTime == other.SaveDateTime
                   && Notes == other.Notes
                   && Header == other.Header
                   && PalettesSetup.Equals(other.PalettesSetup);
        }

        /// <summary>
        /// Determines weather the specified object is type GeneralDisplaySetup and if all serialized parameters are equal
        /// to the current instance.
        /// </summary>
        public override bool Equals(object other)
        {
            // The as cast gives null for a null argument or another type, which the typed overload
            // rejects.
            return Equals(other as GeneralDisplaySetup);
        }

        /// <summary>
        /// Returns hascode for the instance.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Method to get a deep copy of the object.
        /// </summary>
        public GeneralDisplaySetup Clone()
        {
            // Strings are immutable and DateTime is a value type, so copying them is enough. Only
            // PalettesSetup needs its own Clone, and it must be non-null.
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

        #endregion
    }
}
