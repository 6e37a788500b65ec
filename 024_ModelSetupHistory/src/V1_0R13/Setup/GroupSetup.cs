/*
 * Holds the settings of one group as public fields, with value equality and a deep copy. Equals
 * compares every field and passes each child setup to that child's own Equals. Clone builds a new
 * instance with cloned child setups, so edits to the copy's children do not reach the original;
 * enum, number and string fields are assigned directly. GroupsSetup.Clone calls this Clone for
 * each group, and ModelSetup.Clone then rejects the result unless Equals reports it equal to its
 * source, so these two methods must stay in step.
 */
#nullable enable

using System.Collections.Generic;
using System.Linq;

namespace ModelSetupHistory.V1_0R13.Setup
{
    public class GroupSetup : System.IEquatable<GroupSetup>
    {
        /// <summary>
        /// ID is the first field Equals compares, so groups with different IDs are told apart
        /// before any nested setup is walked.
        /// </summary>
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
        /// <summary>
        /// May be null. Equals counts the same list object, or two nulls, as a match, and otherwise
        /// compares items in order, so [a, b] and [b, a] differ.
        /// </summary>
        public List<CScanSourceSetup> CScanSources;
        public GroupPositionSetup GroupPositions;
        public int CurrentContextID;
        /// <summary>
        /// Equals compares this only through its typed Equals. Clone calls Clone on it without a
        /// null check, so Clone needs it set.
        /// </summary>
        public FormationSetup FormationSetup;

        /// <summary>
        /// ReadingSetup, ThicknessSettings, CScanSources, GroupPositions and FormationSetup may be
        /// null on either side; two nulls match.
        /// </summary>
        public bool Equals(GroupSetup? other)
        {
            // A null other is never equal, so the comparison below can read other's fields without
            // further checks.
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // FormationSetup has no Equals(object) override, so its typed Equals is called when set.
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
                Equals(ReadingSetup, other.ReadingSetup) &&
                Equals(ThicknessSettings, other.ThicknessSettings) &&
                (CScanSources == other.CScanSources || (CScanSources != null && other.CScanSources != null && CScanSources.SequenceEqual(other.CScanSources))) &&
                Equals(GroupPositions, other.GroupPositions) &&
                CurrentContextID == other.CurrentContextID &&
                (FormationSetup == null ? other.FormationSetup == null : FormationSetup.Equals(other.FormationSetup));
        }

        public override bool Equals(object? other)
        {
            // Anything that is not a GroupSetup becomes null through as, and the typed Equals then
            // returns false.
            return Equals(other as GroupSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Each child setup is cloned through ?. so a null child stays null, except FormationSetup,
        /// whose Clone is called directly.
        /// </summary>
        public GroupSetup Clone()
        {
            // A fresh list of cloned sources, so adding or removing sources on the clone leaves
            // the original's list alone. A null CScanSources stays null.
            var cScanSources = CScanSources?.Select(item => item.Clone()).ToList();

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
                ReadingSetup = ReadingSetup?.Clone(),
                ThicknessSettings = ThicknessSettings?.Clone(),
                CScanSources = cScanSources,
                GroupPositions = GroupPositions?.Clone(),
                CurrentContextID = CurrentContextID,
                FormationSetup = FormationSetup.Clone()
            };
        }
    }
}
