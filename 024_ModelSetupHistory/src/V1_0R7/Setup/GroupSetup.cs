/*
 * Scalars are compared directly, nested setups through the static object.Equals, and the C-scan
 * source list in order, while the hash stays identity-based. Clone builds a new list of cloned
 * sources and clones each nested setup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ModelSetupHistory.V1_0R7.Setup.Enums;

namespace ModelSetupHistory.V1_0R7.Setup
{
    /// <summary>
    /// One inspection group: its naming, units, data source, gate and context selection, readings,
    /// thickness settings, C-scan sources and positions.
    /// </summary>
    public class GroupSetup : IEquatable<GroupSetup>
    {
        #region Members

        public uint ID;

        public UltrasoundCorrectionType UltrasoundCorrectionType;

        public UltrasoundUnitType UltrasoundUnitType;

        /// <summary>
        /// UserName and AutoName are compared with string ==, which is ordinal and matches two
        /// nulls.
        /// </summary>
        public string UserName;

        public string AutoName;

        public bool TimeCorrectedGainIsModificationByContext;

        public DataSourceType DataSource;

        public bool GatesByContext;

        public uint CurrentGateID;

        public ReadingSetup ReadingSetup;

        public ThicknessSettingsSetup ThicknessSettings;

        /// <summary>
        /// Has no initializer, so it is null until assigned; Equals and Clone both handle that
        /// case.
        /// </summary>
        public List<CScanSourceSetup> CScanSources;

        public GroupPositionSetup GroupPositions;

        public Int32 CurrentContextID;

        #endregion Members

        #region Operators

        public bool Equals(GroupSetup other)
        {
            if (other == null) { return false; }
            // In the chain below, one null and one non-null nested setup or source list makes the
            // result false; otherwise object.Equals defers to the first value's Equals(object).
            if (ReferenceEquals(this, other)) { return true; }
            // ReadingSetup, ThicknessSettings and GroupPositions go through the static Equals, so
            // two nulls match. C-scan sources must match in the same order.
            return ID == other.ID && UltrasoundCorrectionType == other.UltrasoundCorrectionType
                && UltrasoundUnitType == other.UltrasoundUnitType && UserName == other.UserName
                && AutoName == other.AutoName && TimeCorrectedGainIsModificationByContext == other.TimeCorrectedGainIsModificationByContext
                && DataSource == other.DataSource && GatesByContext == other.GatesByContext && Equals(ReadingSetup, other.ReadingSetup)
                && CurrentGateID == other.CurrentGateID
                && Equals(ThicknessSettings, other.ThicknessSettings) && (CScanSources == other.CScanSources || (CScanSources != null && other.CScanSources != null && CScanSources.SequenceEqual(other.CScanSources)))
                && Equals(GroupPositions, other.GroupPositions) && CurrentContextID == other.CurrentContextID;
        }

        public override bool Equals(object other)
        {
            // Null or another type becomes null through the as-cast, so the typed overload returns
            // false.
            return Equals(other as GroupSetup);
        }

        public override int GetHashCode()
        {
            // The hash uses object identity, not the compared members.
            return base.GetHashCode();
        }

        #endregion Operators

        #region Methods

        /// <summary>
        /// The C-scan sources are cloned one by one into a new list. A null CScanSources stays null.
        /// </summary>
        public GroupSetup Clone()
        {
            // Built before the initializer; each source is cloned, so editing a copied source
            // never touches the original list.
            var cloned = CScanSources?.Select(item => item.Clone()).ToList();
            // Strings and value members are copied as they are; ReadingSetup and ThicknessSettings
            // keep null through ?., while GroupPositions is dereferenced directly and must not be
            // null.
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
                CScanSources = cloned,
                GroupPositions = GroupPositions.Clone(),
                CurrentContextID = CurrentContextID
            };
        }

        #endregion Methods
    }
}
