/*
 * Adds timing to the data pipeline state machine's file-size adjustment: the stopwatch restarts,
 * the base adjustment runs, then the elapsed time goes to the shared statistics when an instance
 * exists.
 */
using System.Diagnostics;
using Minoza.BusinessCore.FiniteStateMachine.Pipeline;
using Minoza.BusinessCore.Pipeline;
using Minoza.Model;
using static Minoza.RAWCycleDataFile.RawCycleFile.X3FileDiskSpace;

namespace Minoza.BusinessCore.Diagnostic
{
    internal class TimedDataPipelineStateMachine : DataPipelineStateMachine
    {
        private readonly Stopwatch _watch;

        public TimedDataPipelineStateMachine(DataPipeline dataPipeline, IHardDiskSpaceReporter spaceReporter = null) : base(dataPipeline, spaceReporter)
        {
            _watch = new Stopwatch();
        }

        protected override void AdjustFileSizeIfNeeded()
        {
            _watch.Restart();

            base.AdjustFileSizeIfNeeded();

            // Skipped if the base call throws.
            Statistics.Instance?.AddX3FileResize(_watch.Elapsed);
        }
    }
}
