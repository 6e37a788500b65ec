// Stand-in for the maker's native older focal law calculator (HFocalLawCalculatorCLI.dll): the
// calculation behind FocalLawCalculator.Calculator. For every law, the time of flight from each
// element of the aperture, through the wedge and across the flat wedge-part interface (the
// interface point found by Fermat's principle), to the focal point on the refracted ray; the
// element delays are the differences to the longest time. Lengths in meters, velocities in m/s,
// angles in degrees, times in seconds.
using System;
using System.Collections.Generic;
using static HFocalLawCalculatorCLI.FocalLawCalculator;

namespace HFocalLawCalculatorCLI
{
    internal static class FocalLawCalculation
    {
        internal static List<LawInformation> Calculate(InputInformations input)
        {
            var laws = new List<LawInformation>();
            switch (input.TypeOfLaw)
            {
                case ScanType.Sectorial:
                    foreach (double skew in Steps(input.SectorialInformations.SkewStartAngle, input.SectorialInformations.SkewEndAngle,
                                                  input.SectorialInformations.SkewAngleResolution))
                    {
                        foreach (double angle in Steps(input.StartAngle, input.SectorialInformations.EndAngle, input.SectorialInformations.AngleResolution))
                        {
                            laws.Add(CalculateLaw(input, input.FirstUsedElement, angle, skew));
                        }
                    }
                    break;
                case ScanType.Linear:
                    for (uint law = 0; law < input.LinearInformations.QuantityOfLaw; law++)
                    {
                        int firstElement = input.FirstUsedElement + (int)Math.Round(law * input.LinearInformations.ElementResolution);
                        laws.Add(CalculateLaw(input, firstElement, input.StartAngle, 0));
                    }
                    break;
                case ScanType.Compound:
                    // Every angle of the sector at every aperture position from the first to the
                    // last used element.
                    int lastFirstElement = input.CompoundInformations.LastUsedElement - input.ElementUsedQuantityPrimaryAxis + 1;
                    foreach (double angle in Steps(input.StartAngle, input.SectorialInformations.EndAngle, input.SectorialInformations.AngleResolution))
                    {
                        for (int firstElement = input.FirstUsedElement; firstElement <= lastFirstElement; firstElement++)
                        {
                            laws.Add(CalculateLaw(input, firstElement, angle, 0));
                        }
                    }
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(input), input.TypeOfLaw, "Unknown law type");
            }

            return laws;
        }

        /// <summary>
        /// From start to end by the resolution, both ends included; one value when they are equal
        /// or the resolution is not positive.
        /// </summary>
        private static IEnumerable<double> Steps(double start, double end, double resolution)
        {
            int count = resolution > 0 ? (int)Math.Floor(Math.Abs(end - start) / resolution + 1e-6) + 1 : 1;
            double step = end >= start ? resolution : -resolution;
            for (int i = 0; i < count; i++)
            {
                yield return start + i * step;
            }
        }

        private static LawInformation CalculateLaw(InputInformations input, int firstElement, double refractedAngle, double skew)
        {
            ProbeInformation probe = input.ProbeInformations;
            WedgeInformation wedge = input.WedgeInformations;
            int primaryQuantity = Math.Max(1, (int)probe.ElementQuantityOnPrimaryAxis);
            int secondaryQuantity = Math.Max(1, (int)probe.ElementQuantityOnSecondaryAxis);
            int usedPrimary = Math.Max(1, (int)input.ElementUsedQuantityPrimaryAxis);
            int usedSecondary = Math.Max(1, (int)input.ElementUsedQuantitySecondaryAxis);

            double partVelocity = input.MaterialInformations.Velocity;
            double wedgeVelocity = wedge.Velocity > 0 ? wedge.Velocity : partVelocity;
            if (partVelocity <= 0)
            {
                throw new ArgumentException("The material velocity must be positive.");
            }

            // The aperture: usedPrimary elements from the first one, on usedSecondary rows.
            var indexes = new List<int>();
            var positions = new List<double[]>();
            for (int row = 0; row < usedSecondary; row++)
            {
                for (int column = 0; column < usedPrimary; column++)
                {
                    int index = firstElement + row * primaryQuantity + column;
                    int primary = index % primaryQuantity;
                    int secondary = index / primaryQuantity;
                    if (secondary >= secondaryQuantity)
                    {
                        throw new ArgumentException($"The aperture from element {firstElement} leaves the probe.");
                    }

                    indexes.Add(index);
                    positions.Add(ElementPosition(probe, wedge, primary, secondary, primaryQuantity, secondaryQuantity));
                }
            }

            // The central ray: from the aperture center at the incident angle that Snell's law gives
            // for the refracted angle, to the exit point on the part surface.
            double[] center = new double[3];
            foreach (double[] position in positions)
            {
                for (int axis = 0; axis < 3; axis++)
                {
                    center[axis] += position[axis] / positions.Count;
                }
            }

            double refracted = refractedAngle * Math.PI / 180;
            double sinIncident = wedgeVelocity / partVelocity * Math.Sin(refracted);
            if (Math.Abs(sinIncident) > 1)
            {
                throw new ArgumentException($"The refracted angle {refractedAngle} is beyond the critical angle of the wedge.");
            }

            double incident = Math.Asin(sinIncident);
            double skewInProbe = skew * Math.PI / 180;
            double run = center[2] * Math.Tan(incident);
            double[] exit = { center[0] + run * Math.Cos(skewInProbe), center[1] + run * Math.Sin(skewInProbe), 0 };

            // The focal point on the refracted ray, at the true depth or at the sound path.
            double depth = input.StartDepth;
            double soundPath = input.FocusingDepthType == FocusingDepthType.TrueDepth && Math.Cos(refracted) > 1e-9
                ? depth / Math.Cos(refracted)
                : depth;
            double[] focus =
            {
                exit[0] + soundPath * Math.Sin(refracted) * Math.Cos(skewInProbe),
                exit[1] + soundPath * Math.Sin(refracted) * Math.Sin(skewInProbe),
                -soundPath * Math.Cos(refracted)
            };

            var times = new double[positions.Count];
            double longest = double.MinValue;
            for (int i = 0; i < positions.Count; i++)
            {
                times[i] = TimeOfFlight(positions[i], focus, wedgeVelocity, partVelocity);
                longest = Math.Max(longest, times[i]);
            }

            var law = new LawInformation
            {
                // Twice the time the beam spends in the wedge: it passes the exit point
                // soundPath / partVelocity before it reaches the focal point.
                Delay = 2 * Math.Max(0, longest - Math.Abs(soundPath) / partVelocity),
                PositionInformations = new LawPosition
                {
                    FocusingDepth = depth,
                    ProbeSkewAngle = probe.ProbeSkewAngle,
                    BeamSkewAngle = skew,
                    RefractedAngle = refractedAngle,
                    PrimaryOffset = exit[0],
                    SecondaryOffset = exit[1]
                }
            };

            for (int i = 0; i < positions.Count; i++)
            {
                double delay = longest - times[i];
                law.ElementsInformations.Add(new Elements
                {
                    Emitter = new ElementInformations { Index = (byte)indexes[i], Delay = delay, State = true },
                    Receiver = new ElementInformations { Index = (byte)indexes[i], Delay = delay, State = true }
                });
            }

            return law;
        }

        /// <summary>
        /// The center of an element: along the probe at its pitch from the first element (at the
        /// wedge's primary offset and height), tilted by the wedge angle; the last element comes
        /// first on a reversed probe. x forward along the wedge, y across it, z up from the part.
        /// </summary>
        private static double[] ElementPosition(ProbeInformation probe, WedgeInformation wedge, int primary, int secondary,
                                                int primaryQuantity, int secondaryQuantity)
        {
            int along = wedge.IsProbeReversed ? primaryQuantity - 1 - primary : primary;
            double distance = along * probe.SpacingOnPrimaryAxis;
            double tilt = wedge.Angle * Math.PI / 180;
            return new[]
            {
                wedge.PrimaryOffset + distance * Math.Cos(tilt),
                wedge.SecondaryOffset + (secondary - (secondaryQuantity - 1) / 2.0) * probe.SpacingOnSecondaryAxis,
                Math.Max(0, wedge.HeightOffset + distance * Math.Sin(tilt))
            };
        }

        /// <summary>
        /// The least time from an element above the part surface (z = 0) to a point in the part:
        /// the path crosses the surface in the vertical plane through both points, at the point
        /// where the derivative of the travel time vanishes (bisection).
        /// </summary>
        private static double TimeOfFlight(double[] element, double[] point, double wedgeVelocity, double partVelocity)
        {
            double horizontal = Math.Sqrt(Square(point[0] - element[0]) + Square(point[1] - element[1]));
            double height = element[2];
            double depth = -point[2];
            if (height <= 0)
            {
                return Math.Sqrt(Square(horizontal) + Square(depth)) / partVelocity;
            }

            double low = 0;
            double high = horizontal;
            for (int iteration = 0; iteration < 100 && high - low > 1e-13; iteration++)
            {
                double middle = (low + high) / 2;
                double slope = middle / (wedgeVelocity * Math.Sqrt(Square(middle) + Square(height)))
                               - (horizontal - middle) / (partVelocity * Math.Sqrt(Square(horizontal - middle) + Square(depth)) + 1e-300);
                if (slope > 0)
                {
                    high = middle;
                }
                else
                {
                    low = middle;
                }
            }

            double crossing = (low + high) / 2;
            return Math.Sqrt(Square(crossing) + Square(height)) / wedgeVelocity
                   + Math.Sqrt(Square(horizontal - crossing) + Square(depth)) / partVelocity;
        }

        private static double Square(double value) => value * value;
    }
}
