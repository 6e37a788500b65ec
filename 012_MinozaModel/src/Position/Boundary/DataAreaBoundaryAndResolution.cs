/*
 * Exposes the start, end and resolution of the merged data area axis as a delegated boundary and
 * resolution that always read the axis live. The three cached values exist only to detect which of
 * them actually moved when the axis raises Changed, so only the matching notifications are raised.
 * A StateChanging event from the state machine raises both boundary notifications unconditionally.
 * Dispose releases the delegated objects and drops both subscriptions.
 */
using System;
using BaseUtil.Net.Data;
using BaseUtil.Net.Extensions;
using BaseUtil.Net.Math;
using BaseUtil.Net.Value;
using Minoza.BusinessCore.FiniteStateMachine;

namespace Minoza.Model.Position.Boundary
{
    internal sealed class DataAreaBoundaryAndResolution : IAxisBoundaryAndResolution
    {
        private readonly IReadOnlyDiscreteAxis _mergedDataAreaAxis;
        private readonly FullBoundaryDelegated<double> _boundary;
        private readonly FixedResolutionDelegated<double> _resolution;
        private readonly IBusinessStateMachine _stateMachine;

        /// <summary>
        /// Seeded in the constructor before subscribing, so the first axis change is compared
        /// against the values at construction time.
        /// </summary>
        private double _startCache;
        private double _endCache;
        private double _resolutionCache;

        /// <summary>
        /// Boundary, i.e. range of possible physic values, of the displayer.
        /// </summary>
        public Boundary<double> Boundary => _boundary;

        /// <summary>
        /// Resolution (or nextStep), i.e. the smallest difference between 2 adjacent values, of the displayer.
        /// </summary>
        public Resolution<double> Resolution => _resolution;

        internal DataAreaBoundaryAndResolution(IBusinessStateMachine stateMachine, IReadOnlyDiscreteAxis mergedDataAreaAxis)
        {
            mergedDataAreaAxis.ThrowIfNull("mergedDataAreaAxis");
            _stateMachine = stateMachine;
            _mergedDataAreaAxis = mergedDataAreaAxis;

            _startCache = _mergedDataAreaAxis.Start;
            _endCache = _mergedDataAreaAxis.End;
            _resolutionCache = _mergedDataAreaAxis.Resolution;

            _boundary = new FullBoundaryDelegated<double>(GetMinimum, GetMaximum);
            _resolution = new FixedResolutionDelegated<double>(GetResolution);

            // The subscriptions are made last, once the delegated objects they notify exist.
            _stateMachine.StateChanging += OnStateChanging;
            _mergedDataAreaAxis.Changed += OnAxisChanged;
        }

        public void Dispose()
        {
            _boundary.Dispose();
            _resolution.Dispose();

            _stateMachine.StateChanging -= OnStateChanging;
            _mergedDataAreaAxis.Changed -= OnAxisChanged;
        }

        /// <summary>
        /// Triggered if axys is changed in an other state
        /// We recompute cache value, and notify.
        /// </summary>
        private void OnAxisChanged(object obj)
        {
            var start = _mergedDataAreaAxis.Start;
            // The approximate comparison ignores tiny floating-point noise; a start that moves
            // from 0.0 to 5.0 updates the cache and raises MinimumChanged, while a rounding
            // residue raises nothing.
            if (!Comparison.AreApproximatelyEqual(_startCache, start))
            {
                _startCache = start;
                _boundary.RaiseMinimumChanged();
            }

            var end= _mergedDataAreaAxis.End;
            if (!Comparison.AreApproximatelyEqual(_endCache, end))
            {
                _endCache = end;
                _boundary.RaiseMaximumChanged();
            }

            var resolution = _mergedDataAreaAxis.Resolution;
            if (!Comparison.AreApproximatelyEqual(_resolutionCache, resolution))
            {
                _resolutionCache = resolution;
                _resolution.RaiseResolutionChanged();
            }
        }

        private void OnStateChanging(object sender, State state)
        {
            // Resolution is not raised here and the caches are not refreshed; listeners re-read
            // the boundary through GetMinimum and GetMaximum.
            _boundary.RaiseMinimumChanged();
            _boundary.RaiseMaximumChanged();
        }

        private double GetMinimum()
        {
            // Reads the axis directly rather than the cache, so a listener always gets the current
            // value even if no notification was raised.
            return _mergedDataAreaAxis.Start;
        }

        private double GetMaximum()
        {
            return _mergedDataAreaAxis.End;
        }

        private double GetResolution()
        {
            return _mergedDataAreaAxis.Resolution;
        }
    }
}
