/*
 * Loads and saves the process-wide DeveloperSettings as XML in the directory that
 * DirectoryHelper.GetRunningDirectory reports. The static constructor loads once, on first use of
 * the class. LoadCurrent can reload, and SaveCurrent writes whatever CurrentSettings holds back to
 * the same path.
 */
using Minoza.Foundation;
using System;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;

namespace Minoza.BusinessCore.DeveloperSettings
{
  public static class DeveloperSettingsFile
  {
    private const string Extension = ".developpersettings";

    public static DeveloperSettings CurrentSettings { get; set; }

    static DeveloperSettingsFile()
    {
      LoadCurrent();
    }

    public static void LoadCurrent()
    {
      CurrentSettings = ReadOrDefault(GetFilePath());
    }

    public static void SaveCurrent()
    {
      Write(GetFilePath(), CurrentSettings);
    }

    private static string GetFilePath()
    {
      // The file name is the name of the assembly holding this code plus the extension, so the
      // path follows that assembly, not the launching program.
      var fileNameWithoutExtension = Assembly.GetExecutingAssembly().GetName().Name;
      return Path.Combine(DirectoryHelper.GetRunningDirectory(), fileNameWithoutExtension + Extension);
    }

    private static DeveloperSettings CreateDefault()
    {
      return new DeveloperSettings();
    }

    private static DeveloperSettings ReadOrDefault(string path)
    {
      // A missing file is not an error: defaults are used, and nothing is written until
      // SaveCurrent is called.
      if (!File.Exists(path))
      {
        return CreateDefault();
      }
      try
      {
        return Read(path);
      }
      catch (InvalidOperationException)
      {
        return CreateDefault();
      }
    }

    private static DeveloperSettings Read(string path)
    {
      using (var reader = new StreamReader(path))
      {
        var serializer = new XmlSerializer(typeof(DeveloperSettings));
        return (DeveloperSettings)serializer.Deserialize(reader);
      }
    }

    private static void Write(string path, DeveloperSettings settings)
    {
      // StreamWriter creates the file, or overwrites an existing one in full.
      using (var writer = new StreamWriter(path))
      {
        var serializer = new XmlSerializer(typeof(DeveloperSettings));
        serializer.Serialize(writer, settings);
      }
    }
  }
}
