/*
 * Programs the ultrasound data producer's full matrix capture (FMC) and total focusing method
 * column settings through bridge programmer objects. Column definitions are cached by column ID
 * and sent to the hardware only when ApplyTotalFocusingMethodColumns is called. ResetContexts
 * clears both this cache and the producer's contexts. FMC programming addresses context 0, and on
 * devices supporting plane wave imaging, VSA definitions are layered on top and disabled again at
 * the start of the next reprogramming, tracked by _isVsaProgrammed. Gains arrive in decibels and
 * are converted to amplitude ratios before being sent.
 */
namespace Minoza.BusinessCore.Programming.Online
{
    using Minoza.BusinessCore.Capabilities;
    using Minoza.BusinessCore.Utils;
    using Minoza.Diagnostics;
    using Minoza.Diagnostics.Model;

    using System;
    using System.Collections.Generic;
    using System.Linq;

    using BaseUtil.Net.Unit;

    using HALServiceGatewayBridge;

    using FmcMode = Minoza.Model.UltrasoundTechnology.TotalFocusingMethod.FmcMode;
    using IVsaFiringLaw = Minoza.Model.UltrasoundTechnology.TotalFocusingMethod.IVsaFiringLaw;
    using MatrixCaptureType = Minoza.Model.UltrasoundTechnology.TotalFocusingMethod.MatrixCaptureType;

    internal class TotalFocusingMethodConfiguration : IDataLayerTotalFocusingMethodConfiguration
    {
        private readonly IUltrasoundDataProducer _ultrasoundDataProducer;
        /// <summary>
        /// Column definitions keyed by column ID, filled by AddTotalFocusingMethodColumn and pushed
        /// to the hardware only by ApplyTotalFocusingMethodColumns; a later add with the same ID
        /// replaces the earlier entry.
        /// </summary>
        private readonly Dictionary<uint, TotalFocusingMethodColumn> _cachedTotalFocusingMethodColumns;
        /// <summary>
        /// Converts decibel values to amplitude ratios for both the per-column gain and the TCG
        /// gain map.
        /// </summary>
        private readonly UnitConverter<double> _decibelsToAmplitudeConverter;
        /// <summary>
        /// True when the device lists plane wave imaging among its matrix capture types; otherwise
        /// VSA setup and VSA disabling are both skipped.
        /// </summary>
        private readonly bool _isVsaSupported;
        /// <summary>
        /// Maps a group identifier to column indexes for SetGain; stays null until
        /// InitializeContextConverter is called, and is shared by reference with the source on
        /// FastCopyFrom.
        /// </summary>
        private IContextIdConverter _contextIdConverter;

        /// <summary>
        /// Set after VSA definitions were written, so the next FMC reprogramming knows it must
        /// disable them first.
        /// </summary>
        private bool _isVsaProgrammed;

        /// <summary>
        /// Exposes the same dictionary rather than a copy, so it reflects later adds and clears.
        /// </summary>
        internal IReadOnlyDictionary<uint, TotalFocusingMethodColumn> CachedTotalFocusingMethodColumns
        {
            get
            {
                return _cachedTotalFocusingMethodColumns;
            }
        }

        public TotalFocusingMethodConfiguration(IUltrasoundDataProducer dataProducer, DeviceCapabilities deviceCaps)
        {
            this._ultrasoundDataProducer = dataProducer;
            this._cachedTotalFocusingMethodColumns = new Dictionary<uint, TotalFocusingMethodColumn>();
            _decibelsToAmplitudeConverter = new UnitConverter<double>(UnitType.Decibel, UnitType.AmplitudeRatio);
            _isVsaSupported = deviceCaps.FullMatrixCaptureCapabilities.MatrixCaptureTypes.Contains(MatrixCaptureType.PlaneWaveImaging);
            _isVsaProgrammed = false;
        }

        /// <summary>
        /// Fast copying works only between instances of this concrete class, because FastCopyFrom
        /// casts the source to it.
        /// </summary>
        public bool CanFastCopyFrom(IDataLayerTotalFocusingMethodConfiguration source)
        {
            return source is TotalFocusingMethodConfiguration;
        }

        /// <summary>
        /// Takes the cached columns, converter reference and VSA flag from the source; this
        /// instance keeps its own producer, decibel converter and VSA support. The cast throws
        /// InvalidCastException for a source of another type.
        /// </summary>
        public void FastCopyFrom(IDataLayerTotalFocusingMethodConfiguration source)
        {
            var src = (TotalFocusingMethodConfiguration)source;

            _cachedTotalFocusingMethodColumns.AssignFrom(src._cachedTotalFocusingMethodColumns);
            _contextIdConverter = src._contextIdConverter;
            _isVsaProgrammed = src._isVsaProgrammed;
        }

        public void InitializeContextConverter(IContextIdConverter contextIdConverter)
        {
            this._contextIdConverter = contextIdConverter;
        }

        /// <summary>
        /// Because the local cache is cleared too, columns must be added again before the next
        /// apply.
        /// </summary>
        public void ResetContexts()
        {
            DiagnosticsLibrary.SendMessage(LevelEnum.Debug);

            _cachedTotalFocusingMethodColumns.Clear();
            _ultrasoundDataProducer.TotalFocusingMethodConfiguration.ResetContexts();
        }

        /// <summary>
        /// Creates a single FMC with ID 0, the one every FMC programmer call in this class
        /// addresses.
        /// </summary>
        public void CreateFullMatrixCaptures()
        {
            DiagnosticsLibrary.SendMessage(LevelEnum.Debug);

            _ultrasoundDataProducer.TotalFocusingMethodConfiguration.CreateFullMatrixCaptures(new List<uint>() { 0 });
        }

        /// <summary>
        /// Writes, in order, the context (pulsers, receivers, decimation, mode), then A-scan start,
        /// A-scan length, input gain and pulse width, and finally VSA when supported and a firing
        /// law is given. An FMC mode missing from _fmcModeTable throws NotSupportedException before
        /// anything is written.
        /// </summary>
        public virtual void SetFullMatrixCaptureProgrammingParameters(List<byte> pulsers, List<byte> receivers, byte elementaryAScanDecimationFactor, double elementaryAScanStart, double elementaryAScanLength, ushort inputGain, double pulseWidth, bool isPhaseTfmEnabled, FmcMode modelFmcMode, IReadOnlyList<IReadOnlyList<double>> vsaDelays, IVsaFiringLaw vsaFiringLaw)
        {
            DiagnosticsLibrary.SendMessage(LevelEnum.Debug);

            // Use same FMC for all column (cannot use multi fmc for chose column as this)
            var fmcProgrammer = _ultrasoundDataProducer.TotalFocusingMethodConfiguration.GetFullMatrixCaptureProgrammer(new List<uint>() { 0 });

            var fmcModeType = ConvertToHsgFmcModeType(modelFmcMode);
            var databaseFmc = new FullMatrixCaptureSettings(pulsers, receivers, elementaryAScanDecimationFactor, fmcModeType);

            // Old VSA definitions are switched off before the new context is set, so a call
            // without a firing law leaves VSA disabled rather than keeping the previous one
            // active.
            if (_isVsaSupported && _isVsaProgrammed)
            {
                DisableVsaProgrammingParameters(fmcProgrammer);
            }

            fmcProgrammer.SetContexts(new Request<FullMatrixCaptureSettings>() { databaseFmc });

            fmcProgrammer.SetAScanStart(new Request<FullMatrixCaptureAScanStart>() { new FullMatrixCaptureAScanStart(elementaryAScanStart) });
            fmcProgrammer.SetAScanLength(new Request<FullMatrixCaptureAScanLength>() { new FullMatrixCaptureAScanLength(elementaryAScanLength) });
            fmcProgrammer.SetInputGain(new Request<FullMatrixCaptureInputGain>() { new FullMatrixCaptureInputGain(inputGain) });
            fmcProgrammer.SetPulseWidth(new Request<FullMatrixCapturePulseWidth>() { new FullMatrixCapturePulseWidth(pulseWidth) });

            if (_isVsaSupported && vsaFiringLaw is not null)
            {
                SetVsaProgrammingParameters(pulsers, receivers, vsaDelays, vsaFiringLaw, fmcProgrammer);
            }
        }

        public virtual void AddTotalFocusingMethodColumn(uint columnID, TotalFocusingMethodColumn hsgBridgeColumn)
        {
            _cachedTotalFocusingMethodColumns[columnID] = hsgBridgeColumn;
        }

        /// <summary>
        /// Builds a single request from the cached columns for the given IDs. IDs without a cached
        /// column are skipped silently, so the request can be shorter than the ID list: for IDs {1,
        /// 2, 5} with only 1 and 5 cached, two columns are sent.
        /// </summary>
        public virtual void ApplyTotalFocusingMethodColumns(List<uint> columnIDs)
        {
            DiagnosticsLibrary.SendMessage(LevelEnum.Debug);

            var hsgrangeColumnProgrammer = _ultrasoundDataProducer.TotalFocusingMethodConfiguration.GetTotalFocusingMethodColumnProgrammer(columnIDs);
            var setColumnRequest = new Request<TotalFocusingMethodColumn>() { Capacity = columnIDs.Count };

            foreach (var columnId in columnIDs)
            {
                if (_cachedTotalFocusingMethodColumns.TryGetValue(columnId, out var apiColumn))
                {
                    setColumnRequest.Add(apiColumn);
                }
            }
            hsgrangeColumnProgrammer.SetColumns(setColumnRequest);
            // Keeps the programmer reachable until SetColumns has returned.
            System.GC.KeepAlive(hsgrangeColumnProgrammer);
        }

        public void SetPulserVoltageForFullMatrixCapture(double voltage)
        {
            _ultrasoundDataProducer.TotalFocusingMethodConfiguration.SetVoltageInfiniteResistance(voltage);
        }

        /// <summary>
        /// Applies one decibel gain to every column index of the group. It does nothing when no
        /// converter was initialized or the converter returns null.
        /// </summary>
        public void SetGain(GroupIdentifier groupIdentifier, double gain)
        {
            var columnIDs = _contextIdConverter?.GetContextsIndexes(groupIdentifier);

            if (columnIDs == null)
            {
                return;
            }

            SetGain(columnIDs, gain);
        }

        /// <summary>
        /// gainMap is matched to columnIDs by position and needs at least as many entries. Each
        /// value is converted from decibels into a new array, so the caller's arrays are left
        /// unchanged.
        /// </summary>
        public void SetTcgGainMap(List<uint> columnIDs, List<float[]> gainMap)
        {
            var hsgBridgeColumnsProgrammer = _ultrasoundDataProducer.TotalFocusingMethodConfiguration.GetTotalFocusingMethodColumnProgrammer(columnIDs);
            var hsgBridgeMap = new Request<float[]>();
            for (var i = 0; i < columnIDs.Count; i++)
            {
                var originalGainMap = gainMap[i];
                var newGainMap = new float[originalGainMap.Length];
                for (var j = 0; j < gainMap[i].Length; j++)
                {
                    newGainMap[j] = (float)_decibelsToAmplitudeConverter.Convert(originalGainMap[j]);
                }

                hsgBridgeMap.Add(newGainMap);
            }

            hsgBridgeColumnsProgrammer.SetGainMap(hsgBridgeMap);
        }

        /// <summary>
        /// The result follows the order of columnIDs, with each ID looked up in the bridge answer.
        /// Values are returned as the answer holds them, and no decibel conversion is applied here.
        /// </summary>
        public List<float[]> GetTcgGainMap(List<uint> columnIDs)
        {
            var hsgBridgeAnswerGainMap = _ultrasoundDataProducer.TotalFocusingMethodConfiguration.GetTotalFocusingMethodColumnProgrammer(columnIDs).GetGainMap();
            var olFormatGain = new List<float[]>();

            foreach (var id in columnIDs)
            {
                olFormatGain.Add(hsgBridgeAnswerGainMap[id]);
            }

            return olFormatGain;
        }

        /// <summary>
        /// Reads the filter selection of FMC 0 and returns the driver value of its first entry, or
        /// 0 when the answer is null.
        /// </summary>
        public virtual ushort GetFilterId()
        {
            //used to get a FilterId require on a FMC that may differ from the one used for the current FMC
            var answerfilterId = _ultrasoundDataProducer.TotalFocusingMethodConfiguration.GetFullMatrixCaptureProgrammer(new List<uint>() { 0 }).GetFilterIdSelection();
            if (answerfilterId is not null)
            {
                return answerfilterId.First().Value.DriverValue;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Writes a single filter selection value to FMC 0.
        /// </summary>
        public virtual void SetFilterId(ushort filterId)
        {
            var fmcProgrammer = _ultrasoundDataProducer.TotalFocusingMethodConfiguration.GetFullMatrixCaptureProgrammer(new List<uint>() { 0 });
            fmcProgrammer.SetFilterIdSelection(new FullMatrixCaptureFilterSelection() { DriverValue = filterId });
        }

        /// <summary>
        /// Builds one firing law per vsaDelays entry, numbered 0, 1, 2 and so on in order. Every
        /// law shares the same pulser and receiver lists, and its delays are converted from seconds
        /// to nanoseconds. It then enables one VSA definition on FMC context 0 spanning law IDs 0
        /// to BeamQuantity - 1; for example, a BeamQuantity of 4 covers laws 0 to 3.
        /// </summary>
        private void SetVsaProgrammingParameters(List<byte> pulsers, List<byte> receivers, IReadOnlyList<IReadOnlyList<double>> vsaDelays, IVsaFiringLaw vsaFiringLaw, IFullMatrixCaptureProgrammer fmcProgrammer)
        {
            if (vsaFiringLaw is null)
            {
                throw new ArgumentNullException("vsaFiringLaw can not be null in order to program VSA");
            }

            var vsaFiringLaws = new Request<FullMatrixCaptureVsaFiringLaw>();
            var uid = 0;
            foreach (var delay in vsaDelays)
            {
                var newFiring = new FullMatrixCaptureVsaFiringLaw()
                {
                    ReceiverElements = receivers,
                    PulserElements = pulsers,
                    PulserDelays = SecondToNs(delay),
                    FiringLawIdx = (uint)uid
                };

                vsaFiringLaws.Add(newFiring);
                uid++;
            }

            fmcProgrammer.SetFiringLaws(vsaFiringLaws);

            var vsaDefs = new Request<FullMatrixCaptureVsaDef>();
            var vsaDef = new FullMatrixCaptureVsaDef
            {
                FirstFiringLawId = 0,
                LastFiringLawId = (ushort)(vsaFiringLaw.BeamQuantity - 1),
                IsEnabled = true,
                FmcContextId = 0, // We save only one p-scan column.
            };

            vsaDefs.Add(vsaDef);
            fmcProgrammer.SetFmcVsaDef(vsaDefs);
            _isVsaProgrammed = true;
        }

        /// <summary>
        /// Reads the current VSA definitions back from the programmer, marks each one disabled and
        /// writes them all back. Their other fields keep their existing values.
        /// </summary>
        private void DisableVsaProgrammingParameters(IFullMatrixCaptureProgrammer fmcProgrammer)
        {
            var vsaDefs = new Request<FullMatrixCaptureVsaDef>();

            var oldVsaDefs = fmcProgrammer.GetFmcVsaDef().Values;
            foreach (var vsaDef in oldVsaDefs)
            {
                vsaDef.IsEnabled = false;

                vsaDefs.Add(vsaDef);
            }

            fmcProgrammer.SetFmcVsaDef(vsaDefs);
            _isVsaProgrammed = false;
        }

        /// <summary>
        /// Repeats the same converted amplitude once per column, so the request count matches
        /// columnIDs.
        /// </summary>
        private void SetGain(List<uint> columnIDs, double gain)
        {
            var hsgrangeColumnProgrammer = _ultrasoundDataProducer.TotalFocusingMethodConfiguration.GetTotalFocusingMethodColumnProgrammer(columnIDs);
            var hsgBridgeColumnGain = new Request<double>();
            for (var i = 0; i < columnIDs.Count; i++)
            {
                hsgBridgeColumnGain.Add(_decibelsToAmplitudeConverter.Convert(gain));
            }

            hsgrangeColumnProgrammer.SetGain(hsgBridgeColumnGain);
        }

        /// <summary>
        /// Maps model FMC modes to bridge mode types. Two model modes map to HybridMatrix, so the
        /// mapping cannot be reversed uniquely.
        /// </summary>
        private static readonly (FmcMode, FmcModeType)[] _fmcModeTable =
          {
             (FmcMode.FMC_Mode_Real, FmcModeType.AllToAll),
             (FmcMode.FMC_Mode_Real_Img, FmcModeType.Flash),
             (FmcMode.FMC_Mode_Real_Img_Phase, FmcModeType.HybridMatrix),
             (FmcMode.FMC_Mode_Real_Phase, FmcModeType.MutualFocusing),
             (FmcMode.FMC_Mode_Phase, FmcModeType.HybridMatrix),
          };

        /// <summary>
        /// Scans the table in order and returns the first match; a mode not listed throws
        /// NotSupportedException.
        /// </summary>
        private static FmcModeType ConvertToHsgFmcModeType(FmcMode type)
        {
            foreach (var pair in _fmcModeTable)
            {
                if (pair.Item1 == type)
                {
                    return pair.Item2;
                }
            }

            throw new NotSupportedException(string.Format("The Fmc mode {0} is not supported.", type));
        }

        /// <summary>
        /// Multiplies each delay by 1e9 and keeps the input order; for example, 2.5e-6 s becomes
        /// 2500 ns.
        /// </summary>
        private static List<double> SecondToNs(IReadOnlyCollection<double> delaySeconds)
        {
            var result = new List<double>(delaySeconds.Count);
            foreach (var delay in delaySeconds)
            {
                result.Add(delay * 1e9);
            }

            return result;
        }
    }
}
