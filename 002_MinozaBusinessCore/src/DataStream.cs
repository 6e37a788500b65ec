/*
 * Keeps a single shared DataStream, created from a raw cycle source stream on the first Instance
 * call and cleared again by Reset.
 */
using Minoza.DataComponent;

namespace Minoza.BusinessCore
{
    /// <summary>
    ///     Stream used to acquire data.
    ///     Singelton pattern.
    /// </summary>
    public sealed class DataStream
    {
        private static DataStream _instance;
        public IRawCycleSourceStream RawCycleSourceStream { get; }
        public bool StreamIsResizable { get; set; }

        private DataStream(IRawCycleSourceStream rawCycleSourceStream)
        {
                StreamIsResizable = true;
                RawCycleSourceStream = rawCycleSourceStream;
        }

        public static DataStream Instance(IRawCycleSourceStream rawCycleSourceStream,
            IRawCycleDestinationStream rawCycleDestinationStream)
        {
            // The first call builds the instance. Later calls return that same instance, so their
            // arguments have no effect until Reset clears the field.
            return _instance ?? (_instance = new DataStream(rawCycleSourceStream));
        }

        /// <summary>
        /// Used for testing purpose only.
        /// </summary>
        public static void Reset()
        {
            _instance = null;
        }
    }
}
