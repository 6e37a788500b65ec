using WinUtil.Net.Threading;
using System;
using System.Collections.Generic;
using BaseUtil.Net.Interval;
namespace Minoza.DataComponent.ProcessConfiguration
{
    /// <summary>
    /// Configuration for FindCScanDataInAScan processes.
    /// This process is used to extract a CScanPoint from an AScanContextGroup.
    /// </summary>
    public class FindCScanDataInAScanConfiguration :
        IConfiguration<FindCScanDataInAScanConfiguration>
    {
        #region Data
        /// <summary>
        /// dataOffset defaults to 0. The range is stored as the given reference, not a copy.
        /// </summary>
        public FindCScanDataInAScanConfiguration(ClosedInterval<uint> contextIDRange, FindCScanInAScanStrategy strategy, uint destinationID, int dataOffset = 0)
        {
            ContextIDRange = contextIDRange;
            Strategy = strategy;
            DataOffset = dataOffset;
            DestinationID = destinationID;
        }

        private readonly ThreadIdWatcher _watcher =
                                 new ThreadIdWatcher();
        #endregion
        #region Public API
        public enum FindCScanInAScanStrategy
        {
            Maximum,
            Minimum,
        }

        /// <summary>
        /// Gets or sets the the range of contexts for the algorithm to find a CScanPoint.
        /// </summary>
        public ClosedInterval<uint> ContextIDRange
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the strategy to use when search for a CScanPoint.
        /// </summary>
        public FindCScanInAScanStrategy Strategy
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the offset from the data in the AScanContextGroup to be used for the CScanPoint.
        /// </summary>
        public int DataOffset
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the destination ID for the message produced in the process.
        /// </summary>
        public UInt32 DestinationID
        {
            get;
            set;
        }

        /// <summary>
        /// Perform a deep clone from caller thread
        /// </summary>
        /// <returns> Cloned FindCScanDataInAScanConfiguration </returns>
        public FindCScanDataInAScanConfiguration Clone()
        {
            ValidateThread();

            FindCScanDataInAScanConfiguration clone = this.MemberwiseClone() as FindCScanDataInAScanConfiguration;
            // A new interval is built from this range, so the clone does not share the range
            // object. The other properties are value types and copy directly.
            clone.ContextIDRange = new ClosedInterval<uint>(ContextIDRange);
            return clone;
        }
        /// <summary>
        /// Describe this instance as an ISerializableDescription.
        /// It supports serialization from the API GetProcessConfiguration.
        /// </summary>
        /// <returns>The description of this FindCScanDataInAScanConfiguration.</returns>
        public ISerializableDescription GetDescription()
        {
            string description = "FindCScanDataInAScanConfiguration";
            var primitives = new Dictionary<string, IReadOnlyCollection<string>>()
            {
                { "FindCScanInAScanStrategy",  new[] { String.Format("{0:F}", Strategy) } },
                { "Minimum",  new[] { String.Format("{0}", ContextIDRange.Minimum.Value ) } },
                {"Maximum", new []{ String.Format("{0}",ContextIDRange.Maximum.Value)} },
                {"DestinationID", new[]{ String.Format("{0}", DestinationID) }},
                {"DataOffset", new[]{ String.Format("{0}", DataOffset) }}
            };
            
            return new SerializableDescription(description, primitives);
        }

        /// <summary>
        /// Validates the configuration.
        /// </summary>
        public void Validate()
        {
            if (ContextIDRange.Minimum.Value < 0)
            {
                throw new ArgumentException("Negative context values are invalid");
            }

            // Equal bounds pass, so a range covering a single context is allowed.
            if (ContextIDRange.Maximum.Value < ContextIDRange.Minimum.Value)
            {
                throw new ArgumentException("ContextIDRange Maximum must be > Minimum");
            }

            if (DestinationID < 0)
            {
                throw new ArgumentException("Negative destinationID values are invalid");
            }

            if (DataOffset < 0)
            {
                throw new ArgumentException("Negative DataOffset values are invalid");
            }

            // The destination must lie above the whole context range. For example, a range of
            // 0..15 needs DestinationID to be 16 or more.
            if (DestinationID <= ContextIDRange.Maximum.Value)
            {
                throw new ArgumentException("DestinationID must be > ContextIDRange Maximum Value");
            }
        }

        /// <summary>
        /// Provides a string description of the instance.
        /// </summary>
        /// <returns> A string description of the instance.</returns>
        public override string ToString()
        {
            return GetDescription().ToString();
        }

        #endregion

        #region Implementation

        /// <summary>
        /// Validates that the caller thread is the thread that created the instance.
        /// </summary>
        private void ValidateThread()
        {
            // Shared by Clone only. Validate and GetDescription do not check the thread.
            if (!_watcher.IsOwnedByCurrentThread())
            {
                throw new InvalidOperationException(
                    "Caller thread must be the owner thread");
            }
        }
        #endregion
    }
}
