using static Minoza.SetupHistoryConverter.ReflectionConverter;

namespace BusinessSetupHistory.V1_0R3
{
	static class SetupConverter
	{
		public static BusinessSetupHistory.V1_0R3.Setup.BusinessSetup Convert(BusinessSetupHistory.V1_0R2.Setup.BusinessSetup source, AutomaticConvertHandler automaticConvert)
		{
			// The V1_0R2 to V1_0R3 step is handed whole to the legacy routine.
			return OldSetupConverter.Convert(source);
		}
	}
}
