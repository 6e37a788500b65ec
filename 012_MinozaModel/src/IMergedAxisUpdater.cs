/*
 * Sets the group ids to merge, with a flag for also including the current group.
 */
namespace Minoza.Model
{
    internal interface IMergedAxisUpdater
    {
        void SetGroupIds(System.Collections.Generic.IEnumerable<uint> ids, bool includeCurrentGroup);
    }
}
