/*
 * Computes, writes and reads the size bookkeeping stored with a raw cycle's descriptor in this
 * file format. DataStreamSizeInfo is either built from a live cycle or created empty and filled by
 * Deserialize. When built from a cycle, it takes the cycle's descriptor through CloneFrom and
 * derives RawCycleSizeInfo and DescriptorSizeInfo from the memory-zone layouts. Every choice of
 * which parts exist follows the shared static BinarySerializer.DataToSave flags. Those flags must
 * therefore match when sizes are computed, when data is written and when it is read back, or the
 * field order on the section shifts. Private static helpers turn sub-zone layouts into byte counts
 * and write or read the layout arrays.
 */
using BaseUtil.Net.MemoryZone;
using Minoza.DataComponent;
using Minoza.DataComponent.RawData;
using Minoza.DataLayerToolbox.RAWCycleData.File;
using Minoza.Foundation.ExtensibleFile;
using Minoza.RAWCycleDataFile.Extension;
using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Minoza.RAWCycleDataFile.RawCycleFile.OdatFile.Format.V1
{
    // ExceptionDirective - GEN.SINGLETON.NO_PATTERN GEN.USE_BECAUSE_JUST_FOR_GATHERING_PARAMETER
    internal static class CachedValues
    {
        /// <summary>
        /// Per-cycle record of descriptor and raw-data sizes. Serialize writes the custom header,
        /// UseCount, both size-info blocks and then the descriptor. Deserialize reads them back in
        /// that same order and then recomputes the two cached totals.
        /// </summary>
        internal class DataStreamSizeInfo
        {
            /// <summary>
            /// Written and read as a uint right after the header. Neither constructor sets it, so
            /// it stays 0 until a caller or Deserialize assigns it.
            /// </summary>
            public uint UseCount;
            internal uint PositionsTotalSizeInBytesOnFile;
            /// <summary>
            /// Byte count of the whole descriptor stream, produced by ComputeDescriptorSizeOnFile.
            /// Serialize copies it into the header's SerializedSize before writing the header.
            /// </summary>
            internal uint DescriptorTotalSizeInBytesOnFile;
            /// <summary>
            /// Mirrors RawCycleSizeInfo.TotalSizeInBytesOnFile; it is recomputed after each build
            /// or read so the two agree.
            /// </summary>
            internal uint RawCycleTotalSizeInBytesOnFile;

            public RawCycleDescriptorImpl Descriptor { get; private set; }
            public DescriptorSizeInfo DescriptorSizeInfo { get; private set; }
            public RawCycleSizeInfo RawCycleSizeInfo { get; private set; }
            public PositionSizeInfo PositionSizeInfo { get; private set; }

            /// <summary>
            /// Used before Deserialize: it creates empty size-info objects for Deserialize to fill.
            /// Descriptor stays null until DeserializeDescriptor assigns it.
            /// </summary>
            public DataStreamSizeInfo()
            {
                DescriptorSizeInfo = new DescriptorSizeInfo();              //new Empty DescriptorSizeInfo
                RawCycleSizeInfo = new RawCycleSizeInfo();                  //new Empty RawCycleSizeInfo
            }
            /// <summary>
            /// Builds everything from a live cycle, and the order matters. DescriptorSizeInfo is
            /// given Descriptor and RawCycleSizeInfo. ComputeDescriptorSizeOnFile reads Descriptor
            /// and the ThisStructSizeOnFile of both size infos, so all three must already be set.
            /// </summary>
            public DataStreamSizeInfo(IRawCycleData cycle, bool useNde)
            {
                // Descriptor holds the CloneFrom result, and both ComputeDescriptorSizeOnFile and
                // SerializeDescriptor later read from it rather than from cycle.
                Descriptor = RawCycleDescriptorImpl.Factory.CloneFrom(cycle.Descriptor);
                RawCycleSizeInfo = new RawCycleSizeInfo(cycle, useNde);
                DescriptorSizeInfo = new DescriptorSizeInfo(Descriptor, RawCycleSizeInfo);

                // With useNde true, the InterDescriptorCustomHeader size is left out of the total.
                DescriptorTotalSizeInBytesOnFile = ComputeDescriptorSizeOnFile(useNde);
                RawCycleTotalSizeInBytesOnFile = ComputeRawCycleSizeInBytesOnFile();
            }
            /// <summary>
            /// SerializedSize is set from the cached total before the header is written, so the
            /// written header carries the descriptor length. The write order here fixes the layout:
            /// header, UseCount, DescriptorSizeInfo, RawCycleSizeInfo, then the descriptor.
            /// Deserialize must mirror it.
            /// </summary>
            internal void Serialize(ISectionWriter section, ref InterDescriptorCustomHeader interDescriptorCustomHeader)
            {
                interDescriptorCustomHeader.SerializedSize = DescriptorTotalSizeInBytesOnFile;
                section.Write(ref interDescriptorCustomHeader);

                section.Write(UseCount);                    //ExceptionDirective MANY_COGIT
                DescriptorSizeInfo.Serialize(section);      //ExceptionDirective MANY_COGIT
                RawCycleSizeInfo.Serialize(section);        //ExceptionDirective MANY_COGIT

                SerializeDescriptor(section, Descriptor);   //1 dans ce fichier
            }
            /// <summary>
            /// Reads in the exact order Serialize writes. DescriptorSizeInfo has to be read before
            /// DeserializeDescriptor, because the descriptor collections are allocated from its
            /// sub-zone arrays.
            /// </summary>
            internal void Deserialize(ISectionReader section, DescriptorMemoryAllocator allocator, ref InterDescriptorCustomHeader interDescriptorCustomHeader)
            {
                section.Read(ref interDescriptorCustomHeader);

                UseCount = section.ReadUnsignedInt();           //ExceptionDirective MANY_COGIT
                DescriptorSizeInfo.Deserialize(section);        //ExceptionDirective MANY_COGIT
                RawCycleSizeInfo.Deserialize(section);          //ExceptionDirective MANY_COGIT

                DeserializeDescriptor(section, allocator);      //1 dans ce fichier

                // Passing false always counts the InterDescriptorCustomHeader, since one was read
                // at the start. This call also reads Descriptor, which DeserializeDescriptor has
                // just set.
                DescriptorTotalSizeInBytesOnFile = ComputeDescriptorSizeOnFile(false);
                RawCycleTotalSizeInBytesOnFile = ComputeRawCycleSizeInBytesOnFile();
            }

            /// <summary>
            /// Writes ConfigId unconditionally, then each optional part whose DataToSave flag is
            /// set. The order and the flag tests must match DeserializeDescriptor and
            /// ComputeDescriptorSizeOnFile, or reader and size will disagree with what was written.
            /// </summary>
            private static void SerializeDescriptor(ISectionWriter section, IRawCycleDescriptor descriptor)
            {
                section.SerializeProperty(descriptor.ConfigId);

                if (BinarySerializer.DataToSave.IsSet(BinarySerializer.DataTypeToSave.DigitalInput))
                    section.SerializeProperty(descriptor.DigitalInputDescriptor);
                if (BinarySerializer.DataToSave.IsSet(BinarySerializer.DataTypeToSave.Encoders))
                    section.SerializeCollection(descriptor.EncodersDescriptor);
                // Either A-scan flag selects the same AscanDescriptors collection, so it is
                // written once even when both flags are set.
                if (BinarySerializer.DataToSave.IsSet(BinarySerializer.DataTypeToSave.AscanData16)
                 || BinarySerializer.DataToSave.IsSet(BinarySerializer.DataTypeToSave.AscanDataNormalized))
                    section.SerializeCollection(descriptor.AscanDescriptors);
                if (BinarySerializer.DataToSave.IsSet(BinarySerializer.DataTypeToSave.CscanData))
                    section.SerializeCollection(descriptor.CscanDescriptors);
                if (BinarySerializer.DataToSave.IsSet(BinarySerializer.DataTypeToSave.CscanValue))
                    section.SerializeCollection(descriptor.CscanValueDescriptors);
                if (BinarySerializer.DataToSave.IsSet(BinarySerializer.DataTypeToSave.TfmData))
                    section.SerializeCollection(descriptor.TfmColumnDescriptor);
            }
            /// <summary>
            /// Fills a fresh RawCycleDescriptorImpl. Fixed-size fields are read by ref straight
            /// into its concrete fields. Each collection is allocated through the matching
            /// allocator, using the layout array held by DescriptorSizeInfo. Descriptor is assigned
            /// only after every part has been read.
            /// </summary>
            private void DeserializeDescriptor(ISectionReader section, DescriptorMemoryAllocator allocator)
            {
                var theDescriptor = new RawCycleDescriptorImpl();

                section.Read(ref theDescriptor.ConcreteConfigId);

                if (BinarySerializer.DataToSave.IsSet(BinarySerializer.DataTypeToSave.DigitalInput))
                    section.Read(ref theDescriptor.ConcreteDigitalInputDescriptor);
                if (BinarySerializer.DataToSave.IsSet(BinarySerializer.DataTypeToSave.Encoders))
                    section.DeserializeCollectionAllocate(
                            allocator.EncodersDescriptorAllocator,
                            DescriptorSizeInfo.EncodersSubZoneInfos,
                            theDescriptor.EncodersDescriptor);
                if (BinarySerializer.DataToSave.IsSet(BinarySerializer.DataTypeToSave.AscanData16)
                 || BinarySerializer.DataToSave.IsSet(BinarySerializer.DataTypeToSave.AscanDataNormalized))
                    section.DeserializeCollectionAllocate(
                            allocator.AScan16DescriptorAllocator,
                            DescriptorSizeInfo.AScan16SubZoneInfos,
                            theDescriptor.AscanDescriptors);
                if (BinarySerializer.DataToSave.IsSet(BinarySerializer.DataTypeToSave.CscanData))
                    section.DeserializeCollectionAllocate(
                            allocator.CScanDescriptorAllocator,
                            DescriptorSizeInfo.CScanSubZoneInfos,
                            theDescriptor.CscanDescriptors);
                if (BinarySerializer.DataToSave.IsSet(BinarySerializer.DataTypeToSave.CscanValue))
                    section.DeserializeCollectionAllocate(
                            allocator.CScanValueDescriptorAllocator,
                            DescriptorSizeInfo.CScanValueSubZoneInfos,
                            theDescriptor.CscanValueDescriptors);
                if (BinarySerializer.DataToSave.IsSet(BinarySerializer.DataTypeToSave.TfmData))
                    section.DeserializeCollectionAllocate(
                            allocator.TfmColumnDescriptorAllocator,
                            DescriptorSizeInfo.TfmColumnSubZoneInfos,
                            theDescriptor.TfmColumnDescriptor);

                Descriptor = theDescriptor;
            }
            /// <summary>
            /// Sums the descriptor stream: one marker, the header unless useNde, both size-info
            /// blocks, ConfigId, the digital-input descriptor when flagged, and each flagged
            /// collection. For a collection, CollectionSize adds two markers plus its capacity in
            /// bytes when it holds any item, so an empty collection still costs two markers.
            /// </summary>
            private uint ComputeDescriptorSizeOnFile(bool useNde)
            {
                var totalSize =
                    Constants.DefaultDataStreamMarkerSize +
                    (useNde ? 0 : (uint)InterDescriptorCustomHeader.StaticSizeOf)
                    + DescriptorSizeInfo.ThisStructSizeOnFile
                    + RawCycleSizeInfo.ThisStructSizeOnFile
                    + (uint)Unsafe.SizeOf<ConfigId>();

                if (BinarySerializer.DataToSave.IsSet(BinarySerializer.DataTypeToSave.DigitalInput))
                    totalSize += (uint)Unsafe.SizeOf<DigitalInputDescriptor>();

                if (BinarySerializer.DataToSave.IsSet(BinarySerializer.DataTypeToSave.Encoders))
                    totalSize += Minoza.RAWCycleDataFile.RawCycleFile.OdatFile.Format.V1.CachedValues.
                        CollectionSize(Descriptor.EncodersDescriptor);

                if (BinarySerializer.DataToSave.IsSet(BinarySerializer.DataTypeToSave.AscanData16)
                 || BinarySerializer.DataToSave.IsSet(BinarySerializer.DataTypeToSave.AscanDataNormalized))
                    totalSize += Minoza.RAWCycleDataFile.RawCycleFile.OdatFile.Format.V1.CachedValues.
                        CollectionSize(Descriptor.AscanDescriptors);

                if (BinarySerializer.DataToSave.IsSet(BinarySerializer.DataTypeToSave.CscanData))
                    totalSize += Minoza.RAWCycleDataFile.RawCycleFile.OdatFile.Format.V1.CachedValues.
                        CollectionSize(Descriptor.CscanDescriptors);

                if (BinarySerializer.DataToSave.IsSet(BinarySerializer.DataTypeToSave.CscanValue))
                    totalSize += Minoza.RAWCycleDataFile.RawCycleFile.OdatFile.Format.V1.CachedValues.
                        CollectionSize(Descriptor.CscanValueDescriptors);

                if (BinarySerializer.DataToSave.IsSet(BinarySerializer.DataTypeToSave.TfmData))
                    totalSize += Minoza.RAWCycleDataFile.RawCycleFile.OdatFile.Format.V1.CachedValues.
                        CollectionSize(Descriptor.TfmColumnDescriptor);

                return totalSize;
            }
            /// <summary>
            /// Only forwards RawCycleSizeInfo's total, so RawCycleSizeInfo must be built or read
            /// before this is called.
            /// </summary>
            private uint ComputeRawCycleSizeInBytesOnFile()
            {
                return RawCycleSizeInfo.TotalSizeInBytesOnFile;
            }
        }
        internal class PositionSizeInfo
        {
            internal uint ThisStructSizeOnFile;
            public PositionSizeInfo()
            {
            }
        }
        /// <summary>
        /// Layout of the descriptor collections: for each flagged kind, the ConsecutiveCount
        /// entries from ComputeConsecutivesCounts. Kinds whose flag is off keep a null array, which
        /// adds nothing to the size and is not written.
        /// </summary>
        internal class DescriptorSizeInfo
        {
            internal uint ThisStructSizeOnFile;

            public MemoryZoneExtension.ConsecutiveCount[] EncodersSubZoneInfos { get; private set; }
            public MemoryZoneExtension.ConsecutiveCount[] AScan16SubZoneInfos { get; private set; }
            public MemoryZoneExtension.ConsecutiveCount[] CScanSubZoneInfos { get; private set; }
            public MemoryZoneExtension.ConsecutiveCount[] CScanValueSubZoneInfos { get; private set; }
            public MemoryZoneExtension.ConsecutiveCount[] TfmColumnSubZoneInfos { get; private set; }

            public DescriptorSizeInfo()
            {
                //Empty DescriptorSizeInfo
            }

            /// <summary>
            /// The sub-zone arrays are created before ThisStructSizeOnFile, because the size is
            /// summed from their lengths.
            /// </summary>
            public DescriptorSizeInfo(IRawCycleDescriptor descriptor, RawCycleSizeInfo rawCycleSizeInfo)
            {
                CreateSubZoneInfos(descriptor);
                ThisStructSizeOnFile = ComputeThisStructSizeOnFile();
            }
            private void CreateSubZoneInfos(IRawCycleDescriptor descriptor)
            {
                if (BinarySerializer.DataToSave.IsSet(BinarySerializer.DataTypeToSave.Encoders))
                    EncodersSubZoneInfos = descriptor.EncodersDescriptor.ComputeConsecutivesCounts().ToArray();
                if (BinarySerializer.DataToSave.IsSet(BinarySerializer.DataTypeToSave.AscanData16)
                 || BinarySerializer.DataToSave.IsSet(BinarySerializer.DataTypeToSave.AscanDataNormalized))
                    AScan16SubZoneInfos = descriptor.AscanDescriptors.ComputeConsecutivesCounts().ToArray();
                if (BinarySerializer.DataToSave.IsSet(BinarySerializer.DataTypeToSave.CscanData))
                    CScanSubZoneInfos = descriptor.CscanDescriptors.ComputeConsecutivesCounts().ToArray();
                if (BinarySerializer.DataToSave.IsSet(BinarySerializer.DataTypeToSave.CscanValue))
                    CScanValueSubZoneInfos = descriptor.CscanValueDescriptors.ComputeConsecutivesCounts().ToArray();
                if (BinarySerializer.DataToSave.IsSet(BinarySerializer.DataTypeToSave.TfmData))
                    TfmColumnSubZoneInfos = descriptor.TfmColumnDescriptor.ComputeConsecutivesCounts().ToArray();
            }
            /// <summary>
            /// Example: write M for DefaultDataStreamMarkerSize and S for
            /// ConsecutiveCount.StaticSizeOf. With only the A-scan array set and holding 3 entries,
            /// the result is M for the leading size field plus M + 3 * S for that array, while the
            /// four null arrays add 0.
            /// </summary>
            private uint ComputeThisStructSizeOnFile()
            {
                return Constants.DefaultDataStreamMarkerSize
                    + CollectionSize(EncodersSubZoneInfos)
                    + CollectionSize(AScan16SubZoneInfos)
                    + CollectionSize(CScanSubZoneInfos)
                    + CollectionSize(CScanValueSubZoneInfos)
                    + CollectionSize(TfmColumnSubZoneInfos);
            }

            /// <summary>
            /// Writes the struct size, then each array as its length and entries; null arrays write
            /// nothing. Deserialize picks the arrays to read from the flags alone, so the flags
            /// must be the same as when the arrays were created.
            /// </summary>
            internal void Serialize(ISectionWriter section)
            {
                section.Write(ThisStructSizeOnFile);

                SerializeSubZoneInfos(section, EncodersSubZoneInfos);
                SerializeSubZoneInfos(section, AScan16SubZoneInfos);
                SerializeSubZoneInfos(section, CScanSubZoneInfos);
                SerializeSubZoneInfos(section, CScanValueSubZoneInfos);
                SerializeSubZoneInfos(section, TfmColumnSubZoneInfos);
            }
            /// <summary>
            /// Reads the arrays in the order Serialize writes them; arrays for kinds whose flag is
            /// off are left as they were.
            /// </summary>
            internal void Deserialize(ISectionReader section)
            {
                ThisStructSizeOnFile = section.ReadUnsignedInt();

                if (BinarySerializer.DataToSave.IsSet(BinarySerializer.DataTypeToSave.Encoders))
                    EncodersSubZoneInfos = DeserializeSubZoneInfos(section);
                if (BinarySerializer.DataToSave.IsSet(BinarySerializer.DataTypeToSave.AscanData16)
                 || BinarySerializer.DataToSave.IsSet(BinarySerializer.DataTypeToSave.AscanDataNormalized))
                    AScan16SubZoneInfos = DeserializeSubZoneInfos(section);
                if (BinarySerializer.DataToSave.IsSet(BinarySerializer.DataTypeToSave.CscanData))
                    CScanSubZoneInfos = DeserializeSubZoneInfos(section);
                if (BinarySerializer.DataToSave.IsSet(BinarySerializer.DataTypeToSave.CscanValue))
                    CScanValueSubZoneInfos = DeserializeSubZoneInfos(section);
                if (BinarySerializer.DataToSave.IsSet(BinarySerializer.DataTypeToSave.TfmData))
                    TfmColumnSubZoneInfos = DeserializeSubZoneInfos(section);
            }
        }
        /// <summary>
        /// Layout and size of the raw-cycle data: the sub-zone arrays for each flagged data kind,
        /// the total byte size of the data stream, the size of this block itself, and the offset to
        /// the C-scan data counted from the cycle info.
        /// </summary>
        internal class RawCycleSizeInfo
        {
            /// <summary>
            /// Written first by Serialize and taken back as stored by Deserialize, which does not
            /// recompute it.
            /// </summary>
            public uint TotalSizeInBytesOnFile;
            internal uint ThisStructSizeOnFile;
            /// <summary>
            /// Not written to the section. It is derived from the sub-zone arrays after
            /// construction and again at the end of Deserialize.
            /// </summary>
            internal uint RawCscanOffsetFromCycleInfo;

            internal MemoryZoneExtension.ConsecutiveCount[] EncodersSubZoneInfos { get; private set; }
            internal MemoryZoneExtension.ConsecutiveCount[] ContextCycleInfoSubZoneInfos { get; private set; }
            internal MemoryZoneExtension.ConsecutiveCount[] AscanData16SubZoneInfos { get; private set; }
            internal MemoryZoneExtension.ConsecutiveCount[] AscanAmplitude16SubZoneInfos { get; private set; }
            internal MemoryZoneExtension.ConsecutiveCount[] AscanAmplitudeNormalizedSubZoneInfos { get; private set; }
            internal MemoryZoneExtension.ConsecutiveCount[] CscanDataSubZoneInfos { get; private set; }
            internal MemoryZoneExtension.ConsecutiveCount[] CscanValueSubZoneInfos { get; private set; }
            internal MemoryZoneExtension.ConsecutiveCount[] TfmAmplitudeSubZoneInfos { get; private set; }
            internal MemoryZoneExtension.ConsecutiveCount[] TFMColumnDataSubZoneInfos { get; private set; }

            public RawCycleSizeInfo()
            {
                //Empty RawCycleSizeInfo
            }
            /// <summary>
            /// ThisStructSizeOnFile is computed before the total, because the total starts from it.
            /// The C-scan offset is computed last from the sub-zone arrays.
            /// </summary>
            public RawCycleSizeInfo(IRawCycleData cycle, bool useNde)
            {
                CreateSubZoneInfos(cycle);
                ThisStructSizeOnFile = ComputeThisStructSizeOnFile();
                TotalSizeInBytesOnFile = ComputeTotalSizeOnFile(cycle, useNde);
                RawCscanOffsetFromCycleInfo = ComputeRawCscanOffsetFromCycleInfo();
            }

            /// <summary>
            /// A-scan data has one layout shared by both A-scan flags, while each amplitude kind
            /// has its own array. The TFM flag fills two arrays at once.
            /// </summary>
            private void CreateSubZoneInfos(IRawCycleData cycle)
            {

                if (BinarySerializer.DataToSave.IsSet(BinarySerializer.DataTypeToSave.Encoders))
                    EncodersSubZoneInfos = cycle.Encoders.ComputeConsecutivesCounts().ToArray();
                if (BinarySerializer.DataToSave.IsSet(BinarySerializer.DataTypeToSave.ContextCycleInfo))
                    ContextCycleInfoSubZoneInfos = cycle.ContextCycleInfo.ComputeConsecutivesCounts().ToArray();
                if (BinarySerializer.DataToSave.IsSet(BinarySerializer.DataTypeToSave.AscanData16)
                 || BinarySerializer.DataToSave.IsSet(BinarySerializer.DataTypeToSave.AscanDataNormalized))
                    AscanData16SubZoneInfos = cycle.AscanData.ComputeConsecutivesCounts().ToArray();
                if (BinarySerializer.DataToSave.IsSet(BinarySerializer.DataTypeToSave.AscanData16))
                    AscanAmplitude16SubZoneInfos = cycle.AscanAmplitude16.ComputeConsecutivesCounts().ToArray();
                if (BinarySerializer.DataToSave.IsSet(BinarySerializer.DataTypeToSave.AscanDataNormalized))
                    AscanAmplitudeNormalizedSubZoneInfos = cycle.AscanAmplitudeNormalized.ComputeConsecutivesCounts().ToArray();
                if (BinarySerializer.DataToSave.IsSet(BinarySerializer.DataTypeToSave.CscanData))
                    CscanDataSubZoneInfos = cycle.CscanData.ComputeConsecutivesCounts().ToArray();
                if (BinarySerializer.DataToSave.IsSet(BinarySerializer.DataTypeToSave.CscanValue))
                    CscanValueSubZoneInfos = cycle.CscanValue.ComputeConsecutivesCounts().ToArray();
                if (BinarySerializer.DataToSave.IsSet(BinarySerializer.DataTypeToSave.TfmData))
                {
                    TfmAmplitudeSubZoneInfos = cycle.TfmAmplitudeNormalized.ComputeConsecutivesCounts().ToArray();
                    TFMColumnDataSubZoneInfos = cycle.TFMColumnData.ComputeConsecutivesCounts().ToArray();
                }
            }
            private uint ComputeThisStructSizeOnFile()
            {
                // The two leading markers cover the TotalSizeInBytesOnFile and
                // ThisStructSizeOnFile fields that Serialize writes first. Each non-null array
                // then adds its count marker and entries, and null arrays add 0.
                return Constants.DefaultDataStreamMarkerSize
                    + (Constants.DefaultDataStreamMarkerSize)   //Total DateStruct size
                    + CollectionSize(EncodersSubZoneInfos)
                    + CollectionSize(ContextCycleInfoSubZoneInfos)
                    + CollectionSize(AscanAmplitude16SubZoneInfos)
                    + CollectionSize(AscanAmplitudeNormalizedSubZoneInfos)
                    + CollectionSize(AscanData16SubZoneInfos)
                    + CollectionSize(CscanDataSubZoneInfos)
                    + CollectionSize(CscanValueSubZoneInfos)
                    + CollectionSize(TfmAmplitudeSubZoneInfos)
                    + CollectionSize(TFMColumnDataSubZoneInfos);
            }
            /// <summary>
            /// Starts from this block's own size and adds InterDataCustomHeader unless useNde. It
            /// then adds one CycleInfo, the digital input when flagged, and each flagged data
            /// collection through CollectionSize&lt;T&gt;. Example: with only Encoders flagged and
            /// an empty encoder collection, the result is ThisStructSizeOnFile + header + CycleInfo
            /// + two markers.
            /// </summary>
            private uint ComputeTotalSizeOnFile(IRawCycleData cycle, bool useNde)
            {
                // The constructor assigns the real value right after this method returns, by
                // calling ComputeRawCscanOffsetFromCycleInfo.
                RawCscanOffsetFromCycleInfo = 0; //Set terminal value cause computed with that value trought process

                var totalSize = ThisStructSizeOnFile;

                if (!useNde)
                    totalSize += (uint)InterDataCustomHeader.StaticSizeOf;

                // One CycleInfo is counted whatever the flags.
                totalSize += (uint)Unsafe.SizeOf<CycleInfo>();

                if (BinarySerializer.DataToSave.IsSet(BinarySerializer.DataTypeToSave.DigitalInput))
                    totalSize += (uint)Unsafe.SizeOf<DigitalInput>();

                if (BinarySerializer.DataToSave.IsSet(BinarySerializer.DataTypeToSave.Encoders))
                    totalSize += CollectionSize(cycle.Encoders);

                if (BinarySerializer.DataToSave.IsSet(BinarySerializer.DataTypeToSave.ContextCycleInfo))
                    totalSize += CollectionSize(cycle.ContextCycleInfo);

                if (BinarySerializer.DataToSave.IsSet(BinarySerializer.DataTypeToSave.AscanData16)
                 || BinarySerializer.DataToSave.IsSet(BinarySerializer.DataTypeToSave.AscanDataNormalized))
                    totalSize += CollectionSize(cycle.AscanData);

                if (BinarySerializer.DataToSave.IsSet(BinarySerializer.DataTypeToSave.AscanData16))
                    totalSize += CollectionSize(cycle.AscanAmplitude16);

                if (BinarySerializer.DataToSave.IsSet(BinarySerializer.DataTypeToSave.AscanDataNormalized))
                    totalSize += CollectionSize(cycle.AscanAmplitudeNormalized);

                if (BinarySerializer.DataToSave.IsSet(BinarySerializer.DataTypeToSave.CscanData))
                    totalSize += CollectionSize(cycle.CscanData);

                if (BinarySerializer.DataToSave.IsSet(BinarySerializer.DataTypeToSave.CscanValue))
                    totalSize += CollectionSize(cycle.CscanValue);

                if (BinarySerializer.DataToSave.IsSet(BinarySerializer.DataTypeToSave.TfmData))
                {
                    totalSize += CollectionSize(cycle.TfmAmplitudeNormalized);
                    totalSize += CollectionSize(cycle.TFMColumnData);

                    // The TFM flag adds a second CycleInfo size on top of the one counted above.
                    totalSize += (uint)Unsafe.SizeOf<CycleInfo>();
                }
                return totalSize;
            }
            /// <summary>
            /// Adds, in write order, the digital input and each flagged encoder, context, A-scan
            /// data and amplitude zone, sized by SerializeDataOffset. C-scan and TFM parts are not
            /// counted. The sub-zone arrays must already be set when this runs.
            /// </summary>
            private uint ComputeRawCscanOffsetFromCycleInfo()
            {
                var size = (uint)0;

                if (BinarySerializer.DataToSave.IsSet(BinarySerializer.DataTypeToSave.DigitalInput))
                    size += (uint)Unsafe.SizeOf<DigitalInput>();
                if (BinarySerializer.DataToSave.IsSet(BinarySerializer.DataTypeToSave.Encoders))
                    size += SerializeDataOffset<EncoderValue>(EncodersSubZoneInfos);
                if (BinarySerializer.DataToSave.IsSet(BinarySerializer.DataTypeToSave.ContextCycleInfo))
                    size += SerializeDataOffset<CycleInfo>(ContextCycleInfoSubZoneInfos);
                if (BinarySerializer.DataToSave.IsSet(BinarySerializer.DataTypeToSave.AscanData16)
                 || BinarySerializer.DataToSave.IsSet(BinarySerializer.DataTypeToSave.AscanDataNormalized))
                    size += SerializeDataOffset<RawAScan>(AscanData16SubZoneInfos);
                if (BinarySerializer.DataToSave.IsSet(BinarySerializer.DataTypeToSave.AscanData16))
                    size += SerializeDataOffset<short>(AscanAmplitude16SubZoneInfos);
                if (BinarySerializer.DataToSave.IsSet(BinarySerializer.DataTypeToSave.AscanDataNormalized))
                    size += SerializeDataOffset<float>(AscanAmplitudeNormalizedSubZoneInfos);

                return size;
            }

            /// <summary>
            /// The two uint fields go first, then the arrays in a fixed order. Deserialize reads
            /// them back in that order, gating each array by the same flags.
            /// </summary>
            internal void Serialize(ISectionWriter section)
            {
                section.Write(TotalSizeInBytesOnFile);
                section.Write(ThisStructSizeOnFile);

                SerializeSubZoneInfos(section, EncodersSubZoneInfos);
                SerializeSubZoneInfos(section, ContextCycleInfoSubZoneInfos);
                SerializeSubZoneInfos(section, AscanData16SubZoneInfos);
                SerializeSubZoneInfos(section, AscanAmplitude16SubZoneInfos);
                SerializeSubZoneInfos(section, AscanAmplitudeNormalizedSubZoneInfos);
                SerializeSubZoneInfos(section, CscanDataSubZoneInfos);
                SerializeSubZoneInfos(section, CscanValueSubZoneInfos);
                SerializeSubZoneInfos(section, TfmAmplitudeSubZoneInfos);
                SerializeSubZoneInfos(section, TFMColumnDataSubZoneInfos);
            }
            /// <summary>
            /// Both sizes are taken from the section. RawCscanOffsetFromCycleInfo is then derived
            /// from the arrays just read, since it is not stored.
            /// </summary>
            internal void Deserialize(ISectionReader section)
            {
                TotalSizeInBytesOnFile = section.ReadUnsignedInt();
                ThisStructSizeOnFile = section.ReadUnsignedInt();

                if (BinarySerializer.DataToSave.IsSet(BinarySerializer.DataTypeToSave.Encoders))
                    EncodersSubZoneInfos = DeserializeSubZoneInfos(section);
                if (BinarySerializer.DataToSave.IsSet(BinarySerializer.DataTypeToSave.ContextCycleInfo))
                    ContextCycleInfoSubZoneInfos = DeserializeSubZoneInfos(section);
                if (BinarySerializer.DataToSave.IsSet(BinarySerializer.DataTypeToSave.AscanData16)
                 || BinarySerializer.DataToSave.IsSet(BinarySerializer.DataTypeToSave.AscanDataNormalized))
                    AscanData16SubZoneInfos = DeserializeSubZoneInfos(section);
                if (BinarySerializer.DataToSave.IsSet(BinarySerializer.DataTypeToSave.AscanData16))
                    AscanAmplitude16SubZoneInfos = DeserializeSubZoneInfos(section);
                if (BinarySerializer.DataToSave.IsSet(BinarySerializer.DataTypeToSave.AscanDataNormalized))
                    AscanAmplitudeNormalizedSubZoneInfos = DeserializeSubZoneInfos(section);
                if (BinarySerializer.DataToSave.IsSet(BinarySerializer.DataTypeToSave.CscanData))
                    CscanDataSubZoneInfos = DeserializeSubZoneInfos(section);
                if (BinarySerializer.DataToSave.IsSet(BinarySerializer.DataTypeToSave.CscanValue))
                    CscanValueSubZoneInfos = DeserializeSubZoneInfos(section);
                if (BinarySerializer.DataToSave.IsSet(BinarySerializer.DataTypeToSave.TfmData))
                {
                    TfmAmplitudeSubZoneInfos = DeserializeSubZoneInfos(section);
                    TFMColumnDataSubZoneInfos = DeserializeSubZoneInfos(section);
                }

                RawCscanOffsetFromCycleInfo = ComputeRawCscanOffsetFromCycleInfo();
            }
        }
        #region Static Private functions

        //Compute FileSizeOffset to CscanData subData reference into End file data zone
        private static uint SerializeDataOffset<T>(MemoryZoneExtension.ConsecutiveCount[] subZoneInfo) where T : struct
        {
            // Offset rule: the reserved length field comes first, then the sub-zone count field,
            // then the payload, which the writer stores as one block from the first sub-zone to the
            // last used item of the last non-empty one, empty sub-zones before it included. For
            // Capacity 4, Count 4, Repeat 3 and T = short (2 bytes), one entry adds 4 * 2 * 3 = 24
            // bytes on top of the two markers.
            var size = Constants.DefaultDataStreamMarkerSize; // <=> this.SerializedSize field

            size += Constants.DefaultDataStreamMarkerSize; // <=> subzoneInfo.Length field

            // itemsBefore sums the capacity of every sub-zone seen so far. itemsWritten changes
            // only on entries that hold items, so trailing empty entries leave it as it is.
            // Example: {Capacity 4, Count 4, Repeat 2}, {Capacity 8, Count 3, Repeat 1} and
            // {Capacity 8, Count 0, Repeat 1} give itemsWritten 8, then 11, then still 11, while
            // itemsBefore reaches 24. With T = float that is 44 bytes.
            uint itemsBefore = 0, itemsWritten = 0;
            foreach (var i in subZoneInfo)
            {
                // The formula treats the first Repeat - 1 sub-zones of an entry as full and the
                // last one as holding Count items.
                if (i.Count != 0)
                    itemsWritten = itemsBefore + (i.Repeat - 1) * i.Capacity + i.Count;
                itemsBefore += i.Capacity * i.Repeat;
            }
            // An empty array leaves itemsWritten at 0, so the result is the two markers alone.
            size += itemsWritten * (uint)Unsafe.SizeOf<T>();

            return size;
        }

        /// <summary>
        /// A null array costs 0, matching SerializeSubZoneInfos, which writes nothing for null. An
        /// empty array still costs one marker for its count.
        /// </summary>
        private static uint CollectionSize(MemoryZoneExtension.ConsecutiveCount[] subZoneInfo)
        {
            if (subZoneInfo != null)
                return Constants.DefaultDataStreamMarkerSize // <=> number of elements
                + (uint)(MemoryZoneExtension.ConsecutiveCount.StaticSizeOf * subZoneInfo.Length) // <=> element size
                ;
            else return 0;
        }

        /// <summary>
        /// Counts the full capacity, not just the used items, whenever the collection holds at
        /// least one item. An empty collection costs only the two leading markers.
        /// </summary>
        private static uint CollectionSize<T>(IReadOnlyMemoryZoneCollection<T> zones) where T : struct
        {
            var retVal = Constants.DefaultDataStreamMarkerSize // <=> this.SerializedSize field
                + Constants.DefaultDataStreamMarkerSize; // <=> mem zones count field
            if (zones.TotalCount != 0)
                retVal += (uint)zones.TotalCapacityInBytes;

            return retVal;
        }

        /// <summary>
        /// Writes the length as an int and then all entries. A null array produces no bytes at all,
        /// not even a zero count.
        /// </summary>
        private static void SerializeSubZoneInfos(ISectionWriter section, MemoryZoneExtension.ConsecutiveCount[] subZoneInfos)
        {
            if (subZoneInfos == null)
                return;

            section.Write(subZoneInfos.Length);
            section.Write(subZoneInfos, 0, subZoneInfos.Length);
        }

        /// <summary>
        /// Largest number of entries read per Read call, and the size of the first allocation.
        /// Later growth steps are 16 times this.
        /// </summary>
        private const int SubZoneInfosReadChunkLength = 1024;

        /// <summary>
        /// Reads an int count, rejects a negative one, and fills the array in chunks. Example:
        /// count 5000 allocates 1024 and reads 1024. It then grows to min(5000, 1024 + 16384) =
        /// 5000 and reads 1024 at a time, with a last read of 904. A count of 0 returns an empty
        /// array without reading.
        /// </summary>
        private static MemoryZoneExtension.ConsecutiveCount[] DeserializeSubZoneInfos(ISectionReader section)
        {
            var count = section.ReadInt();
            if (count < 0)
                throw new InvalidDataException("Invalid sub zone info count: " + count);

            // Grow the array as data is actually read, so the allocation follows the content present in the file
            var retVal = new MemoryZoneExtension.ConsecutiveCount[Math.Min(count, SubZoneInfosReadChunkLength)];
            var read = 0;
            while (read < count)
            {
                if (read == retVal.Length)
                    Array.Resize(ref retVal, (int)Math.Min(count, (long)retVal.Length + SubZoneInfosReadChunkLength * 16L));
                var toRead = Math.Min(retVal.Length - read, SubZoneInfosReadChunkLength);
                section.Read(retVal, read, toRead);
                read += toRead;
            }
            return retVal;
        }
        #endregion
        /// <summary>
        /// Throws ArgumentNullException when the argument is null, naming the type T rather than
        /// the parameter.
        /// </summary>
        internal static void RequireNotNull<T>(T patente) where T : class
        {
            if (patente == null)
                throw new ArgumentNullException(typeof(T).Name);
        }
    }
}
