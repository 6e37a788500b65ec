/*
 * Holds the input, the curve and the output of a distance-gain sizing calibration.
 * DistanceGainSizingInput carries the echo measurements, gains, attenuations, reflector data and
 * the target group. The output builds on ModifiedDistanceGainSizingOutput and stores NewGain.
 * Accept hands the input, the gain used during calibration and this output to the target group.
 * Reset puts that gain back and clears the group's calibration. Both do nothing while HasError
 * reports an error.
 */
using DGSCLI;
using Minoza.Model;
using Minoza.Model.UltrasoundTechnology.Sizing;
using Minoza.Model.UltrasoundTechnology.Sizing.Dgs;
using System.Collections.Generic;
using Minoza.BusinessCore.Setup;
using Reflector = Minoza.Model.UltrasoundTechnology.Sizing.Dgs.DistanceGainSizingReflectorType;

namespace Minoza.BusinessCore.Calibration.Dgs
{
    /// <summary>
    /// The output keeps this object after construction, so Accept and Reset reach the group through
    /// TargetGroup.
    /// </summary>
    public class DistanceGainSizingInput
    {
        public double EchoFullPathPositionInSecond { get; set; }
        public double EchoAmplitudeInPercent { get; set; }
        public double DeltaVkIndB { get; set; }
        public double DeltaVIndB { get; set; }
        public double SpecimenAttenuationIndBPerMeter { get; set; }
        public double ReflectorDiameterInMeter { get; set; }
        public Reflector ReflectorType { get; set; }
        public double CalibrationBlockAttenuationIndBPerMeter { get; set; }
        public double RegistrationLevelInMeter { get; set; }
        public IPhasedArrayConventionalContextGroup TargetGroup { get;set; }
    }

    /// <summary>
    /// Sizing curve backed by two lists that are only replaced together by Swap or emptied together
    /// by ClearPoints, and each of those raises Changed.
    /// </summary>
    internal sealed class DistanceGainSizing : IReadOnlySizingCurve
    {
        private readonly List<IReadOnlySizingPoint> _points = new List<IReadOnlySizingPoint>();
        private readonly List<float> _yCorrection = new List<float>();

        public event System.Action Changed;

        public int CapabilityIndex { get;}
        public IReadOnlyList<IReadOnlySizingPoint> Points
        {
            get { return _points; }
        }

        public IReadOnlyList<float> YCorrection
        {
            get { return _yCorrection; }
        }

        public bool IsSynchronized { get; set; }

        public double DelayInNanoseconds
        {
            // The curve has no delay of its own, so every caller gets zero.
            get { return 0; }
        }

        public int IndexOf(IReadOnlySizingPoint point)
        {
            return _points.IndexOf(point);
        }

        public SizingCurveInterpolationResult Interpolate(double position, CurveType curveType,
            out double interpolatedValue)
        {
            // curveType is not used: every request is answered by linear interpolation over
            // _points.
            return SizingCurveUtils.LinearInterpolate(_points, position, out interpolatedValue);
        }

        public bool IsDefaultCurve()
        {
            return false;
        }

        public SizingCurveSetup ExtractSetup()
        {
            return null;
        }
        public void RaiseChanged()
        {
            // The null check skips the call when no handler is subscribed; invoking a null event
            // would throw.
            if (Changed != null)
            {
                Changed.Invoke();
            }
        }

        public DistanceGainSizing Clone()
        {
            // Swap copies the current items into the new instance's own lists, so later edits to
            // either curve leave the other alone. Changed handlers and CapabilityIndex are not
            // carried over.
            var result = new DistanceGainSizing { IsSynchronized = IsSynchronized };
            result.Swap(_points, _yCorrection);
            return result;
        }

        internal void Swap(IEnumerable<IReadOnlySizingPoint> curve, IEnumerable<float> yCorrection)
        {
            // curve and yCorrection must be collections other than this instance's lists, because
            // these are cleared before the copy and passing them would leave both empty.
            _points.Clear();
            _points.AddRange(curve);
            _yCorrection.Clear();
            _yCorrection.AddRange(yCorrection);
            RaiseChanged();
        }


        internal void ClearPoints()
        {
            _points.Clear();
            _yCorrection.Clear();
            RaiseChanged();
        }
    }

    public class DistanceGainSizingOutput : ModifiedDistanceGainSizingOutput
    {
        private readonly DistanceGainSizingInput _input;
        private readonly double _gainUsedForCalibration;

        public DistanceGainSizingOutput(uint contextIndex, double gainUsedForCalibration, DGSResult result, DistanceGainSizingInput input) 
            : base(contextIndex, input, result, false)
        {
            _input = input;
            _gainUsedForCalibration = gainUsedForCalibration;
            // Example: DeltaVIndB 12 and SensitivityIndB 30 give a NewGain of 42 dB.
            NewGain = result.DeltaVIndB + result.SensitivityIndB;
        }

        public override void Accept()
        {
            // A failed calculation must not reach the group, so Accept becomes a no-op.
            if (HasError())
            {
                return;
            }
            _input.TargetGroup.ConfigureDistanceSizingCalibration(_input, _gainUsedForCalibration, this, ContextIndex);
        }

        public override void Reset()
        {
            if (HasError())
            {
                return;
            }
            IContextGroup ctxGrp = _input.TargetGroup;
            // Restores the total gain that was in force when calibration ran, before the stored
            // calibration is removed.
            ctxGrp.GroupGain.TotalGain.Value = _gainUsedForCalibration;
            _input.TargetGroup.ClearDistanceGainSizingCalibration();
        }
    }
}
