using Minoza.BusinessCore.Setup;
using Minoza.BusinessSetup;
using Minoza.Model.Setup;
using Minoza.ModelSetup;
using Minoza.BusinessSetupHistory;
using Minoza.ModelSetupHistory;
using BusinessSetupError = Minoza.BusinessSetupHistory.BusinessSetupError;
using ErrorCode = Minoza.Model.File.LegacyConversionErrorCode;


namespace LegacyFileAdapter
{
    /// <summary>
    /// Has no members; nothing in the shown code uses it.
    /// </summary>
    public class ModelConverter
    {

    }
}
