/*
 * Holds one group's settings: IDs and names, ultrasound correction and units, data source, gate
 * and context selection, and nested reading, thickness, C-scan, position, formation and
 * palette-zoom setups. Equals checks the scalars and nested setups before sorting the palette
 * zooms. Clone deep-copies every nested setup and list, and keeps null members null.
 */
using ModelSetupHistory.V1_0R36.Setup.Enums;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ModelSetupHistory.V1_0R36.Setup
{
    public class GroupSetup : IEquatable<GroupSetup>
    {
        public UInt32                   ID;
        public UltrasoundCorrectionType UltrasoundCorrectionType;
        public UltrasoundUnitType       UltrasoundUnitType;
        public string                   UserName;
        public string                   AutoName;
        public bool                     TimeCorrectedGainIsModificationByContext;
        public List<PaletteZoomSetup>   PaletteZoomSetups = new List<PaletteZoomSetup>();
        public DataSourceType           DataSource;
        public bool                     GatesByContext;
        public UInt32                   CurrentGateID;        
        public ReadingSetup             ReadingSetup;
        public ThicknessSettingsSetup   ThicknessSettings;
        public List<CScanSourceSetup>   CScanSources;
        public GroupPositionSetup       GroupPositions;
        public int                      CurrentContextID;
        public FormationSetup           FormationSetup;

        #region Equality

        public bool Equals(GroupSetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;
            // Fields and sub-setups are checked first, so the zoom lists are sorted only once all
            // of these match. CScanSources must match in order. The sub-setups go through static
            // Equals, so two nulls compare equal, as do two null CScanSources.
            if (ID == other.ID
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
                && Utils.AreListEquals(CScanSources, other.CScanSources)
                && Equals(GroupPositions, other.GroupPositions)
                && CurrentContextID == other.CurrentContextID
                && Equals(FormationSetup, other.FormationSetup))
            {
                // Palette zooms are compared after a stable sort on PaletteType, so list order
                // does not matter. Zooms for palettes [B, A] equal zooms for [A, B], provided each
                // palette type has the same zooms in the same relative order on both sides.
                return PaletteZoomSetups.OrderBy(s => s.PaletteType).SequenceEqual(other.PaletteZoomSetups.OrderBy(s => s.PaletteType));
            }

            return false;
        }

        public override bool Equals(object other)
        {
            return Equals(other as GroupSetup);
        }

        public override int GetHashCode()
        {
            // Uses object's reference-based hash rather than one built from the fields.
            return base.GetHashCode();
        }

        #endregion

        #region Cloner

        public GroupSetup Clone()
        {
            // A null CScanSources stays null in the copy, while an empty list yields a new empty
            // list, so null and empty stay distinct through cloning.
            var cloneCScanSources = CScanSources == null ? null : new List<CScanSourceSetup>();
            // The empty fallback means the loop body never runs when CScanSources is null, so the
            // null cloneCScanSources is never dereferenced.
            foreach (var cScanSource in CScanSources ?? Enumerable.Empty<CScanSourceSetup>())
            {
                cloneCScanSources.Add(cScanSource.Clone());
            }

            // PaletteZoomSetups is read without a null check, so it must be non-null; the field
            // initializer ensures this for new instances.
            var clonePaletteZoomSetups = new List<PaletteZoomSetup>();
            foreach (var zoomSetup in PaletteZoomSetups)
            {
                clonePaletteZoomSetups.Add(zoomSetup.Clone());
            }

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
                CScanSources = cloneCScanSources,
                GroupPositions = GroupPositions?.Clone(),
                CurrentContextID = CurrentContextID,
                FormationSetup = FormationSetup?.Clone(),
                PaletteZoomSetups = clonePaletteZoomSetups
            };
        }

        #endregion
    }
}
