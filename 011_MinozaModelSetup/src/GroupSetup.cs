/*
 * Describes the settings of one group, from identification and ultrasound options to nested
 * reading, thickness, C-scan source, position, palette zoom and formation setups. Equals checks
 * the scalar fields and nested setups in a fixed order, then compares the palette zoom list
 * without regard to its order. Clone builds new lists of cloned C-scan sources and palette zooms
 * and clones each nested object that is not null. CurrentGateID is copied by Clone but takes no
 * part in Equals.
 */
using Minoza.Model.Setup.Layout.Scan.Descriptors;
using System;
using System.Collections.Generic;
using System.Linq;
using Enums = Minoza.Model.Setup.Enums;

namespace Minoza.Model.Setup
{
    public class GroupSetup : IEquatable<GroupSetup>
    {
        public uint ID;
        public Enums.UltrasoundCorrectionType UltrasoundCorrectionType;
        public Enums.UltrasoundUnitType UltrasoundUnitType;
        public string UserName;
        public string AutoName;
        public bool TimeCorrectedGainIsModificationByContext;
        public Enums.DataSourceType DataSource;
        public bool GatesByContext;
        public uint CurrentGateID;
        public ReadingSetup ReadingSetup;
        public ThicknessSettingsSetup ThicknessSettings;
        public List<CScanSourceSetup> CScanSources;
        public GroupPositionSetup GroupPositions;
        /// <summary>
        /// Starts empty rather than null because both Equals and Clone enumerate it without a null
        /// check.
        /// </summary>
        public List<PaletteZoomSetup> PaletteZoomSetups = new List<PaletteZoomSetup>();
        public int CurrentContextID;
        public FormationSetup FormationSetup;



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

            // Equals is called directly on this instance's ReadingSetup, ThicknessSettings and
            // GroupPositions, so each must be non-null here; FormationSetup goes through the
            // static object.Equals, which treats two nulls as equal. CScanSources is compared
            // element by element, in order, with SequenceEqual, which throws ArgumentNullException
            // if either list is null.
            if (!(ID == other.ID
                  && UltrasoundCorrectionType == other.UltrasoundCorrectionType
                  && UltrasoundUnitType == other.UltrasoundUnitType
                  && UserName == other.UserName
                  && AutoName == other.AutoName
                  && TimeCorrectedGainIsModificationByContext == other.TimeCorrectedGainIsModificationByContext
                  && DataSource == other.DataSource
                  && GatesByContext == other.GatesByContext
                  && ReadingSetup.Equals(other.ReadingSetup)
                  && ThicknessSettings.Equals(other.ThicknessSettings)
                  && Enumerable.SequenceEqual(CScanSources, other.CScanSources)
                  && GroupPositions.Equals(other.GroupPositions)
                  && CurrentContextID == other.CurrentContextID
                  && Equals(FormationSetup, other.FormationSetup)))
            {
                return false;
            }
            

            // Sorting both lists by PaletteType first makes the comparison ignore list order, so
            // entries A then B equal entries B then A as long as each pair matches; OrderBy is
            // stable, so entries that share a PaletteType keep their original relative order.
            if (!(Enumerable.SequenceEqual(PaletteZoomSetups.OrderBy(s => s.PaletteType), other.PaletteZoomSetups.OrderBy(s => s.PaletteType))))
            {
                return false;
            }

            return true;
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
            // Each source is cloned one by one so the copy can be edited without touching this
            // instance's list; a null CScanSources throws here.
            var clonedCscanSources = new List<CScanSourceSetup>();
            foreach(var cScanSourceSetup in CScanSources)
            {
                clonedCscanSources.Add(cScanSourceSetup.Clone());
            }

            var clonedPaletteZoomSetups = new List<PaletteZoomSetup>();
            foreach (var paletteZoomSetup in PaletteZoomSetups)
            {
                clonedPaletteZoomSetups.Add(paletteZoomSetup.Clone());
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
                CScanSources = clonedCscanSources,
                GroupPositions = GroupPositions?.Clone(),
                CurrentContextID = CurrentContextID,
                FormationSetup = FormationSetup?.Clone(),
                PaletteZoomSetups = clonedPaletteZoomSetups
            };
        }



    }
}
