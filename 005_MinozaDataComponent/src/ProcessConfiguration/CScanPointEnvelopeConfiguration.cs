/*
 * Configures point envelopes, where each input names a source gate, a data type, an optional
 * compression data type, a merge strategy, a destination id and a compression condition. It
 * inherits the shared ratio and the clear action from the envelope base and follows the same
 * pattern as the other configurations. The setter validates the list before storing it, Validate
 * checks the live list again, and Clone runs only on the owner thread and deep-copies the inputs.
 * Input.Validate is empty, so the list only has to be non-empty with unique destination ids.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WinUtil.Net.Threading;

namespace Minoza.DataComponent.ProcessConfiguration
{
    /// <summary>
    /// Point envelope infos configuration for CScan processing.
    /// This class allows to instrument the envelope generation during processing.
    /// Especially it allows to ask for the generation of envelope to be associated with any ncscan data (that is generate its dataID) for upper layers usage.
    /// </summary>
    public class CScanPointEnvelopeConfiguration : CScanBaseEnvelopeConfiguration<CScanPointEnvelopeConfiguration>
    {
        #region Private Members
        /// <summary>
        /// Clone checks this watcher before copying.
        /// </summary>
        private readonly ThreadIdWatcher _watcher;
        /// <summary>
        /// Starts empty, so a new instance fails Validate until inputs are given.
        /// </summary>
        private List<Input> _inputs;
        #endregion

        #region Implementation of ICScanPointEnvelopeConfiguration

        /// <summary>
        /// One processing generates at most one envelope per input, i.e. a maximum of <see cref="Inputs.Count" /> envelopes.
        /// One envelope is destined for only a single dataId output value.
        /// </summary>
        public List<Input> Inputs
        {
            get
            {
                return _inputs;
            }

            // A rejected list throws before the assignment and leaves the current inputs
            // unchanged.
            set
            {
                ValidateInputs(value);
                _inputs = value;
            }
        }

        #endregion


        #region Public Methods

        public CScanPointEnvelopeConfiguration()
        {
            _watcher = new ThreadIdWatcher();
            _inputs = new List<Input>();
        }
        #endregion

        #region Implementation of ICloneable<ICScanPointEnvelopeConfiguration>


        /// <summary>
        /// The base's shared ratio and clear action, and the watcher, stay shared with the
        /// original. Only the input list and its elements are new.
        /// </summary>
        public override CScanPointEnvelopeConfiguration Clone()
        {
            ValidateThread();
            CScanPointEnvelopeConfiguration config = MemberwiseClone() as CScanPointEnvelopeConfiguration;
            config._inputs = new List<Input>(_inputs.Select(x => x.Clone()));
            return config;
        }
        #endregion

        #region Implementation of CScanBaseEnvelopeConfiguration

        /// <summary>
        /// The ratio is formatted with the current culture, so its decimal separator can vary from
        /// one machine to another.
        /// </summary>
        public override ISerializableDescription GetDescription()
        {
            const string name = "CScanPointEnvelopeConfiguration";
            var attributes = new Dictionary<string, IReadOnlyCollection<string>>()
            {
                { nameof(AutoResetRatio), new[] { $"{AutoResetRatio}" } },
            };

            ISerializableDescription[] inputs = Inputs.Select(input => input.GetDescription()).ToArray();

            return new SerializableDescription(name, attributes, inputs);
        }

        public override void Validate()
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
        /// Unlike the other input types, these values are public fields rather than properties.
        /// </summary>
        public class Input : InputBase, IDescriptable
        {
            public ushort SourceGateId;
            public CScanDataType DataType;
            /// <summary>
            /// When this is null, the interpolated F format yields an empty string in the
            /// description.
            /// </summary>
            public CScanDataType? CompressionDataType;
            public CScanMergeStrategy MergeStrategy;

            public override string ToString()
            {
                return GetDescription().ToString();
            }

            /// <summary>
            /// A shallow copy is complete because every field is a value type or a nullable value
            /// type.
            /// </summary>
            public Input Clone()
            {
                return MemberwiseClone() as Input;
            }

            /// <summary>
            /// Has no per-input rule, so no relation between the source gate and the destination is
            /// enforced.
            /// </summary>
            public override void Validate()
            {
            }

            /// <summary>
            /// Lists the input's own fields first and then the destination and condition from
            /// InputBase.
            /// </summary>
            public ISerializableDescription GetDescription()
            {
                const string name = "Input";
                var attributes = new Dictionary<string, IReadOnlyCollection<string>>()
                {
                    { nameof(SourceGateId), new[] { $"{SourceGateId}" } },
                    { nameof(DataType), new[] { $"{DataType:F}" } },
                    { nameof(CompressionDataType), new[] { $"{CompressionDataType:F}" } },
                    { nameof(MergeStrategy), new[] { $"{MergeStrategy:F}" } },
                    { nameof(DestinationDataId), new[] { $"{DestinationDataId}" } },
                    { nameof(Condition), new[] { $"{Condition:F}" } },
                };

                return new SerializableDescription(name, attributes);
            }
        }

        #endregion
        #endregion

    }
}
