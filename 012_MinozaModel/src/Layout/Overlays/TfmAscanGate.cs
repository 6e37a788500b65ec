/*
 * Exposes one box gate to an A-scan view as a colour, a threshold ratio, depth ratios within the
 * TFM computation zone, and a visibility flag. BindToConfiguration replaces the gate, zone,
 * application state and cursor index position, moves the Changed subscription to the new gate, and
 * raises Changed once. After that, Changed fires on every gate change. Cursor and show-gates
 * updates raise it only when they flip IsVisible. While no gate is bound, every getter falls back
 * to a neutral value.
 */
using System;
using BaseUtil.Net.Math;
using Minoza.BusinessCore.FullMatrixCapture;
using Minoza.Model.Display.Colors;
using Minoza.Model.Layout.Data;
using Minoza.Model.UltrasoundTechnology.Gate;
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.Layout.Utils;

namespace Minoza.Model.Layout.Overlays
{
    public sealed class TfmAscanGate : ITfmAscanGate
    {
        bool _showGates = true;
        IBoxGate _boxGate;
        ITotalFocusingMethodComputationZone _zone;
        double _currentIndexPosition;
        State _state;

        public event Action Changed;

        /// <summary>
        /// While unbound, Id and Color report gate A so the view still has a defined value.
        /// </summary>
        public GateID Id => _boxGate?.Id ?? GateID.A;

        public bool IsVisible
        {
            get
            {
                if (_boxGate == null)
                {
                    return false;
                }

                // In TCG App State, hide the other gates
                if (_boxGate.Id != GateID.A && _state == State.Calibration)
                {
                    return false;
                }

                // Outside calibration, a gate shows only when it is enabled, gates are switched
                // on, and the cursor index lies within the gate's index span, ends included.
                return _boxGate.Enabled && _showGates && IsCursorInsideGate();
            }
        }

        public Color Color
        {
            get
            {
                if (_boxGate == null)
                {
                    return UltrasoundColors.GateAColor;
                }

                return UltrasoundColors.GetGateColor(_boxGate.Id);
            }
        }

        public float ThresholdRatio
        {
            get
            {
                if (_boxGate == null)
                {
                    return 0f;
                }

                // Threshold is read as a percentage: a threshold of 40 gives 0.4.
                return (float)_boxGate.Threshold / 100f;
            }
        }

        public float StartDepthRatio
        {
            get
            {
                // Depth ratios need the zone for its depth offset bounds, so an unbound zone also
                // yields 0.
                if (_boxGate == null || _zone == null)
                {
                    return 0f;
                }

                return this.GetDepthPositionRatio(_boxGate.DepthStart);
            }
        }

        public float EndDepthRatio
        {
            get
            {
                if (_boxGate == null || _zone == null)
                {
                    return 0f;
                }

                return this.GetDepthPositionRatio(_boxGate.DepthEnd);
            }
        }

        public void Dispose()
        {
            UnsubscribeFromEvents();
        }

        public void BindToConfiguration(IBoxGate boxGate, ITotalFocusingMethodComputationZone zone, State state, double currentIndexPosition)
        {
            // The old gate is unsubscribed before the field is replaced; otherwise its Changed
            // event would keep reaching this instance.
            UnsubscribeFromEvents();

            _boxGate = boxGate;
            _zone = zone;
            _state = state;
            _currentIndexPosition = currentIndexPosition;

            SubscribeToEvents();

            OnBoxGateChanged();
        }

        public void UnbindFromConfiguration()
        {
            UnsubscribeFromEvents();

            // Changed is not raised on unbind, and _state and _currentIndexPosition keep their
            // last values.
            _boxGate = null;
            _zone = null;
        }

        public void SetCurrentIndexPosition(double currentIndexPosition)
        {
            // Visibility is sampled before and after the move. Moving the cursor while staying
            // inside, or while staying outside, the gate raises nothing; only crossing IndexStart
            // or IndexEnd does.
            bool wasVisible = IsVisible;

            _currentIndexPosition = currentIndexPosition;

            bool isVisible = IsVisible;
            if (wasVisible != isVisible)
            {
                OnBoxGateChanged();
            }
        }

        internal void UpdateShowGates(bool showGates)
        {
            bool wasVisible = IsVisible;

            _showGates = showGates;

            if (wasVisible != IsVisible)
            {
                OnBoxGateChanged();
            }
        }

        private void UnsubscribeFromEvents()
        {
            if (_boxGate != null)
            {
                _boxGate.Changed -= OnBoxGateChanged;
            }
        }

        private void SubscribeToEvents()
        {
            if (_boxGate != null)
            {
                _boxGate.Changed += OnBoxGateChanged;
            }
        }

        private float GetDepthPositionRatio(double value)
        {
            // Maps a depth onto 0..1 of the zone's depth offset span: a minimum of 10, a maximum
            // of 50 and a depth of 20 give (20 - 10) / 40 = 0.25. Depths outside the span give
            // ratios below 0 or above 1.
            double range = _zone.DepthOffsetMaximum.Value - _zone.DepthOffsetMinimum.Value;
            return (float)((value - _zone.DepthOffsetMinimum.Value) / range);
        }

        private bool IsCursorInsideGate()
        {
            return _currentIndexPosition.IsGreaterThanOrEqual(_boxGate.IndexStart) &&
                   _currentIndexPosition.IsSmallerThanOrEqual(_boxGate.IndexEnd);
        }

        private void OnBoxGateChanged()
        {
            Changed?.Invoke();
        }
    }
}
