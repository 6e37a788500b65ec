/*
 * Feeds an IRawCycleFile to one pipeline callback through a file player, with a separate started
 * flag gating access to that player. SetCallBack with a destination registers it and builds a
 * player for it; with null it clears both. Start and Stop only toggle the started flag, and the
 * FilePlayer property exposes the player only while that flag is set. SetCallBack and Stop throw
 * if the player reports it is running. The class also builds position collections, choosing the
 * kind from the file type and placement.
 */
namespace Minoza.RAWCycleDataFile.RawCycleFile
{
    using Minoza.DataComponent;
    using Minoza.RAWCycleDataFile.Diagnostic;
    using System;
    using System.Collections.Generic;

    public class RawCycleFileDataSource : IRawCycleFileDataSource
    {
        IFilePlayerAsync _filePlayer;
        bool _started;

        public IRawCycleFile RawCycleFile { get; }

        /// <summary>
        /// Returns null whenever the started flag is clear, even though the player object is kept
        /// until SetCallBack(null) or Dispose.
        /// </summary>
        public IFilePlayerAsync FilePlayer
        {
            get { return (_started) ? _filePlayer : null; }
            private set { this._filePlayer = value; }
        }

        /// <summary>
        /// Holds at most one destination; while it is non-null, registering another throws until
        /// SetCallBack(null) clears it.
        /// </summary>
        IRawCycleDataSourceCallBack _pipelineDestination = null;



        public RawCycleFileDataSource(IRawCycleFile rawCycleFile)
        {
            this._started = false;

            this.RawCycleFile = rawCycleFile;
        }

        /// <summary>
        /// Releases the callback and the file player so that the player 
        /// cannot be called after Dispose.  If not, a disposed callback will throw an exception.
        /// </summary>
        public void Dispose()
        {
            // Unlike SetCallBack and Stop, Dispose does not check whether the player is running
            // before dropping it.
            this._pipelineDestination = null;
            this.FilePlayer = null;

            this._started = false;
        }

        public ISerializableDescription GetDescription()
        {
            return null;
        }

        public void SetCallBack(IRawCycleDataSourceCallBack destination)
        {
            // Checked before both branches, so a destination can be neither registered nor cleared
            // during playback.
            EnsurePlayerThreadIsIdle();

            if (destination != null) {

                if (_pipelineDestination != null) {
                    // A second non-null destination is refused even if it is the same object
                    // already registered.
                    throw new System.InvalidOperationException("IRawCycleDataDestinationLinear already registered;  Unregister actual callback first.");
                }

                _pipelineDestination = destination;

                this.FilePlayer = CreateFilePlayer(destination);

                // A freshly built player begins stopped; Start must be called before FilePlayer
                // returns it.
                this._started = false;

            } else {
                _pipelineDestination = null;
                this.FilePlayer = null;

                this._started = false;
            }
        }

        public void Start()
        {
            if (_started) {
                // Start does not require a registered callback; without one, FilePlayer stays null
                // after starting.
                throw new System.Exception("Player is already started");
            }

            _started = true;
        }

        public void Stop()
        {
            EnsurePlayerThreadIsIdle();
            _started = false;
        }

        public bool IsRunning()
        {
            // FilePlayer is read through its getter, which yields null while not started. The
            // player's Running flag is therefore only consulted after Start; before that, the
            // started flag alone decides.
            if (this.FilePlayer?.Running ?? false) {
                return true;
            }

            return _started;
        }

        public IPositionCollection CreatePositionCollection(IReadOnlyList<Position> positions)
        {
            return new Minoza.RawCycleFile.PositionCollection(positions);
        }

        public IPositionCollection CreateBoxPositionCollection(Position fromPosition, Position toPosition)
        {
            // Only an OdatFile supplies a stream positions accessor. Sparse placement gets a
            // NaturalOrderSparsePositionCollection and any other placement a
            // SparsePositionCollection. Other file types get a SimplePositionCollection built from
            // the two corners alone.
            if (this.RawCycleFile is OdatFile.OdatFile odatFile) {
                if (odatFile.GetPlacementType() == RawCycleDataPlacementType.Sparse) {
                    return new NaturalOrderSparsePositionCollection(odatFile.GetStreamPositionsAccessor(), fromPosition, toPosition);
                } else {
                    return new SparsePositionCollection(odatFile.GetStreamPositionsAccessor(), fromPosition, toPosition);
                }

            } else {
                return new SimplePositionCollection(fromPosition, toPosition);
            }            
        }

        void EnsurePlayerThreadIsIdle()
        {
            // Goes through the FilePlayer getter, so this only throws when the source is started
            // and its player reports Running.
            if (this.FilePlayer?.Running ?? false)
            {
                throw new System.Exception("Player thread is playing the file.  Wait for it to finish or cancel the current playback");
            }
        }

        /// <summary>
        /// The player type is fixed by Statistics.IsEnabled when the callback is registered, not
        /// when Start is called.
        /// </summary>
        FilePlayer CreateFilePlayer(IRawCycleDataSourceCallBack destination)
        {
            if (Statistics.IsEnabled) {
                return new TimedFilePlayer(RawCycleFile, destination);
            } else {
                return new FilePlayer(RawCycleFile, destination);
            }
        }
    }
}
