using BaseUtil.Net.MemoryZone;

namespace Minoza.DataComponent.RawData
{
    /// <summary>
    /// One acquisition cycle in its raw form: cycle information plus one memory zone per context
    /// for every kind of data, laid out as the descriptor says.
    /// </summary>
    public interface IRawCycleData
    {
        CycleInfo Information { get; }
        IRawCycleDescriptor Descriptor { get; }
        DigitalInput DigitalInput { get; }

        IMemoryZoneCollection<EncoderValue> Encoders { get; }
        IMemoryZoneCollection<CycleInfo> ContextCycleInfo { get; }

        IMemoryZoneCollection<short> AscanAmplitude16 { get; }
        IMemoryZoneCollection<RawAScan> AscanData { get; }
        IMemoryZoneCollection<float> AscanAmplitudeNormalized { get; }

        /// <summary>
        /// The C-scans grouped by firing context, three gates per context.
        /// </summary>
        IMemoryZoneCollection<RawCScan> RawCscanPerContext();
        IMemoryZoneCollection<RawCScan> CscanData { get; }
        IMemoryZoneCollection<CScanPoint> CscanNormalized { get; }
        IMemoryZoneCollection<CScanValue> CscanValue { get; }
        IMemoryZoneCollection<short> FiringContext { get; }

        CycleInfo TfmCycleInfo { get; }
        IMemoryZoneCollection<float> TfmAmplitudeNormalized { get; }
        IMemoryZoneCollection<TFMColumn> TFMColumnData { get; }
    }

    /// <summary>
    /// How the data of a raw cycle is to be read: one descriptor per context, gate or column.
    /// </summary>
    public interface IRawCycleDescriptor
    {
        ConfigId ConfigId { get; }
        DigitalInputDescriptor DigitalInputDescriptor { get; }
        IMemoryZoneCollection<EncodersDescriptor> EncodersDescriptor { get; }
        IMemoryZoneCollection<AscanDescriptor> AscanDescriptors { get; }
        IMemoryZoneCollection<CscanDescriptor> CscanDescriptors { get; }

        /// <summary>
        /// The C-scan descriptors grouped by firing context, three gates per context.
        /// </summary>
        IMemoryZoneCollection<CscanDescriptor> RawCscanDescriptorPerContext();
        IMemoryZoneCollection<CscanValueDescriptor> CscanValueDescriptors { get; }
        IMemoryZoneCollection<TfmColumnDescriptor> TfmColumnDescriptor { get; }
    }
}
