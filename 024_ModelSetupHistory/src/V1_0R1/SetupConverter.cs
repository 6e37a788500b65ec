using Minoza.SetupHistoryConverter;
using Minoza.SetupHistoryConverter.ReflectionConverter;

namespace ModelSetupHistory.V1_0R1
{
}
