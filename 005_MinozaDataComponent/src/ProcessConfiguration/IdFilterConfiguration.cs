using System;
using System.Linq;
using WinUtil.Net.Serialization;
using WinUtil.Net.Threading;

namespace Minoza.DataComponent.ProcessConfiguration
{
    /// <summary>
    /// Id filter configuration that creates a list directly from user, highest cScan, thinnest cScan or thinnest span
    /// </summary>
    public class IdFilterConfiguration : IConfiguration<IdFilterConfiguration>
    {
        /// <summary>
        /// Converts a source data id to a destination data id
        /// </summary>
        /// <param name="sourceId">source data id</param>
        /// <returns>destination data id</returns>
        public delegate uint DataIdConverterHandler(uint sourceId);
        /// <summary>
        /// Filter  Type:
        /// User,
        /// Highest cScan,
        /// Thinnest Span,
        /// Thinnest cScan,
        /// Thinnest Span cScan
        /// </summary>
        public enum DataSourceType
        {
            /// <summary>
            /// it's the default selection. if the data source type is normal, the Id list MUST not empty and
            /// all its described sources MUST exist
            /// </summary>
            Normal,
            /// <summary>
            /// The highest cScan amplitude. User MUST not give any id in its list
            /// </summary>
            Highest,
            /// <summary>
            /// The thinnest cScan and Span is selected only if IsThinnestSourceTypeWithSpan equals true.
            /// Otherwise, only cScan position located thinnest gates are selected
            /// </summary>
            Thinnest
        }
        /// <summary>
        /// The watcher records the creating thread; Clone refuses to run on any other thread.
        /// </summary>
        private readonly ThreadIdWatcher _watcher;
        /// <summary>
        /// Gate id
        /// </summary>
        public ushort GateId { get; private set; }
        /// <summary>
        /// The type of the events to be used in the gate
        /// </summary>
        public GateEventType GateEventType { get; private set; }
        /// <summary>
        /// The type of data the filter will use to find the indexes
        /// </summary>
        public DataSourceType DataSource { get; private set; }
        /// <summary>
        /// The list of Ids to be filtered, Must not be null.
        /// </summary>
        public ISwappableIdCollection IDs { get; private set; }
        /// <summary>
        /// with thinnest source param, there is three different things:
        /// this value = true and thinnest span value , available now
        /// this value = false and thinnest span value , available now
        /// this value = false and thinnest value       , unavailable now
        /// </summary>
        public bool IsThinnestSourceTypeWithSpan { get; private set; }
        /// <summary>
        /// SourceId relates to the span. MUST be set if IsThinnestSourceTypeWithSpan == true
        /// </summary>
        public uint SpanSourceId { get; private set; }
        /// <summary>
        /// DataIdConverter transfer input data id from both given source list and in its internal coming data,
        /// to the output data id list. Each input index number will place in the same index in the
        /// output list, but with a different id.
        /// if it's null, input list and output one is the same. both source list and internal data id still differ
        /// </summary>
        public DataIdConverterHandler DataIdConverter { get; set; }
        /// <summary>
        /// User defined filter:
        /// Creates a configuration that passes directly the given IDs as is, in the specified order, to the the filter.
        /// </summary>
        /// <param name="ids">The id collection</param>
        /// <returns></returns>
        public static IdFilterConfiguration CreateUserDefinedFilter(IdCollectionFactory ids)
        {
            // A null factory produces a null collection, and the overload below then rejects it.
            return CreateUserDefinedFilter(ids?.CreateSwappableIdCollection());
        }
        /// <summary>
        /// User defined filter:
        /// Creates a configuration that passes directly the given IDs as is, in the specified order, to the the filter.
        /// </summary>
        /// <param name="ids">The id collection</param>
        /// <returns></returns>
        public static IdFilterConfiguration CreateUserDefinedFilter(ISwappableIdCollection ids)
        {
            // Null is reported as ArgumentOutOfRangeException here, unlike the constructor, which
            // throws ArgumentNullException.
            if (ids == null)
                throw new ArgumentOutOfRangeException("ids");

            // An object initializer goes through the parameterless constructor, so DataIdConverter
            // starts as the identity function. Validate then rejects an empty collection.
            var result = new IdFilterConfiguration
            {
                IDs = ids,
                DataSource = DataSourceType.Normal,
                IsThinnestSourceTypeWithSpan = false,
            };
            result.Validate();
            return result;
        }
        #region Highest
        /// <summary>
        /// Highest CScan Id filter: 
        /// Calculates highest CScan amplitude id from only one gate.
        /// </summary>
        /// <param name="gateId">The gate Id</param>
        /// <param name="gateEventType">The Event type of the gate. Event SampleBegin, Peak or End</param>
        /// <returns></returns>
        public static IdFilterConfiguration CreateHighestCScanAmplitudeFilter(ushort gateId, GateEventType gateEventType)
        {
            // No IDs are set, because Validate requires IDs to be null for the Highest type.
            var result = new IdFilterConfiguration
            {
                DataSource = DataSourceType.Highest,
                IsThinnestSourceTypeWithSpan = false,
                GateId = gateId,
                GateEventType = gateEventType
            };
            result.Validate();
            return result;
        }
        #endregion Highest
        #region Thinnest
        /// <summary>
        /// Thinnest CScan Span Id filter: 
        /// Calculates id using thinnest span and highest CScan amplitudes.
        /// </summary>
        /// <param name="spanSourceId">span id to be compared with source in order to find thinnest location</param>
        /// <param name="ids">The id collection to be filtered</param>
        /// <returns>new configuration object</returns>
        public static IdFilterConfiguration CreateThinnestCScanSpanFilter(uint spanSourceId, IdCollectionFactory ids)
        {
            return CreateThinnestCScanSpanFilter(spanSourceId, ids?.CreateSwappableIdCollection());
        }
        /// <summary>
        /// Thinnest CScan Span Id filter: 
        /// Calculates id using thinnest span and highest CScan amplitudes.
        /// </summary>
        /// <param name="spanSourceId">span id to be compared with source in order to find thinnest location</param>
        /// <param name="ids">The id collection to be filtered</param>
        /// <returns>new instance of this class</returns>
        public static IdFilterConfiguration CreateThinnestCScanSpanFilter(uint spanSourceId, ISwappableIdCollection ids)
        {
            if (ids == null)
                throw new ArgumentOutOfRangeException("ids");

            // The span variant leaves GateId at 0 and GateEventType at Crossing.
            var result = new IdFilterConfiguration
            {
                DataSource = DataSourceType.Thinnest,
                IsThinnestSourceTypeWithSpan = true,
                SpanSourceId = spanSourceId,
                IDs = ids
            };
            result.Validate();
            return result;
        }

        /// <summary>
        /// Thinnest CScan Id filter: 
        /// Calculates the CScan position id from only one gate.
        /// </summary>
        /// <param name="gateId">The gate Id</param>
        /// <param name="gateEventType">The Event Type of the gate. SampleBegin, Peak or End of the gate</param>
        /// <param name="ids">The id collection</param>
        /// <returns></returns>
        public static IdFilterConfiguration CreateThinnestCScanPositionFilter(ushort gateId, GateEventType gateEventType, IdCollectionFactory ids)
        {
            return CreateThinnestCScanPositionFilter(gateId, gateEventType, ids?.CreateSwappableIdCollection());
        }



        /// <summary>
        /// Thinnest CScan Id filter: 
        /// Calculates the CScan position id from only one gate.
        /// </summary>
        /// <param name="gateId">The gate Id</param>
        /// <param name="gateEventType">The Event Type of the gate. SampleBegin, Peak or End of the gate</param>
        /// <param name="ids">The id collection</param>
        /// <returns></returns>
        public static IdFilterConfiguration CreateThinnestCScanPositionFilter(ushort gateId, GateEventType gateEventType, ISwappableIdCollection ids)
        {
            if (ids == null)
                throw new ArgumentOutOfRangeException("ids");

            // The position variant leaves SpanSourceId at 0.
            var result = new IdFilterConfiguration
            {
                DataSource = DataSourceType.Thinnest,
                IsThinnestSourceTypeWithSpan = false,
                GateId = gateId,
                GateEventType = gateEventType,
                IDs = ids,
            };
            result.Validate();
            return result;
        }
        #endregion Thinnest
        /// <summary>
        /// Constructor
        /// </summary>
        public IdFilterConfiguration()
        {
            _watcher = new ThreadIdWatcher();
            // The identity converter keeps destination ids equal to source ids until a caller sets
            // another one. Validate rejects null.
            DataIdConverter = id => id;
            DataSource = DataSourceType.Normal;
            GateEventType = GateEventType.Crossing;
        }
        /// <summary>
        /// Constructor for user defined filter
        /// </summary>
        public IdFilterConfiguration(IdCollectionFactory idFactory)
            : this(idFactory?.CreateSwappableIdCollection())
        {
        }
        /// <summary>
        /// Constructor for user defined filter
        /// </summary>
        /// <param name="ids">id list</param>
        public IdFilterConfiguration(ISwappableIdCollection ids)
        {
            _watcher = new ThreadIdWatcher();

            if (ids == null)
            {
                throw new ArgumentNullException(paramName: nameof(ids));
            }
            // This constructor rejects an empty list up front, while the factories rely on
            // Validate to catch it.
            if (ids.Count == 0)
            {
                throw new ArgumentOutOfRangeException(paramName: nameof(ids));
            }

            IDs = ids;
            DataIdConverter = id => id;
            DataSource = DataSourceType.Normal;
            GateEventType = GateEventType.Crossing;
        }
        /// <summary>
        /// Clone the configuration
        /// </summary>
        /// <returns></returns>
        public IdFilterConfiguration Clone()
        {
            ValidateThread();
            var result = MemberwiseClone() as IdFilterConfiguration;
            // Delegate.Clone makes a shallow copy, and the copy still calls the same target. The
            // IDs collection stays shared with the original.
            result.DataIdConverter = DataIdConverter.Clone() as DataIdConverterHandler;
            return result;
        }
        /// <summary>
        /// Serializes the configuration
        /// </summary>
        /// <returns></returns>
        public ISerializableDescription GetDescription()
        {
            const string desName = "IdFilterConfiguration";
            var properties = new[] 
            {
                new SerializableProperty("GateId", GateId),
                new SerializableProperty("GateEventType", GateEventType),
                new SerializableProperty("DataSource", DataSource),
                new SerializableProperty("IsThinnestSourceTypeWithSpan", IsThinnestSourceTypeWithSpan),
                new SerializableProperty("SpanSourceId", SpanSourceId),
            }.ToDictionary(v => v.Key, v => v.Value);
            // A Highest filter has null IDs, so both entries become empty arrays.
            properties.Add("IDs", IDs == null ? new string[0] : IDs?.ReadOnlySnapshot().Select(id => $"{id}").ToArray());
            // Each id is shown after conversion, in the same order as IDs, so the two arrays line
            // up by index.
            properties.Add("DataIdConverter", IDs == null ? new string[0] : IDs?.ReadOnlySnapshot().Select(id => $"{DataIdConverter(id)}").ToArray());
            return new SerializableDescription(desName, properties);
        }
        /// <summary>
        /// Checks the validity of this configuration
        /// </summary>
        /// <exception cref="NullReferenceException">If Ids is null or DataIdConverter is null</exception>
        /// <exception cref="ArgumentException">If Ids is empty</exception>
        public void Validate()
        {
            if (DataSource == DataSourceType.Normal)
            {
                if (IDs == null)
                {
                    throw new NullReferenceException("Id filter configuration contains no id to filter.");
                }

                if (IDs.Count <= 0)
                {
                    throw new ArgumentException("Id filter configuration contains no id to filter.");
                }
            }
            else if (DataSource == DataSourceType.Highest)
            {
                // Highest must not carry ids, so an id collection that has been set counts as an
                // error here.
                if (IDs != null)
                {
                    throw new NullReferenceException("Highest CScan Amplitude do not use source id to filter.");
                }
            }
            else if (DataSource == DataSourceType.Thinnest)
            {
                if (IDs == null)
                {
                    throw new NullReferenceException("Id filter configuration contains no id to filter.");
                }

                if (IDs.Count <= 0)
                {
                    throw new ArgumentException("Id filter configuration contains no id to filter.");
                }
            }
            else
            {
                // This branch is only reached with a DataSource value outside the three enum
                // members.
                throw new System.ComponentModel.InvalidEnumArgumentException("DataSource");
            }
            // This check runs for every type, because GetDescription calls the converter for each
            // id.
            if (DataIdConverter == null)
                throw new NullReferenceException("DataIdConverter");
        }
        /// <inheritdoc />
        public override string ToString()
        {
            return GetDescription().ToString();
        }

        /// <summary></summary>
        /// <exception cref="InvalidOperationException">If the caller thread isn't the thread that created the configuration or the last caller</exception>
        private void ValidateThread()
        {
            if (!_watcher.IsOwnedByCurrentThread(nameof(ValidateThread)))
                throw new InvalidOperationException("Caller thread must be the owner thread");
        }
    }
}
