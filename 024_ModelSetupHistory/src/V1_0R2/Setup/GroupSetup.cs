using System;
using ModelSetupHistory.V1_0R2.Setup.Enums;

namespace ModelSetupHistory.V1_0R2.Setup
{
    /// <summary>
    /// Group Setup class.
    /// </summary>
    public class GroupSetup : IEquatable<GroupSetup>
    {
        /// <summary>
        /// Unique group identifier.
        /// </summary>
        public uint ID;

        /// <summary>
        /// Type of ultrasound correction.
        /// </summary>
        public UltrasoundCorrectionType UltrasoundCorrectionType;

        /// <summary>
        /// Unit to be displayed by the ultrasonic data.
        /// </summary>
        public UltrasoundUnitType UltrasoundUnitType;

        /// <summary>
        /// Name of group defined by the user.
        /// </summary>
        public string UserName;

        /// <summary>
        /// Name of group defined by the system.
        /// </summary>
        public string AutoName;

        /// <summary>
        /// True, if time corrected gain must be modified by context, false otherwise.
        /// </summary>
        public bool TimeCorrectedGainIsModificationByContext;

        /// <summary>
        /// Data source.
        /// </summary>
        public DataSourceType DataSource;

        /// <summary>
        /// True, if Reference DB should be enabled for this group, false otherwise.
        /// </summary>
        public bool EnableReferenceDb;

        /// <summary>
        /// True, if gates are configured by context, false otherwise.
        /// </summary>
        public bool GatesByContext;

        /// <summary>
        /// Currently selected gate ID.
        /// </summary>
        public uint CurrentGateID;

        /// <summary>
        /// Group reading settings.
        /// </summary>
        public ReadingSetup ReadingSetup;

        /// <summary>
        /// Group thickness settings.
        /// </summary>
        public ThicknessSettingsSetup ThicknessSettings;
        
        /// <summary>
        /// Indicates whether this instance is equal to a specified object.
        /// </summary>
        public bool Equals(GroupSetup other)
        {
            // A null argument is never equal, and the same reference always is.
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            // Names compare by string value, and two nulls match. ReadingSetup and
            // ThicknessSettings go through the static Equals, so two nulls match too.
            return
                ID == other.ID &&
                UltrasoundCorrectionType == other.UltrasoundCorrectionType &&
                UltrasoundUnitType == other.UltrasoundUnitType &&
                UserName == other.UserName &&
                AutoName == other.AutoName &&
                TimeCorrectedGainIsModificationByContext == other.TimeCorrectedGainIsModificationByContext &&
                DataSource == other.DataSource &&
                EnableReferenceDb == other.EnableReferenceDb &&
                GatesByContext == other.GatesByContext &&
                CurrentGateID == other.CurrentGateID &&
                Equals(ReadingSetup, other.ReadingSetup) &&
                Equals(ThicknessSettings, other.ThicknessSettings);
        }

        /// <summary>
        /// Null or any object that does not cast to GroupSetup yields false.
        /// </summary>
        public override bool Equals(object other)
        {
            return Equals(other as GroupSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Creates a copy of group setup.
        /// </summary>
        public GroupSetup Clone()
        {
            // ReadingSetup and ThicknessSettings are cloned, so the copy shares no object with the
            // original.
            return new GroupSetup
            {
                ID = ID,
                UltrasoundCorrectionType = UltrasoundCorrectionType,
                UltrasoundUnitType = UltrasoundUnitType,
                UserName = UserName,
                AutoName = AutoName,
                TimeCorrectedGainIsModificationByContext = TimeCorrectedGainIsModificationByContext,
                DataSource = DataSource,
                EnableReferenceDb = EnableReferenceDb,
                GatesByContext = GatesByContext,
                CurrentGateID = CurrentGateID,
                ReadingSetup = ReadingSetup?.Clone(),
                ThicknessSettings = ThicknessSettings?.Clone()
            };
        }
    }
}
