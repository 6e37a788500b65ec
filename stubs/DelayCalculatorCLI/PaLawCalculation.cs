// Stand-in for the maker's native delay calculator (DelayCalculatorCLI.dll): the phased array laws
// behind PaDelayCalculatorFacade.CalculateDelays. For every law, the central ray leaves the center
// of the aperture at the incident angle that Snell's law gives for the refracted angle and meets
// the part at the exit point; the focal point lies on the refracted ray at the focal depth, sound
// path or projection plane of the formation; the element delays are the differences of each
// element's time of flight (RayPath) to the longest one.
using System;
using System.Collections.Generic;

namespace DelayCalculatorCLI
{
    internal static class PaLawCalculation
    {
        internal static List<LawInformation> Calculate(PaSetup setup, PaFormation formation, RayInformation ray, List<ValidationError> errors)
        {
            if (setup == null || formation == null)
            {
                errors.Add(ValidationError.GeneralError);
                throw new InvalidOperationException("The calculator has no setup or no formation.");
            }

            var laws = new List<LawInformation>();
            FormationDetails details = formation.FormationDetails ?? new FormationDetails();
            if (details.SectorialFormation != null)
            {
                SectorialFormation sectorial = details.SectorialFormation;
                foreach (double skew in Steps(sectorial.SkewStartAngle, sectorial.SkewEndAngle, sectorial.SkewAngleResolution))
                {
                    foreach (double angle in Steps(formation.StartAngle, sectorial.EndAngle, sectorial.AngleResolution))
                    {
                        laws.Add(CalculateLaw(setup, formation, ray, formation.FirstUsedElementId, angle, skew, errors));
                    }
                }
            }
            else if (details.LinearFormation != null)
            {
                for (uint law = 0; law < details.LinearFormation.QuantityOfLaw; law++)
                {
                    int firstElement = formation.FirstUsedElementId + (int)Math.Round(law * details.LinearFormation.ElementResolution);
                    laws.Add(CalculateLaw(setup, formation, ray, firstElement, formation.StartAngle, 0, errors));
                }
            }
            else if (details.CompoundFormation != null)
            {
                // The compound formation carries no angles of its own: its laws are those of the
                // start angle at every aperture position up to the last used element.
                int lastFirstElement = details.CompoundFormation.LastUsedElement - formation.ElementUsedQuantityPrimaryAxis + 1;
                for (int firstElement = formation.FirstUsedElementId; firstElement <= lastFirstElement; firstElement++)
                {
                    laws.Add(CalculateLaw(setup, formation, ray, firstElement, formation.StartAngle, 0, errors));
                }
            }
            else
            {
                errors.Add(ValidationError.FormationError);
                throw new InvalidOperationException("The formation has no sectorial, linear or compound details.");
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

        private static LawInformation CalculateLaw(PaSetup setup, PaFormation formation, RayInformation ray, int firstElement,
                                                   double refractedAngle, double skew, List<ValidationError> errors)
        {
            ProbeInformation probe = setup.ProbeInformations;
            int primaryQuantity = Math.Max(1, (int)probe.ElementQuantityOnPrimaryAxis);
            int secondaryQuantity = Math.Max(1, (int)probe.ElementQuantityOnSecondaryAxis);
            int usedPrimary = Math.Max(1, (int)formation.ElementUsedQuantityPrimaryAxis);
            int usedSecondary = Math.Max(1, (int)formation.ElementUsedQuantitySecondaryAxis);

            // The wedge leg (if any) and the part leg of the refracted beam.
            RayPath.GetLegs(setup, ray, out List<double> velocities, out _);
            bool hasWedge = RayPath.HasWedge(setup.WedgeInformations);
            double partVelocity = velocities[velocities.Count - 1];
            double wedgeVelocity = hasWedge ? velocities[0] : partVelocity;
            var legVelocities = new List<double> { wedgeVelocity, partVelocity };
            var surface = new List<double> { 0 };

            var indexes = new List<int>();
            var positions = new List<double[]>();
            for (int row = 0; row < usedSecondary; row++)
            {
                for (int column = 0; column < usedPrimary; column++)
                {
                    int index = firstElement + row * primaryQuantity + column;
                    if (index / primaryQuantity >= secondaryQuantity)
                    {
                        errors.Add(ValidationError.FormationError);
                        throw new InvalidOperationException($"The aperture from element {firstElement} leaves the probe.");
                    }

                    indexes.Add(index);
                    positions.Add(RayPath.ElementPosition(setup, index % primaryQuantity, index / primaryQuantity));
                }
            }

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
                errors.Add(ValidationError.OutOfBoundsConstraintError);
                throw new InvalidOperationException($"The refracted angle {refractedAngle} is beyond the critical angle of the wedge.");
            }

            double skewInProbe = skew * Math.PI / 180;
            double run = center[2] * Math.Tan(Math.Asin(sinIncident));
            double[] exit = { center[0] + run * Math.Cos(skewInProbe), center[1] + run * Math.Sin(skewInProbe), 0 };
            double[] direction =
            {
                Math.Sin(refracted) * Math.Cos(skewInProbe),
                Math.Sin(refracted) * Math.Sin(skewInProbe),
                -Math.Cos(refracted)
            };

            double soundPath = SoundPath(formation, exit, direction, errors);
            double[] focus = { exit[0] + soundPath * direction[0], exit[1] + soundPath * direction[1], soundPath * direction[2] };

            var times = new double[positions.Count];
            double longest = double.MinValue;
            for (int i = 0; i < positions.Count; i++)
            {
                times[i] = RayPath.TimeOfFlight(positions[i], focus, surface, legVelocities);
                longest = Math.Max(longest, times[i]);
            }

            var law = new LawInformation
            {
                // Twice the time the beam spends in the wedge: it leaves the exit point
                // soundPath / partVelocity before it reaches the focal point.
                BeamDelay = 2 * Math.Max(0, longest - soundPath / partVelocity),
                PositionInformations = new LawPosition
                {
                    FocusingDepth = formation.StartDepth,
                    ProbeSkewAngle = probe.ProbeSkewAngle,
                    BeamSkewAngle = skew,
                    RefractedAngle = refractedAngle,
                    PrimaryOffset = exit[0],
                    SecondaryOffset = exit[1],
                    FocusingPointInSpecimenX = focus[0],
                    FocusingPointInSpecimenY = focus[1],
                    FocusingPointInSpecimenZ = -focus[2]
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
        /// The distance from the exit point to the focal point along the refracted ray: down to the
        /// focal depth, the focal distance itself, or up to the projection plane (at the focal
        /// distance from the origin along the wedge, tilted by the projection angle from the
        /// vertical).
        /// </summary>
        private static double SoundPath(PaFormation formation, double[] exit, double[] direction, List<ValidationError> errors)
        {
            double distance = formation.StartDepth;
            switch (formation.FocusingDepthType)
            {
                case FocusingDepthType.FocusDepth:
                    if (-direction[2] > 1e-9)
                    {
                        return distance / -direction[2];
                    }

                    return distance;
                case FocusingDepthType.ProjectionDistance:
                    double tilt = formation.ProjectionAngle * Math.PI / 180;
                    // The plane's normal in the x-z plane; the ray meets it where
                    // normal . (exit + t direction - (distance, 0, 0)) = 0.
                    double normalX = Math.Cos(tilt);
                    double normalZ = Math.Sin(tilt);
                    double along = normalX * direction[0] + normalZ * direction[2];
                    double t = Math.Abs(along) > 1e-12 ? normalX * (distance - exit[0]) / along : -1;
                    if (t < 0)
                    {
                        errors.Add(ValidationError.OutOfBoundsConstraintError);
                        throw new InvalidOperationException("The refracted ray does not reach the projection plane.");
                    }

                    return t;
                default:
                    return distance;
            }
        }
    }
}
