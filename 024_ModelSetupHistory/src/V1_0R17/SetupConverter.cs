/*
 * Builds a V1_0R17 group from a V1_0R16 one. Plain values are copied straight across. Enums,
 * nested setups and lists go through the caller-supplied automaticConvert delegate, which is given
 * the value with its source and target types. The palette zoom list is new in V1_0R17, so it is
 * generated here. Each delegate result is cast to the target type, so a result of any other type
 * makes the cast throw.
 */
using System;
using System.Collections.Generic;
using ModelSetupHistory.V1_0R17.Setup;
using ModelSetupHistory.V1_0R17.Setup.Layout.Scan.Descriptors;
using static Minoza.SetupHistoryConverter.ReflectionConverter;

namespace ModelSetupHistory.V1_0R17
{
    /// <summary>
    /// Upgrades a V1_0R16 setup to V1_0R17, where each group gains its palette zooms.
    /// </summary>
    internal static class SetupConverter
    {
        /// <summary>
        /// Converts one V1_0R16 group field by field and gives it one zoom entry (no zoom, no pan)
        /// for each palette type. A null input gives null.
        /// </summary>
        public static GroupSetup Convert(V1_0R16.Setup.GroupSetup setup, AutomaticConvertHandler automaticConvert)
        {
            if (setup == null)
            {
                return null;
            }

            // The list is created on every call, so each converted group owns its own list.
            var paletteZoomSetups = new List<PaletteZoomSetup>();
            // Enum.GetValues returns members sorted by underlying value, so entries follow that
            // order, and any member added to PaletteType gets an entry without changing this loop.
            foreach (PaletteType paletteType in Enum.GetValues(typeof(PaletteType)))
            {
                // Each entry is a new object, so changing one group's zoom never touches another
                // group.
                paletteZoomSetups.Add(new PaletteZoomSetup { PaletteType = paletteType, Zoom = 1, Pan = 0 });
            }

            // Fields assigned directly, such as UserName, GatesByContext and CurrentGateID, are
            // carried over as they are. The cast fields go through automaticConvert because their
            // V1_0R16 and V1_0R17 types are distinct.
            return new GroupSetup
            {
                ID = setup.ID,
                UltrasoundCorrectionType = (Setup.Enums.UltrasoundCorrectionType)automaticConvert(setup.UltrasoundCorrectionType, typeof(V1_0R16.Setup.Enums.UltrasoundCorrectionType), typeof(Setup.Enums.UltrasoundCorrectionType)),
                UltrasoundUnitType = (Setup.Enums.UltrasoundUnitType)automaticConvert(setup.UltrasoundUnitType, typeof(V1_0R16.Setup.Enums.UltrasoundUnitType), typeof(Setup.Enums.UltrasoundUnitType)),
                UserName = setup.UserName,
                AutoName = setup.AutoName,
                TimeCorrectedGainIsModificationByContext = setup.TimeCorrectedGainIsModificationByContext,
                DataSource = (Setup.Enums.DataSourceType)automaticConvert(setup.DataSource, typeof(V1_0R16.Setup.Enums.DataSourceType), typeof(Setup.Enums.DataSourceType)),
                GatesByContext = setup.GatesByContext,
                CurrentGateID = setup.CurrentGateID,
                ReadingSetup = (ReadingSetup)automaticConvert(setup.ReadingSetup, typeof(V1_0R16.Setup.ReadingSetup), typeof(ReadingSetup)),
                ThicknessSettings = (ThicknessSettingsSetup)automaticConvert(setup.ThicknessSettings, typeof(V1_0R16.Setup.ThicknessSettingsSetup), typeof(ThicknessSettingsSetup)),
                CScanSources = (List<CScanSourceSetup>)automaticConvert(setup.CScanSources, typeof(List<V1_0R16.Setup.CScanSourceSetup>), typeof(List<CScanSourceSetup>)),
                GroupPositions = (GroupPositionSetup)automaticConvert(setup.GroupPositions, typeof(V1_0R16.Setup.GroupPositionSetup), typeof(GroupPositionSetup)),
                CurrentContextID = setup.CurrentContextID,
                FormationSetup = (FormationSetup)automaticConvert(setup.FormationSetup, typeof(V1_0R16.Setup.FormationSetup), typeof(FormationSetup)),
                PaletteZoomSetups = paletteZoomSetups
            };
        }
    }
}
