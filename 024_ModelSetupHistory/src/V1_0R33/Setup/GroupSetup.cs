/*
 * Describes one group: IDs and names, correction and unit types, data source, context and gate
 * selection, and nested reading, thickness, C-scan source, position, formation and palette-zoom
 * settings. Equals compares all of these, matching nested objects even when both are null and
 * ignoring the order of palette zooms. Clone builds a deep copy, cloning each nested object and
 * list and keeping nulls as nulls, so the copy can be edited on its own.
 */
using BaseUtil.Net.Math;
using ModelSetupHistory.V1_0R33.Setup.Enums;
using ModelSetupHistory.V1_0R33.Setup.Layout.Scan.Descriptors;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ModelSetupHistory.V1_0R33.Setup
{
    public class GroupSetup : System.IEquatable<GroupSetup>
    {
        public //RW
        uint ID;

        public //RW
        UltrasoundCorrectionType UltrasoundCorrectionType;

        public //RW
        UltrasoundUnitType UltrasoundUnitType;

        public //RW
        string UserName;

        public //RW
        string AutoName;

        public //RW
        bool TimeCorrectedGainIsModificationByContext;

        public //RW
        DataSourceType DataSource;

        public //RW
        bool GatesByContext;

        public //RW
        int CurrentContextID;

        public uint CurrentGateID;

        public //RW
        ReadingSetup ReadingSetup;

        public //RW
        ThicknessSettingsSetup ThicknessSettings;

        public //RW
        List<CScanSourceSetup> CScanSources;

        public //RW
        GroupPositionSetup GroupPositions;

        public //RW
        FormationSetup FormationSetup;

        /// <summary>
        /// Starts as an empty list. Equals and Clone enumerate it directly, so it must not be set
        /// to null.
        /// </summary>
        public //RW
        List<PaletteZoomSetup> PaletteZoomSetups = new List<PaletteZoomSetup>();

        /// <summary>
        /// The &amp;&amp; chain short-circuits. Scalar and string fields are checked before nested
        /// setups, and the sorted palette-zoom comparison runs last. For example, zooms listed for
        /// palette types A then B match zooms listed for B then A, as long as each type's zoom and
        /// pan agree.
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

            // ReadingSetup, ThicknessSettings, GroupPositions and FormationSetup go through
            // object.Equals, so two nulls match. CScanSources compare in order, and two null lists
            // match. Palette zooms are sorted by PaletteType first, so their order is ignored.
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
                    Utils.AreListEquals(CScanSources, other.CScanSources) &&
                    Equals(this.GroupPositions, other.GroupPositions) &&
                    this.CurrentContextID == other.CurrentContextID &&
                    object.Equals(this.FormationSetup, other.FormationSetup) &&
                    PaletteZoomSetups.OrderBy(s => s.PaletteType).SequenceEqual(other.PaletteZoomSetups.OrderBy(s => s.PaletteType));
        }

        public override bool Equals(object other)
        {
            return this.Equals(other as GroupSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public GroupSetup Clone()
        {
            // A null CScanSources stays null in the copy.
            List<CScanSourceSetup> cscanSourceSetups = CScanSources == null ? null : new List<CScanSourceSetup>();
            // The ?? guard makes the loop run zero times on a null list, so cscanSourceSetups
            // stays null. With a non-null list, each element is cloned into the new list in order.
            foreach (var cScanSource in CScanSources ?? Enumerable.Empty<CScanSourceSetup>())
            {
                cscanSourceSetups.Add(cScanSource.Clone());
            }

            // Palette zooms always go into a fresh list, each entry copied through
            // PaletteZoomSetup.Clone.
            var paletteZoomSetups = new List<PaletteZoomSetup>();
            foreach (var setup in PaletteZoomSetups)
            {
                paletteZoomSetups.Add(setup.Clone());
            }

            // Strings and enums are assigned directly. Nested setups use ?., so a null stays null
            // in the copy instead of throwing.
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
                CScanSources = cscanSourceSetups,
                GroupPositions = GroupPositions?.Clone(),
                CurrentContextID = CurrentContextID,
                FormationSetup = FormationSetup?.Clone(),
                PaletteZoomSetups = paletteZoomSetups
            };
        }
    }
}
