/*
 * Converts conventional ultrasound probe and wedge definitions between the ProbeWedge.IO file
 * objects and the business objects, changing units on the way. Lengths are meters in the file and
 * millimeters in the model, and frequency is hertz in the file and megahertz in the model. Reading
 * calls Deserialize and then one of the two private GetConventionalProbe overloads, which build
 * the transducer and the wedge; writing goes the other way through GetProbe and GetWedge. A probe
 * file may hold an integrated wedge that stores only angle, delay, offsets and velocity, so on
 * reading its wedge angle, length, height and width are derived by the helpers further down. A
 * wedge-only file yields a probe with no pulser.
 */
using Minoza.BusinessCore.Conventional;
using Minoza.Model.UltrasoundTechnology;
using ProbeWedge.IO;
using BaseUtil.Net.Math;
using BaseUtil.Net.Unit;
using static System.Math;

namespace Minoza.Model.Probe.Persistence.Conventional
{
    public static class ConventionalProbeWedgeXmlFile
    {
        #region Constants

        internal const double DistanceResolution = 1E-06;
        /// <summary>
        /// Upper bound on an integrated wedge's primary offset once converted to millimeters;
        /// GetConventionalWedge clamps with Min, so a stored offset of 0 or any positive value
        /// becomes -0.000001 and the offset read back is always strictly negative.
        /// </summary>
        internal const double MaximumPrimaryOffset = -1 * DistanceResolution;
        /// <summary>
        /// Number of decimals kept for a standalone wedge file's delay on reading; for example a
        /// delay of 0.0000123456789 becomes 0.00001235.
        /// </summary>
        private const int WedgeDelayDigits = 8;
        #endregion


        public static BusinessCore.Conventional.ConventionalProbe ReadConventionalProbe(string filePath)
        {
            // The parsed object is mapped by the probe overload, which sets IsIntegratedWedge from
            // whether the file had an integrated wedge.
            var conventionalProbe = ProbeWedge.IO.ConventionalProbe.Deserialize(filePath);
            return GetConventionalProbe(conventionalProbe);
        }

        public static BusinessCore.Conventional.ConventionalProbe ReadConventionalWedge(string filePath)
        {
            // A wedge file has no transducer, so the result's Pulser is null and its configuration
            // is single element.
            var conventionalWedge = ProbeWedge.IO.ConventionalWedge.Deserialize(filePath);
            return GetConventionalProbe(conventionalWedge);
        }

        /// <summary>
        /// Builds the probe file object, converting millimeters to meters and megahertz to hertz,
        /// the inverse of the read path.
        /// </summary>
        public static ProbeWedge.IO.ConventionalProbe GetProbe(IConventionalProbe probe)
        {
            // Stays null unless the probe has a wedge flagged as integrated, so a separate wedge
            // is never written into the probe file.
            ConventionalIntegratedWedge integratedWedge = null;
            if (probe.Wedge != null && probe.IsIntegratedWedge)
            {
                // Any wave type other than Shear is written as longitudinal.
                var waveType = ProbeWedge.IO.WaveType.LongitudinalWave;
                if (probe.Wedge.WaveType == UltrasoundTechnology.WaveType.Shear)
                {
                    waveType = ProbeWedge.IO.WaveType.ShearWave;
                }

                integratedWedge = new ConventionalIntegratedWedge
                {
                    Model = probe.Wedge.Model,
                    Angle = probe.Wedge.Angle,
                    Delay = probe.Wedge.Delay,
                    PrimaryOffset = probe.Wedge.Offset.Primary.Convert(UnitType.Millimeter, UnitType.Meter),
                    SecondaryOffset = probe.Wedge.Offset.Secondary.Convert(UnitType.Millimeter, UnitType.Meter),
                    TertiaryOffset = probe.Wedge.Offset.Tertiary.Convert(UnitType.Millimeter, UnitType.Meter),
                    Velocity = probe.Wedge.Velocity,
                    WaveType = waveType
                };
            }

            // SerialNumber takes the user-defined identifier, and only InspectionFrequency is
            // written; ProbeFrequency is not.
            var transducer = probe.Pulser;
            var conventionalProbe = new ProbeWedge.IO.ConventionalProbe
            {
                Model = transducer.Model,
                Serie = transducer.Serie,
                SerialNumber = transducer.UserDefinedIdentifier,
                Frequency = transducer.InspectionFrequency.Convert(UnitType.Megahertz, UnitType.Hertz),
                IntegratedWedge = integratedWedge,
                ProbeType = probe.ProbeConfigurationType.ToIoType()
            };

            // Round geometry takes precedence when both elements are set, and the unused
            // dimensions are written as 0. If neither element is set, the element fields keep the
            // new object's defaults.
            if (transducer.RoundElement != null)
            {
                conventionalProbe.ElementDiameter = transducer.RoundElement.Diameter.Convert(UnitType.Millimeter, UnitType.Meter);
                conventionalProbe.ElementGeometry = ProbeWedge.IO.ElementGeometry.Round;
                conventionalProbe.ElementSide1Length = 0;
                conventionalProbe.ElementSide2Length = 0;
            }
            else if (transducer.RectangularElement != null)
            {
                conventionalProbe.ElementDiameter = 0;
                conventionalProbe.ElementGeometry = ProbeWedge.IO.ElementGeometry.Rectangular;
                conventionalProbe.ElementSide1Length = transducer.RectangularElement.Length.Convert(UnitType.Millimeter, UnitType.Meter);
                conventionalProbe.ElementSide2Length = transducer.RectangularElement.Width.Convert(UnitType.Millimeter, UnitType.Meter);
            }

            return conventionalProbe;
        }

        /// <summary>
        /// Builds a standalone wedge file object from probe.Wedge alone, with every length and
        /// offset converted from millimeters to meters.
        /// </summary>
        public static ProbeWedge.IO.ConventionalWedge GetWedge(IConventionalProbe probe)
        {
            var wedge = probe.Wedge;
            var waveType = ProbeWedge.IO.WaveType.LongitudinalWave;
            if (probe.Wedge.WaveType == UltrasoundTechnology.WaveType.Shear)
            {
                waveType = ProbeWedge.IO.WaveType.ShearWave;
            }

            return new ProbeWedge.IO.ConventionalWedge
            {
                Model = wedge.Model,
                Serie = wedge.Serie,
                SerialNumber = wedge.UserDefinedIdentifier,
                Angle = wedge.Angle,
                WedgeAngle = wedge.WedgeAngle,
                Delay = wedge.Delay,
                Width = wedge.Width.Convert(UnitType.Millimeter, UnitType.Meter),
                Height = wedge.Height.Convert(UnitType.Millimeter, UnitType.Meter),
                Length = wedge.Length.Convert(UnitType.Millimeter, UnitType.Meter),
                Inset = wedge.Inset.Convert(UnitType.Millimeter, UnitType.Meter),
                PrimaryOffset = wedge.Offset.Primary.Convert(UnitType.Millimeter, UnitType.Meter),
                SecondaryOffset = wedge.Offset.Secondary.Convert(UnitType.Millimeter, UnitType.Meter),
                TertiaryOffset = wedge.Offset.Tertiary.Convert(UnitType.Millimeter, UnitType.Meter),
                Velocity = wedge.Velocity,
                WaveType = waveType,
            };
        }

        /// <summary>
        /// Maps the file's transducer fields to a business transducer, turning meters into
        /// millimeters and hertz into megahertz, so 5,000,000 Hz becomes 5 MHz.
        /// </summary>
        private static ConventionalTransducer GetConventionalTransducer(ProbeWedge.IO.ConventionalProbe conventionalProbe)
        {
            ConventionalRectangularElement rectangularElement = null;
            ConventionalRoundElement roundElement = null;
            // Only one of the two element objects is created; for any other geometry both stay
            // null.
            if (conventionalProbe.ElementGeometry == ProbeWedge.IO.ElementGeometry.Round)
            {
                roundElement = new ConventionalRoundElement
                {
                    Diameter = conventionalProbe.ElementDiameter.Convert(UnitType.Meter, UnitType.Millimeter)
                };
            }
            else if (conventionalProbe.ElementGeometry == ProbeWedge.IO.ElementGeometry.Rectangular)
            {
                rectangularElement = new ConventionalRectangularElement
                {
                    Length = conventionalProbe.ElementSide1Length.Convert(UnitType.Meter, UnitType.Millimeter),
                    Width = conventionalProbe.ElementSide2Length.Convert(UnitType.Meter, UnitType.Millimeter)
                };
            }

            var transducer = new ConventionalTransducer
            {
                Model = conventionalProbe.Model,
                Serie = conventionalProbe.Serie,
                UserDefinedIdentifier = conventionalProbe.SerialNumber ?? "",
                InspectionFrequency = conventionalProbe.Frequency.Convert(UnitType.Hertz, UnitType.Megahertz),
                ProbeFrequency = conventionalProbe.Frequency.Convert(UnitType.Hertz,UnitType.Megahertz),
                RoundElement = roundElement,
                RectangularElement = rectangularElement
            };

            return transducer;
        }

        /// <summary>
        /// Rebuilds an integrated wedge's full geometry from the few values the file stores;
        /// returns null when there is no integrated wedge, and GetConventionalProbe passes that on
        /// as a probe without a wedge.
        /// </summary>
        private static BusinessCore.Conventional.ConventionalWedge GetConventionalWedge(ProbeWedge.IO.ConventionalProbe conventionalProbe)
        {
            if (conventionalProbe.IntegratedWedge == null)
            {
                return null;
            }

            var wedge = conventionalProbe.IntegratedWedge;
            var offset = new ConventionalWedgeOffset
            {
                Primary = Min(MaximumPrimaryOffset, wedge.PrimaryOffset.Convert(UnitType.Meter, UnitType.Millimeter)),
                Secondary = wedge.SecondaryOffset.Convert(UnitType.Meter, UnitType.Millimeter),
                Tertiary = wedge.TertiaryOffset.Convert(UnitType.Meter, UnitType.Millimeter),
            };

            var waveType = UltrasoundTechnology.WaveType.Longitudinal;
            if (wedge.WaveType == ProbeWedge.IO.WaveType.ShearWave)
            {
                waveType = UltrasoundTechnology.WaveType.Shear;
            }

            // The wedge angle is derived first because the height and length formula depends on
            // it.
            var wedgeAngle = GetWedgeAngle(waveType, wedge);

            // The element length is read in meters from the file and converted to millimeters,
            // as the helper expects.
            var elementLength = (conventionalProbe.ElementGeometry == ProbeWedge.IO.ElementGeometry.Round ? conventionalProbe.ElementDiameter : conventionalProbe.ElementSide1Length).Convert(UnitType.Meter, UnitType.Millimeter);

            double length;
            double height;
            // Inset is passed as 0, and the same 0 is stored as the wedge's Inset below, so the
            // derived length and height assume no inset.
            FindIntegratedWedgeHeightLength(wedgeAngle, offset.Primary, 0, wedge.Delay, wedge.Velocity, elementLength, out length, out height);

            // For a dual probe with zero angle and zero primary offset, the computed length is
            // doubled.
            if (IsCenteredAtZero(conventionalProbe))
            {
                length *= 2;
            }

            return new BusinessCore.Conventional.ConventionalWedge
            {
                Serie = conventionalProbe.Serie,
                Model = wedge.Model,               
                UserDefinedIdentifier = "",
                Angle = wedge.Angle,
                WedgeAngle = wedgeAngle,
                Delay = wedge.Delay,
                Height = height,
                Length = length,
                Width = GetWidth(conventionalProbe),
                Inset = 0,
                Offset = offset,
                WaveType = waveType,
                Velocity = wedge.Velocity,
            };
        }

        /// <summary>
        /// True only for a dual probe whose integrated wedge has an angle and a primary offset
        /// approximately 0; the check uses the raw file values, before the millimeter conversion
        /// and the clamping.
        /// </summary>
        private static bool IsCenteredAtZero(ProbeWedge.IO.ConventionalProbe conventionalProbe)
        {
            var wedge = conventionalProbe?.IntegratedWedge;
            if (wedge == null)
            {
                return false;
            }

            return conventionalProbe.ProbeType == ProbeWedge.IO.ConventionalProbeType.Dual
                && Comparison.AreApproximatelyEqual(0, wedge.Angle)
                && Comparison.AreApproximatelyEqual(0, wedge.PrimaryOffset);
        }

        /// <summary>
        /// Derives length and height from the sound path (delay times velocity, plus inset) tilted
        /// by the wedge angle, plus half of the element's projected size; the element length
        /// arrives in millimeters and is divided by 1000. With a 0° angle, cos 90° is 0 and sin 90°
        /// is 1, so length is -primaryOffset + le / 2 and height is delay * velocity.
        /// </summary>
        private static void FindIntegratedWedgeHeightLength(double wedgeAngle, double primaryOffset, double inset, double delay, double wedgeVelocity, double elementLengthInMm,
            out double wedgeLength, out double wedgeHeight)
        {
            var ang1 = AngleConversion.ConvertDegreesToRadians(wedgeAngle);
            // The caller passes a primary offset clamped below zero, so its negation adds a
            // positive amount to the length.
            var xe = -primaryOffset;
            var ang2 = AngleConversion.ConvertDegreesToRadians(90 - wedgeAngle);
            var ux = delay*wedgeVelocity;
            var lx = inset + ux;
            var le = elementLengthInMm/1000.0;
            var hwe = le*Cos(ang1);
            var hhe = le*Sin(ang1);
            var wwe = lx*Cos(ang2);
            var hwe2 = lx*Sin(ang2);
            wedgeLength = xe + wwe + (hwe/2);
            wedgeHeight = hwe2 + hhe/2;
        }

        /// <summary>
        /// Width is the larger element dimension plus 0.02 m, in millimeters, rounded to 4
        /// decimals; a 0.01 m round element gives 0.03 m, so 30 mm.
        /// </summary>
        private static double GetWidth(ProbeWedge.IO.ConventionalProbe conventionalProbe)
        {
            return Round((0.02 + Max(conventionalProbe.ElementDiameter, conventionalProbe.ElementSide2Length)).Convert(UnitType.Meter, UnitType.Millimeter), 4);
        }

        /// <summary>
        /// Derives the wedge angle from the refracted angle with Snell's law, dividing by the fixed
        /// velocity 5890 for longitudinal or 3240 for shear, and rounds to one decimal. A shear
        /// wedge with velocity 2337 and angle 45 gives 2337 × 0.7071 / 3240 ≈ 0.51, and asin of
        /// that is about 30.7°. When the ratio exceeds 1, Math.Asin returns NaN and so does the
        /// result.
        /// </summary>
        private static double GetWedgeAngle(UltrasoundTechnology.WaveType waveType, ProbeWedge.IO.ConventionalIntegratedWedge wedge)
        {
            return Round(waveType == UltrasoundTechnology.WaveType.Longitudinal
                    ? Asin(wedge.Velocity * Sin(((wedge.Angle * PI) / 180)) / 5890) * 180 / PI
                    : Asin(wedge.Velocity * Sin(((wedge.Angle * PI) / 180)) / 3240) * 180 / PI
                , 1);
        }

        /// <summary>
        /// Combines the transducer and the optional integrated wedge; an unknown probe type throws
        /// from ToBusinessType and stops the read.
        /// </summary>
        private static BusinessCore.Conventional.ConventionalProbe GetConventionalProbe(ProbeWedge.IO.ConventionalProbe conventionalProbe)
        {
            var pulser = GetConventionalTransducer(conventionalProbe);
            return new BusinessCore.Conventional.ConventionalProbe
            {
                Pulser = pulser,
                Wedge = GetConventionalWedge(conventionalProbe),
                ProbeConfigurationType = conventionalProbe.ProbeType.ToBusinessType(),
                IsIntegratedWedge = conventionalProbe.IntegratedWedge != null
            };
        }

        /// <summary>
        /// Builds a probe that holds only the wedge from a standalone wedge file; unlike the
        /// integrated case, every geometry value comes from the file and the primary offset is not
        /// clamped.
        /// </summary>
        private static BusinessCore.Conventional.ConventionalProbe GetConventionalProbe(ProbeWedge.IO.ConventionalWedge conventionalWedge)
        {
            var offset = new ConventionalWedgeOffset
            {
                Primary = conventionalWedge.PrimaryOffset.Convert(UnitType.Meter, UnitType.Millimeter),
                Secondary = conventionalWedge.SecondaryOffset.Convert(UnitType.Meter, UnitType.Millimeter),
                Tertiary = conventionalWedge.TertiaryOffset.Convert(UnitType.Meter, UnitType.Millimeter),
            };

            var waveType = UltrasoundTechnology.WaveType.Longitudinal;
            if (conventionalWedge.WaveType == ProbeWedge.IO.WaveType.ShearWave)
            {
                waveType = UltrasoundTechnology.WaveType.Shear;
            }

            var wedge = new BusinessCore.Conventional.ConventionalWedge
            {
                UserDefinedIdentifier = conventionalWedge.SerialNumber ?? "",
                Serie = conventionalWedge.Serie,
                Model = conventionalWedge.Model,
                Angle = conventionalWedge.Angle,
                WedgeAngle = conventionalWedge.WedgeAngle,
                Delay = Round(conventionalWedge.Delay, WedgeDelayDigits),
                Width = conventionalWedge.Width.Convert(UnitType.Meter, UnitType.Millimeter),
                Height = conventionalWedge.Height.Convert(UnitType.Meter, UnitType.Millimeter),
                Length = conventionalWedge.Length.Convert(UnitType.Meter, UnitType.Millimeter),
                Inset = conventionalWedge.Inset.Convert(UnitType.Meter, UnitType.Millimeter),
                Offset = offset,
                WaveType = waveType,
                Velocity = conventionalWedge.Velocity,
            };

            // IsIntegratedWedge is not set here, so it keeps the probe's default.
            return new BusinessCore.Conventional.ConventionalProbe
            {
                Pulser = null,
                Wedge = wedge,
                ProbeConfigurationType = ProbeConfigurationType.SingleElement
            };
        }

        /// <summary>
        /// Contact maps to single element and Dual to dual element; any other value throws.
        /// </summary>
        private static ProbeConfigurationType ToBusinessType(this ProbeWedge.IO.ConventionalProbeType type)
        {
            switch (type)
            {
                case ProbeWedge.IO.ConventionalProbeType.Contact:
                    return ProbeConfigurationType.SingleElement;
                case ProbeWedge.IO.ConventionalProbeType.Dual:
                    return ProbeConfigurationType.DualElement;
                default:
                    throw new System.Exception("Unknown conventional probe type");
            }
        }

        /// <summary>
        /// Inverse of ToBusinessType; any configuration other than single or dual element throws,
        /// so GetProbe fails for it.
        /// </summary>
        private static ProbeWedge.IO.ConventionalProbeType ToIoType(this ProbeConfigurationType type)
        {
            switch (type)
            {
                case ProbeConfigurationType.SingleElement:
                    return ProbeWedge.IO.ConventionalProbeType.Contact;
                case ProbeConfigurationType.DualElement:
                    return ProbeWedge.IO.ConventionalProbeType.Dual;
                default:
                    throw new System.Exception("Unknown conventional probe type");
            }
        }
    }
}
