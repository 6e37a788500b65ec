using System;

namespace Minoza.Model.Tool.GlobalWrapper
{
    /// <summary>
    /// Factory for services that create IStreamWriter objects.
    /// </summary>
    public interface IStreamWriterFactory
    {
        /// <summary>
        /// Creates a new instance of IStreamWriter objects.
        /// </summary>
        /// <param name="path">Path to the file.</param>
        /// <param name="append">Should it append to the file.</param>
        IStreamWriter CreateStreamWriter(string path, bool append);
    }

    /// <summary>
    /// Proxy responsible for writing text to a log file.
    /// </summary>
    public interface IStreamWriter : IDisposable
    {
        /// <summary>
        /// Writes a string to the stream.
        /// </summary>
        /// <param name="value">The string to write to the stream.</param>
        void Write(string value);
    }
}
