using System;
using Minoza.BusinessCore.FullMatrixCapture;
using Minoza.Model.UltrasoundTechnology.Gate;

namespace Minoza.Model.Layout.Data
{
    /// <summary>
    /// Class TfmGate. This class cannot be inherited.
    /// </summary>
    public sealed class TfmGate : ITfmGate
    {
        /// <summary>
        /// Occurs when [changed].
        /// </summary>
        public event Action Changed;

        /// <summary>
        /// Box gate (actual data).
        /// </summary>
        private IBoxGate _boxGate;


        /// <summary>
        /// The TFM computation zone.
        /// </summary>
        private ITotalFocusingMethodComputationZone _zone;

        /// <summary>
        /// <inheritdoc cref="ITfmGate.IsVisible"/>
        /// </summary>
        public bool IsVisible
        {
            get
            {
                // Hidden both when no gate is bound and when the bound gate is disabled.
                return _boxGate != null && _boxGate.Enabled;
            }
        }

        /// <summary>
        /// <inheritdoc cref="ITfmGate.ThresholdRatio"/>
        /// </summary>
        public float ThresholdRatio
        {
            get
            {
                if (_boxGate == null)
                    return 0f;
                // Threshold is read as a percentage, so 50 gives 0.5. The float cast keeps the
                // division fractional.
                return ((float)_boxGate.Threshold) / 100f;
            }
        }

        /// <summary>
        /// <inheritdoc cref="ITfmGate.StartDepthRatio"/>
        /// </summary>
        public float StartDepthRatio
        {
            get
            {
                // Returns 0 while unbound, so callers can read this before binding.
                if (_boxGate == null || _zone == null)
                    return 0f;
                return GetDepthPositionRatio(_boxGate.DepthStart);
            }
        }

        /// <summary>
        /// <inheritdoc cref="ITfmGate.EndDepthRatio"/>
        /// </summary>
        public float EndDepthRatio
        {
            get
            {
                if (_boxGate == null || _zone == null)
                    return 0f;
                return GetDepthPositionRatio(_boxGate.DepthEnd);
            }

        }

        /// <summary>
        /// <inheritdoc />
        /// </summary>
        public void Dispose()
        {
            UnsubscribeFromEvents();
        }

        /// <summary>
        /// Binds the current gate to configuration represented by given <paramref name="boxGate"/> and given <paramref name="zone"/>.
        /// </summary>
        public void BindToConfiguration(IBoxGate boxGate, ITotalFocusingMethodComputationZone zone)
        {
            // Detach from the old gate before replacing it, so events from a gate that is no
            // longer bound are not forwarded.
            UnsubscribeFromEvents();
            _boxGate = boxGate;
            _zone = zone;
            SubscribeToEvents();
        }

        /// <summary>
        /// Unbinds the instance from bound data.
        /// </summary>
        public void UnbindFromConfiguration()
        {
            UnsubscribeFromEvents();
            _boxGate = null;
            _zone = null;
        }

        /// <summary>
        /// Unsubscribe from gate value-changed events.
        /// </summary>
        private void UnsubscribeFromEvents()
        {
            if (_boxGate != null)
                _boxGate.Changed -= OnBoxGateChanged;
        }

        /// <summary>
        /// Subscribe for gate value-changed events.
        /// </summary>
        private void SubscribeToEvents()
        {
            if (_boxGate != null)
                _boxGate.Changed += OnBoxGateChanged;
        }

        /// <summary>
        /// Gets the depth position ratio.
        /// </summary>
        private float GetDepthPositionRatio(double value)
        {
            // Position of the depth within the zone's depth offset range, e.g. minimum 10, maximum
            // 60 and value 35 give 0.5. Depths outside the range give values below 0 or above 1.
            // Equal minimum and maximum give infinity or NaN instead of an exception.
            return (float)((value - _zone.DepthOffsetMinimum.Value) / (_zone.DepthOffsetMaximum.Value - _zone.DepthOffsetMinimum.Value));
        }

        /// <summary>
        /// Called when gate value is changed.
        /// </summary>
        private void OnBoxGateChanged()
        {
            // Nothing is cached here, so listeners re-read the ratio properties to get the new
            // values.
            Changed?.Invoke();
        }
    }
}
