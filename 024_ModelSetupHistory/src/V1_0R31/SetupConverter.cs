/*
 * Converts three setup types from their V1_0R30 shape to the V1_0R31 shape. Plain members are
 * copied as they are. Enums are either cast by number or passed to the supplied automaticConvert
 * delegate together with the source and target types, and nested objects also go through that
 * delegate. The general display conversion resets the screen mode, and the group position
 * conversion inserts two new positions into the converted list.
 */
using static Minoza.SetupHistoryConverter.ReflectionConverter;
using System;
using System.Collections.Generic;
using ModelSetupHistory.V1_0R31.Setup;
using ModelSetupHistory.V1_0R31.Setup.Enums;
using ModelSetupHistory.V1_0R30.Setup;

namespace ModelSetupHistory.V1_0R31
{
    static class SetupConverter
    {
        /// <summary>
        /// A null source returns null. The module and platform enums are cast, which keeps the
        /// underlying number, so each R30 value maps to the R31 member with the same number.
        /// </summary>
        public static ModelSetupHistory.V1_0R31.Setup.HardwareInformationSetup Convert(ModelSetupHistory.V1_0R30.Setup.HardwareInformationSetup setup, AutomaticConvertHandler automaticConvert)
        {
            if (setup == null)
            {
                return null;
            }
            
            var converted = new ModelSetupHistory.V1_0R31.Setup.HardwareInformationSetup()
            {
                ModuleId = (ModelSetupHistory.V1_0R31.Setup.Enums.ModuleType)setup.ModuleId,
                PlatformId = (ModelSetupHistory.V1_0R31.Setup.Enums.PlatformType)setup.PlatformId,
                CreationPlatformSerialNumber = setup.CreationPlatformSerialNumber,
            };

            return converted;
        }
        
        public static ModelSetupHistory.V1_0R31.Setup.GeneralDisplaySetup Convert(ModelSetupHistory.V1_0R30.Setup.GeneralDisplaySetup setup, AutomaticConvertHandler automaticConvert)
        {
            if (setup == null)
            {
                return null;
            }

            //FakeLayoutScreenMode is added because, when layout line or chart was created in phasedarray, layout mode was incorrectly setted to conventional. 
            var fakeChooseLayoutScreenMode = ModelSetupHistory.V1_0R31.Setup.Enums.LayoutScreenMode.NormalScreen;
            
            // The delegate returns object, so each result is cast back to the R31 type it was
            // asked to produce.
            var converted = new ModelSetupHistory.V1_0R31.Setup.GeneralDisplaySetup
            {
                PalettesSetup = (ModelSetupHistory.V1_0R31.Setup.PalettesSetup)automaticConvert(setup.PalettesSetup, typeof(ModelSetupHistory.V1_0R30.Setup.PalettesSetup), typeof(ModelSetupHistory.V1_0R31.Setup.PalettesSetup)),
                CurrentLayout = (ModelSetupHistory.V1_0R31.Setup.Enums.LayoutType)automaticConvert(setup.CurrentLayout, typeof(ModelSetupHistory.V1_0R30.Setup.Enums.LayoutType), typeof(ModelSetupHistory.V1_0R31.Setup.Enums.LayoutType)),
                LayoutGroupMode = (ModelSetupHistory.V1_0R31.Setup.Enums.LayoutGroupMode)automaticConvert(setup.LayoutGroupMode, typeof(ModelSetupHistory.V1_0R30.Setup.Enums.LayoutGroupMode), typeof(ModelSetupHistory.V1_0R31.Setup.Enums.LayoutGroupMode)),
                LayoutScreenMode = fakeChooseLayoutScreenMode,
                ShowIndicationTable = setup.ShowIndicationTable,
                Theme = (ModelSetupHistory.V1_0R31.Setup.Enums.ThemeType)automaticConvert(setup.Theme, typeof(ModelSetupHistory.V1_0R30.Setup.Enums.ThemeType), typeof(ModelSetupHistory.V1_0R31.Setup.Enums.ThemeType)),
                ShowHelpInWizard = setup.ShowHelpInWizard,
                PercentageMode = setup.PercentageMode,
                ShowWeld = setup.ShowWeld,
                ShowLegs = setup.ShowLegs,
                ShowMultipleLegs = setup.ShowMultipleLegs,
                SaveDateTime = setup.SaveDateTime,
                Notes = setup.Notes,
                Header = setup.Header,
            };

            return converted;
        }
        
        public static ModelSetupHistory.V1_0R31.Setup.GroupPositionSetup Convert(ModelSetupHistory.V1_0R30.Setup.GroupPositionSetup groupPositionSetup, AutomaticConvertHandler automaticConvert)
        {
            // The delegate converts the whole list at once. The as cast yields null if the
            // delegate returns anything other than a List of R31 PositionSetup.
            var positions = (automaticConvert(groupPositionSetup.Positions, typeof(System.Collections.Generic.List<ModelSetupHistory.V1_0R30.Setup.PositionSetup>), typeof(System.Collections.Generic.List<ModelSetupHistory.V1_0R31.Setup.PositionSetup>)) as System.Collections.Generic.List<ModelSetupHistory.V1_0R31.Setup.PositionSetup>);

            // The second insert counts the item added here, so the order matters. From a 12-item
            // source, the result is items 0 and 1, the new Measure entry, items 2 to 8, the new
            // Reference entry, then items 9 to 11, for 14 in all.
            positions.Insert(2, new ModelSetupHistory.V1_0R31.Setup.PositionSetup
                {
                    Type = ModelSetupHistory.V1_0R31.Setup.Enums.PositionType.Measure, 
                    ReferenceAxisType = ModelSetupHistory.V1_0R31.Setup.Enums.AxisType.UncorrectedUltrasound,
                    Value = 0
                }
            );

            // List.Insert throws when the index exceeds Count. This insert therefore needs at
            // least 9 converted positions in the source, and the first insert needs at least 2.
            positions.Insert(10, new ModelSetupHistory.V1_0R31.Setup.PositionSetup
                {
                    Type = ModelSetupHistory.V1_0R31.Setup.Enums.PositionType.Reference,
                    ReferenceAxisType = ModelSetupHistory.V1_0R31.Setup.Enums.AxisType.UncorrectedUltrasound,
                    Value = 0
                }
            );
            
            return new ModelSetupHistory.V1_0R31.Setup.GroupPositionSetup()
            {
                Positions = positions
            };
        }
    }
}
