/*
 * Passes the path and append flag straight to a new IOStreamWriter on each call.
 */
namespace Minoza.Model.Tool.GlobalWrapper
{
    public sealed class IOStreamWriterFactory : IStreamWriterFactory
    {
        public IStreamWriter CreateStreamWriter(string path, bool append)
        {
            return new IOStreamWriter(path, append);
        }
    }
}
