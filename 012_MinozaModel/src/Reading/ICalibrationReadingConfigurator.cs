/*
 * Disposable reading selection for calibration: it takes a list of calibration reading types and a
 * group, configures current readings on demand, and exposes selected active readings.
 */
using BaseUtil.Net.Collections;
using Minoza.Model.UltrasoundTechnology;
using System.Collections.Generic;

namespace Minoza.Model.Reading
{
	internal interface ICalibrationReadingConfigurator : IReadingSelection, System.IDisposable
    {
	    bool IsExecutingTests { get; set; }
	    
		void SetCalibrationReadingTypeList(IReadOnlyList<ReadingType> types);

		IObservableReadOnlyList<IReading> SelectedActiveReadings { get; }

		void ConfigureCurrentReadings();

		void SetGroup(IInternalGroup group);
	}
}
