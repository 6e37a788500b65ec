// Stands in for the display's GPU destination, which the rendering host hands to the model
// (a renderer, not rebuilt here): plain, it draws nothing. It takes the buffers the GPU branch
// writes and keeps the last layout it was initialized with.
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

        public GpuBufferDescriptors Descriptors { get; private set; }

        public int WrittenBunchCount { get; private set; }

        public ISerializableDescription GetDescription() => null;

        public IDirectedGraph<PipelineNode> GetTreeStructure() => null;

        public void Initialize(GpuBufferDescriptors descriptors, bool scrolling)
        {
            Descriptors = descriptors;
        }

        public void Clear(IReadOnlyList<uint> modelGroupIds, GpuDataType dataTypeMask)
        {
        }

        public void ClearAll(GpuDataType dataTypeMask)
        {
        }

        public void ClearAndResetAll()
        {
            WrittenBunchCount = 0;
        }

        public void Write(IGpuBufferHeader bunchInfo, IGpuBufferData gpuBufferToTransfert)
        {
            WrittenBunchCount++;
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
            Descriptors = null;
        }
    }
}
