/*
 * Describes one acquisition group: its ID and names, the ultrasound correction and unit types, the
 * data source and gate mode, and the nested reading, thickness, C-scan source, position, formation
 * and palette zoom settings. Equals compares these field by field, passing nested objects that may
 * be null through null-aware comparisons. Clone builds a deep copy by cloning each nested object
 * and list element. GroupsSetup calls it for each group in its list.
 */
using ModelSetupHistory.V1_0R18.Setup.Enums;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ModelSetupHistory.V1_0R18.Setup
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
        /// <summary>
        /// The list may be null. Equals treats two null lists as equal, and Clone keeps a null list
        /// null.
        /// </summary>
        public List<CScanSourceSetup> CScanSources;
        public GroupPositionSetup GroupPositions;
        public int CurrentContextID;
        public FormationSetup FormationSetup;
        /// <summary>
        /// Equals and Clone both iterate this list directly, so it must be set before either one is
        /// called.
        /// </summary>
        public List<PaletteZoomSetup> PaletteZoomSetups;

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

            // CurrentGateID takes no part in equality. CScanSources and PaletteZoomSetups are
            // compared in order. PaletteZoomSetup has no IEquatable, so its Equals(object)
            // override decides.
            // FormationSetup has no Equals(object) override, so its typed Equals is called when set.
            return ID == other.ID && UltrasoundCorrectionType == other.UltrasoundCorrectionType &&
                   UltrasoundUnitType == other.UltrasoundUnitType && UserName == other.UserName &&
                   AutoName == other.AutoName &&
                   TimeCorrectedGainIsModificationByContext == other.TimeCorrectedGainIsModificationByContext &&
                   DataSource == other.DataSource && GatesByContext == other.GatesByContext &&
                   Equals(ReadingSetup, other.ReadingSetup) && Equals(ThicknessSettings, other.ThicknessSettings) &&
                   (CScanSources == other.CScanSources || (CScanSources != null && other.CScanSources != null && CScanSources.SequenceEqual(other.CScanSources))) && Equals(GroupPositions, other.GroupPositions) &&
                   CurrentContextID == other.CurrentContextID && (FormationSetup == null ? other.FormationSetup == null : FormationSetup.Equals(other.FormationSetup)) &&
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

        public GroupSetup Clone()
        {
            // The null-conditional call makes a null source list give a null copy, which is not an
            // empty one.
            var csCopy = CScanSources?.Select(item => item.Clone()).ToList();

            // Each zoom entry is cloned one at a time so the copy shares no entries with the
            // original.
            var pzCopy = new List<PaletteZoomSetup>();
            foreach (var item in PaletteZoomSetups)
            {
                pzCopy.Add(item.Clone());
            }
            // GroupPositions and FormationSetup are cloned without a null check, so both must be
            // set for Clone to succeed. CurrentGateID is copied even though equality ignores it.
            return new GroupSetup
            {
                ID = ID,
                UltrasoundCorrectionType = UltrasoundCorrectionType,
                UltrasoundUnitType = UltrasoundUnitType,
                UserName = UserName,
                AutoName = AutoName,
                TimeCorrectedGainIsModificationByContext= TimeCorrectedGainIsModificationByContext,
                DataSource = DataSource,
                GatesByContext = GatesByContext,
                CurrentGateID = CurrentGateID,
                ReadingSetup = ReadingSetup?.Clone(),
                ThicknessSettings = ThicknessSettings?.Clone(),
                CScanSources = csCopy,
                GroupPositions = GroupPositions.Clone(),
                CurrentContextID = CurrentContextID,
                FormationSetup = FormationSetup.Clone(),
                PaletteZoomSetups = pzCopy,
            };
        }
    }
}
