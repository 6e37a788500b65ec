using BaseUtil.Net.Collections;

namespace Minoza.BusinessCore.FullMatrixCapture
{
    /// <summary>
    ///     Specify total focusing method contexts
    /// </summary>
    public interface ITotalFocusingMethodContextCollection : IObservableReadOnlyDictionary<uint, ITotalFocusingMethodContext>
    {
        /// <summary>
        ///     Gets the identifier of the first context.
        /// </summary>
        uint FirstContextId { get; }

        /// <summary>
        ///     Gets the identifier of the last context.
        /// </summary>
        uint LastContextId { get; }
    }
}
