/*
 * Holds the settings of an encoder simulator: the encoders, the patch bounds they move within, the
 * iteration mode and an optional manual patch position. Every accessor to this state takes _lock.
 * Changes to the patch size, iteration type or manual position are passed to internal SharedAction
 * callbacks while the lock is still held, so subscribers run inside it. The constructor and
 * ChangePatchSize validate before new state takes effect, and ClearData from the base class raises
 * ClearRequested.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WinUtil.Net.Linq;
using WinUtil.Net.Threading;
using Minoza.DataComponent.ProcessConfiguration.Shared;

namespace Minoza.DataComponent.ProcessConfiguration
{
    public class EncoderSimulatorConfiguration : ClearableBase, IConfiguration<EncoderSimulatorConfiguration>, ICloneable<EncoderSimulatorConfiguration>
    {
        private readonly ThreadIdWatcher _watcher = new ThreadIdWatcher();
        
        private readonly object _lock;
        private PatchSize _patchSize;
        private Position _manualPatchPosition;
        private List<EncoderDefinition> _encoderDefinitions;

        private EncoderSimulationType _iterationType;

        internal SharedAction<PatchSize> ChangePatchSizeCallback;
        internal SharedAction<EncoderSimulationType> ChangeIterationTypeCallback;
        internal SharedAction<Position> ChangePatchPositionCallback;

        /// <summary>
        /// The getter returns the live internal list, not a copy. The setter replaces the list's
        /// contents in place without running Validate, so an empty list or a zero StepCount is not
        /// rejected here.
        /// </summary>
        public IReadOnlyList<EncoderDefinition> EncoderDefinitions { get { lock (_lock) { return _encoderDefinitions; } } set { lock (_lock)
        {
            if (value == null)
            {
                 throw new ArgumentNullException(nameof(value)); 
            }
            _encoderDefinitions.Clear(); 
            _encoderDefinitions.AddRange(value);
        } } }

        /// <summary>
        /// Assigning the current value returns early, so subscribers are notified only when the
        /// value actually changes.
        /// </summary>
        public EncoderSimulationType IterationType { get { lock (_lock) { return _iterationType; } } set { lock (_lock) 
            { if (value == _iterationType) { return; } _iterationType = value; 
            this.ChangeIterationTypeCallback?.Invoke(_iterationType); } } }
        /// <summary>
        /// The stored position is a clone, and the getter hands out another clone, but subscribers
        /// receive the caller's own instance. Every assignment notifies subscribers, even a
        /// repeated value or null.
        /// </summary>
        public Position ManualPatchPosition { get { lock (_lock) { return _manualPatchPosition?.Clone(); } } set { lock (_lock) 
        { _manualPatchPosition = value?.Clone(); this.ChangePatchPositionCallback?.Invoke(value); } } }
        public bool ActivateOverlapSupport { get; set; } = true;
        public EncoderSimulatorConfiguration(Position minimumPatchPosition, Position maximumPatchPosition, IEnumerable<EncoderDefinition> encoderDefinitions)
        {
            if (encoderDefinitions == null)
            {
                throw new ArgumentNullException(nameof(encoderDefinitions));
            }

            _lock = new object();
            // A new configuration starts in LoopAround mode with no manual position.
            _iterationType = EncoderSimulationType.LoopAround;
            _encoderDefinitions = new List<EncoderDefinition>();
            _manualPatchPosition = null;
            
            foreach (var item in encoderDefinitions)
            {
                // Each definition is cloned, so later edits to the caller's objects do not reach
                // this configuration.
                _encoderDefinitions.Add(item.Clone());
            }

            _patchSize = new PatchSize(minimumPatchPosition, maximumPatchPosition);

            ChangePatchSizeCallback = new SharedAction<PatchSize>();
            ChangeIterationTypeCallback = new SharedAction<EncoderSimulationType>();
            ChangePatchPositionCallback = new SharedAction<Position>();
            // Throws on an empty encoder list or on a StepCount at or below double.Epsilon, and
            // checks the patch bounds against the encoders.
            Validate();
        }

        public void ChangePatchSize(Position minimumPosition, Position maximumPosition)
        {
            lock (_lock)
            {
                var newPatchSize = new PatchSize(minimumPosition, maximumPosition);
                // Validation runs before the assignment. If it throws, the previous patch size is
                // kept and no callback fires.
                newPatchSize.Validate(_encoderDefinitions);
                _patchSize = newPatchSize;
                
                this.ChangePatchSizeCallback?.Invoke(_patchSize);
            }
        }

        public PatchSize GetPatchSize()
        {
            lock (_lock)
            {
                return _patchSize.Clone();
            }
        }
        
        public PositionDimension PositionDimension()
        {
            lock (_lock)
            {
                // Falls back to the default PositionDimension when no patch size or minimum
                // position is set.
                return _patchSize?.MinimumPosition?.Dimension ?? default(PositionDimension);
            }
        }

        public void Validate()
        {
            lock (_lock)
            {
                ValidateEncoderDefinitions(_encoderDefinitions);

                _patchSize?.Validate(_encoderDefinitions);
            }
        }

        public EncoderSimulatorConfiguration Clone()
        {
            lock (_lock)
            {
                ValidateThread();
                // Shallow copy: the clone shares _lock and the callbacks with the original, but
                // gets its own encoder list.
                var clone = MemberwiseClone() as EncoderSimulatorConfiguration;
                // The new list holds the same EncoderDefinition objects, so editing an element
                // through one configuration shows in the other.
                clone._encoderDefinitions = new List<EncoderDefinition>(_encoderDefinitions);
                return clone;
            }
        }

        public ISerializableDescription GetDescription()
        {
            lock (_lock)
            {
                var name = GetType().Name;
                var dataItems = new Dictionary<string, IReadOnlyCollection<string>>()
                {
                    {"MinimumPosition",  _patchSize?.MinimumPosition.Index.Select(index => $"{index}").ToArray()},
                    {"MaximumPosition",  _patchSize?.MaximumPosition.Index.Select(index => $"{index}").ToArray()}
                };

                return new SerializableDescription(
                    name: name,
                    dataItems: dataItems,
                    dataItemSets: null);
            }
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

        private static void ValidateEncoderDefinitions(IReadOnlyList<EncoderDefinition> encoderDefinitions)
        {
            if (encoderDefinitions.Count <= 0)
            {
                throw new ArgumentException("Configuration cannot have zero encoder");
            }

            // Example: a StepCount of 0 or -5 is rejected, while 1e-300 passes because
            // double.Epsilon is about 4.9e-324.
            if(encoderDefinitions.Any(encoderDefinition => encoderDefinition.StepCount <= double.Epsilon))
            {
                throw new ArgumentException("StepCount can not be zero");
            }
        }

        public enum EncoderSimulationType
        {
            Unknown,
            LoopAround,
            ForwardReverse,
            ManualControl,
            Random
        }

        internal class EncoderResetConfiguration
        {
            public uint EncoderId;
            public bool IsReset;
            public int PresetPosition;
        }
    }
}
