/*
 * Holds the settings of one group: its ID, correction and unit types, a user name and an auto
 * name, several context flags, the current gate, a data source, and two nested setups for readings
 * and thickness. Equals compares every field and passes the nested setups to their own Equals.
 * Clone copies the scalar fields and clones the two nested setups only when they are present.
 */
using System;
using ModelSetupHistory.V1_0R3.Setup.Enums;

namespace ModelSetupHistory.V1_0R3.Setup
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

        public bool EnableReferenceDb;

        public bool GatesByContext;

        public uint CurrentGateID;

        public ReadingSetup ReadingSetup;

        public ThicknessSettingsSetup ThicknessSettings;

        /// <summary>
        /// ReadingSetup and ThicknessSettings go through the static Equals, so two nulls match.
        /// </summary>
        public bool Equals(GroupSetup other)
        {
            if (other == null)
            {
                return false;
            }

            // UserName and AutoName use string ==, which compares text by ordinal value and treats
            // two nulls as equal.
            return ReferenceEquals(this, other) || 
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
                   Equals(this.ReadingSetup, other.ReadingSetup) &&
                   Equals(this.ThicknessSettings, other.ThicknessSettings);
        }

        /// <summary>
        /// The as cast maps null and values of other types to null, which the typed Equals rejects.
        /// </summary>
        public override bool Equals(object other)
        {
            return Equals(other as GroupSetup);
        }

        public override int GetHashCode()
        {
            // The hash comes from object identity, not from the fields that Equals compares.
            return base.GetHashCode();
        }

        /// <summary>
        /// ReadingSetup and ThicknessSettings are cloned, so the copy shares no instance with the
        /// original.
        /// </summary>
        public GroupSetup Clone()
        {
            // The strings are assigned directly. .NET strings are immutable, so sharing them lets
            // no later edit on one object reach the other.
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
