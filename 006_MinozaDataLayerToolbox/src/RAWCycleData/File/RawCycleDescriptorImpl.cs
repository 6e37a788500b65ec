/*
 * Describes how a cycle's raw data is laid out: a config id, a digital-input descriptor, and
 * memory-zone collections of encoder, A-scan, C-scan, C-scan value and TFM column descriptors.
 * C-scan descriptors can also be grouped per context, three gates each, on first request; the
 * grouping is cached until CscanDescriptors is replaced. Factory.CloneFrom builds a copy whose
 * zones come from a fresh DescriptorMemoryAllocator and hold the source's values.
 */
using BaseUtil.Net.MemoryZone;

using Minoza.DataComponent.RawData;

using System;

namespace Minoza.DataLayerToolbox.RAWCycleData.File
{
	/// <summary>
	/// This class store all the information related to a cycle capture that might be used to interpret
	/// the rawData stored.
	/// </summary>
	public class RawCycleDescriptorImpl : IRawCycleDescriptor
	{
		public ConfigId ConcreteConfigId;
		public DigitalInputDescriptor ConcreteDigitalInputDescriptor;

		/// <summary>
		/// Per-context grouping, null until first requested and reset by the CscanDescriptors
		/// setter.
		/// </summary>
		private MemoryZoneCollection<CscanDescriptor> _rawCscanPerContext = null;
		private IMemoryZoneCollection<CscanDescriptor> _cscanDescriptors;

		#region IRawCycleDescriptor properties accessor

		public ConfigId ConfigId {
			get { return ConcreteConfigId; }
			set { ConcreteConfigId = value; }
		}
		public DigitalInputDescriptor DigitalInputDescriptor {
			get { return ConcreteDigitalInputDescriptor; }
			set { ConcreteDigitalInputDescriptor = value; }
		}

		public IMemoryZoneCollection<EncodersDescriptor> EncodersDescriptor { get; set; }

		public IMemoryZoneCollection<AscanDescriptor> AscanDescriptors { get; set; }

		/// <summary>
		/// Replacing the gate descriptors drops the cached grouping so it is rebuilt from the new
		/// collection.
		/// </summary>
		public IMemoryZoneCollection<CscanDescriptor> CscanDescriptors {
			get { return _cscanDescriptors; }
			set {
				_rawCscanPerContext = null;
				_cscanDescriptors = value;
			}
		}

		IMemoryZoneCollection<CscanDescriptor> IRawCycleDescriptor.RawCscanDescriptorPerContext()
		{
			return RawCscanDescriptorPerContext();
		}
		/// <summary>
		/// Builds the grouping on the first call and returns the same cached instance afterwards.
		/// </summary>
		public MemoryZoneCollection<CscanDescriptor> RawCscanDescriptorPerContext()
		{
			UpdateRawCscanDescriptor();
			return _rawCscanPerContext;
		}

		public IMemoryZoneCollection<CscanValueDescriptor> CscanValueDescriptors { get; set; }

		public IMemoryZoneCollection<TfmColumnDescriptor> TfmColumnDescriptor { get; set; }

		#endregion

		#region Constructor

		public RawCycleDescriptorImpl()
		{
			ConcreteConfigId = new ConfigId();
			ConcreteDigitalInputDescriptor = new DigitalInputDescriptor();

			EncodersDescriptor = new MemoryZoneCollection<EncodersDescriptor>();
			AscanDescriptors = new MemoryZoneCollection<AscanDescriptor>();
			CscanDescriptors = new MemoryZoneCollection<CscanDescriptor>();
			CscanValueDescriptors = new MemoryZoneCollection<CscanValueDescriptor>();
			TfmColumnDescriptor = new MemoryZoneCollection<TfmColumnDescriptor>();
		}

		#endregion

		#region Method

		internal RawCycleDescriptorImpl Clone()
		{
			return Factory.CloneFrom(this);
		}

		/// <summary>
		/// Same three-gates-per-context regrouping as the raw data uses. A gate count that is not a
		/// multiple of 3, or a triple that does not merge into one adjacent zone, throws and leaves
		/// the cache null.
		/// </summary>
		private void UpdateRawCscanDescriptor()
		{
			if (_rawCscanPerContext != null)
			{
				// Already done
				return;
			}

			if (_cscanDescriptors.TotalCount % 3 != 0)
			{
				throw new Exception("There should always be 3 gates per context");
			}

			_rawCscanPerContext = new MemoryZoneCollection<CscanDescriptor>();

			// the data is stored in the order: GateA, GateB, GateC, for Context 0, then Context 1,...
			// We take the memory zone for gate A, then gate B, gate C

			for (int i = 0; i < _cscanDescriptors.DiscreteMemoryZones.Count; i += 3)
			{
				MemoryZoneCollection<CscanDescriptor> temporaryZoneCollection = new MemoryZoneCollection<CscanDescriptor>();
				temporaryZoneCollection.Add(_cscanDescriptors.DiscreteMemoryZones[i]);
				temporaryZoneCollection.Add(_cscanDescriptors.DiscreteMemoryZones[i + 1]);
				temporaryZoneCollection.Add(_cscanDescriptors.DiscreteMemoryZones[i + 2]);
				temporaryZoneCollection.UpdateAdjacentsMemoryZones();

				if (temporaryZoneCollection.AdjacentsMemoryZones.Count != 1)
				{
					// Not only one accumulated Memory Zone Collection. This is a fatal error that breaks interface.
					throw new Exception("There should be only one AdjacentsMemoryZones here");
				}

				_rawCscanPerContext.Add(temporaryZoneCollection.AdjacentsMemoryZones[0]);
			}
		}

		#endregion

		public static class Factory
		{
			public static RawCycleDescriptorImpl CloneFrom(IRawCycleDescriptor source)
			{
				// A new allocator per clone, so the copy's zones never share memory with the
				// source.
				var memoryAllocator = new DescriptorMemoryAllocator();

				// The initializer runs the default constructor first, so the five destination
				// collections start empty and ready to be filled.
				var destination = new RawCycleDescriptorImpl
				{
					ConcreteConfigId = source.ConfigId,
					ConcreteDigitalInputDescriptor = source.DigitalInputDescriptor // this is a struct that contains only one value
				};

				CopyTo(source.EncodersDescriptor, destination.EncodersDescriptor, memoryAllocator.EncodersDescriptorAllocator);
				CopyTo(source.AscanDescriptors, destination.AscanDescriptors, memoryAllocator.AScan16DescriptorAllocator);
				CopyTo(source.CscanDescriptors, destination.CscanDescriptors, memoryAllocator.CScanDescriptorAllocator);
				CopyTo(source.CscanValueDescriptors, destination.CscanValueDescriptors, memoryAllocator.CScanValueDescriptorAllocator);
				CopyTo(source.TfmColumnDescriptor, destination.TfmColumnDescriptor, memoryAllocator.TfmColumnDescriptorAllocator);

				return destination;
			}

			/// <summary>
			/// An empty source is skipped. Otherwise the pool is sized to the source's total
			/// capacity. Each destination zone is allocated with the source zone's Count as both
			/// arguments, so spare capacity beyond Count is not kept per zone.
			/// </summary>
			private static void CopyTo<T>(IMemoryZoneCollection<T> source, IMemoryZoneCollection<T> destination, MemoryAllocator<T> allocator) where T : struct
			{
				if (source.TotalCapacity == 0)
				{
					return;
				}

				allocator.Resize(source.TotalCapacity);

				foreach (IMemoryZone<T> zone in source.DiscreteMemoryZones)
				{
					MemoryZone<T> newMemoryZone = allocator.Allocate(zone.Count, zone.Count);
					destination.Add(newMemoryZone);
				}

				// The destination zones are carved one after another from a fresh pool, so they
				// form one adjacent block, and the values are copied into it in one call from the
				// source's first adjacent block.
				destination.AdjacentsMemoryZones[0].CopyFrom(source.AdjacentsMemoryZones[0]);
			}
		}
	}
}
