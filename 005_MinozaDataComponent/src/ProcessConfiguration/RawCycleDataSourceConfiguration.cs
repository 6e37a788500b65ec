using System;
using System.Collections.Generic;
using System.Linq;
using WinUtil.Net.Serialization;
using HALServiceGatewayBridge;

namespace Minoza.DataComponent.ProcessConfiguration
{
    /// <summary>
    /// Data source from raw cycle data file configuration.
    /// </summary>
    public class RawCycleDataSourceConfiguration : DataSourceConfiguration, IDisposable
    {
        #region FileDataSourceImpl
        /// <summary>
        /// This inner source wraps the raw cycle source and is handed to the base class as its
        /// DataSource. It has no acquisition because the data comes from a file.
        /// </summary>
        private class FileDataSourceImpl : IDataSource, IDisposable
        {
            #region Properties
            /// <summary>
            /// no acquisition object since it works on file
            /// </summary>
            public IAcquisition Acquisition => null;
            /// <summary>
            /// raw cycle data source
            /// </summary>
            public IRawCycleDataSource RawCycleDataSource { get; set; }
            #endregion //Properties

            #region Constructors
            /// <summary>
            /// Constructor. Initialize data.
            /// </summary>
            /// <param name="rawCycleDataSource"></param>
            public FileDataSourceImpl(IRawCycleDataSource rawCycleDataSource)
            {
                RawCycleDataSource = rawCycleDataSource;
            }
            #endregion //Constructors

            #region Methods
            /// <summary>
            /// IDisposable implementation, disposes the raw cycle data source
            /// </summary>
            public void Dispose()
            {
                // The wrapped source is disposed here, so whoever sets RawCycleDataSource hands
                // over ownership of it.
                RawCycleDataSource?.Dispose();
                // Clearing the reference makes a second Dispose call a no-op.
                RawCycleDataSource = null;
            }
            /// <summary>
            /// serializable description method. 
            /// </summary>
            /// <returns></returns>
            public ISerializableDescription GetDescription()
            {
                var desName = $"RawCycleDataSourceConfiguration";
                //this is the impl internal class so don't bother with describing it.
                return new SerializableDescription(desName);
            }
            /// <summary>
            /// to string method - syntactic sugar to call GetDescription().
            /// </summary>
            /// <returns></returns>
            public override string ToString()
            {
                return GetDescription().ToString();
            }
            #endregion //Methods
        }
        #endregion

        #region Properties
        /// <summary>
        /// Raw Cycle Data Source which responsible for supplying raw cycle data updates
        /// </summary>
        public IRawCycleDataSource RawCycleDataSource
        {
            // This property forwards to the inner source. After Dispose, _dataSourceImpl is null
            // and any access here throws NullReferenceException.
            get { return _dataSourceImpl.RawCycleDataSource; }
            set { _dataSourceImpl.RawCycleDataSource = value; }
        }
        #endregion //Properties

        #region Members
        /// <summary>
        /// This is the same object stored in the base DataSource. Keeping the concrete type gives
        /// access to RawCycleDataSource and Dispose.
        /// </summary>
        private FileDataSourceImpl _dataSourceImpl;
        #endregion //Members

        #region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="dataSource"></param>
        public RawCycleDataSourceConfiguration(IRawCycleDataSource dataSource = null) 
            : base(null)
        {
            // The base is built with null and then given the inner source, so a null dataSource is
            // accepted here and only rejected by Validate.
            _dataSourceImpl = new FileDataSourceImpl(dataSource);
            DataSource = _dataSourceImpl;
        }
        #endregion //Constructors

        #region Methods
        /// <summary>
        /// Validate configurations parameters
        /// </summary>
        public override void Validate()
        {
            if (RawCycleDataSource == null)
                throw new ArgumentNullException(paramName: nameof(RawCycleDataSource));
        }
        /// <summary>
        /// to string method - syntactic sugar to call GetDescription().
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return GetDescription().ToString();
        }
        /// <summary>
        /// serializable description method. 
        /// </summary>
        /// <returns></returns>
        public override ISerializableDescription GetDescription()
        {
            var desName = $"{nameof(RawCycleDataSourceConfiguration)}";
            // The description nests the inner source's own description, which carries just a name.
            var subDescriptions = new List<ISerializableDescription>() {DataSource.GetDescription()};
            return new SerializableDescription(desName, null, subDescriptions);
        }
        /// <summary>
        /// IDisposable implementation. Disposes the data source
        /// </summary>
        public void Dispose()
        {
            // Disposing also disposes the raw cycle source; the base DataSource still holds the
            // disposed wrapper.
            _dataSourceImpl?.Dispose();
            _dataSourceImpl = null;
        }
        #endregion //Methods
    }
}
