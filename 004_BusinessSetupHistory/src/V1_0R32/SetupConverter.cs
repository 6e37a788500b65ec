/*
 * Converts a V1_0R31 total focusing method context group setup into its V1_0R32 form. Plain values
 * are copied field by field. Nested setups, lists and enums are handed to the caller-supplied
 * automaticConvert delegate with their source and target types, and each result is cast to the
 * V1_0R32 type. The TCGAIM gain map is not read from the source and is filled with a default.
 */
using System;
using System.Collections.Generic;
using static Minoza.SetupHistoryConverter.ReflectionConverter;
using BusinessSetupHistory.V1_0R32;
using BusinessSetupHistory.V1_0R32.Setup;
using BusinessSetupHistory.V1_0R32.Setup.Enums;
using BusinessSetupHistory.V1_0R32.Setup.TotalFocusingMethod;

namespace BusinessSetupHistory.V1_0R32
{
    static internal class SetupConverter
    {
        public static TotalFocusingMethodContextGroupSetups Convert(V1_0R31.Setup.TotalFocusingMethod.TotalFocusingMethodContextGroupSetups setup, AutomaticConvertHandler automaticConvert)
        {
            // A null source yields null, so a caller converting an optional group gets null back
            // rather than an exception.
            if (setup == null) return null;

            return new TotalFocusingMethodContextGroupSetups
            {
                Identifier = setup.Identifier,
                IndexOffset = setup.IndexOffset,
                ContextSetups =
                    (List<TotalFocusingMethodContextSetup>) automaticConvert.Invoke(setup.ContextSetups,
                        typeof(List<V1_0R31.Setup.TotalFocusingMethod.TotalFocusingMethodContextSetup>),
                        typeof(List<TotalFocusingMethodContextSetup>)),
                ComputationZoneSetup =
                    (TotalFocusingMethodComputationZoneSetup) automaticConvert.Invoke(setup.ComputationZoneSetup,
                        typeof(V1_0R31.Setup.TotalFocusingMethod.TotalFocusingMethodComputationZoneSetup),
                        typeof(TotalFocusingMethodComputationZoneSetup)),
                FullMatrixCaptureSettingsIdentifier = setup.FullMatrixCaptureSettingsIdentifier,
                Pulsers = setup.Pulsers,
                Receivers = setup.Receivers,
                RectificationType =
                    (RectificationType) automaticConvert.Invoke(setup.RectificationType,
                        typeof(V1_0R31.Setup.Enums.RectificationType), typeof(RectificationType)),
                WaveTypesInTransmission =
                    (List<WaveType>) automaticConvert.Invoke(setup.WaveTypesInTransmission,
                        typeof(List<V1_0R31.Setup.Enums.WaveType>), typeof(List<WaveType>)),
                WaveTypesInReception = (List<WaveType>) automaticConvert.Invoke(setup.WaveTypesInReception,
                    typeof(List<V1_0R31.Setup.Enums.WaveType>), typeof(List<WaveType>)),
                InspectionTechnique =
                    (TotalFocusingMethodInspectionTechnique) automaticConvert.Invoke(setup.InspectionTechnique,
                        typeof(V1_0R31.Setup.Enums.TotalFocusingMethodInspectionTechnique),
                        typeof(TotalFocusingMethodInspectionTechnique)),
                Gain = setup.Gain,
                HasAReferenceGain = setup.HasAReferenceGain,
                ReferenceGain = setup.ReferenceGain,
                SoftGain = setup.SoftGain,
                SoundVelocities =
                    (List<SoundVelocitySetup>) automaticConvert.Invoke(setup.SoundVelocities,
                        typeof(List<V1_0R31.Setup.SoundVelocitySetup>), typeof(List<SoundVelocitySetup>)),
                ScattererAngle = setup.ScattererAngle,
                IsScattererDirectional = setup.IsScattererDirectional,
                TCGAIMEnabled = setup.TCGAIMEnabled,
                TCGAIMGainMap = CreateDefaultTCGAIMGainMap()
            };
        }

        /// <summary>
        /// Builds a map of two rows, each a two-element double array that the runtime initializes
        /// to 0.0. Each call creates new arrays, so converted groups do not share them.
        /// </summary>
        private static List<double[]> CreateDefaultTCGAIMGainMap()
        {
            var tcgaimGainMap = new List<double[]>();
            tcgaimGainMap.Add(new double[2]);
            tcgaimGainMap.Add(new double[2]);
            return tcgaimGainMap;
        }
    }
}
