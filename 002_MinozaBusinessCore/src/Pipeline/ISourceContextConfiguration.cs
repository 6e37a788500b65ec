/*
 * Exposes a context id and a SourceChanged event.
 */
namespace Minoza.BusinessCore.Pipeline
{
    using System;

    public interface ISourceContextConfiguration
    {
        event EventHandler SourceChanged;

        ushort ContextId { get; }
    }
}
