/*
 * Holds the settings of one group: ids, names, ultrasound correction and unit types, data source,
 * gate and context ids, and nested reading, thickness, C-scan source, position, formation and
 * palette zoom setups. Equals checks every field. Clone rebuilds the object with copies of the
 * nested setups and lists. Some nested members are cloned without a null check, so Clone needs
 * them set, while Equals accepts nulls through static object.Equals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ModelSetupHistory.V1_0R24.Setup.Enums;

namespace ModelSetupHistory.V1_0R24.Setup
{
    [Serializable]
    public class GroupSetup : IEquatable<GroupSetup>
    {
        #region Fields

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
        /// May be null; two null lists compare equal, a single null list compares unequal, and
        /// Clone keeps null as null.
        /// </summary>
        public List<CScanSourceSetup> CScanSources;
        /// <summary>
        /// Clone calls GroupPositions.Clone and FormationSetup.Clone directly, so both must be
        /// non-null to clone a group.
        /// </summary>
        public GroupPositionSetup GroupPositions;
        public int CurrentContextID;
        public FormationSetup FormationSetup;
        /// <summary>
        /// Starts empty; Equals and Clone enumerate it without a null check.
        /// </summary>
        public List<PaletteZoomSetup> PaletteZoomSetups = new List<PaletteZoomSetup>();

        #endregion Fields

        #region Methods

        /// <summary>
        /// CScanSources is first compared by reference, which covers two nulls and a shared list,
        /// and only then by ordered content.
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
            // Lists compare in order. The sub-setups go through static object.Equals, so two
            // nulls count as equal.
            return ID == other.ID && UltrasoundCorrectionType == other.UltrasoundCorrectionType && UltrasoundUnitType == other.UltrasoundUnitType && UserName == other.UserName && AutoName == other.AutoName
                && TimeCorrectedGainIsModificationByContext == other.TimeCorrectedGainIsModificationByContext && DataSource == other.DataSource && GatesByContext == other.GatesByContext && Equals(ReadingSetup, other.ReadingSetup)
                && CurrentGateID == other.CurrentGateID
                && Equals(ThicknessSettings, other.ThicknessSettings) && (CScanSources == other.CScanSources || (CScanSources != null && other.CScanSources != null && CScanSources.SequenceEqual(other.CScanSources))) && Equals(GroupPositions, other.GroupPositions) && CurrentContextID == other.CurrentContextID && Equals(FormationSetup, other.FormationSetup)
                && PaletteZoomSetups.SequenceEqual(other.PaletteZoomSetups);
        }

        public override bool Equals(object other)
        {
            return Equals(other as GroupSetup);
        }

        public override int GetHashCode()
        {
            // Identity hash from object, so separate instances that are Equal need not share a
            // hash code.
            return base.GetHashCode();
        }

        public GroupSetup Clone()
        {
            // C-scan sources and palette zooms are copied into new lists of cloned items, and
            // ReadingSetup and ThicknessSettings are cloned too.
            List<CScanSourceSetup> listCscanSetup = CScanSources == null ? null : new List<CScanSourceSetup>();
            // Enumerating an empty sequence when the list is null skips the loop, so Add is never
            // called on the null result list.
            foreach (CScanSourceSetup source in CScanSources ?? Enumerable.Empty<CScanSourceSetup>())
            {
                // A null entry in CScanSources throws here.
                listCscanSetup.Add(source.Clone());
            }
            List<PaletteZoomSetup> listPaletteZoomSetup = new List<PaletteZoomSetup>();
            foreach (PaletteZoomSetup paletteZoomSetup in PaletteZoomSetups)
            {
                listPaletteZoomSetup.Add(paletteZoomSetup.Clone());
            }
            // ReadingSetup and ThicknessSettings use ?. and stay null when unset.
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
                CScanSources = listCscanSetup,
                GroupPositions = GroupPositions.Clone(),
                CurrentContextID = CurrentContextID,
                FormationSetup = FormationSetup.Clone(),
                PaletteZoomSetups = listPaletteZoomSetup
            };
        }

        #endregion Methods
    }
}
