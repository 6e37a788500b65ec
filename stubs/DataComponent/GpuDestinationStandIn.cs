// Stands in for the display's GPU destination, which the rendering host hands to the model
// (a renderer, not rebuilt here): plain, it takes what the GPU branch writes and draws nothing.
using System;
using System.Collections.Generic;
using BaseUtil.Net;
using Minoza.DataComponent.GraphTheory;
using Minoza.DataComponent.Diagnostic;
using Minoza.DataComponent.GpuBuffer;

namespace Minoza.DataComponent
{
    public sealed class GpuDestinationStandIn : IGpuDestination, IDisposable
    {
        public event EventHandler<AmplitudeMultiplierEventArgs> AmplitudeMultiplierChanged;

        public ISerializableDescription GetDescription() => null;

        public IDirectedGraph<PipelineNode> GetTreeStructure() => null;

        public void Initialize(GpuBufferDescriptors descriptors, bool scrolling)
        {
        }

        public void Clear(IReadOnlyList<uint> modelGroupIds, GpuDataType dataTypeMask)
        {
        }

        public void ClearAll(GpuDataType dataTypeMask)
        {
        }

        public void ClearAndResetAll()
        {
        }

        public void Write(IGpuBufferHeader bunchInfo, IGpuBufferData gpuBufferToTransfert)
        {
        }

        public void ResetScrolling(GpuDataType resetScrollingDataMask)
        {
        }

        public void UpdateSscan(uint groupIdentifier)
        {
        }

        public void DeactivateLayout()
        {
        }

        public void HideLayout()
        {
        }

        public void UpdateConfigurationForAllScans()
        {
        }

        /// <summary>
        /// The controller that was handed the destination disposes it.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
