using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Unit;
using Minoza.BusinessCore.Data;
using UltrasoundFoundation;

namespace Minoza.BusinessCore.Calibration
{
    /// <summary>
    ///     Defines default values for some setttings
    /// </summary>
    public static class DefaultValues
    {
        /// <summary>
        ///     Default echo gate width in millimeter
        /// </summary>
        public static readonly double GateAWidthInMillimeter = 6;

        /// <summary>
        ///     Default echo gate threshold
        /// </summary>
        public static readonly double GateAThreshold = 1;

        /// <summary>
        ///     TCG and TFM depth start in meter
        /// </summary>
        public static readonly double TcgTfmDepthStart = 0.005;

        /// <summary>
        ///     TCG and TFM depth end in meter
        /// </summary>
        public static readonly double TcgTfmDepthEnd = 0.01;
    }

    /// <summary>
    /// Handlers call AbortAction to cancel the action; the default false lets it proceed.
    /// </summary>
    public class LosingCalibrationEventArgs : EventArgs
    {
        public IEnumerable<CalibrationType> WhichCalibrations { get; }

        public bool ShouldAbortAction { get; private set; }

        public void ConfirmAction()
        {
            ShouldAbortAction = false;
        }

        public void AbortAction()
        {
            ShouldAbortAction = true;
        }

        public LosingCalibrationEventArgs(IEnumerable<CalibrationType> whichCalibrations)
        {
            WhichCalibrations = whichCalibrations;
        }
    }

    /// <summary>
    /// True-depth targets give a distance per context from each refracted angle; half-path targets
    /// use one shared value.
    /// </summary>
    [Obsolete("Use CalibrationService to create IWedgeDelayCalibrationInputs instead")]
    public class WedgeDelayCalibrationInputs
    {
        /// <summary>
        ///     Target context group for calibration
        /// </summary>
        public IPhasedArrayConventionalContextGroup TargetContextGroup { get; set; }

        /// <summary>
        ///     Target context ids for calibration
        /// </summary>
        public IEnumerable<uint> ContextIds { get; set; }

        /// <summary>
        ///     Position envelope for calibration
        /// </summary>
        public ICScanDataCollectionByContext PositionEnvelope { get; set; }

        /// <summary>
        ///     Target echo fullpath distance inside the specimen per context id (i.e. sound fullpath minus wedge fullpath)
        /// </summary>
        public IReadOnlyDictionary<uint, double> TargetEchoDistances { get; private set; }

        public bool IsTrueDepthMode { get; private set; }

        /// <summary>
        ///     EchoTime of the measured echo (i.e. time of flight minus wedge delay)
        /// </summary>
        public double? MeasuredEchoTime { get; private set; }

        /// <summary>
        ///     Sets target as depth (or true depth if in dual element mode)
        /// </summary>
        /// <param name="depth"></param>
        /// <param name="unit"></param>
        public void SetTargetDistancesFromTrueDepth(double depth, UnitType unit)
        {
            if (TargetContextGroup is null)
            {
                throw new ArgumentNullException($"Please set {nameof(TargetContextGroup)} first");
            }

            IsTrueDepthMode = true;
            MeasuredEchoTime = null;
            // Null ContextIds means every context in the group. An unknown id throws when the
            // dictionary is built.
            IEnumerable<IContext> contexts = ContextIds?.Select(id => TargetContextGroup.ContextCollection[id]) ??
                                             TargetContextGroup.ContextCollection.Values;
            var velocity = TargetContextGroup.Velocity.TotalVelocity;
            TargetEchoDistances = contexts.ToDictionary(context => context.ID, context =>
            {
                var angle = context.BeamPositioning.RefractedAngle;
                return depth.Convert(unit, PathCorrectionType.True, AngleCorrectionType.Nominal,
                    UnitType.Second, PathCorrectionType.Nominal, AngleCorrectionType.True,
                    velocity.Value, velocity.Unit, angle.Value, angle.Unit
                    );
            });
        }

        /// <summary>
        ///     Sets target as half path
        /// </summary>
        /// <param name="distance"></param>
        /// <param name="unit"></param>
        public void SetTargetDistancesFromHalfPath(double distance, UnitType unit)
        {
            if (TargetContextGroup is null)
            {
                throw new ArgumentNullException($"Please set {nameof(TargetContextGroup)} first");
            }

            IsTrueDepthMode = false;
            MeasuredEchoTime = null;
            IEnumerable<uint> contextIds = ContextIds ?? TargetContextGroup.ContextCollection.Keys;
            var velocity = TargetContextGroup.Velocity.TotalVelocity;
            // The half path is doubled for the round trip. Example: 10 mm gives the time for a 20
            // mm full path.
            var soundFullPath = distance.Convert(unit, UnitType.Second, velocity.Value, velocity.Unit) * 2;
            TargetEchoDistances = contextIds.ToDictionary(contextId => contextId, contextId => soundFullPath);
        }

        /// <summary>
        ///     Sets the target for single context usage, requesting measured echo time and echo distance
        /// </summary>
        /// <param name="measuredEchoFullPathTime"></param>
        /// <param name="targetEchoDistance"></param>
        public void SetTarget(double measuredEchoFullPathTime, double targetEchoDistance)
        {
            if (TargetContextGroup is null)
            {
                throw new ArgumentNullException($"Please set {nameof(TargetContextGroup)} first");
            }

            // This is only meant for a single context, so a group with more than one context is
            // rejected even when ContextIds names one.
            if ((ContextIds is not null && ContextIds.Count() > 1) || TargetContextGroup.Contexts.Count > 1)
            {
                throw new InvalidOperationException($"Single context only.");
            }            

            IsTrueDepthMode = false;
            // The position envelope is cleared because the measured time is supplied directly
            // instead.
            PositionEnvelope = null;
            MeasuredEchoTime = measuredEchoFullPathTime;
            IEnumerable<uint> contextIds = ContextIds ?? TargetContextGroup.ContextCollection.Keys;
            var velocity = TargetContextGroup.Velocity.TotalVelocity;
            // The target distance must already be in meters, and it is not doubled: it is taken as
            // a full path.
            var soundFullPath = targetEchoDistance.Convert(UnitType.Meter, UnitType.Second, velocity.Value, velocity.Unit);
            TargetEchoDistances = contextIds.ToDictionary(contextId => contextId, contextId  => soundFullPath);
        }
    }

    /// <summary>
    /// Both echo times are full path, and both target distances are full path inside the specimen.
    /// </summary>
    public class VelocityCalibrationInputs
    {
        /// <summary>
        ///     Target context group for calibration
        /// </summary>
        public IPhasedArrayConventionalContextGroup TargetContextGroup { get; set; }

        /// <summary>
        ///     EchoTime of the measured echo (i.e. full path)
        /// </summary>
        public double FirstMeasuredEchoTime { get; set; }

        /// <summary>
        ///     EchoTime of the second measured echo (i.e. full path)
        /// </summary>
        public double SecondMeasuredEchoTime { get; set; }

        /// <summary>
        ///     The first Target echo fullpath distance inside the specimen
        /// </summary>
        public double FirstTargetEchoFullpathDistance { get; set; }

        /// <summary>
        ///     The second Target echo fullpath distance inside the specimen
        /// </summary>
        public double SecondTargetEchoFullpathDistance { get; set; }
    }
}
