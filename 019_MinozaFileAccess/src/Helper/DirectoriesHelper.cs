/*
 * Resolves the application's folder. The two PC application types get a per-user folder under
 * local application data, named after the vendor, the application and the executing assembly's
 * file major and minor version; every other type falls back to the running directory.
 */
namespace Minoza.FileAccess.Helper
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Reflection;
    using Minoza.FileAccess.FreedomFile;
    using Minoza.Foundation;

    /// <summary>
    /// Provides some methods related to directories.
    /// </summary>
    public static class DirectoriesHelper
    {
        /// <summary>
        /// Gets the application directory
        /// </summary>
        /// <returns>The path to the application directory</returns>
        public static string GetApplicationDirectory(ApplicationType applicationType)
        {
            if (applicationType == ApplicationType.OmniPC)
            {
                // Only the major and minor parts are used, so file version 3.2.1 gives a folder
                // ending in \3.2, and builds that differ only in later parts share one folder.
                FileVersionInfo fileVersionInfo = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
                string localAppData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                return localAppData + @"\ExampleVendor\OmniPC\" + fileVersionInfo.FileMajorPart + "." + fileVersionInfo.FileMinorPart;
            }
            else if (applicationType == ApplicationType.ScanPlanPC)
            {
                FileVersionInfo fileVersionInfo = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
                string localAppData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                return localAppData + @"\ExampleVendor\ScanPlanPC\" + fileVersionInfo.FileMajorPart + "." + fileVersionInfo.FileMinorPart;
            }

            return DirectoryHelper.GetRunningDirectory();
        }
    }
}
