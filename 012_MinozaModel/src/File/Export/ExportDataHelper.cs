/*
 * Builds export file paths from a data file name, a stamp of the current local time and an
 * extension.
 */
using System;
using System.Globalization;
using System.IO;

namespace Minoza.Model.File.Export
{
    public class ExportDataHelper
    {
        public static string GetFilePath(string exportLocation, string dataFileName, string extension)
        {
            var strippedFileName = Path.GetFileNameWithoutExtension(dataFileName);
            // The escaped h, m and s are literal letters, so the stamp reads: underscore,
            // year_month_day, a space, then hours h, minutes m, seconds s, in invariant culture.
            var timeStamp = DateTime.Now.ToString("_yyyy_MM_dd HH\\hmm\\mss\\s", CultureInfo.InvariantCulture);

            var fileName = strippedFileName + timeStamp + extension;
            return Path.Combine(exportLocation, fileName);
        }
    }
}
