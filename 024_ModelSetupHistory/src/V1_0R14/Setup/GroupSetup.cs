/*
 * Describes one group: its ID and names, unit and correction types, data source, current gate and
 * context, and the nested reading, thickness, C-scan source, position and formation setups. Equals
 * checks every field and handles nulls in the nested parts. Clone builds a deep copy in which each
 * nested setup and each C-scan source is cloned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Math;
using ModelSetupHistory.V1_0R14.Setup.Enums;

namespace ModelSetupHistory.V1_0R14.Setup
{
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

        /// <summary>
        /// May be null; a null list equals only another null list and stays null in a clone.
        /// </summary>
        public List<CScanSourceSetup> CScanSources;

        public GroupPositionSetup GroupPositions;

        public int CurrentContextID;

        public FormationSetup FormationSetup;

        #region IEquatable<GroupSetup> Implementations

        /// <summary>
        /// The two-argument Equals calls in the return bind to the static object.Equals, which
        /// treats two nulls as equal and otherwise calls the first value's Equals(object). The
        /// C-scan lists match when they are the same reference, both null included, or when both
        /// are non-null and SequenceEqual.
        /// </summary>
        public bool Equals(GroupSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Nested setups compare through their own Equals, and C-scan sources compare in list
            // order.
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

        /// <summary>
        /// A null or non-GroupSetup argument becomes null through the as-cast, so the result is
        /// false.
        /// </summary>
        public override bool Equals(object other)
        {
            return Equals(other as GroupSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion

        #region ClonableProperty Implementation

        /// <summary>
        /// ReadingSetup, ThicknessSettings, CScanSources and GroupPositions may be null and stay
        /// null in the copy. FormationSetup is cloned without ?., so it must be set first.
        /// </summary>
        public GroupSetup Clone()
        {
            var cloneCscanSources = CScanSources?.Select(item => item.Clone()).ToList();

            // GroupPositions, ReadingSetup, ThicknessSettings and FormationSetup are cloned, so the
            // clone and this group share none of them.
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
                CScanSources = cloneCscanSources,
                GroupPositions = GroupPositions?.Clone(),
                CurrentContextID = CurrentContextID,
                FormationSetup = FormationSetup.Clone()
            };
        }

        #endregion
    }
}
