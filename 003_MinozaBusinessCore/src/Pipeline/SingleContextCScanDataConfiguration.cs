/*
 * Collects the C-scan outputs to compute for one context source, each stored as a DataSelection
 * keyed by its CScanDataIdentifier and set up by one of the Add methods. Cursor and scan-index
 * zone parameters are stored and then broadcast at once through events. ClearMinimumThickness
 * holds no state and only forwards a request to subscribers. Source is created once, and its
 * contents are changed in place rather than replaced.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Minoza.BusinessCore.Pipeline
{
    /// <summary>
    /// This class represents the data used to configure the pipelines used to generate the CScan datas (Computed from amplitudes of one or many scans)
    /// </summary>
    public class SingleContextCScanDataConfiguration
    {
        /// <summary>
        /// Add methods without a ContainsKey check rely on Dictionary.Add, which throws
        /// ArgumentException for an identifier that is already present.
        /// </summary>
        private readonly Dictionary<CScanDataIdentifier, DataSelection> _configurations;

        /// <summary>
        /// Gets the readonly versions of the current configurations
        /// </summary>
        public IReadOnlyDictionary<CScanDataIdentifier, DataSelection> Configurations => _configurations;

        /// <summary>
        /// Gets the Cscan source configuration
        /// </summary>
        public SourceConfiguration Source { get; }

        /// <summary>
        /// Gets a value indicating whether this instance is empty
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                // True on construction and after ClearConfigurations.
                return _configurations.Count == 0;
            }
        }

        public int GroupDataID { get; set; }

        public event CursorsZoneChangedHandler CursorsZoneChanged;
        public event ScanIndexZoneChangedHandler ScanIndexZoneChanged;
        public event Action ClearMinimumThicknessRequested;


        /// <summary>
        /// Gets out the zone dimensions used for the cursors zone
        /// </summary>
        public IndexDepthZoneParameters CursorsZonePositions { get; private set; }

        /// <summary>
        /// Gets out the parameters used to render the zone for scan and index  
        /// </summary>
        public ScanIndexZoneParameters ScanIndexZonePositions { get; private set; }


        public SingleContextCScanDataConfiguration()
        {
            _configurations = new Dictionary<CScanDataIdentifier, DataSelection>();
            Source = new SourceConfiguration();
            // Defaults to Int32.MaxValue until a group id is assigned.
            GroupDataID = Int32.MaxValue;
        }

        /// <summary>
        /// Adds an amplitude output
        /// </summary>
        /// <param name="dataId"></param>
        public void AddAmplitude(CScanDataIdentifier dataId)
        {
            // False marks a non-zone selection; AddZoneAmplitude passes true instead.
            var dataSelection = new DataSelection(false);
            _configurations.Add(dataId, dataSelection);
        }


        /// <summary>
        /// Adds an position output
        /// </summary>
        /// <param name="dataId"></param>
        public void AddPosition(CScanDataIdentifier dataId, UltrasoundPositionCorrectionType correctionType)
        {
            var dataSelection = new DataSelection(false);
            dataSelection.SetCScanPositionConfiguration(correctionType);
            _configurations.Add(dataId, dataSelection);

        }

        public void AddGateAmplitude(CScanDataIdentifier dataId, UInt16 gateId, Minoza.Model.UltrasoundTechnology.Gate.GateSignalPolarity gateSignalPolarity)
        {

            // A repeated identifier is ignored silently and the first selection is kept, while
            // AddAmplitude, AddPosition and the other Add methods throw on a duplicate.
            if (_configurations.ContainsKey(dataId))
            {
                return;
            }

            var dataSelection = new DataSelection(false);
            dataSelection.SetCScanAmplitudeConfiguration(gateId, gateSignalPolarity);
            _configurations.Add(dataId, dataSelection);
        }

        public void AddGatePosition(CScanDataIdentifier dataId, UInt16 gateId, GateEventType gateEvent, UltrasoundPositionCorrectionType correctionType, bool isMinimumThickness = false, bool isZone = false)
        {
            if (_configurations.ContainsKey(dataId))
            {
                return;
            }

            // isZone goes to the DataSelection constructor, and isMinimumThickness goes to the
            // time configuration.
            var dataSelection = new DataSelection(isZone);
            dataSelection.SetCScanTimeConfiguration(gateId, gateEvent, correctionType, isMinimumThickness);
            _configurations.Add(dataId, dataSelection);
        }

        public void AddGateWaterPosition(CScanDataIdentifier dataId, UInt16 gateId, GateEventType gateEvent, UltrasoundPositionCorrectionType correctionType)
        {
            var dataSelection = new DataSelection(false);
            dataSelection.SetCScanWaterTimeConfiguration(gateId, gateEvent, correctionType);
            _configurations.Add(dataId, dataSelection);
        }

        public void AddDistanceBetweenProbeFrontFaceAndGatePosition(CScanDataIdentifier dataId, UInt16 gateId, GateEventType gateEvent)
        {
            var dataSelection = new DataSelection(false);
            dataSelection.SetDistanceBetweenProbeFrontFaceAndGatePosition(gateId, gateEvent);
            _configurations.Add(dataId, dataSelection);
        }

        public void AddThickness(CScanDataIdentifier dataId, UInt16? sourceGateId, GateEventType? sourceGateEvent, UInt16 gateId, GateEventType gateEvent, UltrasoundPositionCorrectionType correctionType, bool isMinimumThickness = false, bool isZone = false)
        {
            var dataSelection = new DataSelection(isZone);
            // Span mode needs both the source gate id and its event. If either is null, the output
            // falls back to a single-gate time configuration on gateId; for example, a source gate
            // of 5 with a null event ignores gate 5.
            if (sourceGateId != null && sourceGateEvent != null)
            {
                // The source gate and its event come first here and the measured gate second, the
                // opposite of this method's parameter order.
                dataSelection.SetCScanSpanConfiguration(sourceGateId.Value, sourceGateEvent.Value, gateId, gateEvent, correctionType, isMinimumThickness);
            }
            else
            {
                dataSelection.SetCScanTimeConfiguration(gateId, gateEvent, correctionType, isMinimumThickness);
            }
            
            _configurations.Add(dataId, dataSelection);
        }

        /// <summary>
        /// Adds a Zone amplitude calculation to the Cscan
        /// </summary>
        /// <param name="dataId"></param>
        public void AddZoneAmplitude(CScanDataIdentifier dataId)
        {
            // No gate configuration is applied; the selection is only flagged as a zone.
            _configurations.Add(dataId, new DataSelection(true));
        }

        public void SetCursorsZone(IndexDepthZoneParameters cursorsZonePositions)
        {
            // The value is stored before the event fires, so a handler that reads
            // CursorsZonePositions sees the new value.
            CursorsZonePositions = cursorsZonePositions;
            // Raised on every call, even when the value has not changed.
            CursorsZoneChanged?.Invoke(CursorsZonePositions);
        }

        public void SetScanIndexZone(ScanIndexZoneParameters scanIndexZonePositions)
        {
            // Same order for the scan-index zone: store first, then notify.
            ScanIndexZonePositions = scanIndexZonePositions;
            ScanIndexZoneChanged?.Invoke(ScanIndexZonePositions);
        }

        public void ClearMinimumThickness()
        {
            // No state is held here; whichever handlers subscribe do the clearing, and nothing
            // happens when none do.
            ClearMinimumThicknessRequested?.Invoke();
        }

        /// <summary>
        /// Clears all added configurations
        /// </summary>
        public void ClearConfigurations()
        {
            // Only the outputs are removed; Source, GroupDataID, the zone parameters and the event
            // subscribers are kept.
            _configurations.Clear();
        }
    }
}
