/*
 * Holds the latest sscan factor array for each group programming index, as reported by the
 * business notifier, until a consumer reads and removes it. One lock guards the dictionary.
 * AcquireSynchronizationLock and ReleaseSynchronizationLock let a caller hold that lock across a
 * check, get and remove sequence; because Monitor locks are reentrant, the locked members still
 * work on the same thread. Dispose detaches from the notifier.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Minoza.BusinessCore;

namespace Minoza.Model
{
    public sealed class SscanFactorsInfo : ISscanFactorsInfo, IDisposable
    {
        private readonly ISscanFactorsChangedNotifier _sscanFactorsChangedNotifier;
        private readonly Dictionary<int, float[]> _sscanFactorsToUpdate = new Dictionary<int, float[]>();

        private readonly object _lock = new object();

        public SscanFactorsInfo(ISscanFactorsChangedNotifier sscanFactorsChangedNotifier)
        {
            _sscanFactorsChangedNotifier = sscanFactorsChangedNotifier;
            _sscanFactorsChangedNotifier.SscanFactorsChanged += OnSscanFactorsChanged;
        }

        public void Dispose()
        {
            _sscanFactorsChangedNotifier.SscanFactorsChanged -= OnSscanFactorsChanged;
        }

        public void AcquireSynchronizationLock()
        {
            // Every Acquire must be matched by a Release on the same thread.
            Monitor.Enter(_lock);
        }

        public void ReleaseSynchronizationLock()
        {
            Monitor.Exit(_lock);
        }

        public bool HasSscanFactorsToTransfer()
        {
            lock (_lock)
                return _sscanFactorsToUpdate.Any();
        }

        public bool HasSscanFactorsToTransfer(int groupIndex)
        {
            lock (_lock)
                return _sscanFactorsToUpdate.ContainsKey(groupIndex) ;
        }

        public float[] GetSscanFactors(int groupIndex)
        {
            // Throws KeyNotFoundException when the group has nothing pending, so check
            // HasSscanFactorsToTransfer first while holding the lock.
            lock (_lock)
                return _sscanFactorsToUpdate[groupIndex];
        }

        private void UpdateSscanFactors(int groupIndex, float[] factors)
        {
            lock (_lock)
            {
                // A newer array replaces the pending one; Add would throw on an existing key.
                if (HasSscanFactorsToTransfer(groupIndex))
                    RemoveSscanFactors(groupIndex);

                _sscanFactorsToUpdate.Add(groupIndex, factors);
            }
        }

        public void RemoveSscanFactors(int groupIndex)
        {
            lock (_lock)
                _sscanFactorsToUpdate.Remove(groupIndex);
        }
    
        private void OnSscanFactorsChanged(GroupIdentifier groupIdentifier, float[] factors)
        {
            // The programming index is cast to int to serve as the dictionary key.
            UpdateSscanFactors((int)groupIdentifier.ProgrammingIndex, factors);
        }
    }
}
