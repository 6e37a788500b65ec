/*
 * Exposes a column index and a SourceChanged event.
 */
namespace Minoza.BusinessCore.Pipeline
{
    using System;

    public interface ISourceColumnConfiguration
    {
        event EventHandler SourceChanged;

        ushort ColumnIndex { get; }
    }
}
