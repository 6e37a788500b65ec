/*
 * Runs at most one playback at a time on a pool thread. Each public Play method only decides how
 * positions are obtained. Play claims the running flag and hands the work to DoPlaySync, which
 * filters the positions by the patch dimension, reads each one through ReadAt and sends used
 * cycles to Push. ReadAt, Push and BunchCompleted are virtual hooks for subclasses.
 * UpdateConfiguration sets the dimension filter that later listings of positions use.
 */
namespace Minoza.RAWCycleDataFile.RawCycleFile
{
    using Minoza.DataComponent;
    using Minoza.DataComponent.RawData;
    using Minoza.RAWCycleDataFile.Diagnostic;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// Reads positions of a file one after the other and pushes each cycle read to the destination,
    /// in bunches of at most CYCLE_MAX_COUNT_IN_BUNCH cycles. Progress (0 to 1) is reported after
    /// each bunch. Cancelling stops before the next cycle; the task then gives the count pushed so far.
    /// </summary>
    public class FilePlayer : IFilePlayerAsync
    {
        private readonly IRawCycleFile _dataSource;
        private readonly IRawCycleDataSourceCallBack _destination;
        /// <summary>
        /// Holds 0 when idle and 1 while playing. It is only changed through Interlocked and
        /// Volatile, so Running can be read from any thread.
        /// </summary>
        private int _running;
        /// <summary>
        /// While this is null, every requested position is played.
        /// </summary>
        private PositionDimension? _patchDimension;

        public FilePlayer(IRawCycleFile dataSource, IRawCycleDataSourceCallBack destination)
        {
            _dataSource = dataSource ?? throw new ArgumentNullException(nameof(dataSource));
            _destination = destination ?? throw new ArgumentNullException(nameof(destination));
        }

        public bool Running => Volatile.Read(ref _running) != 0;

        public Task<long> PlayAllAsync(IProgress<float> progress, CancellationToken cancel)
        {
            // The positions are listed inside the task, so GetAllPositions runs on the pool thread
            // and only after the busy check has passed.
            return Play("PlayAll", () => _dataSource.GetAllPositions(), progress, cancel);
        }

        public Task<long> PlayAtAsync(Position position, IProgress<float> progress, CancellationToken cancel)
        {
            return Play("PlayAt", () => new[] { position }, progress, cancel);
        }

        public Task<long> PlayAsync(IReadOnlyCollection<Position> positions, IProgress<float> progress, CancellationToken cancel)
        {
            // The collection is not copied here; it is enumerated when DoPlaySync starts, so
            // changes made before then are played.
            return Play("Play", () => positions, progress, cancel);
        }

        /// <summary>
        /// Once set, positions of another dimension than the patch are not played.
        /// </summary>
        public void UpdateConfiguration(IRawCycleData rawCycle, PositionDimension patchDimension)
        {
            // Takes effect for any play that lists its positions after this call.
            _patchDimension = patchDimension;
        }

        protected virtual long DoPlaySync(string name, IReadOnlyCollection<Position> positions, IProgress<float> progress, CancellationToken cancel)
        {
            // Filtering happens before counting, so progress is measured against the playable
            // positions only. For example, 10 positions of which 4 have the patch dimension give a
            // total of 4.
            var playable = _patchDimension.HasValue ? positions.Where(p => p.Dimension == _patchDimension.Value).ToList() : positions.ToList();
            var counter = new CycleBunchCounter(playable.Count, DataLayerToolbox.Tools.Constants.CYCLE_MAX_COUNT_IN_BUNCH);
            // Decided from the unfiltered request, so any single-position request counts as
            // play-at, including PlayAsync with one position.
            bool isPlayAt = positions.Count == 1;
            long pushed = 0;

            foreach (var position in playable)
            {
                // Cancellation is only checked between positions. The token is not given to
                // Task.Run, so a cancelled play still completes normally and returns the count
                // pushed so far.
                if (cancel.IsCancellationRequested)
                    break;

                // Built before the read, using the counter's bunch quantity at that moment. The
                // same instance is passed to BunchCompleted below.
                var parameters = new PushParameter(isPlayAt, (int)counter.CycleQuantityInBunch);
                // Only positions that report PositionInUse and return a cycle are pushed. All
                // other positions still count toward progress.
                if (ReadAt(position, out IRawCycleData rawCycle) == PositionStatus.PositionInUse && rawCycle != null)
                {
                    Push(parameters, rawCycle);
                    pushed++;
                }

                // Every playable position advances the counter, whether or not it was pushed. For
                // example, after 2 of 4 positions, a bunch that ends there reports 0.5.
                if (counter.IncrementTotalPlayedCount())
                {
                    BunchCompleted(parameters);
                    progress?.Report((float)counter.TotalPlayedCount / counter.TotalPositionsToPlay);
                }
            }

            // Nothing is logged when the Logger is null.
            DiagnosticSingleton.Instance.Logger?.LogInformation($"{name}: {pushed} of {playable.Count} cycles pushed from {_dataSource.Name}", nameof(DoPlaySync));
            return pushed;
        }

        protected virtual void Push(PushParameter parameters, IRawCycleData rawCycle)
        {
            _destination.Push(parameters, rawCycle);
        }

        protected virtual PositionStatus ReadAt(Position patchPosition, out IRawCycleData rawCycle)
        {
            return _dataSource.ReadAt(patchPosition, out rawCycle);
        }

        protected virtual void BunchCompleted(PushParameter param)
        {
        }

        private Task<long> Play(string name, Func<IReadOnlyCollection<Position>> getPositions, IProgress<float> progress, CancellationToken cancel)
        {
            // The flag is set to 1 only if it was 0, so a second concurrent call throws right
            // away, before any task is created.
            if (Interlocked.CompareExchange(ref _running, 1, 0) != 0)
                throw new InvalidOperationException("The player is already playing the file");

            return Task.Run(() =>
            {
                try
                {
                    // Any exception from listing positions or from playing faults the returned
                    // task.
                    return DoPlaySync(name, getPositions(), progress, cancel);
                }
                finally
                {
                    // Runs even when the play faults, so the player can always be started again.
                    Volatile.Write(ref _running, 0);
                }
            });
        }
    }
}
