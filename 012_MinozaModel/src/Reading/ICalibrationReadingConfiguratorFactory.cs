/*
 * Creates a calibration reading configurator bound to the given internal group.
 */
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.Model.Reading
{
    internal interface ICalibrationReadingConfiguratorFactory
    {
		ICalibrationReadingConfigurator CreateCalibrationReadingConfigurator(IInternalGroup group);
	}
}
