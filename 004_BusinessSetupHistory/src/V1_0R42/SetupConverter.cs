/*
 * Upgrades total focusing method setups from the V1_0R41 model to V1_0R42. Each Convert overload
 * returns null for null input and copies scalar fields directly. Nested objects, lists and enums
 * go to the AutomaticConvertHandler together with their source and target types, and what it
 * returns is cast. Values that exist in R42 but not in R41 get defaults: a fixed reference
 * amplitude, IsTcgCalibrated false, an uncalibrated area built from the old computation zone, a
 * one-point sizing curve, and an envelope flag derived from the FMC mode.
 */
namespace BusinessSetupHistory.V1_0R42
{
    using static Minoza.SetupHistoryConverter.ReflectionConverter;
    using System;
    using System.Collections.Generic;
    using SetupV1R42 = V1_0R42.Setup;
    using SetupV1R41 = V1_0R41.Setup;
    using TransformationPhasedArrayV1R42 = V1_0R42.Setup.PhasedArray;
    using TransformationPhasedArrayV1R41 = V1_0R41.Setup.PhasedArray;
    using TransformationTotalFocusingMethodV1R42 = V1_0R42.Setup.TotalFocusingMethod;
    using TransformationTotalFocusingMethodV1R41 = V1_0R41.Setup.TotalFocusingMethod;

    /// <summary>
    /// Stateless. Each overload builds a fresh R42 object from its argument and shares only the
    /// private helpers below.
    /// </summary>
    internal static class SetupConverter
    {
        /// <summary>
        /// Converts a context group. The handler's results are cast to the R42 types, so it must
        /// return objects assignable to them. For the enums it must return a boxed R42 value, or
        /// the cast throws.
        /// </summary>
        public static TransformationTotalFocusingMethodV1R42.TotalFocusingMethodContextGroupSetups Convert(
            TransformationTotalFocusingMethodV1R41.TotalFocusingMethodContextGroupSetups setup, AutomaticConvertHandler automaticConvert)
        {
            // Null input maps to null, so an absent section stays absent after conversion.
            if (setup == null) { return null; }

            // ContextSetups is handed to the handler as a whole list. ReferenceAmplitude and
            // IsTcgCalibrated are not read from the R41 setup and always get 80 and false.
            // UncalibratedArea is built from the R41 computation zone, not the converted one, so
            // that zone must be non-null.
            TransformationTotalFocusingMethodV1R42.TotalFocusingMethodContextGroupSetups convertedSetup = new TransformationTotalFocusingMethodV1R42.TotalFocusingMethodContextGroupSetups()
            {
                Identifier = setup.Identifier,
                IndexOffset = setup.IndexOffset,
                ContextSetups = (List<TransformationTotalFocusingMethodV1R42.TotalFocusingMethodContextSetup>)automaticConvert(
                                                                                                                    setup.ContextSetups,
                                                                                                                    typeof(List<TransformationTotalFocusingMethodV1R41.TotalFocusingMethodContextSetup>),
                                                                                                                    typeof(List<TransformationTotalFocusingMethodV1R42.TotalFocusingMethodContextSetup>)),
                ComputationZoneSetup = (TransformationTotalFocusingMethodV1R42.TotalFocusingMethodComputationZoneSetup)automaticConvert(
                                                                                                                            setup.ComputationZoneSetup,
                                                                                                                            typeof(TransformationTotalFocusingMethodV1R41.TotalFocusingMethodComputationZoneSetup),
                                                                                                                            typeof(TransformationTotalFocusingMethodV1R42.TotalFocusingMethodComputationZoneSetup)),
                FullMatrixCaptureSettingsIdentifier = setup.FullMatrixCaptureSettingsIdentifier,
                FirstPulser = setup.FirstPulser,
                PulserAperture = setup.PulserAperture,
                FirstReceiver = setup.FirstReceiver,
                ReceiverAperture = setup.ReceiverAperture,
                RectificationType = (SetupV1R42.Enums.RectificationType)automaticConvert(
                                                                        setup.RectificationType,
                                                                        typeof(V1_0R41.Setup.Enums.RectificationType),   
                                                                        typeof(V1_0R42.Setup.Enums.RectificationType)),
                WaveTypesInTransmission = (List<V1_0R42.Setup.Enums.WaveType>)automaticConvert(
                                                                                setup.WaveTypesInTransmission,
                                                                                typeof(List<V1_0R41.Setup.Enums.WaveType>),
                                                                                typeof(List<V1_0R42.Setup.Enums.WaveType>)),
                WaveTypesInReception = (List<V1_0R42.Setup.Enums.WaveType>)automaticConvert(
                                                                        setup.WaveTypesInReception,
                                                                        typeof(List<V1_0R41.Setup.Enums.WaveType>),
                                                                        typeof(List<V1_0R42.Setup.Enums.WaveType>)),
                InspectionTechnique = (SetupV1R42.Enums.TotalFocusingMethodInspectionTechnique)automaticConvert(
                                                                                                setup.InspectionTechnique,
                                                                                                typeof(V1_0R41.Setup.Enums.TotalFocusingMethodInspectionTechnique),
                                                                                                typeof(V1_0R42.Setup.Enums.TotalFocusingMethodInspectionTechnique)),
                Gain = setup.Gain,
                HasAReferenceGain = setup.HasAReferenceGain,
                ReferenceGain = setup.ReferenceGain,
                SoftGain = setup.SoftGain,
                SoundVelocities = (List<SetupV1R42.SoundVelocitySetup>)automaticConvert(
                                                                            setup.SoundVelocities,
                                                                            typeof(List<SetupV1R41.SoundVelocitySetup>),
                                                                            typeof(List<SetupV1R42.SoundVelocitySetup>)),
                ScattererAngle = setup.ScattererAngle,
                IsScattererDirectional = setup.IsScattererDirectional,
                ComplianceSetup = (SetupV1R42.ComplianceSetup)automaticConvert(
                                                                setup.ComplianceSetup,
                                                                typeof(V1_0R41.Setup.ComplianceSetup),
                                                                typeof(V1_0R42.Setup.ComplianceSetup)),
                ReferenceAmplitude = 80,
                IsTcgCalibrated = false,
                UncalibratedArea = GetDefaultUncalibratedArea(setup.ComputationZoneSetup),
            };

            return convertedSetup;
        }

        /// <summary>
        /// Converts one context by copying its identifier, scan and index offsets, depth interval
        /// bounds and gain offset as plain values. SizingCurve has no R41 source and gets the
        /// default one-point curve.
        /// </summary>
        public static TransformationTotalFocusingMethodV1R42.TotalFocusingMethodContextSetup Convert(
            TransformationTotalFocusingMethodV1R41.TotalFocusingMethodContextSetup setup, AutomaticConvertHandler automaticConvert)
        {
            if (setup == null) { return null; }

            TransformationTotalFocusingMethodV1R42.TotalFocusingMethodContextSetup convertedSetup = new TransformationTotalFocusingMethodV1R42.TotalFocusingMethodContextSetup()
            {
                Identifier = setup.Identifier,
                ScanOffset = setup.ScanOffset,
                IndexOffset = setup.IndexOffset,
                DepthOffsetIntervalMin = setup.DepthOffsetIntervalMin,
                DepthOffsetIntervalMax = setup.DepthOffsetIntervalMax,
                GainOffset = setup.GainOffset,
                SizingCurve = GetDefaultSizingCurveSetup(),
            };

            return convertedSetup;
        }

        /// <summary>
        /// Converts the FMC acquisition settings. Pulsers and Receivers are assigned as they are,
        /// while FmcMode, TxMatrixSparsity and Filter go through the handler with their R41 and R42
        /// types.
        /// </summary>
        public static TransformationTotalFocusingMethodV1R42.FullMatrixCaptureSettingsSetup Convert(
                TransformationTotalFocusingMethodV1R41.FullMatrixCaptureSettingsSetup setup, AutomaticConvertHandler automaticConvert)
        {
            if (setup == null) { return null; }

            // IsEnvelopeEnabled is decided from the R41 FmcMode before any conversion, so it does
            // not depend on what the handler returns for that enum.
            TransformationTotalFocusingMethodV1R42.FullMatrixCaptureSettingsSetup convertedSetup = new TransformationTotalFocusingMethodV1R42.FullMatrixCaptureSettingsSetup()
			{
                Identifier = setup.Identifier,
                AnalogGain = setup.AnalogGain,
                ConnectorIdentifier = setup.ConnectorIdentifier,
                PulseWidth = setup.PulseWidth,
                PulserFrequency = setup.PulserFrequency,
                Pulsers = setup.Pulsers,
                Receivers = setup.Receivers,
                FmcMode = (SetupV1R42.Enums.FmcMode)automaticConvert(
                                                    setup.FmcMode,
                                                    typeof(V1_0R41.Setup.Enums.FmcMode),
                                                    typeof(V1_0R42.Setup.Enums.FmcMode)),
				TxMatrixSparsity = (SetupV1R42.Enums.TxMatrixSparsityType)automaticConvert(
                                                                            setup.TxMatrixSparsity,
                                                                            typeof(V1_0R41.Setup.Enums.TxMatrixSparsityType),
                                                                            typeof(V1_0R42.Setup.Enums.TxMatrixSparsityType)),
				Filter = (SetupV1R42.FilterSetup)automaticConvert(
                                                    setup.Filter,
                                                    typeof(V1_0R41.Setup.FilterSetup),
                                                    typeof(V1_0R42.Setup.FilterSetup)),
                IsEnvelopeEnabled = IsEnvelopeEnabled(setup.FmcMode),
			};

            return convertedSetup;
        }

        /// <summary>
        /// Turns the R41 computation zone into a single rectangle: the index interval goes to Left
        /// and Right, and the depth interval to Bottom and Top. The zone must be non-null, because
        /// its fields are read directly.
        /// </summary>
        private static SetupV1R42.TotalFocusingMethod.UncalibratedAreaSetup GetDefaultUncalibratedArea(
            TransformationTotalFocusingMethodV1R41.TotalFocusingMethodComputationZoneSetup zoneSetup)
        {
            // Min goes to Left and Bottom, max to Right and Top. For an index interval of -10 to
            // 10 and a depth interval of 0 to 50, the rectangle is Left -10, Right 10, Bottom 0,
            // Top 50.
            SetupV1R42.RectangleSetup uncalibratedArea = new SetupV1R42.RectangleSetup
			{
                Left = zoneSetup.IndexOffsetIntervalMin,
                Right = zoneSetup.IndexOffsetIntervalMax,
                Bottom = zoneSetup.DepthOffsetIntervalMin,
                Top = zoneSetup.DepthOffsetIntervalMax,
            };

            // The area holds a list of rectangles, and this default always contains exactly one.
            // Add needs that list to exist once the object is constructed.
            var uncalibratedAreaSetup = new SetupV1R42.TotalFocusingMethod.UncalibratedAreaSetup();

            uncalibratedAreaSetup.Rectangles.Add(uncalibratedArea);
            return uncalibratedAreaSetup;
        }

        /// <summary>
        /// Builds a sizing curve with a single point at time 0 and value 0, which every converted
        /// context receives.
        /// </summary>
        private static SetupV1R42.SizingCurveSetup GetDefaultSizingCurveSetup()
        {
            var sizingCurveSetup = new SetupV1R42.SizingCurveSetup();
            var sizingPointSetup = new SetupV1R42.SizingPointSetup { Time = 0, Value = 0 };
            sizingCurveSetup.Points.Add(sizingPointSetup);
            return sizingCurveSetup;
        }

        /// <summary>
        /// True only for FMC_Mode_Real_Img and FMC_Mode_Real_Img_Phase; every other R41 mode gives
        /// false.
        /// </summary>
        private static bool IsEnvelopeEnabled(V1_0R41.Setup.Enums.FmcMode fmcMode)
        {
            return fmcMode == V1_0R41.Setup.Enums.FmcMode.FMC_Mode_Real_Img ||
                   fmcMode == V1_0R41.Setup.Enums.FmcMode.FMC_Mode_Real_Img_Phase;
        }
    }
}
