/*
 * Holds the configuration for software gain and gates applied to raw cycle data, and passes gate
 * and gain changes on to listeners through shared callbacks instead of storing them. The nested
 * definition types check their values in their property setters and again in their own Validate
 * methods. ChangeGates and ChangeGain forward a definition to their callback and then set
 * WasChanged. ExtractDataSerializer picks a serializer from the runtime type of
 * RawCycleDataSource: a stream source supplies its own, and a file source is wrapped in a private
 * adapter. Clone may only be called on the thread that the watcher reports as the owner.
 */
using Minoza.DataComponent.RawData;
using Minoza.DataComponent.ProcessConfiguration.Shared;
using System;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using WinUtil.Net.Threading;

namespace Minoza.DataComponent.ProcessConfiguration
{
    public class SoftProcessConfiguration : IConfiguration<SoftProcessConfiguration>
    {
        #region Types
        /// <summary>
        /// A gain percentage applied to the inclusive range of context ids from FirstContextId to
        /// LastContextId. Equality and hashing use the values, not the reference.
        /// </summary>
        public class SoftGain : ICloneable<SoftGain>, IEquatable<SoftGain>
        {
            /// <summary>
            /// The setters do not check the id order, so the two ids can be set in any order. Call
            /// Validate once both are set.
            /// </summary>
            public uint FirstContextId { get; set; }
            public uint LastContextId { get; set; }

            private double _gainFactorPercent;
            /// <summary>
            /// The setter rejects negative values, so a failed assignment leaves the previous value
            /// in place.
            /// </summary>
            public double GainFactorPercent
            {
                get => _gainFactorPercent;
                set { ValidateGainFactorPercent(value); _gainFactorPercent = value; }
            }

            public SoftGain Clone()
            {
                // A memberwise copy is a full copy here because every field is a value type.
                return this.MemberwiseClone() as SoftGain;
            }

            public void Validate()
            {
                ValidateContexts();
                ValidateGainFactorPercent(GainFactorPercent);
            }

            public bool Equals(SoftGain other)
            {
                if (other == null)
                    return false;
                if (ReferenceEquals(this, other))
                    return true;
                return FirstContextId == other.FirstContextId &&
                       LastContextId == other.LastContextId &&
                       GainFactorPercent.Equals(other.GainFactorPercent);
            }

            public override bool Equals(object obj)
            {
                if (obj == null)
                    return false;
                if (ReferenceEquals(this, obj))
                    return true;
                // The exact-type check means an instance of a derived class never equals a
                // SoftGain, even with the same values.
                if (obj.GetType() != this.GetType())
                    return false;
                return Equals((SoftGain)obj);
            }

            public override int GetHashCode()
            {
                // Multiplication binds tighter than XOR. For example, ids 1 and 2 give (397 ^ 2) =
                // 399, then 399 * 397 = 158403, which is XORed with the gain's hash. In the
                // default unchecked context, uint overflow wraps before the cast.
                return (int)((FirstContextId * 397 ^ LastContextId) * 397) ^ GainFactorPercent.GetHashCode();
            }

            public override string ToString()
            {
                return $"{nameof(FirstContextId)} : {FirstContextId} {nameof(LastContextId)} : {LastContextId} {nameof(GainFactorPercent)} : {GainFactorPercent}";
            }

            private static void ValidateGainFactorPercent(double value)
            {
                if (value < 0)
                    throw new Exception("GainFactorPercent must be >= 0%");
            }

            private void ValidateContexts()
            {
                // Equal ids are accepted, so a range can cover a single context. Only a last id
                // below the first throws.
                if (LastContextId < FirstContextId)
                    throw new Exception("LastContextId > FirstContextId");
            }
        }

        /// <summary>
        /// One gate on a context, with position (Start, Width), a trigger threshold and an optional
        /// synchronization on another gate. Setters check each value as it is assigned.
        /// </summary>
        public class SoftGateDefinition : ICloneable<SoftGateDefinition>
        {
            public uint ContextId { get; set; }

            private uint _gateId;
            public uint GateId
            {
                get => _gateId;
                set { ValidateGateId(value); _gateId = value; }
            }

            public float Start { get; set; }

            private float _width;
            public float Width
            {
                get => _width;
                set { ValidateWidth(value); _width = value; }
            }

            private float _thresholdPercent;
            public float ThresholdPercent
            {
                get => _thresholdPercent;
                set { ValidateThresholdPercent(value); _thresholdPercent = value; }
            }

            private GateSynchronizationDefinition _synchronizationSource;
            /// <summary>
            /// The setter checks the source against the current GateId, so set GateId first.
            /// Changing GateId later is only caught by Validate.
            /// </summary>
            public GateSynchronizationDefinition SynchronizationSource
            {
                get => _synchronizationSource;
                set { ValidateSynchronizationSource(value); _synchronizationSource = value; }
            }

            public GateEventType EventType { get; set; }

            public PeakType PeakType { get; set; }

            public SoftGateDefinition Clone()
            {
                // The memberwise copy would share the synchronization object, so it is cloned
                // separately. Assigning it through the setter checks it again against the copied
                // GateId.
                SoftGateDefinition result = this.MemberwiseClone() as SoftGateDefinition;
                if (SynchronizationSource != null)
                {
                    result.SynchronizationSource = SynchronizationSource.Clone();
                }
                return result;
            }

            public void Validate()
            {
                ValidateWidth(Width);
                ValidateGateId(GateId);
                ValidateThresholdPercent(ThresholdPercent);
                // This runs last, so it catches a synchronization source that no longer fits a
                // GateId changed after the source was set.
                ValidateSynchronizationSource(SynchronizationSource);
            }

            private static void ValidateThresholdPercent(float value)
            {
                if (value < 0)
                    throw new Exception("ThresholdPercent must be >= 0%");
                if (value > 100)
                    throw new Exception("ThresholdPercent must be <= 100%");
            }

            private static void ValidateGateId(uint value)
            {
                // Only gate ids 0, 1 and 2 are accepted.
                if (value > 2)
                    throw new Exception($"Invalid GateId: {value}, must be <= {2}");
            }

            private static void ValidateWidth(float value)
            {
                if (value < 0)
                    throw new Exception($"Invalid Width: {value}, must be >= 0");
            }

            private void ValidateSynchronizationSource(GateSynchronizationDefinition value)
            {
                if (value == null)
                    return;
                // A gate cannot synchronize on itself, and only gates 0 and 1 can be sources. For
                // example, gate 2 may use 0 or 1, gate 1 only 0, and gate 0 only 1.
                if (value.GateId == _gateId)
                    throw new Exception($"Invalid SynchronizationSourceGateId: {value.GateId}, must be <> {_gateId}");
                if (value.GateId > 1)
                    throw new Exception($"Invalid SynchronizationSourceGateId: {value.GateId}, must be <= {1}");

            }

        }

        public class GateSynchronizationDefinition : ICloneable<GateSynchronizationDefinition>
        {
            public uint GateId { get; set; }
            public GateEventType GateEvent { get; set; }

            public GateSynchronizationDefinition Clone()
            {
                return this.MemberwiseClone() as GateSynchronizationDefinition;
            }

        }

        public enum SoftGatePeakType
        {
            MaxPeak,
            FisrtPeak
        }

        public enum SoftGateThresholdType
        {
            Absolute,
            Positive,
            Negative
        }
        #endregion

        /// <summary>
        /// This is used only by Clone, through ValidateThread.
        /// </summary>
        private ThreadIdWatcher _watcher = new ThreadIdWatcher();

        /// <summary>
        /// Set by ChangeGates and ChangeGain. Nothing in this class resets it.
        /// </summary>
        private bool _wasChanged = false;
        public bool WasChanged => _wasChanged;

        public IRawCycleDataSource RawCycleDataSource { get; set; }

        /// <summary>
        /// Listeners attach here to receive definitions. The Change methods only forward
        /// definitions through these and keep no copy.
        /// </summary>
        internal SharedAction<SoftGain> SoftGainChangedCallback = new SharedAction<SoftGain>();
        internal SharedAction<IReadOnlyList<SoftGateDefinition>> SoftGatesChangedCallback = new SharedAction<IReadOnlyList<SoftGateDefinition>>();
        internal SharedAction ClearDefinitionCallback = new SharedAction();
        /// <summary>
        /// Stored as given, without copying or validation.
        /// </summary>
        internal IReadOnlyList<SoftGain> InitialGainDefinitions;

        /// <summary>
        /// Starts with no gains and no data source, so ExtractDataSerializer returns null until
        /// RawCycleDataSource is assigned.
        /// </summary>
        public SoftProcessConfiguration() : this(new SoftGain[] { }, null)
        {
        }

        public SoftProcessConfiguration(IReadOnlyList<SoftGain> gainsDefinition, IRawCycleDataSource source)
        {
            InitialGainDefinitions = gainsDefinition;
            RawCycleDataSource = source;
        }

        public virtual void ChangeGates(IReadOnlyList<SoftGateDefinition> gatesDefinition)
        {
            SoftGatesChangedCallback?.Invoke(gatesDefinition);
            // The flag is set after the callback, so if a handler throws, WasChanged stays
            // unchanged.
            _wasChanged = true;
        }

        public virtual void ChangeGain(SoftGain gainDefinition)
        {
            SoftGainChangedCallback?.Invoke(gainDefinition);
            _wasChanged = true;
        }

        public void ClearDefinitions()
        {
            // Unlike the Change methods, this does not set WasChanged.
            ClearDefinitionCallback?.Invoke();
        }

        public ISerializableDescription GetDescription()
        {
            return new SerializableDescription(nameof(SoftProcessConfiguration));
        }

        /// <summary>
        /// Nothing is checked here. Gate and gain definitions are checked by their own Validate
        /// methods.
        /// </summary>
        public void Validate()
        {
        }

        public SoftProcessConfiguration Clone()
        {
            ValidateThread();
            // The copy is shallow: it shares the callbacks, data source, initial gain list and
            // watcher, and copies the WasChanged value. Changes made through a clone therefore
            // notify the same listeners.
            return this.MemberwiseClone() as SoftProcessConfiguration;
        }

        public override string ToString()
        {
            return GetDescription().ToString();
        }

        /// <summary>
        /// A null source gives null and an unknown source type throws. The stream interface is
        /// tested first, so a source that implements both interfaces takes the stream path.
        /// </summary>
        internal IRawCycleDataSerializer ExtractDataSerializer()
        {
            if (RawCycleDataSource == null)
            {
                return null;
            }
            else if (RawCycleDataSource is IDangerousRawCycleDataSource)
            {
                return ExtractInterfaceFromRawCycleStream();
            }
            else if (RawCycleDataSource is IRawCycleFileDataSource)
            {
                return ExtractInterfaceFromRawCycleFile();
            }
            else
            {
                throw new Exception($"Unknown type of {nameof(RawCycleDataSource)} ");
            }
        }
        private IRawCycleDataSerializer ExtractInterfaceFromRawCycleStream()
        {
            var stream = RawCycleDataSource as IDangerousRawCycleDataSource;

            if (stream == null)
            {
                throw new Exception($"{nameof(RawCycleDataSource)} should be a {nameof(IDangerousRawCycleDataSource)}");
            }

            // The stream source provides its own serializer, and a null result throws rather than
            // being passed on.
            IRawCycleDataSerializer result = stream.GetRawCycleDataSerializer();

            if (result == null)
                throw new Exception($"{nameof(IDangerousRawCycleDataSource.GetRawCycleDataSerializer)} should not be null");

            return result;
        }

        private IRawCycleDataSerializer ExtractInterfaceFromRawCycleFile()
        {
            var file = RawCycleDataSource as IRawCycleFileDataSource;

            if (file == null)
            {
                throw new Exception($"{nameof(RawCycleDataSource)} should be a {nameof(IRawCycleFileDataSource)}");
            }

            // Each call creates a new adapter, so separate callers get separate wrappers over the
            // same file source.
            IRawCycleDataSerializer result = new RawCycleFileSerializer(file);

            return result;
        }

        private void ValidateThread()
        {
            // Clone calls this before copying, so calling Clone from any other thread throws
            // before anything is copied.
            if (!_watcher.IsOwnedByCurrentThread())
            {
                throw new InvalidOperationException("Caller thread must be the owner thread");
            }
        }

        /// <summary>
        /// Adapts a file source to IRawCycleDataSerializer. RawCycleFile is read again on every
        /// call, so the adapter always uses the source's current file object.
        /// </summary>
        private class RawCycleFileSerializer : IRawCycleDataSerializer
        {
            private IRawCycleFileDataSource _dataSource;
            public RawCycleFileSerializer(IRawCycleFileDataSource dataSource)
            {
                _dataSource = dataSource;
            }

            public PositionStatus WriteRawCscanAt(Position position, IRawCycleData rawCycleData)
            {
                // Writing goes through OverwriteRawCscanAt, so it replaces the data at that
                // position and returns that method's status.
                return _dataSource.RawCycleFile.OverwriteRawCscanAt(position, rawCycleData);
            }

            public IReadOnlyList<IRawCycleDescriptor> GetDescriptors()
            {
                return _dataSource.RawCycleFile.GetDescriptors();
            }

            public void Save()
            {
                _dataSource.RawCycleFile.Save();
            }
        }
    }
}
