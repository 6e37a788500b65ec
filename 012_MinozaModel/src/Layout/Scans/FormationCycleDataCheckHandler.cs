/*
 * Checks incoming formation cycles against the ultrasound axis given at construction. Each
 * non-empty cycle's Y-axis start and range are converted to millimeters and compared with the axis
 * start and range. The first mismatch sets a flag, and every later Push then returns at once.
 * Disposal releases nothing.
 */
using BaseUtil.Net.Math;
using BaseUtil.Net.Unit;
using Minoza.Model.Layout.Axes;
using Minoza.Model.Layout.Data;
using System;
using IAxis = Minoza.Model.Layout.Axes.IAxis;

namespace Minoza.Model.Layout.Scans
{
    internal class FormationCycleDataCheckHandler : IDisposable
    {
        public FormationCycleDataCheckHandler(IAxis ultrasoundAxis)
        {
            _ultrasoundAxis = ultrasoundAxis;
        }

        public void Push(IFormationCycle dataCycle)
        {
            // Once a mismatch has been found the flag stays set for the life of the handler, so no
            // later cycle is checked again.
            if (_stopChecking || (dataCycle is EmptyFormationCycle))
            {
                return;
            }

            // Start and range are both read in the cycle's single Y-axis unit, while the axis
            // gives a separate unit for each value.
            bool isValidYAxisStart = CheckValue(dataCycle.YAxis.Start,
                                   dataCycle.YAxis.Unit,
                                   _ultrasoundAxis.Start.Value,
                                   _ultrasoundAxis.Start.Unit);
            if (!isValidYAxisStart)
            {
                _stopChecking = true;
            }

            // Range is checked even when start already failed. It can only set the flag, never
            // clear it.
            bool isValidYAxisRange = CheckValue(dataCycle.YAxis.Range,
                                   dataCycle.YAxis.Unit,
                                   _ultrasoundAxis.Range.Value,
                                   _ultrasoundAxis.Range.Unit);
            if (!isValidYAxisRange)
            {
                _stopChecking = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected void Dispose(bool disposing)
        {
            //Dispose does nothing by intention.
        }

        /// <summary>
        /// Brings both values to millimeters and then compares them with a tolerance argument of
        /// 0.1. For example, 0.05 m becomes 50 mm before the comparison. If either unit cannot be
        /// converted to millimeters, the values count as not matching.
        /// </summary>
        private bool CheckValue(double dataValue, UnitType dataUnit,
                double axisValue, UnitType axisUnit)
        {
            double dataValueMm = dataValue;
            double axisValueMm = axisValue;

            if (dataUnit != UnitType.Millimeter)
            {
                if (!UnitUtils.IsConversionPossible(dataUnit, UnitType.Millimeter))
                {
                    return false;
                }

                dataValueMm = UnitUtils.Convert(dataValue, dataUnit, UnitType.Millimeter);
            }

            if (axisUnit != UnitType.Millimeter)
            {
                if (!UnitUtils.IsConversionPossible(axisUnit, UnitType.Millimeter))
                {
                    return false;
                }

                axisValueMm = UnitUtils.Convert(axisValue, axisUnit, UnitType.Millimeter);
            }

            return Comparison.AreApproximatelyEqual(dataValueMm, axisValueMm, 0.1);
        }

        private Axes.IAxis _ultrasoundAxis;

        /// <summary>
        /// Latched to true by the first failed check in Push and never reset.
        /// </summary>
        private bool _stopChecking = false;
    }
}
