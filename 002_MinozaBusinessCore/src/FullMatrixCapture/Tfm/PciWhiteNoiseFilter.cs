/*
 * Keeps a phase-coherence noise threshold derived from a percentile and from how many pulsers and
 * receivers are in use. Every change of threshold or enabled state is reported through
 * OnWhiteNoiseFilterChanged, carrying both current values. Setting Quantile clips it and
 * recomputes the threshold, and any change to either element list recomputes it again with the
 * stored quantile.
 */
using System;
using System.Collections.Specialized;

using BaseUtil.Net.Collections;
using BaseUtil.Net.Math;

using MathNet.Numerics;

using Minoza.Model.UltrasoundTechnology.TotalFocusingMethod;

namespace Minoza.BusinessCore.FullMatrixCapture.Tfm
{
    internal class PciWhiteNoiseFilter : IPciWhiteNoiseFilter
    {
        private readonly IObservableList<uint> _pulsers;

        private readonly IObservableList<uint> _receivers;

        private double _quantileValue;

        private double _thresholdValue;

        private bool _isEnabled;

        public double MinimumPercent => 0;

        /// <summary>
        /// An upper bound below 100 keeps the erf argument in CalculateThreshold below 1, where
        /// ErfInv stays finite.
        /// </summary>
        public double MaximumPercent => 99.99999;

        public double Quantile
        {
            get
            {
                return _quantileValue;
            }

            set
            {
                double clippedValue = Clipping.Clip(value, MinimumPercent, MaximumPercent);
                _quantileValue = clippedValue;
                Threshold = CalculateThreshold(_quantileValue);
            }
        }

        public bool IsEnabled
        {
            get
            {
                return _isEnabled;
            }

            set
            {
                _isEnabled = value;
                OnWhiteNoiseFilterChanged?.Invoke(_thresholdValue, value);
            }
        }

        public double Threshold
        {
            get
            {
                return _thresholdValue;
            }

            set
            {
                _thresholdValue = value;
                OnWhiteNoiseFilterChanged?.Invoke(value, _isEnabled);
            }
        }

        public event Action<double, bool> OnWhiteNoiseFilterChanged;

        /// <summary>
        /// Quantile is set before subscribing to the lists, so the first threshold uses the element
        /// counts present at construction.
        /// </summary>
        internal PciWhiteNoiseFilter(IObservableList<uint> pulsers, IObservableList<uint> receivers)
        {
            _pulsers = pulsers;
            _receivers = receivers;
            Quantile = 95;
            _pulsers.CollectionChanged += OnChanged;
            _receivers.CollectionChanged += OnChanged;
        }

        private void OnChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Threshold = CalculateThreshold(_quantileValue);
        }

        /// <summary>
        /// The enabled flag is written to the field, so no event fires for it alone. The following
        /// Quantile assignment raises one event that already carries the copied flag.
        /// </summary>
        public void CopyValuesFrom(IPciWhiteNoiseFilter other)
        {
            _isEnabled = other.IsEnabled;
            Quantile = other.Quantile;
        }

        /// <summary>
        /// Computes sqrt(2)·ErfInv(sqrt(q/100)) / sqrt(pulsers·receivers). For q = 95 with 16
        /// pulsers and 16 receivers this is about 2.24 / 16 ≈ 0.14. With either list empty the
        /// divisor is zero and the double result is positive infinity.
        /// </summary>
        private double CalculateThreshold(double quantile)
        {
            double erfArg = Math.Sqrt(quantile / 100);
            double erfInvArg = SpecialFunctions.ErfInv(erfArg);
            return Math.Sqrt(2) * erfInvArg / Math.Sqrt(_pulsers.Count * _receivers.Count);
        }
    }
}
