using Minoza.Foundation;
using Minoza.RAWCycleDataFile.Diagnostic;
using System;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;

namespace Minoza.RAWCycleDataFile;

/// <summary>
/// Serialized with XmlSerializer, so the public setters and parameterless constructor are needed.
/// </summary>
[XmlRoot]
public class DeveloperSettings
{
    public bool ValidateRawCycleDataOnRead { get; set; }
    public bool ValidateRawCycleDataOnWrite { get; set; }
    public bool EnableFullRuntimeCheck { get; set; }

    /// <summary>
    /// A file that omits a switch leaves it at the false value set here.
    /// </summary>
    public DeveloperSettings()
    {
        // All validation should be deactivated by default, since they are not needed for production
        // and may cause performance issues.
        // Developers will have to activated them in the settings file if they are needed.
        DeactivateAllValidations();
    }

    /// <summary>
    /// This method is usefull to test in production if the customer site file is OK
    /// </summary>
    /// <remarks>
    ///  When all validations are activated: 
    /// - All files are full validated after each save operation
    /// </remarks>
    public void ActivateAllValidations()
    {
        // Logged as a warning because every switch turned on slows reads and writes.
        DiagnosticSingleton.Instance.Logger.LogWarning("Minoza.RAWCycleDataFile.DeveloperSettings.DeveloperSettings.ActivateAllValidations(), performances will be slower!", "ActivateAllValidations");
        ValidateRawCycleDataOnRead = true;
        ValidateRawCycleDataOnWrite = true;
        EnableFullRuntimeCheck = true;
    }

    public void DeactivateAllValidations()
    {
        ValidateRawCycleDataOnRead = false;
        ValidateRawCycleDataOnWrite = false;
        EnableFullRuntimeCheck = false;
    }
}

/// <summary>
/// Holds the settings read from a file named after the executing assembly, in the running
/// directory.
/// </summary>
internal static class DeveloperSettingsFile
{
    private const string Extension = ".developpersettings";

    public static DeveloperSettings Current { get; set; }

    /// <summary>
    /// Loading runs once, on first use of the class, so Current is never null afterwards.
    /// </summary>
    static DeveloperSettingsFile()
    {
        LoadCurrent();
    }

    /// <summary>
    /// Returns false when the file is missing or unreadable, and Current then falls back to all
    /// validations off.
    /// </summary>
    public static bool LoadCurrent()
    {
        Current = TryRead(GetFilePath());
        if (Current == null)
        {
            Current = CreateDefault();
            return false;
        }

        return true;
    }

    public static void SaveCurrent()
    {
        Write(GetFilePath(), Current);
    }

    private static string GetFilePath()
    {
        var fileName = Assembly.GetExecutingAssembly().GetName().Name + Extension;
        return Path.Combine(DirectoryHelper.GetRunningDirectory(), fileName);
    }

    private static DeveloperSettings CreateDefault()
    {
        return new DeveloperSettings();
    }

    /// <summary>
    /// Returns null for a missing file or malformed XML; other IO errors still throw.
    /// </summary>
    private static DeveloperSettings TryRead(string path)
    {
        if( File.Exists(path) == false)
        {
            return null;
        }

        try
        {
            return Read(path);
        }
        catch (InvalidOperationException)
        {
            // XML file has wrong format
            return null;
        }
    }

    private static DeveloperSettings Read(string path)
    {
        DeveloperSettings settings;
        using (var file = new StreamReader(path))
        {
            var serializer = new XmlSerializer(typeof(DeveloperSettings));
            settings = (DeveloperSettings)serializer.Deserialize(file);
        }

        return settings;
    }

    private static void Write(string path, DeveloperSettings settings)
    {
        using (var file = new StreamWriter(path))
        {
            var serializer = new XmlSerializer(typeof(DeveloperSettings));
            serializer.Serialize(file, settings);
        }
    }
}
