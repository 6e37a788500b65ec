/*
 * Records which box-gate data to produce for each C-scan data id, zone amplitude or zone position,
 * together with the gate zone, the current column and a soft gain factor. Zone, column and gain
 * changes each raise their own event, while the data selections change without notice.
 * DataConfiguration sorts instances into groups by GroupDataID.
 */
using System;
using System.Collections.Generic;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.BusinessCore.Pipeline
{
    public class BoxGateDataConfiguration
    {
        /// <summary>
        /// Keyed by data id. The Add methods keep the first selection made for an id and ignore
        /// later ones.
        /// </summary>
        private readonly Dictionary<CScanDataIdentifier, DataSelection> _configurations;
        private uint? _currentColumnIndex;

        public event Action<IndexDepthZoneParameters> GateZoneChanged;
        public event Action<uint> ColumnIndexChanged;
        public event Action<double> SoftGainChanged;

        #region Properties
        public IReadOnlyDictionary<CScanDataIdentifier, DataSelection> Configurations => _configurations;
        public bool IsEmpty => _configurations.Count == 0;
        public SourceConfiguration Source { get; }
        public int GroupDataID { get; set; }

        public double SoftGainFactor
        {
            get => _softGainFactor;
            set
            {
                // Only a different value raises SoftGainChanged. The comparison is exact, so even
                // a tiny change in the double counts as a change.
                if (_softGainFactor != value)
                {
                    _softGainFactor = value;
                    SoftGainChanged?.Invoke(_softGainFactor);
                }
            }
        }

        public uint? CurrentColumnIndex
        {
            get => _currentColumnIndex;
            set
            {
                // The event receives GetValueOrDefault, so setting the index to null raises
                // ColumnIndexChanged with 0, the same number that column 0 produces.
                if (_currentColumnIndex != value)
                {
                    _currentColumnIndex = value;
                    ColumnIndexChanged?.Invoke(_currentColumnIndex.GetValueOrDefault());
                }
            }
        }

        public IndexDepthZoneParameters GateZonePositions { get; private set; }

        /// <summary>
        /// The field initializer runs before the constructor body, so SoftGainFactor reads 1 from
        /// the start.
        /// </summary>
        private double _softGainFactor = 1;
        #endregion

        #region Methods

        public BoxGateDataConfiguration()
        {
            _configurations = new Dictionary<CScanDataIdentifier, DataSelection>();
            Source = new SourceConfiguration();
            // The property is an int here; DataConfiguration casts it to uint when grouping, so
            // the default lands under group 2147483647.
            GroupDataID = int.MaxValue;
        }

        public void AddZoneAmplitude(CScanDataIdentifier dataId)
        {
            // An id that is already present is left as it is, even if it was added as a zone
            // position.
            if (_configurations.ContainsKey(dataId))
                return;
            var toAdd = new DataSelection(true);
            _configurations.Add(dataId, toAdd);
        }

        public void AddZonePosition(CScanDataIdentifier dataId)
        {
            if (_configurations.ContainsKey(dataId))
                return;
            var toAdd = new DataSelection(true);
            // This differs from AddZoneAmplitude only in giving the selection a VolumeDepth
            // position correction.
            toAdd.SetCScanPositionConfiguration(UltrasoundPositionCorrectionType.VolumeDepth); 
            
            _configurations.Add(dataId, toAdd);
        }
        
        public void SetZonePositions(IndexDepthZoneParameters cursorsZonePositions)
        {
            // Unlike the property setters, this raises GateZoneChanged every time, even when the
            // same zone is passed again.
            GateZonePositions = cursorsZonePositions;
            GateZoneChanged?.Invoke(GateZonePositions);
        }

        public void ClearConfigurations()
        {
            // Only the data selections are removed; the zone, column, gain, source and group id
            // are kept.
            _configurations.Clear();
        }

        #endregion
    }
}
