/*
 * Owns one StreamWriter, opened on the path at construction, which appends when append is true and
 * overwrites otherwise. Write passes text straight through, and Dispose closes the writer.
 */
using System.IO;

namespace Minoza.Model.Tool.GlobalWrapper
{
    /// <summary>
    /// Writes text to a file through a System.IO.StreamWriter.
    /// </summary>
    public sealed class IOStreamWriter : IStreamWriter
    {
        private readonly StreamWriter _writer;

        public IOStreamWriter(string path, bool append)
        {
            _writer = new StreamWriter(path, append);
        }

        public void Write(string value)
        {
            _writer.Write(value);
        }

        public void Dispose()
        {
            _writer.Dispose();
        }
    }
}
