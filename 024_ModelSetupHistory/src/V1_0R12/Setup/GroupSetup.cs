/*
 * Describes one group: its ID and names, the ultrasound correction and unit kinds, the data
 * source, the gate and context selection, and nested reading, thickness, C-scan source, position
 * and formation setups. Equals compares every field and allows the nested setups to be null. Clone
 * builds a deep copy by cloning each nested setup and each C-scan source. GroupsSetup keeps these
 * in a list that it compares in order and clones element by element.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ModelSetupHistory.V1_0R12.Setup.Enums;

namespace ModelSetupHistory.V1_0R12.Setup
{
    public class GroupSetup : IEquatable<GroupSetup>
    {
        public uint ID;
        public UltrasoundCorrectionType UltrasoundCorrectionType;
        public UltrasoundUnitType UltrasoundUnitType;
        public String UserName;
        public String AutoName;

        public bool TimeCorrectedGainIsModificationByContext;

        public DataSourceType DataSource;

        public bool GatesByContext;
        public uint CurrentGateID;

        /// <summary>
        /// ReadingSetup, ThicknessSettings and GroupPositions may each be null, because Clone
        /// reaches them through ?.Clone() and leaves a null field null in the copy.
        /// </summary>
        public ReadingSetup ReadingSetup;

        public ThicknessSettingsSetup ThicknessSettings;

        /// <summary>
        /// Starts as null. Clone and Equals accept a null list.
        /// </summary>
        public List<CScanSourceSetup> CScanSources = null;

        public GroupPositionSetup GroupPositions;

        public int CurrentContextID;

        /// <summary>
        /// Equals accepts null here, but Clone calls FormationSetup.Clone() without a check, so
        /// this field must be set before the group is cloned.
        /// </summary>
        public FormationSetup FormationSetup;

        /// <summary>
        /// UserName and AutoName use string ==, so the comparison is case-sensitive and two null
        /// names match.
        /// </summary>
        public bool Equals(GroupSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (this == other)
            {
                return true;
            }

            // The nested setups go through the static Equals, which accepts null on either side,
            // and two null CScanSources match. C-scan sources must appear in the same order.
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
                   Equals(ReadingSetup, other.ReadingSetup) &&
                   Equals(ThicknessSettings, other.ThicknessSettings) &&
                   (CScanSources == other.CScanSources || (CScanSources != null && other.CScanSources != null && CScanSources.SequenceEqual(other.CScanSources))) &&
                   Equals(GroupPositions, other.GroupPositions) &&
                   CurrentContextID == other.CurrentContextID &&
                   (FormationSetup == null ? other.FormationSetup == null : FormationSetup.Equals(other.FormationSetup));
        }

        public override bool Equals(Object other)
        {
            return Equals(other as GroupSetup);
        }

        public override int GetHashCode()
        {
            // ReSharper disable once BaseObjectGetHashCodeCallInGetHashCode
            return base.GetHashCode();
        }

        public GroupSetup Clone()
        {
            // Built before the initializer with ?., so a null list stays null and a non-null list
            // becomes a new list of cloned sources.
            List<CScanSourceSetup> cscanSource = CScanSources?.Select(item => item.Clone()).ToList();

            // Names are immutable strings, so the copy shares them; every nested setup is a new
            // object.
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
                ReadingSetup = ReadingSetup?.Clone(),
                ThicknessSettings = ThicknessSettings?.Clone(),
                CScanSources = cscanSource,
                GroupPositions = GroupPositions?.Clone(),
                CurrentContextID = CurrentContextID,
                FormationSetup = FormationSetup.Clone()
            };
        }
    }
}
