using System;
using ModelSetupHistory.V1_0R1.Setup.Enums;

namespace ModelSetupHistory.V1_0R1.Setup
{
    /// <summary>
    /// The group setup container.
    /// </summary>
    public class GroupSetup: IEquatable<GroupSetup>
    {
        /// <summary>
        /// group unique identifier [0..3]
        /// </summary>
        public uint ID;
        /// <summary>
        /// ultrasound axis correction type based on direction of inspection
        /// </summary>
        public UltrasoundCorrectionType UltrasoundCorrectionType;
        /// <summary>
        /// ultrasound unit type selected
        /// </summary>
        public UltrasoundUnitType UltrasoundUnitType;
        /// <summary>
        /// user defined group name 
        /// </summary>
        public string UserName;
        /// <summary>
        /// automatic group name based on active group contexts
        /// </summary>
        public string AutoName;
        /// <summary>
        /// true if modification of Time Corrected Gain is for group for context TCG [0..5] dB per context dependent
        /// </summary>
        public bool TimeCorrectedGainIsModificationByContext;
        /// <summary>
        /// data source selected
        /// </summary>
        public DataSourceType DataSource;
        /// <summary>
        /// true if the reference Data Base is enabled
        /// </summary>
        public bool EnableReferenceDb;
        /// <summary>
        /// true if the any gates is context dependent
        /// </summary>
        public bool GatesByContext;
        /// <summary>
        /// current selected gate identifier
        /// </summary>
        public uint CurrentGateID;
        /// <summary>
        /// configuration of the measurement readings area
        /// </summary>
        public ReadingSetup ReadingSetup;
        /// <summary>
        /// thickness settings for the group
        /// </summary>
        public ThicknessSettingsSetup ThicknessSettings;

        #region Implementation of IEquatable<GroupSetup>

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <returns>
        /// true if the current object is equal to the <paramref name="other"/> parameter; otherwise, false.
        /// </returns>
        /// <param name="other">An object to compare with this object.</param>
        public bool Equals(GroupSetup other)
        {
            // A null argument is never equal.
            if (other == null)
            {
                return false;
            }

            // Same reference: skips the nested setup comparisons.
            if (this == other)
            {
                return true;
            }

            // UserName and AutoName compare by string value, with two nulls counting as equal.
            // ReadingSetup and ThicknessSettings go through the static Equals, so two nulls match.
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
                Equals(ReadingSetup, other.ReadingSetup)&&
                Equals(ThicknessSettings, other.ThicknessSettings);
        }

        /// <summary>
        /// Determines whether the specified <see cref="T:System.Object"/> is equal to the current <see cref="T:System.Object"/>.
        /// </summary>
        /// <returns>
        /// true if the specified object  is equal to the current object; otherwise, false.
        /// </returns>
        /// <param name="other">The object to compare with the current object. </param><filterpriority>2</filterpriority>
        public override bool Equals(object other)
        {
            // An unrelated type becomes null through the as-cast and compares unequal.
            return Equals(other as GroupSetup);
        }

        /// <summary>
        /// Serves as a hash function for a particular type. 
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="T:System.Object"/>.
        /// </returns>
        /// <filterpriority>2</filterpriority>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>
        /// A new object that is a copy of this instance.
        /// </returns>
        public GroupSetup Clone()
        {
            // Scalars, enums and the immutable name strings are copied by value or shared without
            // effect on the original.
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
                ThicknessSettings=ThicknessSettings?.Clone()
            };
        }
    }
}
