/*
 * Holds the settings shared by the envelope configurations: a non-negative auto reset ratio and a
 * request to clear envelope data for a configuration id. The ratio is stored in a shared property,
 * and its change notifications are exposed as AutoSamplingRatioChanged. ClearDataOnId raises a
 * shared action, which is exposed as ClearEnvelopeDataOnIdRequested. Derived types supply the
 * description, the validation and the cloning, and they call ValidateInputs to check their input
 * lists. Derived clones made with MemberwiseClone keep references to both shared objects, so a
 * clone and its original read and raise the same ratio and the same action.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Minoza.DataComponent.ProcessConfiguration
{
    /// <summary>
    /// Envelope infos configuration for CScan processing.
    /// This abstract class provides the base class for concrete implementation of such configuration.
    /// Various implementations of <see cref="IConfiguration{T}" /> are possible, each targeting a specific envelope data type.
    /// </summary>
    /// <typeparam name="T">The config's concrete type</typeparam>
    public abstract class CScanBaseEnvelopeConfiguration<T> : ClearableBase, IConfiguration<T>, ICScanBaseEnvelopeConfiguration where T : CScanBaseEnvelopeConfiguration<T>
    {
        #region Private Members

        /// <summary>
        /// Backing store for AutoResetRatio. AutoSamplingRatioChanged subscribes its handlers to
        /// this object's ValueChanged, so those handlers are notified through it.
        /// </summary>
        private readonly ISharedProperty<double> _autoResetRatio;

        private readonly Shared.SharedAction<IConfigId> _clearEnvelopeDataOnIdRequested;
        #endregion

        #region Public Events
        /// <summary>
        /// Add and remove forward to the shared action's delegate, so the handlers are stored in
        /// that object and not in this class.
        /// </summary>
        public event Action<IConfigId> ClearEnvelopeDataOnIdRequested
        {
            add
            {
                _clearEnvelopeDataOnIdRequested.Action += value;
            }
            remove
            {
                _clearEnvelopeDataOnIdRequested.Action -= value;
            }
        }

        public event Action<double> AutoSamplingRatioChanged
        {
            add
            {
                _autoResetRatio.ValueChanged += value;
            }
            remove
            {
                _autoResetRatio.ValueChanged -= value;
            }
        }

        #endregion
        #region Implementation of ICScanBaseEnvelopeConfiguration

        /// <summary>
        /// Zero and positive values are stored, and negative values are rejected: -0.1 throws
        /// ArgumentOutOfRangeException with no parameter name, while 0 or 1.5 is kept.
        /// </summary>
        public double AutoResetRatio
        {
            get
            {
                return _autoResetRatio.Value;
            }
            set
            {
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException();
                }

                _autoResetRatio.Value = value;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Each new instance gets its own shared objects, and clones made from it reuse them.
        /// </summary>
        protected CScanBaseEnvelopeConfiguration()
        {
            _autoResetRatio = new Shared.SharedProperty<double>();
            _clearEnvelopeDataOnIdRequested = new Shared.SharedAction<IConfigId>();
        }

        /// <summary>
        /// Packs the two uint ids into a ConfigurationId and does nothing else with them.
        /// </summary>
        public static IConfigId CreateConfigId(uint notStoppingAcquisition, uint stoppingAcquisition)
        {
            return new ConfigurationId(notStoppingAcquisition, stoppingAcquisition);
        }


        /// <summary>
        /// Passes the id to every handler registered through ClearEnvelopeDataOnIdRequested.
        /// </summary>
        public void ClearDataOnId(IConfigId configurationId)
        {
            _clearEnvelopeDataOnIdRequested?.Invoke(configurationId);
        }
        #endregion

        #region public abstract members

        public abstract ISerializableDescription GetDescription();
        public abstract void Validate();
        public abstract T Clone();

        #endregion

        #region Protected Methods
        /// <summary>
        /// Checks run in a fixed order: null or empty, then duplicate destinations, then each
        /// input's own Validate. With destinations 3, 5, 3, the group for 3 has two members, so the
        /// method throws before any input is validated.
        /// </summary>
        protected void ValidateInputs(IReadOnlyList<InputBase> inputs)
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

            foreach (InputBase input in inputs)
            {
                input.Validate();
            }
        }

        #endregion

        #region Nested Types

        /// <summary>
        /// Holds the part shared by envelope inputs. A new input has DestinationDataId 0 and
        /// Condition Minimum, the first enum member.
        /// </summary>
        public abstract class InputBase
        {
            public enum CompressionCondition
            {
                Minimum,
                Maximum,
            }
            public uint DestinationDataId { get; set; }

            public CompressionCondition Condition { get; set; }

            /// <summary>
            /// For example, this gives "Destination 7 ; Condition Maximum".
            /// </summary>
            public override string ToString()
            {
                return $"Destination {DestinationDataId} ; Condition {Condition}";
            }

            public abstract void Validate();
        }

        #endregion
    }
}
