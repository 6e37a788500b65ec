// Stand-in for the maker's native distance-gain-sizing calculator (DGSCLI.dll): the inputs, probe
// descriptions and results the calibration service exchanges with it. The DGS physics itself
// (near-field and reflector curves, attenuation and transfer corrections) is not reproduced.
using System;
using System.Collections.Generic;

namespace DGSCLI
{
    public enum ReflectorType
    {
        FLAT_BOTTOM_HOLE,
        SIDE_DRILLED_HOLE,
        RECTANGULAR_REFLECTOR,
        DISK_SHAPED_REFLECTOR,
        SPHERICAL_DISK
    }

    public enum ElementShape
    {
        ROUND,
        RECTANGULAR
    }

    public enum DGSResultStatus
    {
        Succeeded,
        GainMaximumExceeded,
        ERROR
    }

    public sealed class DGSRegistrationLevel
    {
        public DGSRegistrationLevel(double reflectorDiameterInMeter)
        {
            ReflectorDiameterInMeter = reflectorDiameterInMeter;
        }

        public double ReflectorDiameterInMeter { get; }
    }

    public sealed class DGSGain
    {
        public DGSGain(double gainInDb, double gainOffsetInDb)
        {
            GainInDb = gainInDb;
            GainOffsetInDb = gainOffsetInDb;
        }

        public double GainInDb { get; }
        public double GainOffsetInDb { get; }
    }

    public sealed class DGSCurvePoint
    {
        public DGSCurvePoint(double positionInMeter, double amplitudeInPercent, double yCorrection)
        {
            PositionInMeter = positionInMeter;
            AmplitudeInPercent = amplitudeInPercent;
            YCorrection = yCorrection;
        }

        public double PositionInMeter { get; }
        public double AmplitudeInPercent { get; }
        public double YCorrection { get; }
    }

    public sealed class DGSCurve
    {
        public List<DGSCurvePoint> Points { get; } = new List<DGSCurvePoint>();
    }

    /// <summary>
    /// The calibration inputs, in the order the calibration service passes them.
    /// </summary>
    public sealed class DGSInput
    {
        public DGSInput(double deltaVkInDb, double maximumGainInDb, double minimumGainInDb, double deltaVInDb,
            double specimenVelocity, double wedgeVelocity, DGSRegistrationLevel registrationLevel,
            double calibrationBlockAttenuationInDbPerMeter, double specimenAttenuationInDbPerMeter, double totalBeamGainInDb,
            ReflectorType reflectorType, double reflectorDiameterInMeter, double echoAmplitudeInPercent,
            double echoPositionInSecond, double delayInSecond, double startAmplitudePositionInMeter,
            double stopAmplitudePositionInMeter, double gainOffsetInDb)
        {
            this.deltaVkInDb = deltaVkInDb;
            this.maximumGainInDb = maximumGainInDb;
            this.minimumGainInDb = minimumGainInDb;
            this.deltaVInDb = deltaVInDb;
            this.specimenVelocity = specimenVelocity;
            this.wedgeVelocity = wedgeVelocity;
            this.registrationLevel = registrationLevel;
            this.calibrationBlockAttenuationInDbPerMeter = calibrationBlockAttenuationInDbPerMeter;
            this.specimenAttenuationInDbPerMeter = specimenAttenuationInDbPerMeter;
            this.totalBeamGainInDb = totalBeamGainInDb;
            this.reflectorType = reflectorType;
            this.reflectorDiameterInMeter = reflectorDiameterInMeter;
            this.echoAmplitudeInPercent = echoAmplitudeInPercent;
            this.echoPositionInSecond = echoPositionInSecond;
            this.delayInSecond = delayInSecond;
            this.startAmplitudePositionInMeter = startAmplitudePositionInMeter;
            this.stopAmplitudePositionInMeter = stopAmplitudePositionInMeter;
            this.gainOffsetInDb = gainOffsetInDb;
        }

        public readonly double deltaVkInDb;
        public readonly double maximumGainInDb;
        public readonly double minimumGainInDb;
        public readonly double deltaVInDb;
        public readonly double specimenVelocity;
        public readonly double wedgeVelocity;
        public readonly DGSRegistrationLevel registrationLevel;
        public readonly double calibrationBlockAttenuationInDbPerMeter;
        public readonly double specimenAttenuationInDbPerMeter;
        public readonly double totalBeamGainInDb;
        public readonly ReflectorType reflectorType;
        public readonly double reflectorDiameterInMeter;
        public readonly double echoAmplitudeInPercent;
        public readonly double echoPositionInSecond;
        public readonly double delayInSecond;
        public readonly double startAmplitudePositionInMeter;
        public readonly double stopAmplitudePositionInMeter;
        public readonly double gainOffsetInDb;
    }

    /// <summary>
    /// A single-element probe (or a phased-array aperture seen as one element).
    /// </summary>
    public sealed class DGSSingleProbe
    {
        public DGSSingleProbe(ElementShape shape, double lengthInMeter, double widthInMeter, double frequency)
        {
            Shape = shape;
            LengthInMeter = lengthInMeter;
            WidthInMeter = widthInMeter;
            Frequency = frequency;
        }

        public ElementShape Shape { get; }
        public double LengthInMeter { get; }
        public double WidthInMeter { get; }
        public double Frequency { get; }
    }

    /// <summary>
    /// A dual (pitch-catch) probe: its curve is a polynomial of seven coefficients over a range.
    /// </summary>
    public sealed class DGSDualProbe
    {
        public DGSDualProbe(double frequency, double rangeStartInMeter, double rangeEndInMeter,
            double c0, double c1, double c2, double c3, double c4, double c5, double c6, double nearFieldInMeter)
        {
            Frequency = frequency;
            RangeStartInMeter = rangeStartInMeter;
            RangeEndInMeter = rangeEndInMeter;
            Coefficients = new[] { c0, c1, c2, c3, c4, c5, c6 };
            NearFieldInMeter = nearFieldInMeter;
        }

        public double Frequency { get; }
        public double RangeStartInMeter { get; }
        public double RangeEndInMeter { get; }
        public IReadOnlyList<double> Coefficients { get; }
        public double NearFieldInMeter { get; }
    }

    public sealed class DGSResult
    {
        public DGSResult(DGSGain gain, double calibrationBlockSensitivityAtNearFieldIndB, double effectiveRegistrationLevelRatio,
            double deltaVIndB, DGSRegistrationLevel registrationLevel, double sensitivityAtActualDepthOnSpecimenIndB,
            double sensitivityIndB, double specimenEffectiveAttenuationIndBPerMeter, double specimenNearFieldInMeter,
            double specimenWedgeEquivalentHalfPathInMeter, DGSCurve curve, DGSResultStatus status)
        {
            Gain = gain;
            CalibrationBlockSensitivityAtNearFieldIndB = calibrationBlockSensitivityAtNearFieldIndB;
            EffectiveRegistrationLevelRatio = effectiveRegistrationLevelRatio;
            DeltaVIndB = deltaVIndB;
            RegistrationLevel = registrationLevel;
            SensitivityAtActualDepthOnSpecimenIndB = sensitivityAtActualDepthOnSpecimenIndB;
            SensitivityIndB = sensitivityIndB;
            SpecimenEffectiveAttenuationIndBPerMeter = specimenEffectiveAttenuationIndBPerMeter;
            SpecimenNearFieldInMeter = specimenNearFieldInMeter;
            SpecimenWedgeEquivalentHalfPathInMeter = specimenWedgeEquivalentHalfPathInMeter;
            Curve = curve;
            Status = status;
        }

        public DGSGain Gain { get; }
        public double CalibrationBlockSensitivityAtNearFieldIndB { get; }
        public double EffectiveRegistrationLevelRatio { get; }
        public double DeltaVIndB { get; }
        public DGSRegistrationLevel RegistrationLevel { get; }
        public double SensitivityAtActualDepthOnSpecimenIndB { get; }
        public double SensitivityIndB { get; }
        public double SpecimenEffectiveAttenuationIndBPerMeter { get; }
        public double SpecimenNearFieldInMeter { get; }
        public double SpecimenWedgeEquivalentHalfPathInMeter { get; }
        public DGSCurve Curve { get; }
        public DGSResultStatus Status { get; set; }
    }

    public sealed class DGSCalculator
    {
        public DGSResult Calibrate(DGSInput input, DGSSingleProbe probe, bool updateGain, double currentGainInDb)
        {
            throw new NotSupportedException("computed by issue 21");
        }

        public DGSResult Calibrate(DGSInput input, DGSDualProbe rearEcho, DGSDualProbe frontEcho, bool updateGain, double currentGainInDb)
        {
            throw new NotSupportedException("computed by issue 21");
        }
    }
}
