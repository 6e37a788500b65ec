/*
 * Exposes one process-wide INI file, located once from the running executable, through static
 * typed getters and a change event. Each getter and the event forward to a single IniFile created
 * in the static constructor, so every caller shares the same instance. Dispose releases that
 * instance and clears the field, and nothing in this class opens it again, so it belongs at the
 * end of the program's use of the settings.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;

namespace Minoza.DataLayerToolbox.Tools
{
    public static class AppIni
    {
        private static IniFile _ini;

        /// <summary>
        /// The path is fixed once per process; the INI sits beside the executable with the same
        /// base name, e.g. app.exe gives app.ini. The entry assembly is the program's file (under
        /// Mono the main module is the runtime); a domain with none keeps the main module.
        /// </summary>
        static AppIni()
        {
            IniPath = GetIniFilename();
            _ini = new IniFile(IniPath);
        }

        public static string IniPath { get; private set; }

        /// <summary>
        /// Checked on every access rather than cached, so it reflects the disk at the moment of the
        /// call.
        /// </summary>
        public static bool FileExists => File.Exists(IniPath);

        /// <summary>
        /// Handlers attach to the shared IniFile's own event; after Dispose, both add and remove
        /// are ignored without error.
        /// </summary>
        public static event Action Changed
        {
            add
            {
                if (_ini != null)
                {
                    _ini.Changed += value;
                }
            }

            remove
            {
                if (_ini != null)
                {
                    _ini.Changed -= value;
                }
            }
        }

        public static void Dispose()
        {
            // The null-conditional call makes a second Dispose harmless.
            _ini?.Dispose();
            _ini = null;
        }

        public static bool GetBool(string section, string key, bool defaultValue = false)
        {
            return _ini.GetBool(section, key, defaultValue);
        }

        public static int GetInt(string section, string key, int defaultValue = 0)
        {
            return _ini.GetInt(section, key, defaultValue);
        }

        public static long GetLong(string section, string key, long defaultValue = 0)
        {
            return _ini.GetLong(section, key, defaultValue);
        }

        public static float GetFloat(string section, string key, float defaultValue = 0)
        {
            return _ini.GetFloat(section, key, defaultValue);
        }

        public static double GetDouble(string section, string key, double defaultValue = 0)
        {
            return _ini.GetDouble(section, key, defaultValue);
        }

        public static string GetString(string section, string key, string defaultValue = null)
        {
            return _ini.GetString(section, key, defaultValue);
        }

        public static bool KeyExists(string section, string key)
        {
            return _ini.KeyExists(section, key);
        }

        private static string GetIniFilename()
        {
            // Path.ChangeExtension replaces only the extension, and it appends .ini when the path
            // has no extension.
            return Path.ChangeExtension(Assembly.GetEntryAssembly()?.Location ?? Process.GetCurrentProcess().MainModule.FileName, ".ini");
        }
    }
}
