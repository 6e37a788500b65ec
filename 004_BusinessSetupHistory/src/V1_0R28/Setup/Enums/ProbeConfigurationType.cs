/*
 * Lists six probe configurations: array layouts (0 to 3) before element layouts (4, 5).
 */
namespace BusinessSetupHistory.V1_0R28.Setup.Enums
{
    public enum ProbeConfigurationType
    {
        SingleLinearArray, 
        DualLinearArray,
        DualLinearCorrosion,
        DualMatrixArray,

        SingleElement,
        DualElement
    }
}
