/*
 * Holds the raw data of one captured cycle as memory-zone collections and exposes them through
 * IRawCycleData. The descriptor constructor pre-allocates the collections from a typical
 * descriptor: each Allocate method resizes its own pool in DataAllocator, carves zones from it and
 * appends them to one collection. It then stores a clone of the descriptor, whose setter copies
 * the descriptor's ConfigId into Information. C-scan gate zones are also regrouped per context,
 * three gates at a time, on first request; that cached grouping is dropped whenever
 * ConcreteCscanData is replaced.
 */
using BaseUtil.Net.MemoryZone;

using Minoza.DataComponent;
using Minoza.DataComponent.RawData;

using System;
using System.Collections.Generic;

namespace Minoza.DataLayerToolbox.RAWCycleData.File
{
	/// <summary>
	/// This class stores all the information related to a cycle captured
	/// </summary>
	public class RawCycleDataImpl : IRawCycleData
	{
		/// <summary>
		/// Pools from which the pre-allocated zones are carved. The default constructor creates it
		/// last, and the chained constructor runs that constructor before PreAllocateMemory, so the
		/// pools exist when allocation starts.
		/// </summary>
		public DataMemoryAllocator DataAllocator;

		#region Fields

		public CycleInfo ConcreteInformation;
		public CycleInfo ConcreteTfmCycleInfo;

		public DigitalInput ConcreteDigitalInput;

		public MemoryZoneCollection<EncoderValue> ConcreteEncoders;

		public MemoryZoneCollection<CycleInfo> ConcreteContextCycleInfo;

		public MemoryZoneCollection<RawAScan> ConcreteAscanData16;
		public MemoryZoneCollection<short> ConcreteAscanAmplitude16;
		public MemoryZoneCollection<float> ConcreteAscanAmplitudeNormalized;

		/// <summary>
		/// Per-context C-scan grouping, null until RawCscanPerContext first builds it; the
		/// ConcreteCscanData setter resets it so a new collection is regrouped.
		/// </summary>
		private MemoryZoneCollection<RawCScan> _rawCscanPerContext = null;
		private MemoryZoneCollection<RawCScan> _cscanData;

		public MemoryZoneCollection<CScanPoint> ConcreteCscanPoint;
		public MemoryZoneCollection<CScanValue> ConcreteCscanValue;

		public MemoryZoneCollection<float> ConcreteTfmAmplitudeNormalized;
		public MemoryZoneCollection<TFMColumn> ConcreteTFMColumnData;

		/// <summary>
		/// One single-element zone per A-scan, or per TFM column when there are no A-scans, each
		/// holding its own index.
		/// </summary>
		private MemoryZoneCollection<short> _firingContext;

		private RawCycleDescriptorImpl _descriptor;

		#endregion

		#region Properties

		public CycleInfo Information => ConcreteInformation;

		public IRawCycleDescriptor Descriptor => _descriptor;
		/// <summary>
		/// Every assignment also copies the new descriptor's ConfigId into Information. The setter
		/// reads Descriptor.ConfigId, so assigning null throws.
		/// </summary>
		public RawCycleDescriptorImpl ConcreteDescriptor {
			get { return _descriptor; }
			set {
				_descriptor = value;
				AdjustConfigIdToDescriptorInfo();
			}
		}


		public DigitalInput DigitalInput => ConcreteDigitalInput;

		public IMemoryZoneCollection<EncoderValue> Encoders => ConcreteEncoders;
		public IMemoryZoneCollection<CycleInfo> ContextCycleInfo => ConcreteContextCycleInfo;

		public IMemoryZoneCollection<short> AscanAmplitude16 => ConcreteAscanAmplitude16;
		public IMemoryZoneCollection<RawAScan> AscanData => ConcreteAscanData16;
		public IMemoryZoneCollection<float> AscanAmplitudeNormalized => ConcreteAscanAmplitudeNormalized;

		/// <summary>
		/// Forwards to the public method, so interface callers get the same cached collection.
		/// </summary>
		IMemoryZoneCollection<RawCScan> IRawCycleData.RawCscanPerContext()
		{
			return RawCscanPerContext();
		}
		/// <summary>
		/// Builds the per-context grouping on the first call and returns the cached instance
		/// afterwards.
		/// </summary>
		public MemoryZoneCollection<RawCScan> RawCscanPerContext()
		{
			UpdateRawCscan();
			return _rawCscanPerContext;
		}

		public IMemoryZoneCollection<RawCScan> CscanData => ConcreteCscanData;
		public IMemoryZoneCollection<CScanPoint> CscanNormalized => ConcreteCscanPoint;
		public IMemoryZoneCollection<CScanValue> CscanValue => ConcreteCscanValue;
		public IMemoryZoneCollection<short> FiringContext => _firingContext;

		public CycleInfo TfmCycleInfo => ConcreteTfmCycleInfo;
		public IMemoryZoneCollection<float> TfmAmplitudeNormalized => ConcreteTfmAmplitudeNormalized;
		public IMemoryZoneCollection<TFMColumn> TFMColumnData => ConcreteTFMColumnData;

		/// <summary>
		/// Replacing the gate data clears the cached per-context grouping, which would otherwise
		/// still point at the old zones.
		/// </summary>
		public MemoryZoneCollection<RawCScan> ConcreteCscanData {
			get { return _cscanData; }
			set {
				_rawCscanPerContext = null;
				_cscanData = value;
			}
		}

		#endregion

		#region Constructors

		/// <summary>
		/// Creates empty collections only; no zone memory is reserved until PreAllocateMemory runs.
		/// ConcreteInformation is created before ConcreteDescriptor so the setter has an info to
		/// write the ConfigId into.
		/// </summary>
		public RawCycleDataImpl()
		{
			ConcreteInformation = new CycleInfo();
			ConcreteDescriptor = new RawCycleDescriptorImpl();

			ConcreteDigitalInput = new DigitalInput();

			ConcreteEncoders = new MemoryZoneCollection<EncoderValue>();
			ConcreteContextCycleInfo = new MemoryZoneCollection<CycleInfo>();

			ConcreteAscanAmplitude16 = new MemoryZoneCollection<short>();
			ConcreteAscanData16 = new MemoryZoneCollection<RawAScan>();
			ConcreteAscanAmplitudeNormalized = new MemoryZoneCollection<float>();

			ConcreteCscanData = new MemoryZoneCollection<RawCScan>();
			ConcreteCscanPoint = new MemoryZoneCollection<CScanPoint>();
			ConcreteCscanValue = new MemoryZoneCollection<CScanValue>();

			_firingContext = new MemoryZoneCollection<short>();

			ConcreteTfmCycleInfo = new CycleInfo();
			ConcreteTfmAmplitudeNormalized = new MemoryZoneCollection<float>();
			ConcreteTFMColumnData = new MemoryZoneCollection<TFMColumn>();

			DataAllocator = new DataMemoryAllocator();
		}

		/// <summary>
		/// The typical descriptor drives the allocation, but a clone is stored, so this object
		/// keeps its own copy of the descriptor memory instead of the caller's zones.
		/// </summary>
		public RawCycleDataImpl(RawCycleDescriptorImpl typicalDescriptor) : this()
		{
			PreAllocateMemory(typicalDescriptor);
			ConcreteDescriptor = typicalDescriptor.Clone();
		}

		/// <summary>
		/// Each step resizes a different pool in DataAllocator and appends zones to a single
		/// collection.
		/// </summary>
		public void PreAllocateMemory(IRawCycleDescriptor typicalDescriptor)
		{
			AllocateEncoder(typicalDescriptor);
			AllocateContextCycleInfo(typicalDescriptor);
			AllocateAscanData16(typicalDescriptor);
			AllocateAscanAmplitude16(typicalDescriptor);
			AllocateAscanAmplitudeNormalized(typicalDescriptor);
			AllocateCscanData(typicalDescriptor);
			AllocateCscanValue(typicalDescriptor);
			AllocateCscanPoint(typicalDescriptor);
			AllocateTfmDataNormalized(typicalDescriptor);
			AllocateTfmAmplitudeNormalized(typicalDescriptor);
			AllocateFiringContext(typicalDescriptor);
		}

		private void AllocateFiringContext(IRawCycleDescriptor typicalDescriptor)
		{
			// A-scans take priority. With 0 A-scans and 64 TFM columns this gives 64 zones holding
			// 0 to 63.
			var TotalCount = (typicalDescriptor.AscanDescriptors.TotalCount > 0) ?
				typicalDescriptor.AscanDescriptors.TotalCount : typicalDescriptor.TfmColumnDescriptor.TotalCount;

			// With neither A-scans nor TFM columns, the pool is left as it is and no zone is
			// added.
			if (TotalCount == 0)
				return;
			DataAllocator.FiringContextAllocator.Resize(TotalCount);
			for (int i = 0; i < TotalCount; i++)
			{
				MemoryZone<short> fcValue = DataAllocator.FiringContextAllocator.Allocate(1, 1);
				fcValue[0] = (short)i;
				_firingContext.Add(fcValue);
			}
		}

		#endregion Constructors

		/// <summary>
		/// Only the cycle-level CycleId changes; per-context and TFM cycle infos are not touched.
		/// </summary>
		public void ChangeCycleId(ulong cycleId)
		{
			ConcreteInformation.CycleId = cycleId;
		}

		#region Methods
		private void AdjustConfigIdToDescriptorInfo()
		{
			ConcreteInformation.ConfigId = Descriptor.ConfigId;
		}

		/// <summary>
		/// One single-element zone per encoder, with the pool sized to exactly that count.
		/// </summary>
		private void AllocateEncoder(IRawCycleDescriptor typicalDescriptor)
		{
			int totalCount = typicalDescriptor.EncodersDescriptor.TotalCount;

			DataAllocator.EncoderAllocator.Resize(totalCount);
			for (int i = 0; i < totalCount; i++)
			{
				MemoryZone<EncoderValue> newMemoryZone = DataAllocator.EncoderAllocator.Allocate(1, 1);
				ConcreteEncoders.Add(newMemoryZone);
			}
		}

		/// <summary>
		/// One CycleInfo zone per A-scan, counted with TotalCount rather than the number of
		/// discrete zones.
		/// </summary>
		private void AllocateContextCycleInfo(IRawCycleDescriptor typicalDescriptor)
		{
			int totalCount = typicalDescriptor.AscanDescriptors.TotalCount;

			DataAllocator.ContextCycleInfoAllocator.Resize(totalCount);
			for (uint i = 0; i < totalCount; i++)
			{
				MemoryZone<CycleInfo> newMemoryZone = DataAllocator.ContextCycleInfoAllocator.Allocate(1, 1);
				ConcreteContextCycleInfo.Add(newMemoryZone);
			}
		}

		/// <summary>
		/// The pool is sized to the summed capacity. Each zone reserves its A-scan's capacity but
		/// reports its sample quantity. For example, capacities 1000 and 512 with quantities 800
		/// and 512 give a pool of 1512 and zones (1000, 800) and (512, 512).
		/// </summary>
		private void AllocateAscanAmplitude16(IRawCycleDescriptor typicalDescriptor)
		{
			var ascanDescriptors = typicalDescriptor.AscanDescriptors;

			int totalCapacity = TotalPointCapacity(ascanDescriptors.DiscreteMemoryZones);
			DataAllocator.AscanAmplitudes16Allocator.Resize(totalCapacity);

			for (int index = 0; index < ascanDescriptors.DiscreteMemoryZones.Count; index++)
			{
				// Only the first descriptor of each discrete zone sets the size of that zone.
				AscanDescriptor descriptor = ascanDescriptors.DiscreteMemoryZones[index][0];
				int asqCount = (int)descriptor.SampleQuantity;
				int asqCapacity = (int)descriptor.SampleCapacity;

				MemoryZone<short> newMemoryZone = DataAllocator.AscanAmplitudes16Allocator.Allocate(asqCapacity, asqCount);
				ConcreteAscanAmplitude16.Add(newMemoryZone);
			}
		}


		/// <summary>
		/// Sums SampleCapacity over the first descriptor of each discrete zone; an empty list gives
		/// 0.
		/// </summary>
		private static int TotalPointCapacity(IReadOnlyList<IMemoryZone<AscanDescriptor>> discreteZones)
		{
			int total = 0;
			for (int i = 0; i < discreteZones.Count; i++)
			{
				total += (int)discreteZones[i][0].SampleCapacity;
			}
			return total;
		}

		/// <summary>
		/// The same sum for TFM columns, using PointCapacity.
		/// </summary>
		private static int TotalPointCapacity(IReadOnlyList<IMemoryZone<TfmColumnDescriptor>> discreteZones)
		{
			int total = 0;
			for (int i = 0; i < discreteZones.Count; i++)
			{
				total += (int)discreteZones[i][0].PointCapacity;
			}
			return total;
		}

		/// <summary>
		/// Same layout as the 16-bit amplitudes, but the zones are float.
		/// </summary>
		private void AllocateAscanAmplitudeNormalized(IRawCycleDescriptor typicalDescriptor)
		{
			var ascanDescriptors = typicalDescriptor.AscanDescriptors;

			int totalCapacity = TotalPointCapacity(ascanDescriptors.DiscreteMemoryZones);
			DataAllocator.AscanAmplitudesNormalizedAllocator.Resize(totalCapacity);
			for (int index = 0; index < ascanDescriptors.DiscreteMemoryZones.Count; index++)
			{
				AscanDescriptor descriptor = ascanDescriptors.DiscreteMemoryZones[index][0];
				int asqCount = (int)descriptor.SampleQuantity;
				int asqCapacity = (int)descriptor.SampleCapacity;

				MemoryZone<float> newMemoryZone = DataAllocator.AscanAmplitudesNormalizedAllocator.Allocate(asqCapacity, asqCount);
				ConcreteAscanAmplitudeNormalized.Add(newMemoryZone);
			}
		}

		/// <summary>
		/// The pool is sized to TotalCount, but only one single-element RawAScan zone is made per
		/// discrete zone.
		/// </summary>
		private void AllocateAscanData16(IRawCycleDescriptor typicalDescriptor)
		{
			var ascanDescriptors = typicalDescriptor.AscanDescriptors;

			DataAllocator.AscanData16Allocator.Resize(ascanDescriptors.TotalCount);
			for (int index = 0; index < ascanDescriptors.DiscreteMemoryZones.Count; index++)
			{
				MemoryZone<RawAScan> newMemoryZone = DataAllocator.AscanData16Allocator.Allocate(1, 1);
				ConcreteAscanData16.Add(newMemoryZone);
			}
		}

		/// <summary>
		/// One single-element RawCScan zone per discrete C-scan descriptor zone, in descriptor
		/// order, which is the gate order UpdateRawCscan relies on.
		/// </summary>
		private void AllocateCscanData(IRawCycleDescriptor typicalDescriptor)
		{
			var cscanDescriptors = typicalDescriptor.CscanDescriptors;

			DataAllocator.CScanDataAllocator.Resize(cscanDescriptors.TotalCount);
			for (int index = 0; index < cscanDescriptors.DiscreteMemoryZones.Count; index++)
			{
				MemoryZone<RawCScan> newMemoryZone = DataAllocator.CScanDataAllocator.Allocate(1, 1);
				ConcreteCscanData.Add(newMemoryZone);
			}
		}

		/// <summary>
		/// One single-element CScanValue zone per discrete C-scan value descriptor zone.
		/// </summary>
		private void AllocateCscanValue(IRawCycleDescriptor typicalDescriptor)
		{
			var cscanValueDescriptors = typicalDescriptor.CscanValueDescriptors;

			DataAllocator.CScanValueAllocator.Resize(cscanValueDescriptors.TotalCount);
			for (int index = 0; index < cscanValueDescriptors.DiscreteMemoryZones.Count; index++)
			{
				MemoryZone<CScanValue> newMemoryZone = DataAllocator.CScanValueAllocator.Allocate(1, 1);
				ConcreteCscanValue.Add(newMemoryZone);
			}
		}

		/// <summary>
		/// The pool has room for twice the C-scan count, but each discrete zone still receives a
		/// single point.
		/// </summary>
		private void AllocateCscanPoint(IRawCycleDescriptor typicalDescriptor)
		{
			var cscanDescriptors = typicalDescriptor.CscanDescriptors;

			// the CScanPointAllocator is able to contain 2 CScanPoint for each CScan Defined
			DataAllocator.CScanPointAllocator.Resize(cscanDescriptors.TotalCount * 2);
			for (int index = 0; index < cscanDescriptors.DiscreteMemoryZones.Count; index++)
			{
				// this allocator is able to store only a signal collum with 1 data.
				MemoryZone<CScanPoint> newMemoryZone = DataAllocator.CScanPointAllocator.Allocate(1, 1);
				ConcreteCscanPoint.Add(newMemoryZone);
			}
		}


		/// <summary>
		/// One TFMColumn zone per discrete column-descriptor zone.
		/// </summary>
		private void AllocateTfmDataNormalized(IRawCycleDescriptor typicalDescriptor)
		{
			var tfmColumnDescriptors = typicalDescriptor.TfmColumnDescriptor;

			DataAllocator.TfmColumnDataAllocator.Resize(tfmColumnDescriptors.TotalCount);
			for (int index = 0; index < tfmColumnDescriptors.DiscreteMemoryZones.Count; index++)
			{
				MemoryZone<TFMColumn> newMemoryZone = DataAllocator.TfmColumnDataAllocator.Allocate(1, 1);
				ConcreteTFMColumnData.Add(newMemoryZone);
			}
		}

		/// <summary>
		/// The same capacity/quantity split as the A-scan amplitudes, using PointCapacity and
		/// PointQuantity of the first column descriptor in each zone.
		/// </summary>
		private void AllocateTfmAmplitudeNormalized(IRawCycleDescriptor typicalDescriptor)
		{
			var tfmColumnDescriptors = typicalDescriptor.TfmColumnDescriptor;

			int totalCapacity = TotalPointCapacity(tfmColumnDescriptors.DiscreteMemoryZones);
			DataAllocator.TfmAmplitudeAllocator.Resize(totalCapacity);
			for (int index = 0; index < tfmColumnDescriptors.DiscreteMemoryZones.Count; index++)
			{
				TfmColumnDescriptor descriptor = tfmColumnDescriptors.DiscreteMemoryZones[index][0];
				int asqCount = (int)descriptor.PointQuantity;
				int asqCapacity = (int)descriptor.PointCapacity;

				MemoryZone<float> newMemoryZone = DataAllocator.TfmAmplitudeAllocator.Allocate(asqCapacity, asqCount);
				ConcreteTfmAmplitudeNormalized.Add(newMemoryZone);
			}
		}

		/// <summary>
		/// Groups the gate zones in threes. Each triple must sit contiguously in memory so it
		/// merges into one zone for its context. For example, six gate zones give context 0 from
		/// zones 0 to 2 and context 1 from zones 3 to 5. Any failed check throws and leaves the
		/// cache null.
		/// </summary>
		private void UpdateRawCscan()
		{
			if (_rawCscanPerContext != null)
			{
				// Already done
				return;
			}

			// Asking the descriptor for its own grouping also makes it check its gate count, so a
			// mismatch there fails here before the data is regrouped.
			if (Descriptor.RawCscanDescriptorPerContext() == null)
			{
				throw new Exception("There should always be 3 gates per context");
			}

			if (_cscanData.TotalCount % 3 != 0)
			{
				throw new Exception("There should always be 3 gates per context");
			}

			_rawCscanPerContext = new MemoryZoneCollection<RawCScan>();

			// the data is stored in the order: GateA, GateB, GateC, for Context 0, then Context 1,...
			// We take the memory zone for gate A, then gate B, gate C

			for (int i = 0; i < _cscanData.DiscreteMemoryZones.Count; i += 3)
			{
				MemoryZoneCollection<RawCScan> temporaryZoneCollection = new MemoryZoneCollection<RawCScan>();
				temporaryZoneCollection.Add(_cscanData.DiscreteMemoryZones[i]);
				temporaryZoneCollection.Add(_cscanData.DiscreteMemoryZones[i + 1]);
				temporaryZoneCollection.Add(_cscanData.DiscreteMemoryZones[i + 2]);
				// Merges the zones that touch; three zones carved back to back become one adjacent
				// zone.
				temporaryZoneCollection.UpdateAdjacentsMemoryZones();

				if (temporaryZoneCollection.AdjacentsMemoryZones.Count != 1)
				{
					// Not only one accumulated Memory Zone Collection. This is a fatal error that breaks interface.
					throw new Exception("There should be only one AdjacentsMemoryZones here");
				}

				// The merged zone covers gates A, B and C of one context, and the contexts are
				// added in order.
				_rawCscanPerContext.Add(temporaryZoneCollection.AdjacentsMemoryZones[0]);
			}
		}

		#endregion
	}
}
