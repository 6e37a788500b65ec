/*
 * Process-wide singleton that loads Settings from a dxengine.settings file next to the assembly,
 * or uses defaults, with debug mode off, when it is absent.
 */
using System.Collections.Concurrent;
using System.IO;
using System.Reflection;

namespace DxEngine.Utils
{
    /// <summary>
    /// Singleton for accessing the services in DxEngine.
    /// </summary>
    public sealed class ServiceLocator
    {
        public static ServiceLocator Instance { get; } = new ServiceLocator();

        public Settings Settings { get; }

        private ServiceLocator()
        {
            var dir = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "dxengine.settings");
            // A file that exists but fails to deserialize makes this constructor throw.
            Settings = File.Exists(dir) ? XmlParser.Parse<Settings>(dir) : new Settings();
        }
    }
}
