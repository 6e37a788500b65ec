/*
 * Hands out and takes back quantities of one resource type. Its own share is kept in
 * AllocatedByThis, while the pool-wide total changes through the acquire and release callbacks.
 * Dispose returns everything this allocator still holds.
 */
using System;

namespace Minoza.BusinessCore.Ressources
{
    internal class RessourceAllocator : IRessourceAllocator
    {
        private readonly IRessourceIndicator _ressourceIndicator;
        private readonly Action<UInt32> _releaseAction;
        private readonly Action<UInt32> _acquireAction;
        
        public RessourceAllocator(UInt32 identifier, IRessourceIndicator ressourceIndicator, Action<UInt32> releaseAction, Action<UInt32> acquireAction)
        {
            Identifier = identifier;
            _ressourceIndicator = ressourceIndicator;
            _releaseAction = releaseAction;
            _acquireAction = acquireAction;
            AllocatedByThis = 0;
        }

        public RessourceType RessourceType { get { return _ressourceIndicator.RessourceType; } }
        public uint TotalAllocated { get { return _ressourceIndicator.TotalAllocated; } }
        public uint AvailableQuantity { get { return _ressourceIndicator.AvailableQuantity; } }
        public void Dispose()
        {
            Release(AllocatedByThis);
        }

        public UInt32 Identifier { get; private set; }

        public UInt32 AllocatedByThis { get; private set; }

        public uint Acquire(uint quantityToAcquire)
        {
            // A request is capped by what is currently available. For example, asking for 50 when
            // 30 are free acquires and returns 30, so callers must check the returned amount.
            var acquired = Math.Min(quantityToAcquire, AvailableQuantity);
            _acquireAction(acquired);
            AllocatedByThis += acquired;
            return acquired;
        }

        public uint Release(uint quantityToRelease)
        {
            // Release never gives back more than this allocator took. For example, holding 10 and
            // releasing 25 releases 10, which keeps the shared total from dropping by another
            // allocator's share.
            var released = Math.Min(AllocatedByThis, quantityToRelease);
            this._releaseAction(released);
            this.AllocatedByThis -= released;
            return released;
        }
    }
}
