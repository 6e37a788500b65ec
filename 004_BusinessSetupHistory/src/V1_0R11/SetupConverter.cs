using static Minoza.SetupHistoryConverter.ReflectionConverter;

namespace BusinessSetupHistory.V1_0R11
{
	static class SetupConverter
	{
		public static BusinessSetupHistory.V1_0R11.Setup.BusinessSetup Convert(BusinessSetupHistory.V1_0R10.Setup.BusinessSetup source, AutomaticConvertHandler automaticConvert)
		{
			// The V1_0R10 to V1_0R11 step is handed whole to the legacy routine.
			return OldSetupConverter.Convert(source);
		}
	}
}
