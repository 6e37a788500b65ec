using System;
using UltrasoundFoundation.Events;

namespace UltrasoundFoundation
{
    /// <summary>
    /// Double buffering system with data and acquisition threads.
    /// This allows the acquisition thread to keep filling a setting
    /// at the same time as the data thread is reading one setting
    /// rather than having to wait for the setting to be fully read.
    /// </summary>
    /// <typeparam name="TUnitType">Type of unit (ping/pong) in structure.</typeparam>
    /// <typeparam name="TCycleType">Type of cycle in structure.</typeparam>
    [Obsolete("Copy this elsewhere if you need it, it does not belong in this project")]
    public abstract class AcquisitionPingPong<TUnitType, TCycleType> : IScanPingPong<TCycleType>
        where TUnitType : IPingPongUnit, new()
    {
        private const int PingPongSize = 2;
        private const int Ping = 0;
        private const int Pong = 1;

        /// <summary>
        /// A structure wherein each element contains a separate portion of data. One element
        /// is intended to be used by the reader (ex. processor) and another element by the writer
        /// (ex. acquisition).
        /// </summary>
        private readonly TUnitType[] _pingPong;

        /// <summary>
        /// Indicates which element of the structure is used by the reader. The writer uses the
        /// other element.
        /// </summary>
        private bool _readerIsPing;

        /// <summary>
        /// Synchronizes access between the reader and the writer.
        /// </summary>
        private readonly object _lock;

        /// <summary>
        /// Indicates whether new data is available.
        /// </summary>
        private bool _newDataAvailable;

        /// <summary>
        /// Indicates whether new configuration data is available.
        /// </summary>
        private bool _hasConfigurationChanged;

        /// <summary>
        /// Tracks the amount of times data was written.
        /// </summary>
        private int _writtenDataCount;

        /// <summary>
        /// Tracks the amount of times data was read.
        /// </summary>
        private int _readDataCount;

        /// <summary>
        /// Indicates whether the configuration on the given cycle is equal to the configuration on
        /// the current unit.
        /// </summary>
        /// <param name="cycle">Cycle to compare with current unit.</param>
        /// <returns>Whether the configurations are equal.</returns>
        protected abstract bool HasConfigurationChanged(TCycleType cycle);

        /// <summary>
        /// Configure the writer unit by either copying the configuration of the provided cycle to
        /// the unit or updating the unit to store the correct number of levels.
        /// </summary>
        /// <param name="cycle">Cycle data to copy configuration from to writer unit, if needed.</param>
        protected abstract void Configure(TCycleType cycle);

        /// <summary>
        /// Copy the provided data to the current writer unit.
        /// </summary>
        /// <param name="cycle">Cycle data to copy to the writer unit.</param>
        protected abstract void Copy(TCycleType cycle);

        /// <summary>
        /// Triggered when new data from a new beam level set is available for reading.
        /// </summary>
        public event NewDataAvailableHandler NewDataAvailable;

        /// <summary>
        /// Triggered when data is being written while other data is waiting to be read. 
        /// Indicates that read({count}) is being called at the wrong cycle level or read() is being called too infrequently.
        /// </summary>
        public event OverflowHandler Overflowed;

        /// <summary>
        /// Unique ID for the current Cycle.
        /// </summary>
        public ulong CycleID => Reader.CycleID;

        /// <summary>
        /// Timestamp for the current production cycle (image/tissue/etc).
        /// </summary>
        public int ProductionTimeStamp => Reader.ProductionTimeStamp;

        /// <summary>
        /// Updates the base data structure to read the updated data. Does nothing if no data is available.
        /// </summary>
        public virtual void Next()
        {
            // Call the full function to ignore the output.
            Next(out _);
        }

        /// <summary>
        /// Updates the base data structure to read the updated data. Does nothing if no data is available.
        /// </summary>
        /// <param name="configurationChanged">True if the configuration changed with the new read data, false otherwise.</param>
        public virtual void Next(out bool configurationChanged)
        {
            // The flag is read outside the lock, so a write racing this check may only be picked
            // up on the next call. Data is never lost this way because the writer leaves the flag
            // set until a swap happens.
            if (!_newDataAvailable)
            {
                configurationChanged = false;
                return;
            }

            // The swap, the flag reset and the config hand-off must happen together under the lock
            // so that a concurrent Write cannot land between them and have its
            // configuration-change flag cleared unseen.
            lock (_lock)
            {
                // Update which unit (ping/pong) is used by the reader and writer
                _readerIsPing = !_readerIsPing;

                // Update flags
                _newDataAvailable = false;
                // Grab config change info and reset
                configurationChanged = _hasConfigurationChanged;
                // The flag is cleared only here, so a change seen by any write since the last swap
                // is reported once, even if a later write with an unchanged configuration came
                // before this call.
                _hasConfigurationChanged = false;

                // Track amount of data read since last check
                _readDataCount++;
            }
        }

        /// <summary>
        /// Points to the appropriate element (ping or pong) via <see cref="_pingPong"/>
        /// </summary>
        protected TUnitType Reader => _pingPong[_readerIsPing ? Ping : Pong];

        /// <summary>
        /// Points to the appropriate element (ping or pong) via <see cref="_pingPong"/>
        /// </summary>
        protected TUnitType Writer => _pingPong[_readerIsPing ? Pong : Ping];

        /// <summary>
        /// This class is a double buffer for sending acquisition data between two threads.
        /// </summary>
        protected AcquisitionPingPong()
        {
            // Exactly two units exist, and Reader and Writer always index opposite slots because
            // they branch on the same flag.
            _pingPong = new TUnitType[PingPongSize];
            _pingPong[Ping] = new TUnitType();
            _pingPong[Pong] = new TUnitType();

            // At the start the reader owns slot 0 and the writer fills slot 1.
            _readerIsPing = true;

            _lock = new object();
            // Nothing is readable until the first Write, so an early Next returns without
            // swapping.
            _newDataAvailable = false;
        }

        /// <summary>
        /// If necessary, configure structure unit and write new data.
        /// </summary>
        /// <param name="cycle">Cycle data to configure unit if needed and copy to structure.</param>
        public virtual void Write(TCycleType cycle)
        {
            // The writer unit is only touched while the lock is held, so Next cannot swap roles
            // halfway through a configure or copy.
            lock (_lock)
                {
                    // Overflow can occur if the reader is still waiting to consume the previous data
                    // when new data is written again.
                    if (_newDataAvailable)
                    {
                        // The handler runs inside the lock and on the writer's thread. A handler
                        // that waits on the reader thread, which needs this lock in Next, would
                        // deadlock.
                        Overflowed?.Invoke();
                    }

                    // Configure
                    if (!Writer.IsInitialized || HasConfigurationChanged(cycle))
                    {
                        // A fresh unit or a changed configuration is configured before the copy,
                        // because Copy relies on the unit already having the matching layout.
                        Configure(cycle);
                        // Set flag to indicate the reader to configure it's own data for processing
                        _hasConfigurationChanged = true;
                    }

                    // Copy
                    Copy(cycle);

                    // Update flags
                    _newDataAvailable = true;
                    // These counters change only under the lock, but the GetAndClear methods read
                    // and reset them without it, so an increment that lands between the read and
                    // the reset is dropped.
                    _writtenDataCount++;

                    // Trigger events
                    NewDataAvailable?.Invoke();
                }
        }

        /// <summary>
        /// System has started to acquire data. 
        /// </summary>
        public void OnAcquisitionStart()
        {
        }

        /// <summary>
        /// System is no longer acquiring any data. 
        /// </summary>
        public void OnAcquisitionStop()
        {
        }

        /// <summary>
        /// Retrieves the amount of times data was written and clears the counter.
        /// </summary>
        /// <returns>Amount of data written since the last check.</returns>
        public int GetAndClearWrittenDataCount()
        {
            // Read-then-reset is not atomic and runs without the lock.
            int count = _writtenDataCount;
            _writtenDataCount = 0;
            return count;
        }

        /// <summary>
        /// Retrieves the amount of times data was read and clears the counter.
        /// </summary>
        /// <returns>Amount of data read since the last check.</returns>
        public int GetAndClearReadDataCount()
        {
            int count = _readDataCount;
            _readDataCount = 0;
            return count;
        }

        /// <summary>
        /// Prevents the ping-pong buffer from switching while copying data. 
        /// </summary>
        public void DisablePingPong()
        {
            // This holds the same monitor Write and Next use, so both block until EnablePingPong.
            // Monitor is thread-affine, so Exit must run on the same thread that called Enter.
            System.Threading.Monitor.Enter(_lock);
        }

        /// <summary>
        /// Allows the ping-pong buffer from switching again after copying data. 
        /// </summary>
        public void EnablePingPong()
        {
            // This throws SynchronizationLockException if the calling thread does not hold the
            // lock.
            System.Threading.Monitor.Exit(_lock);
        }
    }
}
