using System.Runtime.InteropServices;
using UltrasoundFoundation.Data;

namespace Minoza.DataComponent
{
    /// <summary>
    /// What every piece of ultrasound data carries: the configuration and cycle it comes from and
    /// when it was published.
    /// </summary>
    public interface IUltrasoundData
    {
        IConfigId ConfigurationNumber { get; }
        ulong CycleID { get; }
        TimeStamps PublishedTimeStamps { get; }
    }

    /// <summary>
    /// Data that carries a detection status.
    /// </summary>
    public interface IStatus
    {
        Status Status { get; }
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct CScanPoint
    {
        public Status Status;
        public float Amplitude;
        public float AbsolutePosition;
        public float RelativePosition;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct CScanValue
    {
        public Status Status;
        public float Value;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct EncoderValue
    {
        public int Position;
    }
}
