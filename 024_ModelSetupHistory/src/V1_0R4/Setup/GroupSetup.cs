/*
 * Stores the settings of one group: identity, names, ultrasound unit and correction, data source,
 * gate choice, and nested reading, thickness and C-scan source setups. Equals compares every
 * field, with strings and enums compared by value and nested setups through their own Equals.
 * Clone builds a separate copy in which each nested setup and each C-scan source is cloned rather
 * than shared.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ModelSetupHistory.V1_0R4.Setup.Enums;

namespace ModelSetupHistory.V1_0R4.Setup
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
        /// <summary>
        /// Either nested setup may be null here; Equals and Clone both accept a null.
        /// </summary>
        public ReadingSetup ReadingSetup;
        public ThicknessSettingsSetup ThicknessSettings;
        /// <summary>
        /// Order matters, because Equals compares this list item by item in sequence.
        /// </summary>
        public List<CScanSourceSetup> CScanSources;

        #region IEquatable

        public bool Equals(GroupSetup other)
        {
            if (other == null) { return false; }
            if (ReferenceEquals(this, other)) { return true; }

            // ReadingSetup and ThicknessSettings go through the static Equals, so two nulls match.
            // CScanSources is compared in list order, and two null lists match.
            return ID == other.ID
                   && UltrasoundCorrectionType == other.UltrasoundCorrectionType
                   && UltrasoundUnitType == other.UltrasoundUnitType
                   && UserName == other.UserName
                   && AutoName == other.AutoName
                   && TimeCorrectedGainIsModificationByContext == other.TimeCorrectedGainIsModificationByContext
                   && DataSource == other.DataSource
                   && EnableReferenceDb == other.EnableReferenceDb
                   && GatesByContext == other.GatesByContext
                   && CurrentGateID == other.CurrentGateID
                   && Equals(ReadingSetup, other.ReadingSetup)
                   && Equals(this.ThicknessSettings, other.ThicknessSettings)
                   && (CScanSources == other.CScanSources || (CScanSources != null && other.CScanSources != null && CScanSources.SequenceEqual(other.CScanSources)));
        }

        /// <summary>
        /// Any argument that is not a GroupSetup becomes null through the as cast, so the
        /// comparison gives false.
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

        public GroupSetup Clone()
        {
            // This list starts empty, so a null CScanSources becomes an empty list in the copy,
            // and Equals does not treat that empty list as matching null.
            var clonedCScanSources = new List<CScanSourceSetup>();

            if (CScanSources != null)
            {
                foreach (var cScanSource in CScanSources)
                {
                    // Each item is cloned, so the list must hold no null entries.
                    clonedCScanSources.Add(cScanSource.Clone());
                }
            }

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
                ThicknessSettings = ThicknessSettings?.Clone(),
                CScanSources = clonedCScanSources
            };
        }
        #endregion
    }
}
