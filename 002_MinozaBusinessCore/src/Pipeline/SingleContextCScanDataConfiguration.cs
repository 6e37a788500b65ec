/*
 * Maps each CScanDataIdentifier to a DataSelection that describes one C-scan output from a single
 * source. Each Add method builds a DataSelection with the matching setter and stores it under the
 * given id. The cursor zone and the scan-index zone are stored and then announced through events.
 * ClearConfigurations empties only the map, while Source, the zones and the event subscribers
 * remain.
 */
using System.Collections.Generic;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.Gate;

namespace Minoza.BusinessCore.Pipeline
{
    public class SingleContextCScanDataConfiguration
    {
        private readonly Dictionary<CScanDataIdentifier, DataSelection> _configurations;

        public IReadOnlyDictionary<CScanDataIdentifier, DataSelection> Configurations => _configurations;

        public bool IsEmpty => _configurations.Count == 0;

        public SourceConfiguration Source { get; }

        public int GroupDataID { get; set; }

        public IndexDepthZoneParameters CursorsZonePositions { get; private set; }

        public ScanIndexZoneParameters ScanIndexZonePositions { get; private set; }

        public event CursorsZoneChangedHandler CursorsZoneChanged;

        public event ScanIndexZoneChangedHandler ScanIndexZoneChanged;

        public event System.Action ClearMinimumThicknessRequested;

        public SingleContextCScanDataConfiguration()
        {
            _configurations = new Dictionary<CScanDataIdentifier, DataSelection>();
            Source = new SourceConfiguration();

            GroupDataID = int.MaxValue;
        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException for a duplicate dataId; among the Add methods,
        /// only AddGateAmplitude and AddGatePosition check for and skip ids already present.
        /// </summary>
        public void AddAmplitude(CScanDataIdentifier dataId)
        {
            var config = new DataSelection(false);
            _configurations.Add(dataId, config);
        }

        public void AddPosition(CScanDataIdentifier dataId, UltrasoundPositionCorrectionType correctionType)
        {
            var config = new DataSelection(false);
            config.SetCScanPositionConfiguration(correctionType);
            _configurations.Add(dataId, config);
        }

        /// <summary>
        /// An existing dataId keeps its old selection, even if the gate or polarity differs.
        /// </summary>
        public void AddGateAmplitude(CScanDataIdentifier dataId, ushort gateId, GateSignalPolarity gateSignalPolarity)
        {
            if (_configurations.ContainsKey(dataId))
            {
                return;
            }

            var config = new DataSelection(false);
            config.SetCScanAmplitudeConfiguration(gateId, gateSignalPolarity);
            _configurations.Add(dataId, config);
        }

        /// <summary>
        /// isZone goes to the DataSelection constructor and isMinimumThickness to the time setter;
        /// for a duplicate dataId neither is applied.
        /// </summary>
        public void AddGatePosition(CScanDataIdentifier dataId, ushort gateId, GateEventType gateEvent, UltrasoundPositionCorrectionType correctionType, bool isMinimumThickness = false, bool isZone = false)
        {
            if (_configurations.ContainsKey(dataId))
            {
                return;
            }

            var config = new DataSelection(isZone);
            config.SetCScanTimeConfiguration(gateId, gateEvent, correctionType, isMinimumThickness);
            _configurations.Add(dataId, config);
        }
        
        public void AddGateWaterPosition(CScanDataIdentifier dataId, ushort gateId, GateEventType gateEvent, UltrasoundPositionCorrectionType correctionType)
        {
            var config = new DataSelection(false);
            config.SetCScanWaterTimeConfiguration(gateId, gateEvent, correctionType);
            _configurations.Add(dataId, config);
        }

        public void AddDistanceBetweenProbeFrontFaceAndGatePosition(CScanDataIdentifier dataId, ushort gateId, GateEventType gateEvent)
        {
            var config = new DataSelection(false);
            config.SetDistanceBetweenProbeFrontFaceAndGatePosition(gateId, gateEvent);
            _configurations.Add(dataId, config);
        }

        /// <summary>
        /// A span is built only when both the source gate id and its event have values; for
        /// example, sourceGateId 2 with a null sourceGateEvent ignores gate 2 and builds a time
        /// entry on gateId.
        /// </summary>
        public void AddThickness(CScanDataIdentifier dataId, ushort? sourceGateId, GateEventType? sourceGateEvent, ushort gateId, GateEventType gateEvent, UltrasoundPositionCorrectionType correctionType, bool isMinimumThickness = false, bool isZone = false)
        {
            var config = new DataSelection(isZone);
            if (sourceGateId.HasValue && sourceGateEvent.HasValue)
            {
                config.SetCScanSpanConfiguration(sourceGateId.Value, sourceGateEvent.Value, gateId, gateEvent, correctionType, isMinimumThickness);
            }
            else
            {
                config.SetCScanTimeConfiguration(gateId, gateEvent, correctionType, isMinimumThickness);
            }

            _configurations.Add(dataId, config);
        }

        /// <summary>
        /// A zone amplitude is only a DataSelection created with isZone true, with no setter
        /// called.
        /// </summary>
        public void AddZoneAmplitude(CScanDataIdentifier dataId)
        {
            _configurations.Add(dataId, new DataSelection(true));
        }

        /// <summary>
        /// The zone is stored before the event is raised, so handlers that read
        /// CursorsZonePositions see the new zone; null is accepted and passed on.
        /// </summary>
        public void SetCursorsZone(IndexDepthZoneParameters cursorsZonePositions)
        {
            CursorsZonePositions = cursorsZonePositions;
            CursorsZoneChanged?.Invoke(CursorsZonePositions);
        }

        /// <summary>
        /// Same store-then-notify order as SetCursorsZone.
        /// </summary>
        public void SetScanIndexZone(ScanIndexZoneParameters scanIndexZonePositions)
        {
            ScanIndexZonePositions = scanIndexZonePositions;
            ScanIndexZoneChanged?.Invoke(ScanIndexZonePositions);
        }

        /// <summary>
        /// Only raises ClearMinimumThicknessRequested; this class stores no minimum-thickness data.
        /// </summary>
        public void ClearMinimumThickness()
        {
            ClearMinimumThicknessRequested?.Invoke();
        }

        /// <summary>
        /// After this, IsEmpty is true, while GroupDataID, Source and both zones keep their values.
        /// </summary>
        public void ClearConfigurations()
        {
            _configurations.Clear();
        }
    }
}
