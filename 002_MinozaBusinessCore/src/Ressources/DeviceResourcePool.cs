/*
 * Tracks how much of each of four device resources is allocated and measures it against limits
 * taken from the device capabilities. Allocators and indicators created here share the pool's
 * dictionary through closures. An allocator's acquire and release callbacks add to or subtract
 * from the running total for its type. An indicator reads that total and computes availability as
 * the capability limit minus the total. Availability is recomputed on every read, so it always
 * reflects what every allocator of that type currently holds.
 */
using System;
using System.Collections.Generic;
using Minoza.BusinessCore.Capabilities;
using BaseUtil.Net.Id;

namespace Minoza.BusinessCore.Ressources
{
    internal class DeviceResourcePool : IDeviceRessourcePool
    {
        private readonly DeviceCapabilities _deviceCapabilities;
        private readonly IdGenerator<UInt32> _idGenerator;
        private readonly Dictionary<RessourceType, UInt32> _ressources;
        
        public DeviceResourcePool(DeviceCapabilities deviceCapabilities)
        {
            if (deviceCapabilities == null)
                throw new ArgumentNullException("deviceCapabilities");
            _deviceCapabilities = deviceCapabilities;
            // A single generator serves every resource type, so identifiers are distinct across
            // the whole pool for as long as the generator keeps yielding new values.
            _idGenerator = new IdGenerator<uint>(uint.MinValue, uint.MaxValue, IdGenerator<uint>.UintIncrementHandler);
            // Every type handled by CreateRessourceIndicator is seeded at zero here. A type
            // missing from this dictionary would make the lambdas and availability getters throw
            // KeyNotFoundException.
            _ressources = new Dictionary<RessourceType, uint>() { { RessourceType.ContextQuantity, 0 }, { RessourceType.BandWidthInBytePerSecond, 0 }, { RessourceType.CycleTimeInNs, 0 }, { RessourceType.PointsQuantity, 0 } };
        }

        public IRessourceAllocator CreateRessourceAllocator(RessourceType ressourceType)
        {
            // The indicator is built first, so an unsupported type throws before an identifier is
            // taken from the generator.
            var indicator = CreateRessourceIndicator(ressourceType);
            // Both lambdas capture the dictionary and the type, not the current value. Several
            // allocators of the same type therefore update one shared total.
            Action<uint> releaseAction = n => _ressources[ressourceType] -= n;
            Action<uint> acquireAction = n => _ressources[ressourceType] += n;
            return new RessourceAllocator(_idGenerator.GetNext(), indicator, releaseAction, acquireAction);
        }

        public IRessourceIndicator CreateRessourceIndicator(RessourceType ressourceType)
        {
            // The total is read from the dictionary each time the indicator is queried, so it is
            // never a snapshot.
            Func<uint> getTotalAllocated = () => _ressources[ressourceType];
            switch (ressourceType)
            {
                case RessourceType.ContextQuantity:
                    return new RessourceIndicator(ressourceType, getTotalAllocated, GetAvailableContextQuantity);
                case RessourceType.PointsQuantity:
                    return new RessourceIndicator(ressourceType, getTotalAllocated, GetAvailablePointsQuantity);
                case RessourceType.BandWidthInBytePerSecond:
                    return new RessourceIndicator(ressourceType, getTotalAllocated, GetAvailableBandWidth);
                case RessourceType.CycleTimeInNs:
                    return new RessourceIndicator(ressourceType, getTotalAllocated, GetAvailableCycleTimeInNs);
                default:
                    throw new ArgumentOutOfRangeException("ressourceType", ressourceType, null);
            }
        }

        private uint GetAvailableContextQuantity()
        {
            return (uint)(_deviceCapabilities.PhasedArrayMaximumContextQuantity - _ressources[RessourceType.ContextQuantity]);
        }

        private uint GetAvailableCycleTimeInNs()
        {
            // 1e9 divided by the minimum acquisition rate gives the nanosecond budget of one
            // cycle. For example, a rate of 1000 gives 1,000,000 ns, and with 200,000 ns
            // allocated, 800,000 ns remain.
            return (uint)(1e9 / _deviceCapabilities.AcquisitionRateMinimum - _ressources[RessourceType.CycleTimeInNs]);
        }

        private uint GetAvailableBandWidth()
        {
            return (uint)(_deviceCapabilities.MaximumBandWidth - _ressources[RessourceType.BandWidthInBytePerSecond]);
        }

        private uint GetAvailablePointsQuantity()
        {
            return _deviceCapabilities.MaximumPoints - _ressources[RessourceType.PointsQuantity];
        }
    }
}
