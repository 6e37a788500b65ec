/*
 * Dumps configuration trees as XML files into the running directory. Files from an earlier dump
 * with the same prefix are deleted first. Each tree is then written to a file named from the
 * prefix and its DebugName, passed through SanitizeFileName with an underscore replacement.
 */
namespace Minoza.BusinessCore.Pipeline
{
    using DataComponent;
    using Foundation;
    using System.Collections.Generic;
    using System.IO;

    internal static class ConfigurationTreeXmlSerializer
    {
        private const string XmlConfigurationFileExtension = ".xml";

        public static void LogTrees(string filePrefix, IEnumerable<ConfigurationTree> configurationTrees)
        {
            string workFolderPath = DirectoryHelper.GetRunningDirectory();
            ClearXmlConfigurationTreeFiles(workFolderPath, filePrefix);

            foreach (var configurationTree in configurationTrees)
            {
                // Trees that share a DebugName map to the same file, and the last one written
                // wins.
                var xmlTreeFileName = filePrefix + configurationTree.DebugName;
                xmlTreeFileName = WinUtil.Net.IO.Path.SanitizeFileName(xmlTreeFileName, "_");
                string xmlTreePath = workFolderPath + xmlTreeFileName + XmlConfigurationFileExtension;
                string xmlTreeContent = configurationTree.ToXmlString();
                System.IO.File.WriteAllText(xmlTreePath, xmlTreeContent);
            }
        }

        private static void ClearXmlConfigurationTreeFiles(string folderPath, string filePrefix)
        {
            var fileToDeletePath = Directory.GetFiles(folderPath, filePrefix + "*.xml");
            foreach (var filePath in fileToDeletePath)
            {
                File.Delete(filePath);
            }
        }
    }
}
