/*
 * What data is stored: All is 0 and the default, CScan is 1.
 */
namespace BusinessSetupHistory.V1_0R25.Setup.Enums
{
    public enum DataStorageType
    {
    	All,
    	CScan
    }
}
