/*
 * Builds the settings for a C-scan text export of the group that was selected when the builder was
 * constructed. Besides the shared path, axis and context-ID steps, it records which gates the data
 * come from and whether they hold amplitude or position. It also builds a converter from echo time
 * to distance. The converter reads the first context ID, so InitializeDataLayerContextIdPair runs
 * before InitializePositionConverter, which is the order ExportDataController uses.
 */
using BaseUtil.Net.Unit;
using Minoza.Model.Inspection;
using Minoza.Model.Tool;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.Gate;
using System;
using System.Collections.Generic;
using System.Linq;
using Minoza.Model.Data;
using UltrasoundFoundation.Unit;
using BaseUtil.Net.Value.Presentation;

namespace Minoza.Model.File.Export
{
    internal class ExportCScanDataSettingsBuilder
        : ExportDataSettingsBuilder<ExportCScanDataSettings>, IExportCScanDataSettingsBuilder
    {
        public ExportCScanDataSettingsBuilder(IGroups groups, IIndexAxisBuilderFactory indexAxisBuilderFactory, IPatch patch)
            : base(groups, indexAxisBuilderFactory, patch)
        {
        }

        public override ExportCScanDataSettings CreateSettings(string exportLocation, string dataFileName, DateTime dataFileDate, int amplitudeMultiplier)
        {
            return new ExportCScanDataSettings(
                ExportDataHelper.GetFilePath(exportLocation, dataFileName, ".txt"), 
                dataFileName, 
                dataFileDate,
                amplitudeMultiplier);
        }


        /// <summary>
        /// For a thickness source, the gates come from the thickness measures and are ordered by
        /// gate ID, so FirstGate holds the lower ID. For example, measure1 on gate 3 and measure2
        /// on gate 1 give FirstGate 1 and SecondGate 3, while equal IDs keep measure1 first.
        /// Without measure2, SecondGate is left as it was.
        /// </summary>
        public void InitializeGatesInfo(ExportCScanDataSettings settings, CScanDataSource cscanDataSource)
        {
            if (cscanDataSource.IsThickness)
            {
                var measure1 = CurrentGroup.ThicknessSource.Value.Measure1;
                settings.FirstGate = new GateSettings(measure1.Gate, measure1.Event, DataType.Position);
                if (CurrentGroup.ThicknessSource.Value.Measure2 != null)
                {
                    var measure2 = CurrentGroup.ThicknessSource.Value.Measure2;
                    if (settings.FirstGate.GateId > measure2.Gate)
                    {
                        settings.SecondGate = settings.FirstGate;
                        settings.FirstGate = new GateSettings(measure2.Gate, measure2.Event, DataType.Position);

                    }
                    else
                    {
                        settings.SecondGate = new GateSettings(measure2.Gate, measure2.Event, DataType.Position);
                    }
                }
                return;
            }

            // Any non-thickness source that is not amplitude is treated as position data, read
            // from the single gate the source names.
            var dataType = cscanDataSource.IsAmplitude ? DataType.Amplitude : DataType.Position;

            var gateId = cscanDataSource.Gate.Value;
            var gate = CurrentGroup.FormationSettings.UltrasoundFormation.Value.CScanGateAccessor.ByGroupGates[gateId];
            settings.FirstGate = new GateSettings(gateId, gate.EventType.Value, dataType);
        }


        /// <summary>
        /// Combines a cloned depth converter, the A-scan window delay in seconds and the
        /// per-context beam delays into a SecondToDistanceConverter stored on the settings.
        /// </summary>
        public void InitializePositionConverter(ExportCScanDataSettings exportSettings)
        {
            var aScanWindow = 
                (IInternalAScanWindow) CurrentGroup.FormationSettings.UltrasoundFormation.Value.AScanWindow;
            var ultrasoundUnitTypeSettings = aScanWindow.UltrasoundUnitTypeSettings;
            // The converter is cloned so that the Angle set below goes to this copy and not to the
            // converter held by the unit-type settings.
            var depthCursorConverter = (UltrasoundUnitConverter<double>) 
                ultrasoundUnitTypeSettings.DepthCursorUnitConverter.Clone();

            var currentType = CurrentGroup.FormationSettings.Type.Value;

            // The angle and the per-context angles are set for every formation type except
            // TotalFocusingMethod. For that type, ContextAngles stays as it was and the clone
            // keeps its own angle.
            if(currentType != FormationType.TotalFocusingMethod &&
                currentType != FormationType.TotalFocusingMethod &&
                currentType != FormationType.TotalFocusingMethod)
            {
                depthCursorConverter.Angle =
                    ultrasoundUnitTypeSettings.ContextRefractedAngle;
                // Each row is converted at its own context's angle, keyed as the beam delays.
                exportSettings.ContextAngles = CurrentGroup.FormationSettings.Contexts.Value.ToDictionary(
                    k => (int)k.ID + exportSettings.FirstContextId,
                    v => v.BeamPositioning.RefractedAngle);
            }

            var wedgeDelay = GetWedgeDelay(aScanWindow.Delay);
            var contextBeamDelaysDictionary = GetContextBeamDelays(exportSettings.FirstContextId);
            exportSettings.PositionConverter = new SecondToDistanceConverter(
                depthCursorConverter,
                wedgeDelay,
                contextBeamDelaysDictionary);
        }

        /// <summary>
        /// Converts a numeric property from its own unit to seconds; for example, a delay of 2
        /// microseconds becomes 0.000002.
        /// </summary>
        private static double GetWedgeDelay(
            INumericProperty<double> valueProperty)
        {
            return valueProperty.Value.Convert(valueProperty.Unit, UnitType.Second);
        }

        /// <summary>
        /// Keys are context IDs shifted by firstContextId, matching the keys of ContextAngles:
        /// contexts with IDs 0, 1 and 2, with a first ID of 5, map to 5, 6 and 7.
        /// </summary>
        private Dictionary<int, double> GetContextBeamDelays(int firstContextId)
        {
            return CurrentGroup.FormationSettings.Contexts.Value.ToDictionary(
                k => (int)k.ID+ firstContextId,
                // The model keeps beam delays in microseconds; the echo times they come off are in seconds.
                v => v.BeamDelay.Convert(UnitType.Microsecond, UnitType.Second));
        }
    }
}
