/*
 * Runs an encoder calibration session. The constructor wraps the business encoders as model
 * encoders and builds one EncoderCalibration per encoder, keyed by business identifier. It then
 * forces the acquisition pipeline to produce every encoder reading and activates it.
 * DataThreadHandler copies each cycle's readings into a buffer guarded by _dataLock, then posts
 * MainThreadDataHandler to the dispatcher, which pushes the latest positions into each
 * EncoderCalibration. Setting the buffer to null makes both handlers drop data; this happens while
 * encoders are reset and when leaving. Leave may run only once, and it undoes the pipeline setup.
 */
using BaseUtil.Net.Collections;
using BaseUtil.Net.Disposable;
using BaseUtil.Net.Extensions;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value;
using Minoza.BusinessCore.Calibration;
using Minoza.BusinessCore.Data;
using Minoza.BusinessCore.Mechanical;
using static Minoza.BusinessCore.Pipeline.DataConfiguration;
using Minoza.Model.Tool;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Threading;

namespace Minoza.Model.Inspection.Encoder
{
    internal sealed class EncodersCalibration : Calibration.IEncodersCalibration, ILeavable
    {
        /// <summary>
        /// The most recent position and raw position of one encoder. The data thread writes these
        /// under the lock, and the UI thread reads them.
        /// </summary>
        internal class CalibrationEncoderData
        {
            public double Position { get; set; }

            public int RawPosition { get; set; }
        }

        private readonly IEncoding _encoding;
        /// <summary>
        /// Model view of the business encoders. It is disposed on Leave, and any change to its
        /// collection throws.
        /// </summary>
        private readonly SynchronizedObservableReadOnlyDictionary<Model.Inspection.Encoder.EncoderIdentifier, Model.Inspection.Encoder.IEncoder, BusinessCore.Mechanical.EncoderIdentifier, BusinessCore.Mechanical.IEncoder> _encoders;
        private readonly IReadOnlyDictionary<BusinessCore.Mechanical.EncoderIdentifier, Model.Inspection.Encoder.EncoderCalibration> _encoderCalibrationsMap;
        /// <summary>
        /// Guards every read, write and replacement of _encoderCalibrationDatas, because the data
        /// thread and the UI thread both touch it.
        /// </summary>
        private readonly object _dataLock;
        private readonly DisposableComposite _disposables;
        private readonly Dispatcher _mainThreadDispatcher;
        private readonly EncoderIdentifierConverter _identifierConverter;
        private readonly Layout.Configuration.IBusinessPipelineConfigurator _businessPipelineConfigurator;

        /// <summary>
        /// Null while encoders are being reset and after Leave. Both handlers check for null and
        /// skip their work.
        /// </summary>
        private Dictionary<BusinessCore.Mechanical.EncoderIdentifier, CalibrationEncoderData> _encoderCalibrationDatas;

        private IReadOnlyList<Model.Inspection.Encoder.Calibration.IEncoderCalibration> _encoderCalibrations;
        public IReadOnlyList<Model.Inspection.Encoder.Calibration.IEncoderCalibration> EncoderCalibrations => _encoderCalibrations;

        internal bool CanLeave { get; private set; }

        public event LeavedEventHandler Leaved;

        public EncodersCalibration(IEncoding encoding, Layout.Configuration.IBusinessPipelineConfigurator businessPipelineConfigurator, IObservableValue<BaseUtil.Net.Unit.UnitType> systemDistanceUnitType, IObservableValue<BaseUtil.Net.Unit.UnitType> systemStepPerDistanceUnitType)
        {
            // Only encoding is checked for null; every other argument is used as given.
            encoding.ThrowIfNull(nameof(encoding));
            _encoding = encoding;

            _businessPipelineConfigurator = businessPipelineConfigurator;

            _dataLock = new object();

            _disposables = new DisposableComposite();
            _identifierConverter = new EncoderIdentifierConverter();

            // Captured on the constructing thread, before the pipeline is activated, so the instance
            // must be built on the UI thread for the data-thread handler to marshal readings there.
            _mainThreadDispatcher = Dispatcher.CurrentDispatcher;

            var businessEncoders = _encoding.Encoders;
            _encoders = CreateModelEncoders(businessEncoders);
            // Built after _encoders, because each calibration pairs a model encoder with its
            // business encoder.
            _encoderCalibrationsMap = CreateEncoderCalibrations(systemDistanceUnitType, systemStepPerDistanceUnitType);
            _encoderCalibrations = _encoderCalibrationsMap.Values.ToList();

            // The pipeline is activated before the buffer exists, so any reading that arrives in
            // that gap meets the null check in DataThreadHandler and is dropped.
            ConfigurePipeline();
            _encoderCalibrationDatas = CreateEncoderCalibrationData(businessEncoders);
            AddDisposablesToComposite();

            CanLeave = true;
        }

        #region ILeavable

        /// <summary>
        /// 离开此状态, 恢复链路配置等信息, 并释放内部Model资源
        /// </summary>
        public void LeaveCalibrationState()
        {
            // Delegates to Leave, so a second call throws InvalidOperationException.
            this.Leave();
        }

        #endregion ILeavable

        #region EncodersCalibration

        public void ResetAllEncoders()
        {
            // The buffer is nulled before the business reset, so readings arriving during the
            // reset are discarded instead of being mixed with positions from before the reset.
            FreeEncoderPositions();

            _encoding.ResetAllEncoders();

            CreateEncoderPositions();
        }

        void CreateEncoderPositions()
        {
            lock (_dataLock)
            {
                // The buffer is rebuilt with zeroed entries, one for each current business encoder
                // key.
                _encoderCalibrationDatas = CreateEncoderCalibrationData(_encoding.Encoders);
            }
        }

        public void Cancel()
        {
            // Only the settings are restored; the session stays open and the pipeline stays
            // configured.
            foreach (var encoderCalibration in _encoderCalibrationsMap.Values)
                encoderCalibration.RestoreOriginalSettings();
        }

        public void Leave()
        {
            EnsureCanLeave();

            // All teardown runs inside one pipeline configuration scope. The buffer is freed
            // first, so handlers that are still running or queued find null and exit before the
            // pipeline is cleared.
            using (_businessPipelineConfigurator.GetPipelineConfigurationScope())
            {
                FreeEncoderPositions();
                ClearPipelineConfiguration();

                Unsubscribe();
                _disposables.Dispose();
                // From here on, EncoderCalibrations returns null.
                _encoderCalibrations = null;

                CanLeave = false;
                Leaved?.Invoke();
            }
        }

        internal IReadOnlyDictionary<BusinessCore.Mechanical.EncoderIdentifier, CalibrationEncoderData> GetLastEncoderDataCopy()
        {
            lock (_dataLock)
            {
                var copy = new Dictionary<BusinessCore.Mechanical.EncoderIdentifier, CalibrationEncoderData>();
                foreach (var item in _encoderCalibrationDatas)
                {
                    // Only the dictionary is copied. Each CalibrationEncoderData is the live
                    // object, so the data thread keeps writing into it until the buffer is
                    // replaced.
                    copy.Add(item.Key, item.Value);
                }
                return copy;
            }
        }

        #endregion EncodersCalibration

        SynchronizedObservableReadOnlyDictionary<Model.Inspection.Encoder.EncoderIdentifier, Model.Inspection.Encoder.IEncoder, BusinessCore.Mechanical.EncoderIdentifier, BusinessCore.Mechanical.IEncoder> CreateModelEncoders(IObservableReadOnlyDictionary<BusinessCore.Mechanical.EncoderIdentifier, BusinessCore.Mechanical.IEncoder> businessEncoders)
        {
            var result = new SynchronizedObservableReadOnlyDictionary<Model.Inspection.Encoder.EncoderIdentifier, Model.Inspection.Encoder.IEncoder, BusinessCore.Mechanical.EncoderIdentifier, BusinessCore.Mechanical.IEncoder>(businessEncoders, _identifierConverter, new EncoderConverter(), true);

            result.CollectionChanged += OnBusinessEncoderCollectionChanged;

            return result;
        }

        /// <summary>
        /// Adding or removing a business encoder during calibration makes the collection event
        /// throw NotSupportedException. The calibration map and buffer are never rebuilt for such a
        /// change.
        /// </summary>
        private static void OnBusinessEncoderCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            throw new NotSupportedException("Model assumes encoder list does never changes during encoder calibration.");
        }

        IReadOnlyDictionary<BusinessCore.Mechanical.EncoderIdentifier, EncoderCalibration> CreateEncoderCalibrations(IObservableValue<BaseUtil.Net.Unit.UnitType> systemDistanceUnitType, IObservableValue<BaseUtil.Net.Unit.UnitType> systemStepPerDistanceUnitType)
        {
            var result = new Dictionary<BusinessCore.Mechanical.EncoderIdentifier, EncoderCalibration>(_encoders.Count);

            foreach (var modelEncoder in _encoders.Values)
            {
                // The shared converter subtracts one from the model number to find the matching
                // business encoder, for example model 2 becomes business 1.
                var businessIdentifier = _identifierConverter.Convert(modelEncoder.Identifier);

                var businessEncoder = _encoding.Encoders[businessIdentifier];
                var calibrationEncoder = new EncoderCalibration(modelEncoder, businessEncoder, systemDistanceUnitType, systemStepPerDistanceUnitType);

                result.Add(businessIdentifier, calibrationEncoder);
            }

            return result;
        }

        private void ConfigurePipeline()
        {
            // 配置采集管线
            _businessPipelineConfigurator.ForceProduceAllEncoderReadings = true;
            // DataThreadHandler is called on the pipeline's data thread, not on the UI thread.
            _businessPipelineConfigurator.RegisterEncoderDataHandler(DataThreadHandler);
            _businessPipelineConfigurator.ApplyConfiguration();
            _businessPipelineConfigurator.ActivatePipeline();
        }

        private void ClearPipelineConfiguration()
        {
            // Reverses the flag set in ConfigurePipeline before the rest of the configuration is
            // cleared.
            _businessPipelineConfigurator.ForceProduceAllEncoderReadings = false;
            _businessPipelineConfigurator.ClearConfiguration();
        }

        private void AddDisposablesToComposite()
        {
            _disposables.Add(_encoders);
        }

        private void EnsureCanLeave()
        {
            if (CanLeave)
                return;

            throw new InvalidOperationException("Cannot leave a leaved calibration.");
        }

        private void Unsubscribe()
        {
            _encoders.CollectionChanged -= OnBusinessEncoderCollectionChanged;
        }

        private void DataThreadHandler(IBusinessCycleData data)
        {
            lock (_dataLock)
            {
                if (_encoderCalibrationDatas == null)
                    return;

                Copy(data.EncoderReadings);
            }

            // The callback is posted outside the lock, so the data thread never waits on the UI
            // thread. When several callbacks are queued, each one publishes whatever values are
            // latest at the time it runs.
            _mainThreadDispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(MainThreadDataHandler));
        }

        private void Copy(IReadOnlyDictionary<BusinessCore.Mechanical.EncoderIdentifier, IEncoderData> encoderReadings)
        {
            foreach (var encoderKeyValuePair in encoderReadings)
            {
                var encoderIdentifier = encoderKeyValuePair.Key;

                // Readings for identifiers missing from the buffer are ignored.
                if (_encoderCalibrationDatas.TryGetValue(encoderIdentifier, out var encoderCalibrationData))
                {
                    var reading = encoderKeyValuePair.Value;
                    encoderCalibrationData.Position = reading.Value;
                    encoderCalibrationData.RawPosition = reading.RawEncoderPosition;
                }
            }
        }

        private void MainThreadDataHandler()
        {
            lock (_dataLock)
            {
                if (_encoderCalibrationDatas == null)
                    return;

                foreach (var encoderKeyValuePair in _encoderCalibrationsMap)
                {
                    var encoderIdentifier = encoderKeyValuePair.Key;
                    // The indexer finds each key because the map and the buffer are both built
                    // from the business encoder keys, and the encoder set cannot change during
                    // calibration.
                    var encoderCalibrationData = _encoderCalibrationDatas[encoderIdentifier];
                    encoderKeyValuePair.Value.SetBusinessEncoderData(encoderCalibrationData.Position, encoderCalibrationData.RawPosition);
                }
            }
        }

        private void FreeEncoderPositions()
        {
            lock (_dataLock)
            {
                _encoderCalibrationDatas = null;
            }
        }

        private static Dictionary<BusinessCore.Mechanical.EncoderIdentifier, CalibrationEncoderData> CreateEncoderCalibrationData(IReadOnlyDictionary<BusinessCore.Mechanical.EncoderIdentifier, BusinessCore.Mechanical.IEncoder> businessEncoders)
        {
            // Each entry starts at position 0 and raw position 0 until the first reading arrives.
            return businessEncoders.Keys.ToDictionary(key => key, key => new CalibrationEncoderData());
        }
    }
}
