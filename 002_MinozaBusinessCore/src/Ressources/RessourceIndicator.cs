/*
 * Exposes a resource type's allocated total and available quantity by calling the supplied
 * delegates on every property read. Values are therefore live rather than fixed when the indicator
 * is built.
 */
using System;

namespace Minoza.BusinessCore.Ressources
{
    internal class RessourceIndicator : IRessourceIndicator
    {
        private readonly Func<UInt32> _getTotalAllocated;
        private readonly Func<UInt32> _getAvailableQuantity;

        public RessourceIndicator(RessourceType ressourceType, Func<UInt32> getTotalAllocated, Func<UInt32> getAvailableQuantity)
        {
            RessourceType = ressourceType;
            _getTotalAllocated = getTotalAllocated;
            _getAvailableQuantity = getAvailableQuantity;
        }

        public RessourceType RessourceType { get; private set; }
        public uint TotalAllocated { get { return _getTotalAllocated(); } }
        public uint AvailableQuantity { get { return _getAvailableQuantity(); } }
    }
}
