// Stand-in for the maker's native delay calculator (DelayCalculatorCLI.dll): the total focusing
// method delays behind TFMDelayCalculatorFacade. The coefficients of an element (or of a virtual
// source firing) for one column of the grid are its delays, the times of flight (RayPath) to
// each depth pixel of that column, in seconds, from the smallest depth to the largest.
using System;
using System.Collections.Generic;
using System.Linq;

namespace DelayCalculatorCLI
{
    /// <summary>
    /// The delays to every pixel of a grid column, by mode, element (or firing), scan position and
    /// column.
    /// </summary>
    internal class DelayTable : IPairCoefficients
    {
        private readonly Dictionary<Tuple<TransmitReceiveMode, byte, uint, uint>, double[]> _delays =
            new Dictionary<Tuple<TransmitReceiveMode, byte, uint, uint>, double[]>();

        internal void Add(TransmitReceiveMode mode, byte elementId, uint indexScan, uint columnId, double[] delays)
        {
            _delays[Tuple.Create(mode, elementId, indexScan, columnId)] = delays;
        }

        public IEnumerable<double> GetCoefficients(TransmitReceiveMode mode, byte elementId, uint indexScan, uint columnId)
        {
            if (!_delays.TryGetValue(Tuple.Create(mode, elementId, indexScan, columnId), out double[] delays))
            {
                throw new ArgumentException($"No delays for element {elementId}, scan {indexScan}, column {columnId} in {mode}.");
            }

            return delays;
        }

        internal Tuple<double, double> GetBounds(TransmitReceiveMode mode)
        {
            double[] all = _delays.Where(entry => entry.Key.Item1 == mode)
                                  .SelectMany(entry => entry.Value)
                                  .Where(delay => !double.IsNaN(delay))
                                  .ToArray();
            return all.Length == 0 ? Tuple.Create(0.0, 0.0) : Tuple.Create(all.Min(), all.Max());
        }
    }

    internal static class TfmCalculation
    {
        private static readonly TransmitReceiveMode[] Modes = { TransmitReceiveMode.Transmission, TransmitReceiveMode.Reception };

        /// <summary>
        /// The time of flight of every active element to every pixel; a column is reachable when
        /// all its pixels lie in the part.
        /// </summary>
        internal static IPairCoefficients CalculateTfmDelays(TfmSetup setup, GridInformation grid, PairRayInformation pairRayInformation,
                                                             PairActiveElements pairActiveElements, out PairReachableStatus pairReachableStatus)
        {
            var table = new DelayTable();
            List<Column> columns = Columns(grid);
            var reachable = new ReachableStatus[Modes.Length];
            for (int m = 0; m < Modes.Length; m++)
            {
                TransmitReceiveMode mode = Modes[m];
                RayPath.GetLegs(setup, pairRayInformation.GetRayInformation(mode), out List<double> velocities, out List<double> heights);
                foreach (ElementPosition element in pairActiveElements.GetActiveElements(mode))
                {
                    double[] position = RayPath.ElementPosition(setup, element.PrimaryIndex, element.SecondaryIndex);
                    foreach (Column column in columns)
                    {
                        table.Add(mode, element.Number, column.Scan, column.Index,
                                  column.Pixels.Select(pixel => RayPath.TimeOfFlight(position, pixel, heights, velocities)).ToArray());
                    }
                }

                reachable[m] = Reachability(setup, grid);
            }

            pairReachableStatus = new PairReachableStatus(reachable[0], reachable[1]);
            return table;
        }

        /// <summary>
        /// In transmission, the arrival of each virtual source firing's plane wave at every pixel
        /// (the earliest of its elements' delays plus times of flight); in reception, the times of
        /// flight of the firing elements, which also receive.
        /// </summary>
        internal static IPairCoefficients CalculateVsaDelays(TfmSetup setup, GridInformation grid, PairRayInformation pairRayInformation,
                                                             VirtualSourceApertureSetup vsaSetup, out PairReachableStatus pairReachableStatus)
        {
            var table = new DelayTable();
            List<Column> columns = Columns(grid);
            VirtualSourceApertureLaw[] laws = CalculateVsaLaws(setup, vsaSetup);
            byte[] elementIds = ApertureElements(vsaSetup);

            RayPath.GetLegs(setup, pairRayInformation.GetRayInformation(TransmitReceiveMode.Transmission), out List<double> velocities, out List<double> heights);
            for (int firing = 0; firing < laws.Length; firing++)
            {
                List<Elements> law = laws[firing].ElementDelays;
                List<double[]> positions = law.Select(element => RayPath.ElementPosition(setup, element.Emitter.Index)).ToList();
                foreach (Column column in columns)
                {
                    table.Add(TransmitReceiveMode.Transmission, (byte)firing, column.Scan, column.Index,
                              column.Pixels.Select(pixel => Enumerable.Range(0, law.Count).Min(e => law[e].Emitter.Delay
                                  + RayPath.TimeOfFlight(positions[e], pixel, heights, velocities))).ToArray());
                }
            }

            RayPath.GetLegs(setup, pairRayInformation.GetRayInformation(TransmitReceiveMode.Reception), out velocities, out heights);
            foreach (byte id in elementIds)
            {
                double[] position = RayPath.ElementPosition(setup, id);
                foreach (Column column in columns)
                {
                    table.Add(TransmitReceiveMode.Reception, id, column.Scan, column.Index,
                              column.Pixels.Select(pixel => RayPath.TimeOfFlight(position, pixel, heights, velocities)).ToArray());
                }
            }

            ReachableStatus reachable = Reachability(setup, grid);
            pairReachableStatus = new PairReachableStatus(reachable, reachable);
            return table;
        }

        internal static PairBoundsDelays CalculateBounds(IPairCoefficients pairCoefficients)
        {
            if (!(pairCoefficients is DelayTable table))
            {
                throw new ArgumentException("The coefficients were not calculated by this calculator.");
            }

            return new PairBoundsDelays(table.GetBounds(TransmitReceiveMode.Transmission), table.GetBounds(TransmitReceiveMode.Reception));
        }

        /// <summary>
        /// One law a virtual source angle: the firing delays that make the aperture's waves a plane
        /// wave in the part at that angle (through the wedge by Snell's law), the first element to
        /// fire at 0.
        /// </summary>
        internal static VirtualSourceApertureLaw[] CalculateVsaLaws(TfmSetup setup, VirtualSourceApertureSetup vsaSetup)
        {
            bool hasWedge = RayPath.HasWedge(setup.WedgeInformations) && vsaSetup.WedgeVelocity > 0;
            double partVelocity = vsaSetup.SpecimenVelocity > 0 ? vsaSetup.SpecimenVelocity : setup.SpecimenInformations.LongitudinalVelocity;
            double velocity = hasWedge ? vsaSetup.WedgeVelocity : partVelocity;
            int quantity = vsaSetup.BeamQuantity > 0
                ? (int)vsaSetup.BeamQuantity
                : vsaSetup.AngleStep > 0 ? (int)Math.Floor(Math.Abs(vsaSetup.AngleStop - vsaSetup.AngleStart) / vsaSetup.AngleStep + 1e-6) + 1 : 1;
            double step = vsaSetup.AngleStop >= vsaSetup.AngleStart ? vsaSetup.AngleStep : -vsaSetup.AngleStep;
            byte[] elementIds = ApertureElements(vsaSetup);

            var laws = new VirtualSourceApertureLaw[quantity];
            for (int i = 0; i < quantity; i++)
            {
                double refracted = (vsaSetup.AngleStart + i * step) * Math.PI / 180;
                double sinIncident = velocity / partVelocity * Math.Sin(refracted);
                if (Math.Abs(sinIncident) > 1)
                {
                    throw new InvalidOperationException($"The angle {vsaSetup.AngleStart + i * step} is beyond the critical angle of the wedge.");
                }

                double incident = Math.Asin(sinIncident);
                double[] arrivals = elementIds.Select(id =>
                {
                    double[] position = RayPath.ElementPosition(setup, id);
                    return (position[0] * Math.Sin(incident) - position[2] * Math.Cos(incident)) / velocity;
                }).ToArray();
                double first = arrivals.Min();

                laws[i] = new VirtualSourceApertureLaw();
                for (int e = 0; e < elementIds.Length; e++)
                {
                    double delay = arrivals[e] - first;
                    laws[i].ElementDelays.Add(new Elements
                    {
                        Emitter = new ElementInformations { Index = elementIds[e], Delay = delay, State = true },
                        Receiver = new ElementInformations { Index = elementIds[e], Delay = delay, State = true }
                    });
                }
            }

            return laws;
        }

        private static byte[] ApertureElements(VirtualSourceApertureSetup vsaSetup)
        {
            return Enumerable.Range(vsaSetup.FirstElementID, vsaSetup.NumberOfActiveElements).Select(id => (byte)id).ToArray();
        }

        private class Column
        {
            internal uint Scan;
            internal uint Index;
            internal List<double[]> Pixels;
        }

        /// <summary>
        /// The pixels of every column of the grid, from the smallest depth to the largest. A flat grid's columns run along the index axis; a cylindrical grid's columns
        /// are angles (radians) around the axis, a pixel at a depth below the outer surface, under
        /// a probe on top of the cylinder.
        /// </summary>
        private static List<Column> Columns(GridInformation grid)
        {
            var result = new List<Column>();
            var cylindrical = grid as GridInformationCylindrical;
            var parallel = grid as GridInformationParallel;
            uint columns = cylindrical != null ? cylindrical.ResolutionAngle : parallel?.ResolutionIndex ?? 1;
            for (uint scan = 0; scan < Math.Max(1, grid.ResolutionScan); scan++)
            {
                double y = Axis(grid.MinScan, grid.MaxScan, grid.ResolutionScan, scan);
                for (uint column = 0; column < Math.Max(1, columns); column++)
                {
                    var pixels = new List<double[]>();
                    for (uint row = 0; row < Math.Max(1, grid.ResolutionDepth); row++)
                    {
                        double depth = Axis(grid.MinDepth, grid.MaxDepth, grid.ResolutionDepth, row);
                        if (cylindrical != null)
                        {
                            double angle = Axis(cylindrical.MinAngle, cylindrical.MaxAngle, cylindrical.ResolutionAngle, column);
                            double radius = cylindrical.OuterRadius - depth;
                            pixels.Add(new[] { radius * Math.Sin(angle), y, radius * Math.Cos(angle) - cylindrical.OuterRadius });
                        }
                        else
                        {
                            pixels.Add(new[] { Axis(parallel?.MinIndex ?? 0, parallel?.MaxIndex ?? 0, parallel?.ResolutionIndex ?? 1, column), y, -depth });
                        }
                    }

                    result.Add(new Column { Scan = scan, Index = column, Pixels = pixels });
                }
            }

            return result;
        }

        /// <summary>
        /// The i-th of a number of points spread evenly from the minimum to the maximum.
        /// </summary>
        private static double Axis(double minimum, double maximum, uint resolution, uint i)
        {
            return resolution <= 1 ? minimum : minimum + (maximum - minimum) * i / (resolution - 1);
        }

        /// <summary>
        /// A column is out of reach when some of its depths lie above the surface or below the
        /// back wall.
        /// </summary>
        private static ReachableStatus Reachability(TfmSetup setup, GridInformation grid)
        {
            double thickness = setup.SpecimenInformations.Thickness;
            bool inPart = grid.MinDepth >= 0 && grid.MaxDepth >= 0
                          && (!(thickness > 0) || double.IsInfinity(thickness) || (grid.MinDepth <= thickness && grid.MaxDepth <= thickness));
            uint columns = grid is GridInformationCylindrical cylindrical ? cylindrical.ResolutionAngle : (grid as GridInformationParallel)?.ResolutionIndex ?? 1;
            bool[] reachable = new bool[Math.Max(1, columns)];
            for (int i = 0; i < reachable.Length; i++)
            {
                reachable[i] = inPart;
            }

            return new ReachableStatus(reachable);
        }
    }
}
