namespace Minoza.BusinessCore
{
    /// <summary>
    /// Associates a group ID with an optional error message.
    /// </summary>
    public class GroupInformation
    {
        /// <summary>
        /// The group ID.
        /// </summary>
        public uint GroupId { get; }

        /// <summary>
        /// The error message, if any, associated to the group.
        /// </summary>
        public string ErrorMessage { get; }

        /// <summary>
        /// Public constructor.
        /// </summary>
        /// <param name="groupId">The group ID.</param>
        /// <param name="errorMessage">The error message, or null if no error.</param>
        public GroupInformation(uint groupId, string errorMessage)
        {
            GroupId = groupId;
            ErrorMessage = errorMessage;
        }
    }
}
