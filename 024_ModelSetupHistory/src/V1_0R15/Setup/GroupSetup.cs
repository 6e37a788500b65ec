using System;
using System.Collections.Generic;
using System.Linq;
using ModelSetupHistory.V1_0R15.Setup.Enums;

namespace ModelSetupHistory.V1_0R15.Setup
{
    /// <summary>
    /// Settings for one group: units, names, data source, gate and context selection, readings,
    /// thickness, C-scan sources, positions and formation.
    /// </summary>
    public class GroupSetup : IEquatable<GroupSetup>
    {
        // Unique identifier of group
        public uint ID;

        // Unit for material velocity
        public UltrasoundCorrectionType UltrasoundCorrectionType;

        /// <summary>
        /// Type of measurement unit for ultrasound in this group (all scans within a group should have the same).
        /// </summary>
        public UltrasoundUnitType UltrasoundUnitType;

        // User defined name for identification purposes
        public string UserName;

        // Auto-generated name for identification purposes
        public string AutoName;

        /// <summary>
        /// Should the TCG be modified based on current context?
        /// </summary>
        public bool TimeCorrectedGainIsModificationByContext;

        public DataSourceType DataSource;

        public bool GatesByContext;

        public uint CurrentGateID;

        /// <summary>
        /// Setup for reading
        /// </summary>
        public ReadingSetup ReadingSetup;

        /// <summary>
        /// Setup for Thickness settings
        /// </summary>
        public ThicknessSettingsSetup ThicknessSettings;

        /// <summary>
        /// Setup for displaying C-scan, like source.
        /// </summary>
        public List<CScanSourceSetup> CScanSources;

        /// <summary>
        /// Setup for Position
        /// </summary>
        public GroupPositionSetup GroupPositions;

        /// <summary>
        /// Pattern id used to search the custom name of the context.
        /// </summary>
        public int CurrentContextID;

        /// <summary>
        /// Formation setup;
        /// </summary>
        public FormationSetup FormationSetup;

        #region IEquatable<GroupSetup>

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

            // Nested setups go through the static Equals, so two nulls match and one null compares
            // unequal. CScanSources are compared in order, and two null lists match. FormationSetup
            // distances are compared within
            // ModelSetup.DoublePrecision.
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

        public override bool Equals(object other)
        {
            return Equals(other as GroupSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion

        public GroupSetup Clone()
        {
            // A null CScanSources stays null. Each source is cloned, so the copy's list and
            // its entries are independent of this instance.
            List<CScanSourceSetup> cScanSources = CScanSources?.Select(item => item.Clone()).ToList();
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
