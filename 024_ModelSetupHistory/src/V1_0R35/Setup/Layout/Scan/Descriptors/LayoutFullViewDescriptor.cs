/*
 * Declares a full view descriptor class that carries no fields.
 */
namespace ModelSetupHistory.V1_0R35.Setup.Layout.Scan.Descriptors
{
    public class LayoutFullViewDescriptor
    {
        #region Variables

        #endregion
    }
}
