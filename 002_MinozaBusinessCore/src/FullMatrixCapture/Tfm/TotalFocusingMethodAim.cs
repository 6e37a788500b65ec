/*
 * Holds a two-dimensional TFM grid of amplitudes (index rows by depth columns) and the matching
 * volume position of each cell for one specimen. The constructor and UpdateGridInfo build
 * metre-based scan, index and depth axes. They size both arrays from the grid resolution, using an
 * angular layout when a pipe or curved plate is scanned circumferentially and a flat layout
 * otherwise. UpdateAmplitudesAndPositions then adopts new amplitudes, floors them at the amplitude
 * axis start, and places each depth column along a segment mapped through the specimen's position
 * converter. AimChanged is raised after Clear and after each update, and refresh calls go through
 * Updater, so it must be assigned first.
 */
using BaseUtil.Net.Data;
using BaseUtil.Net.Math;
using BaseUtil.Net.Unit;
using DelayCalculatorCLI;
using Minoza.BusinessCore.Data;
using VolumePosition = Minoza.Model.Data.VolumePosition;
using Minoza.BusinessCore.Specimen;
using ISpecimen = Minoza.BusinessCore.Specimen.ISpecimen;
using Minoza.Model.Data;
using Minoza.Model.Specimen;

namespace Minoza.BusinessCore.FullMatrixCapture.Tfm
{
    internal class TotalFocusingMethodAim : ITotalFocusingMethodAim
    {
        #region Fields
        /// <summary>
        /// Fixed decibel range from -15 to 0. Its Start serves as the floor value for every
        /// amplitude cell.
        /// </summary>
        private readonly DiscreteAxis _amplitudeAxis;

        private DiscreteAxis _scanAxis;
        private DiscreteAxis _indexAxis;
        private DiscreteAxis _depthAxis;

        /// <summary>
        /// Indexed [index row, depth column]. After an update this is the caller's array itself,
        /// not a copy.
        /// </summary>
        private double[,] _amplitudes;
        private VolumePosition[,] _positions;
        #endregion

        public event AimChanged AimChanged;

        #region Properties
        public ISpecimen Specimen { get; set; }

        public IReadOnlyAxis AmplitudeAxis => _amplitudeAxis;

        public IReadOnlyAxis ScanAxis => _scanAxis;

        public IReadOnlyAxis IndexAxis => _indexAxis;

        public IReadOnlyAxis DepthAxis => _depthAxis;

        public int TotalPointQuantity { get; private set; }

        public double[,] Amplitudes => _amplitudes;

        public VolumePosition[,] Positions => _positions;

        public double SensitivityIndex { get; set; }

        public bool NeedToRefresh
        {
            get => Updater.IsRefreshNeeded;
            set => Updater.IsRefreshNeeded = value;
        }

        public IAimUpdater Updater
        {
            get; set;
        }

        internal bool IsWedgeAngleZero { get; set; }

        #endregion

        #region Constructor
        /// <summary>
        /// The specimen must be set before UpdateGridInfo runs, because the layout choice and the
        /// pipe radius are read from it.
        /// </summary>
        internal TotalFocusingMethodAim(GridInformation gridInfo, ISpecimen specimen)
        {
            if (specimen == null)
            {
                throw new System.ArgumentNullException("specimen");
            }

            Specimen = specimen;

            _amplitudeAxis = DiscreteAxis.CreateStartEnd(UnitType.Decibel, -15, 0, 1);
            _scanAxis = DiscreteAxis.CreateStartEnd(UnitType.Meter, gridInfo.MinScan, gridInfo.MaxScan, 1);
            _depthAxis = DiscreteAxis.CreateStartEnd(UnitType.Meter, gridInfo.MinDepth, gridInfo.MaxDepth, 1);

            UpdateGridInfo(gridInfo);
        }
        #endregion

        public void RequestUpdateAim()
        {
            Updater.RequestUpdateAim();
        }

        public void Clear()
        {
            int length1 = _amplitudes.GetLength(0);
            int length2 = _amplitudes.GetLength(1);
            for (int i = 0; i < length1; ++i)
            {
                for (int j = 0; j < length2; ++j)
                {
                    // Resets each cell to the amplitude floor, -15 dB, rather than to zero.
                    _amplitudes[i, j] = _amplitudeAxis.Start;
                }
            }
            AimChanged?.Invoke();
        }

        internal void UpdateGridInfo(GridInformation gridInfo)
        {
            _scanAxis = DiscreteAxis.CreateStartEnd(UnitType.Meter, gridInfo.MinScan, gridInfo.MaxScan, 1);
            // Only Pipe or CurvedPlate scanned circumferentially takes the angular layout. Every
            // other combination falls through to the flat one.
            if ((Specimen.PartType.Value == PartType.Pipe || Specimen.PartType.Value == PartType.CurvedPlate)
                && Specimen.Pipe.ScanOrientation.Value == ScanOrientation.Circumferential)
            {
                UpdateGridCylindrical(gridInfo);
                return;
            }

            UpdateGridPlate(gridInfo);
        }

        #region Private
        private void UpdateGridPlate(GridInformation gridInfo)
        {
            // gridInfo must really be a GridInformationParallel. Otherwise gi is null and the next
            // line throws.
            GridInformationParallel gi = gridInfo as GridInformationParallel;
            _indexAxis = DiscreteAxis.CreateStartEnd(UnitType.Meter, gi.MinIndex, gi.MaxIndex, 1);
            _depthAxis = DiscreteAxis.CreateStartEnd(UnitType.Meter, gi.MinDepth, gi.MaxDepth, 1);
            // Example: ResolutionIndex 64 and ResolutionDepth 100 give 6400 points. The resolution
            // values are truncated to int here and in the array sizes.
            TotalPointQuantity = (int)(gi.ResolutionIndex * gi.ResolutionDepth);
            _amplitudes = new double[(int)gi.ResolutionIndex, (int)gi.ResolutionDepth];
            _positions = new VolumePosition[(int)gi.ResolutionIndex, (int)gi.ResolutionDepth];
        }

        private void UpdateGridCylindrical(GridInformation gridInfo)
        {
            GridInformationCylindrical gi = gridInfo as GridInformationCylindrical;
            // The index axis is expressed as arc length on the outer surface, so angular limits
            // become metres comparable with the plate case.
            _indexAxis = DiscreteAxis.CreateStartEnd(UnitType.Meter, GetMinCircularIndexInMeter(gi), GetMaxCircularIndexInMeter(gi), 1);
            _depthAxis = DiscreteAxis.CreateStartEnd(UnitType.Meter, gi.MinDepth, gi.MaxDepth, 1);
            TotalPointQuantity = (int)(gi.ResolutionAngle * gi.ResolutionDepth);
            _amplitudes = new double[(int)gi.ResolutionAngle, (int)gi.ResolutionDepth];
            _positions = new VolumePosition[(int)gi.ResolutionAngle, (int)gi.ResolutionDepth];
        }

        private double GetMaxCircularIndexInMeter(GridInformationCylindrical grid)
        {
            return CalculateCircularDistanceOnSurfaceFromSegmentAngle(grid.MaxAngle, GeometryUtils.ValueIn(Specimen.Pipe.OuterRadius, UnitType.Meter));
        }

        private double GetMinCircularIndexInMeter(GridInformationCylindrical grid)
        {
            return CalculateCircularDistanceOnSurfaceFromSegmentAngle(grid.MinAngle, GeometryUtils.ValueIn(Specimen.Pipe.OuterRadius, UnitType.Meter));
        }

        /// <summary>
        /// Arc length for an angle in degrees. For example, radius 0.1 m and 90° give π·0.1·90/180
        /// ≈ 0.157 m.
        /// </summary>
        private static double CalculateCircularDistanceOnSurfaceFromSegmentAngle(double angle, double radius)
        {
            return System.Math.PI * radius * angle / 180;

        }

        internal void UpdateAmplitudesAndPositions(double[,] amplitudes, double translationAlongScanAxis, double translationAlongIndexAxis, double rotation)
        {
            // The positions array is not reallocated, so the incoming amplitudes must have the
            // same dimensions as the current grid.
            _amplitudes = amplitudes;
            int indexQuantity = amplitudes.GetLength(0);
            int depthQuantity = amplitudes.GetLength(1);

            // Every cell in this update shares one scan coordinate: the scan axis start shifted by
            // the translation.
            double scanCoordinate = _scanAxis.Start + translationAlongScanAxis;
            // This is the spacing between index rows, with the first and last rows on the axis
            // ends. For example, 0.01 to 0.02 m over 11 rows gives 0.001 m.
            double indexResolution = (_indexAxis.End - _indexAxis.Start) / (indexQuantity - 1);
            double depthStart = _depthAxis.Start;
            double depthEnd = _depthAxis.End;

            for (int indexCounter = 0; indexCounter < indexQuantity; ++indexCounter)
            {
                double indexCoordinate = 0;
                if (Comparison.AreApproximatelyEqual(rotation, 0))
                {
                    indexCoordinate = _indexAxis.Start + indexCounter * indexResolution;
                }
                else if (Comparison.AreApproximatelyEqual(rotation, 180))
                {
                    // At 180° the rows are reversed. With the example above, row 0 gets 0.01 +
                    // 10·0.001 = 0.02, negated to -0.02 when IsWedgeAngleZero is set.
                    indexCoordinate = (IsWedgeAngleZero ? -1 : 1) * (_indexAxis.Start + (indexQuantity - 1 - indexCounter) * indexResolution);
                }
                else
                {
                    throw new System.NotSupportedException("The rotation of the TFM zone of influence can only be equal to 0 or 180 degrees.");
                }
                indexCoordinate += translationAlongIndexAxis;
                // Only the top and bottom of each column are converted. The depth cells in between
                // are interpolated along the straight segment joining them.
                var focalizationPoint = Specimen.VolumetricPositionConverter
                        .ConvertToVolumetricPoint(new FoundationCLI.Geometry3D.Point(scanCoordinate, indexCoordinate, depthStart));

                var focalizationPointEnd = Specimen.VolumetricPositionConverter
                        .ConvertToVolumetricPoint(new FoundationCLI.Geometry3D.Point(scanCoordinate, indexCoordinate, depthEnd));

                var partitionedSegment = new PartitionedLineSegment(new FoundationCLI.Geometry3D.LineSegment(focalizationPoint, focalizationPointEnd), depthQuantity);

                for (int depthCounter = 0; depthCounter < depthQuantity; ++depthCounter)
                {
                    // Values below -15 dB are raised to the floor in place, which also changes the
                    // caller's array.
                    _amplitudes[indexCounter, depthCounter] = _amplitudes[indexCounter, depthCounter] < _amplitudeAxis.Start ? _amplitudeAxis.Start : _amplitudes[indexCounter, depthCounter];
                    var position = partitionedSegment.GetPointPosition(depthCounter);
                    // VolumePosition takes its arguments in depth, index, scan order, unlike the
                    // scan, index, depth order used for the input points.
                    _positions[indexCounter, depthCounter] = new VolumePosition(position.Depth, position.Index, position.Scan);
                }
            }

            AimChanged?.Invoke();
        }
        #endregion
    }
}
