/*
 * Reads and writes the per-cycle descriptor records for A-scans, C-scans, TFM columns, encoders
 * and digital inputs, each stored as its own dataset under MXU in the HDF5 file. Reading happens
 * only when at least one of those datasets exists. It then makes one single-record memory zone per
 * expected record, using counts supplied by the caller, links them as adjacent zones, and fills
 * the first adjacent zone's buffer from the matching dataset. Writing passes each collection to
 * WriteDescriptor. The digital-input record is written, and read back, only when encoders are
 * present.
 */
using System;
using BaseUtil.Net.MemoryZone;
using Minoza.DataComponent.RawData;
using Minoza.DataLayerToolbox.RAWCycleData.File;
using Minoza.RAWCycleDataFile.RawCycleFile.NdeFile.Hdf5;

namespace Minoza.RAWCycleDataFile.RawCycleFile.NdeFile
{
    internal static partial class ApplicationDataDescriptors
    {
        /// <summary>
        /// Expected record count for each dataset. Allocation and reading both take their sizes
        /// from this one value, so the buffer always fits the read.
        /// </summary>
        private struct DescriptorsCount
        {
            public long Ascan;

            public long Cscan;

            public long Tfm;

            public long Encoder;

            /// <summary>
            /// Either zero or one record: a single digital-input descriptor exists only when there
            /// is at least one encoder, which matches the condition in Write.
            /// </summary>
            public long DigitalInput
            {
                get
                {
                    return Encoder == 0 ? 0 : 1;
                }
            }
        }

        private const int NumberOfGates = 3;

        /// <summary>
        /// Returns true on the first of the five datasets found, so a file holding any one of them
        /// counts as having a descriptor section.
        /// </summary>
        public static bool HasDescriptorSection(IntPtr h5File)
        {
            foreach (string path in new string[5]
            {
                "MXU/AscanDescriptor",
                "MXU/CscanDescriptor",
                "MXU/TfmColumnDescriptor",
                "MXU/EncoderColumnDescriptor",
                "MXU/DigitalInputColumnDescriptor"
            })
            {
                if (UnifiedFileAccess.ApplicationDatasetExists(h5File, path))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns null when the file has no descriptor dataset. Otherwise record counts come from
        /// the caller's beam and encoder counts, not from the file.
        /// </summary>
        public static IRawCycleDescriptor ReadDescriptorFromFile(IntPtr h5File, long allPaGroupsBeamsCount, long allTfmGroupsBeamsCount, long encoderCount)
        {
            if (HasDescriptorSection(h5File))
            {
                return GetDescriptorsFromFile(h5File, allPaGroupsBeamsCount, allTfmGroupsBeamsCount, encoderCount);
            }
            return null;
        }

        /// <summary>
        /// The digital-input descriptor is written only when the encoder collection holds at least
        /// one record, so reading expects it only under that same condition.
        /// </summary>
        public static void Write(IntPtr h5File, IRawCycleDescriptor cycleDescriptor)
        {
            WriteDescriptor(h5File, cycleDescriptor.AscanDescriptors, "AscanDescriptor", "MXU/AscanDescriptor");
            WriteDescriptor(h5File, cycleDescriptor.CscanDescriptors, "CscanDescriptor", "MXU/CscanDescriptor");
            WriteDescriptor(h5File, cycleDescriptor.TfmColumnDescriptor, "TfmColumnDescriptor", "MXU/TfmColumnDescriptor");
            WriteDescriptor(h5File, cycleDescriptor.EncodersDescriptor, "EncoderColumnDescriptor", "MXU/EncoderColumnDescriptor");
            if (((IReadOnlyMemoryZoneCollection<EncodersDescriptor>)cycleDescriptor.EncodersDescriptor).TotalCount > 0)
            {
                WriteDigitalInputDescriptor(h5File, cycleDescriptor.DigitalInputDescriptor, "DigitalInputColumnDescriptor", "MXU/DigitalInputColumnDescriptor");
            }
        }

        private static IRawCycleDescriptor GetDescriptorsFromFile(IntPtr h5File, long allPaGroupsBeamsCount, long allTfmGroupsBeamsCount, long encoderCount)
        {
            IRawCycleDescriptor rawCycleDescriptor = new RawCycleDescriptorImpl();
            // C-scan records are three per beam, one per gate, matching NumberOfGates. For
            // example, 4 beams give 4 A-scan and 12 C-scan records.
            DescriptorsCount count = new DescriptorsCount
            {
                Ascan = allPaGroupsBeamsCount,
                Cscan = allPaGroupsBeamsCount * 3,
                Tfm = allTfmGroupsBeamsCount,
                Encoder = encoderCount
            };
            // Allocation must come before reading, because each read fills the first adjacent zone
            // and is skipped when no zones exist.
            AllocateDescriptors(rawCycleDescriptor, ref count);
            ReadDescriptorsFromFile(h5File, rawCycleDescriptor, ref count);
            return rawCycleDescriptor;
        }

        private static void ReadDescriptorsFromFile(IntPtr h5File, IRawCycleDescriptor descriptor, ref DescriptorsCount count)
        {
            ReadApplicationDataset(h5File, descriptor.AscanDescriptors, count.Ascan, "MXU/AscanDescriptor");
            ReadApplicationDataset(h5File, descriptor.CscanDescriptors, count.Cscan, "MXU/CscanDescriptor");
            ReadApplicationDataset(h5File, descriptor.TfmColumnDescriptor, count.Tfm, "MXU/TfmColumnDescriptor");
            ReadApplicationDataset(h5File, descriptor.EncodersDescriptor, count.Encoder, "MXU/EncoderColumnDescriptor");
            // Without encoders, or when the dataset is absent, the digital-input descriptor keeps
            // whatever value RawCycleDescriptorImpl starts with.
            if (count.DigitalInput != 0L && UnifiedFileAccess.ApplicationDatasetExists(h5File, "MXU/DigitalInputColumnDescriptor"))
            {
                ((RawCycleDescriptorImpl)descriptor).DigitalInputDescriptor = ReadApplicationDataset<DigitalInputDescriptor>(h5File, "MXU/DigitalInputColumnDescriptor");
            }
        }

        private static void AllocateDescriptors(IRawCycleDescriptor descriptor, ref DescriptorsCount count)
        {
            AllocateDescriptor(descriptor.AscanDescriptors, count.Ascan);
            AllocateDescriptor(descriptor.CscanDescriptors, count.Cscan);
            AllocateDescriptor(descriptor.TfmColumnDescriptor, count.Tfm);
            AllocateDescriptor(descriptor.EncodersDescriptor, count.Encoder);
        }

        /// <summary>
        /// Allocates every record from one allocator sized to the count, as one-element zones.
        /// UpdateAdjacentsMemoryZones then groups them, and the reads treat AdjacentsMemoryZones[0]
        /// as holding all records. A count of zero adds no zones.
        /// </summary>
        private static void AllocateDescriptor<T>(IMemoryZoneCollection<T> descriptor, long descriptorsCount) where T : struct
        {
            // The count is cast to int here, so counts above int range are truncated.
            MemoryAllocator<T> memoryAllocator = new MemoryAllocator<T>((int)descriptorsCount);
            for (int i = 0; i < descriptorsCount; i++)
            {
                MemoryZone<T> memoryZone = memoryAllocator.Allocate(1, 1);
                descriptor.Add(memoryZone);
            }
            ((MemoryZoneCollection<T>)(object)descriptor).UpdateAdjacentsMemoryZones();
        }

        /// <summary>
        /// Pins the first adjacent zone and passes its pointer together with the collection's
        /// TotalCount. An empty collection is skipped.
        /// </summary>
        private unsafe static void Initialize<T>(IntPtr h5File, IMemoryZoneCollection<T> descriptors, string descriptorSetPath, string descriptorSetName) where T : unmanaged
        {
            if (descriptors.AdjacentsMemoryZones.Count > 0)
            {
                fixed (T* buffer = descriptors.AdjacentsMemoryZones[0].Memory)
                {
                    Initialize(h5File, buffer, ((IReadOnlyMemoryZoneCollection<T>)descriptors).TotalCount, descriptorSetPath, descriptorSetName);
                }
            }
        }

        /// <summary>
        /// The descriptor arrives by value, so the pointer refers to this local copy, counted as
        /// one record.
        /// </summary>
        private unsafe static void Initialize<T>(IntPtr h5File, T descriptor, string descriptorSetPath, string descriptorSetName) where T : unmanaged
        {
            T* buffer = &descriptor;
            Initialize(h5File, buffer, 1L, descriptorSetPath, descriptorSetName);
        }

        /// <summary>
        /// Skips the read when there are no zones or the count is zero or negative. Otherwise
        /// descriptorsCount records are read straight into the pinned first zone.
        /// </summary>
        private unsafe static void ReadApplicationDataset<T>(IntPtr h5File, IMemoryZoneCollection<T> descriptors, long descriptorsCount, string descriptorSetPath) where T : unmanaged
        {
            if (descriptors.AdjacentsMemoryZones.Count > 0 && descriptorsCount > 0)
            {
                fixed (T* buffer = descriptors.AdjacentsMemoryZones[0].Memory)
                {
                    ReadApplicationDataset(h5File, buffer, descriptorsCount, descriptorSetPath);
                }
            }
        }

        /// <summary>
        /// Reads exactly one record into a zero-initialised local and returns it by value.
        /// </summary>
        private unsafe static T ReadApplicationDataset<T>(IntPtr h5File, string descriptorSetPath) where T : unmanaged
        {
            T t = default(T);
            T* buffer = &t;
            ReadApplicationDataset(h5File, buffer, 1L, descriptorSetPath);
            return t;
        }

        /// <summary>
        /// Throws NotSupportedException when a collection has been split into more than one
        /// adjacent zone, because the pointer-based reads only ever address zone 0.
        /// </summary>
        private static void EnsureNoMoreThanOneAdjacentsMemoryZones<T>(IMemoryZoneCollection<T> memZone) where T : struct
        {
            if (memZone.AdjacentsMemoryZones.Count > 1)
            {
                throw new NotSupportedException("There are more than one AdjacentsMemoryZones");
            }
        }
    }
}
