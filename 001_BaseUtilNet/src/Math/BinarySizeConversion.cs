/*
 * Converts between byte counts and binary kilo, mega and giga units using powers of 1024;
 * GigaBytesCount, 1073741824, still fits in an int.
 */
namespace BaseUtil.Net.Math
{
    public static class BinarySizeConversion
    {
        const int KiloBytesCount = 1024;
        const int MegaBytesCount = KiloBytesCount * KiloBytesCount;
        const int GigaBytesCount = MegaBytesCount * KiloBytesCount;

        public static double BytesToKiloBytes(long bytes)
        {
            // Dividing by a double keeps the fraction, so 1536 bytes gives 1.5.
            return bytes / (double) KiloBytesCount;
        }

        public static double BytesToMegaBytes(long bytes)
        {
            return bytes / (double) MegaBytesCount;
        }

        public static double BytesToGigaBytes(long bytes)
        {
            return bytes / (double) GigaBytesCount;
        }

        /// <summary>
        /// The cast to long truncates toward zero, so 1.9999 kilobytes gives 2047 bytes, not 2048.
        /// </summary>
        public static long KiloBytesToBytes(double kilobytes)
        {
            return (long) (kilobytes * KiloBytesCount);
        }

        public static long MegaBytesToBytes(double megabytes)
        {
            return (long) (megabytes * MegaBytesCount);
        }

        public static long GigaBytesToBytes(double gigabytes)
        {
            return (long) (gigabytes * GigaBytesCount);
        }

    }
}
