/*
 * Names the beam formation kinds, from custom and conventional to sectorial and compound.
 */
namespace Minoza.BusinessCore.Setup.Enums
{
    public enum BeamFormationType
    {
        Custom,
        Conventional,
        Linear,
        LinearAtZero,
        CouplingCheck,
        Sectorial,
        Compound,
        TotalFocusingMethod,
        LateralSectorial
    }
}
