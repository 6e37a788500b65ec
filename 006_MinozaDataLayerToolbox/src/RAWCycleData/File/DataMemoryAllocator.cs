/*
 * Holds one typed memory allocator for each kind of raw cycle data: encoder values, A-scan
 * descriptors, raw A-scans with 16-bit and normalized float amplitudes, cycle info, firing
 * context, C-scans with their values and points, and TFM amplitudes and columns. The constructor
 * creates every allocator and exposes each through a get-only property, so the set stays fixed
 * while each allocator can still be resized.
 */
using BaseUtil.Net.MemoryZone;
using Minoza.DataComponent;
using Minoza.DataComponent.RawData;

namespace Minoza.DataLayerToolbox.RAWCycleData.File
{
    public class DataMemoryAllocator
    {
        /// <summary>
        /// Encoders start with room for 3, the same as RawCycleDataBuilder.EncoderMaxCount; every
        /// other allocator starts empty, and RawCycleDataBuilder resizes six of them from its
        /// counted totals.
        /// </summary>
        private const int EncoderInitialCapacity = 3;
        private const int InitialCapacity = 0;

        public MemoryAllocator<EncoderValue> EncoderAllocator { get; }

        public MemoryAllocator<AscanDescriptor> AScanDescriptorAllocator { get; }

        public MemoryAllocator<RawAScan> AscanData16Allocator { get; }

        public MemoryAllocator<short> AscanAmplitudes16Allocator { get; }

        public MemoryAllocator<float> AscanAmplitudesNormalizedAllocator { get; }

        public MemoryAllocator<CycleInfo> ContextCycleInfoAllocator { get; }

        public MemoryAllocator<short> FiringContextAllocator { get; }

        public MemoryAllocator<RawCScan> CScanDataAllocator { get; }

        public MemoryAllocator<CScanValue> CScanValueAllocator { get; }

        public MemoryAllocator<CScanPoint> CScanPointAllocator { get; }

        public MemoryAllocator<float> TfmAmplitudeAllocator { get; }

        public MemoryAllocator<TFMColumn> TfmColumnDataAllocator { get; }

        public DataMemoryAllocator()
        {
            EncoderAllocator = new MemoryAllocator<EncoderValue>(EncoderInitialCapacity);
            AScanDescriptorAllocator = new MemoryAllocator<AscanDescriptor>(InitialCapacity);
            AscanData16Allocator = new MemoryAllocator<RawAScan>(InitialCapacity);
            AscanAmplitudes16Allocator = new MemoryAllocator<short>(InitialCapacity);
            AscanAmplitudesNormalizedAllocator = new MemoryAllocator<float>(InitialCapacity);
            ContextCycleInfoAllocator = new MemoryAllocator<CycleInfo>(InitialCapacity);
            FiringContextAllocator = new MemoryAllocator<short>(InitialCapacity);
            CScanDataAllocator = new MemoryAllocator<RawCScan>(InitialCapacity);
            CScanValueAllocator = new MemoryAllocator<CScanValue>(InitialCapacity);
            CScanPointAllocator = new MemoryAllocator<CScanPoint>(InitialCapacity);
            TfmAmplitudeAllocator = new MemoryAllocator<float>(InitialCapacity);
            TfmColumnDataAllocator = new MemoryAllocator<TFMColumn>(InitialCapacity);
        }
    }
}
