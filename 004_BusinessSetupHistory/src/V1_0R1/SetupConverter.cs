using static Minoza.SetupHistoryConverter.ReflectionConverter;

namespace BusinessSetupHistory.V1_0R1
{
	static class SetupConverter
	{
		public static BusinessSetupHistory.V1_0R1.Setup.BusinessSetup Convert(BusinessSetupHistory.V1_0R0.Setup.BusinessSetup source, AutomaticConvertHandler automaticConvert)
		{
			// The V1_0R0 to V1_0R1 step is handed whole to the legacy routine.
			return OldSetupConverter.Convert(source);
		}
	}
}
