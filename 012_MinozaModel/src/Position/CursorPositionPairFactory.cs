/*
 * Builds the cursor position pair that links a measure position with a reference position and
 * exposes their delta, choosing the pair class from the requested delta strategy. Every pair
 * receives the moving-mode property given to the constructor. The increment list, default
 * increment and decimal digit count all come from the unit of the measure accessor's position.
 */
using System;

using BaseUtil.Net.Value.Presentation;
using BaseUtil.Net.Unit;
using Minoza.Model.Data;
using Minoza.Model.Tool;

namespace Minoza.Model.Position
{
    internal class CursorPositionPairFactory
    {
        private readonly IChoiceProperty<CursorMovingMode> _movingModeAccessor;

        public CursorPositionPairFactory(IChoiceProperty<CursorMovingMode> movingModeAccessor)
        {
            // A null moving-mode property is rejected here, so Create never hands null to the
            // pairs it builds.
            if (movingModeAccessor == null)
            {
                throw new ArgumentNullException("movingModeAccessor");
            }

            _movingModeAccessor = movingModeAccessor;
        }

        public IPositionPairWithDelta Create(IPositionAccessor measureAccessor, IPositionAccessor referenceAccessor, CursorPositionDeltaStrategy deltaStrategy)
        {
            // The reference accessor's unit is not read; all increments and digits follow the
            // measure position's unit.
            var unit = measureAccessor.Position.Unit;
            var increments = UnitProperties.GetDefaultIncrementList(unit);
            var defaultIncrement = UnitProperties.GetDefaultIncrement(unit);
            var decimalDigitCount = UnitProperties.GetDefaultDecimalDigitCount(unit);

            switch (deltaStrategy)
            {
                case CursorPositionDeltaStrategy.Simple:
                    return new SimpleDeltaCursorPositionPair(measureAccessor, referenceAccessor, _movingModeAccessor, increments, defaultIncrement
                        , decimalDigitCount, nameof(CursorPositionPairFactory), true);

                case CursorPositionDeltaStrategy.Absolute:
                    return new AbsoluteDeltaCursorPositionPair(measureAccessor, referenceAccessor, _movingModeAccessor, increments, defaultIncrement
                        , decimalDigitCount, nameof(CursorPositionPairFactory), true);

                // Any strategy other than Simple or Absolute throws NotSupportedException instead
                // of returning null, including an integer cast to the enum that names no member.
                default:
                    throw new NotSupportedException(string.Format("Invalid or unsupported delta strategy '{0}'.", deltaStrategy));
            }
        }
    }
}
