/*
 * Holds the general display settings: layout and screen modes, theme, visibility flags, a
 * percentage mode value, save time, notes, header and a palette setup. Equals compares them field
 * by field, with only PercentageMode compared within ModelSetup.DoublePrecision. It then checks
 * the palette setup. Clone copies the value fields and the string references and clones the
 * palettes.
 */
using BaseUtil.Net.Math;
using ModelSetupHistory.V1_0R9.Setup.Enums;
using System;

namespace ModelSetupHistory.V1_0R9.Setup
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
		/// PercentageMode is the only double here and the only field compared with a tolerance.
		/// </summary>
		public double PercentageMode;

		public bool ShowWeld;

		public bool ShowLegs;

		public DateTime SaveDateTime;

		public string Notes;

		public string Header;

		public PalettesSetup PalettesSetup = new PalettesSetup();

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
			// The strings are compared with ==, which matches on content and treats two nulls as
			// equal. DateTime == compares ticks only, so two times with the same ticks but
			// different kinds still match.
			if (CurrentLayout != other.CurrentLayout || LayoutGroupMode != other.LayoutGroupMode || LayoutScreenMode != other.LayoutScreenMode || ShowIndicationTable != other.ShowIndicationTable || Theme != other.Theme || ShowHelpInWizard != other.ShowHelpInWizard || !Comparison.AreApproximatelyEqual(PercentageMode, other.PercentageMode, ModelSetup.DoublePrecision) || ShowWeld != other.ShowWeld || ShowLegs != other.ShowLegs || SaveDateTime != other.SaveDateTime || Notes != other.Notes || Header != other.Header)
			{
				return false;
			}
			// PalettesSetup.Equals is called on this side's field without a null check, so the
			// field must be set here.
			if (!PalettesSetup.Equals(other.PalettesSetup))
			{
				return false;
			}
			return true;
		}

		public override bool Equals(object other)
		{
			return Equals(other as GeneralDisplaySetup);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		/// <summary>
		/// Strings are immutable, so sharing Notes and Header is enough. PalettesSetup is cloned,
		/// so the field must not be null.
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
				PalettesSetup = PalettesSetup.Clone()
			};
		}
	}
}
