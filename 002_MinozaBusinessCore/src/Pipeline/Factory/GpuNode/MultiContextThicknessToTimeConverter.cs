/*
 * Turns one thickness into a gate start time for every context of a phased-array conventional
 * context group. It can also add each context's beam delay plus the group's wedge delay. The sound
 * velocity is read once in the constructor, while contexts, angles and delays are read on every
 * call.
 */
using System;
using BaseUtil.Net.Unit;
using BaseUtil.Net;
using UltrasoundFoundation;

namespace Minoza.BusinessCore.Pipeline.Factory.GpuNode
{
    /// <summary> Converts thickness to time. </summary>
    internal sealed class MultiContextThicknessToTimeConverter : IMultiContextThicknessToTimeConverter
    {
        private readonly IPhasedArrayConventionalContextGroup _contextGroup;
        private readonly double _velocityInMetersPerSecond;
        private readonly IUnitConverter<double> _microsecondToSecondConverter;

        public MultiContextThicknessToTimeConverter(IPhasedArrayConventionalContextGroup contextGroup)
        {
            if (contextGroup == null)
            {
                throw new ArgumentNullException(nameof(contextGroup));
            }
            _contextGroup = contextGroup;
            // Later changes to the group's velocity are not seen by this instance.
            _velocityInMetersPerSecond = contextGroup.Velocity.TotalVelocity.Value;
            _microsecondToSecondConverter = new UnitConverter<double>(UnitType.Second, UnitType.Microsecond);
        }

        /// <summary> Converts a thickness to time delay for each contexts. </summary>
        public float[] ConvertForAllContexts(double thicknessInMillimeters, bool addBeamDelays)
        {
            // The result has one entry per context, in the same order as the group's Contexts
            // list, and an empty group yields an empty array.
            float[] gateStarts = new float[_contextGroup.Contexts.Count];

            for (int i = 0; i < _contextGroup.Contexts.Count; ++i)
            {
                IContext context = _contextGroup.Contexts[i];

                // The beam and wedge delays are kept in microseconds and turned into seconds here.
                // For example, a 2 µs beam delay plus a 3 µs wedge delay adds 5e-6 s.
                var beamDelayToBeAdded = GetBeamDelayInSecondsToBeAdded(addBeamDelays, context);
                double refractedAngle = context.BeamPositioning.RefractedAngle;
                double timeInSeconds = ConvertThicknessToTimeInSeconds(thicknessInMillimeters, refractedAngle);

                // The sum is computed in double and only narrowed to float when stored.
                gateStarts[i] = (float)(timeInSeconds + beamDelayToBeAdded);
            }
            return gateStarts;
        }

        private double ConvertThicknessToTimeInSeconds(double thicknessInMillimeters, double refractedAngle)
        {
            // The thickness is treated as a half-path, true-depth value in millimeters and
            // converted to a full-path time in seconds without angle correction. The conversion
            // uses the stored velocity and the context's refracted angle in degrees.
            return ConversionUtils.Convert(thicknessInMillimeters,
                UnitType.Millimeter,
                PathCorrectionType.Half,
                AngleCorrectionType.TrueDepth,
                UnitType.Second,
                PathCorrectionType.Full,
                AngleCorrectionType.None,
                _velocityInMetersPerSecond,
                UnitType.MeterPerSecond,
                refractedAngle,
                UnitType.Degree
                );
        }

        private double GetBeamDelayInSecondsToBeAdded(bool addBeamDelays, IContext context)
        {
            // Without beam delays the gate start is the pure path time.
            if (!addBeamDelays)
            {
                return 0;
            }
            return _microsecondToSecondConverter.Convert(context.BeamDelay + _contextGroup.WedgeDelay.Value);
        }
    }
}
