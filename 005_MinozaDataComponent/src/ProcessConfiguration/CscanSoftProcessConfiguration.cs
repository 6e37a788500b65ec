/*
 * Describes soft C-scan processing: per-context gain ranges, gate definitions, the raw cycle file
 * to read and, when saving is allowed, the file to write. ChangeGain and ChangeGates store nothing
 * themselves. They pass the new definition to subscribers of the internal SharedAction callbacks
 * and then mark the configuration as changed. The nested SoftGain, SoftGateDefinition and
 * GateSynchronizationDefinition types check values in their property setters and again in
 * Validate, so an out-of-range value fails as soon as it is assigned. Clone works only on the
 * thread that owns the watcher.
 */
using System;
using System.Collections.Generic;
using WinUtil.Net.Threading;
using Minoza.DataComponent.ProcessConfiguration.Shared;
// ReSharper disable InheritdocConsiderUsage

#pragma warning disable 1591

namespace Minoza.DataComponent.ProcessConfiguration
{
    public class CscanSoftProcessConfiguration : IConfiguration<CscanSoftProcessConfiguration>, ICloneable<CscanSoftProcessConfiguration>
    {
        private readonly ThreadIdWatcher _watcher = new ThreadIdWatcher();
        private bool _wasChanged;
        public bool WasChanged => _wasChanged;
        
        /// <summary>
        /// The callbacks are fields that hold SharedAction instances. MemberwiseClone copies these
        /// references, so a clone raises the same subscribers as the original.
        /// </summary>
        internal SharedAction<SoftGain> SoftGainChangedCallback = new SharedAction<SoftGain>();
        internal SharedAction<IReadOnlyList<SoftGateDefinition>> SoftGatesChangedCallback = new SharedAction<IReadOnlyList<SoftGateDefinition>>();
        internal SharedAction ClearDefinitionCallback = new SharedAction();

        /// <summary>
        /// Kept as the constructor received it, not copied; the parameterless constructor supplies
        /// an empty array.
        /// </summary>
        internal IReadOnlyList<SoftGain> InitialGainDefinitions;

        public CscanSoftProcessConfiguration() : this(new SoftGain[0], null, disableFileSave:true)
        {
        }
        public CscanSoftProcessConfiguration(IReadOnlyList<SoftGain> gainsDefinition,
            IRawCycleFile rawCycleFile, bool disableFileSave)
        {
            InitialGainDefinitions = gainsDefinition;
            ReadeableRawCycleFile = rawCycleFile;
            // With disableFileSave set, the file stays readable but WritableRawCycleFile is null,
            // so only ReadeableRawCycleFile refers to it.
            WritableRawCycleFile = disableFileSave ? null : rawCycleFile;
        }

        public IRawCycleFile ReadeableRawCycleFile { get; private set; }
        public IRawCycleFile WritableRawCycleFile { get; private set; }

        public virtual void ChangeGates(IReadOnlyList<SoftGateDefinition> gatesDefinition)
        {
            SoftGatesChangedCallback?.Invoke(gatesDefinition);
            // The flag is set only after the callback returns, so a throwing subscriber leaves
            // WasChanged as it was; nothing in this class sets it back to false.
            _wasChanged = true;
        }

        public virtual void ChangeGain(SoftGain gainDefinition)
        {
            SoftGainChangedCallback?.Invoke(gainDefinition);
            _wasChanged = true;
        }

        public void ClearDefinitions()
        {
            // Unlike the Change methods, clearing does not set WasChanged.
            ClearDefinitionCallback?.Invoke();
        }

        public ISerializableDescription GetDescription()
        {
            return new SerializableDescription(nameof(CscanSoftProcessConfiguration));
        }

        public void Validate()
        {
        }

        public CscanSoftProcessConfiguration Clone()
        {
            ValidateThread();
            // Shallow copy: the clone shares the watcher, the callbacks, the file references and
            // InitialGainDefinitions with the original.
            return MemberwiseClone() as CscanSoftProcessConfiguration;
        }

        public override string ToString()
        {
            return this.GetDescription().ToString();
        }

        private void ValidateThread()
        {
            if (!_watcher.IsOwnedByCurrentThread())
            {
                throw new InvalidOperationException("Caller thread must be the owner thread");
            }
        }

        public enum SoftGateThresholdType
        {
            Absolute,
            Positive,
            Negative
        }

        public enum SoftGatePeakType
        {
            MaxPeak,
            FisrtPeak
        }

        /// <summary>
        /// A gain factor for the context ids from FirstContextId to LastContextId. A negative
        /// percentage is rejected on assignment, but the order of the two ids is checked only by
        /// Validate.
        /// </summary>
        public class SoftGain : ICloneable<SoftGain>, IEquatable<SoftGain>
        {
            public uint FirstContextId { get; set; }
            public uint LastContextId { get; set; }

            private double _gainFactorPercent;
            public double GainFactorPercent
            {
                get => _gainFactorPercent;
                set
                {
                    ValidateGainFactorPercent(value);
                    _gainFactorPercent = value;
                }
            }
            
            public SoftGain Clone()
            {
                // All fields are value types, so the memberwise copy is independent of the
                // original.
                return MemberwiseClone() as SoftGain;
            }

            public void Validate()
            {
                ValidateContexts();
                ValidateGainFactorPercent(GainFactorPercent);
            }

            public bool Equals(SoftGain other)
            {
                if (ReferenceEquals(null, other)) return false;
                if (ReferenceEquals(this, other)) return true;
                // GainFactorPercent is compared with double.Equals, so two NaN values count as
                // equal, which is not the case with ==.
                return FirstContextId == other.FirstContextId && LastContextId == other.LastContextId && GainFactorPercent.Equals(other.GainFactorPercent);
            }

            public override bool Equals(object obj)
            {
                if (ReferenceEquals(null, obj)) return false;
                if (ReferenceEquals(this, obj)) return true;
                // Requires the exact same runtime type, so an instance of a subclass never equals
                // a base SoftGain.
                if (obj.GetType() != this.GetType()) return false;
                return Equals((SoftGain) obj);
            }

            public override int GetHashCode()
            {
                unchecked
                {
                    // Example: FirstContextId 1 and LastContextId 3 give 1 * 397 ^ 3 = 398 before
                    // the gain hash is mixed in. Unchecked lets the multiplication wrap instead of
                    // throwing.
                    var hashCode = (int) FirstContextId;
                    hashCode = (hashCode * 397) ^ (int) LastContextId;
                    hashCode = (hashCode * 397) ^ GainFactorPercent.GetHashCode();
                    return hashCode;
                }
            }

            public override string ToString()
            {
                return $"{nameof(FirstContextId)} : {FirstContextId} {nameof(LastContextId)} : {LastContextId} {nameof(GainFactorPercent)} : {GainFactorPercent}";
            }

            private static void ValidateGainFactorPercent(double value)
            {
                if (value < 0)
                {
                    throw new ArgumentException("GainFactorPercent must be >= 0%");
                }
            }
            
            private void ValidateContexts()
            {
                if (LastContextId < FirstContextId)
                {
                    throw new InvalidProgramException("LastContextId > FirstContextId");
                }
            }
        }

        /// <summary>
        /// One gate: a GateId from 0 to 2, a non-negative Width, a threshold from 0 to 100 percent
        /// and an optional gate it synchronizes on. Start, ContextId, EventType and PeakType are
        /// not checked.
        /// </summary>
        public class SoftGateDefinition : ICloneable<SoftGateDefinition>
        {
            public uint ContextId { get; set; }

            private uint _gateId;
            public uint GateId
            {
                get => _gateId;
                set
                {
                    ValidateGateId(value);
                    _gateId = value;
                }
            }

            public float Start { get; set; }

            private float _width;
            public float Width
            {
                get => _width;
                set
                {
                    ValidateWidth(value);
                    _width = value;
                }
            }

            private float _thresholdPercent;
            public float ThresholdPercent 
            {
                get => _thresholdPercent;
                set
                {
                    ValidateThresholdPercent(value);
                    _thresholdPercent = value;
                }
            }
            
            private GateSynchronizationDefinition _synchronizationSource;
            public GateSynchronizationDefinition SynchronizationSource
            { 
                get => _synchronizationSource; 
                set
                {
                    // The source is checked against the GateId held at this moment. Changing
                    // GateId later does not repeat this check; only Validate does.
                    ValidateSynchronizationSource(value);
                    _synchronizationSource = value;
                }
            }

            public GateEventType EventType { get; set; }

            public PeakType PeakType { get; set; }

            public SoftGateDefinition Clone()
            {
                var clone = MemberwiseClone() as SoftGateDefinition;
                if (this.SynchronizationSource != null)
                {
                    // Assigning through the property gives the clone its own
                    // GateSynchronizationDefinition and runs the source check again against the
                    // copied gate id.
                    clone.SynchronizationSource = this.SynchronizationSource.Clone();
                }

                return clone;
            }

            public void Validate()
            {
                ValidateWidth(Width);
                ValidateGateId(GateId);
                ValidateThresholdPercent(ThresholdPercent);
                // The checks run in this order, so when several values are bad, the width error is
                // the one reported.
                ValidateSynchronizationSource(SynchronizationSource);
            }

            private static void ValidateThresholdPercent(float value)
            {
                if (value < 0)
                {
                    throw new ArgumentException("ThresholdPercent must be >= 0%");
                }
                else if (value > 100)
                {
                    throw new ArgumentException("ThresholdPercent must be <= 100%");
                }
            }

            private static void ValidateGateId(uint value)
            {
                if (value > 2)
                {
                    throw new ArgumentException($"Invalid GateId: {value}, must be <= 2");
                }
            }

            private static void ValidateWidth(float value)
            {
                if (value < 0)
                {
                    throw new ArgumentException($"Invalid Width: {value}, must be >= 0");
                }
            }

            private void ValidateSynchronizationSource(GateSynchronizationDefinition value)
            {
                if (value == null)
                {
                    return;
                }
                  
                // Example: a gate with GateId 1 can sync on gate 0, but not on itself and not on
                // gate 2, which fails the next check. A gate with GateId 2 may sync on gate 0 or
                // 1.
                if (value.GateId == _gateId)
                {
                    throw new ArgumentException($"Invalid SynchronizationSourceGateId: {value.GateId}, must be <> {_gateId}");
                }
                else if (value.GateId > 1)
                {
                    throw new InvalidOperationException($"Invalid SynchronizationSourceGateId: {value.GateId}, must be <= 1");
                }
            }

        }

        /// <summary>
        /// Names the gate and the event that another gate synchronizes on. Both members are value
        /// types, so Clone gives an independent copy.
        /// </summary>
        public class GateSynchronizationDefinition : ICloneable<GateSynchronizationDefinition>
        {
            public uint GateId { get; set; }
            public GateEventType GateEvent { get; set; }

            public GateSynchronizationDefinition Clone()
            {
                return MemberwiseClone() as GateSynchronizationDefinition;
            }
        }
    }
}
