/*
 * Collects the GPU buffer setup for one pipeline node. The constructor creates a single
 * GpuBufferConfiguration, and each Add method passes it to a configurator that fills in its part
 * and returns actions that undo the event subscriptions it made. These actions build up in one
 * list. Build validates the configuration and hands it, with that list, to a
 * RegisteredGpuConfiguration, whose Dispose runs every action. Add calls must therefore come
 * before Build.
 */
using Minoza.DataComponent;
using Minoza.DataComponent.ProcessConfiguration;
using Minoza.DataComponent.RawData;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Minoza.BusinessCore.Pipeline.Factory.GpuNode
{
    /// <summary>
    /// Initializes a GpuNodeFactory in order to create GpuNode.
    /// </summary>
    internal sealed class GpuNodeConfigurationBuilder
    {
        private readonly GpuBufferConfiguration _gpuBufferConfiguration;
        /// <summary>
        /// Unsubscribe actions from every configurator that ran, in call order;
        /// RegisteredGpuConfiguration receives this same list instance.
        /// </summary>
        private readonly List<Action> _unregisterActions;
        private readonly IReadOnlyList<Group> _dataLayerGroups;

        public GpuNodeConfigurationBuilder(IGpuDestination gpuDestination, GpuBufferConfiguration.EncoderTypeEnum encoderType, IReadOnlyList<Group> dataLayerGroups, PatchSize patchSize, Boolean isRaster, IRawCycleFile sourceDataFile)
        {
            // Shared target that the TFM, PA and digital output configurators each fill in part.
            _gpuBufferConfiguration = new GpuBufferConfiguration(gpuDestination, encoderType, dataLayerGroups, patchSize, isRaster, sourceDataFile);
            _unregisterActions = new List<Action>();
            // Kept only for the digital output configurator, which needs the groups again after
            // construction.
            _dataLayerGroups = dataLayerGroups;
        }

        public void AddTfmScanConfigurations(List<ITotalFocusingMethodScanConfiguration> totalFocusingMethodConfigurations, IContextGroupList contextGroups, IContextIdConverter contextIdConverter)
        {
            // If there is a TFM configuration present, configure total focusing method GPU buffer
            if (totalFocusingMethodConfigurations.Any())
            {
                // The TFM configurator assigns TfmBufferDefinition even when no TFM group exists,
                // so the guard above keeps it untouched when there are no TFM scan configurations.
                IEnumerable<Action> unregisterActions = TfmScanGpuBufferConfigurator.Configure(_gpuBufferConfiguration, contextGroups, totalFocusingMethodConfigurations, contextIdConverter);
                _unregisterActions.AddRange(unregisterActions);
            }
        }

        public void AddPaConfigurations(List<IPhaseArrayConfiguration> paConfigurations, IContextGroupList contextGroups, IContextIdConverter contextIdConverter)
        {
            // If there is a PA configuration present, configure phased array GPU buffer
            if (paConfigurations.Any())
            {
                IEnumerable<Action> unregisterActions = PaGpuBufferConfigurator.Configure(_gpuBufferConfiguration, paConfigurations, contextGroups, contextIdConverter);
                _unregisterActions.AddRange(unregisterActions);
            }
        }
        
        public void AddDigitalOutputConfigurations(IReadOnlyList<AlarmConfiguration> alarmConfigurations, IContextGroupList contextGroups, IContextIdConverter contextIdConverter, CreationMode mode)
        {
            // Unlike the TFM and PA steps, this step depends on the mode rather than on whether
            // the alarm list is empty; outside acquisition, no digital output is configured and no
            // actions are added.
            if (mode == CreationMode.Acquisition)
            {
                IEnumerable<Action> unregisterActions = DigitalOutputConfigurator.Configure(_gpuBufferConfiguration, _dataLayerGroups, alarmConfigurations, contextGroups, contextIdConverter);

                // Add unregister
                _unregisterActions.AddRange(unregisterActions);
            }
        }

        public RegisteredGpuConfiguration Build()
        {
            // Validation runs once, after every Add call, so it checks the fully assembled
            // configuration.
            _gpuBufferConfiguration.Validate();
            return new RegisteredGpuConfiguration(_gpuBufferConfiguration, _unregisterActions);
        }
    }
}
