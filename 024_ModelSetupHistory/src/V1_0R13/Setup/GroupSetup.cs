#nullable enable

using System.Collections.Generic;
using System.Linq;

namespace ModelSetupHistory.V1_0R13.Setup
{
    /// <summary>
    /// One group of the saved configuration. CScanSources is compared in list order, so the same
    /// sources in another order make two groups unequal.
    /// </summary>
    public class GroupSetup : System.IEquatable<GroupSetup>
    {
        public uint ID;
        public Enums.UltrasoundCorrectionType UltrasoundCorrectionType;
        public Enums.UltrasoundUnitType UltrasoundUnitType;
        public string UserName;
        public string AutoName;
        public bool TimeCorrectedGainIsModificationByContext;
        public Enums.DataSourceType DataSource;
        public bool GatesByContext;
        public uint CurrentGateID;
        public ReadingSetup ReadingSetup;
        public ThicknessSettingsSetup ThicknessSettings;
        public List<CScanSourceSetup> CScanSources;
        public GroupPositionSetup GroupPositions;
        public int CurrentContextID;
        public FormationSetup FormationSetup;

        /// <summary>
        /// ReadingSetup, ThicknessSettings, CScanSources, GroupPositions and FormationSetup are
        /// dereferenced on this side, so they must be non-null here. A null on the other side gives
        /// false only where that member's Equals handles null.
        /// </summary>
        public bool Equals(GroupSetup? other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return
                ID == other.ID &&
                UltrasoundCorrectionType == other.UltrasoundCorrectionType &&
                UltrasoundUnitType == other.UltrasoundUnitType &&
                UserName == other.UserName &&
                AutoName == other.AutoName &&
                TimeCorrectedGainIsModificationByContext == other.TimeCorrectedGainIsModificationByContext &&
                DataSource == other.DataSource &&
                GatesByContext == other.GatesByContext &&
                CurrentGateID == other.CurrentGateID &&
                ReadingSetup.Equals(other.ReadingSetup) &&
                ThicknessSettings.Equals(other.ThicknessSettings) &&
                CScanSources.SequenceEqual(other.CScanSources) &&
                GroupPositions.Equals(other.GroupPositions) &&
                CurrentContextID == other.CurrentContextID &&
                FormationSetup.Equals(other.FormationSetup);
        }

        public override bool Equals(object? other)
        {
            return Equals(other as GroupSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public GroupSetup Clone()
        {
            // A fresh list of cloned sources, so adding or removing sources on the clone leaves
            // the original's list alone. CScanSources must be non-null or the loop throws.
            var cScanSources = new List<CScanSourceSetup>();
            foreach (var cScanSource in CScanSources)
            {
                cScanSources.Add(cScanSource.Clone());
            }

            return new GroupSetup()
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
                ReadingSetup = ReadingSetup,
                ThicknessSettings = ThicknessSettings,
                CScanSources = cScanSources,
                GroupPositions = GroupPositions,
                CurrentContextID = CurrentContextID,
                FormationSetup = FormationSetup.Clone()
            };
        }
    }
}
