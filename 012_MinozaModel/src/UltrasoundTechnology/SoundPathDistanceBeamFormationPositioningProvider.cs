/*
 * Wraps another gate positioning provider whose segment Y values are times in microseconds, and
 * converts each Y into a sound-path distance in the currently selected distance unit. X passes
 * through unchanged. The velocity's value and unit are read at conversion time, so results follow
 * velocity changes without any event. FormationChanged accepts and discards handlers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.Layout;
using Minoza.Model.Tool;
using UltrasoundFoundation;

namespace Minoza.Model.UltrasoundTechnology
{
    internal sealed class SoundPathDistanceBeamFormationPositioningProvider : IContextGatePositioningProvider
    {
        /// <summary>
        /// The empty add and remove accessors mean that subscribing has no effect and no handler is
        /// ever called.
        /// </summary>
        public event EventHandler FormationChanged
        {
            // unused and does not need to be now for step/point controls
            add { }
            remove { }
        }

        public SoundPathDistanceBeamFormationPositioningProvider(IContextGatePositioningProvider businessSoundPathPositioningProvider,
                                                                 IReadOnlyNumericProperty<double> velocityAccessor)
        {
            // Both dependencies are required, and a null one throws ArgumentNullException.
            _businessSoundPathPositioningProvider = businessSoundPathPositioningProvider ?? throw new ArgumentNullException(nameof(businessSoundPathPositioningProvider));
            _velocityAccessor                     = velocityAccessor ?? throw new ArgumentNullException(nameof(velocityAccessor));
        }

        public IReadOnlyList<TwoDimensionalSegment> GetContextGatePositions(int contextId, int gateId)
        {
            var businessPositionsInTime = _businessSoundPathPositioningProvider.GetContextGatePositions(contextId, gateId);
            // ToList runs the lazy conversion now, so the unit and velocity are read during this
            // call and not when the caller enumerates.
            return ConvertPositions(businessPositionsInTime).ToList();
        }

        private IEnumerable<TwoDimensionalSegment> ConvertPositions(IEnumerable<TwoDimensionalSegment> businessPositionsInTime)
        {
            foreach (var businessPosition in businessPositionsInTime)
            {
                yield return new TwoDimensionalSegment
                {
                    Start = ConvertPosition(businessPosition.Start),
                    End = ConvertPosition(businessPosition.End)
                };
            }
        }

        private TwoDimensionalPoint ConvertPosition(TwoDimensionalPoint businessPositionInTime)
        {
            // Reads the distance unit currently selected in the shared Units instance on every
            // point.
            var timeUnit = Units.Instance.DistanceUnitType.Value;
            // Y is converted from microseconds with Full path correction to the distance unit with
            // Half path correction. Neither side uses angle correction, and the angle is 0
            // degrees.
            var distance = ConversionUtils.Convert(businessPositionInTime.Y,
                                         UnitType.Microsecond, UltrasoundFoundation.PathCorrectionType.Full, UltrasoundFoundation.AngleCorrectionType.None,
                                         timeUnit, UltrasoundFoundation.PathCorrectionType.Half, UltrasoundFoundation.AngleCorrectionType.None,
                                         _velocityAccessor.Value, _velocityAccessor.Unit,
                                         0, UnitType.Degree );
            return new TwoDimensionalPoint
            {
                X = businessPositionInTime.X,
                Y = distance
            };
        }

        private readonly IContextGatePositioningProvider _businessSoundPathPositioningProvider;
        private readonly IReadOnlyNumericProperty<double> _velocityAccessor;
    }
}
