/*
 * Describes one acquisition group: identity and names, ultrasound correction and unit choices,
 * data source, gate and context selection, and nested reading, thickness, C-scan source, position,
 * formation and palette-zoom setups. Equals compares the scalars first, then the nested setups
 * with null-aware checks, then the C-scan and palette-zoom lists in order. Clone copies scalars
 * directly and deep-copies each nested setup and list, keeping nulls where the code allows them.
 */
using ModelSetupHistory.V1_0R21.Setup.Enums;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ModelSetupHistory.V1_0R21.Setup
{
    /// <summary>
    /// No reference-type member has an initializer. Clone dereferences FormationSetup and
    /// PaletteZoomSetups, and Equals PaletteZoomSetups, so those must be set first; the other
    /// members may be null.
    /// </summary>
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
        public List<CScanSourceSetup> CScanSources;
        public GroupPositionSetup GroupPositions;
        public int CurrentContextID;
        public FormationSetup FormationSetup;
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

            // ReadingSetup, ThicknessSettings and GroupPositions go through the static
            // object.Equals: two nulls match, a single null fails, and otherwise the member's
            // Equals(object) decides. CScanSources matches when both references are the same
            // (including both null) or both lists hold equal items in order. A null FormationSetup
            // matches only a null one; a set one receives the other's value and returns false if
            // that is null. PaletteZoomSetups items compare through PaletteZoomSetup's
            // Equals(object) override, which checks palette type, zoom and pan.
            return ID == other.ID
                   && UltrasoundCorrectionType == other.UltrasoundCorrectionType
                   && UltrasoundUnitType == other.UltrasoundUnitType
                   && UserName == other.UserName
                   && AutoName == other.AutoName
                   && TimeCorrectedGainIsModificationByContext == other.TimeCorrectedGainIsModificationByContext
                   && DataSource == other.DataSource
                   && GatesByContext == other.GatesByContext
                   && CurrentGateID == other.CurrentGateID
                   && Equals(ReadingSetup, other.ReadingSetup)
                   && Equals(ThicknessSettings, other.ThicknessSettings)
                   && (CScanSources == other.CScanSources || (CScanSources != null && other.CScanSources != null && CScanSources.SequenceEqual(other.CScanSources)))
                   && Equals(GroupPositions, other.GroupPositions)
                   && CurrentContextID == other.CurrentContextID
                   && (FormationSetup == null ? other.FormationSetup == null : FormationSetup.Equals(other.FormationSetup))
                   && PaletteZoomSetups.SequenceEqual(other.PaletteZoomSetups)
                ;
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
            // A null C-scan list stays null in the copy, and an empty list becomes a new empty
            // list.
            List<CScanSourceSetup> cscanSources = CScanSources == null ? null : new List<CScanSourceSetup>();
            // The Empty fallback makes the loop run zero times when the list is null, so
            // cscanSources is never dereferenced while it is null.
            foreach (CScanSourceSetup setup in CScanSources ?? Enumerable.Empty<CScanSourceSetup>())
            {
                cscanSources.Add(setup.Clone());
            }

            List<PaletteZoomSetup> paletteZoomSetups = new List<PaletteZoomSetup>();
            foreach (PaletteZoomSetup setup in PaletteZoomSetups)
            {
                paletteZoomSetups.Add(setup.Clone());
            }

            // The ?. calls keep null members null instead of throwing.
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
                CScanSources = cscanSources,
                GroupPositions = GroupPositions?.Clone(),
                CurrentContextID = CurrentContextID,
                FormationSetup = FormationSetup.Clone(),
                PaletteZoomSetups = paletteZoomSetups,
            };
        }
    }
}
