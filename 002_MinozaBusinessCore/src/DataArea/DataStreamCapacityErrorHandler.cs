/*
 * Keeps a patch and the live pipeline configuration in step with the capacity of one raw cycle
 * destination stream. SetStream moves the only subscription to the given stream, and Dispose
 * removes it. When the stream reports a capacity change, the handler first checks whether a resize
 * is needed and refuses to go on while the pipeline is activated. It then resizes the patch in one
 * or two dimensions and writes the new axis counts into the encoder simulator and out-of-patch
 * filter configurations found in the retrieved trees. Last, it posts PatchResizedToFitCapacity to
 * the captured synchronization context.
 */
namespace Minoza.BusinessCore.DataArea
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using Minoza.BusinessCore.Pipeline;
    using PipelineStatus = Minoza.BusinessCore.Pipeline.PipelineStatus;
    using DataComponent;
    using DataComponent.ProcessConfiguration;

    internal class DataStreamCapacityErrorHandler : IDisposable
    {
        /// <summary>
        /// Set after the first disposing call, so later calls to Dispose do nothing.
        /// </summary>
        private bool _disposed;

        /// <summary>
        /// Captured in the constructor, so the resize event is posted to the creating thread's
        /// context. When none is current, a default SynchronizationContext is used, and its Post
        /// queues the callback to the thread pool.
        /// </summary>
        private readonly SynchronizationContext _synchronizationContext;
        private readonly IPipelineController _pipelineController;
        private readonly IPatch _patch;

        /// <summary>
        /// The one stream whose CapacityChangeOccured event is observed; null until SetStream runs
        /// and again after Dispose.
        /// </summary>
        private IRawCycleDestinationStream _oldStream;

        /// <summary>
        /// Shared empty sequence used when there is no retriever or it returns null, so the resize
        /// steps never enumerate null.
        /// </summary>
        private static readonly IEnumerable<ConfigurationTree> EmptyTrees = new List<ConfigurationTree>();
        public event EventHandler<PatchResizedEventArgs> PatchResizedToFitCapacity;


        /// <summary>
        /// Read on every capacity change that needs a resize, so it may be replaced at any time or
        /// left null.
        /// </summary>
        public ConfigurationTreeRetrieverHandler ConfigurationTreeRetriever { get; set; }

        public DataStreamCapacityErrorHandler(IPipelineController pipelineController, IPatch patch)
        {
            _synchronizationContext = SynchronizationContext.Current ?? new SynchronizationContext();
            _pipelineController = pipelineController;
            _patch = patch;
        }

        public void SetStream(IRawCycleDestinationStream oldStream,IRawCycleFile newStream)
        {
            // Detaching from the old field value before overwriting it keeps at most one handler
            // attached. Passing the same stream twice still leaves a single subscription, and
            // passing null just detaches.
            this.UnsubscribeStream();
            _oldStream = oldStream;
            this.SubscribeStream();
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if( _disposed ){ return; }
            // Only the managed path does work, because the sole thing to release is the event
            // subscription on a managed stream.
            if( !disposing ){ return; }

            this.UnsubscribeStream();
            _oldStream = null;

            _disposed = true;
        }

        public delegate IEnumerable<ConfigurationTree> ConfigurationTreeRetrieverHandler();

        private void UnsubscribeStream()
        {
            if (_oldStream is not null)
            {
                _oldStream.CapacityChangeOccured -= this.OnCapacityChangedCalledByAcquisitionThread;
            }
        }

        private void SubscribeStream()
        {
            if (_oldStream is not null)
            {
                _oldStream.CapacityChangeOccured += this.OnCapacityChangedCalledByAcquisitionThread;
            }
        }

        /// <summary>
        /// Runs on whichever thread raises CapacityChangeOccured. The pipeline check comes before
        /// any resize, so an activated pipeline leaves the patch and the configurations untouched,
        /// and its exception propagates back to the code raising the event. The configuration step
        /// reads the patch axes, so it must follow ResizeDataArea.
        /// </summary>
        private void OnCapacityChangedCalledByAcquisitionThread(
            long streamActualCapacity,
            long streamMaximumCapacity,
            IPosition suggestedMin,
            IPosition suggestedMax
        )
        {
            if (!IsResizeNeeded(streamActualCapacity, streamMaximumCapacity))
            {
                return;
            }

            EnsurePipelineIsNotActivated();
            ResizeDataArea(streamMaximumCapacity, suggestedMin, suggestedMax);
            ResizePipelineLiveProcess();
            this.NotifyAsynchronouslyPatchResizedEventUsingMainThread();
        }

        private void EnsurePipelineIsNotActivated()
        {
            if (_pipelineController.Status == PipelineStatus.Activated)
            {
                throw new InvalidOperationException("Pipeline is activated so stream cannot be modified.");
            }
        }

        /// <summary>
        /// Example: actual 500, maximum 1000 and a scan axis count of 500 give no resize. Actual
        /// 600 with scan count 500 triggers one. The resize itself uses the maximum capacity, not
        /// the actual one.
        /// </summary>
        private bool IsResizeNeeded(long streamActualCapacity, long streamMaximumCapacity)
        {
            bool actualCapacityExceedsMaximumCapacity = streamActualCapacity > streamMaximumCapacity;
            bool dataAreaSizeMisMatchStreamSize = IsAreaSizeMisMatchStreamSize(streamActualCapacity);

            return actualCapacityExceedsMaximumCapacity || dataAreaSizeMisMatchStreamSize;
        }

        private bool IsAreaSizeMisMatchStreamSize(long streamActualCapacity)
        {
            // Convert.ToUInt32 throws OverflowException if the axis count is negative.
            uint scanAxisCount = GetScanAxisCount();
            return streamActualCapacity != scanAxisCount;
        }

        private void ResizeDataArea(long streamMaximumCapacity, IPosition suggestedMin, IPosition suggestedMax)
        {
            // Only the dimension of suggestedMin picks the branch. Any other dimension throws
            // NotSupportedException before the patch is changed.
            PositionDimension dimension = suggestedMin.Dimension;

            switch (dimension)
            {
                case PositionDimension.OneDimension:
                    this.ResizeDataArea1D(streamMaximumCapacity);
                    break;
                case PositionDimension.TwoDimension:
                    this.ResizeDataArea2D(suggestedMin, suggestedMax);
                    break;
                default:
                    throw new NotSupportedException($"Position with {dimension} not supported yet");
            }
        }

        private void ResizeDataArea2D(
            IPosition suggestedMin,
            IPosition sugestedMax)
        {
            // Each count is the max index minus the min index on that axis. For example, min (0,
            // 0) and max (100, 20) resize the patch to 100 by 20.
            var scanAxis = (int)(sugestedMax.Index[0] - suggestedMin.Index[0]);
            var indexAxis = (int)(sugestedMax.Index[1] - suggestedMin.Index[1]);

            _patch.ResizePatch(scanAxis, indexAxis);
        }

        private void ResizeDataArea1D(long count)
        {
            // Rejecting counts above int.MaxValue - 1 before the cast keeps the int conversion
            // from wrapping. The index axis is fixed at one cell.
            EnsureCountValid(count);

            _patch.ResizePatch((int)count, 1);
        }

        private void NotifyAsynchronouslyPatchResizedEventUsingMainThread()
        {
            // Post returns at once. The callback ignores its state argument and reads _patch when
            // it runs, so subscribers see the patch as it is at that later time.
            _synchronizationContext.Post(RaisePatchResizedToFitCapacity, this);
        }

        private void RaisePatchResizedToFitCapacity(object dataStreamCapacityErrorHandlerIsObviouslyHiddenInThisObject)
        {
            // The capacity is the product of the axis counts. A 1D resize to 1000 gives 1000 × 1 =
            // 1000.
            var data = new PatchResizedEventArgs
            {
                CycleCountCapacity = _patch.ScanAxis.Count * _patch.IndexAxis.Count,
                NewScanStart = _patch.ScanAxis.Start,
                NewScanEnd = _patch.ScanAxis.End,
            };
            PatchResizedToFitCapacity?.Invoke(this, data);
        }

        private static void EnsureCountValid(long count)
        {
            const int maxMinozaCscanWidth = int.MaxValue - 1;

            if (count > maxMinozaCscanWidth)
            {
                throw new ArgumentOutOfRangeException(
                    nameof(count),
                    $"Must be lower or equal to {maxMinozaCscanWidth}");
            }
        }

        private void ResizePipelineLiveProcess()
        {
            // Materialized once, so the retriever is called a single time and both resize steps
            // search the same list.
            var trees = GetCurrentTrees().ToList();
            int scanAxisCount = GetAxisCount(_patch.ScanAxis);
            int indexAxisCount = GetAxisCount(_patch.IndexAxis);
            ResizeAllEncoderEmulator(scanAxisCount, indexAxisCount, trees);
            ResizeAllOutOfPatchFilterConfiguration(scanAxisCount, indexAxisCount, trees);
        }

        private static int GetAxisCount(BaseUtil.Net.Data.IReadOnlyDiscreteAxis axis)
        {
            return axis.Count;
        }

        private IEnumerable<ConfigurationTree> GetCurrentTrees()
        {
            if (ConfigurationTreeRetriever == null)
            {
                return EmptyTrees;
            }

            IEnumerable<ConfigurationTree> list = ConfigurationTreeRetriever();
            return list ?? EmptyTrees;
        }

        private static void ResizeAllEncoderEmulator(
            int scanAxisCount,
            int indexAxisCount,
            IEnumerable<ConfigurationTree> trees)
        {
            // When no single encoder simulator configuration is found, nothing is changed.
            if (!PipelineConfigurationUtils.TryGetSingleConfigurationByType<EncoderSimulatorConfiguration>(
                    trees,
                    out var encoderSimulatorConfiguration))
            {
                return;
            }

            ResizeEncoderEmulator(
                scanAxisCount,
                indexAxisCount,
                encoderSimulatorConfiguration);
        }

        private static void ResizeEncoderEmulator(
            int scanAxisCount,
            int indexAxisCount,
            EncoderSimulatorConfiguration configuration)
        {
            // Exactly two encoder definitions select raster-scan positions from both counts. Any
            // other count builds one-line positions from the scan count alone.
            if (configuration.EncoderDefinitions.Count == 2)
            {
                Utils.DataLayerPositionUtils.CreateEmulationPatchPositionsForRasterScan(
                    scanAxisCount,
                    indexAxisCount,
                    out var min,
                    out var max);
                configuration.ChangePatchSize(min, max);
            }
            else
            {
                Utils.DataLayerPositionUtils.CreateEmulationPatchPositionsForOneLineScan(
                    scanAxisCount,
                    out var min,
                    out var max);
                configuration.ChangePatchSize(min, max);
            }
        }

        private static void ResizeAllOutOfPatchFilterConfiguration(
            int scanAxisCount,
            int indexAxisCount,
            IEnumerable<ConfigurationTree> trees)
        {
            if (!PipelineConfigurationUtils.TryGetSingleConfigurationByType<OutOfPatchFilterConfiguration>(
                    trees,
                    out var outOfPatchFilterConfiguration))
            {
                return;
            }

            ResizeOutOfPatchFilterConfiguration(
                scanAxisCount,
                indexAxisCount,
                outOfPatchFilterConfiguration);
        }

        private uint GetScanAxisCount()
        {
            return Convert.ToUInt32(_patch.ScanAxis.Count);
        }

        private static void ResizeOutOfPatchFilterConfiguration(
            int scanAxisCount,
            int indexAxisCount,
            OutOfPatchFilterConfiguration configuration)
        {
            // Same split as the encoder simulator, but the one-line branch uses
            // CreatePositionsFromOneLineScanLength instead of the emulation helper.
            if (configuration.EncoderDefinitions.Count == 2)
            {
                Utils.DataLayerPositionUtils.CreateEmulationPatchPositionsForRasterScan(
                    scanAxisCount,
                    indexAxisCount,
                    out var min,
                    out var max);
                configuration.ChangePatchSize(min, max);
            }
            else
            {
                Utils.DataLayerPositionUtils.CreatePositionsFromOneLineScanLength(
                    scanAxisCount,
                    out var min,
                    out var max);
                configuration.ChangePatchSize(min, max);
            }
        }
    }
}
