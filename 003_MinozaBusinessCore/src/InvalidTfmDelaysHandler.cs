namespace Minoza.BusinessCore
{
    using System.Collections.Generic;

    /// <summary>
    /// A delegate which defines the event handler signature for the event
    /// <see cref="IGroupList.GroupLawInvalidForTransfer"/>.
    /// </summary>
    /// <param name="groupInformation">
    /// A structure containing the information for the group
    /// which tried the law transfer and failed.
    /// </param>
    public delegate void InvalidTfmDelaysHandler(IEnumerable<GroupInformation> groupInformation);
}
