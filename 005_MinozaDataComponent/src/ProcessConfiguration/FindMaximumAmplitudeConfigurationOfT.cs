/*
 * Adds thread-checked cloning to the maximum-amplitude configuration for a derived type T. The
 * owner thread is recorded at construction, and Clone throws on any other thread.
 */
using System;
using WinUtil.Net.Threading;

namespace Minoza.DataComponent.ProcessConfiguration
{
    public abstract class FindMaximumAmplitudeConfiguration<T> : FindMaximumAmplitudeConfiguration,
        IConfiguration<T>
        where T : class
    {
        private readonly ThreadIdWatcher _watcher;

        protected FindMaximumAmplitudeConfiguration(uint destinationContextId, uint destinationUserIdAmplitude,
            ZoneParams zoneParams)
            : base(destinationContextId, destinationUserIdAmplitude, zoneParams)
        {
            _watcher = new ThreadIdWatcher();
        }

        /// <inheritdoc />
        public T Clone()
        {
            ValidateThread();
            // The copy is shallow, so it keeps the same watcher and owner thread and the same
            // shared zone property. The cast gives null if this object is not a T.
            return MemberwiseClone() as T;
        }

        private void ValidateThread()
        {
            if (!_watcher.IsOwnedByCurrentThread())
            {
                throw new InvalidOperationException("Caller thread must be the owner thread");
            }
        }
    }
}
