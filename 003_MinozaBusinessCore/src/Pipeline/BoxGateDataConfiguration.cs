/*
 * Collects C-scan data selections for a box gate, keyed by CScanDataIdentifier, together with the
 * gate zone, soft gain and selected column. Zone amplitude and zone position entries are added at
 * most once per identifier: the first add wins, and later adds for the same key are ignored. The
 * soft gain and column index setters fire their events only on a change, while SetZonePositions
 * fires GateZoneChanged on every call.
 */
using System;
using System.Collections.Generic;

namespace Minoza.BusinessCore.Pipeline
{
    public class BoxGateDataConfiguration
    {
        private readonly Dictionary<CScanDataIdentifier, DataSelection> _configurations;
        private double _softGainFactor = 1;

        /// <summary>
        /// Null means no column is selected. ColumnIndexChanged reports null as 0 because the event
        /// carries a plain uint.
        /// </summary>
        private uint? _currentColumnIndex;

        public IReadOnlyDictionary<CScanDataIdentifier, DataSelection> Configurations => _configurations;

        public IndexDepthZoneParameters GateZonePositions { get; private set; }

        public bool IsEmpty => _configurations.Count == 0;

        public SourceConfiguration Source { get; }
        public int GroupDataID { get; set; }

        public double SoftGainFactor
        {
            get { return _softGainFactor; }
            set
            {
                if (_softGainFactor != value)
                {
                    _softGainFactor = value;
                    SoftGainChanged?.Invoke(_softGainFactor);
                }
            }
        }

        public uint? CurrentColumnIndex
        {
            get { return _currentColumnIndex; }
            set
            {
                if (_currentColumnIndex != value)
                {
                    _currentColumnIndex = value;
                    ColumnIndexChanged?.Invoke(_currentColumnIndex ?? default);
                }
            }
        }

        public event Action<IndexDepthZoneParameters> GateZoneChanged;
        public event Action<uint> ColumnIndexChanged;
        public event Action<double> SoftGainChanged;

        public BoxGateDataConfiguration()
        {
            _configurations = new Dictionary<CScanDataIdentifier, DataSelection>();
            Source = new SourceConfiguration();
            // GroupDataID starts at int.MaxValue until a caller assigns a group.
            GroupDataID = int.MaxValue;
        }

        public void AddZoneAmplitude(CScanDataIdentifier dataId)
        {
            if (_configurations.ContainsKey(dataId))
            {
                return;
            }

            var dataSelection = new DataSelection(true);
            _configurations.Add(dataId, dataSelection);
        }
        
        public void AddZonePosition(CScanDataIdentifier dataId)
        {
            if (_configurations.ContainsKey(dataId))
            {
                return;
            }

            var dataSelection = new DataSelection(true);
            // Unlike AddZoneAmplitude, this selection also gets a position configuration that uses
            // volume-depth correction.
            dataSelection.SetCScanPositionConfiguration(UltrasoundPositionCorrectionType.VolumeDepth);
            _configurations.Add(dataId, dataSelection);
        }

        public void SetZonePositions(IndexDepthZoneParameters cursorsZonePositions)
        {
            GateZonePositions = cursorsZonePositions;
            // Raised on every call, even when the same zone is passed again.
            GateZoneChanged?.Invoke(GateZonePositions);
        }

        /// <summary>
        /// Empties only the selections; the zone, gain, column and source keep their values.
        /// </summary>
        public void ClearConfigurations()
        {
            _configurations.Clear();
        }
    }
}
