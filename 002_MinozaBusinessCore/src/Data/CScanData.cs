using System.Runtime.InteropServices;

namespace Minoza.BusinessCore.Data
{
    /// <summary>
    /// Explicit layout keeps Status at byte 0 and Value at byte 4, 8 bytes in total, matching the
    /// binary layout this struct is read from.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct CScanData
    {
        [FieldOffset(0)]
        public CScanDataStatus Status;
        [FieldOffset(4)]	// See CScanDataStatus structure. Relative to its internal state of (bits|sizeof) = (8|4)
        public float Value;

        public CScanData(ICScanData other)
        {
            Status = new CScanDataStatus(other.Status);
            Value = other.Value;
        }
    }
}
