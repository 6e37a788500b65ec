/*
 * Stores descriptor structs in the HDF5 file as application datasets through UnifiedFileAccess,
 * with one dataset element per struct of sizeof(T) bytes. The writers check the memory zones and
 * then call Initialize. The pointer overload of Initialize creates a one-dimensional dataset of
 * count elements and writes it starting at element 0. ReadApplicationDataset reads back the same
 * shape into a caller-supplied buffer.
 */
using System;
using BaseUtil.Net.MemoryZone;
using Minoza.DataComponent.RawData;
using Minoza.RAWCycleDataFile.RawCycleFile.NdeFile.Hdf5;

namespace Minoza.RAWCycleDataFile.RawCycleFile.NdeFile
{
    /// <summary>
    /// Each descriptor kind is one application dataset of descriptor structs, one element per
    /// descriptor.
    /// </summary>
    internal static partial class ApplicationDataDescriptors
    {
        private static void WriteDescriptor<T>(IntPtr h5File, IMemoryZoneCollection<T> descriptors, string descriptorSetName, string descriptorSetPath) where T : unmanaged
        {
            // The zone check runs before Initialize, so it happens ahead of any dataset being
            // created or written.
            EnsureNoMoreThanOneAdjacentsMemoryZones(descriptors);
            Initialize(h5File, descriptors, descriptorSetPath, descriptorSetName);
        }

        private static void WriteDigitalInputDescriptor(IntPtr h5File, DigitalInputDescriptor descriptor, string descriptorSetName, string descriptorSetPath)
        {
            Initialize(h5File, descriptor, descriptorSetPath, descriptorSetName);
        }

        /// <summary>
        /// Creates the dataset anew with room for count descriptors and writes them.
        /// </summary>
        private unsafe static void Initialize<T>(IntPtr h5File, T* buffer, long count, string descriptorSetPath, string descriptorSetName) where T : unmanaged
        {
            // Rank 1, with count elements. For example, 5 descriptors of a 12-byte struct give a
            // 5-element dataset of 60 bytes.
            var dimensions = new long[] { count };
            var offset = new long[] { 0 };
            // Pinning keeps the two arrays in place, so the pointers stay valid while the native
            // calls use them.
            fixed (long* dimensionsPtr = &dimensions[0], offsetPtr = &offset[0])
            {
                UnifiedFileAccess.CreateApplicationDataset(h5File, descriptorSetPath, descriptorSetName, sizeof(T), dimensions.Length, dimensionsPtr);
                // Writes every element from offset 0. A failed write throws with the dataset path.
                if (!UnifiedFileAccess.WriteApplicationDataset(h5File, descriptorSetPath, offsetPtr, dimensionsPtr, buffer))
                {
                    throw new InvalidOperationException($"Could not write application dataset {descriptorSetPath}");
                }
            }
        }

        /// <summary>
        /// Reads the first count descriptors of the dataset into buffer.
        /// </summary>
        private unsafe static void ReadApplicationDataset<T>(IntPtr h5File, T* buffer, long count, string descriptorSetPath) where T : unmanaged
        {
            // The buffer must have room for count elements of T. Reading starts at element 0.
            var dimensions = new long[] { count };
            var offset = new long[] { 0 };
            fixed (long* dimensionsPtr = &dimensions[0], offsetPtr = &offset[0])
            {
                UnifiedFileAccess.ReadApplicationDataset(h5File, descriptorSetPath, offsetPtr, dimensionsPtr, buffer);
            }
        }
    }
}
