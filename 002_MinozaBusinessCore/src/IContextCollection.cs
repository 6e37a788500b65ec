using BaseUtil.Net.Collections;

namespace Minoza.BusinessCore
{
    /// <summary>
    /// Encapsulation of context list.
    /// </summary>
    public interface IContextCollection : IObservableReadOnlyDictionary<uint, IContext>
    {
        /// <summary>
        /// Gets the first context of the collection.
        /// </summary>
        uint FirstContextId { get; }

        /// <summary>
        /// Gets the last context of the collection.
        /// </summary>
        uint LastContextId { get; }

        /// <summary>
        /// A minimal delta expected between all the <see cref=" IAscanWindowReader.StartInDepth "/> of all the synchronous
        /// phased array groups in millimeter
        /// </summary>
        double MinimumIndexOffset { get; }
    }
}
