/*
 * Adapts log4net to ILogger. The constructor resolves the configuration path, finds or creates a
 * log4net repository named by that full path, and takes a logger named after the file. Every log
 * call prefixes the message with the calling member in brackets. When the path is empty or the
 * file is missing, _log stays null, every log method does nothing and both enabled flags are
 * false.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using log4net;
using log4net.Config;
using log4net.Repository;

namespace Minoza.DiagnosticFoundation
{
    /// <summary>
    /// ILogger over log4net, configured from an XML configuration file. A relative path is taken
    /// from the application base directory. Without the file nothing is logged.
    /// </summary>
    public class Log4NetLogger : ILogger
    {
        /// <summary>
        /// The lock is static so that repository lookup and creation run one at a time across all
        /// instances. Without it, two constructors could both miss the lookup and create the same
        /// repository name twice.
        /// </summary>
        private static readonly object RepositoryLock = new object();
        private readonly ILog _log;

        /// <summary>
        /// IsEnabled reports error-level logging; info level has its own flag below.
        /// </summary>
        public bool IsEnabled => _log != null && _log.IsErrorEnabled;
        public bool IsInformationEnabled => _log != null && _log.IsInfoEnabled;

        public Log4NetLogger(string configurationFilePath)
        {
            if (string.IsNullOrEmpty(configurationFilePath))
                return;
            // Combine keeps a rooted second path unchanged, so absolute paths pass through.
            // GetFullPath normalizes the result, so one file always maps to one repository name.
            var fullPath = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, configurationFilePath));
            if (!File.Exists(fullPath))
                return;

            // One repository per configuration file, shared by every logger built from it.
            ILoggerRepository repository;
            lock (RepositoryLock)
            {
                repository = LogManager.GetAllRepositories().FirstOrDefault(r => r.Name == fullPath);
                if (repository == null)
                {
                    repository = LogManager.CreateRepository(fullPath);
                    // The configuration runs only when the repository is first created. Later
                    // instances built from the same file reuse it without reading the file again.
                    XmlConfigurator.Configure(repository, new FileInfo(fullPath));
                }
            }
            // The logger is named after the file without its extension, so "logging.config" gives
            // "logging".
            _log = LogManager.GetLogger(repository.Name, Path.GetFileNameWithoutExtension(fullPath));
        }

        public void LogInformation(string message, [CallerMemberName] string callerMemberName = null)
        {
            _log?.Info(Format(message, callerMemberName));
        }

        public void LogWarning(string message, [CallerMemberName] string callerMemberName = null)
        {
            _log?.Warn(Format(message, callerMemberName));
        }

        public void LogError(string message, [CallerMemberName] string callerMemberName = null)
        {
            _log?.Error(Format(message, callerMemberName));
        }

        public void LogError(string message, Exception exception, [CallerMemberName] string callerMemberName = null)
        {
            _log?.Error(Format(message, callerMemberName), exception);
        }

        private static string Format(string message, string callerMemberName)
        {
            // Example: the message "Started" logged from Run becomes "[Run] Started".
            return $"[{callerMemberName}] {message}";
        }
    }
}
