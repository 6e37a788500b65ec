/*
 * Supplies context-gate positions from the beam formation: the C-scan window of a requested gate
 * becomes one segment along Y. BeamFormationChanged from the beam collections is re-raised as
 * FormationChanged so listeners know to ask for positions again.
 */
namespace Minoza.BusinessCore
{
    using Minoza.BusinessCore.FocalLaws;
    using Minoza.Model.Layout;
    using Minoza.Model.UltrasoundTechnology;
    using System;
    using System.Collections.Generic;

    internal class SoundPathBeamFormationPositioningProvider : IContextGatePositioningProvider
    {
        private readonly IBeamsCollections _beamCollections;
        public event EventHandler FormationChanged;

        /// <summary>
        /// Converter between tenth of nanosecond and microsecond, applied to both ends of the gate
        /// window.
        /// </summary>
        private readonly BaseUtil.Net.Unit.UnitConverter<double> _tenthOfNanosecondToMicrosecondConverter = new BaseUtil.Net.Unit.UnitConverter<double>(BaseUtil.Net.Unit.UnitType.Microsecond, BaseUtil.Net.Unit.UnitType.TenthOfNanosecond);

        public SoundPathBeamFormationPositioningProvider(IBeamsCollections beamCollections)
        {
            if (beamCollections == null)
            {
                throw new ArgumentNullException(nameof(beamCollections));
            }
            _beamCollections = beamCollections;
            // Subscribing here ties this provider's FormationChanged to every later beam formation
            // change.
            _beamCollections.BeamFormationChanged += HandleBeamFormationChanged;
        }

        private void HandleBeamFormationChanged(object sender, EventArgs e)
        {
            FormationChanged?.Invoke(this, EventArgs.Empty);
        }

        public IReadOnlyList<TwoDimensionalSegment> GetContextGatePositions(int contextId, int gateId)
        {
            // The context id is cast to uint for the lookup, and the gate is indexed by gateId.
            ContextGate gate = _beamCollections.Contexts[(uint)contextId].Gates[gateId];
            double start = gate.CscanWindow.StartInTime.Value;
            // The end is start plus range, so a window starting at 100 with a range of 50 ends at
            // 150 before conversion.
            double end = start + gate.CscanWindow.RangeInTime.Value;
            // X is always 0, and only Y carries the converted start and end, cast to float.
            TwoDimensionalSegment segment = new TwoDimensionalSegment
            {
                Start = new TwoDimensionalPoint
                {
                    X = 0,
                    Y = (float)this._tenthOfNanosecondToMicrosecondConverter.Convert(start)
                },
                End = new TwoDimensionalPoint
                {
                    X = 0,
                    Y = (float)this._tenthOfNanosecondToMicrosecondConverter.Convert(end)
                }
            };
            // Each gate always yields exactly one segment.
            return new List<TwoDimensionalSegment> { segment };
        }
    }
}
