/*
 * Loads an .ini file into a case-insensitive map of sections, each holding a case-insensitive map
 * of keys to values, and answers typed lookups from that in-memory snapshot. The constructor
 * parses the file once. When the directory exists, it also starts a FileSystemWatcher filtered to
 * the file's name. Every watcher event reparses the whole file without holding the lock, swaps the
 * snapshot reference under the lock, then raises Changed. All getters go through GetString, so a
 * reader sees either the old map or the new one, never one still being filled.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace Minoza.DataLayerToolbox.Tools
{
    /// <summary>
    /// Reads an .ini file ([section] headers, key=value lines, ';' or '#' comments). Sections and
    /// keys are matched without regard to case. The file is read again, and Changed raised, when
    /// it is written, created, renamed or deleted. A missing file reads as empty, so every getter
    /// returns its default.
    /// </summary>
    public class IniFile : IDisposable
    {
        /// <summary>
        /// Absolute path, resolved against the working directory once at construction, so later
        /// reloads read the same file even if the working directory changes.
        /// </summary>
        private readonly string _path;
        /// <summary>
        /// Guards only the read and the swap of _sections, so slow file I/O in Read never blocks
        /// the getters.
        /// </summary>
        private readonly object _lock = new object();
        /// <summary>
        /// Replaced wholesale on each reload and never edited in place after Read returns it.
        /// </summary>
        private Dictionary<string, Dictionary<string, string>> _sections;
        /// <summary>
        /// Stays null when the directory did not exist at construction, so that instance never
        /// reloads; Dispose also sets it back to null.
        /// </summary>
        private FileSystemWatcher _watcher;

        public IniFile(string path)
        {
            _path = Path.GetFullPath(path);
            _sections = Read(_path);

            // The watcher needs an existing directory: if it is missing now, the file is read once
            // as empty and a later creation of it is never noticed.
            string directory = Path.GetDirectoryName(_path);
            if (Directory.Exists(directory))
            {
                // The filter is the bare file name, so only events for this one file reach
                // OnFileChanged.
                _watcher = new FileSystemWatcher(directory, Path.GetFileName(_path));
                // All four event kinds share one handler that just rereads; after a delete or a
                // rename away, Read fails to open the file and the snapshot becomes empty.
                _watcher.Changed += OnFileChanged;
                _watcher.Created += OnFileChanged;
                _watcher.Deleted += OnFileChanged;
                _watcher.Renamed += OnFileChanged;
                // Enabled last, after every handler is attached, so no event can arrive before the
                // wiring is complete.
                _watcher.EnableRaisingEvents = true;
            }
        }

        /// <summary>
        /// Raised from the watcher's event thread once per watcher event, after the new snapshot is
        /// visible, so one save can raise it more than once.
        /// </summary>
        public event Action Changed;

        /// <summary>
        /// A second call does nothing because _watcher is null by then; the getters keep answering
        /// from the last snapshot after disposal.
        /// </summary>
        public void Dispose()
        {
            if (_watcher != null)
            {
                _watcher.EnableRaisingEvents = false;
                _watcher.Dispose();
                _watcher = null;
            }
        }

        public bool GetBool(string section, string key, bool defaultValue = false)
        {
            string text = GetString(section, key);
            if (text == null)
            {
                return defaultValue;
            }

            // bool.TryParse accepts "true" or "false" in any letter case; otherwise an integer is
            // tried, so "1" gives true, "0" false, "-3" true, and "yes" falls back to
            // defaultValue.
            if (bool.TryParse(text, out bool value))
            {
                return value;
            }

            if (long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out long number))
            {
                return number != 0;
            }

            return defaultValue;
        }

        public int GetInt(string section, string key, int defaultValue = 0)
        {
            // A missing key yields null, which TryParse rejects, so defaultValue comes back;
            // NumberStyles.Integer allows surrounding spaces and a sign but no group separators,
            // so "1,000" and "3000000000" also give the default.
            return int.TryParse(GetString(section, key), NumberStyles.Integer, CultureInfo.InvariantCulture, out int value)
                ? value
                : defaultValue;
        }

        public long GetLong(string section, string key, long defaultValue = 0)
        {
            // Same rules as GetInt over the long range, so "3000000000" parses here.
            return long.TryParse(GetString(section, key), NumberStyles.Integer, CultureInfo.InvariantCulture, out long value)
                ? value
                : defaultValue;
        }

        public float GetFloat(string section, string key, float defaultValue = 0)
        {
            // NumberStyles.Float with the invariant culture takes "1.5" and "1e3", but "1,5" fails
            // and gives defaultValue.
            return float.TryParse(GetString(section, key), NumberStyles.Float, CultureInfo.InvariantCulture, out float value)
                ? value
                : defaultValue;
        }

        public double GetDouble(string section, string key, double defaultValue = 0)
        {
            // Same parsing rules as GetFloat, at double precision.
            return double.TryParse(GetString(section, key), NumberStyles.Float, CultureInfo.InvariantCulture, out double value)
                ? value
                : defaultValue;
        }

        public string GetString(string section, string key, string defaultValue = null)
        {
            lock (_lock)
            {
                // Both levels compare ignoring case, so a "[Main]" section with "Port=1" answers
                // GetString("main", "PORT"); a null section or key makes TryGetValue throw
                // ArgumentNullException.
                return _sections.TryGetValue(section, out var keys) && keys.TryGetValue(key, out var value)
                    ? value
                    : defaultValue;
            }
        }

        /// <summary>
        /// A key written as "k=" stores an empty string rather than null, so it still counts as
        /// existing.
        /// </summary>
        public bool KeyExists(string section, string key)
        {
            return GetString(section, key) != null;
        }

        private void OnFileChanged(object sender, FileSystemEventArgs e)
        {
            var sections = Read(_path);
            lock (_lock)
            {
                _sections = sections;
            }

            // Invoked outside the lock, so a handler can call the getters without deadlocking;
            // with no subscribers the null check skips the call.
            Changed?.Invoke();
        }

        private static Dictionary<string, Dictionary<string, string>> Read(string path)
        {
            // Section names compare ignoring case, so "[A]" and "[a]" end up as one section at the
            // lookup below.
            var sections = new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);
            string[] lines;
            try
            {
                lines = File.ReadAllLines(path);
            }
            catch (IOException)
            {
                // Missing, or being written right now: read as empty until the next change.
                return sections;
            }
            catch (UnauthorizedAccessException)
            {
                // Denied access is treated like a missing file: an empty snapshot, so every getter
                // returns its default.
                return sections;
            }

            // Null until the first header, so key=value lines that appear before any section are
            // dropped by the check below.
            Dictionary<string, string> current = null;
            foreach (string rawLine in lines)
            {
                // Trimming lets indented headers and comments be recognized; a trailing comment on
                // a value line is not stripped, so "a=1 ;x" stores "1 ;x".
                string line = rawLine.Trim();
                if (line.Length == 0 || line[0] == ';' || line[0] == '#')
                {
                    continue;
                }

                // Both brackets must be present after trimming; a line like "[Main" falls through
                // to the key check and, having no '=', is skipped.
                if (line[0] == '[' && line[line.Length - 1] == ']')
                {
                    string name = line.Substring(1, line.Length - 2).Trim();
                    // A repeated header reopens the existing section, so its later keys merge in
                    // and still lose to earlier duplicates.
                    if (!sections.TryGetValue(name, out current))
                    {
                        current = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                        sections.Add(name, current);
                    }

                    continue;
                }

                // Splits at the first '=', so "url=a=b" gives key "url" and value "a=b".
                int separator = line.IndexOf('=');
                // A separator index of 0 means an empty key, as in "=x", and -1 means no '='; both
                // lines are skipped.
                if (current == null || separator <= 0)
                {
                    continue;
                }

                string key = line.Substring(0, separator).Trim();
                string value = line.Substring(separator + 1).Trim();
                // Strips one pair of outer double quotes and keeps the spaces inside, so a value
                // of quote-space-a-space-quote becomes " a "; a lone quote character stays as it
                // is because the length must be at least 2.
                if (value.Length >= 2 && value[0] == '"' && value[value.Length - 1] == '"')
                {
                    value = value.Substring(1, value.Length - 2);
                }

                // The first occurrence of a key wins, as with the Windows profile functions.
                if (!current.ContainsKey(key))
                {
                    current.Add(key, value);
                }
            }

            return sections;
        }
    }
}
