namespace Minoza.BusinessCore.Data.Process
{
    using System.Collections.Generic;
    using BaseUtil.Net.Data;
    using BaseUtil.Net.Unit;
    using Minoza.DataComponent;

    /// <summary>
    /// This data manager will generate the patch scan axis position based on cycle Id. Patch scan axis position and index are calculated from the raw cycle id and number of cycle per revolution.
    /// </summary>
    internal class CycleIdToPatchPositionGenerator : DataProcessChainableNode, IDataProcess, IDescriptable
    {
        private ISerializableDescription _description;
        private readonly DiscreteAxis _bufferAxis;

        /// <summary>
        /// Initializes a new instance of the <see cref="CycleIdToPatchPositionGenerator"/> class.
        /// </summary>
        /// <param name="startInMeter">The start of scanning axis in meter, inclusive.</param>
        /// <param name="endInMeter">The end of the scanning axis in meter, exclusive.</param>
        /// <param name="resolutionInMeter">The resolution of the scanning axis in meter.</param>
        public CycleIdToPatchPositionGenerator(double startInMeter, double endInMeter, double resolutionInMeter)
        {
            // The axis is built from start and length, so the end passed here only sets the length
            // measured from the start.
            _bufferAxis = new DiscreteAxis(UnitType.Meter, startInMeter, endInMeter - startInMeter, resolutionInMeter);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CycleIdToPatchPositionGenerator"/> class.
        /// </summary>
        /// <param name="dataArea"> The data area used to arrange the scanning.</param>
        public CycleIdToPatchPositionGenerator(IDataArea dataArea)
        {
            var startInMeter = GeometryUtils.ValueIn(dataArea.ScanStart, UnitType.Meter);
            var lengthInMeter = GeometryUtils.ValueIn(dataArea.ScanEnd, UnitType.Meter) - startInMeter;
            var resolutionInMeter = GeometryUtils.ValueIn(dataArea.ScanResolution, UnitType.Meter);
            _bufferAxis = new DiscreteAxis(UnitType.Meter, startInMeter, lengthInMeter, resolutionInMeter);
        }

        /// <summary>
        /// The raw cycle id is used directly as the scan axis index, so cycle 0 maps to the axis
        /// start and each cycle advances by one resolution step.
        /// </summary>
        public override bool WriteTo(BusinessCycleData cycleData)
        {
            // Example: start 0 m, resolution 0.001 m and cycle id 25 give a position of 0.025 m,
            // assuming the axis maps index to start plus index times resolution.
            var scanPosition = _bufferAxis.ToDouble((int)cycleData.RawCycleId);

            cycleData.PatchScanAxisPosition = scanPosition;
            // The index is not clamped to the axis count, so cycle ids past the end produce an
            // index at or beyond PatchScanAxisIndexCount.
            cycleData.PatchScanAxisIndex = (int)cycleData.RawCycleId;
            cycleData.PatchScanAxisIndexCount = _bufferAxis.Count;
            // Patch scanning has a single index position, always reported as zero.
            cycleData.PatchIndexAxisPosition = 0.0;

            return CallNext(cycleData);
        }

        public override ISerializableDescription GetDescription()
        {
            if (_description is null)
            {
                _description = new SerializableDescription(
                    "CycleIdToPatchPositionGenerator",
                    new Dictionary<string, IReadOnlyCollection<string>>()
                    {
                        {
                            "DiscreteAxis", new string[]
                            {
                                $"Unit:{_bufferAxis.Unit}",
                                $"Start:{_bufferAxis.Start}",
                                $"End:{_bufferAxis.End}",
                                $"Resolution:{_bufferAxis.Resolution}",
                            }
                        },
                    });
            }
            return _description;
        }
    }
}
