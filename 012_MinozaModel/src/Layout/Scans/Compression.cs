using System;

namespace Minoza.Model.Layout.Scans
{
    /// <summary>
    /// The compression of a surface view. The contract carries no settings, so there is nothing
    /// to hold or release.
    /// </summary>
    internal sealed class Compression : ICompression, IDisposable
    {
        public void Dispose()
        {
        }
    }
}
