/*
 * Identifies a data source by column index and raises SourceChanged when that source changes.
 */
using System;


namespace Minoza.BusinessCore.Pipeline
{
    public interface ISourceColumnConfiguration
    {
        event EventHandler SourceChanged;

        ushort ColumnIndex { get; }
    }
}
