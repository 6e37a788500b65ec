/*
 * Converts a TotalFocusingMethodContextGroupSetups object from the V1_0R17 model to the V1_0R18
 * model. Scalar fields are copied directly. Nested setups, lists and enums go through the
 * automaticConvert callback with their source and target types, and each result is cast to the
 * target type.
 */
using Minoza.SetupHistoryConverter;
using System;
using System.Collections.Generic;

namespace BusinessSetupHistory.V1_0R18
{
    internal static class SetupConverter
    {
        /// <summary>
        /// automaticConvert receives the value, its source type and its target type, and must
        /// return an object of the target type, or the cast throws InvalidCastException.
        /// </summary>
        public static Setup.TotalFocusingMethod.TotalFocusingMethodContextGroupSetups Convert(V1_0R17.Setup.TotalFocusingMethod.TotalFocusingMethodContextGroupSetups setup, Minoza.SetupHistoryConverter.ReflectionConverter.AutomaticConvertHandler automaticConvert)
        {
            // A null source gives null rather than a setup with default values.
            if (setup == null)
                return null;
            // Pulsers and Receivers are assigned as they are instead of passing through
            // automaticConvert, so if they are reference types, both setups share the same
            // objects. SoftGain is set to 0 for every converted setup, and nothing from the source
            // is read for it.
            return new Setup.TotalFocusingMethod.TotalFocusingMethodContextGroupSetups
            {
                Identifier = setup.Identifier,
                IndexOffset = setup.IndexOffset,
                ContextSetups = (System.Collections.Generic.List<Setup.TotalFocusingMethod.TotalFocusingMethodContextSetup>)automaticConvert(setup.ContextSetups, typeof(List<V1_0R17.Setup.TotalFocusingMethod.TotalFocusingMethodContextSetup>), typeof(List<Setup.TotalFocusingMethod.TotalFocusingMethodContextSetup>)),
                ComputationZoneSetup = (Setup.TotalFocusingMethod.TotalFocusingMethodComputationZoneSetup)automaticConvert(setup.ComputationZoneSetup, typeof(V1_0R17.Setup.TotalFocusingMethod.TotalFocusingMethodComputationZoneSetup), typeof(Setup.TotalFocusingMethod.TotalFocusingMethodComputationZoneSetup)),
                FullMatrixCaptureSettingsIdentifier = setup.FullMatrixCaptureSettingsIdentifier,
                Pulsers = setup.Pulsers,
                Receivers = setup.Receivers,
                RectificationType = (Setup.Enums.RectificationType)automaticConvert(setup.RectificationType, typeof(V1_0R17.Setup.Enums.RectificationType), typeof(Setup.Enums.RectificationType)),
                WaveTypesInTransmission = (System.Collections.Generic.List<Setup.Enums.WaveType>)automaticConvert(setup.WaveTypesInTransmission, typeof(List<V1_0R17.Setup.Enums.WaveType>), typeof(List<Setup.Enums.WaveType>)),
                WaveTypesInReception = (System.Collections.Generic.List<Setup.Enums.WaveType>)automaticConvert(setup.WaveTypesInReception, typeof(List<V1_0R17.Setup.Enums.WaveType>), typeof(List<Setup.Enums.WaveType>)),
                InspectionTechnique = (Setup.Enums.TotalFocusingMethodInspectionTechnique)automaticConvert(setup.InspectionTechnique, typeof(V1_0R17.Setup.Enums.TotalFocusingMethodInspectionTechnique), typeof(Setup.Enums.TotalFocusingMethodInspectionTechnique)),
                Gain = setup.Gain,
                HasAReferenceGain = setup.HasAReferenceGain,
                ReferenceGain = setup.ReferenceGain,
                SoftGain = 0,
                SoundVelocities = (System.Collections.Generic.List<Setup.SoundVelocitySetup>)automaticConvert(setup.SoundVelocities, typeof(List<V1_0R17.Setup.SoundVelocitySetup>), typeof(List<Setup.SoundVelocitySetup>)),
                ScattererAngle = setup.ScattererAngle,
                IsScattererDirectional = setup.IsScattererDirectional
            };
        }
    }
}
