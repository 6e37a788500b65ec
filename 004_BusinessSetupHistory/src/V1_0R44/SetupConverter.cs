/*
 * Converts setup objects of the V1_0R43 schema into their V1_0R44 counterparts, one static Convert
 * overload per type. Each overload returns null for a null source, copies plain numeric, boolean
 * and string fields directly, and sends every nested object, list or enum to the caller's
 * automaticConvert delegate with the source and target types, casting the result to the V44 type.
 * The delegate is the only shared collaborator; the class keeps no state, so overloads can be
 * called in any order. Only two fields take new values: the wedge calibration profile is built
 * fresh, and a zero probe skew angle becomes 90 degrees.
 */
using static Minoza.SetupHistoryConverter.ReflectionConverter;
using BusinessSetupHistory.V1_0R44.Setup;
using BusinessSetupHistory.V1_0R44.Setup.PhasedArray;
using BusinessSetupHistory.V1_0R44.Setup.Calibration;
using BusinessSetupHistory.V1_0R44.Setup.Conventional;
using BusinessSetupHistory.V1_0R44.Setup.FocalLaws;
using System.Collections.Generic;
using BusinessSetupHistory.V1_0R44.Setup.Enums;

using V43 = BusinessSetupHistory.V1_0R43;
using V44 = BusinessSetupHistory.V1_0R44;

namespace BusinessSetupHistory.V1_0R44
{
    /// <summary>
    /// The class is stateless. Each overload receives the handler so that nested V43 values are
    /// converted by the same caller-supplied routine that reached this overload.
    /// </summary>
    internal static class SetupConverter
    {
        #region PhasedArray
        /// <summary>
        /// Builds a V44 wedge from a V43 wedge. The calibration profile is never read from the
        /// source.
        /// </summary>
        public static PhasedArrayWedgeSetup Convert(V43.Setup.PhasedArray.PhasedArrayWedgeSetup setup, AutomaticConvertHandler automaticConvert)
        {
            // Null in gives null out, so an absent wedge stays absent instead of becoming a
            // default object.
            if (setup == null)
                return null;

            // Offset goes through the handler and is cast back, so the handler must return a V44
            // PhasedArrayWedgeOffsetSetup or null. CalibrationProfile is always marked not
            // profiled, with nominal wedge angle, nominal tertiary offset and wedge diameter set
            // to 0.0.
            var newSetup = new PhasedArrayWedgeSetup
                {
                    Angle = setup.Angle,
                    Height = setup.Height,
                    Length = setup.Length,
                    Model = setup.Model,
                    PocketDepth = setup.PocketDepth,
                    SerialNumber = setup.SerialNumber,
                    Serie = setup.Serie,
                    Velocity = setup.Velocity,
                    Width = setup.Width,
                    Offset = (PhasedArrayWedgeOffsetSetup)automaticConvert(setup.Offset, typeof (V43.Setup.PhasedArray.PhasedArrayWedgeOffsetSetup), typeof (V44.Setup.PhasedArray.PhasedArrayWedgeOffsetSetup)),
                    CalibrationProfile = new PhasedArrayWedgeCalibrationProfileSetup
                        {
                            IsProfiled = false,
                            NominalWedgeAngle = 0.0,
                            NominalTertiaryOffset = 0.0,
                            WedgeDiameter = 0.0
                        }
                };

            // The returned object shares no reference with the source except the string fields and
            // whatever the handler returned.
            return newSetup;
        }
        #endregion

        /// <summary>
        /// Converts probe positioning field by field. Every field is a direct copy except
        /// SkewAngle.
        /// </summary>
        public static ProbePositioningSetup Convert(V43.Setup.ProbePositioningSetup setup, AutomaticConvertHandler automaticConvert)
        {
            // A null source yields null, so callers can pass optional values without checking
            // first.
            if (setup == null)
                return null;

            // SkewAngle uses an exact comparison with 0.0: a source skew of 0 becomes 90.0, 45
            // stays 45, and a tiny nonzero value such as 1e-12 is kept unchanged.
            var newSetup = new ProbePositioningSetup
            {
                ConnectorIdentifier = setup.ConnectorIdentifier,
                IndexOffset = setup.IndexOffset,
                IsReceiver = setup.IsReceiver,
                ScanOffset = setup.ScanOffset,
                SkewAngle = setup.SkewAngle == 0.0 ? 90.0 : setup.SkewAngle
            };

            // The new object is independent of the source because all copied fields are value
            // types.
            return newSetup;
        }

        /// <summary>
        /// Converts a whole context group. Scalar measurement values are copied as is, and
        /// everything typed by the schema goes through automaticConvert.
        /// </summary>
        public static ContextGroupSetup Convert(V43.Setup.ContextGroupSetup setup, AutomaticConvertHandler automaticConvert)
        {
            // A null group converts to null, so a null entry handed over by the handler stays
            // null.
            if (setup == null)
                return null;

            // Enums also pass through the handler with their V43 and V44 enum types, because they
            // belong to different schema namespaces. ContextSetups is passed as a whole list type
            // pair, so converting its elements is left to the handler. Filter's default new
            // FilterSetup() is replaced by the handler's result. Beam setups and
            // AscanSampleInformation may come back null, which V44 equality accepts when both
            // sides are null.
            var newSetup = new ContextGroupSetup
                {
                    AScanExtraRangeType = (AscanExtraRangeType)automaticConvert(setup.AScanExtraRangeType, typeof (V43.Setup.Enums.AscanExtraRangeType), typeof (V44.Setup.Enums.AscanExtraRangeType)),
                    AScanPointQuantity = setup.AScanPointQuantity,
                    AScanRange = setup.AScanRange,
                    AscanSampleInformation = (AscanSampleInformation)automaticConvert(setup.AscanSampleInformation, typeof (V43.Setup.AscanSampleInformation), typeof (V44.Setup.AscanSampleInformation)),
                    AScanStart = setup.AScanStart,
                    AScanSynchronization = setup.AScanSynchronization,
                    AveragingFactor = setup.AveragingFactor,
                    BeamFormationType = (BeamFormationType)automaticConvert(setup.BeamFormationType, typeof (V43.Setup.Enums.BeamFormationType), typeof (V44.Setup.Enums.BeamFormationType)),
                    CalibrationState = (CalibrationStateSetup)automaticConvert(setup.CalibrationState, typeof (V43.Setup.Calibration.CalibrationStateSetup), typeof (V44.Setup.Calibration.CalibrationStateSetup)),
                    ComplianceSetup = (Setup.ComplianceSetup)automaticConvert(setup.ComplianceSetup, typeof (V43.Setup.ComplianceSetup), typeof (V44.Setup.ComplianceSetup)),
                    CompoundBeamSetup = (CompoundBeamFormationSetup)automaticConvert(setup.CompoundBeamSetup, typeof (V43.Setup.FocalLaws.CompoundBeamFormationSetup), typeof (V44.Setup.FocalLaws.CompoundBeamFormationSetup)),
                    ConnectorIdentifier = setup.ConnectorIdentifier,
                    ConnectorTechnology = (Technology)automaticConvert(setup.ConnectorTechnology, typeof (V43.Setup.Enums.Technology), typeof (V44.Setup.Enums.Technology)),
                    ContextSetups = (List<ContextSetup>)automaticConvert(setup.ContextSetups, typeof (List<V43.Setup.ContextSetup>), typeof (List<V44.Setup.ContextSetup>)),
                    ConventionalBeamSetup = (ConventionalBeamSetup)automaticConvert(setup.ConventionalBeamSetup, typeof (V43.Setup.Conventional.ConventionalBeamSetup), typeof (V44.Setup.Conventional.ConventionalBeamSetup)),
                    CustomBeamSetup = (CustomBeamFormationSetup)automaticConvert(setup.CustomBeamSetup, typeof (V43.Setup.FocalLaws.CustomBeamFormationSetup), typeof (V44.Setup.FocalLaws.CustomBeamFormationSetup)),
                    Filter = (FilterSetup)automaticConvert(setup.Filter, typeof (V43.Setup.FilterSetup), typeof (V44.Setup.FilterSetup)),
                    Gain = setup.Gain,
                    GroupTechnology = (Technology)automaticConvert(setup.GroupTechnology, typeof (V43.Setup.Enums.Technology), typeof (V44.Setup.Enums.Technology)),
                    HasAReferenceGain = setup.HasAReferenceGain, 
                    ID = setup.ID,
                    InspectionTechnique = (InspectionTechnique)automaticConvert(setup.InspectionTechnique, typeof (V43.Setup.Enums.InspectionTechnique), typeof (V44.Setup.Enums.InspectionTechnique)),
                    IsAutoNumberOfPoints = setup.IsAutoNumberOfPoints,
                    IsVideoFilterEnabled = setup.IsVideoFilterEnabled,
                    LinearBeamSetup = (LinearBeamFormationSetup)automaticConvert(setup.LinearBeamSetup, typeof (V43.Setup.FocalLaws.LinearBeamFormationSetup), typeof (V44.Setup.FocalLaws.LinearBeamFormationSetup)),
                    ProgrammedAScanRange = setup.ProgrammedAScanRange,
                    ProgrammedAScanStart = setup.ProgrammedAScanStart,
                    PulseWidth = setup.PulseWidth,
                    PulseWidthType = (PulseWidthType)automaticConvert(setup.PulseWidthType, typeof (V43.Setup.Enums.PulseWidthType), typeof (V44.Setup.Enums.PulseWidthType)),
                    RectificationType = (RectificationType)automaticConvert(setup.RectificationType, typeof (V43.Setup.Enums.RectificationType), typeof (V44.Setup.Enums.RectificationType)),
                    ReferenceAmplitude = setup.ReferenceAmplitude,
                    ReferenceGain = setup.ReferenceGain,
                    RejectionLevel = setup.RejectionLevel,
                    SectorialBeamSetup = (SectorialBeamFormationSetup)automaticConvert(setup.SectorialBeamSetup, typeof (V43.Setup.FocalLaws.SectorialBeamFormationSetup), typeof (V44.Setup.FocalLaws.SectorialBeamFormationSetup)),
                    SizingType = (SizingType)automaticConvert(setup.SizingType, typeof (V43.Setup.Enums.SizingType), typeof (V44.Setup.Enums.SizingType)),
                    SmoothingFilter = setup.SmoothingFilter,
                    SoftGain = setup.SoftGain,
                    SoundVelocity = setup.SoundVelocity,
                    TransceiverMode = (TransceiverMode)automaticConvert(setup.TransceiverMode, typeof (V43.Setup.Enums.TransceiverMode), typeof (V44.Setup.Enums.TransceiverMode)),
                    WaveType = (WaveType)automaticConvert(setup.WaveType, typeof (V43.Setup.Enums.WaveType), typeof (V44.Setup.Enums.WaveType)),
                    WedgeDelay = setup.WedgeDelay,
                };

            // The returned group's ID is unchanged, so IDs still start at 1 if the source's did.
            return newSetup;
        }
    }
} 
