using System;
using System.Collections.Generic;
using System.Linq;
using ModelSetupHistory.V1_0R10.Setup.Enums;

namespace ModelSetupHistory.V1_0R10.Setup
{
    /// <summary>
    /// Container for group setup.
    /// </summary>
    public class GroupSetup : IEquatable<GroupSetup>
    {
        /// <summary>
        /// ID of the group.
        /// </summary>
        public uint ID;

        /// <summary>
        /// Currently selected ultrasound correction type.
        /// </summary>
        public UltrasoundCorrectionType UltrasoundCorrectionType;

        /// <summary>
        /// Units in which measurements are expressed (mm or inches).
        /// </summary>
        public UltrasoundUnitType UltrasoundUnitType;

        /// <summary>
        /// User given name to the group.
        /// </summary>
        public string UserName;

        /// <summary>
        /// Automatic group name based on several parameters including the wedge and the index and scan axis.
        /// </summary>
        public string AutoName;

        /// <summary>
        /// Flag indicating whether the Time Corrected Gain is a modification by context or an absolute value.
        /// </summary>
        public bool TimeCorrectedGainIsModificationByContext;

        /// <summary>
        /// Method of supply of the UT signal.
        /// </summary>
        public DataSourceType DataSource;

        /// <summary>
        /// Flag indicating whether the gate is for each context (true) 
        /// or common to all contexts (false).
        /// </summary>
        public bool GatesByContext;

        /// <summary>
        /// Group's current gate. This is the gate applied by default when there is no context.
        /// </summary>
        public uint CurrentGateID;

        /// <summary>
        /// Container for reading setups.
        /// </summary>
        public ReadingSetup ReadingSetup;

        /// <summary>
        /// Container for thickness settings.
        /// </summary>
        public ThicknessSettingsSetup ThicknessSettings;

        /// <summary>
        /// List of cscan setups.
        /// </summary>
        public List<CScanSourceSetup> CScanSources;

        /// <summary>
        /// Container for group positions.
        /// </summary>
        public GroupPositionSetup GroupPositions;

        /// <summary>
        /// Current context view ID.
        /// </summary>
        public int CurrentContextID;

        /// <summary>
        /// Tests whether the given setup matches this one.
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

            // CScanSources must match in the same order. ReadingSetup, ThicknessSettings and
            // GroupPositions go through the static Equals, so two nulls match. Names use ordinal
            // string ==.
            return ID == other.ID &&
                   UltrasoundCorrectionType == other.UltrasoundCorrectionType &&
                   UltrasoundUnitType == other.UltrasoundUnitType &&
                   UserName == other.UserName &&
                   AutoName == other.AutoName &&
                   TimeCorrectedGainIsModificationByContext == other.TimeCorrectedGainIsModificationByContext &&
                   DataSource == other.DataSource && GatesByContext == other.GatesByContext &&                   
                   CurrentGateID == other.CurrentGateID &&
                   Equals(ReadingSetup, other.ReadingSetup) &&
                   Equals(ThicknessSettings, other.ThicknessSettings) &&
                   (CScanSources == other.CScanSources || (CScanSources != null && other.CScanSources != null && CScanSources.SequenceEqual(other.CScanSources))) &&
                   Equals(GroupPositions, other.GroupPositions) &&
                   CurrentContextID == other.CurrentContextID;
        }
        /// <summary>
        /// Any object that is not a GroupSetup becomes null through the as-cast and never matches.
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
            // Each C-scan source is cloned, so the copy's list holds no instance of the original.
            // A null CScanSources stays null.
            var cscanSources = CScanSources?.Select(item => item.Clone()).ToList();

            // ReadingSetup and ThicknessSettings are cloned, so the copy and the original share no
            // object.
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
                CScanSources = cscanSources,
                GroupPositions = GroupPositions.Clone(),
                CurrentContextID = CurrentContextID
            };
        }
    }
}
