/*
 * Holds one group's settings: identifiers and names, ultrasound correction and unit choices, data
 * source and gate selection, plus four nested parts: a reading setup, thickness settings, C-scan
 * sources and group positions. Equals checks the scalar fields first and then the nested parts,
 * each of which may be null, and Clone produces a copy that shares none of the nested objects.
 * Equals(object) casts with as, so a subclass instance is still compared by these fields.
 */
namespace ModelSetupHistory.V1_0R5.Setup
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using ModelSetupHistory.V1_0R5.Setup.Enums;

    public class GroupSetup : IEquatable<GroupSetup>
    {
        public uint ID;
        public UltrasoundCorrectionType UltrasoundCorrectionType;
        public UltrasoundUnitType UltrasoundUnitType;
        public String UserName;
        public String AutoName;
        public bool TimeCorrectedGainIsModificationByContext;
        public DataSourceType DataSource;
        public bool EnableReferenceDb;
        public bool GatesByContext;
        public uint CurrentGateID;
        /// <summary>
        /// This and the next three fields may each be null; both Equals and Clone accept that.
        /// </summary>
        public ReadingSetup ReadingSetup;
        public ThicknessSettingsSetup ThicknessSettings;
        public List<CScanSourceSetup> CScanSources;
        public GroupPositionSetup GroupPositions;
        public int CurrentContextID;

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

            // CScanSources must match in the same order, and two null lists match. ReadingSetup,
            // ThicknessSettings and GroupPositions go through the static object.Equals, which
            // accepts null on either side.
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
                   && Equals(ThicknessSettings, other.ThicknessSettings)
                   && (CScanSources == other.CScanSources || (CScanSources != null && other.CScanSources != null && CScanSources.SequenceEqual(other.CScanSources)))
                   && Equals(GroupPositions, other.GroupPositions)
                   && CurrentContextID == other.CurrentContextID;
        }

        /// <summary>
        /// The as cast turns a null or differently typed argument into false through the typed
        /// overload.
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
        /// UserName and AutoName share their string instances with the original, which is harmless
        /// because strings are immutable. A null C-scan list stays null in the copy, but a null
        /// element inside the list would make Clone throw.
        /// </summary>
        public GroupSetup Clone()
        {
            // The C-scan sources are cloned one by one into a new list, and ReadingSetup,
            // ThicknessSettings and GroupPositions are cloned too, so the clone shares none of them.
            var cScanSources = CScanSources?.Select(item => item.Clone()).ToList();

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
                           CScanSources = cScanSources,
                           GroupPositions = GroupPositions?.Clone(),
                           CurrentContextID = CurrentContextID
                       };
        }
    }
}
