/*
 * Lists probe configurations, numbered from 0 in declaration order.
 */
namespace BusinessSetupHistory.V1_0R23.Setup.Enums
{
    public enum ProbeConfigurationType
    {
    	SingleLinearArray,
    	DualLinearArray,
    	DualLinearCorrosion,
    	DualMatrixArray,
    	SingleElement
    }
}
