/*
 * Holds the gate definitions, output indices and current C-scan zone for the
 * minimum-thickness-in-zone module. The constructor validates the zone and then the gate order, so
 * an instance never starts with an invalid zone or with a second gate whose id is not above the
 * first. The zone lives in a shared holder whose change event is exposed internally, and setting
 * the zone validates it first. Clone makes a shallow copy and is allowed only on the owner thread.
 */
using System;
using System.Collections.Generic;
using Minoza.DataComponent.ProcessConfiguration.FindMinimumThicknessInZone;
using Minoza.DataComponent.ProcessConfiguration.Shared;
using WinUtil.Net.Threading;

namespace Minoza.DataComponent.ProcessConfiguration
{
    /// <summary>
    /// This class holds configuration for the process module 'Find minimum thickness in zone'.
    /// </summary>
    public class FindMinimumThicknessInZoneConfiguration : ClearableBase,
            IConfiguration<FindMinimumThicknessInZoneConfiguration>
    {
        private readonly ThreadIdWatcher _watcher;
        /// <summary>
        /// Holds the current zone; its ValueChanged event is what ScanIndexZoneChanged forwards.
        /// </summary>
        private SharedCloneable<ScanIndexZone> _scanIndexZoneChanged;

        public MinimumThicknessOutputIndices OutputIndices { get; }

        public GateParameters FirstGateDefinition { get; }

        public GateParameters SecondGateDefinition { get; }

        /// <summary>
        /// The current C-Scan defining zone of an acquisition on which the 2nd gate will enhance the minimum
        /// thickness results.
        /// </summary>
        public ScanIndexZone CurrentCScanZone
        {
            get => _scanIndexZoneChanged.Value;
            set
            {
                // Validating first means an invalid zone throws before it can replace the stored
                // one.
                value.Validate();
                _scanIndexZoneChanged.Value = value;
            }
        }

        public FindMinimumThicknessInZoneConfiguration(
                MinimumThicknessOutputIndices minimumThicknessOutputIndices,
                GateParameters firstGateDefinition,
                GateParameters secondGateDefinition,
                ScanIndexZone scanIndexZone)
        {
            _watcher = new ThreadIdWatcher();
            OutputIndices = minimumThicknessOutputIndices;
            FirstGateDefinition = firstGateDefinition;
            SecondGateDefinition = secondGateDefinition;

            // Checked before wrapping so the holder is never built around an invalid zone.
            scanIndexZone.Validate();
            _scanIndexZoneChanged = new SharedCloneable<ScanIndexZone>(scanIndexZone);
            // Runs only after both gates are assigned, because Validate compares their ids.
            Validate();
        }

        /// <inheritdoc />
        public FindMinimumThicknessInZoneConfiguration Clone()
        {
            ValidateThread();
            // The shallow copy shares the watcher, the gate and index objects and the same zone
            // holder, so setting CurrentCScanZone on either instance changes both.
            return MemberwiseClone() as FindMinimumThicknessInZoneConfiguration;
        }

        /// <inheritdoc />
        public ISerializableDescription GetDescription()
        {
            var nodeName = "FindMinimumThicknessInZoneConfiguration";

            var leafNodes = new Dictionary<string, IReadOnlyCollection<string>>
            {
                {"FirstGateDefinition", new[] {FirstGateDefinition.ToString()}},
            };

            // A null second gate simply produces no leaf.
            if (SecondGateDefinition != null)
            {
                leafNodes.Add("SecondGateDefinition", new[] { SecondGateDefinition.ToString() });
            }

            var childNodes = new List<ISerializableDescription>()
            {
                OutputIndices.GetDescription()
            };

            return new SerializableDescription(nodeName, leafNodes, childNodes);
        }

        /// <inheritdoc />
        public void Validate()
        {
            // Gate ids are 0, 1 and 2 for gates I, A and B. With first gate A (1), a second gate B
            // (2) passes, while a second gate I (0) or A (1) throws. A null second gate skips the
            // check.
            if (SecondGateDefinition != null && SecondGateDefinition.Id <= FirstGateDefinition.Id)
            {
                throw new ArgumentException(
                        $"Second gate id ({SecondGateDefinition.Id}) cannot be smaller or equal than first gate id ({FirstGateDefinition.Id})." );
            }
        }

        /// <inheritdoc />
        public override string ToString()
        {
            return GetDescription().ToString();
        }

        private void ValidateThread()
        {
            if (!_watcher.IsOwnedByCurrentThread())
            {
                throw new InvalidOperationException("Caller thread must be the owner thread");
            }
        }

        internal event Action<ScanIndexZone> ScanIndexZoneChanged
        {
            add => _scanIndexZoneChanged.ValueChanged += value;
            remove => _scanIndexZoneChanged.ValueChanged -= value;
        }
    }
}
