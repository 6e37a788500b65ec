/*
 * Holds one group's settings: identity and names, ultrasound correction and units, data source,
 * gate and context selections, and nested reading, thickness, CScan source, position and formation
 * setups. Equals compares every field and hands the nested setups to their own equality. Clone
 * copies the scalar fields and deep-copies each nested setup. GroupsSetup keeps a list of these
 * and compares and clones them through these two methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Math;
using ModelSetupHistory.V1_0R16.Setup.Enums;

namespace ModelSetupHistory.V1_0R16.Setup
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

        public FormationSetup FormationSetup;

        /// <summary>
        /// Scalar fields compare exactly and the strings ordinally; the &amp;&amp; chain stops at
        /// the first mismatch, so the nested Equals calls run only when every field before them
        /// matches.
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

            // ReadingSetup, ThicknessSettings and GroupPositions go through the
            // static Equals, so two nulls match. CScanSources matches in order, and two null lists
            // match.
            // FormationSetup has no Equals(object) override, so its typed Equals is called when set.
            return ID == other.ID
                && UltrasoundCorrectionType == other.UltrasoundCorrectionType
                && UltrasoundUnitType == other.UltrasoundUnitType
                && UserName == other.UserName
                && AutoName == other.AutoName
                && TimeCorrectedGainIsModificationByContext == other.TimeCorrectedGainIsModificationByContext
                && DataSource == other.DataSource
                && GatesByContext == other.GatesByContext
                && CurrentGateID == other.CurrentGateID
                && Equals(ReadingSetup, other.ReadingSetup)
                && Equals(ThicknessSettings, other.ThicknessSettings)
                && (CScanSources == other.CScanSources || (CScanSources != null && other.CScanSources != null && CScanSources.SequenceEqual(other.CScanSources)))
                && Equals(GroupPositions, other.GroupPositions)
                && CurrentContextID == other.CurrentContextID
                && (FormationSetup == null ? other.FormationSetup == null : FormationSetup.Equals(other.FormationSetup));
        }

        /// <summary>
        /// Uses as, so a derived instance compares by these fields and any other type gives false.
        /// </summary>
        public override bool Equals(object other)
        {
            return Equals(other as GroupSetup);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                return base.GetHashCode();
            }
        }

        /// <summary>
        /// A null CScanSources stays null. Each source is cloned into a new list, and FormationSetup
        /// is cloned as well.
        /// </summary>
        public GroupSetup Clone()
        {
            List<CScanSourceSetup> cScanSources = CScanSources?.Select(item => item.Clone()).ToList();

            // ReadingSetup, ThicknessSettings and GroupPositions may be null and stay null, but
            // FormationSetup is dereferenced directly, so Clone needs it set; UserName and
            // AutoName are shared, which is enough for immutable strings.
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
                CScanSources = cScanSources,
                GroupPositions = GroupPositions?.Clone(),
                CurrentContextID = CurrentContextID,
                FormationSetup = FormationSetup.Clone()
            };
        }
    }

}
