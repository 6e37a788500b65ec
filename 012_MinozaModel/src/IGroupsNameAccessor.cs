/*
 * Lists the automatic group names that are already in use, as strings.
 */
using System.Collections.Generic;

namespace Minoza.Model
{
    internal interface IGroupsNameAccessor
    {
        IReadOnlyList<string> GetAllUsedGroupAutoNames();
    }
}
