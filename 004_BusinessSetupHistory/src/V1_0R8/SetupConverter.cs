using static Minoza.SetupHistoryConverter.ReflectionConverter;

namespace BusinessSetupHistory.V1_0R8
{
	static class SetupConverter
	{
		public static BusinessSetupHistory.V1_0R8.Setup.BusinessSetup Convert(BusinessSetupHistory.V1_0R7.Setup.BusinessSetup source, AutomaticConvertHandler automaticConvert)
		{
			// The V1_0R7 to V1_0R8 step is handed whole to the legacy routine.
			return OldSetupConverter.Convert(source);
		}
	}
}
