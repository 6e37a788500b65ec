/*
 * Covers binding to and unbinding from a configuration factory, and business pipeline
 * configuration. It also declares pixel-size and palette change notifications and two state flags
 * for a disposable scan.
 */
using System;

using Minoza.Model.Layout.Configuration;

namespace Minoza.Model.Layout.Scans
{
    internal interface IConfigurableScan : IDisposable
    {
        void BindToConfiguration (IScanConfigurationFactory scanConfigurationFactory);

        void UnbindConfiguration();

        void ConfigurePipeline (IBusinessPipelineConfigurator pipelineConfigurator);
        void OnPixelSizeChanged();
        void OnPalettesChanged();

        bool UseCurrentGroup { get; }
        bool IsUsingPipeline { get; }
    }
}
