// Stand-in for the maker's native delay calculator (DelayCalculatorCLI.dll): the ray geometry
// both facades compute with. The probe's elements sit along the wedge at their pitch from the
// first one (at the wedge's primary offset and height), tilted by the wedge angle; the part
// surface is the plane z = 0 and the part lies below it. A ray crosses each interface where its
// travel time is least (Fermat), which is Snell's law at every crossing. Lengths in meters,
// velocities in m/s, angles in degrees, times in seconds.
using System;
using System.Collections.Generic;

namespace DelayCalculatorCLI
{
    internal static class RayPath
    {
        internal static bool HasWedge(WedgeInformation wedge)
        {
            return wedge.Type == WedgeType.Wedge || wedge.Type == WedgeType.DualWedge;
        }

        /// <summary>
        /// The center of an element: x forward along the wedge, y across it, z up from the part
        /// surface. Without a wedge the elements lie on the surface; the last element comes first
        /// on a reversed probe.
        /// </summary>
        internal static double[] ElementPosition(InspectionSetup setup, int primary, int secondary)
        {
            ProbeInformation probe = setup.ProbeInformations;
            WedgeInformation wedge = setup.WedgeInformations;
            int primaryQuantity = Math.Max(1, (int)probe.ElementQuantityOnPrimaryAxis);
            int secondaryQuantity = Math.Max(1, (int)probe.ElementQuantityOnSecondaryAxis);
            int along = wedge.IsProbeReversed ? primaryQuantity - 1 - primary : primary;
            double distance = along * probe.SpacingOnPrimaryAxis;
            double tilt = HasWedge(wedge) ? wedge.Angle * Math.PI / 180 : 0;
            double height = HasWedge(wedge) ? Math.Max(0, wedge.HeightOffset + distance * Math.Sin(tilt)) : 0;
            return new[]
            {
                wedge.PrimaryOffset + distance * Math.Cos(tilt),
                wedge.SecondaryOffset + (secondary - (secondaryQuantity - 1) / 2.0) * probe.SpacingOnSecondaryAxis,
                height
            };
        }

        /// <summary>
        /// The position of the element with this number in the setup's element list; a number the
        /// list does not hold is taken as the element's place along the primary axis.
        /// </summary>
        internal static double[] ElementPosition(InspectionSetup setup, byte number)
        {
            foreach (ElementPosition element in setup.ProbeInformations.Elements)
            {
                if (element.Number == number)
                {
                    return ElementPosition(setup, element.PrimaryIndex, element.SecondaryIndex);
                }
            }

            return ElementPosition(setup, number, 0);
        }

        /// <summary>
        /// The legs of a ray: the wedge leg first when there is a wedge, then one leg in the part
        /// per propagation mode, each further leg reflected alternately on the back wall and on
        /// the surface. Returns the velocity of each leg and the height of each interface between
        /// two legs.
        /// </summary>
        internal static void GetLegs(InspectionSetup setup, RayInformation ray, out List<double> velocities, out List<double> interfaceHeights)
        {
            velocities = new List<double>();
            interfaceHeights = new List<double>();
            List<ModePropagation> modes = ray?.ModesPropagation ?? new List<ModePropagation>();
            WedgeInformation wedge = setup.WedgeInformations;
            SpecimenInformation specimen = setup.SpecimenInformations;
            int first = 0;
            if (HasWedge(wedge))
            {
                ModePropagation wedgeMode = modes.Count > 1 ? modes[0] : ModePropagation.Mode1;
                velocities.Add(Velocity(wedgeMode, wedge.LongitudinalVelocity, wedge.TransverseVelocity));
                interfaceHeights.Add(0);
                first = modes.Count > 1 ? 1 : 0;
            }

            if (modes.Count <= first)
            {
                velocities.Add(specimen.LongitudinalVelocity);
                return;
            }

            for (int leg = first; leg < modes.Count; leg++)
            {
                if (leg > first)
                {
                    interfaceHeights.Add((leg - first) % 2 == 1 ? -specimen.Thickness : 0);
                }

                velocities.Add(Velocity(modes[leg], specimen.LongitudinalVelocity, specimen.TransverseVelocity));
            }
        }

        internal static double Velocity(ModePropagation mode, double longitudinal, double transverse)
        {
            double velocity = mode == ModePropagation.Mode2 ? transverse : longitudinal;
            if (!(velocity > 0))
            {
                throw new ArgumentException($"No positive velocity for propagation mode {mode}.");
            }

            return velocity;
        }

        /// <summary>
        /// The least travel time from one point to another through the given interfaces (flat,
        /// at the given heights): the path lies in the vertical plane through both points and
        /// each crossing is moved, one after the other, to where the time is least, until none
        /// moves any more.
        /// </summary>
        internal static double TimeOfFlight(double[] from, double[] to, IList<double> interfaceHeights, IList<double> velocities)
        {
            int crossings = interfaceHeights.Count;
            double horizontal = Math.Sqrt(Square(to[0] - from[0]) + Square(to[1] - from[1]));
            if (crossings == 1)
            {
                double crossing = LeastTimeCrossing(0, from[2], horizontal, to[2], interfaceHeights[0], velocities[0], velocities[1]);
                return Math.Sqrt(Square(crossing) + Square(interfaceHeights[0] - from[2])) / velocities[0]
                       + Math.Sqrt(Square(horizontal - crossing) + Square(to[2] - interfaceHeights[0])) / velocities[1];
            }

            var heights = new double[crossings + 2];
            var runs = new double[crossings + 2];
            heights[0] = from[2];
            heights[crossings + 1] = to[2];
            for (int i = 1; i <= crossings + 1; i++)
            {
                if (i <= crossings)
                {
                    heights[i] = interfaceHeights[i - 1];
                }

                runs[i] = horizontal * i / (crossings + 1);
            }

            for (int sweep = 0; sweep < (crossings <= 1 ? 1 : 1000); sweep++)
            {
                double moved = 0;
                for (int i = 1; i <= crossings; i++)
                {
                    double run = LeastTimeCrossing(runs[i - 1], heights[i - 1], runs[i + 1], heights[i + 1], heights[i], velocities[i - 1], velocities[i]);
                    moved = Math.Max(moved, Math.Abs(run - runs[i]));
                    runs[i] = run;
                }

                if (moved < 1e-12)
                {
                    break;
                }
            }

            double time = 0;
            for (int i = 0; i <= crossings; i++)
            {
                time += Math.Sqrt(Square(runs[i + 1] - runs[i]) + Square(heights[i + 1] - heights[i])) / velocities[i];
            }

            return time;
        }

        /// <summary>
        /// Where, between its neighbours, a crossing of the interface at the given height makes
        /// the time of its two legs least: Newton's method on the derivative of that time (which
        /// grows with the crossing), kept inside a shrinking bracket by bisection.
        /// </summary>
        private static double LeastTimeCrossing(double runBefore, double heightBefore, double runAfter, double heightAfter, double height,
                                                double velocityBefore, double velocityAfter)
        {
            double low = Math.Min(runBefore, runAfter);
            double high = Math.Max(runBefore, runAfter);
            double riseBefore = Square(height - heightBefore);
            double riseAfter = Square(heightAfter - height);
            double run = (low + high) / 2;
            for (int iteration = 0; iteration < 100 && high - low > 1e-13; iteration++)
            {
                double before = run - runBefore;
                double after = runAfter - run;
                double legBefore = Math.Max(1e-300, Math.Sqrt(Square(before) + riseBefore));
                double legAfter = Math.Max(1e-300, Math.Sqrt(Square(after) + riseAfter));
                double slope = before / (velocityBefore * legBefore) - after / (velocityAfter * legAfter);
                if (slope > 0)
                {
                    high = run;
                }
                else
                {
                    low = run;
                }

                double curvature = riseBefore / (velocityBefore * legBefore * legBefore * legBefore)
                                   + riseAfter / (velocityAfter * legAfter * legAfter * legAfter);
                double next = curvature > 0 ? run - slope / curvature : double.NaN;
                if (!(next > low && next < high))
                {
                    next = (low + high) / 2;
                }
                else if (Math.Abs(next - run) < 1e-12)
                {
                    return next;
                }

                run = next;
            }

            return run;
        }

        private static double Square(double value) => value * value;
    }
}
