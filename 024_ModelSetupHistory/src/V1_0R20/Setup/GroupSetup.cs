/*
 * Holds the settings of one group: identity and names, unit and correction types, data source,
 * gate and context selection, and several nested setups and lists. Equals compares all of them,
 * each nested part either through its own Equals or through an order-sensitive list comparison.
 * Clone rebuilds each nested part through its own Clone. Nested parts that Clone reaches without a
 * null check must be set before copying.
 */
using System;
using System.Collections.Generic;
using ModelSetupHistory.V1_0R20.Setup.Enums;
using System.Linq;

namespace ModelSetupHistory.V1_0R20.Setup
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
        /// <summary>
        /// ReadingSetup and ThicknessSettings may be null; Equals and Clone both allow for that.
        /// </summary>
        public ReadingSetup ReadingSetup;
        public ThicknessSettingsSetup ThicknessSettings;
        public List<CScanSourceSetup> CScanSources;
        public GroupPositionSetup GroupPositions;
        public Int32 CurrentContextID;
        public FormationSetup FormationSetup;
        /// <summary>
        /// Unlike CScanSources, this list has no null handling: Equals and Clone both enumerate it
        /// directly.
        /// </summary>
        public List<PaletteZoomSetup> PaletteZoomSetups;

        /// <summary>
        /// The scalar fields are compared first with ==, and &amp;&amp; stops at the first false,
        /// so most mismatches return before the nested setups and lists are walked.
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

            // CScanSources and PaletteZoomSetups must match element by element in the same order.
            // Two null CScanSources match. ReadingSetup, ThicknessSettings and GroupPositions
            // go through the static Equals, so two nulls match.
            // FormationSetup has no Equals(object) override, so its typed Equals is called when set.
            return ID == other.ID && UltrasoundCorrectionType == other.UltrasoundCorrectionType &&
                   UltrasoundUnitType == other.UltrasoundUnitType && UserName == other.UserName &&
                   AutoName == other.AutoName &&
                   TimeCorrectedGainIsModificationByContext == other.TimeCorrectedGainIsModificationByContext &&
                   DataSource == other.DataSource && GatesByContext == other.GatesByContext &&
                   CurrentGateID == other.CurrentGateID &&
                   Equals(ReadingSetup, other.ReadingSetup) && Equals(ThicknessSettings, other.ThicknessSettings) &&
                   (CScanSources == other.CScanSources || (CScanSources != null && other.CScanSources != null && CScanSources.SequenceEqual(other.CScanSources))) &&
                   Equals(GroupPositions, other.GroupPositions) && CurrentContextID == other.CurrentContextID &&
                   (FormationSetup == null ? other.FormationSetup == null : FormationSetup.Equals(other.FormationSetup)) && PaletteZoomSetups.SequenceEqual(other.PaletteZoomSetups);
        }

        /// <summary>
        /// Any object that is not a GroupSetup becomes null, and the typed Equals then returns
        /// false.
        /// </summary>
        public override bool Equals(object other)
        {
            return Equals(other as GroupSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Produces a copy that the Equals above accepts as equal, field for field.
        /// </summary>
        public GroupSetup Clone()
        {
            // Cloned element by element, keeping the order that the sequence comparison in Equals
            // relies on. A null list stays null.
            List<CScanSourceSetup> sources = CScanSources?.Select(item => item.Clone()).ToList();

            // Built with a loop rather than the ?. pattern used for CScanSources, so a null
            // PaletteZoomSetups throws here.
            List<PaletteZoomSetup> paletteZooms = new List<PaletteZoomSetup>();
            foreach (var source in PaletteZoomSetups)
            {
                paletteZooms.Add(source.Clone());
            }

            // GroupPositions and FormationSetup are cloned directly, so Clone throws a
            // NullReferenceException when either is null; ReadingSetup and ThicknessSettings go
            // through ?. and stay null.
            return new GroupSetup()
            {
                ID = this.ID,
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
                CScanSources = sources,
                GroupPositions = GroupPositions.Clone(),
                CurrentContextID = CurrentContextID,
                FormationSetup = FormationSetup.Clone(),
                PaletteZoomSetups = paletteZooms
            };
        }
    }
}
