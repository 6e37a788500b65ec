/*
 * Defines a chain of position processors that each adjust or filter a request passed by reference,
 * then hand it to Next. The sound-path corrector turns a raw time into a half-path distance. The
 * filter drops requests outside an optional distance range and may ask the caller to stop. The
 * offsetter shifts the angle-corrected surface value. A processor that returns without CallNext
 * ends the chain for that request, so order matters: a step reading a value must come after the
 * one that writes it.
 */
using System;
namespace Minoza.BusinessCore.Volumetry
{
    internal struct PositionProcessRequest
    {
        public Minoza.BusinessCore.Data.Positions Positions { get; set; }

        public bool PointIsValid { get; set; }
        public bool StopProcessing { get; set; }
        public int LegIndex { get; set; }
    }

    internal abstract class PositionProcessor
    {
        public abstract void Process(ref PositionProcessRequest request);
        public PositionProcessor Next { get; set; }

        /// <summary>
        /// Passing by ref keeps one request shared across the chain, so flags set by a late
        /// processor are seen by the caller; a null Next ends the chain.
        /// </summary>
        protected void CallNext(ref PositionProcessRequest request)
        {
            Next?.Process(ref request);
        }
    }

    internal class AngleCorrectedSurfacePointOffsetter : PositionProcessor
    {
        private readonly float _offset;

        public AngleCorrectedSurfacePointOffsetter(float offset)
        {
            _offset = offset;
        }

        public override void Process(ref PositionProcessRequest request)
        {
            Minoza.BusinessCore.Data.Positions positions = request.Positions;
            ApplyOffset(ref positions);
            request.Positions = positions;
            CallNext(ref request);
        }

        private void ApplyOffset(ref Minoza.BusinessCore.Data.Positions positions)
        {
            // Only meaningful after a processor that sets AngleCorrectedSurface, otherwise a later
            // one would overwrite the shift.
            positions.AngleCorrectedSurface += _offset;
        }
    }

    internal class SoundPathCorrector : PositionProcessor
    {
        private const float HalfhPathMultiplier = 0.5f;

        private readonly float _wedgeVelocity;
        private readonly float _specimenVelocity;

        internal float BeamAndWedgeDelay { get; }

        public SoundPathCorrector(float beamAndWedgeDelay, float wedgeVelocity, float specimenVelocity)
        {
            if (beamAndWedgeDelay < 0)
                throw new ArgumentException("Negative beam and wedge delay is not possible.");
            if (wedgeVelocity <= 0 || specimenVelocity <= 0)
                throw new ArgumentException("Null or negative velocity is not possible.");
            BeamAndWedgeDelay = beamAndWedgeDelay;
            _wedgeVelocity = wedgeVelocity;
            _specimenVelocity = specimenVelocity;
        }

        #region public methods

        public override void Process(ref PositionProcessRequest request)
        {
            Minoza.BusinessCore.Data.Positions positions = request.Positions;
            // Subtracting the delay leaves the time spent beyond the beam and wedge; the result
            // can be negative.
            positions.SoundPathTime -= BeamAndWedgeDelay;
            positions.HalfPathDistance = CalculateHalfPathDistance(positions.SoundPathTime);
            request.Positions = positions;
            CallNext(ref request);
        }

        public float CalculateHalfPathDistance(float specimenTime)
        {
            // The round-trip time is halved before scaling, e.g. time 10 with delay 2 becomes 8 in
            // Process, then 4 here, times the specimen velocity.
            specimenTime *= HalfhPathMultiplier;
            float velocity = ChooseVelocity(specimenTime);
            return specimenTime * velocity;
        }

        public float CalculateHalfPathDistanceFromElementTime(float elementTime)
        {
            float specimenTimeInHalfPath = elementTime - BeamAndWedgeDelay;
            return CalculateHalfPathDistance(specimenTimeInHalfPath);
        }

        #endregion

        #region private methods

        /// <summary>
        /// Receives the halved time; a negative value means the echo lies before the specimen, so
        /// the wedge velocity is used.
        /// </summary>
        private float ChooseVelocity(float distance)
        {
            //on wedge if distance is negative
            if (distance < 0)
                return _wedgeVelocity;
            return _specimenVelocity;
        }
        #endregion
    }

    internal class HalfPathDistanceFilter : PositionProcessor
    {
        public float? MinimumValue { get; set; }
        public float? MaximumValue { get; set; }
        public bool StopOnMaximumReached { get; set; }
        public Action PositionsKeptHandler { get; set; }
        public override void Process(ref PositionProcessRequest request)
        {
            // A null bound disables that side of the check; a rejected point is not forwarded, and
            // this method only clears PointIsValid, never sets it.
            if (MinimumValue != null && request.Positions.HalfPathDistance < MinimumValue)
            {
                request.PointIsValid = false;
                return;
            }
            if (MaximumValue != null && request.Positions.HalfPathDistance > MaximumValue)
            {
                request.PointIsValid = false;
                // Past the maximum, the caller may stop feeding further positions when
                // StopOnMaximumReached is set.
                request.StopProcessing = StopOnMaximumReached;
                return;
            }
            PositionsKeptHandler?.Invoke();
            CallNext(ref request);
        }
    }
}
