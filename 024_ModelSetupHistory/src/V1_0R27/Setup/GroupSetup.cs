/*
 * Holds these settings as public fields, with value equality and a deep copy. Equals compares the
 * scalar fields, the single nested setups and both lists, each list in order. Clone rebuilds each
 * nested setup and list through the parts' own Clone methods. ModelSetup.Clone reaches this code
 * through GroupsSetup and checks the finished copy with Equals, so every field that Equals
 * compares must come through Clone unchanged. ReadingSetup, ThicknessSettings, GroupPositions,
 * FormationSetup and CScanSources may be null, but PaletteZoomSetups must not be.
 */
using ModelSetupHistory.V1_0R27.Setup.Enums;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace ModelSetupHistory.V1_0R27.Setup
{
    /// <summary>
    /// Saved settings of one acquisition group.
    /// </summary>
    public class GroupSetup : System.IEquatable<GroupSetup>
    {
        public uint ID;
        public UltrasoundCorrectionType UltrasoundCorrectionType;
        public UltrasoundUnitType UltrasoundUnitType;
        public string UserName;
        public string AutoName;
        public bool TimeCorrectedGainIsModificationByContext;
        public DataSourceType DataSource;
        public bool GatesByContext;
        /// <summary>
        /// Starts as an empty list. Equals and Clone walk it without a null check, so it must not
        /// be set to null.
        /// </summary>
        public List<PaletteZoomSetup> PaletteZoomSetups = new List<PaletteZoomSetup>();
        public uint CurrentGateID;
        public ReadingSetup ReadingSetup;
        public ThicknessSettingsSetup ThicknessSettings;
        /// <summary>
        /// Has no initialiser, so it is null until set. In Equals two nulls match, but a null
        /// against an empty list does not.
        /// </summary>
        public List<CScanSourceSetup> CScanSources;
        /// <summary>
        /// Compared and cloned through GroupPositionSetup, which matches positions in order.
        /// </summary>
        public GroupPositionSetup GroupPositions;
        public int CurrentContextID;
        public FormationSetup FormationSetup;

        public bool Equals(GroupSetup other)
        {
            if (other == null)
                return false;
            // The same instance returns at once, before any field or list is walked.
            if (ReferenceEquals(this, other))
                return true;

            // Scalar fields are checked before the nested setups, so a cheap mismatch returns
            // early. CScanSources and PaletteZoomSetups are compared by order. The single nested
            // setups go through static object.Equals, so two null parts count as equal.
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
                this.PaletteZoomSetups.SequenceEqual(other.PaletteZoomSetups);
        }

        public override bool Equals(object other)
        {
            // The as cast gives null for any other type, and the typed overload turns that null
            // into false.
            return Equals(other as GroupSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        //There was inconsistent use of cloning data for group create / modified by groupID a unique clone of data was being required in each view subscription
        public GroupSetup Clone()
        {
            // A null source stays null and an empty one becomes a new empty list, so Equals stays
            // true between the original and the copy.
            var newCScanSources = this.CScanSources == null ? null : new List<CScanSourceSetup>();
            var palSetups       = new List<PaletteZoomSetup>();

            // CScanSources has no initialiser, unlike PaletteZoomSetups, so a null one stays null.
            foreach (var CScanSource in this.CScanSources ?? Enumerable.Empty<CScanSourceSetup>())
                newCScanSources.Add(CScanSource.Clone());

            // Each zoom setup is cloned, so zoom or pan edits on the copy leave the original's
            // entries unchanged.
            foreach (var palSetup in this.PaletteZoomSetups)
                palSetups.Add(palSetup.Clone());

            // Value fields and strings are assigned directly. The four single nested setups use ?.
            // so a null part stays null instead of throwing.
            return new GroupSetup
            {
                ID                                   = this.ID,
                UltrasoundCorrectionType             = this.UltrasoundCorrectionType,
                UltrasoundUnitType                   = this.UltrasoundUnitType,
                UserName                             = this.UserName,
                AutoName                             = this.AutoName,
                TimeCorrectedGainIsModificationByContext = this.TimeCorrectedGainIsModificationByContext,
                DataSource                           = this.DataSource,
                GatesByContext                       = this.GatesByContext,
                CurrentGateID                       = this.CurrentGateID,
                ReadingSetup                         = this.ReadingSetup?.Clone(),
                ThicknessSettings                    = this.ThicknessSettings?.Clone(),
                CScanSources                         = newCScanSources,
                GroupPositions                       = this.GroupPositions?.Clone(),
                CurrentContextID                     = this.CurrentContextID,
                FormationSetup                       = this.FormationSetup?.Clone(),
                PaletteZoomSetups                    = palSetups,
            };
        }
    }
};
