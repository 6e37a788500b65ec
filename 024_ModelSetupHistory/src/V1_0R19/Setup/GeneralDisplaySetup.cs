/*
 * Holds general display settings: layout, group and screen modes, theme, show flags, a percentage
 * value, a save timestamp, notes, header text and a nested PalettesSetup. Equals compares all
 * thirteen fields, the double with a tolerance and the palettes through their own Equals. Clone
 * copies the values and clones the palettes.
 */
namespace ModelSetupHistory.V1_0R19.Setup
{
	using System;
	using Enums;

	public class GeneralDisplaySetup : IEquatable<GeneralDisplaySetup>
	{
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
        /// <summary>
        /// Starts non-null, so Equals and Clone can call into it on a freshly created instance.
        /// </summary>
        public PalettesSetup PalettesSetup = new PalettesSetup();

		public bool Equals(GeneralDisplaySetup other)
		{
			if (other == null) return false;
			if (ReferenceEquals(this, other)) return true;
			// PercentageMode uses the ModelSetup.DoublePrecision tolerance, and SaveDateTime uses
			// exact equality. Strings compare by value, with null equal to null. The palettes are
			// checked last through PalettesSetup.Equals, which needs this side's PalettesSetup to
			// be non-null.
			return CurrentLayout == other.CurrentLayout && 
                LayoutGroupMode == other.LayoutGroupMode &&
				LayoutScreenMode == other.LayoutScreenMode &&
				ShowIndicationTable == other.ShowIndicationTable && 
                Theme == other.Theme && 
				ShowHelpInWizard == other.ShowHelpInWizard && 
                BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(PercentageMode, other.PercentageMode, ModelSetup.DoublePrecision) &&
				ShowWeld == other.ShowWeld && 
                ShowLegs == other.ShowLegs && 
                SaveDateTime == other.SaveDateTime && 
                Notes == other.Notes && 
                Header == other.Header &&
                this.PalettesSetup.Equals(other.PalettesSetup);
		}

        public override bool Equals(object other)
        {
            return this.Equals(other as GeneralDisplaySetup);
        }

        public override int GetHashCode()
		{
			return base.GetHashCode();
		}

        /// <summary>
        /// Strings and the DateTime can be shared as they are, but PalettesSetup is cloned so the
        /// copy's palettes can change independently.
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
				SaveDateTime = SaveDateTime,
				Notes = Notes,
				Header = Header,
                PalettesSetup = this.PalettesSetup.Clone()
			};
		}
	}
}
