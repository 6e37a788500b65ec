/*
 * Builds synthetic raw cycle data from a list of groups, each giving A-scan, C-scan and TFM column
 * counts and sizes. The constructor checks the encoder count, totals the group counts, sizes the
 * allocators and builds one descriptor, which every later CreateRawCycle call reuses.
 * FillRawCycleData then fills each memory zone of a cycle with values derived from the cycle id,
 * so the same id always gives the same content. TotalCount carries the summed counts and supports
 * value equality.
 */
using System;
using System.Collections.Generic;
using BaseUtil.Net.MemoryZone;
using Minoza.DataComponent;
using Minoza.DataComponent.RawData;
using Minoza.DataLayerToolbox.RAWCycleData.File;

namespace Minoza.DataLayerToolbox.RawCycleData
{
    public class RawCycleDataBuilder
    {
        /// <summary>
        /// Upper bound checked by the EncoderCount setter; it matches the encoder allocator's
        /// starting capacity.
        /// </summary>
        public const int EncoderMaxCount = 3;

        private readonly IReadOnlyList<Group> _groups;
        private readonly RawCycleDescriptorImpl _descriptor;

        private DescriptorMemoryAllocator _descAlloc;
        private DataMemoryAllocator _dataAlloc;
        private TotalCount _counts;

        private int _encoderCount;

        public int EncoderCount
        {
            get => _encoderCount;
            set
            {
                // Only values above 3 throw; zero and negative counts are accepted, and the
                // encoder loop in CreateDescriptors then adds no encoders.
                if (value > EncoderMaxCount)
                {
                    throw new ArgumentException();
                }

                _encoderCount = value;
            }
        }

        public RawCycleDataBuilder(IReadOnlyList<Group> groups, int encoderCount = EncoderMaxCount, int firstEncoderId = 1)
        {
            _groups = groups;
            // Set through the property before anything is allocated, so a count that is too high
            // throws first, and InitializeDescriptorAllocator reads the checked value.
            EncoderCount = encoderCount;

            InitializeAllocators(groups);
            _descriptor = CreateDescriptors(_descAlloc, groups, EncoderCount, firstEncoderId);
        }

        public RawCycleDescriptorImpl GetDescriptor()
        {
            // Returns a clone rather than the instance the builder holds, which CreateRawCycle
            // keeps passing to every new cycle.
            return _descriptor.Clone();
        }

        public RawCycleDataImpl CreateRawCycle(ulong cycleId, bool changeConfigId = false)
        {
            RawCycleDataImpl cycle = new RawCycleDataImpl(_descriptor);
            FillRawCycleData(cycle, cycleId, changeConfigId);
            return cycle;
        }

        /// <summary>
        /// Static and sized from the cycle's own memory zone counts, not from the builder's totals,
        /// so it can refill any existing cycle. The seed is cycleId cast to int, which keeps the
        /// low 32 bits in an unchecked context.
        /// </summary>
        public static void FillRawCycleData(RawCycleDataImpl cycle, ulong cycleId, bool changeConfigId = false)
        {
            int seed = (int) cycleId;

            var configId = cycle.Descriptor.ConfigId;

            // When asked, the cycle gets config ids derived from its id, and the TFM info uses a
            // pair shifted up by one. For example, cycleId 5 gives (5, 6) for the main info and
            // (6, 7) for TFM. Without this, the descriptor's existing config id is kept.
            if (changeConfigId)
            {
                configId = Builder.Descriptor.ConfigId.Value(cycleId, cycleId + 1);
                
                var tfmConfigId = Builder.Descriptor.ConfigId.Value(cycleId + 1, cycleId + 2);

                cycle.ConcreteDescriptor.ConfigId = configId;
                cycle.ConcreteInformation = Builder.Information.Value(cycleId, configId);
                cycle.ConcreteTfmCycleInfo = Builder.Information.Value(cycleId, tfmConfigId);
            }

            cycle.ConcreteDigitalInput = Builder.DigitalInput.Value(cycleId);

            for (int iEnc = 0; iEnc < cycle.Encoders.DiscreteMemoryZones.Count; iEnc++)
            {
                cycle.Encoders.DiscreteMemoryZones[iEnc].Fill(Builder.Encoders.Value(iEnc));
            }

            // Each context cycle info zone is filled with the config id chosen above, so it
            // follows the change when changeConfigId is set.
            for (int i = 0; i < cycle.ContextCycleInfo.DiscreteMemoryZones.Count; i++)
            {
                cycle.ContextCycleInfo.DiscreteMemoryZones[i].Fill(Builder.ContextCycleInfo.Value(cycleId, configId));
            }

            // Zones are filled by index plus seed; for example, with cycleId 10, context 2 gets
            // A-scan data from Value(12) and 16-bit amplitudes of 12.
            int count = cycle.AscanData.DiscreteMemoryZones.Count;
            for (int contextId = 0; contextId < count; contextId++)
            {
                FillPaData(cycle, seed, contextId);
            }

            count = cycle.CscanData.DiscreteMemoryZones.Count;
            for (int iCscan = 0; iCscan < count; iCscan++)
            {
                FillCscanData(cycle, seed, iCscan);
            }

            count = cycle.TfmAmplitudeNormalized.DiscreteMemoryZones.Count;
            for (int contextId = 0; contextId < count; contextId++)
            {
                FillTfmData(cycle, seed, contextId);
            }
        }

        /// <summary>
        /// Sums the counts of all groups. For example, one group with 4 A-scans of 512 points, 2
        /// C-scans per A-scan and 3 TFM columns of 100 points gives 4 A-scans, 2048 A-scan points,
        /// 8 C-scans, 3 TFM columns and 300 TFM points. An empty list gives all zeros.
        /// </summary>
        public static TotalCount CountEverything(IReadOnlyList<Group> groups)
        {
            TotalCount count = new TotalCount();
            foreach (var group in groups)
            {
                count.AscanCount += group.AscanCount;
                count.AscanTotalPointsCount += group.AscanCount * group.AscanPointCount;
                count.CscanCount += group.AscanCount * group.CscanCountPerAscan;
                count.TfmCount += group.TfmColumnCount;
                count.TfmTotalPointsCount += group.TfmColumnCount * group.TfmPointCountPerColumn;
            }

            return count;
        }

        public TotalCount GetTotalCount()
        {
            return _counts.Clone();
        }

        private static RawCycleDescriptorImpl CreateDescriptors(DescriptorMemoryAllocator allocator,
            IReadOnlyList<Group> groups, int encoderCount, int firstEncoderId)
        {
            // Every descriptor starts with the config id built from (1, 2) and three digital
            // inputs, all marked available by the low three mask bits.
            var descriptor = new RawCycleDescriptorImpl
            {
                ConfigId = Builder.Descriptor.ConfigId.Value(1, 2),
                DigitalInputDescriptor = new DigitalInputDescriptor
                {
                    DigitalInputQuantity = 3,
                    AvailableDigitalInputMask = 0b111
                }
            };

            // Encoder ids are consecutive from firstEncoderId; the defaults give ids 1, 2 and 3,
            // and each id gets its own one-element allocation.
            int lastEncoderId = firstEncoderId + encoderCount - 1;
            for (int encoderId = firstEncoderId; encoderId <= lastEncoderId; encoderId++)
            {
                var encoderDescriptor = allocator.EncodersDescriptorAllocator.Allocate(1, 1);
                encoderDescriptor[0] = new EncodersDescriptor
                {
                    EncoderId = (uint) encoderId
                };

                descriptor.EncodersDescriptor.Add(encoderDescriptor);
            }

            AddUtPaDescriptors(allocator, groups, descriptor);

            AddTfmDescriptors(allocator, groups, descriptor);

            return descriptor;
        }

        /// <summary>
        /// Context ids run on across all groups, so the second group's first A-scan continues from
        /// where the first group ended. Each A-scan's C-scans are added right after it and share
        /// its context id, with GateId counting from 0.
        /// </summary>
        private static void AddUtPaDescriptors(DescriptorMemoryAllocator allocator, IReadOnlyList<Group> groups,
            RawCycleDescriptorImpl descriptor)
        {
            uint contextId = 0;

            foreach (var group in groups)
            {
                for (var iAscan = 0; iAscan < group.AscanCount; iAscan++)
                {
                    var ascanDescriptor = allocator.AScan16DescriptorAllocator.Allocate();
                    ascanDescriptor[0] = new AscanDescriptor
                    {
                        ContextId = contextId,
                        SampleQuantity = (uint) group.AscanPointCount,
                        SampleCapacity = (uint) group.AscanPointCount,
                        RelativeStart = 0,
                        RelativeEnd = contextId * 1e-6f,
                        AmplitudeValueMin = -100.0f,
                        AmplitudeValueMax = 100.0f,
                        AmplitudeSampleMin = Int16.MinValue,
                        AmplitudeSampleMax = Int16.MaxValue,
                        GateReference = (ushort) 0xFFFF,
                        GateEventType = GateEventType.Absolute
                    };

                    descriptor.AscanDescriptors.Add(ascanDescriptor);

                    for (var iCscan = 0u; 
                        iCscan < group.CscanCountPerAscan; 
                        iCscan++)
                    {
                        var cscanDescriptor = allocator.CScanDescriptorAllocator.Allocate();
                        cscanDescriptor[0] = new CscanDescriptor
                        {
                            ContextId = contextId,
                            GateId = iCscan,
                            RelativeStart = 0.5e-9f,
                            RelativeEnd = (contextId * iCscan) * 1e-9f + 1e-9f,
                            AmplitudeValueMin = -100.0f,
                            AmplitudeValueMax = 100.0f,
                            AmplitudeSampleMin = Int16.MinValue,
                            AmplitudeSampleMax = Int16.MaxValue,
                            GateReference = (ushort) 0xFFFF,
                            SynchroGateEventType = GateEventType.Crossing
                        };

                        descriptor.CscanDescriptors.Add(cscanDescriptor);
                    }

                    contextId++;
                }
            }
        }

        private static void AddTfmDescriptors(DescriptorMemoryAllocator allocator, IReadOnlyList<Group> groups,
            RawCycleDescriptorImpl descriptor)
        {
            // TFM column ids restart at 0 here and do not follow the A-scan context ids.
            uint contextId = 0;

            foreach (var group in groups)
            {
                for (var iAscan = 0; iAscan < group.TfmColumnCount; iAscan++)
                {
                    var ascanDescriptor = allocator.TfmColumnDescriptorAllocator.Allocate();
                    ascanDescriptor[0] = new TfmColumnDescriptor
                    {
                        ColumnId = contextId,
                        PointQuantity = (uint) group.TfmPointCountPerColumn,
                        PointCapacity = (uint) group.TfmPointCountPerColumn,
                        AmplitudeValueMin = 0.0f,
                        AmplitudeValueMax = 100.0f
                    };

                    descriptor.TfmColumnDescriptor.Add(ascanDescriptor);
                    contextId++;
                }
            }
        }

        /// <summary>
        /// The counts must be computed first because both allocator initializers size from _counts.
        /// </summary>
        private void InitializeAllocators(IReadOnlyList<Group> groups)
        {
            _counts = CountEverything(groups);
            _descAlloc = new DescriptorMemoryAllocator();
            InitializeDescriptorAllocator();
            InitializeDataAllocator();
        }

        private void InitializeDescriptorAllocator()
        {
            // Replaces the instance created in InitializeAllocators, and sizes the encoder,
            // A-scan, C-scan and TFM column descriptor allocators; the C-scan value allocator
            // keeps its starting capacity.
            _descAlloc = new DescriptorMemoryAllocator();
            _descAlloc.EncodersDescriptorAllocator.Resize(EncoderCount);
            _descAlloc.AScan16DescriptorAllocator.Resize(_counts.AscanCount);
            _descAlloc.CScanDescriptorAllocator.Resize(_counts.CscanCount);
            _descAlloc.TfmColumnDescriptorAllocator.Resize(_counts.TfmCount);
        }

        private void InitializeDataAllocator()
        {
            // A-scan and TFM amplitude allocators are sized to total points across all groups, and
            // the other data allocators to record counts.
            _dataAlloc = new DataMemoryAllocator();
            _dataAlloc.EncoderAllocator.Resize(EncoderCount);
            _dataAlloc.AscanData16Allocator.Resize(_counts.AscanCount);
            _dataAlloc.AscanAmplitudes16Allocator.Resize(_counts.AscanTotalPointsCount);
            _dataAlloc.CScanDataAllocator.Resize(_counts.CscanCount);
            _dataAlloc.TfmAmplitudeAllocator.Resize(_counts.TfmTotalPointsCount);
            _dataAlloc.TfmColumnDataAllocator.Resize(_counts.TfmCount);
        }

        private static void FillPaData(RawCycleDataImpl cycle, int seed, int contextId)
        {
            // The same index addresses both the A-scan data zone and the 16-bit amplitude zone, so
            // the cycle needs at least as many amplitude zones as A-scan zones.
            cycle.AscanData.DiscreteMemoryZones[contextId].Fill(Builder.AScanData.Value(contextId + seed));

            cycle.AscanAmplitude16.DiscreteMemoryZones[contextId].Fill((short) (contextId + seed));
        }

        private static void FillCscanData(RawCycleDataImpl cycle, int seed, int iCscan)
        {
            cycle.CscanData.DiscreteMemoryZones[iCscan].Fill(Builder.CscanData.Value(iCscan + seed));
        }

        private static void FillTfmData(RawCycleDataImpl cycle, int seed, int contextId)
        {
            // The seed is added twice, so cycleId 10 and context 2 give amplitudes of 22.0.
            cycle.TfmAmplitudeNormalized.DiscreteMemoryZones[contextId].Fill((float) (contextId + seed + seed));

            cycle.TFMColumnData.DiscreteMemoryZones[contextId].Fill(Builder.TfmColumn.Value(contextId + seed));
        }

        public IReadOnlyList<Group> GetGroups()
        {
            // Returns the same list passed to the constructor, not a copy.
            return _groups;
        }

        /// <summary>
        /// Summed record and point counts over all groups; GetTotalCount hands out clones so the
        /// builder's own totals cannot be changed by callers.
        /// </summary>
        public class TotalCount : IEquatable<TotalCount>, ICloneable<TotalCount>
        {
            public int AscanCount;
            public int AscanTotalPointsCount;
            public int CscanCount;
            public int TfmCount;
            public int TfmTotalPointsCount;

            public TotalCount Clone()
            {
                // MemberwiseClone is enough because all five fields are ints.
                return MemberwiseClone() as TotalCount;
            }

            public bool Equals(TotalCount other)
            {
                if (other is null) return false;
                if (ReferenceEquals(this, other)) return true;
                return AscanCount == other.AscanCount && AscanTotalPointsCount == other.AscanTotalPointsCount &&
                       CscanCount == other.CscanCount && TfmCount == other.TfmCount &&
                       TfmTotalPointsCount == other.TfmTotalPointsCount;
            }

            public override bool Equals(object obj)
            {
                if (obj is null) return false;
                if (ReferenceEquals(this, obj)) return true;
                // The exact type must match, so an instance of a derived type never equals a
                // TotalCount.
                if (obj.GetType() != GetType()) return false;
                return Equals((TotalCount) obj);
            }

            public override int GetHashCode()
            {
                // Each step multiplies the running value by 397 and XORs in the next field;
                // overflow wraps around instead of throwing.
                unchecked
                {
                    var hashCode = AscanCount;
                    hashCode = (hashCode * 397) ^ AscanTotalPointsCount;
                    hashCode = (hashCode * 397) ^ CscanCount;
                    hashCode = (hashCode * 397) ^ TfmCount;
                    hashCode = (hashCode * 397) ^ TfmTotalPointsCount;
                    return hashCode;
                }
            }

            public override string ToString()
            {
                return $"[Ascans: {AscanCount}, Ascan points: {AscanTotalPointsCount}, Cscans: {CscanCount}, Tfm: {TfmCount}, Tfm points: {TfmTotalPointsCount}]";
            }
        }
    }
}
