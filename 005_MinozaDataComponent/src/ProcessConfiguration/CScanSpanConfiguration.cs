/*
 * Configures span measurements, where each input pairs two gates, each given by an id and an event
 * type, and writes to a destination id. The configuration also carries a swappable id collection.
 * There are three ways to build it: from a factory, from an existing collection, or with an empty
 * collection. Validation rejects a null or empty list, duplicate destination ids, and any input
 * whose two gates have the same id. Clone runs only on the owner thread. The description lists
 * each input and then the id collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WinUtil.Net.Threading;

namespace Minoza.DataComponent.ProcessConfiguration
{
    public class CScanSpanConfiguration : IConfiguration<CScanSpanConfiguration>
    {
        #region Private Members
        /// <summary>
        /// Clone checks this watcher before copying.
        /// </summary>
        private readonly  ThreadIdWatcher _watcher;
        /// <summary>
        /// Starts empty, so Validate throws on a new instance until inputs are set.
        /// </summary>
        private  List<Input> _inputs;

        #endregion

        #region Implementation of ICScanSpanConfiguration

        /// <summary>
        /// All data are computed and their (gateData) dataIds are not stored in collections.
        /// </summary>
        public List<Input> Inputs
        {
            get
            {
                return _inputs;
            }

            // The list is validated before it replaces the current one, so a failed assignment
            // keeps the old inputs.
            set
            {
                ValidateInputs(value);
                _inputs = value;
            }
        }

        /// <summary>
        /// Assigned only by the constructors and shared by reference with clones.
        /// </summary>
        public ISwappableIdCollection IDs { get; }


        #endregion

        #region Public Methods

        /// <summary>
        /// Delegates to the collection constructor. A null factory passes null along, so IDs is
        /// then null.
        /// </summary>
        public CScanSpanConfiguration(IdCollectionFactory ids) : this(ids?.CreateSwappableIdCollection())
        {
        }

        /// <summary>
        /// Starts with an empty id collection rather than null.
        /// </summary>
        public CScanSpanConfiguration()
        {
            _watcher = new ThreadIdWatcher();
            _inputs = new List<Input>();
            IDs = new SwappableIdCollection(new uint[] { } );
        }

        public CScanSpanConfiguration(ISwappableIdCollection ids)
        {
            _watcher = new ThreadIdWatcher();
            _inputs = new List<Input>();
            IDs = ids;
        }

        #endregion

        #region Implementation of ICloneable<ICScanSpanConfiguration>

        /// <summary>
        /// Input is a struct, so copying the list copies every input value, and the clone's inputs
        /// are independent. IDs and the watcher are still shared by reference.
        /// </summary>
        public CScanSpanConfiguration Clone()
        {
            ValidateThread();
            CScanSpanConfiguration config = MemberwiseClone() as CScanSpanConfiguration;
            config._inputs = new List<Input>(_inputs);
            return config;
        }
        #endregion

        #region Implementation of IConfiguration

        /// <summary>
        /// The collection initializer appends the IDs description after the inputs, so two inputs
        /// give three children, with IDs last.
        /// </summary>
        public ISerializableDescription GetDescription()
        {
            const string name = "CScanSpanConfiguration";
            var descriptions = new List<ISerializableDescription>(Inputs.Select(input => input.GetDescription()))
            {
                IDs.GetDescription()
            };

            return new SerializableDescription(name, null, descriptions);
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
        /// <summary>
        /// Groups by DestinationId: destinations 4, 4 throw, while 4, 6 go on to the per-input gate
        /// check.
        /// </summary>
        private void ValidateInputs(IReadOnlyList<Input> inputs)
        {
            if (inputs == null || inputs.Count == 0)
            {
                throw new ArgumentException("Inputs is null or empty.");
            }

            bool multipleInputHaveSameDestinationId = inputs.GroupBy(input => input.DestinationId).Any(group => group.Count() > 1);

            if (multipleInputHaveSameDestinationId)
            {
                throw new ArgumentException("Multiple input use the same destination ID.");
            }

            foreach (Input input in inputs)
            {
                ValidateInput(input);
            }

        }

        /// <summary>
        /// Only the gate ids are compared, and event types are ignored. Gate 1 with Crossing
        /// against gate 1 with Peak still throws, while gates 1 and 2 pass.
        /// </summary>
        private void ValidateInput(Input input)
        {
            if(input.First.GateId == input.Second.GateId)
            {
                throw new ArgumentException("First and second gate ID must be different.");
            }
        }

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
        /// <summary>
        /// Gate is a struct, so assigning it copies its id and event type.
        /// </summary>
        public struct Gate : IDescriptable
        {
            public ushort GateId { get; set; }
            public GateEventType EventType { get; set; }

            #region Overrides

            public override string ToString()
            {
                return GetDescription().ToString();
            }

            #endregion

            public ISerializableDescription GetDescription()
            {
                const string name = "Gate";
                var attributes = new Dictionary<string, IReadOnlyCollection<string>>()
                {
                    { nameof(GateId), new[] { $"{GateId}" } },
                    { nameof(EventType), new[] { $"{EventType:F}" } },
                };

                return new SerializableDescription(name, attributes);
            }
        }

        /// <summary>
        /// Input is a mutable struct, so a list element cannot be changed in place:
        /// Inputs[0].DestinationId = 5 does not compile. To change one, read the element, modify
        /// the copy, and store it back.
        /// </summary>
        public struct Input : IDescriptable
        {
            /// <summary>
            /// If you want center/span or time of flight, your First and second gates are crossing gates.
            /// </summary>
            public Gate First;
            public Gate Second;

            public  uint DestinationId { get; set; }
            #region Overrides

            public override string ToString()
            {
                // Each gate is rendered through its own description.
                return $"(First {First} ; Second {Second} ; Destination id {DestinationId})";
            }


            /// <summary>
            /// The destination is stored under the key DestinationIdGate rather than the property's
            /// name. Each gate's node is wrapped in a parent node named First or Second.
            /// </summary>
            public ISerializableDescription GetDescription()
            {
                const string name = "Input";
                var attributes = new Dictionary<string, IReadOnlyCollection<string>>()
                {
                    { "DestinationIdGate", new[] { $"{DestinationId}" } }
                };
                var sub = new[]
                {
                    new SerializableDescription("First", null, new[] { First.GetDescription() }),
                    new SerializableDescription("Second", null, new[] { Second.GetDescription() })
                };
                return new SerializableDescription(name, attributes, sub);
            }
            #endregion
        }
        #endregion
    }
}
