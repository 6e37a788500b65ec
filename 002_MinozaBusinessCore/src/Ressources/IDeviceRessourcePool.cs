using System;

namespace Minoza.BusinessCore.Ressources
{
    /// <summary>
    /// Kinds of limited hardware resources shared among consumers of the pool.
    /// </summary>
    public enum RessourceType
    {
        ContextQuantity,
        PointsQuantity,
        BandWidthInBytePerSecond,
        CycleTimeInNs
    }

    /// <summary>
    /// Collection of ressources consumers need to queue for prior to use
    /// Facilitates their load balancing and resources status
    /// Will break out of infinite loop if there was no way for a ressource consumer to satisfy his demand
    /// </summary>
    public interface IDeviceRessourcePool
    {
        /// <summary>
        /// Creates a consumer that can demand ressource to the pool
        /// </summary>
        /// <returns>
        /// If the ressource type doesn't exist, null is returned to indicate the request for 
        /// an allocator for such non-existing ressource could not be satisfied
        /// </returns>
        IRessourceAllocator CreateRessourceAllocator(RessourceType ressourceType);

        /// <summary>
        /// Creates a ressource status indicator of the specified ressource which will inform of current top limit and 
        /// how much of the pool is free to use. Implementation should avoid throwing exceptions.
        /// </summary>
        IRessourceIndicator CreateRessourceIndicator(RessourceType ressourceType);
    }

    /// <summary>
    /// Represents an instance of a consumer of ressource
    /// Implements IDisposable so that when disposed of, the consumer is properly rid from the ressource pool
    /// and its released ressource are freed for other consumers
    /// 
    /// Acquisition of more ressource is a blocking operation in that it loops until it has the wanted amount
    /// of ressources. If it was not possible to acquire all requested ressources from the pool, then
    /// it is guaranteed the least possible amount of ressource was allocated; ie if the request could only 
    /// be partially filled. In that case, the request consumer can be safe in the knowledge it doesn't
    /// "mean-stealth" from other ressource consumers. If the ressource consumer requests more ressource than
    /// the total of the pool, it will also do its best to "complete its request up to" - but the ressources were
    /// probably shared among the consumers (unless he's the only one).
    /// </summary>
    public interface IRessourceAllocator : IDisposable, IRessourceIndicator
    {
        /// <summary>
        /// Distinguishes consumers in the same pool.
        /// </summary>
        uint Identifier { get; }

        /// <summary>
        /// What part of the total ressource did this consumer manage to individually hog
        /// </summary>
        uint AllocatedByThis { get; }

        /// <summary>
        /// Blocking call to asynchronous buy action.
        /// </summary>
        /// <param name="quantityToAcquire">
        /// While this call may help the quantity remaining changes, it is 
        /// impossible for this particular ressource to return to the pool without new code
        /// </param>
        /// <returns>the quantity acquired in the best effort basis. This may be less than
        /// requested when considering the quantity remaining may change.</returns>
        uint Acquire(uint quantityToAcquire);

        /// <summary>
        /// This call will return a blocking call to asynchronous release action, (albeit the work should be done quickly in any case)
        /// </summary>
        uint Release(uint quantityToRelease);
    }

    /// <summary>
    /// interface specifies the ability to query the total and remaining amount
    /// of a given ressource.
    /// </summary>
    public interface IRessourceIndicator
    {
        /// <summary>
        /// The consumer provides the type of ressource he is interested to buy from the device.
        /// </summary>
        RessourceType RessourceType { get; }

        /// <summary>
        /// The total quantity of ressource the hardware implementation allocated to the pool
        /// </summary>
        uint TotalAllocated { get; }

        /// <summary>
        /// The amount of ressource units sold from the pool
        /// </summary>
        uint AvailableQuantity { get; }
    }
}
