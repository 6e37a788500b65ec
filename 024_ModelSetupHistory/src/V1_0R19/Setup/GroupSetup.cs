namespace ModelSetupHistory.V1_0R19.Setup
{
	using System;
	using System.Collections.Generic;
	using Enums;
    using System.Linq;

	/// <summary>
	/// Per-group acquisition and display settings, as produced by SetupConverter.Convert.
	/// </summary>
	public class GroupSetup : IEquatable<GroupSetup>
	{
        public uint ID;
        public UltrasoundCorrectionType UltrasoundCorrectionType;
        public UltrasoundUnitType UltrasoundUnitType;
        public string UserName;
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
        public List<PaletteZoomSetup> PaletteZoomSetups;

		public bool Equals(GroupSetup other)
		{
			if (other == null) return false;
			if (ReferenceEquals(this, other)) return true;

			// The nested setups go through the static Equals and two null CScanSources match, while
			// PaletteZoomSetups must be non-null, or the compare throws. The lists compare in order.
			// FormationSetup has no Equals(object) override, so its typed Equals is called when set.
			return ID == other.ID &&
			       UltrasoundCorrectionType == other.UltrasoundCorrectionType &&
			       UltrasoundUnitType == other.UltrasoundUnitType &&
			       UserName == other.UserName &&
			       AutoName == other.AutoName &&
			       TimeCorrectedGainIsModificationByContext == other.TimeCorrectedGainIsModificationByContext &&
			       DataSource == other.DataSource &&
			       GatesByContext == other.GatesByContext &&
			       CurrentGateID == other.CurrentGateID &&
			       Equals(this.ReadingSetup, other.ReadingSetup) &&
			       Equals(ThicknessSettings, other.ThicknessSettings) &&
			       (CScanSources == other.CScanSources || (CScanSources != null && other.CScanSources != null && CScanSources.SequenceEqual(other.CScanSources))) &&
			       Equals(GroupPositions, other.GroupPositions) &&
			       CurrentContextID == other.CurrentContextID &&
			       (this.FormationSetup == null ? other.FormationSetup == null : this.FormationSetup.Equals(other.FormationSetup)) &&
			       this.PaletteZoomSetups.SequenceEqual(other.PaletteZoomSetups);
		}

        public override bool Equals(object other)
        {
            return this.Equals(other as GroupSetup);
        }

        public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		/// <summary>
		/// CScanSources and PaletteZoomSetups are copied item by item. A null CScanSources stays
		/// null, while a null PaletteZoomSetups throws NullReferenceException in the foreach.
		/// </summary>
		public GroupSetup Clone()
		{
            List<CScanSourceSetup> cScanSources = this.CScanSources?.Select(item => item.Clone()).ToList();
            
            List<PaletteZoomSetup> paletteZoomSetups = new List<PaletteZoomSetup>();
            foreach (PaletteZoomSetup item in this.PaletteZoomSetups)
            {
                paletteZoomSetups.Add(item.Clone());
            }

            // FormationSetup, GroupPositions, ReadingSetup and ThicknessSettings get their own
            // copies.
            return new GroupSetup
			{
				ID = ID,
				UltrasoundCorrectionType = UltrasoundCorrectionType,
				UltrasoundUnitType = UltrasoundUnitType,
				UserName = UserName,
				AutoName = AutoName,
				TimeCorrectedGainIsModificationByContext = TimeCorrectedGainIsModificationByContext,
				DataSource = DataSource,
				GatesByContext = GatesByContext,
				CurrentGateID = CurrentGateID,
				ReadingSetup = this.ReadingSetup?.Clone(),
				ThicknessSettings = ThicknessSettings?.Clone(),
				CScanSources = cScanSources,
				GroupPositions = GroupPositions.Clone(),
				CurrentContextID = CurrentContextID,
				FormationSetup = this.FormationSetup.Clone(),
				PaletteZoomSetups = paletteZoomSetups
			};
		}
	}
}
