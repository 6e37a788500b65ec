/*
 * A file controller that can also start a new stream; unlike IFileAccess.CreateNewStream, it
 * returns no success flag.
 */
namespace Minoza.Model.File
{
    public interface IInternalFileController : IFileController
    {
        void CreateNewStream(bool forceNewFile);
    }
}
