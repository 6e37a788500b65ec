/*
 * Holds the settings for finding CScan data within a range of context IDs and a range of indexes
 * inside each context, plus the unit, the kind of value returned, a maximum/minimum strategy, a
 * position type and destination IDs. All properties are publicly settable and unchecked, so
 * Validate is the only place where range order and index sign are enforced. Clone must run on the
 * owning thread tracked by the ThreadIdWatcher. GetDescription and ToString expose only part of
 * the state.
 */
using BaseUtil.Net.Interval;
using BaseUtil.Net.Value;
using WinUtil.Net.Serialization;
using WinUtil.Net.Threading;

namespace Minoza.DataComponent.ProcessConfiguration
{
    /// <summary>
    /// Configuration to find CScan data at an index range in multiple AScans
    /// </summary>
    public class FindCScanDataAtIndexInMultipleAScanConfiguration : IConfiguration<FindCScanDataAtIndexInMultipleAScanConfiguration>
    {
        public enum UnitType
        {
            Percent,
            Second,
            Sample,
        }
        public enum DataType
        {
            Amplitude,
            Position
        }
        public enum FindCScanInAScanStrategy
        {
            Maximum,
            Minimum
        }
        public enum PositionTypeEnum
        {
            AbsolutePosition,
            RelativePosition,
            AbsoluteAndRelativePosition,
            DisplayPosition
        }

        /// <summary>
        /// Created in the constructor. ValidateThread checks it, and only Clone calls
        /// ValidateThread.
        /// </summary>
        private readonly ThreadIdWatcher _watcher;

        /// <summary>
        /// These setters accept any value, including null intervals; call Validate again after
        /// changing them.
        /// </summary>
        public UnitType Unit { get; set; }
        public DataType ReturnType { get; set; }
        public ClosedInterval<uint> ContextIDRange { get; set; }
        public ClosedInterval<int> IndexInContextRange { get; set; }
        public FindCScanInAScanStrategy Strategy { get; set; }
        public PositionTypeEnum PositionType { get; set; }
        public uint DestinationID { get; set; }
        public uint FirstContextDestinationID { get; set; }

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="unitType">UnitType</param>
        /// <param name="returnType">DataType</param>
        /// <param name="contextIDRange">Context ID range</param>
        /// <param name="indexInContextRange">Index in context id range</param>
        /// <param name="strategy">FindCScanInAScanStrategy</param>
        /// <param name="positionType">PositionType</param>
        /// <param name="destinationID">DestinationID</param>
        /// <param name="firstContextDestinationID">FirstContextDestinationID</param>
        public FindCScanDataAtIndexInMultipleAScanConfiguration(UnitType unitType, DataType returnType, ClosedInterval<uint> contextIDRange, ClosedInterval<int> indexInContextRange, uint firstContextDestinationID, FindCScanInAScanStrategy strategy, PositionTypeEnum positionType, uint destinationID)
        {
            // Arguments are stored as given. firstContextDestinationID is the fifth parameter,
            // before strategy, so positional callers must follow that order.
            _watcher = new ThreadIdWatcher();
            Unit = unitType;
            ReturnType = returnType;
            ContextIDRange = contextIDRange;
            Strategy = strategy;
            PositionType = positionType;
            DestinationID = destinationID;
            IndexInContextRange = indexInContextRange;
            FirstContextDestinationID = firstContextDestinationID;
        }

        /// <summary>
        /// Clone the configuration
        /// </summary>
        /// <returns></returns>
        public FindCScanDataAtIndexInMultipleAScanConfiguration Clone()
        {
            // Throws InvalidOperationException when the calling thread is not the one the watcher
            // accepts as owner.
            ValidateThread();
            // The shallow copy shares the same _watcher instance, so the clone and the original
            // use one thread-ownership record.
            FindCScanDataAtIndexInMultipleAScanConfiguration result = MemberwiseClone() as FindCScanDataAtIndexInMultipleAScanConfiguration;
            // Both intervals are rebuilt from the current ones, so the clone holds its own
            // interval instances rather than references to the original's.
            result.ContextIDRange = new ClosedInterval<uint>(ContextIDRange);
            result.IndexInContextRange = new ClosedInterval<int>(IndexInContextRange);
            return result;
        }

        /// <summary>
        /// Serializes the configuration
        /// </summary>
        /// <returns></returns>
        public ISerializableDescription GetDescription()
        {
            const string desName = "FindCScanDataAtIndexInMultipleAScanConfiguration";
            // Only ContextIDRange's bounds are written, as "Minimum" and "Maximum".
            // IndexInContextRange and FirstContextDestinationID do not appear in the description.
            var properties = new[]
            {
                new SerializableProperty("UnitType", Unit),
                new SerializableProperty("DataType", ReturnType),
                new SerializableProperty("Minimum", ContextIDRange.Minimum.Value),
                new SerializableProperty("Maximum", ContextIDRange.Maximum.Value),
                new SerializableProperty("FindCScanInAScanStrategy", Strategy),
                new SerializableProperty("PositionTypeEnum", PositionType),
                new SerializableProperty("DestinationID", DestinationID),
            };
            return new SerializableDescription(desName, SerializableConversionHelper.ConvertToDictionary(properties));
        }

        /// <summary>
        /// Does this configuration valid
        /// </summary>
        /// <exception cref="System.ArgumentException">If a range is inverted or the index in context is negative</exception>
        public void Validate()
        {
            // Only a strictly inverted range is rejected. For example, 5..3 throws, while 4..4
            // passes despite the message.
            if (ContextIDRange.Maximum.Value < ContextIDRange.Minimum.Value)
                throw new System.ArgumentException("ContextIDRange Maximum must be > Minimum");
            // A minimum of -1 throws. A maximum is only compared with the minimum, so 0..0 is
            // accepted.
            if (IndexInContextRange.Minimum.Value < 0)
                throw new System.ArgumentException("Negative index in context are invalid");
            if (IndexInContextRange.Maximum.Value < IndexInContextRange.Minimum.Value)
                throw new System.ArgumentException("IndexInContextRange Maximum must be > Minimum");
        }

        /// <inheritdoc />
        public override string ToString()
        {
            // Shows the same subset of properties that GetDescription serializes.
            return GetDescription().ToString();
        }

        /// <summary></summary>
        /// <exception cref="System.InvalidOperationException">If the caller thread isn't the thread that created the configuration or the last caller</exception>
        private void ValidateThread()
        {
            // The method name is passed to the watcher along with the ownership check.
            if (!_watcher.IsOwnedByCurrentThread(nameof(ValidateThread)))
                throw new System.InvalidOperationException("Caller thread must be the owner thread");
        }
    }
}
