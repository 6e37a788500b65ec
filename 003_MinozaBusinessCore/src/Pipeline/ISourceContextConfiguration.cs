/*
 * Identifies a data source by context id and raises SourceChanged when that source changes.
 */
using System;


namespace Minoza.BusinessCore.Pipeline
{
    public interface ISourceContextConfiguration
    {
        event EventHandler SourceChanged;

        ushort ContextId { get; }
    }
}
