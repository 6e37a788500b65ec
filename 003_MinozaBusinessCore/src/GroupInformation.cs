using System;

namespace Minoza.BusinessCore
{
    /// <summary>
    /// Object providing basic information about a group.
    /// </summary>
    public class GroupInformation
    {
        #region Properties

        /// <summary>
        /// Gets the id of the group.
        /// </summary>
        public uint GroupId { get; }

        /// <summary>
        /// Gets an error message.
        /// </summary>
        public string ErrorMessage { get; }

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="GroupInformation"/> class.
        /// </summary>
        /// <param name="groupId">The id of the group.</param>
        /// <param name="errorMessage">The error message.</param>
        public GroupInformation(uint groupId, string errorMessage)
        {
            // No validation is done here, so the error message may be null or empty.
            GroupId = groupId;
            ErrorMessage = errorMessage;
        }
    }
}
