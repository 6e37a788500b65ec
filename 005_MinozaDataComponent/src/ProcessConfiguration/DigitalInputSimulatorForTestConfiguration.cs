/*
 * Holds settings for a digital input simulator: how many inputs to simulate, with
 * UseDescriptorCount as the default, and an optional scan deck emulator reference. Validate
 * accepts every value, and Clone works only on the owning thread.
 */
using System;
using System.Collections.Generic;
using WinUtil.Net.Threading;

namespace Minoza.DataComponent.ProcessConfiguration
{
    public class DigitalInputSimulatorForTestConfiguration : IConfiguration<DigitalInputSimulatorForTestConfiguration>, ICloneable<DigitalInputSimulatorForTestConfiguration>
    {
        private readonly ThreadIdWatcher _watcher = new ThreadIdWatcher();

        /// <summary>
        /// Set only by the constructor; calling it with no argument gives 0, the UseDescriptorCount
        /// value.
        /// </summary>
        public uint DigitalInputQuantity { get; private set; }

        public const uint UseDescriptorCount = 0; //Config val of Zero ( or null config ) indicates use DescriptorCount

        public IHydraScanDeckEmulator ScanDeckEmulator
        {
            get; set;
        }

        public DigitalInputSimulatorForTestConfiguration(uint digitalInputQuantity = UseDescriptorCount)
        {
            DigitalInputQuantity = digitalInputQuantity;
        }

        public ISerializableDescription GetDescription()
        {
            string name = GetType().Name;
            // The description lists only DigitalInputQuantity and leaves out the emulator.
            var dataItems = new Dictionary<string, IReadOnlyCollection<string>>
            {
                {$"{nameof(DigitalInputQuantity)}", new[] {$"{DigitalInputQuantity}"}}
            };

            return new SerializableDescription(
                name: name,
                dataItems: dataItems,
                dataItemSets: null);
        }

        public void Validate()
        {
            return;
        }

        public DigitalInputSimulatorForTestConfiguration Clone()
        {
            ValidateThread();
            // Shallow copy: the clone refers to the same ScanDeckEmulator and watcher as the
            // original.
            return MemberwiseClone() as DigitalInputSimulatorForTestConfiguration;
        }

        public override string ToString()
        {
            return GetDescription().ToString();
        }

        private void ValidateThread()
        {
            if (_watcher.IsOwnedByCurrentThread() == false)
            {
                throw new InvalidOperationException("Caller thread must be the owner thread");
            }
        }
    }
}
