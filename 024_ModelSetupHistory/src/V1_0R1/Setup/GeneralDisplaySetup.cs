using System;
using BaseUtil.Net.Math;
using ModelSetupHistory.V1_0R1.Setup.Enums;

namespace ModelSetupHistory.V1_0R1.Setup
{
    /// <summary>
    /// Application context setup configuration for General Display.
    /// </summary>
    public class GeneralDisplaySetup: IEquatable<GeneralDisplaySetup>
    {
        /// <summary>
        /// current selected group ID 
        /// </summary>
        public uint CurrentGroupId;
        /// <summary>
        /// current selected context ID 
        /// </summary>
        public uint CurrentContextId;
        /// <summary>
        /// CurrentLayout, LayoutGroupMode and LayoutScreenMode are enums: compared exactly and
        /// copied by value.
        /// </summary>
        public LayoutType CurrentLayout;
        public LayoutGroupMode LayoutGroupMode;
        public LayoutScreenMode LayoutScreenMode;
        /// <summary>
        /// true if show indication table icon, otherwise false
        /// </summary>
        public bool ShowIndicationTable;
        /// <summary>
        /// unit system selected
        /// </summary>
        public UnitSystem UnitSystem;
        /// <summary>
        /// theme selected
        /// </summary>
        public ThemeType Theme;
        /// <summary>
        /// true if show help in welcome wizard window, otherwise false
        /// </summary>
        public bool ShowHelpInWizard;
        /// <summary>
        /// determinates the relation between x axis and y axis in percentage terms. 0 means ultrasound axis while 100 means 
        /// index axis [0..100] in percentage
        /// </summary>
        public double PercentageMode;
        /// <summary>
        /// ShowWeld and ShowLegs are plain flags, compared exactly.
        /// </summary>
        public bool ShowWeld;
        public bool ShowLegs;
        /// <summary>
        /// Date and time when setup was saved
        /// </summary>
        public DateTime SaveDateTime;
        /// <summary>
        /// Notes saved in the setup 
        /// </summary>
        public string Notes;
        /// <summary>
        /// Header saved in the setup
        /// </summary>
        public string Header;

        /// <summary>
        /// Collection of different color palettes saved for use
        /// </summary>
        public PalettesSetup PalettesSetup = new PalettesSetup();

        #region Implementation of IEquatable<GeneralDisplaySetup>

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <returns>
        /// true if the current object is equal to the <paramref name="other"/> parameter; otherwise, false.
        /// </returns>
        /// <param name="other">An object to compare with this object.</param>
        public bool Equals(GeneralDisplaySetup other)
        {
            // A null argument is never equal.
            if (other == null)
            {
                return false;
            }

            // Same reference: skips the palette comparison.
            if (this == other)
            {
                return true;
            }

            // PercentageMode uses the shared ModelSetup.DoublePrecision tolerance, and every other
            // scalar is compared exactly. DateTime equality compares ticks only, so two save times
            // that differ only in Kind are equal. Strings compare by value, and two null strings
            // are equal. PalettesSetup must be non-null on this side, because Equals is called on
            // it.
            return
                CurrentGroupId == other.CurrentGroupId &&
                CurrentContextId == other.CurrentContextId &&
                CurrentLayout == other.CurrentLayout &&
                LayoutGroupMode == other.LayoutGroupMode &&
                LayoutScreenMode == other.LayoutScreenMode &&
                ShowIndicationTable == other.ShowIndicationTable &&
                UnitSystem == other.UnitSystem &&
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

        /// <summary>
        /// Determines whether the specified <see cref="T:System.Object"/> is equal to the current <see cref="T:System.Object"/>.
        /// </summary>
        /// <returns>
        /// true if the specified object  is equal to the current object; otherwise, false.
        /// </returns>
        /// <param name="other">The object to compare with the current object. </param><filterpriority>2</filterpriority>
        public override bool Equals(object other)
        {
            // An unrelated type becomes null through the as-cast and compares unequal.
            return Equals(other as GeneralDisplaySetup);
        }

        /// <summary>
        /// Serves as a hash function for a particular type. 
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="T:System.Object"/>.
        /// </returns>
        /// <filterpriority>2</filterpriority>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>
        /// A new object that is a copy of this instance.
        /// </returns>
        public GeneralDisplaySetup Clone()
        {
            // Strings are immutable, so sharing Notes and Header is harmless. The palettes are
            // deep-cloned so that edits to the copy leave the original intact.
            return new GeneralDisplaySetup
            {
                CurrentGroupId = CurrentGroupId,
                CurrentContextId = CurrentContextId,
                CurrentLayout = CurrentLayout,
                LayoutGroupMode=LayoutGroupMode,
                LayoutScreenMode=LayoutScreenMode,
                ShowIndicationTable = ShowIndicationTable,
                UnitSystem = UnitSystem,
                Theme = Theme,
                ShowHelpInWizard = ShowHelpInWizard,
                PercentageMode = PercentageMode,
                ShowWeld = ShowWeld,
                ShowLegs = ShowLegs,
                SaveDateTime = SaveDateTime,
                Notes=Notes,
                Header=Header,
                PalettesSetup = PalettesSetup.Clone()
            };
        }
    }
}
