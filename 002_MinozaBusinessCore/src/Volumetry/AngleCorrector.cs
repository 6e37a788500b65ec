/*
 * A position-processing step that projects a half-path distance onto depth and surface using a
 * fixed refracted angle. Depth is the distance times the cosine of that angle. Surface is the
 * distance times its sine, times a skew factor computed once in the constructor. Process writes
 * the angle and both projections into the request's positions and then hands the request to the
 * next processor.
 */
using System;

namespace Minoza.BusinessCore.Volumetry
{
    using Data;
    using BaseUtil.Net.Math;
    using FocalLaws;
    using System.Diagnostics;
    
    internal class AngleCorrector : PositionProcessor
    {
        private readonly float _refractedAngle;
        private readonly float _cosRefractedAngle;
        private readonly float _sinRefractedAngle;
        private float _skewAngleSurfaceCorrection;
        private readonly bool _isReadingPA;

        public AngleCorrector(float refractedAngle, float skewAngle, bool isReadingPa)
        {
            _refractedAngle = refractedAngle;
            _isReadingPA = isReadingPa;
            var refractedAngleRadian = AngleConversion.ConvertDegreesToRadians(_refractedAngle);
            _cosRefractedAngle = (float)Math.Cos(refractedAngleRadian);
            _sinRefractedAngle = (float)Math.Sin(refractedAngleRadian);
            // This runs last because InitializeSurfaceCorrection reads both _refractedAngle and
            // _isReadingPA.
            InitializeSurfaceCorrection(skewAngle);
        }
        public override void Process(ref PositionProcessRequest request)
        {
            var positions = request.Positions;
            positions.Angle = _refractedAngle;
            var distance = positions.HalfPathDistance;
            positions.AngleCorrectedDepth = CalculateDepth(distance);
            positions.AngleCorrectedSurface = CalculateSurface(distance);
            // The changed positions are assigned back to the request before CallNext, so the next
            // processor sees the new values.
            request.Positions = positions;
            CallNext(ref request);        
        }

        public float CalculateDepth(float distance)
        {
            return distance * _cosRefractedAngle;
        }

        public float CalculateSurface(float distance)
        {
            return distance * _sinRefractedAngle * GetSkewAngleSurfaceCorrection();
        }
        private float GetSkewAngleSurfaceCorrection()
        {
            return _skewAngleSurfaceCorrection;
        }
        
        /// <summary>
        /// Returns true when the clipped skew lies in 45–135 or 225–315. For example, 90 and 270
        /// give true, while 0 and 180 give false.
        /// </summary>
        public static bool IsProbeIndexAxisOriented(float skewAngle)
        {
            skewAngle = ClipAngle(skewAngle);
            return (Comparison.IsGreaterThanOrEqual(skewAngle, 45d) && Comparison.IsSmallerThanOrEqual(skewAngle, 135)) ||
                   (Comparison.IsGreaterThanOrEqual(skewAngle, 225d) && Comparison.IsSmallerThanOrEqual(skewAngle, 315));

        }

        private void InitializeSurfaceCorrection(float skewAngle)
        {
            // A negative refracted angle points the other way, so the skew is turned by 180
            // degrees before the factor is chosen.
            if (_refractedAngle < 0)
                skewAngle += 180;
            InitializeSkewAngleSurfaceCorrection(skewAngle);
        }

        private void InitializeSkewAngleSurfaceCorrection(float skewAngle)
        {
            var skewAngleReference = skewAngle;
            // For phased-array reading, skews from 225 to 315 are shifted back by 180 degrees
            // before the trigonometry. For example, 270 becomes 90, so the factor is sin 90 = 1
            // instead of -1.
            if (skewAngle <= 315 && skewAngle >= 225 && _isReadingPA)
                skewAngleReference -= 180;
            var skewAngleRadian = AngleConversion.ConvertDegreesToRadians(skewAngleReference);
            
            
            // The axis test uses the unshifted skew, while the trigonometry uses the reference.
            // Skew 0 gives cos 0 = 1, and skew 180 gives cos 180 = -1.
            if (IsProbeIndexAxisOriented(skewAngle))
                _skewAngleSurfaceCorrection = (float)Math.Sin(skewAngleRadian);
            else
                _skewAngleSurfaceCorrection = (float)Math.Cos(skewAngleRadian);
        }
        

        /// <summary>
        /// Wraps into the range above 0 and up to 360, as judged by Comparison. For example, -90
        /// gives 270, and both 0 and 360 give 360.
        /// </summary>
        private static float ClipAngle(float angle)
        {
            while (Comparison.IsGreaterThanOrEqual(angle, 360f))
                angle -= 360;
            while(Comparison.IsSmallerThanOrEqual(angle, 0f))
                angle += 360;
            return angle;
        }
    }
}
