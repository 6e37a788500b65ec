namespace ModelSetupHistory.V1_0R31.Setup
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using ModelSetupHistory.V1_0R31.Setup.Enums;
	using ModelSetupHistory.V1_0R31.Setup.Layout.Scan.Descriptors;

	/// <summary>
	/// One measurement group. Its equality covers the fields listed in Equals.
	/// </summary>
	public class GroupSetup : IEquatable<GroupSetup>
	{
		/// <summary>
		/// ID used by application software.
		/// </summary>
		public uint ID;

		public UltrasoundCorrectionType UltrasoundCorrectionType;

		public UltrasoundUnitType UltrasoundUnitType;

		/// <summary>
		/// User name use by application software.
		/// </summary>
		public string UserName;

		/// <summary>
		/// Autoname use by application software.
		/// </summary>
		public string AutoName;

		public bool TimeCorrectedGainIsModificationByContext;

		public DataSourceType DataSource;

		public bool GatesByContext;

		public uint CurrentGateID;

		public ReadingSetup ReadingSetup;

		public ThicknessSettingsSetup ThicknessSettings;

		public List<CScanSourceSetup> CScanSources;

		public GroupPositionSetup GroupPositions;

		public int CurrentContextID;

		public FormationSetup FormationSetup;

		/// <summary>
		/// Retrieves the list of paletteZoom of per PaletteType
		/// </summary>
		public List<PaletteZoomSetup> PaletteZoomSetups = new List<PaletteZoomSetup>();

		/// <summary>
		/// Determines whether the specified <see cref="GroupSetup" />, is equal to this instance.
		/// </summary>
		/// <param name="other">The <see cref="GroupSetup" /> to compare with this instance.</param>
		/// <returns>
		///   <c>true</c> if the specified <see cref="GroupSetup" /> is equal to this instance; otherwise, <c>false</c>.
		/// </returns>
		public bool Equals(GroupSetup other)
		{
			if (other == null)
				return false;

			// The same instance returns early, before any nested comparison runs.
			if (ReferenceEquals(this, other))
				return true;

			// ReadingSetup, ThicknessSettings, GroupPositions and FormationSetup go through
			// object.Equals, so they may be null on either side, and two null CScanSources match.
			if (this.ID == other.ID
				&& this.UltrasoundCorrectionType == other.UltrasoundCorrectionType
				&& this.UltrasoundUnitType == other.UltrasoundUnitType
				&& this.UserName == other.UserName
				&& this.AutoName == other.AutoName
				&& this.TimeCorrectedGainIsModificationByContext == other.TimeCorrectedGainIsModificationByContext
				&& this.DataSource == other.DataSource
				&& this.GatesByContext == other.GatesByContext
				&& this.CurrentGateID == other.CurrentGateID
				&& Equals(this.ReadingSetup, other.ReadingSetup)
				&& Equals(this.ThicknessSettings, other.ThicknessSettings)
				&& (CScanSources == other.CScanSources || (CScanSources != null && other.CScanSources != null && CScanSources.SequenceEqual(other.CScanSources)))
				&& Equals(this.GroupPositions, other.GroupPositions)
				&& this.CurrentContextID == other.CurrentContextID
				&& object.Equals(this.FormationSetup, other.FormationSetup))
			{
				// Both palette zoom lists are sorted by PaletteType first, so their stored order
				// does not matter. The entries are then compared with PaletteZoomSetup.Equals.
				return this.PaletteZoomSetups.OrderBy(s => s.PaletteType)
							.SequenceEqual(other.PaletteZoomSetups.OrderBy(s => s.PaletteType));
			}

			return false;
		}

		/// <summary>
		/// Determines whether the specified <see cref="object" />, is equal to this instance.
		/// </summary>
		/// <param name="other">The <see cref="object" /> to compare with this instance.</param>
		/// <returns>
		///   <c>true</c> if the specified <see cref="object" /> is equal to this instance; otherwise, <c>false</c>.
		/// </returns>
		/// <seealso href="https://msdn.microsoft.com/en-us/library/ms131190(v=vs.100).aspx#Anchor_5" />
		public override bool Equals(object other)
		{
			return this.Equals(other as GroupSetup);
		}

		/// <seealso href="http://msdn.microsoft.com/en-us/library/ms131190.aspx#Anchor_6" />
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		/// <summary>
		/// Gets a copy of this instance.
		/// </summary>
		/// <returns>
		/// A new copy.
		/// </returns>
		public GroupSetup Clone()
		{
			// A null CScanSources stays null in the copy. Each source is cloned into a new list.
			List<CScanSourceSetup> cScanSources = this.CScanSources == null ? null : new List<CScanSourceSetup>();

			foreach (CScanSourceSetup cScanSource in this.CScanSources ?? Enumerable.Empty<CScanSourceSetup>())
			{
				cScanSources.Add(cScanSource.Clone());
			}

			List<PaletteZoomSetup> paletteZoomSetups = new List<PaletteZoomSetup>();

			foreach (var paletteZoom in PaletteZoomSetups)
			{
				paletteZoomSetups.Add(paletteZoom.Clone());
			}

			// Nested setups are cloned through ?., so a part that is null here stays null in the
			// copy.
			return new GroupSetup
			{
				ID = this.ID,
				UltrasoundCorrectionType = this.UltrasoundCorrectionType,
				UltrasoundUnitType = this.UltrasoundUnitType,
				UserName = this.UserName,
				AutoName = this.AutoName,
				TimeCorrectedGainIsModificationByContext = this.TimeCorrectedGainIsModificationByContext,
				DataSource = this.DataSource,
				GatesByContext = this.GatesByContext,
				CurrentGateID = this.CurrentGateID,
				ReadingSetup = this.ReadingSetup?.Clone(),
				ThicknessSettings = this.ThicknessSettings?.Clone(),
				CScanSources = cScanSources,
				GroupPositions = this.GroupPositions?.Clone(),
				CurrentContextID = this.CurrentContextID,
				FormationSetup = this.FormationSetup?.Clone(),
				PaletteZoomSetups = paletteZoomSetups
			};
		}
	}
}
