/*
 * Models the per-group settings. GroupsSetup holds the ordered list of GroupSetup plus the current
 * group ID. Each GroupSetup nests optional reading, thickness, position and formation setups,
 * CScan sources and palette zoom entries. Equals descends this tree and compares the lists in
 * order, except the palette zoom entries. Clone descends it the same way, calling each nested
 * object's Clone. GroupPositionSetup wraps the ordered PositionSetup list for a group.
 */
using BaseUtil.Net.Collections;
using BaseUtil.Net.Math;
using ModelSetupHistory.V1_0R29.Setup.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using ModelSetupHistory.V1_0R29.Setup.Layout.Scan.Descriptors;

namespace ModelSetupHistory.V1_0R29.Setup
{
    /// <summary>
    /// Positions must be non-null for Equals, GetHashCode and Clone, and the initializer gives each
    /// new instance an empty list.
    /// </summary>
    public class GroupPositionSetup : IEquatable<GroupPositionSetup>
    {
        public bool Equals(GroupPositionSetup other)
        {
            if (other == null)
            {
                return false;
            }

            // The comparison is order-sensitive, so the same positions in another order do not
            // match.
            return Positions.SequenceEqual(other.Positions);
        }

        public override bool Equals(object other)
        {
            return Equals(other as GroupPositionSetup);
        }

        public override int GetHashCode()
        {
            // Equal setups have lists of equal length, so hashing by count stays consistent with
            // Equals.
            return Positions.Count;
        }

        public GroupPositionSetup Clone()
        {
            // Each position is copied with its own Clone into a new list, and the order is kept.
            List<PositionSetup> positions = new List<PositionSetup>();
            foreach (var positionSetup in Positions)
            {
                positions.Add(positionSetup.Clone());
            }

            return new GroupPositionSetup
            {
                Positions = positions,
            };
        }

        public List<PositionSetup> Positions = new List<PositionSetup>();
    }

    public class GroupSetup : IEquatable<GroupSetup>
    {
        /// <summary>
        /// PaletteZoomSetups must be non-null on both sides, because it is sorted without a null
        /// check.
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

            // The nested setups go through static Equals, so two nulls count as equal, as do two
            // null CScanSources. CScanSources is order-sensitive. PaletteZoomSetups is sorted by
            // PaletteType on both sides first, so its stored order does not matter. OrderBy is
            // stable, so entries with the same PaletteType keep their stored order.
            return (ID == other.ID &&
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
                    PaletteZoomSetups.OrderBy(s => s.PaletteType).SequenceEqual(other.PaletteZoomSetups.OrderBy(s => s.PaletteType)));
        }

        /// <summary>
        /// The as cast turns null or another type into null, which the typed Equals rejects.
        /// </summary>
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
            // PaletteZoomSetups must be non-null, and a null CScanSources stays null. Each element
            // is cloned into a new list.
            List<CScanSourceSetup> cscanSources = CScanSources == null ? null : new List<CScanSourceSetup>();
            // When CScanSources is null the loop walks an empty sequence, so its body, which adds
            // to a null list, never runs.
            foreach (var cscanSource in CScanSources ?? Enumerable.Empty<CScanSourceSetup>())
            {
                cscanSources.Add(cscanSource.Clone());
            }

            // Each palette zoom entry is cloned in its stored order.
            List<PaletteZoomSetup> paletteZoomSetups = new List<PaletteZoomSetup>();
            foreach (var paletteZoomSetup in PaletteZoomSetups)
            {
                paletteZoomSetups.Add(paletteZoomSetup.Clone());
            }

            // The nullable nested setups use ?.Clone, so a null stays null, while the scalar and
            // string fields copy by assignment.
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
                FormationSetup = FormationSetup?.Clone(),
                PaletteZoomSetups = paletteZoomSetups
            };
        }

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
        /// CScanSources may be null: Equals matches a null only against another null, and Clone
        /// keeps it null.
        /// </summary>
        public List<CScanSourceSetup> CScanSources;
        public GroupPositionSetup GroupPositions;
        public int CurrentContextID;
        public FormationSetup FormationSetup;
        /// <summary>
        /// The list is created here so that Clone and Equals can run on a new group.
        /// </summary>
        public List<PaletteZoomSetup> PaletteZoomSetups = new List<PaletteZoomSetup>();
    }

    public class GroupsSetup : IEquatable<GroupsSetup>
    {
        public bool Equals(GroupsSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Groups are compared in list order along with the current group ID, so two lists
            // holding the same groups in another order differ.
            return GroupSetupList.SequenceEqual(other.GroupSetupList) &&
                   CurrentGroupID == other.CurrentGroupID;
        }

        public override bool Equals(object other)
        {
            return Equals(other as GroupsSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public GroupsSetup Clone()
        {
            // Each group is cloned through GroupSetup.Clone. GroupSetupList must be non-null,
            // which the initializer ensures for new instances.
            return new GroupsSetup()
            {
                GroupSetupList = GroupSetupList.Select(item => item.Clone()).ToList(),
                CurrentGroupID = CurrentGroupID
            };
        }

        public List<GroupSetup> GroupSetupList = new List<GroupSetup>();
        /// <summary>
        /// CurrentGroupID is compared and copied, but nothing here checks that it names a group in
        /// GroupSetupList.
        /// </summary>
        public uint CurrentGroupID;
    }
}
