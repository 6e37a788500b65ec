// Stand-in for the maker's native distance-gain-sizing calculator (DGSCLI.dll): the inputs, probe
// descriptions and results the calibration service exchanges with it, and the calibration itself.
// A single probe follows the far-field DGS relations of a disc (flat-bottom hole) against a back
// wall, with the near-field length N = D²f/(4c); a dual probe evaluates the curves it is given.
using System;
using System.Collections.Generic;
using System.Linq;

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

    /// <summary>
    /// Calibrates on one reference echo and draws the registration-level curve over the amplitude
    /// window. Levels are in dB against the probe's echo at zero distance (H0): at gain G a
    /// reflector of level L(z) at half path z shows 20·log10(A%) = G + K + L(z) − 2·α·z, and the
    /// reference echo fixes K.
    /// </summary>
    public sealed class DGSCalculator
    {
        /// <summary>
        /// Points of the returned curve, spread evenly over the amplitude window.
        /// </summary>
        private const int CurvePointCount = 100;

        public DGSResult Calibrate(DGSInput input, DGSSingleProbe probe, bool updateGain, double currentGainInDb)
        {
            // A rectangle acts as a disc of √1.3 times its longer side.
            double diameter = probe.Shape == ElementShape.ROUND
                ? probe.LengthInMeter
                : Math.Sqrt(1.3) * Math.Max(probe.LengthInMeter, probe.WidthInMeter);
            if (!(diameter > 0 && probe.Frequency > 0 && input.specimenVelocity > 0))
            {
                return Failed(input);
            }

            double wavelength = input.specimenVelocity / probe.Frequency;
            // N = D²/(4λ) = D²f/(4c).
            double nearField = diameter * diameter / (4 * wavelength);
            // The one-way wedge path (the delay is a round trip) as the specimen path it equals in
            // near-field lengths: l·c_wedge/c_specimen.
            double wedgeEquivalent = Math.Max(0, input.delayInSecond / 2 * input.wedgeVelocity * input.wedgeVelocity / input.specimenVelocity);

            Func<double, double> reference = z => SingleProbeLevel(input.reflectorType, input.reflectorDiameterInMeter,
                z + wedgeEquivalent, nearField, diameter);
            Func<double, double> registration = z => SingleProbeLevel(ReflectorType.FLAT_BOTTOM_HOLE, input.registrationLevel.ReflectorDiameterInMeter,
                z + wedgeEquivalent, nearField, diameter);
            return Calibrate(input, reference, registration, nearField, wedgeEquivalent,
                input.registrationLevel.ReflectorDiameterInMeter / diameter, updateGain, currentGainInDb);
        }

        public DGSResult Calibrate(DGSInput input, DGSDualProbe rearEcho, DGSDualProbe frontEcho, bool updateGain, double currentGainInDb)
        {
            if (!(frontEcho.Frequency > 0 && input.specimenVelocity > 0 && frontEcho.NearFieldInMeter > 0))
            {
                return Failed(input);
            }

            // The diameter of a single probe with the dual probe's near field: D = √(4λN).
            double diameter = Math.Sqrt(4 * input.specimenVelocity / frontEcho.Frequency * frontEcho.NearFieldInMeter);
            return Calibrate(input, z => DualProbeLevel(rearEcho, z), z => DualProbeLevel(frontEcho, z), frontEcho.NearFieldInMeter, 0,
                input.registrationLevel.ReflectorDiameterInMeter / diameter, updateGain, currentGainInDb);
        }

        private static DGSResult Calibrate(DGSInput input, Func<double, double> referenceLevel, Func<double, double> registrationLevel,
            double nearField, double wedgeEquivalent, double registrationRatio, bool updateGain, double currentGainInDb)
        {
            double echoHalfPath = input.echoPositionInSecond * input.specimenVelocity / 2;
            if (!(input.echoAmplitudeInPercent > 0 && echoHalfPath > 0 && input.registrationLevel.ReflectorDiameterInMeter > 0)
                || double.IsInfinity(referenceLevel(echoHalfPath)) || double.IsNaN(referenceLevel(echoHalfPath)))
            {
                return Failed(input);
            }

            double echoDb = 20 * Math.Log10(input.echoAmplitudeInPercent);
            // The echo came at the beam gain less ΔVk (the reference reflector's own correction),
            // through the calibration block's attenuation.
            double k = echoDb - (input.totalBeamGainInDb - input.deltaVkInDb) - referenceLevel(echoHalfPath)
                + 2 * input.calibrationBlockAttenuationInDbPerMeter * echoHalfPath;
            // The gain that shows a registration-level reflector at half path z as high as the echo.
            Func<double, double, double> gainFor = (z, attenuation) => echoDb - k - registrationLevel(z) + 2 * attenuation * z;

            double start = Math.Max(0, input.startAmplitudePositionInMeter);
            double stop = Math.Max(start, input.stopAmplitudePositionInMeter);
            var positions = Enumerable.Range(0, CurvePointCount).Select(i => start + (stop - start) * i / (CurvePointCount - 1)).ToList();

            // The sensitivity brings the curve's highest point in the window to the echo's height.
            double sensitivity = positions.Min(z => gainFor(z, input.specimenAttenuationInDbPerMeter));
            double calibrationBlockSensitivity = gainFor(Math.Max(0, nearField - wedgeEquivalent), input.calibrationBlockAttenuationInDbPerMeter);
            double sensitivityAtDepth = gainFor(echoHalfPath, input.specimenAttenuationInDbPerMeter);

            // The curve is drawn at the gain the group gets, the sensitivity plus the transfer
            // correction ΔV that the specimen's coupling takes back, or at the current gain when
            // it is kept.
            double gain = updateGain ? currentGainInDb : sensitivity + input.deltaVInDb;
            var amplitudes = positions.Select(z => Math.Pow(10, (gain + input.gainOffsetInDb + k + registrationLevel(z)
                - 2 * input.specimenAttenuationInDbPerMeter * z - input.deltaVInDb) / 20)).ToList();
            double peak = amplitudes.Max();
            var curve = new DGSCurve();
            for (int i = 0; i < positions.Count; i++)
            {
                // The factor that lifts the curve to its peak.
                curve.Points.Add(new DGSCurvePoint(positions[i], amplitudes[i], peak / amplitudes[i]));
            }

            var status = !updateGain && (gain > input.maximumGainInDb || gain < input.minimumGainInDb)
                ? DGSResultStatus.GainMaximumExceeded
                : DGSResultStatus.Succeeded;
            return new DGSResult(new DGSGain(gain, input.gainOffsetInDb), calibrationBlockSensitivity, registrationRatio, input.deltaVInDb,
                input.registrationLevel, sensitivityAtDepth, sensitivity, input.specimenAttenuationInDbPerMeter, nearField, wedgeEquivalent,
                curve, status);
        }

        /// <summary>
        /// Level of a reflector at distance s from the probe (wedge included), with A = s/N and
        /// q = 2·sin(π/(2A)) the on-axis pressure past the near field (held at its last maximum, 2,
        /// inside it). A disc of diameter d (G = d/D) gives G²·q², π²G²/A² in the far field; a large
        /// plane gives π/(2A) there, tending to 1 near the probe, so the disc is πd²/(2λs) times the
        /// plane; a side-drilled hole is √(d/(2s)) times the plane. The K1 and K2 blocks' arcs count
        /// as planes, ΔVk being their correction.
        /// </summary>
        private static double SingleProbeLevel(ReflectorType type, double reflectorDiameter, double distance, double nearField, double probeDiameter)
        {
            double a = distance / nearField;
            double plane = 1 / Math.Sqrt(1 + Math.Pow(2 * a / Math.PI, 2));
            switch (type)
            {
                case ReflectorType.FLAT_BOTTOM_HOLE:
                    double g = reflectorDiameter / probeDiameter;
                    double q = 2 * Math.Sin(Math.PI / (2 * Math.Max(a, 1)));
                    return 20 * Math.Log10(g * g * q * q);
                case ReflectorType.SIDE_DRILLED_HOLE:
                    return 20 * Math.Log10(plane / Math.Sqrt(1 + 2 * distance / reflectorDiameter));
                default:
                    return 20 * Math.Log10(plane);
            }
        }

        /// <summary>
        /// A dual probe's level: its polynomial (highest power first) of the base-10 logarithm of
        /// the half path in millimetres, the path held inside the curve's range.
        /// </summary>
        private static double DualProbeLevel(DGSDualProbe probe, double halfPath)
        {
            double x = Math.Log10(Math.Min(Math.Max(halfPath, probe.RangeStartInMeter), probe.RangeEndInMeter) * 1000);
            return probe.Coefficients.Aggregate(0.0, (sum, c) => sum * x + c);
        }

        private static DGSResult Failed(DGSInput input)
        {
            return new DGSResult(new DGSGain(0, 0), 0, 0, 0, input.registrationLevel, 0, 0, 0, 0, 0, new DGSCurve(), DGSResultStatus.ERROR);
        }
    }
}
