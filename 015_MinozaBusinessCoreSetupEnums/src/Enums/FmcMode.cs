/*
 * Names five capture modes built from real, phase and other components.
 */
namespace Minoza.BusinessCore.Setup.Enums
{
    public enum FmcMode
    {
        FMC_Mode_Real,
        FMC_Mode_Real_Img,
        FMC_Mode_Real_Img_Phase,
        FMC_Mode_Real_Phase,
        FMC_Mode_Phase
    }
}
