/*
 * Describes one group: identity, names, ultrasound units and correction, gate and context
 * selection, and optional nested setups for readings, thickness, C-scan sources, positions,
 * palette zoom and formation. Equals compares scalars exactly and nested setups through their own
 * Equals with null-tolerant calls. It matches palette zoom entries regardless of their order.
 * Clone rebuilds each list and calls Clone on each nested setup that is present.
 */
using ModelSetupHistory.V1_0R30.Setup.Enums;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ModelSetupHistory.V1_0R30.Setup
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
        /// Null and empty are different here: a null list equals only null, and an empty list
        /// equals only an empty list.
        /// </summary>
        public List<CScanSourceSetup> CScanSources;
        public GroupPositionSetup GroupPositions;
        /// <summary>
        /// Both lists are sorted by PaletteType before comparison, so list order does not matter,
        /// and both must be non-null. For example, [zoom A, zoom B] equals [zoom B, zoom A] when
        /// their types differ. OrderBy is stable, so entries that share a PaletteType still compare
        /// in list order.
        /// </summary>
        public List<PaletteZoomSetup> PaletteZoomSetups = new List<PaletteZoomSetup>();
        public int CurrentContextID;

        public FormationSetup FormationSetup;

        public bool Equals(GroupSetup other)
        {
            if (other == null)
                return false;

            // Reference check, since the class declares no == operator.
            if (this == other)
                return true;

            // ReadingSetup, ThicknessSettings, CScanSources, GroupPositions and FormationSetup may
            // be null on either side; two nulls match.
            return this.ID == other.ID &&
                   this.UltrasoundCorrectionType == other.UltrasoundCorrectionType &&
                   this.UltrasoundUnitType == other.UltrasoundUnitType &&
                   this.UserName == other.UserName &&
                   this.AutoName == other.AutoName &&
                   this.TimeCorrectedGainIsModificationByContext == other.TimeCorrectedGainIsModificationByContext &&
                   this.DataSource == other.DataSource &&
                   this.GatesByContext == other.GatesByContext &&
                   this.CurrentGateID == other.CurrentGateID &&
                   Equals(this.ReadingSetup, other.ReadingSetup) &&
                   Equals(this.ThicknessSettings, other.ThicknessSettings) &&
                   (CScanSources == other.CScanSources || (CScanSources != null && other.CScanSources != null && CScanSources.SequenceEqual(other.CScanSources))) &&
                   Equals(this.GroupPositions, other.GroupPositions) &&
                   this.CurrentContextID == other.CurrentContextID &&
                   Equals(this.FormationSetup, other.FormationSetup) &&
                   PaletteZoomSetups.OrderBy(s => s.PaletteType).SequenceEqual(other.PaletteZoomSetups.OrderBy(s => s.PaletteType));
        }

        public override bool Equals(object other) => Equals(other as GroupSetup);

        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// PaletteZoomSetups must be non-null or its loop throws. CScanSources and the nested
        /// setups may be null and stay null in the copy.
        /// </summary>
        public GroupSetup Clone()
        {
            // The target list is created only when the source list exists, so a null CScanSources
            // stays null in the copy.
            var sources = this.CScanSources == null ? null : new List<CScanSourceSetup>();
            // The empty fallback lets the loop run without a null check, and it never reaches
            // sources.Add when sources is null.
            foreach (var source in this.CScanSources ?? Enumerable.Empty<CScanSourceSetup>())
            {
                // A null element in CScanSources would throw here.
                sources.Add(source.Clone());
            }

            // Each zoom entry is cloned, so the copy does not share zoom objects with the source.
            var zooms = new List<PaletteZoomSetup>();
            foreach (var setup in this.PaletteZoomSetups)
            {
                zooms.Add(setup.Clone());
            }

            // Nested setups use ?. so that absent ones stay null instead of throwing.
            return new GroupSetup
            {
                ID = this.ID,
                UltrasoundCorrectionType = this.UltrasoundCorrectionType,
                UltrasoundUnitType = this.UltrasoundUnitType,
                UserName = this.UserName,
                AutoName = this.AutoName,
                TimeCorrectedGainIsModificationByContext = this.TimeCorrectedGainIsModificationByContext,
                DataSource = this.DataSource,
                GatesByContext = this.GatesByContext,
                CurrentGateID = this.CurrentGateID,
                ReadingSetup = this.ReadingSetup?.Clone(),
                ThicknessSettings = this.ThicknessSettings?.Clone(),
                CScanSources = sources,
                GroupPositions = this.GroupPositions?.Clone(),
                CurrentContextID = this.CurrentContextID,
                FormationSetup = this.FormationSetup?.Clone(),
                PaletteZoomSetups = zooms
            };
        }
    }
}
