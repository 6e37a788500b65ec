/*
 * Looks up configurators by PipelineConfigurationKey, or by frequency and group id with an
 * optional index, and removes them by key. The out modifier makes it covariant, so a selector of
 * ITotalFocusingMethodEndScanDataConfigurator also serves as one of
 * ITotalFocusingMethodScanDataConfigurator.
 */
using System;
using System.Collections.Generic;

namespace Minoza.Model.Layout.Configuration
{
    internal interface IConfiguratorSelector<out TConfigurator>
    {
        IReadOnlyCollection<PipelineConfigurationKey> Keys { get; }

        Boolean IsReadOnly { get; }

        TConfigurator this[PipelineConfigurationKey key] { get; }
        TConfigurator this[UInt32 pipelineFrequency, UInt32 groupId] { get; }
        TConfigurator this[UInt32 pipelineFrequency, UInt32 groupId, UInt32 index] { get; }

        Boolean ContainsKey(PipelineConfigurationKey key);
        Boolean ContainsKey(UInt32 pipelineFrequency, UInt32 groupId);
        Boolean ContainsKey(UInt32 pipelineFrequency, UInt32 groupId, UInt32 index);

        void Remove(PipelineConfigurationKey key);
    }
}
