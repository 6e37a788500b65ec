using System.Collections.Generic;

namespace Minoza.Model.UltrasoundTechnology
{
    /// <summary>
    /// Group lookup; the two TryGetById overloads differ only by the out type.
    /// </summary>
    internal interface IGroupCollectionQueries
    {
        /// <summary>
        /// Get all available Groups.
        /// </summary>
        /// <returns>List of available Groups.</returns>
        IEnumerable<IInternalGroup> GetAll();

        /// <summary>
        /// Get a Group using its idientifier.
        /// </summary>
        /// <param name="id">Group Identifier.</param>
        /// <param name="group">Group associated with specified identifier. Null if not found.</param>
        /// <returns>True if the group is found.</returns>
        bool TryGetById(uint id, out Group group);

        /// <summary>
        /// Get a Group using its internal idientifier.
        /// </summary>
        /// <param name="id">Group Identifier.</param>
        /// <param name="group">Group associated with specified identifier. Null if not found.</param>
        /// <returns>True if the group is found.</returns>
        bool TryGetById(uint id, out IInternalGroup group);

        /// <summary>
        /// Get internal Group using its identifier.
        /// </summary>
        /// <param name="id">Group Identifier.</param>
        /// <returns>Group associated with specified identifier.</returns>
        IInternalGroup GetById(uint id);
    }
}
