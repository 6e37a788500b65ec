/*
 * Builds the read-only numeric property that shows one reading value, choosing how it handles
 * units from the reading type. Fixed-unit readings keep one unit (millimetre, percent or none) and
 * use the definition's generic digit count. Position readings convert from metres or millimetres
 * into the global distance unit, with separate millimetre and inch digit counts. Gate position and
 * cursor readings take their units from the unit converters of the current group's A-scan window.
 * Every property gets the same wide boundary and a step of 1, and each builder is created with the
 * caller's notification lock inside a using block.
 */
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;
using BaseUtil.Net.Value.Presentation.Builder;
using System.Collections.Generic;
using BaseUtil.Net.Lock;
using Minoza.Model.Tool;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.Model.Reading
{
    internal class ReadingPropertyFactory
    {
        /// <summary>
        /// Used only for gate position and cursor readings, and read when Create runs. UpdateGroup
        /// changes it for later calls only; properties already built keep the converter they were
        /// given.
        /// </summary>
        private IInternalGroup _group;

        /// <summary>
        /// Lower and upper limit set on every reading property, whatever its unit.
        /// </summary>
        private const double SuperMin = -999999999999.0;
        private const double SuperMax = 999999999999.0;

        private const int DefaultIncrement = 1;
        /// <summary>
        /// A single step of 1, shared by every unit parameter added below.
        /// </summary>
        private static readonly List<double> Increments = new List<double> { DefaultIncrement };

        public ReadingPropertyFactory(IInternalGroup group)
        {
            _group = group;
        }

        /// <summary>
        /// Replaces the group used for later gate position and cursor readings. Neither this method
        /// nor the constructor checks for null, so a group must be set before Create meets one of
        /// those types.
        /// </summary>
        internal void UpdateGroup(IInternalGroup group)
        {
            _group = group;
        }

        /// <summary>
        /// Picks a builder by reading type, and any type not listed gets a unitless property. For
        /// example, Amplitude becomes a percent property. Y1 in a full matrix capture group becomes
        /// a position property in metres, while in any other group it uses the A-scan reading
        /// converter.
        /// </summary>
        internal NumericProperty<double> Create(ReadingType type, double value, ReadingDefinition definition, INotificationLock readingLock)
        {
            switch (type)
            {
                case ReadingType.CrossLeft:
                case ReadingType.CrossRight:
                case ReadingType.DefectDepthFromClosestPointOfCollectedTOFData:
                case ReadingType.DepthInWeld:
                case ReadingType.DigitizingOffsetFirstPoint:
                case ReadingType.DigitizingOffsetLastPoint:
                case ReadingType.Probablepositionofvolumetricdefectbyfilter:
                case ReadingType.MeasurementValueInWeld:
                case ReadingType.Length:
                case ReadingType.Expectedlength:
                case ReadingType.TrackedPropertyShear:
                case ReadingType.TrackedPropertyAttenuationLossCalPage:
                case ReadingType.CirclePositionBy6db:
                case ReadingType.CirclePositionByMax:
                case ReadingType.VolumeDefectLength:
                case ReadingType.NOT_Defined:
                    return CreateSimpleReadingProperty(value, definition, readingLock, UnitType.Millimeter);

                case ReadingType.Amplitude:
                case ReadingType.TofdAmplitude:
                case ReadingType.CrossHaz:
                case ReadingType.MeasurementPeakValue:
                case ReadingType.MeasurementHazValue:
                case ReadingType.TofdLevelHeight:
                case ReadingType.NOT_DefinedPercent:
                case ReadingType.LxandAxMeasurementFromBeamIndex:
                case ReadingType.AmplitudeAbsolute:
                    return CreateSimpleReadingProperty(value, definition, readingLock, UnitType.Percent);

                case ReadingType.RecordingPosition:
                case ReadingType.TimeInspectionElapsedTime:
                case ReadingType.TimeInspectionTime:
                case ReadingType.CircleXAx:
                case ReadingType.CircleXLx:
                case ReadingType.TimeOfFlightDiffraction:
                case ReadingType.Y1:
                case ReadingType.Y2:
                case ReadingType.GateIPosition:
                case ReadingType.EchoToEchoSourceA:
                case ReadingType.EchoToEchoSourceB:
                case ReadingType.PeakPosition:
                    return CreateGatePositionReadingProperty(value, definition, readingLock);

                case ReadingType.Thickness1:
                case ReadingType.Thickness2:
                case ReadingType.Soundpath1:
                case ReadingType.Soundpath2:
                case ReadingType.Velocity1Longitudinal:
                case ReadingType.Velocity2Longitudinal:
                case ReadingType.Txt:
                case ReadingType.TrackedPropertyWireDia:
                case ReadingType.PreciceChange:
                case ReadingType.Depth1:
                case ReadingType.Depth2:
                case ReadingType.DepthDifference:
                case ReadingType.ProbeIndexOffset:
                case ReadingType.CirclePositionBy12db:
                case ReadingType.CirclePositionBy20db:
                case ReadingType.Thickness:
                case ReadingType.SoundPath:
                case ReadingType.Depth:
                case ReadingType.Material_Path:
                case ReadingType.IW:
                case ReadingType.GatedLocation:
                case ReadingType.CScanX:
                case ReadingType.CScanY:
                case ReadingType.CScanZ:
                    // These readings are given in metres and converted to the user's current
                    // distance unit through SetUnit.
                    return CreatePositionReadingProperty(value, definition, readingLock, UnitType.Meter);

                // Cursor and gate level readings use the A-scan window's depth cursor converter
                // rather than its reading converter.
                case ReadingType.AscanCursorLevel:
                case ReadingType.GateIScanABGateLevelPercent:
                case ReadingType.GateIIScanABGateLevelPercent:
                    return CreateUltrasoundCursorReadingProperty(value, definition, readingLock);

                case ReadingType.X:
                case ReadingType.Y:
                case ReadingType.Z:
                case ReadingType.XY:
                case ReadingType.XZ:
                case ReadingType.YZ:
                case ReadingType.Sound:
                case ReadingType.Beam:
                case ReadingType.MeasurementFromBeamIndex:
                case ReadingType.IntersectionSoundpathFromBeamIndex:
                case ReadingType.AwsDac:
                case ReadingType.AwsNdl:
                case ReadingType.CirclePositionByMaxX:
                case ReadingType.CirclePositionByMaxZ:
                case ReadingType.BeamCenterPositionXvalue:
                case ReadingType.BeamCenterPositionZvalue:
                case ReadingType.BeamCenterPositionDepth:
                case ReadingType.CircleBeginDeflection:
                case ReadingType.CircleBeginSoundpath:
                case ReadingType.CircleEndDeflection:
                case ReadingType.CircleEndSoundpath:
                    return CreatePositionReadingProperty(value, definition, readingLock, UnitType.Millimeter);

                default:
                    return CreateSimpleReadingProperty(value, definition, readingLock, UnitType.None);
            }
        }

        private NumericProperty<double> CreateUltrasoundGatePositionReadingProperty(double value, ReadingDefinition definition, INotificationLock notificationLock)
        {
            // The converter comes from the current group, so the source and target units are
            // whatever that window holds when Create runs.
            var converter = GetUltrasoundUnitTypeSettings().ReadingUnitConverter;
            return CreateReadingPropertyWithUnitConverter(value, definition, notificationLock, converter);
        }

        private NumericProperty<double> CreateGatePositionReadingProperty(double value, ReadingDefinition definition, INotificationLock notificationLock)
        {
            // Full matrix capture readings are treated as metres and shown in the global distance
            // unit. Every other technology uses the A-scan window's reading converter.
            if (_group.GroupTechnology.Value == Technology.FullMatrixCaptureUltrasound)
            {
                return CreatePositionReadingProperty(value, definition, notificationLock, UnitType.Meter);
            }

            return CreateUltrasoundGatePositionReadingProperty(value, definition, notificationLock);
        }

        private NumericProperty<double> CreateUltrasoundCursorReadingProperty(double value, ReadingDefinition definition, INotificationLock notificationLock)
        {
            var converter = GetUltrasoundUnitTypeSettings().DepthCursorUnitConverter;
            return CreateReadingPropertyWithUnitConverter(value, definition, notificationLock, converter);
        }

        /// <summary>
        /// The given converter supplies both the source and target units and does the conversion
        /// itself. Digit counts are registered for millimetre, inch and microsecond, and
        /// microsecond reuses the millimetre count.
        /// </summary>
        private static NumericProperty<double> CreateReadingPropertyWithUnitConverter(double value, ReadingDefinition definition, INotificationLock notificationLock, IUnitConverter<double> unitConverter)
        {
            LocalNumericPropertyBuilder<double> nonReadOnly;
            using (BuilderUtils.CreateLocalNumericPropertyBuilder<double>(out nonReadOnly, notificationLock))
            {
                // Like the other builders these properties are read-only, but their unit follows
                // the A-scan window's converter rather than the global distance unit.
                return nonReadOnly.SetValue(value)
                                  .SetBoundary(SuperMin, SuperMax)
                                  .SetReadOnly(true)
                                  .SetColor(definition.Color)
                                  .SetUnit(unitConverter.SourceUnit, unitConverter.TargetUnit)
                                  .SetUnitConverter(unitConverter)
                                  .AddUnitParameters(UnitType.Millimeter, Increments, DefaultIncrement, (int)definition.DecimalDigitsMm)
                                  .AddUnitParameters(UnitType.Inch, Increments, DefaultIncrement, (int)definition.DecimalDigitsInch)
                                  .AddUnitParameters(UnitType.Microsecond, Increments, DefaultIncrement, (int)definition.DecimalDigitsMm)
                                  .BuildResult();
            }
        }

        /// <summary>
        /// Walks from the current group to the A-scan window of its ultrasound formation. It reads
        /// _group on each call, so it follows UpdateGroup.
        /// </summary>
        private IInternalUltrasoundUnitTypeSettings GetUltrasoundUnitTypeSettings()
        {
            return _group.InternalFormationSettings.GetInternalUltrasoundFormation().InternalAScanWindow.UltrasoundUnitTypeSettings;
        }

        /// <summary>
        /// Converts from unitType, which is metres or millimetres here, into the global distance
        /// unit read at build time. Only millimetre and inch get digit counts, each taken from its
        /// own field of the definition.
        /// </summary>
        private static NumericProperty<double> CreatePositionReadingProperty(double value, ReadingDefinition definition, INotificationLock readingLock, UnitType unitType)
        {
            LocalNumericPropertyBuilder<double> nonReadOnly;
            using (BuilderUtils.CreateLocalNumericPropertyBuilder<double>(out nonReadOnly, readingLock))
            {
                return nonReadOnly.SetValue(value)
                                  .SetBoundary(SuperMin, SuperMax)
                                  .SetUnit(unitType, Units.Instance.DistanceUnitType.ChoiceValue)
                                  .SetReadOnly(true)
                                  .SetColor(definition.Color)
                                  .AddUnitParameters(UnitType.Millimeter, Increments, DefaultIncrement, (int)definition.DecimalDigitsMm)
                                  .AddUnitParameters(UnitType.Inch, Increments, DefaultIncrement, (int)definition.DecimalDigitsInch)
                                  .BuildResult();
            }
        }

        /// <summary>
        /// Source and display unit are the same, so no conversion takes place. The digit count
        /// comes from the generic DecimalDigits and is registered for that one unit only,
        /// UnitType.None included for unlisted types.
        /// </summary>
        private static NumericProperty<double> CreateSimpleReadingProperty(double value, ReadingDefinition definition, INotificationLock readingLock, UnitType unitType)
        {
            LocalNumericPropertyBuilder<double> nonReadOnly;
            using (BuilderUtils.CreateLocalNumericPropertyBuilder<double>(out nonReadOnly, readingLock))
            {
                return nonReadOnly.SetValue(value)
                                  .SetBoundary(SuperMin, SuperMax)
                                  .SetUnit(unitType)
                                  .SetReadOnly(true)
                                  .SetColor(definition.Color)
                                  .AddUnitParameters(unitType, Increments, DefaultIncrement, (int)definition.DecimalDigits)
                                  .BuildResult();
            }
        }
    }
}
