/*
 * Describes one acquisition group: its ID and names, ultrasound correction and unit types, data
 * source, gate and context selections, and palette zoom settings. It also holds optional nested
 * reading, thickness, C-scan source, position and formation setups. Equals compares scalars
 * directly, single nested setups through object.Equals and the C-scan list through
 * Utils.AreListEquals. Clone builds new lists and clones each nested setup, so the copy shares no
 * nested object with the source.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using BaseUtil.Net.Math;
using ModelSetupHistory.V1_0R32.Setup.Enums;
using ModelSetupHistory.V1_0R32.Setup.Layout.Scan.Descriptors;

namespace ModelSetupHistory.V1_0R32.Setup
{
    public class GroupSetup : IEquatable<GroupSetup>
    {
        public uint ID;

        public UltrasoundCorrectionType UltrasoundCorrectionType;
        public UltrasoundUnitType UltrasoundUnitType;

        public string UserName;
        public string AutoName;
        /// <summary>
        /// Suppose one side holds entries of types B then A and the other A then B: both sort to A,
        /// B and compare pairwise as equal, while an extra or missing entry fails the comparison.
        /// </summary>
        public List<PaletteZoomSetup> PaletteZoomSetups = new List<PaletteZoomSetup>();

        public bool TimeCorrectedGainIsModificationByContext;

        public DataSourceType DataSource;
        public bool GatesByContext;
        public uint CurrentGateID;

        public ReadingSetup ReadingSetup;
        public ThicknessSettingsSetup ThicknessSettings;
        /// <summary>
        /// In Clone, a null list stays null, and a non-null list, even an empty one, gets a new
        /// list.
        /// </summary>
        public List<CScanSourceSetup> CScanSources;

        public GroupPositionSetup GroupPositions;

        public int CurrentContextID;

        public FormationSetup FormationSetup;

        /// <summary>
        /// The &amp;&amp; chain short-circuits, so all scalar fields are checked before any nested
        /// setup is compared or any palette list is sorted.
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

            // ReadingSetup, ThicknessSettings, CScanSources, GroupPositions and FormationSetup may
            // be null on either side. Palette zoom entries are sorted by PaletteType on both sides,
            // so their stored order does not matter, while CScanSources order does. OrderBy is
            // stable, so entries with the same PaletteType keep their list order.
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
                   Utils.AreListEquals(CScanSources, other.CScanSources) &&
                   Equals(GroupPositions, other.GroupPositions) &&
                   CurrentContextID == other.CurrentContextID &&
                   Equals(FormationSetup, other.FormationSetup) &&
                   PaletteZoomSetups.OrderBy(s => s.PaletteType).SequenceEqual(other.PaletteZoomSetups.OrderBy(s => s.PaletteType));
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
            // PaletteZoomSetups is iterated without a null check, so it must be non-null. CScanSources
            // and the single nested setups stay null in the copy when they are null in the original.
            var cScanSourcesClone = CScanSources == null ? null : new List<CScanSourceSetup>();
            // The ?? makes the loop run zero times when CScanSources is null, so the null
            // cScanSourcesClone is never touched.
            foreach (var item in CScanSources ?? Enumerable.Empty<CScanSourceSetup>())
            {
                cScanSourcesClone.Add(item.Clone());
            }

            // Palette zoom entries are cloned in stored order, so the copy keeps the source order
            // even though Equals accepts any order.
            var paletteGainClone = new List<PaletteZoomSetup>();
            foreach (var item in PaletteZoomSetups)
            {
                paletteGainClone.Add(item.Clone());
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
                GatesByContext = GatesByContext,
                CurrentGateID = CurrentGateID,
                ReadingSetup = ReadingSetup?.Clone(),
                ThicknessSettings = ThicknessSettings?.Clone(),
                CScanSources = cScanSourcesClone,
                GroupPositions = GroupPositions?.Clone(),
                CurrentContextID = CurrentContextID,
                FormationSetup = FormationSetup?.Clone(),
                PaletteZoomSetups = paletteGainClone,
            };
        }
    }
}
