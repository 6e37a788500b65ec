/*
 * Holds a get-only A-scan envelope setup: a destination id range, a fixed or automatic A-scan
 * point count, and a relay through which callers ask subscribers to clear data for a configuration
 * id. The constructor checks the range and normalizes the point count before setting properties.
 * GetDescription feeds ToString, and Clone runs only on the thread that _watcher accepts as owner.
 */
using System;
using System.Collections.Generic;
using WinUtil.Net.Threading;

namespace Minoza.DataComponent.ProcessConfiguration
{
    public class AScanEnvelopeConfiguration : ClearableBase, IConfiguration<AScanEnvelopeConfiguration>
    {
        private readonly ThreadIdWatcher _watcher;
        /// <summary>
        /// Handlers added through ClearDataOnIdRequested are stored here and called by
        /// ClearDataOnId, so the event and the method are the two ends of one relay.
        /// </summary>
        private readonly Shared.SharedAction<IConfigId> _clearDataOnId;
        public event Action<IConfigId> ClearDataOnIdRequested
        {
            add {  _clearDataOnId.Action += value; }
            remove {  _clearDataOnId.Action -= value; }
        }

        public uint DestinationIdEnveloppeMin { get; }
        public uint DestinationIdEnveloppeMax { get; }
        public bool AutoAllocateAScan { get; }
        public int AScanPointQuantity { get; }

        /// <summary>
        /// Passes -1 as the point count, which the main constructor turns into automatic A-scan
        /// allocation.
        /// </summary>
        public AScanEnvelopeConfiguration(uint newDestinationIdEnveloppeMin, uint newDestinationIdEnveloppeMax) :
            this(newDestinationIdEnveloppeMin, newDestinationIdEnveloppeMax, -1)
        {
        }

        public AScanEnvelopeConfiguration(uint newDestinationIdEnveloppeMin, uint newDestinationIdEnveloppeMax, int ascanPointQuantity)
        {
            _watcher = new();
            _clearDataOnId = new Shared.SharedAction<IConfigId>();

            // The range must be strictly increasing: (10, 20) is accepted, while (10, 10) or (20,
            // 10) throw before any property is set.
            if (newDestinationIdEnveloppeMax <= newDestinationIdEnveloppeMin)
            {
                throw new ArgumentException($"Destination Context Id min should be lower than Destination Context Id max");
            }

            // Any zero or negative count, such as 0 or -5, is stored as -1 with AutoAllocateAScan
            // true; a positive count such as 512 is kept and turns auto allocation off.
            if (ascanPointQuantity <= 0)
            {
                AScanPointQuantity = -1;
                AutoAllocateAScan = true;
            }
            else
            {
                AScanPointQuantity = ascanPointQuantity;
                AutoAllocateAScan = false;
            }

            DestinationIdEnveloppeMin = newDestinationIdEnveloppeMin;
            DestinationIdEnveloppeMax = newDestinationIdEnveloppeMax;
        }

        public static IConfigId CreateConfigId(uint notStoppingAcquisition, uint stoppingAcquisition)
        {
            return new ConfigurationId(notStoppingAcquisition, stoppingAcquisition);
        }

        public void ClearDataOnId(IConfigId configurationId)
        {
            _clearDataOnId?.Invoke(configurationId);
        }

        public ISerializableDescription GetDescription()
        {
            string typeName = nameof(AScanEnvelopeConfiguration);
            var properties = new Dictionary<string, IReadOnlyCollection<string>>
            {
                {nameof(DestinationIdEnveloppeMin), new string[] { $"{DestinationIdEnveloppeMin}" }},
                {nameof(DestinationIdEnveloppeMax), new string[] { $"{DestinationIdEnveloppeMax}" }},
                {nameof(AScanPointQuantity), new string[] { $"{AScanPointQuantity}" }}
            };
            return new SerializableDescription(typeName, properties, null);
        }

        public void Validate()
        {

        }

        /// <summary>
        /// MemberwiseClone is shallow, so the copy shares the same _watcher and _clearDataOnId, and
        /// handlers subscribed through either object fire for both.
        /// </summary>
        public AScanEnvelopeConfiguration Clone()
        {
            ValidateThread();
            return (MemberwiseClone() as AScanEnvelopeConfiguration)!;
        }

        public override string ToString()
        {
            return GetDescription().ToString();
        }

        private void ValidateThread()
        {
            if (!_watcher.IsOwnedByCurrentThread(nameof(ValidateThread)))
            {
                throw new InvalidOperationException($"Caller thread must be the owner thread");
            }
        }
    }
}
