using System;
using System.Threading;
using Minoza.BusinessCore;
using Minoza.BusinessCore.Data;
using Minoza.BusinessCore.Pipeline;
using Minoza.Model.Data;
using Minoza.Model.Layout.Configuration;
using Minoza.Model.Reading;
using CScanData = Minoza.Model.UltrasoundTechnology.CScanData;

namespace Minoza.Model.UltrasoundTechnology.Calibration
{
    /// <summary>
    /// Receives the cycles of the calibration pipeline and keeps what the calibrations read: the
    /// last C-scan readings, the last copy of each envelope and the last gate synchronization.
    /// One instance lives while the calibration state is active.
    /// </summary>
    internal sealed class CalibrationAcquisitionController : ICalibrationAcquisitionController, IDisposable
    {
        /// <summary>
        /// How long WaitForSecondEnvelopeData waits for a new second envelope before giving up.
        /// </summary>
        private static readonly TimeSpan SecondEnvelopeTimeout = TimeSpan.FromSeconds(10);

        private readonly CScanReadingsDataCollection _cScanReadings = new CScanReadingsDataCollection();
        private readonly ManualResetEventSlim _secondEnvelopeReceived = new ManualResetEventSlim(false);

        private IGroupDataAccessor _cScanGroupDataAccessor;
        private IGroupDataAccessor _gateSynchronizationGroupDataAccessor;
        private IGroupDataAccessor _firstEnvelopeGroupDataAccessor;
        private IGroupDataAccessor _secondEnvelopeGroupDataAccessor;

        private BusinessCScanDataCollectionByContext _firstEnvelope;
        private BusinessCScanDataCollectionByContext _secondEnvelope;
        private IGateSynchronization _gateSynchronization;
        private IPhasedArrayConventionalContextGroup _contextGroup;
        private bool _isDisposed;

        public event Action NewCScanDataAvailable;

        public object DataLock { get; } = new object();

        public void SetCScanGroupDataAccessor(IGroupDataAccessor groupDataAccessor)
        {
            lock (DataLock)
            {
                _cScanGroupDataAccessor = groupDataAccessor ?? throw new ArgumentNullException(nameof(groupDataAccessor));
                _cScanReadings.Clear();
            }
        }

        public void SetGateSynchronizationGroupDataAccessor(IGroupDataAccessor groupDataAccessor)
        {
            lock (DataLock)
            {
                _gateSynchronizationGroupDataAccessor = groupDataAccessor ?? throw new ArgumentNullException(nameof(groupDataAccessor));
                _gateSynchronization = null;
            }
        }

        public void SetFirstEnvelopeGroupDataAccessor(IGroupDataAccessor groupDataAccessor)
        {
            lock (DataLock)
            {
                _firstEnvelopeGroupDataAccessor = groupDataAccessor ?? throw new ArgumentNullException(nameof(groupDataAccessor));
                _firstEnvelope = null;
            }
        }

        public void SetSecondEnvelopeGroupDataAccessor(IGroupDataAccessor groupDataAccessor)
        {
            lock (DataLock)
            {
                _secondEnvelopeGroupDataAccessor = groupDataAccessor ?? throw new ArgumentNullException(nameof(groupDataAccessor));
                _secondEnvelope = null;
                _secondEnvelopeReceived.Reset();
            }
        }

        /// <summary>
        /// Handler registered on every calibration configurator. A cycle can hold the data of
        /// several configurators; each part is picked by the group data id of its accessor.
        /// </summary>
        public void WriteData(IBusinessCycleData cycleData)
        {
            if (cycleData == null)
            {
                return;
            }

            bool hasNewCScan = false;
            bool hasNewSecondEnvelope = false;

            lock (DataLock)
            {
                if (_isDisposed)
                {
                    return;
                }

                var cScans = FindCScans(cycleData, _cScanGroupDataAccessor);
                if (cScans != null)
                {
                    foreach (var dataId in cScans.Keys)
                    {
                        var sample = cScans[dataId];
                        // A no-data entry removes the stored reading, as the acquisition controller does.
                        if (sample.IsNoData)
                        {
                            _cScanReadings.Remove(dataId);
                        }
                        else
                        {
                            _cScanReadings.Add(dataId, CScanData.Create(sample));
                        }
                    }

                    hasNewCScan = true;
                }

                // The pipeline overwrites its envelope collections in place on each cycle, so a
                // copy is kept rather than the reference.
                var firstEnvelope = FindEnvelope(cycleData, _firstEnvelopeGroupDataAccessor);
                if (firstEnvelope != null)
                {
                    _firstEnvelope = Copy(firstEnvelope);
                }

                var secondEnvelope = FindEnvelope(cycleData, _secondEnvelopeGroupDataAccessor);
                if (secondEnvelope != null)
                {
                    _secondEnvelope = Copy(secondEnvelope);
                    hasNewSecondEnvelope = true;
                }

                if (cycleData.GateSynchronization != null && IsInitialized(_gateSynchronizationGroupDataAccessor))
                {
                    _gateSynchronization = cycleData.GateSynchronization;
                }
            }

            if (hasNewSecondEnvelope)
            {
                _secondEnvelopeReceived.Set();
            }

            // Raised outside the lock so handlers can read through GetCScanSample.
            if (hasNewCScan)
            {
                NewCScanDataAvailable?.Invoke();
            }
        }

        public CScanData GetCScanSample(CScanDataIdentifier dataId)
        {
            lock (DataLock)
            {
                return _cScanReadings.GetCScanSample(dataId);
            }
        }

        /// <summary>
        /// Returns 0 until a gate synchronization has been received.
        /// </summary>
        public float GetAbsoluteICrossingPosition()
        {
            lock (DataLock)
            {
                return _gateSynchronization?.AbsoluteICrossingPosition ?? 0f;
            }
        }

        /// <summary>
        /// Returns 0 until a gate synchronization has been received.
        /// </summary>
        public float GetAbsoluteICrossingPositionInSeconds()
        {
            lock (DataLock)
            {
                return _gateSynchronization?.AbsoluteICrossingPositionInSeconds ?? 0f;
            }
        }

        /// <summary>
        /// Returns a copy of the last first envelope, keyed by context id; empty before any envelope.
        /// </summary>
        public ICScanDataCollectionByContext GrabEnvelope()
        {
            lock (DataLock)
            {
                return Copy(_firstEnvelope);
            }
        }

        /// <summary>
        /// Returns a copy of the last second envelope, keyed by context id; empty before any envelope.
        /// </summary>
        public ICScanDataCollectionByContext GrabSecondEnvelope()
        {
            lock (DataLock)
            {
                return Copy(_secondEnvelope);
            }
        }

        /// <summary>
        /// Waits for a second envelope received after this call, so data cleared just before is
        /// not returned by the next GrabSecondEnvelope.
        /// </summary>
        /// <exception cref="TimeoutException">No second envelope arrived in time.</exception>
        public void WaitForSecondEnvelopeData()
        {
            _secondEnvelopeReceived.Reset();
            if (!_secondEnvelopeReceived.Wait(SecondEnvelopeTimeout))
            {
                throw new TimeoutException("No second envelope data was received.");
            }
        }

        public void SetContextGroup(IPhasedArrayConventionalContextGroup contextGroup)
        {
            lock (DataLock)
            {
                _contextGroup = contextGroup ?? throw new ArgumentNullException(nameof(contextGroup));
            }
        }

        /// <summary>
        /// Changes the group gain so the amplitude of the given C-scan reading reaches the
        /// reference amplitude. Nothing changes when the reading holds no usable amplitude.
        /// </summary>
        public void SetToReference(CScanDataIdentifier referenceAmplitudeGateDataId)
        {
            var contextGroup = GetContextGroup();
            var sample = GetCScanSample(referenceAmplitudeGateDataId);
            if (!HasUsableAmplitude(sample))
            {
                return;
            }

            contextGroup.SetToReferenceAmplitude(sample.Value);
        }

        /// <summary>
        /// Changes the gain offset of one context so its amplitude in the first envelope reaches
        /// the reference amplitude. The C-scan reading follows a single context, so only the
        /// envelope gives the amplitude of the requested one; without it nothing changes.
        /// </summary>
        public void SetToReference(CScanDataIdentifier referenceAmplitudeGateDataId, uint contextId)
        {
            var contextGroup = GetContextGroup();
            CScanData sample;
            lock (DataLock)
            {
                var key = new CScanDataIdentifier(contextId);
                if (_firstEnvelope == null || !_firstEnvelope.ContainsKey(key))
                {
                    return;
                }

                sample = CScanData.Create(_firstEnvelope[key]);
            }

            if (!HasUsableAmplitude(sample))
            {
                return;
            }

            contextGroup.SetToReferenceAmplitude(sample.Value, contextId);
        }

        public void Dispose()
        {
            lock (DataLock)
            {
                if (_isDisposed)
                {
                    return;
                }

                _isDisposed = true;
                _cScanReadings.Clear();
                _firstEnvelope = null;
                _secondEnvelope = null;
                _gateSynchronization = null;
                _contextGroup = null;
            }

            NewCScanDataAvailable = null;
            _secondEnvelopeReceived.Dispose();
        }

        private IPhasedArrayConventionalContextGroup GetContextGroup()
        {
            lock (DataLock)
            {
                return _contextGroup ?? throw new InvalidOperationException("SetContextGroup must be called before SetToReference.");
            }
        }

        /// <summary>
        /// Same statuses as the set-to-reference of the amplitude settings.
        /// </summary>
        private static bool HasUsableAmplitude(CScanData sample)
        {
            return sample.Status == ReadingStatus.Normal ||
                   sample.Status == ReadingStatus.OutOfRange ||
                   sample.Status == ReadingStatus.Saturated;
        }

        private static bool IsInitialized(IGroupDataAccessor accessor)
        {
            return accessor != null && accessor.IsInitialized;
        }

        private static ICScanDataCollectionByContext FindCScans(IBusinessCycleData cycleData, IGroupDataAccessor accessor)
        {
            if (!IsInitialized(accessor) || cycleData.CScans == null)
            {
                return null;
            }

            foreach (var cScans in cycleData.CScans)
            {
                if (cScans != null && cScans.GroupDataID == accessor.GroupDataId)
                {
                    return cScans;
                }
            }

            return null;
        }

        private static ICScanDataCollectionByContext FindEnvelope(IBusinessCycleData cycleData, IGroupDataAccessor accessor)
        {
            if (!IsInitialized(accessor) || cycleData.MultiContextCScanDataEnvelopes == null)
            {
                return null;
            }

            // The calibrations read the gate readings as the engine gives them (a position is the
            // time from the pulse, wedge and beam delays included, in seconds): the uncorrected
            // envelope. An amplitude is the same in both.
            foreach (var envelope in cycleData.MultiContextCScanDataEnvelopes)
            {
                var envelopeData = envelope?.UncorrectedEnvelopeData;
                if (envelopeData != null && envelopeData.GroupDataID == accessor.GroupDataId)
                {
                    return envelopeData;
                }
            }

            return null;
        }

        private static BusinessCScanDataCollectionByContext Copy(ICScanDataCollectionByContext source)
        {
            var copy = new BusinessCScanDataCollectionByContext();
            if (source != null)
            {
                copy.CopyFrom(source);
            }

            return copy;
        }
    }
}
