/*
 * Observable read-only map from context id to total focusing method context, also exposing the
 * first and last ids.
 */
namespace Minoza.BusinessCore
{
    using BaseUtil.Net.Collections;

    public interface ITotalFocusingMethodContextCollection
        : IObservableReadOnlyDictionary<uint, ITotalFocusingMethodContext>
    {
        uint FirstContextId { get; }       
        
        uint LastContextId { get; }
    }
}
