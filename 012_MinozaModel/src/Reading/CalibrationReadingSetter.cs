/*
 * Keeps the current calibration reading-type list and pushes it to a calibration configurator. The
 * constructor checks both arguments and applies the initial list at once. SetCurrentReadings
 * applies a new list only when it differs from the stored one. Each application hands the list to
 * the configurator and then asks it to configure the current readings.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Minoza.Model.Reading
{
    internal class CalibrationReadingSetter : ICalibrationReadingsSetter
    {       
        private readonly ICalibrationReadingConfigurator _readingsConfigurator;
        /// <summary>
        /// Replaced only when SetCurrentReadings receives a list that differs element by element,
        /// so it always holds the list most recently sent to the configurator.
        /// </summary>
        private IReadOnlyList<ReadingType> _readingTypeList;

        internal CalibrationReadingSetter(ICalibrationReadingConfigurator readingConfigurator, IReadOnlyList<ReadingType> initialReadingsList)
        {
            if (readingConfigurator == null)
            {
                throw new ArgumentNullException("readingConfigurator");
            }

            if (initialReadingsList == null)
            {
                throw new ArgumentNullException("initialReadingsList");
            }
            _readingsConfigurator = readingConfigurator;
            _readingTypeList = initialReadingsList;
            SetConfiguration(initialReadingsList);
        }

        /// <inheritdoc />
        public void SetCurrentReadings(IReadOnlyList<ReadingType> readings)
        {
            if (readings == null)
            {
                throw new ArgumentNullException("readings");
            }

            // SequenceEqual compares in order, so the same types in another order count as a
            // change and reconfigure; an equal list returns without touching the configurator.
            if (readings.SequenceEqual(_readingTypeList))
            {
                return;
            }

            _readingTypeList = readings;
            SetConfiguration(readings);
        }

        /// <summary>
        /// The list must be set before ConfigureCurrentReadings, because
        /// CalibrationReadingsConfigurator builds readings from the stored list and returns early
        /// while none is set.
        /// </summary>
        private void SetConfiguration(IReadOnlyList<ReadingType> readings)
        {
            _readingsConfigurator.SetCalibrationReadingTypeList(readings);
            _readingsConfigurator.ConfigureCurrentReadings();
        }
    }
}
