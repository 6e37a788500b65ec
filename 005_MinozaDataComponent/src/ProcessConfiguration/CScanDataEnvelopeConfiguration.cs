/*
 * Configures data envelopes, where each input maps a source data id to a different destination
 * data id and carries a compression condition. The Inputs setter validates a whole list before
 * storing it. Validate checks the current list again, which matters because the getter hands out
 * the live list and callers can add to it without any check. Clone only works on the thread that
 * owns the watcher. It deep-copies the inputs, while the ratio and the clear action from the base
 * stay shared. GetDescription builds a tree with an AutoResetRatio attribute and one child per
 * input, and ToString renders that tree.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WinUtil.Net.Threading;

namespace Minoza.DataComponent.ProcessConfiguration
{
    /// <summary>
    /// Envelope infos configuration for CScan processing.
    /// This class allows to instrument the envelope generation during processing.
    /// Especially it allows to ask for the generation of envelope to be associated with any ncscan data (that is generate its dataID) for upper layers usage.
    /// </summary>
    public class CScanDataEnvelopeConfiguration : CScanBaseEnvelopeConfiguration<CScanDataEnvelopeConfiguration>
    {
        #region Private Members
        /// <summary>
        /// Created in the constructor, this watcher is checked by Clone before any copying.
        /// </summary>
        private readonly ThreadIdWatcher _watcher;
        /// <summary>
        /// Starts empty, so Validate on a new instance throws until inputs are assigned.
        /// </summary>
        private  List<Input> _inputs;
        #endregion

        #region Implementation of ICScanDataEnvelopeConfiguration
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

            // Validation runs before the assignment, so a rejected list leaves the previous one in
            // place.
            set
            {
                ValidateInputs(value);
                _inputs = value;
            }
        }

        #endregion

        #region Public Methods

        public CScanDataEnvelopeConfiguration()
        {
            _watcher = new ThreadIdWatcher();
            _inputs = new List<Input>();
        }
        #endregion

        #region Implementation of ICloneable<ICScanDataEnvelopeConfiguration>


        /// <summary>
        /// MemberwiseClone copies the watcher and the base's shared objects by reference. Only the
        /// input list is replaced, with copies of each input, so editing an input in the clone
        /// leaves the original unchanged.
        /// </summary>
        public override CScanDataEnvelopeConfiguration Clone()
        {
            ValidateThread();
            CScanDataEnvelopeConfiguration config = MemberwiseClone() as CScanDataEnvelopeConfiguration;
            config._inputs = new List<Input>(_inputs.Select(x => x.Clone()));
            return config;
        }
        #endregion

        #region Implementation of CScanBaseEnvelopeConfiguration

        /// <summary>
        /// The ratio is formatted through string interpolation with the current culture, so 0.5 may
        /// appear as "0,5" under a culture that uses a decimal comma.
        /// </summary>
        public override ISerializableDescription GetDescription()
        {
            const string name = "CScanDataEnvelopeConfiguration";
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
        /// Adds the source data id that the envelope is computed from.
        /// </summary>
        public class Input : InputBase, IDescriptable
        {
            public uint SourceDataId { get; set; }

            public override string ToString()
            {
                return GetDescription().ToString();
            }

            /// <summary>
            /// The F format writes the enum's name, such as Maximum, rather than its number.
            /// </summary>
            public ISerializableDescription GetDescription()
            {
                const string name = "Input";
                var attributes = new Dictionary<string, IReadOnlyCollection<string>>()
                {
                    { nameof(SourceDataId), new[] { $"{SourceDataId}" } },
                    { nameof(DestinationDataId), new[] { $"{DestinationDataId}" } },
                    { nameof(Condition), new[] { $"{Condition:F}" } },
                };

                return new SerializableDescription(name, attributes);
            }

            /// <summary>
            /// A shallow copy is enough because every property is a uint or an enum.
            /// </summary>
            public Input Clone()
            {
                return MemberwiseClone() as Input;
            }

            /// <summary>
            /// A source equal to its destination is refused: source 4 with destination 4 throws
            /// NotSupportedException, while 4 to 5 passes. ValidateInputs calls this only after the
            /// duplicate-destination check.
            /// </summary>
            public override void Validate()
            {
                if (DestinationDataId == SourceDataId)
                {
                    throw new NotSupportedException("In place envelope generation is not supported.");
                }
            }
        }

        #endregion
        #endregion

    }
}
