/*
 * Presents a scan's amplitudes as a read-only float list scaled by a percentage factor. Indexing
 * reads the current scan on each access and stores no copy, and UpdateSource swaps the scan
 * underneath.
 */
namespace Minoza.Model.Layout.Data
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using Minoza.BusinessCore.Data;
    using Minoza.Model.Tool;

    internal sealed class BusinessAScanAmplitudeReadonlyList : IReadOnlyList<float>, IDisposable
    {
        readonly float _conversionRatio;
        /// <summary>
        /// The same enumerator instance is re-initialized and returned by every GetEnumerator call,
        /// so enumerations of one list share its state.
        /// </summary>
        readonly GenericListEnumerator<float> _enumerator;

        IAScan _businessAScan;

        public float this[int index] => _businessAScan.AmplitudeAt(index) * _conversionRatio;

        public int Count => _businessAScan.PointCount;

        public BusinessAScanAmplitudeReadonlyList(IAScan businessAScan, float percentageMode)
        {
            // Zero or negative modes are rejected because they would zero or flip every amplitude.
            if (percentageMode <= 0)
            {
                throw new InvalidOperationException("Invalid percentage mode");
            }

            // Example: a mode of 200 gives a factor of 2, so an amplitude of 40 reads as 80; a
            // mode of 100 leaves amplitudes unchanged.
            _conversionRatio = percentageMode / 100f;
            UpdateSource(businessAScan);
            _enumerator = new GenericListEnumerator<float>();
        }

        public void Dispose()
        {
            _enumerator.Dispose();
        }

        public void UpdateSource(IAScan businessAScan)
        {
            _businessAScan = businessAScan;
        }

        public IEnumerator<float> GetEnumerator()
        {
            _enumerator.Initialize(this);
            return _enumerator;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
