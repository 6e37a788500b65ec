using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Builder;
using Minoza.BusinessCore.Data;
using Minoza.BusinessCore.Setup.Calibration;
using UltrasoundFoundation;

namespace Minoza.BusinessCore.Calibration
{
    /// <summary>
    /// Contains the inputs for the wedge delay calibration.
    /// </summary>
    public class WedgeDelayCalibrationInputs : CalibrationInputsWithCompensationGain, IWedgeDelayCalibrationInputs
    {
        /// <summary>
        /// The position envelope data.
        /// </summary>
        public ICScanDataCollectionByContext PositionEnvelope { get; set; }

        /// <summary>
        /// The echo distances of the defect echo.
        /// </summary>
        public IReadOnlyDictionary<uint, double> TargetEchoDistances { get; internal set; }

        /// <summary>
        /// Whether the calibration step is in true depth mode or not.
        /// </summary>
        public bool IsTrueDepthMode { get; internal set; }

        /// <summary>
        /// The configuration to use for wedge delay calibration inputs.
        /// </summary>
        /// <param name="targetContextGroup">The group selected to be the measured context group.</param>
        public WedgeDelayCalibrationInputs(IPhasedArrayConventionalContextGroup targetContextGroup)
            : base(targetContextGroup, null)
        {
        }

        /// <summary>
        /// The measured echo TOF if only one channel was selected to calibrate.
        /// </summary>
        public double? MeasuredEchoTime { get; internal set; }

        /// <summary>
        /// Sets the wedge delay calibration to work on True Depth mode.
        /// </summary>
        /// <param name="depth">The true depth on target echo.</param>
        /// <param name="unit">The mode unit, either mm or inch</param>
        public void SetTargetDistancesFromTrueDepth(double depth, UnitType unit)
        {
            // Every setter needs the group for its contexts and velocity, so a missing group is
            // rejected before any state changes.
            if (TargetContextGroup == null)
            {
                throw new ArgumentNullException($"Please set {nameof(TargetContextGroup)} first");
            }

            // Switching mode discards any echo time measured before, so a stale single-channel
            // time is never used with distance targets.
            IsTrueDepthMode = true;
            MeasuredEchoTime = null;

            // Restricts to the selected ContextIds when set, otherwise uses every context of the
            // group; an id missing from the collection makes the indexer throw.
            IEnumerable<IContext> contexts = ContextIds?.Select(id => TargetContextGroup.ContextCollection[id])
                                             ?? TargetContextGroup.ContextCollection.Values;
            IBoundedValue<double> groupVelocity = TargetContextGroup.Velocity.TotalVelocity;

            // Each context gets its own full sound path because the conversion from true depth
            // depends on that context's refracted angle, so contexts with different angles get
            // different targets for the same depth.
            TargetEchoDistances = contexts.ToDictionary(context => context.ID,
                context =>
                {
                    double refractedAngle = context.BeamPositioning.RefractedAngle;
                    return ConversionUtils.Convert(depth, unit, PathCorrectionType.Half, AngleCorrectionType.TrueDepth,
                        UnitType.Second,
                        PathCorrectionType.Full, AngleCorrectionType.None, groupVelocity.Value,
                        groupVelocity.Unit, refractedAngle, UnitType.Degree);
                });
        }

        /// <summary>
        /// Sets the wedge delay calibration to work on Half-Path mode.
        /// </summary>
        /// <param name="distance">The value of the target half path distance.</param>
        /// <param name="unit">The unit of the distance.</param>
        public void SetTargetDistancesFromHalfPath(double distance, UnitType unit)
        {
            if (TargetContextGroup == null)
            {
                throw new ArgumentNullException($"Please set {nameof(TargetContextGroup)} first");
            }

            IsTrueDepthMode = false;
            MeasuredEchoTime = null;

            IEnumerable<uint> contextIds = ContextIds ?? TargetContextGroup.ContextCollection.Keys;
            IBoundedValue<double> groupVelocity = TargetContextGroup.Velocity.TotalVelocity;
            // The half path is doubled into a full-path time (s), for example 25 mm at 5000 m/s gives 10 µs,
            // so all targets share one value regardless of angle.
            double soundFullPath =
                ConversionUtils.Convert(distance, unit, UnitType.Second, groupVelocity.Value,
                    groupVelocity.Unit) * 2.0;

            TargetEchoDistances = contextIds.ToDictionary(contextId => contextId, contextId => soundFullPath);
        }

        /// <summary>
        /// Sets the wedge delay calibration to work on Half-Path mode with a known target echo, single channel.
        /// </summary>
        /// <param name="measuredEchoFullPathTime">The value of the target media time, measured in calibration.</param>
        /// <param name="targetEchoDistance">The value of the target distance of the echo, expected in mm.</param>
        public void SetTarget(double measuredEchoFullPathTime, double targetEchoDistance)
        {
            if (TargetContextGroup == null)
            {
                throw new ArgumentNullException($"Please set {nameof(TargetContextGroup)} first");
            }

            // Only one context is allowed, either through ContextIds or in the group itself,
            // because a single measured echo time cannot stand for several channels.
            if((ContextIds != null && ContextIds.Count() > 1) || TargetContextGroup.Contexts.Count > 1)
                throw new InvalidOperationException("Single context only.");

            IsTrueDepthMode = false;
            // The position envelope does not apply when the echo time is given directly, so it is
            // cleared here.
            PositionEnvelope = null;
            MeasuredEchoTime = measuredEchoFullPathTime;
            IEnumerable<uint> contextIds = ContextIds ?? TargetContextGroup.ContextCollection.Keys;
            IBoundedValue<double> groupVelocity = TargetContextGroup.Velocity.TotalVelocity;
            // The target distance is converted from millimetres to a time (s) using the group
            // velocity; no doubling is applied, unlike the half-path mode.
            double soundFullPath =
                ConversionUtils.Convert(targetEchoDistance, UnitType.Millimeter, UnitType.Second, groupVelocity.Value,
                    groupVelocity.Unit);

            TargetEchoDistances = contextIds.ToDictionary(contextId => contextId, contextId => soundFullPath);
        }
    }

    /// <summary>
    /// Contains the request outputs of a wedge delay calibration.
    /// </summary>
    public class WedgeDelayCalibrationResult : IWedgeDelayCalibrationResult
    {
        /// <summary>
        /// Asemblies a <see cref="WedgeDelayCalibrationResult"/> class.
        /// </summary>
        /// <param name="valid">Whether the result is valid or not.</param>
        /// <param name="targetGroup">The calibrated context group.</param>
        /// <param name="beamDelays">The computed beam delays for all contexts of the group.</param>
        public WedgeDelayCalibrationResult(bool valid, IPhasedArrayConventionalContextGroup targetGroup,
            IReadOnlyDictionary<uint, double> beamDelays)
        {
            IsValid = valid;
            TargetGroup = targetGroup;
            BeamDelays = beamDelays;
            // Captures the current beam delay of each calibrated context at construction, so
            // Cancel restores the values present before this result existed, not those before
            // Apply.
            _oldBeamDelays = new Dictionary<uint, double>();
            foreach (uint cid in beamDelays.Keys)
            {
                _oldBeamDelays[cid] = TargetGroup.ContextCollection[cid].BeamDelay;
            }
        }

        /// <summary>
        /// Indicates whether the beam delay calibration was successful or not.
        /// </summary>
        public bool IsValid { get; }

        /// <summary>
        /// The calibrated context.
        /// </summary>
        public IPhasedArrayConventionalContextGroup TargetGroup { get; }

        /// <summary>
        /// Contains the computed beam delays. Usually the key is the context ID and the value is the computed beam delay value, in seconds.
        /// </summary>
        public IReadOnlyDictionary<uint, double> BeamDelays { get; }

        /// <summary>
        /// Apply the beam delay calibration to the target context group.
        /// </summary>
        /// <param name="setCalibrationState">If True, it sets the correct state of the wedge delay calibrated to True. Else it won't change the context group calibration state.</param>
        public void Apply(IEnumerable<uint> contexts = null, bool setCalibrationState = true)
        {
            if (!IsValid)
            {
                throw new InvalidOperationException("Cannot apply invalid result");
            }

            // The cast assumes the group's state is this CalibrationState type; any other
            // implementation throws here.
            CalibrationState state = (CalibrationState)TargetGroup.CalibrationState;
            //Gambiarra evril: When "Automatic Velocity" calibration is being made, for some reason it's necessary to invalidate the
            //wedge delay first then apply them later. Otherwise, all the velocity part don't work.
            state.SetWedgeDelayCalibrated(false);
            // Wedge delay is reset to false before writing the delays, so a caller passing
            // setCalibrationState false leaves the group uncalibrated rather than keeping an
            // earlier true.
            TargetGroup.SetMultipleBeamDelays(BeamDelays, UnitType.Second);
            if (setCalibrationState)
                state.SetWedgeDelayCalibrated(true);
        }

        public void Cancel()
        {
            // Restores in ascending context id order so the writes happen in a fixed sequence;
            // this only resets beam delays and leaves the calibration state unchanged.
            foreach (uint cid in _oldBeamDelays.Keys.OrderBy(k => k))
            {
                TargetGroup.ContextCollection[cid].BeamDelay = _oldBeamDelays[cid];
            }
        }

        private readonly Dictionary<uint, double> _oldBeamDelays;
    }
}
