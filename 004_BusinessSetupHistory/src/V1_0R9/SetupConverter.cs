/*
 * Upgrades a V1_0R8 business setup to the V1_0R9 shape by passing the source to OldSetupConverter.
 */
using System;

using static Minoza.SetupHistoryConverter.ReflectionConverter;

namespace BusinessSetupHistory.V1_0R9
{
	static class SetupConverter
	{
		public static BusinessSetupHistory.V1_0R9.Setup.BusinessSetup Convert(BusinessSetupHistory.V1_0R8.Setup.BusinessSetup source, AutomaticConvertHandler automaticConvert)
		{
			// The R9 result comes entirely from OldSetupConverter.
			return OldSetupConverter.Convert(source);
		}
	}
}
