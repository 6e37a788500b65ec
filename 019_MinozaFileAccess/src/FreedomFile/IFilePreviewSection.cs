/*
 * Exposes a saved file's preview values, such as save time, version, notes and channel count, as
 * read-only properties.
 */
using System;

namespace Minoza.FileAccess.FreedomFile
{
    public interface IFilePreviewSection
    {
        bool IsReadOnly { get; }
        DateTime SaveDateTime { get; }
        string Version { get; }
        string Module { get; }
        string Notes { get; }
        string Header { get; }
        int ChannelQuantity { get; }
    }
}
