using Minoza.DataComponent.ProcessConfiguration;
using System;
using System.Collections.Generic;

namespace Minoza.BusinessCore.Pipeline.Factory.GpuNode
{
    /// <summary>
    /// Class that will encapsulate all stuffs required to make a PA pipeline
    /// </summary>
    internal sealed class RegisteredGpuConfiguration : IDisposable
    {
        /// <summary>
        /// Held as given, so a lazily evaluated sequence would be enumerated again on each Dispose.
        /// </summary>
        private readonly IEnumerable<Action> _unregisterActions;

        /// <summary>
        /// Gets the current destination GpuNode
        /// </summary>
        public GpuBufferConfiguration GpuBufferConfiguration { get; }

        /// <summary>
        /// Builds a new RegisteredGpuConfiguration instance
        /// </summary>
        /// <param name="configuration">The GPU configuration instance</param>
        /// <param name="unregisterActions">All action unregistering actions</param>
        public RegisteredGpuConfiguration(GpuBufferConfiguration configuration, IEnumerable<Action> unregisterActions)
        {
            _unregisterActions = unregisterActions;
            GpuBufferConfiguration = configuration;
        }

        /// <summary>
        /// Disposes the current GPU configuration
        /// </summary>
        public void Dispose()
        {
            // From events
            foreach (Action action in _unregisterActions)
            {
                // Each action detaches one listener; running Dispose twice runs them all again.
                action();
            }
        }
    }
}
