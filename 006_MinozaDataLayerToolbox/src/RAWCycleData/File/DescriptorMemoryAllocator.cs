/*
 * Groups the allocators for a raw cycle's descriptor records: encoders, 16-bit A-scans, C-scans,
 * C-scan values and TFM columns. Encoders start with room for 3 and the others with room for 1024.
 * RawCycleDataBuilder then resizes four of them to its counted totals.
 */
using BaseUtil.Net.MemoryZone;
using Minoza.DataComponent.RawData;

namespace Minoza.DataLayerToolbox.RAWCycleData.File
{
    public class DescriptorMemoryAllocator
    {
        private const int EncoderInitialCapacity = 3;
        private const int InitialCapacity = 1024;

        public MemoryAllocator<EncodersDescriptor> EncodersDescriptorAllocator { get; }

        /// <summary>
        /// Unlike the encoder allocator, these four have public setters, so a caller can swap in
        /// another allocator after construction.
        /// </summary>
        public MemoryAllocator<AscanDescriptor> AScan16DescriptorAllocator { get; set; }

        public MemoryAllocator<CscanDescriptor> CScanDescriptorAllocator { get; set; }

        public MemoryAllocator<CscanValueDescriptor> CScanValueDescriptorAllocator { get; set; }

        public MemoryAllocator<TfmColumnDescriptor> TfmColumnDescriptorAllocator { get; set; }

        public DescriptorMemoryAllocator()
        {
            EncodersDescriptorAllocator = new MemoryAllocator<EncodersDescriptor>(EncoderInitialCapacity);
            AScan16DescriptorAllocator = new MemoryAllocator<AscanDescriptor>(InitialCapacity);
            CScanDescriptorAllocator = new MemoryAllocator<CscanDescriptor>(InitialCapacity);
            CScanValueDescriptorAllocator = new MemoryAllocator<CscanValueDescriptor>(InitialCapacity);
            TfmColumnDescriptorAllocator = new MemoryAllocator<TfmColumnDescriptor>(InitialCapacity);
        }
    }
}
