/*
 * Maps V1_0R42 setup objects onto their V1_0R43 counterparts. Each Convert overload returns null
 * for null input, copies scalar fields directly, and hands nested objects, lists and enums to the
 * automaticConvert callback supplied by the caller, naming the source and target types so the
 * result can be cast. Members with no source value get fixed defaults: gates and data source for
 * total focusing groups, focus distance and angle for sectorial beams, and sample information for
 * context groups. Once a context group is built, its context setups receive a focusing depth taken
 * from whichever beam formation setup is present, divided by 1000.
 */
using System.Collections.Generic;
using BusinessSetupHistory.V1_0R42.Setup.Calibration;
using BusinessSetupHistory.V1_0R42.Setup.Conventional;
using BusinessSetupHistory.V1_0R42.Setup.Enums;
using BusinessSetupHistory.V1_0R42.Setup.FocalLaws;
using static Minoza.SetupHistoryConverter.ReflectionConverter;
using BusinessSetupHistory.V1_0R42.Setup.Alarm;
using BusinessSetupHistory.V1_0R42.Setup.TotalFocusingMethod;
using FilterSetup = BusinessSetupHistory.V1_0R42.Setup.FilterSetup;
using WaveType = BusinessSetupHistory.V1_0R42.Setup.Enums.WaveType;

namespace BusinessSetupHistory.V1_0R43
{
    /// <summary>
    /// In the type arguments, unqualified names such as WaveType, FocusingDepthType and
    /// TotalFocusingMethodInspectionTechnique resolve to the V1_0R42 types through the using
    /// directives and aliases, while targets are qualified with Setup. so that they bind to
    /// V1_0R43.
    /// </summary>
    internal static class SetupConverter
    {
        /// <summary>
        /// Converts a total focusing context group. Identifier, apertures, gains, angles and other
        /// scalars are copied, while context setups, computation zone, enums, wave type lists,
        /// sound velocities, compliance and uncalibrated area go through automaticConvert. Each
        /// cast fails at runtime if the callback returns an object that is not of the named target
        /// type.
        /// </summary>
        public static Setup.TotalFocusingMethod.TotalFocusingMethodContextGroupSetups Convert(
            V1_0R42.Setup.TotalFocusingMethod.TotalFocusingMethodContextGroupSetups setup,
            AutomaticConvertHandler automaticConvert)
        {
            // A missing group stays missing, so callers get null rather than an empty R43 group.
            if (setup == null)
            {
                return null;
            }

            return new Setup.TotalFocusingMethod.TotalFocusingMethodContextGroupSetups()
            {
                Identifier = setup.Identifier,
                IndexOffset = setup.IndexOffset,
                ContextSetups = (List<Setup.TotalFocusingMethod.TotalFocusingMethodContextSetup>)automaticConvert(setup.ContextSetups, typeof(List<V1_0R42.Setup.TotalFocusingMethod.TotalFocusingMethodContextSetup>), typeof(List<V1_0R43.Setup.TotalFocusingMethod.TotalFocusingMethodContextSetup>)),
                ComputationZoneSetup = (Setup.TotalFocusingMethod.TotalFocusingMethodComputationZoneSetup)automaticConvert(setup.ComputationZoneSetup, typeof(V1_0R42.Setup.TotalFocusingMethod.TotalFocusingMethodComputationZoneSetup), typeof(V1_0R43.Setup.TotalFocusingMethod.TotalFocusingMethodComputationZoneSetup)),
                FullMatrixCaptureSettingsIdentifier = setup.FullMatrixCaptureSettingsIdentifier,
                FirstPulser = setup.FirstPulser,
                PulserAperture = setup.PulserAperture,
                FirstReceiver = setup.FirstReceiver,
                ReceiverAperture = setup.ReceiverAperture,
                RectificationType = (Setup.Enums.RectificationType)automaticConvert(setup.RectificationType, typeof(V1_0R42.Setup.Enums.RectificationType), typeof(V1_0R43.Setup.Enums.RectificationType)),
                WaveTypesInTransmission = (List<Setup.Enums.WaveType>)automaticConvert(setup.WaveTypesInTransmission, typeof(List<WaveType>), typeof(List<Setup.Enums.WaveType>)),
                WaveTypesInReception = (List<Setup.Enums.WaveType>)automaticConvert(setup.WaveTypesInReception, typeof(List<WaveType>), typeof(List<Setup.Enums.WaveType>)),
                InspectionTechnique = (Setup.Enums.TotalFocusingMethodInspectionTechnique)automaticConvert(setup.InspectionTechnique, typeof(TotalFocusingMethodInspectionTechnique), typeof(Setup.Enums.TotalFocusingMethodInspectionTechnique)),
                Gain = setup.Gain,
                HasAReferenceGain = setup.HasAReferenceGain,
                ReferenceGain = setup.ReferenceGain,
                SoftGain = setup.SoftGain,
                SoundVelocities = (List<Setup.SoundVelocitySetup>)automaticConvert(setup.SoundVelocities, typeof(List<V1_0R42.Setup.SoundVelocitySetup>), typeof(List<Setup.SoundVelocitySetup>)),
                ScattererAngle = setup.ScattererAngle,
                IsScattererDirectional = setup.IsScattererDirectional,
                ComplianceSetup = (Setup.ComplianceSetup)automaticConvert(setup.ComplianceSetup, typeof(V1_0R42.Setup.ComplianceSetup), typeof(Setup.ComplianceSetup)),
                ReferenceAmplitude = setup.ReferenceAmplitude,
                IsTcgCalibrated = setup.IsTcgCalibrated,
                UncalibratedArea = (Setup.TotalFocusingMethod.UncalibratedAreaSetup)automaticConvert(setup.UncalibratedArea, typeof(V1_0R42.Setup.TotalFocusingMethod.UncalibratedAreaSetup), typeof(Setup.TotalFocusingMethod.UncalibratedAreaSetup)),
                GateSetups = GetDefaultGateSetups(),
                DataSource = Setup.Enums.TfmDataSource.All
            };
        }

        /// <summary>
        /// Sectorial beam parameters are copied one to one, and FocusingDepthType is mapped by the
        /// callback. The two focus members that exist only in R43 are set to 0.0 explicitly. As in
        /// the other overloads, null input gives null output.
        /// </summary>
        public static Setup.FocalLaws.SectorialBeamFormationSetup Convert(SectorialBeamFormationSetup setup, AutomaticConvertHandler automaticConvert)
        {
            if (setup == null)
            {
                return null;
            }
            return new Setup.FocalLaws.SectorialBeamFormationSetup
            {
                FirstBeamRefractedAngle = setup.FirstBeamRefractedAngle,
                LastBeamRefractedAngle = setup.LastBeamRefractedAngle,
                BeamRefractedAngleStep = setup.BeamRefractedAngleStep,
                FirstElement = setup.FirstElement,
                ElementAperture = setup.ElementAperture,
                FocusDepth = setup.FocusDepth,
                SkewAngle = setup.SkewAngle,
                FocusingDepthType = (Setup.Enums.FocusingDepthType)automaticConvert(setup.FocusingDepthType, typeof(FocusingDepthType), typeof(Setup.Enums.FocusingDepthType)),
                FocusDistance = 0.0,
                FocusAngle = 0.0
            };
        }

       /// <summary>
       /// Builds a new list of two box gates, Id 1 and Id 2, with all other gate members at their
       /// defaults. Each call creates fresh objects, so groups converted by this class never share
       /// gate instances.
       /// </summary>
       private static List<Setup.TotalFocusingMethod.BoxGateSetup> GetDefaultGateSetups()
        {
            var gateStart = new Setup.TotalFocusingMethod.BoxGateSetup()
            {
                Id = 1,
            };

            var gateEnd = new Setup.TotalFocusingMethod.BoxGateSetup()
            {
                Id = 2,
            };

            // gateStart and gateEnd are only local names. The gates are told apart by Id, and the
            // list order puts Id 1 first.
            return new List<Setup.TotalFocusingMethod.BoxGateSetup>() { gateStart, gateEnd };
        }

        /// <summary>
        /// Converts a context group. Gains, A-scan start and range, wedge delay, velocity and the
        /// other scalars are copied, while enums, filter, context setups, the beam formation
        /// setups, calibration state, alarms and compliance go through automaticConvert. The result
        /// is then completed with sample information and focusing depths.
        /// </summary>
        public static Setup.ContextGroupSetup Convert(
            V1_0R42.Setup.ContextGroupSetup contextGroupSetup,
            AutomaticConvertHandler automaticConvert)
        {
            if (contextGroupSetup == null)
            {
                return null;
            }

            // res is kept in a local because two steps follow the initializer. First,
            // AscanSampleInformation is filled with fixed values, with the minimum chosen from the
            // source rectification: NoRectification gives -32768 and any other type gives 0, while
            // the maximum stays 32767. Then focusing depths are written into the converted context
            // setups.
            var res = new Setup.ContextGroupSetup
            {
                ID = contextGroupSetup.ID,
                Gain = contextGroupSetup.Gain,
                HasAReferenceGain = contextGroupSetup.HasAReferenceGain,
                ReferenceGain = contextGroupSetup.ReferenceGain,
                SoftGain = contextGroupSetup.SoftGain,
                AScanStart = contextGroupSetup.AScanStart,
                ProgrammedAScanStart = contextGroupSetup.ProgrammedAScanStart,
                AScanRange = contextGroupSetup.AScanRange,
                ProgrammedAScanRange = contextGroupSetup.ProgrammedAScanRange,
                AScanExtraRangeType = (Setup.Enums.AscanExtraRangeType)automaticConvert(contextGroupSetup.AScanExtraRangeType,
                    typeof(V1_0R42.Setup.Enums.AscanExtraRangeType), typeof(Setup.Enums.AscanExtraRangeType)),
                WedgeDelay = contextGroupSetup.WedgeDelay,
                SoundVelocity = contextGroupSetup.SoundVelocity,
                PulseWidth = contextGroupSetup.PulseWidth,
                RejectionLevel = contextGroupSetup.RejectionLevel,
                ReferenceAmplitude = contextGroupSetup.ReferenceAmplitude,
                AScanPointQuantity = contextGroupSetup.AScanPointQuantity,
                IsVideoFilterEnabled = contextGroupSetup.IsVideoFilterEnabled,
                AveragingFactor = contextGroupSetup.AveragingFactor,
                TransceiverMode = (Setup.Enums.TransceiverMode)automaticConvert(contextGroupSetup.TransceiverMode,
                    typeof(V1_0R42.Setup.Enums.TransceiverMode), typeof(Setup.Enums.TransceiverMode)),
                RectificationType = (Setup.Enums.RectificationType)automaticConvert(contextGroupSetup.RectificationType,
                    typeof(V1_0R42.Setup.Enums.RectificationType), typeof(Setup.Enums.RectificationType)),
                Filter = (Setup.FilterSetup)automaticConvert(contextGroupSetup.Filter,
                    typeof(V1_0R42.Setup.FilterSetup), typeof(Setup.FilterSetup)),
                WaveType = (Setup.Enums.WaveType)automaticConvert(contextGroupSetup.WaveType,
                    typeof(V1_0R42.Setup.Enums.WaveType), typeof(Setup.Enums.WaveType)),
                GroupTechnology = (Setup.Enums.Technology)automaticConvert(contextGroupSetup.GroupTechnology,
                    typeof(V1_0R42.Setup.Enums.Technology), typeof(Setup.Enums.Technology)),
                ConnectorIdentifier = contextGroupSetup.ConnectorIdentifier,
                ConnectorTechnology = (Setup.Enums.Technology)automaticConvert(contextGroupSetup.ConnectorTechnology,
                    typeof(V1_0R42.Setup.Enums.Technology), typeof(Setup.Enums.Technology)),
                ContextSetups = (List<Setup.ContextSetup>)automaticConvert(contextGroupSetup.ContextSetups,
                    typeof(List<V1_0R42.Setup.ContextSetup>), typeof(List<Setup.ContextSetup>)),
                ConventionalBeamSetup = (Setup.Conventional.ConventionalBeamSetup)automaticConvert(contextGroupSetup.ConventionalBeamSetup,
                    typeof(V1_0R42.Setup.Conventional.ConventionalBeamSetup), typeof(Setup.Conventional.ConventionalBeamSetup)),
                SectorialBeamSetup = (Setup.FocalLaws.SectorialBeamFormationSetup)automaticConvert(contextGroupSetup.SectorialBeamSetup,
                    typeof(V1_0R42.Setup.FocalLaws.SectorialBeamFormationSetup), typeof(Setup.FocalLaws.SectorialBeamFormationSetup)),
                LinearBeamSetup = (Setup.FocalLaws.LinearBeamFormationSetup)automaticConvert(contextGroupSetup.LinearBeamSetup,
                    typeof(V1_0R42.Setup.FocalLaws.LinearBeamFormationSetup), typeof(Setup.FocalLaws.LinearBeamFormationSetup)),
                CompoundBeamSetup = (Setup.FocalLaws.CompoundBeamFormationSetup)automaticConvert(contextGroupSetup.CompoundBeamSetup,
                    typeof(V1_0R42.Setup.FocalLaws.CompoundBeamFormationSetup), typeof(Setup.FocalLaws.CompoundBeamFormationSetup)),
                CustomBeamSetup = (Setup.FocalLaws.CustomBeamFormationSetup)automaticConvert(contextGroupSetup.CustomBeamSetup,
                    typeof(V1_0R42.Setup.FocalLaws.CustomBeamFormationSetup), typeof(Setup.FocalLaws.CustomBeamFormationSetup)),
                BeamFormationType = (Setup.Enums.BeamFormationType)automaticConvert(contextGroupSetup.BeamFormationType,
                    typeof(V1_0R42.Setup.Enums.BeamFormationType), typeof(Setup.Enums.BeamFormationType)),
                PulseWidthType = (Setup.Enums.PulseWidthType)automaticConvert(contextGroupSetup.PulseWidthType,
                    typeof(V1_0R42.Setup.Enums.PulseWidthType), typeof(Setup.Enums.PulseWidthType)),
                AScanSynchronization = contextGroupSetup.AScanSynchronization,
                CalibrationState = (Setup.Calibration.CalibrationStateSetup)automaticConvert(contextGroupSetup.CalibrationState,
                    typeof(V1_0R42.Setup.Calibration.CalibrationStateSetup), typeof(Setup.Calibration.CalibrationStateSetup)),
                Alarms = (List<Setup.Alarm.AlarmSetup>)automaticConvert(contextGroupSetup.Alarms,
                    typeof(List<V1_0R42.Setup.Alarm.AlarmSetup>), typeof(List<Setup.Alarm.AlarmSetup>)),
                IsAutoNumberOfPoints = contextGroupSetup.IsAutoNumberOfPoints,
                InspectionTechnique = (Setup.Enums.InspectionTechnique)automaticConvert(contextGroupSetup.InspectionTechnique,
                    typeof(V1_0R42.Setup.Enums.InspectionTechnique), typeof(Setup.Enums.InspectionTechnique)),
                SmoothingFilter = contextGroupSetup.SmoothingFilter,
                SizingType = (Setup.Enums.SizingType)automaticConvert(contextGroupSetup.SizingType,
                    typeof(V1_0R42.Setup.Enums.SizingType), typeof(Setup.Enums.SizingType)),
                ComplianceSetup = (Setup.ComplianceSetup)automaticConvert(contextGroupSetup.ComplianceSetup,
                   typeof(V1_0R42.Setup.ComplianceSetup), typeof(Setup.ComplianceSetup))
            };

            // Best effort to initialize with a valid value
            res.AscanSampleInformation = new Setup.AscanSampleInformation
            {
                AscanTimeResolution = 10e-9, // Using most probable values
                AscanAmplitudeSampleMax = 32767,
                AscanAmplitudeSampleMin = contextGroupSetup.RectificationType == V1_0R42.Setup.Enums.RectificationType.NoRectification ? -32768 : 0
            };

            // This step runs on the converted result, so the depth comes from the R43 beam setups
            // returned by automaticConvert and is written into the R43 context setups held by res.
            UpdateFocusDepth(res);
            return res;
        }

        /// <summary>
        /// Writes the same focusing depth into every context setup of the group: the beam focus
        /// depth divided by 1000, so a FocusDepth of 25 gives FocusingDepth 0.025. A null group or
        /// a null context list leaves everything unchanged, and an empty list does nothing.
        /// </summary>
        private static void UpdateFocusDepth(Setup.ContextGroupSetup groupSetup)
        {
            if (groupSetup == null) { return; }
            if (groupSetup.ContextSetups == null) { return; }

            foreach (var contextSetup in groupSetup.ContextSetups)
            {
                //Focus Depth is in meter
                contextSetup.FocusingDepth = GetBeamParameterFocusDepth(groupSetup)/1000;
            }
        }

        /// <summary>
        /// Takes the focus depth from the first non-null beam formation setup, in the order
        /// sectorial, compound, linear, custom. If a group holds both a sectorial and a linear
        /// setup, the sectorial depth wins. The conventional beam setup is never consulted, and a
        /// null group yields 0.0.
        /// </summary>
        private static double GetBeamParameterFocusDepth(Setup.ContextGroupSetup groupSetup)
        {
            if (groupSetup == null)
            {
                return 0.0;
            }

            if (groupSetup.SectorialBeamSetup != null)
            {
                return groupSetup.SectorialBeamSetup.FocusDepth;
            }
            
            if (groupSetup.CompoundBeamSetup != null)
            {
                return groupSetup.CompoundBeamSetup.FocusDepth;
            }

            if (groupSetup.LinearBeamSetup != null)
            {
                return groupSetup.LinearBeamSetup.FocusDepth;
            }

            if (groupSetup.CustomBeamSetup != null)
            {
                return groupSetup.CustomBeamSetup.FocusDepth;
            }
            
            // Returned when no beam formation setup exists, so every context setup of such a group
            // ends with FocusingDepth 0.
            return 0.0;
        }
    }
}
