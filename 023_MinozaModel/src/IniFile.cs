/*
 * Reads values from an INI file through the Win32 GetPrivateProfileStringW call, behind a static
 * singleton that callers set up with CreateInstance and tear down with ResetInstance. GetBool is
 * the public read path; it goes through ReadBool and InternalReadValue and returns false when no
 * instance exists or when the read or the conversion throws. When the path contains "OmniPC", a
 * FileSystemWatcher on that file raises the static Changed event whenever the file's content
 * changes.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace Minoza.Model
{
  /// <summary>
  /// Create a New INI file to store or load data
  /// </summary>
  public class IniFile
  {
    /// <summary>
    /// Raised from the watcher callback, which FileSystemWatcher runs on a thread-pool thread, so
    /// handlers cannot assume the UI thread.
    /// </summary>
    public static event Action Changed;

    /// <summary>
    /// Buffer size in characters handed to the API; longer values come back truncated to fit.
    /// </summary>
    private const int Capacity = 512;

    private string _iniPath;
    private FileSystemWatcher _fileWatcher;

    [DllImport("kernel32", CharSet = CharSet.Unicode, SetLastError = true)]
    static extern int GetPrivateProfileStringW(String section, String key, string defaultValue, StringBuilder value, int size, string filePath);

    #region Singleton

    private static IniFile _instance;

    private IniFile(string iniFile)
    {
      // Creates an empty file if it is missing and disposes the stream at once so no handle stays
      // open.
      if (!System.IO.File.Exists(iniFile))
      {
        System.IO.File.Create(iniFile).Dispose();
      }
      _iniPath = iniFile;

      if (_iniPath.Contains("OmniPC"))
      {
        CreateFileWatcher();
      }
    }

    public static void CreateInstance(string iniFilename)
    {
      _instance = new IniFile(iniFilename);
    }

    public static void ResetInstance()
    {
      // Needs a prior CreateInstance, because _instance is dereferenced without a null check.
      _instance.RemoveFileWatcher();
      _instance = null;
    }

    #endregion

    #region Public

    /// <summary>
    /// Read Key Value from nominated app.ini file section
    /// </summary>
    public static bool GetBool(string section, string key)
    {
      if (_instance == null)
      {
        return false;
      }

      bool value = false;
      try
      {
        value = _instance.ReadBool(section, key);
      }
      catch (Exception) { }
      return value;
    }

    #endregion
    #region Private

    /// <summary>
    /// Read Key Value from nominated ini file section
    /// </summary>
    private string ReadString(string section, string key)
    {
      return InternalReadValue(section, key, _iniPath);
    }


    /// <summary>
    /// Read Key Value as long data type
    /// </summary>
    private long ReadLong(string section, string key)
    {
      return Convert.ToInt64(InternalReadValue(section, key, _iniPath));
    }

    /// <summary>
    /// Read Key Value as bool data type
    /// </summary>
    private bool ReadBool(string section, string key)
    {
      // Convert.ToBoolean accepts only "true" or "false" in any case; text such as "1" or "yes"
      // throws FormatException.
      return Convert.ToBoolean(InternalReadValue(section, key, _iniPath));
    }

    private bool KeyExists(string section, string key)
    {
      return InternalReadValue(section, key, _iniPath).Length > 0;
    }

    private static string InternalReadValue(string section, string key, string filePath, string defaultValue = "")
    {
      StringBuilder SB = new StringBuilder(Capacity);
      // The API returns the count of characters copied, so an empty or absent key gives zero and
      // ends in an IOException, which GetBool turns into false.
      if (GetPrivateProfileStringW(section, key, defaultValue, SB, SB.Capacity, filePath) == 0)
      {
        // The parameterless constructor picks up the last Win32 error, which SetLastError = true
        // keeps available.
        Win32Exception ex = new Win32Exception();
        throw new IOException("IniFile: error reading [" + section + "]." + key + " in file " + filePath + " : " + ex.Message);
      }
      return SB.ToString();
    }

    private void CreateFileWatcher()
    {
      _fileWatcher = new FileSystemWatcher()
      {
        Path = Path.GetDirectoryName(_iniPath),
        Filter = Path.GetFileName(_iniPath),
        EnableRaisingEvents = true
      };

      _fileWatcher.Changed += IniFileChanged;
    }

    private static void IniFileChanged(object sender, FileSystemEventArgs e)
    {
      if (e.ChangeType != WatcherChangeTypes.Changed)
      {
        return;
      }

      Changed?.Invoke();
    }

    private void RemoveFileWatcher()
    {
      if (_fileWatcher == null)
      {
        return;
      }

      // Unsubscribing first stops this watcher from raising Changed after the reset.
      _fileWatcher.Changed -= IniFileChanged;
      _fileWatcher = null;
    }

    #endregion
  }
}
