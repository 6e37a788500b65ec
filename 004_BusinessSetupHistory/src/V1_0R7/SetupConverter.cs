using static Minoza.SetupHistoryConverter.ReflectionConverter;

namespace BusinessSetupHistory.V1_0R7
{
	static class SetupConverter
	{
		public static BusinessSetupHistory.V1_0R7.Setup.BusinessSetup Convert(BusinessSetupHistory.V1_0R6.Setup.BusinessSetup source, AutomaticConvertHandler automaticConvert)
		{
			// The V1_0R6 to V1_0R7 step is handed whole to the legacy routine.
			return OldSetupConverter.Convert(source);
		}
	}
}
