/*
 * Describes one group: its ID, names, ultrasound correction and unit, data source, gate and
 * context selections, and nested reading, thickness, C-scan source and position setups. Equals
 * checks every field and accepts nulls in the nested objects and in the C-scan list. Clone
 * deep-copies the nested objects and the list, and anything null stays null.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using ModelSetupHistory.V1_0R8.Setup.Enums;

namespace ModelSetupHistory.V1_0R8.Setup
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
        public List<CScanSourceSetup> CScanSources;
        public GroupPositionSetup GroupPositions;
        public int CurrentContextID;

        /// <summary>
        /// A field left out of this chain does not count for equality. ModelSetup.Clone's
        /// self-check reaches this method through GroupsSetup, so it would not notice if such a
        /// field failed to copy.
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

            // ReadingSetup, ThicknessSettings and GroupPositions go through the static Equals, so
            // two nulls match, as do two null CScanSources. The order of CScanSources matters.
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
                   CurrentContextID == other.CurrentContextID;
        }
        /// <summary>
        /// Null and other types fail the as cast and compare unequal.
        /// </summary>
        public override bool Equals(object other)
        {
            return Equals(other as GroupSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public GroupSetup Clone()
        {
            // Each C-scan source is cloned, so the copy's list holds new instances. A null
            // CScanSources stays null.
            List<CScanSourceSetup> newCScanSources = CScanSources?.Select(item => item.Clone()).ToList();

            // Strings and scalar fields are assigned directly. Strings are immutable, so sharing
            // them does not tie the two objects together.
            var groupSetup = new GroupSetup()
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
                CScanSources = newCScanSources,
                GroupPositions = GroupPositions?.Clone(),
                CurrentContextID = CurrentContextID
            };

            return groupSetup;
        }
    }
}
