using System;
using System.Linq;
using System.Collections.Generic;
using WinUtil.Net.Serialization;
using WinUtil.Net.Threading;
using Minoza.DataComponent.ProcessConfiguration.Shared;

namespace Minoza.DataComponent.ProcessConfiguration
{
    /// <summary>
    /// AScan Gate Soft Gains Configuration
    /// </summary>
    public class AScanSoftGainConfiguration : IConfiguration<AScanSoftGainConfiguration>
    {
        /// <summary>
        /// The watcher records the creating thread; Clone refuses to run on any other thread.
        /// </summary>
        private readonly ThreadIdWatcher _watcher;

        /// <summary>
        /// A memberwise clone copies this reference, so a clone and its source share one gain value
        /// and its GainChanged handlers.
        /// </summary>
        ISharedProperty<double> _gain;
        /// <summary>
        /// Event raised when the Gain value has been changed
        /// </summary>
        /// <param name="value"></param>
        public event Action<double> GainChanged { add { _gain.ValueChanged += value; } remove { _gain.ValueChanged -= value; } }
        /// <summary>
        /// AScan data Soft Gain value
        /// </summary>
        public double Gain
        {
            get { return _gain.Value; }
            set
            {
                // A negative gain is rejected here and again in Validate, because the constructor
                // writes the shared property directly and skips this check.
                if (value < 0)
                    throw new ArgumentException("Gain cannot be negative");
                _gain.Value = value;
            }
        }

        /// <summary>
        /// List of Ids of the AScans that Gain is applied to them
        /// </summary>
        public IReadOnlyIdCollection DestinationIds { get; }

        /// <summary>
        /// contains true when DestinationPointCount collection is zero count
        /// </summary>
        public bool AutoAllocateAScan
        {
            // An empty point-count list means AScans are auto-allocated. A null list yields false
            // here, because null == 0 is false for the lifted comparison.
            get { return DestinationPointCount?.Count == 0; }
        }

        /// <summary>
        /// List of number of points in the original Ascans
        /// </summary>
        public IReadOnlyCollection<int> DestinationPointCount { get; }

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="gain">AScan data soft Gains</param>
        /// <param name="destinationIds">List of original destination Ids the algorithm process them on</param>
        public AScanSoftGainConfiguration(double gain, IReadOnlyIdCollection destinationIds)
            : this(gain, destinationIds, new List<int>())
        {
        }

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="gain">AScan data soft Gains</param>
        /// <param name="destinationIds">List of original destination Ids the algorithm process them on</param>
        /// <param name="destinationPointCount">List of number of points in each original Ascan</param>
        public AScanSoftGainConfiguration(double gain, IReadOnlyIdCollection destinationIds, IReadOnlyCollection<int> destinationPointCount)
        {
            _watcher = new ThreadIdWatcher();
            _gain = new SharedProperty<double>(gain);
            DestinationIds = destinationIds;
            // No copy is taken, so later changes to the caller's collection show through this
            // configuration.
            DestinationPointCount = destinationPointCount;
        }

        /// <summary>
        /// Clone the configuration
        /// </summary>
        /// <returns></returns>
        public AScanSoftGainConfiguration Clone()
        {
            ValidateThread();
            // This is a shallow copy: the ids, the point counts and the shared gain stay shared
            // with the original.
            var result = MemberwiseClone() as AScanSoftGainConfiguration;

            return result;
        }

        /// <summary>
        /// Serializes the configuration
        /// </summary>
        /// <returns></returns>
        public ISerializableDescription GetDescription()
        {
            const string desName = "AScanSoftGainConfiguration";
            // Only the gain is described; the ids and point counts are left out of the text form.
            var properties = new[]
            {
                new SerializableProperty("Gain", Gain),
            };
            return new SerializableDescription(desName, SerializableConversionHelper.ConvertToDictionary(properties));
        }

        /// <summary>
        /// Does this configuration valid
        /// </summary>
        /// <exception cref="ArgumentException">If Gain is negative</exception>
        /// <exception cref="ArgumentNullException">If Ids is null</exception>
        /// <exception cref="InvalidProgramException">If DestinationPointCount is null or not match with ids</exception>
        public void Validate()
        {
            if (Gain < 0)
                throw new ArgumentException("Gain cannot be negative");
            if (DestinationIds == null)
                throw new ArgumentNullException("Ids are null. Must provide AScan Ids");
            // Null and empty are treated differently: empty turns on auto-allocation, while null
            // is an error.
            if (DestinationPointCount == null)
                throw new InvalidProgramException("DestinationPointCount can not be null!  Empty maybe, but not null!");
            // An empty point-count list is allowed with any number of ids. Otherwise there must be
            // one point count per id, for example 4 ids need 4 counts.
            if (DestinationPointCount.Count != 0 && DestinationIds.Count != DestinationPointCount.Count)
                throw new InvalidProgramException("DestinationPointCount and DestinationIds must have the same size!");
        }

        /// <inheritdoc />
        public override string ToString()
        {
            return GetDescription().ToString();
        }

        /// <summary></summary>
        /// <exception cref="InvalidOperationException">If the caller thread isn't the thread that created the configuration or the last caller</exception>
        private void ValidateThread()
        {
            if (!_watcher.IsOwnedByCurrentThread(nameof(ValidateThread)))
                throw new InvalidOperationException("Caller thread must be the owner thread");
        }
    }
}
