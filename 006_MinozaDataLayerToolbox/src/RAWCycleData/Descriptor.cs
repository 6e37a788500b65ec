/*
 * Supplies fixed descriptor values for tests. The quantity helpers ignore their argument and
 * return constants. The nested builders fill each descriptor type from their own constants plus
 * the ids passed in, and take point counts from the private helpers. The TotalPointCapacity
 * overloads add up capacities across zones, so zones built here yield predictable totals.
 */
using System;
using System.Collections.Generic;
using BaseUtil.Net.MemoryZone;
using Minoza.DataComponent;
using Minoza.DataComponent.RawData;
using Minoza.DataLayerToolbox.Tools;

namespace Minoza.DataLayerToolbox.RawCycleData
{
	/// <summary>
	///     Constant Descriptor values used by tests
	/// </summary>
	internal static partial class Builder
	{
		public static class Descriptor
		{
			/// <summary>
			/// Returns 64 for any descriptorIndex; the argument is not read.
			/// </summary>
			public static int ContextQty(uint descriptorIndex)
			{
				return 64;
			}

			/// <summary>
			/// Returns 67 for any descriptorIndex, the same number PointsQuantityFor gives per
			/// context.
			/// </summary>
			public static int columnQty(uint descriptorIndex)
			{
				return 67;
			}

			/// <summary>
			/// Per-context sample capacity read by AscanDescriptor.Value; 67 for every context.
			/// </summary>
			private static int PointsQuantityFor(uint contextId)
			{
				return 67;
			}

			/// <summary>
			/// Point count read by TfmColumnDescriptor.Value for both quantity and capacity; 64 for
			/// every column id.
			/// </summary>
			private static int ColumnsQuantityFor(uint contextId)
			{
				return 64;
			}

			/// <summary>
			/// Returns 3 for any context.
			/// </summary>
			public static int CscanQuantityFor(uint contextId)
			{
				return 3;
			}

			/// <summary>
			/// Sums SampleCapacity of the descriptor at index 0 of each zone; an empty list gives
			/// 0, and three zones built by AscanDescriptor.Value give 3 × 67 = 201.
			/// </summary>
			public static int TotalPointCapacity(IReadOnlyList<IMemoryZone<DataComponent.RawData.AscanDescriptor>> discreteZones)
			{
				int capacity = 0;
				for (int i = 0; i < discreteZones.Count; i++)
				{
					capacity += (int)discreteZones[i][0].SampleCapacity;
				}

				return capacity;
			}

			/// <summary>
			/// Same summation over PointCapacity; three zones built by TfmColumnDescriptor.Value
			/// give 3 × 64 = 192.
			/// </summary>
			public static int TotalPointCapacity(IReadOnlyList<IMemoryZone<DataComponent.RawData.TfmColumnDescriptor>> discreteZones)
			{
				int capacity = 0;
				for (int i = 0; i < discreteZones.Count; i++)
				{
					capacity += (int)discreteZones[i][0].PointCapacity;
				}

				return capacity;
			}

			public static class AscanDescriptor
			{
				public const float RelativeStart = 1E-8f;
				public const float RelativeEnd = 50E-6f;
				public const float AmplitudeValueMin = -100F;
				public const float AmplitudeValueMax = 100F;
				public const int AmplitudeSampleMin = -100;
				public const int AmplitudeSampleMax = 100;
				public const UInt16 GateReference = 1;
				public const GateEventType gateEventType = GateEventType.Fwp;

				/// <summary>
				/// SampleQuantity is one less than SampleCapacity, so each descriptor reports 66
				/// samples in a 67-sample capacity.
				/// </summary>
				public static DataComponent.RawData.AscanDescriptor Value(uint contextId)
				{
					return new DataComponent.RawData.AscanDescriptor
					{
						ContextId = contextId,
						SampleQuantity = (uint)(Descriptor.PointsQuantityFor(contextId) - 1),
						SampleCapacity = (uint)Descriptor.PointsQuantityFor(contextId),
						RelativeStart = RelativeStart,
						RelativeEnd = RelativeEnd,
						AmplitudeValueMin = AmplitudeValueMin,
						AmplitudeValueMax = AmplitudeValueMax,
						AmplitudeSampleMin = AmplitudeSampleMin,
						AmplitudeSampleMax = AmplitudeSampleMax,
						GateReference = GateReference,
						GateEventType = gateEventType
					};
				}
			}

			public static class CscanDescriptor
			{
				public const float RelativeStart = 0.1f;
				public const float RelativeEnd = 50E-2f;
				public const float AmplitudeValueMin = -99.0f;
				public const float AmplitudeValueMax = 99.0f;
				public const int AmplitudeSampleMin = -98;
				public const int AmplitudeSampleMax = 98;
				public const UInt16 GateReference = 2;
				public const GateEventType gateEventType = GateEventType.Peak;

				/// <summary>
				/// ContextId and GateId are taken as given and every other field comes from the
				/// constants above; the event type goes into SynchroGateEventType.
				/// </summary>
				public static DataComponent.RawData.CscanDescriptor Value(uint contextId, uint gateId)
				{
					return new DataComponent.RawData.CscanDescriptor
					{
						ContextId = contextId,
						GateId = gateId,
						RelativeStart = RelativeStart,
						RelativeEnd = RelativeEnd,
						AmplitudeValueMin = AmplitudeValueMin,
						AmplitudeValueMax = AmplitudeValueMax,
						AmplitudeSampleMin = AmplitudeSampleMin,
						AmplitudeSampleMax = AmplitudeSampleMax,
						GateReference = GateReference,
						SynchroGateEventType = gateEventType
					};
				}
			}

			public static class CscanValueDescriptor
			{
				public const DataType Type = DataType.Signed;

				public static DataComponent.RawData.CscanValueDescriptor Value()
				{
					return new DataComponent.RawData.CscanValueDescriptor
					{
						Type = Type
					};
				}
			}

			public static class TfmColumnDescriptor
			{
				public const float AmplitudeValueMin = -99.0f;
				public const float AmplitudeValueMax = 99.0f;

				/// <summary>
				/// PointQuantity and PointCapacity both get 64, so each column is reported full.
				/// </summary>
				public static DataComponent.RawData.TfmColumnDescriptor Value(uint columnId)
				{
					return new DataComponent.RawData.TfmColumnDescriptor
					{
						ColumnId = columnId,
						PointQuantity = (uint)Descriptor.ColumnsQuantityFor(columnId),
						PointCapacity = (uint)Descriptor.ColumnsQuantityFor(columnId),
						AmplitudeValueMin = AmplitudeValueMin,
						AmplitudeValueMax = AmplitudeValueMax
					};
				}
			}

			public static class ConfigId
			{
				public const int Reserved1 = 0;
				public const int Reserved2 = 0;

				public static DataComponent.RawData.ConfigId Value(ulong notStoppingAcquisition, ulong stoppingAcquisition)
				{
					// Casts both values to uint and delegates to the uint overload; in the default
					// unchecked context bits above 32 are dropped, so 0x1_0000_0002 becomes 2.
					return Value((uint)notStoppingAcquisition, (uint)stoppingAcquisition);
				}

				public static DataComponent.RawData.ConfigId Value(uint notStoppingAcquisition, uint stoppingAcquisition)
				{
					return new DataComponent.RawData.ConfigId
					{
						NotStoppingAcquisition = notStoppingAcquisition,
						StoppingAcquisition = stoppingAcquisition,
						Reserved1 = Reserved1,
						Reserved2 = Reserved2
					};
				}
			}

			public static class DigitalInputDescriptor
			{
				public const int DigitalInputQuantity = 3;
				/// <summary>
				/// 0x7 sets the three low bits, one for each input counted by DigitalInputQuantity.
				/// </summary>
				public const int AvailableDigitalInputMask = 0x7;

				public static DataComponent.RawData.DigitalInputDescriptor Value()
				{
					return new DataComponent.RawData.DigitalInputDescriptor
					{
						DigitalInputQuantity = (uint)DigitalInputQuantity,
						AvailableDigitalInputMask = (ulong)AvailableDigitalInputMask
					};
				}
			}

			public static class EncodersDescriptor
			{
				public const int Qty = 3;

				public static DataComponent.RawData.EncodersDescriptor Value(uint encoderId)
				{
					return new DataComponent.RawData.EncodersDescriptor
					{
						EncoderId = encoderId
					};
				}
			}
		}
	}
}
