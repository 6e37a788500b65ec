/*
 * Defines the fixed-layout records of one acquired cycle and the descriptors that go with them.
 * They cover cycle info with its configuration numbers, A-scan and C-scan status and positions,
 * TFM column gain, digital input masks and encoder ids. Each status field is a uint mask tested
 * against a nested StatusFlag enum, and every flag there is a single bit.
 */
using System;
using System.Runtime.InteropServices;

namespace Minoza.DataComponent.RawData
{
    // Blittable records of a raw cycle. Their field order is their layout in memory and in the
    // recorded files, so fields are only ever added at the end.

    /// <summary>
    /// The two configuration numbers a cycle was acquired with.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct ConfigId
    {
        public uint NotStoppingAcquisition;
        public uint StoppingAcquisition;
        /// <summary>
        /// The two reserved uints make ConfigId four uints, 16 bytes with no padding between them.
        /// </summary>
        public uint Reserved1;
        public uint Reserved2;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct CycleInfo
    {
        public int TimeStamp;
        /// <summary>
        /// Sequential layout aligns the ulong CycleId to 8 bytes, so 4 bytes of padding follow the
        /// int TimeStamp, and CycleInfo takes 4 + 4 + 8 + 16 = 32 bytes.
        /// </summary>
        public ulong CycleId;
        public ConfigId ConfigId;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct RawAScan
    {
        [Flags]
        public enum StatusFlag : uint
        {
            /// <summary>
            /// Each flag is one bit, so several can be set at once in StatusMask; NoData together
            /// with Overloaded gives 3.
            /// </summary>
            NoData = 1 << 0,
            Overloaded = 1 << 1,
            CalcEnvelopePeakError = 1 << 2,
        }

        public uint StatusMask;
        public float AbsoluteStart;
        public float AbsoluteEnd;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct RawCScan
    {
        /// <summary>
        /// Bit 0 is left for RawAScan.StatusFlag.NoData, which the file layer merges in.
        /// </summary>
        [Flags]
        public enum StatusFlag : uint
        {
            SyncValidFlag = 1 << 1,
            SearchFlag = 1 << 2,
            AnalysisArea = 1 << 3,
            ThresholdFlag = 1 << 4,
        }

        public uint StatusMask;
        public int Peak;
        public float AbsolutePositionCrossing;
        public float AbsolutePositionPeak;
        /// <summary>
        /// These start and end fields are ulong, where RawAScan uses float. With 16 bytes of uint,
        /// int and floats ahead of them, the two ulongs fall on 8-byte boundaries and the record is
        /// 32 bytes with no padding.
        /// </summary>
        public ulong AbsoluteStart;
        public ulong AbsoluteEnd;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct TFMColumn
    {
        [Flags]
        public enum StatusFlag : uint
        {
            NoData = 1 << 0,
            /// <summary>
            /// Group1 takes bit 1, beside NoData in bit 0, so a mask of 3 has both set.
            /// </summary>
            Group1 = 1 << 1,
        }

        public uint StatusMask;
        public float Gain;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct DigitalInput
    {
        public ulong InputsMask;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct AscanDescriptor
    {
        public uint ContextId;
        public uint SampleQuantity;
        public uint SampleCapacity;
        public float RelativeStart;
        public float RelativeEnd;
        public float AmplitudeValueMin;
        public float AmplitudeValueMax;
        public int AmplitudeSampleMin;
        public int AmplitudeSampleMax;
        public ushort GateReference;
        /// <summary>
        /// This field's size follows GateEventType's underlying type; an int-based enum is aligned
        /// to 4, which leaves 2 bytes of padding after the ushort.
        /// </summary>
        public GateEventType GateEventType;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct CscanDescriptor
    {
        public uint ContextId;
        public uint GateId;
        public float RelativeStart;
        public float RelativeEnd;
        public float GateLevel;
        public float AmplitudeValueMin;
        public float AmplitudeValueMax;
        public int AmplitudeSampleMin;
        public int AmplitudeSampleMax;
        public ushort GateReference;
        public GateEventType SynchroGateEventType;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct CscanValueDescriptor
    {
        public DataType Type;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct TfmColumnDescriptor
    {
        public uint ColumnId;
        public uint PointQuantity;
        public uint PointCapacity;
        public float AmplitudeValueMin;
        public float AmplitudeValueMax;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct DigitalInputDescriptor
    {
        public uint DigitalInputQuantity;
        /// <summary>
        /// The ulong after the single uint is aligned to 8, so 4 bytes of padding sit between them
        /// and the record is 16 bytes.
        /// </summary>
        public ulong AvailableDigitalInputMask;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct EncodersDescriptor
    {
        public uint EncoderId;
    }
}
