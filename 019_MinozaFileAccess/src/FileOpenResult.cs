/*
 * Immutable result of an open: the OpenResult, the Setup read from the file, and the file's full
 * path.
 */
using Minoza.Model.File;
using Minoza.Model.Tool;

namespace Minoza.FileAccess
{
    public class FileOpenResult
    {
        public OpenResult OpenResult { get; }

        public Setup Setup { get; }

        public string FullPath { get; }

		public FileOpenResult(OpenResult openResult, Setup setup, string fullPath)
        {
            OpenResult = openResult;
            Setup = setup;
            FullPath = fullPath;
        }
    }
}
