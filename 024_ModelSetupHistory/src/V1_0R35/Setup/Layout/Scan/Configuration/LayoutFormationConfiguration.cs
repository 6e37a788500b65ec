/*
 * Declares an empty formation configuration class that carries no fields.
 */
namespace ModelSetupHistory.V1_0R35.Setup.Layout.Scan.Configuration
{
    public class LayoutFormationConfiguration
    {
        #region Variables
        #endregion
    }
}
