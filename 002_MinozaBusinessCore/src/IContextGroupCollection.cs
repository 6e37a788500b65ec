using BaseUtil.Net.Collections;


namespace Minoza.BusinessCore
{
    /// <summary>
    /// Observable dictionary of context groups indexed by their identifier.
    /// </summary>
    public interface IContextGroupCollection : IObservableDictionary<uint, IContextGroup>
    {
        /// <summary>
        /// Replaces a context group by another one.
        /// </summary>
        /// <param name="sourceGroup">Group to replace.</param>
        /// <param name="newGroup">Group replacing <paramref name="sourceGroup"/>.</param>
        void Swap(IContextGroup sourceGroup, IContextGroup newGroup);
    }
}
