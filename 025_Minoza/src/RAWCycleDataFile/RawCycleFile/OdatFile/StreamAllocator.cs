/*
 * Holds the settings shared by the file and its data reader-writer: the section allocator, the
 * open mode, the flags for which data to serialize, an optional capacity-change callback, and the
 * requested size and auto-shrink flag for each of three sections.
 */
using Minoza.DataComponent;
using Minoza.RAWCycleDataFile.Extension;
using Minoza.RAWCycleDataFile.RawCycleFile.OdatFile.Format.V1;

namespace Minoza.RAWCycleDataFile.RawCycleFile.OdatFile
{
	internal class StreamAllocator
	{
		internal class SectionParameters
		{
			public long RequestedSizeInBytes;
			public bool AutoShrink;
		}

		public ISectionAllocator SectionAllocator;

		public RawCycleStreamMode OpenMode;
		public Flags<BinarySerializer.DataTypeToSave> DataToSave;

		public SectionParameters DescriptorSection;
		public SectionParameters DataSection;
		public SectionParameters PositionSection;

		public ICapacityChanged CapacityChangedCallback;

		public StreamAllocator()
		{
			OpenMode = default(RawCycleStreamMode);
			DataToSave = BinarySerializer.DefaultDataToSave;

			// Defaults are 12 MiB (12,582,912 bytes) for descriptors, 25 MiB (26,214,400 bytes)
			// for data and 10 MiB (10,485,760 bytes) for positions, each with auto-shrink on.
			DescriptorSection = new SectionParameters { AutoShrink = true, RequestedSizeInBytes = 12 * 1024 * 1024 };
			DataSection = new SectionParameters { AutoShrink = true, RequestedSizeInBytes = 25 * 1024 * 1024 };
			PositionSection = new SectionParameters { AutoShrink = true, RequestedSizeInBytes = 10 * 1024 * 1024 };
		}

	}
}
