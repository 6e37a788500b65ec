namespace ModelSetupHistory.V1_0R17.Setup {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Enums;

    /// <summary>
    /// Settings of one inspection group. Its ID links it to alarms through
    /// AlarmSetup.SelectedGroupIDs.
    /// </summary>
    public class GroupSetup: IEquatable<GroupSetup> {
        ///<summary>Unique group ID</summary>
        public uint ID;

        ///<summary>Selection of enveloppe correction for indication length echo dynamic (AVG), not used</summary>
        public UltrasoundCorrectionType UltrasoundCorrectionType;

        ///<summary>Selection of ultrasonic dimensional unit</summary>
        public UltrasoundUnitType UltrasoundUnitType;

        ///<summary > User definable name</summary>
        public string UserName;

        ///<summary > Auto generated name (not settable)</summary>
        public string AutoName;

        ///<summary>True if the TCG modification are applied on current context, not on current beam or all beams</summary>
        public bool TimeCorrectedGainIsModificationByContext;

        ///<summary>Selection of data source for scan and index of the current group</summary>
        public DataSourceType DataSource;

        ///<summary>True if gate parameters modification are applied on current context, not on all contextes</summary>
        public bool GatesByContext;

        ///<summary>Unique gate ID of current gate for general readings</summary>
        public uint CurrentGateID;

        ///<summary>Setup reading baseline</summary>
        public ReadingSetup ReadingSetup;

        ///<summary>Selection of thickness source and related parameter settings</summary>
        public ThicknessSettingsSetup ThicknessSettings;

        ///<summary>Specific setup for thickness-amplitude mapping</summary>
        public List<CScanSourceSetup> CScanSources;

        ///<summary>Digital control position on screen</summary>
        public GroupPositionSetup GroupPositions;

        ///<summary>Selection of current calculation context (beam)</summary>
        public int CurrentContextID;

        ///<summary>Setup parameters about formation technique only needed for debugging</summary>
        public FormationSetup FormationSetup;

        ///<summary>Store PaletteZooms used in each group</summary>
        public List<PaletteZoomSetup> PaletteZoomSetups;

        ///<summary>Compare current group setup to other</summary>
        public bool Equals(GroupSetup other) {
            if (other == null) {
                return false;
            }
            if (ReferenceEquals(this, other)) {
                return true;
            }
            // Nested setups are compared through their own Equals, and lists must match item by
            // item in the same order. ReadingSetup, ThicknessSettings and GroupPositions
            // go through the static Equals, and two null CScanSources match, while
            // PaletteZoomSetups must be non-null on both sides, or SequenceEqual throws
            // ArgumentNullException.
            // FormationSetup distances are compared within DoublePrecision.
            // FormationSetup has no Equals(object) override, so its typed Equals is called when set.
            return ID == other.ID && UltrasoundCorrectionType == other.UltrasoundCorrectionType &&
                   UltrasoundUnitType == other.UltrasoundUnitType && UserName == other.UserName &&
                   AutoName == other.AutoName &&
                   TimeCorrectedGainIsModificationByContext == other.TimeCorrectedGainIsModificationByContext &&
                   DataSource == other.DataSource && GatesByContext == other.GatesByContext &&
                   CurrentGateID == other.CurrentGateID &&
                   Equals(ReadingSetup, other.ReadingSetup) &&
                   Equals(ThicknessSettings, other.ThicknessSettings) &&
                   (CScanSources == other.CScanSources || (CScanSources != null && other.CScanSources != null && CScanSources.SequenceEqual(other.CScanSources))) &&
                   (Equals(GroupPositions, other.GroupPositions)) && CurrentContextID == other.CurrentContextID &&
                   (FormationSetup == null ? other.FormationSetup == null : FormationSetup.Equals(other.FormationSetup)) &&
                   PaletteZoomSetups.SequenceEqual(other.PaletteZoomSetups);
        }

        public override bool Equals(object other) => Equals(other as GroupSetup);

        public override int GetHashCode() => base.GetHashCode();

        ///<summary>Clone group setup</summary>
        public GroupSetup Clone() {
            // Each C-scan source is cloned into a new list, so editing a source in the copy leaves
            // the original unchanged. A null CScanSources stays null in the copy.
            var cscanSources = CScanSources?.Select(item => item.Clone()).ToList();
            // Palette zooms are cloned one by one for the same reason. PaletteZoomSetups must be
            // non-null.
            var paletteZooms = new List<PaletteZoomSetup>();
            foreach (var zoom in PaletteZoomSetups) {
                paletteZooms.Add(zoom.Clone());
            }

            return new GroupSetup {ID = ID,
                                   UltrasoundCorrectionType = UltrasoundCorrectionType,
                                   UltrasoundUnitType = UltrasoundUnitType,
                                   UserName = UserName,
                                   AutoName = AutoName,
                                   TimeCorrectedGainIsModificationByContext = TimeCorrectedGainIsModificationByContext,
                                   DataSource = DataSource, GatesByContext = GatesByContext, CurrentGateID = CurrentGateID,
                                   ReadingSetup = ReadingSetup?.Clone(),
                                   ThicknessSettings = ThicknessSettings?.Clone(),
                                   CScanSources = cscanSources,
                                   GroupPositions = GroupPositions?.Clone(),
                                   CurrentContextID = CurrentContextID,
                                   FormationSetup = FormationSetup.Clone(),
                                   PaletteZoomSetups = paletteZooms,
            };
        }
    }
}
