/*
 * Wraps the shared lateral-wave resources for the lateral wave image filter module. The
 * description nests the resources' own description, and Validate only requires the resources to be
 * present.
 */
using System;
using System.Collections.Generic;
using WinUtil.Net.Threading;

namespace Minoza.DataComponent.ProcessConfiguration
{
    /// <summary>
    /// This class holds configuration for the process module 'LateralWaveImageFilter'.
    /// </summary>
    public class LateralWaveConfiguration :  IConfiguration<LateralWaveConfiguration>
    {
        private readonly ThreadIdWatcher _watcher;

        /// <summary>
        /// Allow to share resources between components. 
        /// </summary>
        public LateralWaveSharedResources SharedResources { get; }

        public LateralWaveConfiguration(LateralWaveSharedResources sharedResources)
        {
            _watcher = new ThreadIdWatcher();
            SharedResources = sharedResources;
        }

        /// <inheritdoc />
        public LateralWaveConfiguration Clone()
        {
            // The copy points at the same resources object, so buffers registered through either
            // configuration are visible to both.
            return new LateralWaveConfiguration(SharedResources);
        }

        /// <inheritdoc />
        public override string ToString()
        {
            return GetDescription().ToString();
        }

        /// <inheritdoc />
        public ISerializableDescription GetDescription()
        {
            var childNodes = new List<ISerializableDescription>();

            // This child wraps the resources' description under a SharedResources node, and the
            // block below adds the same description again directly.
            childNodes.Add(new SerializableDescription("SharedResources", null, new[]
            {
                SharedResources.GetDescription()
            }));

            if (SharedResources != null)
            {
                childNodes.AddRange(new[]
                {
                    SharedResources.GetDescription()
                });
            }

            return new SerializableDescription(nameof(LateralWaveConfiguration), null, childNodes);
        }

        /// <inheritdoc />
        public void Validate()
        {
            // The constructor accepts a null resources object; it is rejected only here.
            if (SharedResources == null)
            {
                throw new ArgumentException($"{nameof(SharedResources)} cannot be null");
            }
        }
    }
}
