/*
 * Describes one acquisition group: scalar settings, names, palette zoom states and several nested
 * setup objects. Equals checks every field, scalar ones first so the && chain can stop early, and
 * nested objects through their own Equals overrides. Clone builds a new GroupSetup whose lists and
 * nested setups are fresh copies made by each child's Clone, while strings and enum values are
 * copied directly.
 */
using ModelSetupHistory.V1_0R25.Setup.Enums;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ModelSetupHistory.V1_0R25.Setup
{
    public class GroupSetup : IEquatable<GroupSetup>
    {
        public uint ID;
        public UltrasoundCorrectionType UltrasoundCorrectionType;
        public UltrasoundUnitType UltrasoundUnitType;

        public string UserName;
        public string AutoName;

        public List<PaletteZoomSetup> PaletteZoomSetups = new List<PaletteZoomSetup>();

        public bool TimeCorrectedGainIsModificationByContext;

        public DataSourceType DataSource;

        public bool GatesByContext;

        public uint CurrentGateID;

        public ReadingSetup ReadingSetup;

        public ThicknessSettingsSetup ThicknessSettings;

        /// <summary>
        /// May be null; Equals and Clone both treat a null list as a distinct state, and Clone
        /// keeps it null.
        /// </summary>
        public List<CScanSourceSetup> CScanSources;

        public GroupPositionSetup GroupPositions;

        public int CurrentContextID;

        public FormationSetup FormationSetup;

        #region IEquatable
        public bool Equals(GroupSetup other)
        {
            if (other == null)
            {
                return false;
            }

            // The same instance is equal to itself, so the nested lists are not walked.
            if (this == other)
            {
                return true;
            }

            // Lists compare in order.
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
                   Equals(FormationSetup, other.FormationSetup) &&
                   PaletteZoomSetups.SequenceEqual(other.PaletteZoomSetups);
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
            // A null source list stays null in the clone; otherwise a new list is filled by the
            // loop below.
            var cScanSources = CScanSources == null ? null : new List<CScanSourceSetup>();
            // The ?? Enumerable.Empty fallback makes the loop run zero times when CScanSources is
            // null, so cScanSources.Add is only reached when the new list exists.
            foreach(var sources in CScanSources ?? Enumerable.Empty<CScanSourceSetup>())
            {
                cScanSources.Add(sources.Clone());
            }
            // PaletteZoomSetups is copied item by item, so changing a zoom or pan on the clone
            // leaves the source untouched.
            var paletteZoomSetups = new List<PaletteZoomSetup>();
            foreach (var paletteZoomSetup in PaletteZoomSetups)
            {
                paletteZoomSetups.Add(paletteZoomSetup.Clone());
            }
            // Nested setups use ?. so a null child stays null instead of throwing; Equals compares
            // these children with the static object.Equals, which also accepts two nulls as equal.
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
                CScanSources = cScanSources,
                GroupPositions = GroupPositions?.Clone(),
                CurrentContextID = CurrentContextID,
                FormationSetup = FormationSetup?.Clone(),
                PaletteZoomSetups = paletteZoomSetups,
            };
        }
    }
}
