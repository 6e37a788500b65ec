using static Minoza.SetupHistoryConverter.ReflectionConverter;

namespace BusinessSetupHistory.V1_0R2
{
	static class SetupConverter
	{
		public static BusinessSetupHistory.V1_0R2.Setup.BusinessSetup Convert(BusinessSetupHistory.V1_0R1.Setup.BusinessSetup source, AutomaticConvertHandler automaticConvert)
		{
			// The V1_0R1 to V1_0R2 step is handed whole to the legacy routine.
			return OldSetupConverter.Convert(source);
		}
	}
}
