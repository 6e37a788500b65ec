/*
 * Turns a quantile percentage into a noise threshold and reports every change of that threshold or
 * of the enabled flag through OnWhiteNoiseFilterChanged. The quantile is clipped to 0 through
 * 99.99999 before use. The threshold depends on the pulser and receiver counts, so it is
 * recomputed whenever either list changes.
 */
using System;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Math;
using MathNet.Numerics;

namespace Minoza.BusinessCore.FullMatrixCapture
{
    internal class PciWhiteNoiseFilter : Minoza.Model.UltrasoundTechnology.TotalFocusingMethod.IPciWhiteNoiseFilter
    {
        private readonly IObservableList<uint> _pulsers;
        private readonly IObservableList<uint> _receivers;
        public event Action<double, bool> OnWhiteNoiseFilterChanged;

        public double MinimumPercent => 0;
        public double MaximumPercent => 99.99999;

        private double _quantileValue;
        private double _thresholdValue;
        private bool _isEnabled;

        public double Quantile
        {
            get => _quantileValue;
            set
            {
                // Out-of-range input is clamped, not rejected, so 150 is stored as 99.99999.
                var clippedValue = Clipping.Clip(value, MinimumPercent, MaximumPercent);
                _quantileValue = clippedValue;
                // Goes through the Threshold setter so that listeners hear of the new value.
                Threshold = CalculateThreshold(_quantileValue);
            }
        }

        public bool IsEnabled
        {
            get => _isEnabled;
            set
            {
                _isEnabled = value;
                OnWhiteNoiseFilterChanged?.Invoke(_thresholdValue, value);
            }
        }

        public double Threshold
        {
            get => _thresholdValue;
            set
            {
                _thresholdValue = value;
                OnWhiteNoiseFilterChanged?.Invoke(value, _isEnabled);
            }
        }

        internal PciWhiteNoiseFilter(IObservableList<uint> pulsers, IObservableList<uint> receivers)
        {
            _pulsers = pulsers;
            _receivers = receivers;
            // Both lists must already be assigned here because computing the threshold reads their
            // counts; 95 is the starting quantile.
            Quantile = 95;

            _pulsers.CollectionChanged += OnChanged;
            _receivers.CollectionChanged += OnChanged;
        }

        private void OnChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            Threshold = CalculateThreshold(_quantileValue);
        }

        public void CopyValuesFrom(Model.UltrasoundTechnology.TotalFocusingMethod.IPciWhiteNoiseFilter other)
        {
            // Writes the field directly, so no event fires for the flag alone; the Quantile setter
            // below raises one event that carries both the new threshold and this flag.
            _isEnabled = other.IsEnabled;
            Quantile = other.Quantile;
        }

        private double CalculateThreshold(double quantile)
        {
            // Takes the inverse error function of the square root of the fraction, e.g. 95 gives
            // ErfInv(0.9747), about 1.571.
            var erfinv = SpecialFunctions.ErfInv(Math.Sqrt(quantile / 100f));
            // Scales by the square root of pulsers times receivers; with 16 of each, 1.414 × 1.571
            // / 16 gives about 0.139.
            var threshold = Math.Sqrt(2f) * erfinv / Math.Sqrt(_pulsers.Count * _receivers.Count);
            return threshold;
        }
    }
}
