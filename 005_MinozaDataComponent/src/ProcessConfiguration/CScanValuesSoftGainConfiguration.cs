using System;
using System.Linq;
using Minoza.DataComponent.ProcessConfiguration.Shared;
using WinUtil.Net.Serialization;
using WinUtil.Net.Threading;

namespace Minoza.DataComponent.ProcessConfiguration
{
    /// <summary>
    /// CScan Data Soft Gains Configuration
    /// </summary>
    public class CScanValuesSoftGainConfiguration : IConfiguration<CScanValuesSoftGainConfiguration>
    {

        private readonly ThreadIdWatcher _watcher;

        /// <summary>
        /// The gain lives in a shared property so GainChanged subscribers are notified through it.
        /// A memberwise clone copies this reference, so a clone and its source share one gain value
        /// and one set of handlers.
        /// </summary>
        ISharedProperty<double> _gain;
        /// <summary>
        /// Event raised when the Gain value has been changed
        /// </summary>
        /// <param name="value"></param>
        public event Action<double> GainChanged { add { _gain.ValueChanged += value; } remove { _gain.ValueChanged -= value; } }
        /// <summary>
        /// CScan data Soft Gain value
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
        /// List of original Source Ids for the corresponding converting destination ids
        /// The source id list must have the same order with the destination id list in the configuration
        /// </summary>
        public IReadOnlyIdCollection DestinationIds { get; }

        /// <summary>
        /// List of destination Ids for the corresponding source ids
        /// </summary>
        public IReadOnlyIdCollection SourceIds { get; }

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="gain">CScan data soft Gains</param>
        /// <param name="sourceIds">List of original source Ids the algorithm process them on</param>
        /// <param name="destinationIds">List of id the result will be assigned to</param>
        public CScanValuesSoftGainConfiguration(double gain, IReadOnlyIdCollection sourceIds, IReadOnlyIdCollection destinationIds)
        {
            // The watcher records the creating thread; Clone refuses to run on any other thread.
            _watcher = new ThreadIdWatcher();
            _gain = new SharedProperty<double>(gain);
            DestinationIds = destinationIds;
            SourceIds = sourceIds;
        }

        /// <summary>
        /// Clone the configuration
        /// </summary>
        /// <returns></returns>
        public CScanValuesSoftGainConfiguration Clone()
        {
            ValidateThread();
            // This is a shallow copy, so the id collections and the shared gain are the same
            // objects in the clone.
            return MemberwiseClone() as CScanValuesSoftGainConfiguration;
        }

        /// <summary>
        /// Serializes the configuration
        /// </summary>
        /// <returns></returns>
        public ISerializableDescription GetDescription()
        {
            const string desName = "CScanValuesSoftGainConfiguration";
            // Ids are written as strings so the description holds plain text arrays. This
            // dereferences both collections, so a null collection throws here even though Validate
            // reports it as ArgumentNullException.
            var sourceIds = SourceIds.Select(id => $"{id}").ToArray();
            var destinationIds = DestinationIds.Select(id => $"{id}").ToArray();
            var properties = new[]
            {
                new SerializableProperty("Gain",Gain),
                new SerializableProperty("SourceIds", sourceIds),
                new SerializableProperty("DestinationIds", destinationIds),
            };
            return new SerializableDescription(desName, SerializableConversionHelper.ConvertToDictionary(properties));
        }

        /// <summary>
        /// Does this configuration valid
        /// </summary>
        /// <exception cref="ArgumentException">If Gain is negative</exception>
        /// <exception cref="ArgumentNullException">If Ids is null</exception>
        public void Validate()
        {
            if (Gain < 0)
                throw new ArgumentException("Gain cannot be negative");
            // The null check must come before the count comparison below, which dereferences both
            // collections.
            if (DestinationIds == null || SourceIds == null)
                throw new ArgumentNullException("Ids are null");
            // Sources and destinations pair up by position, so the counts must match; for example
            // 3 sources need 3 destinations.
            if (DestinationIds.Count != SourceIds.Count)
                throw new ArgumentException("SourceIds and DestinationIds count must be the same");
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
