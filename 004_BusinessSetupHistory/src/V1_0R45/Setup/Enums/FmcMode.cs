/*
 * Enumerates five FMC modes, named by which of Real, Img and Phase they include.
 */
using System;

namespace BusinessSetupHistory.V1_0R45.Setup.Enums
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
