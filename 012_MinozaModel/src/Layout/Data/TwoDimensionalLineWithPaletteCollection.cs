using System;
using System.Collections.Generic;
using BaseUtil.Net.Collections;
using Minoza.BusinessCore.Data;

namespace Minoza.Model.Layout.Data
{
    /// <summary>
    /// Presents the A-scan of one context as one line per volumetric leg. The legs lie back to
    /// back from the first point of the A-scan; amplitudes and palette come from the whole A-scan.
    /// </summary>
    internal sealed class TwoDimensionalLineWithPaletteCollection : IUpdatableTwoDimensionalLineWithPaletteCollection
    {
        private readonly uint _contextId;
        private readonly AScanFormationTwoDimensionalLineWithPalette _aScanLine;
        private readonly Func<Positions, float> _yFromPositionsAccessor;
        private readonly CovariantDictionary<int, ITwoDimensionalLineWithPalette, AScanLegTwoDimensionalLineWithPalette> _legLines =
            new CovariantDictionary<int, ITwoDimensionalLineWithPalette, AScanLegTwoDimensionalLineWithPalette>();

        public IReadOnlyDictionary<int, ITwoDimensionalLineWithPalette> Lines => _legLines;

        public TwoDimensionalLineWithPaletteCollection(uint contextId, float percentageMode, IAScanFormation aScanFormation, float amplitudePaletteStart, float amplitudePaletteEnd)
        {
            _contextId = contextId;
            _aScanLine = new AScanFormationTwoDimensionalLineWithPalette(contextId, aScanFormation, percentageMode, amplitudePaletteStart, amplitudePaletteEnd);
            // As for the whole line, the Y accessor is fixed at construction.
            AScanFormationTwoDimensionalLineWithPalette.CreateCorrectionLevelAccessor(aScanFormation[contextId].CorrectionLevel, out _yFromPositionsAccessor);
            UpdateLegs(aScanFormation[contextId]);
        }

        public void UpdateSource(IAScanFormation aScanFormation)
        {
            _aScanLine.UpdateSource(aScanFormation);
            UpdateLegs(aScanFormation[_contextId]);
        }

        private void UpdateLegs(IAScan businessAScan)
        {
            IReadOnlyList<IAScanLeg> legs = businessAScan.VolumetricLegs;
            if (legs.Count != _legLines.Count)
            {
                _legLines.Clear();
                for (int legIndex = 0; legIndex < legs.Count; legIndex++)
                {
                    _legLines.Add(legIndex, new AScanLegTwoDimensionalLineWithPalette(legIndex, _aScanLine));
                }
            }

            // For example, legs of 40 and 60 points cover points 0..39 and 40..99.
            int firstPointIndex = 0;
            for (int legIndex = 0; legIndex < legs.Count; legIndex++)
            {
                int pointCount = legs[legIndex].PositionCount;
                _legLines[legIndex].Update(businessAScan, _yFromPositionsAccessor, firstPointIndex, pointCount);
                firstPointIndex += pointCount;
            }
        }
    }
}
