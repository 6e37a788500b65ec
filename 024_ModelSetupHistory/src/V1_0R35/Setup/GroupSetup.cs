/*
 * Describes one group: identifiers and names, correction, unit and data-source choices, the
 * current gate and context, optional nested setups for readings, thickness, C-scan sources,
 * positions and formation, and per-palette zoom and pan. Equals compares every field, with nested
 * setups going through their own equality. Clone builds a deep copy in which null nested parts
 * remain null.
 */
using ModelSetupHistory.V1_0R35.Setup.Enums;
using ModelSetupHistory.V1_0R35.Setup.Layout.Scan.Descriptors;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace ModelSetupHistory.V1_0R35.Setup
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
        public List<CScanSourceSetup> CScanSources;        
        public GroupPositionSetup GroupPositions;
        public int CurrentContextID;
        public FormationSetup FormationSetup;

        /// <summary>
        /// Entries are matched with PaletteZoomSetup's exact Equals, so Zoom 1.5 against 1.5000001
        /// makes two groups unequal. Sorting by PaletteType in Equals keeps entries that share a
        /// type in their original relative order.
        /// </summary>
        public List<PaletteZoomSetup> PaletteZoomSetups = new List<PaletteZoomSetup>();

        #region EqualityComparison

        /// <summary>
        /// The chain checks value fields first, then nested setups, and stops at the first
        /// mismatch. The two-argument Equals calls are the static object.Equals, which otherwise
        /// dispatches to the left value's virtual Equals(object).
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
            // be null; two nulls are equal. CScanSources order matters. PaletteZoomSetups are
            // sorted by PaletteType first, so their order does not.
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

        #endregion

        /// <summary>
        /// Deep copy. PaletteZoomSetups must be non-null because it is iterated. Nested setups and
        /// CScanSources that are null stay null in the copy.
        /// </summary>
        public GroupSetup Clone()
        {
			// A null source list becomes a null copy. The ?? on the next line feeds the loop an
			// empty sequence, so the loop never dereferences the null list and cScanSources is
			// only touched when it was created.
			var cScanSources = CScanSources == null ? null : new List<CScanSourceSetup>();
            foreach (CScanSourceSetup s in CScanSources ?? Enumerable.Empty<CScanSourceSetup>())
            {
                cScanSources.Add(s.Clone());
            }

            // Each zoom entry is cloned rather than shared, so editing the copy's zoom or pan
            // leaves the original untouched.
            var paletteZoomSetups = new List<PaletteZoomSetup>();
            foreach (PaletteZoomSetup s in PaletteZoomSetups)
            {
                paletteZoomSetups.Add(s.Clone());
            }

            // Value fields and names are assigned directly; strings need no copy because they are
            // immutable.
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
                CScanSources = cScanSources,
                GroupPositions = this.GroupPositions?.Clone(),
                CurrentContextID = this.CurrentContextID,
                FormationSetup = this.FormationSetup?.Clone(),
                PaletteZoomSetups = paletteZoomSetups
            };
        }
    }
}
