/*
 * Lists gated values to be computed, where each input picks a gate, a data type and an event type,
 * plus a destination data id. Unlike the envelope configurations, it does not derive from the
 * envelope base, so it has no ratio or clear action and carries its own copy of the list checks.
 * The Inputs setter and Validate both reject a null or empty list and duplicate destination ids.
 * Input.Validate checks nothing, so those list rules are the only ones enforced. Clone is limited
 * to the watcher's owner thread and copies each input. The description has no attributes, only one
 * child per input.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WinUtil.Net.Threading;

namespace Minoza.DataComponent.ProcessConfiguration
{
    /// <summary>
    /// Data selector infos configuration for CScan processing.
    /// This class allows to instrument the processing performed on input data (constituted by a set of <see cref="Input.GateId" />-<see cref="Input.DataType" />).
    /// Especially it allows to ask for the selection of a single value for output (that is generate its dataID) for upper layers usage.
    /// </summary>
    public class CScanDataSelectorConfiguration : IConfiguration<CScanDataSelectorConfiguration>
    {
        #region Private Members
        /// <summary>
        /// Only Clone checks this watcher.
        /// </summary>
        private readonly  ThreadIdWatcher _watcher;
        /// <summary>
        /// Starts empty, so Validate fails on a fresh instance until inputs are set.
        /// </summary>
        private List<Input> _inputs;

        #endregion

        #region Implementation of ICScanDataSelectorConfiguration

        /// <summary>
        /// The dataComponent will calculate the appropriate gated amplitude/crossing/maximum and create a dataid per input.
        /// </summary>
        public List<Input> Inputs
        {
            get
            {
                return _inputs;
            }

            // The list is validated before it replaces the current one, so a rejected list changes
            // nothing. Lists edited through the getter are only checked by a later Validate.
            set
            {
                ValidateInputs(value);
                _inputs = value;
            }
        }
        #endregion

        /// <summary>
        /// For example, destinations 1 and 2 pass, while an empty list or destinations 2 and 2
        /// throw ArgumentException. The per-input call adds no further checks.
        /// </summary>
        protected void ValidateInputs(IReadOnlyList<Input> inputs)
        {
            if (inputs == null || inputs.Count == 0)
            {
                throw new ArgumentException("Inputs is null or empty.");
            }

            bool multipleInputHaveSameDestinationId = inputs.GroupBy(input => input.DestinationDataId).Any(group => group.Count() > 1);

            if (multipleInputHaveSameDestinationId)
            {
                throw new ArgumentException("Multiple input use the same destination ID.");
            }

            foreach (Input input in inputs)
            {
                input.Validate();
            }
        }

        #region Public Methods

        public CScanDataSelectorConfiguration()
        {
            _watcher = new ThreadIdWatcher();
            _inputs = new List<Input>();
        }

        #endregion
         #region Implementation of ICloneable<ICScanDataSelectorConfiguration>

        /// <summary>
        /// The watcher is copied by reference, and the list is rebuilt from input copies so that
        /// the two configurations can be edited independently.
        /// </summary>
        public CScanDataSelectorConfiguration Clone()
        {
            ValidateThread();
            CScanDataSelectorConfiguration config = MemberwiseClone() as CScanDataSelectorConfiguration;
            config._inputs = new List<Input>(_inputs.Select(x => x.Clone()));
            return config;
        }
        #endregion

        #region Implementation of IConfiguration

        /// <summary>
        /// The attribute map is null because the selector has no settings of its own, only the
        /// inputs beneath it.
        /// </summary>
        public ISerializableDescription GetDescription()
        {
            const string name = "CScanDataSelectorConfiguration";

            ISerializableDescription[] inputs = Inputs.Select(input => input.GetDescription()).ToArray();

            return new SerializableDescription(name, null, inputs);
        }

        public void Validate()
        {
            ValidateInputs(_inputs);
        }

        #endregion

        #region Object

        public override string ToString()
        {
            return GetDescription().ToString();
        }
        #endregion

        #region Private Methods
        private void ValidateThread()
        {
            if (!_watcher.IsOwnedByCurrentThread())
            {
                throw new InvalidOperationException("Caller thread must be the owner thread");
            }
        }

        #endregion

        #region Nested Types

        #region Nested Types
        /// <summary>
        /// GateId, DataType and EventType have private setters, so only the Set methods change
        /// them, and each Set method writes all three at once. An input on which no Set method was
        /// called keeps the default values of those types.
        /// </summary>
        public class Input : IDescriptable
        {
            public ushort GateId { get; private set; }

            public DataType DataType { get; private set; }

            public GateEventType EventType { get; private set; }

            public uint DestinationDataId { get; set; }

            public override string ToString()
            {
                return GetDescription().ToString();
            }

            /// <summary>
            /// Selects the amplitude at the gate's peak event.
            /// </summary>
            public void SetAmplitude(ushort gateId)
            {
                GateId = gateId;
                DataType = DataType.Amplitude;
                EventType = GateEventType.Peak;
            }

            /// <summary>
            /// Selects a position at the Peak event, in contrast to SetCrossing, which uses the
            /// Crossing event for the same data type.
            /// </summary>
            public void SetPeak(ushort gateId)
            {
                GateId = gateId;
                DataType = DataType.Position;
                EventType = GateEventType.Peak;
            }

            /// <summary>
            /// Selects a position at the Crossing event.
            /// </summary>
            public void SetCrossing(ushort gateId)
            {
                GateId = gateId;
                DataType = DataType.Position;
                EventType = GateEventType.Crossing;
            }

            /// <summary>
            /// A shallow copy is complete here, since every member is a ushort, a uint or an enum.
            /// </summary>
            public Input Clone()
            {
                return MemberwiseClone() as Input;
            }

            /// <summary>
            /// Enum values are written by name through the F format, and the numbers by their plain
            /// value.
            /// </summary>
            public ISerializableDescription GetDescription()
            {
                const string name = "Input";
                var attributes = new Dictionary<string, IReadOnlyCollection<string>>()
                {
                    { nameof(GateId), new[] { $"{GateId}" } },
                    { nameof(DataType), new[] { $"{DataType:F}" } },
                    { nameof(EventType), new[] { $"{EventType:F}" } },
                    { nameof(DestinationDataId), new[] { $"{DestinationDataId}" } },
                };

                return new SerializableDescription(name, attributes);
            }

            /// <summary>
            /// Has no checks, but ValidateInputs still calls it for each input.
            /// </summary>
            public void Validate()
            {
            }
        }

        #endregion
        #endregion
    }
}
