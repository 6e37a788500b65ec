namespace Minoza.Model.Layout.Data
{
    using System;
    using System.Collections.Generic;
    using BaseUtil.Net.Data;
    using BaseUtil.Net.Unit;
    using Minoza.BusinessCore.Data;
    using Minoza.Model.Display.Colors;
    using Minoza.Model.Layout.Configuration;
    using DataType = Minoza.Model.Data.DataType;
    using DepthAxis = Minoza.Model.Layout.Axes.IAxis;

    /// <summary>
    /// Turns the multi-context envelope of one group into <see cref="ITwoDimensionalCycle"/>s for
    /// the envelope scan. Amplitudes are scaled by the percentage mode; positions are placed on
    /// the depth axis when one is set, otherwise on the axis carried by the data.
    /// </summary>
    /// <remarks>
    /// This class is thread-safe; handlers are called under its lock, as in the other adapters.
    /// </remarks>
    internal sealed class EnvelopeCycleBusinessPipelineAdapter
    {
        private readonly object _dataAccessLock = new object();
        private readonly List<TwoDimensionalCycleHandler> _cycleHandlers = new List<TwoDimensionalCycleHandler>();

        private IGroupDataAccessor _envelopeGroupDataAccessor;
        private DepthAxis _depthAxis;
        private float _percentageMode = 100f;

        public void SubscribeCycleHandler(TwoDimensionalCycleHandler cycleHandler)
        {
            lock (_dataAccessLock)
            {
                _cycleHandlers.Add(cycleHandler);
            }
        }

        public void UnsubscribeCycleHandler(TwoDimensionalCycleHandler cycleHandler)
        {
            lock (_dataAccessLock)
            {
                _cycleHandlers.Remove(cycleHandler);
            }
        }

        public void SetEnvelopeScanGroupDataAccessor(IGroupDataAccessor groupDataAccessor)
        {
            lock (_dataAccessLock)
            {
                _envelopeGroupDataAccessor = groupDataAccessor ?? throw new ArgumentNullException(nameof(groupDataAccessor));
            }
        }

        /// <summary>
        /// Percentage mode applied to amplitudes; for example 80 shows a value of 50 as 40.
        /// </summary>
        public void SetPercentageMode(float percentageMode)
        {
            if (percentageMode <= 0)
            {
                throw new ArgumentOutOfRangeException(nameof(percentageMode), percentageMode, "Invalid percentage mode");
            }

            lock (_dataAccessLock)
            {
                _percentageMode = percentageMode;
            }
        }

        /// <summary>
        /// Axis on which positions are drawn; it is read on each cycle, so zooming it is followed.
        /// </summary>
        public void SetDepthAxis(DepthAxis depthAxis)
        {
            lock (_dataAccessLock)
            {
                _depthAxis = depthAxis ?? throw new ArgumentNullException(nameof(depthAxis));
            }
        }

        public void WriteData(IBusinessCycleData cycleData)
        {
            if (cycleData == null)
            {
                return;
            }

            lock (_dataAccessLock)
            {
                // Nothing is built while nobody listens.
                if (_cycleHandlers.Count == 0)
                {
                    return;
                }

                if (_envelopeGroupDataAccessor == null || !_envelopeGroupDataAccessor.IsInitialized)
                {
                    return;
                }

                var envelope = GetMatchingEnvelope(cycleData, _envelopeGroupDataAccessor.GroupDataId);
                if (envelope == null)
                {
                    return;
                }

                var cycle = CreateCycle(envelope);
                foreach (var cycleHandler in _cycleHandlers.ToArray())
                {
                    cycleHandler?.Invoke(cycle);
                }
            }
        }

        private EnvelopeCycle CreateCycle(ICScanDataCollectionByContext envelope)
        {
            var count = envelope.Count;
            var absoluteYValues = new float[count];
            var ratioOfYAxisValues = new float[count];
            var amplitudes = new float[count];
            var yAxisStart = 0f;

            for (var index = 0; index < count; ++index)
            {
                var sample = envelope.ElementAt(index);
                amplitudes[index] = sample.Value;

                if (sample.Type == DataType.Position)
                {
                    SetPosition(sample, index, absoluteYValues, ratioOfYAxisValues, ref yAxisStart);
                }
                else
                {
                    // Same scaling as the A-scan amplitudes, and ratios on the data axis.
                    var value = sample.Value * _percentageMode / 100f;
                    absoluteYValues[index] = value;
                    ratioOfYAxisValues[index] = ToRatio(value, sample.Axis);
                    yAxisStart = (float)(sample.Axis?.Start ?? 0d);
                }
            }

            var dataSet = new EnvelopeDataSet(EnvelopeCycle.EnvelopeIdentifier, UltrasoundColors.EnvelopeSignalColor,
                                              absoluteYValues, ratioOfYAxisValues, amplitudes, yAxisStart);
            return new EnvelopeCycle(dataSet);
        }

        private void SetPosition(ICScanData sample, int index, float[] absoluteYValues, float[] ratioOfYAxisValues, ref float yAxisStart)
        {
            var dataAxis = sample.Axis;
            if (_depthAxis == null)
            {
                absoluteYValues[index] = sample.Value;
                ratioOfYAxisValues[index] = ToRatio(sample.Value, dataAxis);
                yAxisStart = (float)(dataAxis?.Start ?? 0d);
                return;
            }

            // The value is brought to the unit of the depth axis when both are of the same kind;
            // otherwise it is used as is.
            double value = sample.Value;
            var depthUnit = _depthAxis.Start.Unit;
            if (dataAxis != null && dataAxis.Unit != depthUnit && UnitUtils.IsConversionPossible(dataAxis.Unit, depthUnit))
            {
                value = value.Convert(dataAxis.Unit, depthUnit);
            }

            absoluteYValues[index] = (float)value;
            ratioOfYAxisValues[index] = (float)_depthAxis.ConvertValueToRatio(value);
            yAxisStart = (float)_depthAxis.Start.Value;
        }

        private static float ToRatio(float value, IReadOnlyAxis axis)
        {
            if (axis == null || axis.Range == 0)
            {
                return 0f;
            }

            return (float)((value - axis.Start) / axis.Range);
        }

        private static ICScanDataCollectionByContext GetMatchingEnvelope(IBusinessCycleData cycleData, int groupDataId)
        {
            if (cycleData.MultiContextCScanDataEnvelopes == null)
            {
                return null;
            }

            foreach (var envelope in cycleData.MultiContextCScanDataEnvelopes)
            {
                var envelopeData = envelope?.EnvelopeData;
                if (envelopeData != null && envelopeData.GroupDataID == groupDataId)
                {
                    return envelopeData;
                }
            }

            return null;
        }
    }
}
