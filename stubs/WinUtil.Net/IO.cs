// Stand-in for the maker's WinUtil.Net library (WinUtil.Net.IO): file-name helpers.
using System.Linq;

namespace WinUtil.Net.IO
{
    public static class Path
    {
        /// <summary>Replaces each character that a file name may not hold with <paramref name="replacement"/>.</summary>
        public static string SanitizeFileName(string fileName, string replacement)
        {
            var invalid = System.IO.Path.GetInvalidFileNameChars().Concat(new[] { '\\', '/', ':', '*', '?', '"', '<', '>', '|' }).ToArray();
            return string.Concat(fileName.Select(c => invalid.Contains(c) ? replacement : c.ToString()));
        }
    }
}
