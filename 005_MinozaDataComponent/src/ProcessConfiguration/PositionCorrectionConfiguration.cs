using System;
using System.Collections.Generic;
using System.Linq;
using WinUtil.Net.Threading;

namespace Minoza.DataComponent.ProcessConfiguration
{
    /// <summary>
    /// Serialized configuration for PositionCorrection processes.
    /// </summary>
    public class PositionCorrectionConfiguration :
        IConfiguration<PositionCorrectionConfiguration>
    {
        #region Data

        /// <summary>
        /// Records the creating thread; Clone compares the caller against it and throws from any
        /// other thread.
        /// </summary>
        private readonly ThreadIdWatcher _watcher =
                                 new ThreadIdWatcher();
        #endregion

        #region Public API
        public enum DataTypes
        {
            AScan,
            CScanPoint
        }

        /// <summary>
        /// Gets the correction information for each destination context.
        /// </summary>
        public Dictionary<UInt32, ContextCorrectionInfo> CorrectionInfos
        {
            get;
            private set;
        }

         public IList<DataTypes> DataTypesCorrected
        {
            get;
            private set;
        }
      
        /// <summary>
        /// Initialize new instance with default values
        /// </summary>
        public PositionCorrectionConfiguration()
        {
            CorrectionInfos = new Dictionary<uint, ContextCorrectionInfo>();
            DataTypesCorrected = new List<DataTypes>();
        }

        /// <summary>
        /// Perform a deep clone from caller thread
        /// </summary>
        /// <returns> Cloned PositionCorrectionConfiguration </returns>
        public PositionCorrectionConfiguration Clone()
        {
            ValidateThread();

            // MemberwiseClone copies the watcher reference too, so the clone keeps the same owner
            // thread as this instance.
            PositionCorrectionConfiguration clone = this.MemberwiseClone() as PositionCorrectionConfiguration;
            // A fresh list, so adding or removing data types on the clone does not change this
            // instance.
            clone.DataTypesCorrected = new List<DataTypes>(DataTypesCorrected);
            // Each ContextCorrectionInfo is copied through its own Clone, so the two dictionaries
            // share no entries. Keys are uint and copy by value.
            clone.CorrectionInfos = this.CorrectionInfos.ToDictionary(
                                                entry => entry.Key,
                                                entry => entry.Value.Clone());

            return clone;
        }

        /// <summary>
        /// Describe this instance as an ISerializableDescription.
        /// It supports serialization from the API GetProcessConfiguration.
        /// </summary>
        /// <returns>The description of this PositionCorrectionConfiguration.</returns>
        public ISerializableDescription GetDescription()
        {
            string description = "PositionCorrectionConfiguration";
            Dictionary<string, IReadOnlyCollection<string>> primitives =
                new Dictionary<string, IReadOnlyCollection<string>>()
                {
                    {
                        "DataTypesCorrected",
                        (from dataTypes in DataTypesCorrected
                         select String.Format("{0:F}", dataTypes)).ToArray()
                    }
                };

            // One child description per dictionary entry. The entry key goes in a "Key" primitive
            // and the entry's own description is nested under it.
            SerializableDescription[] subDescriptions = new[]
            {
                new SerializableDescription("CorrectionInfos", null,
                    (from info in CorrectionInfos
                     select new SerializableDescription("CorrectionInfo",
                     new Dictionary<string, IReadOnlyCollection<string>>()
                     { { "Key", new[] { String.Format("{0}", info.Key) } } },
                     new[] { info.Value.GetDescription() })).ToArray())
            };

            return new SerializableDescription(description, primitives, subDescriptions);
        }

        /// <summary>
        /// Validates the configuration.
        /// </summary>
        public void Validate()
        {
            // Checks run in order and stop at the first failure. An empty data-type list is
            // reported before an empty correction dictionary.
            if (DataTypesCorrected.Count == 0)
            {
                throw new ArgumentException("No data type provided.");
            }
            if (CorrectionInfos.Count == 0)
            {
                throw new ArgumentException("No correction info provided.");
            }

            // Throws when any dictionary key equals any entry's DestinationId. The values query is
            // re-run for every key, so the cost grows with keys times values.
            var keyCollection = CorrectionInfos.Keys;
            var valueCollection = from v in CorrectionInfos.Values select v.DestinationId;
            foreach (UInt32 key in keyCollection)
            {
                if (valueCollection.Contains(key))
                {
                    throw new ArgumentException("Non unique destination ID provided.");
                }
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
            // Shared by Clone only. GetDescription and Validate run from any thread.
            if (!_watcher.IsOwnedByCurrentThread())
            {
                throw new InvalidOperationException(
                    "Caller thread must be the owner thread");
            }
        }
        #endregion
    }
}
