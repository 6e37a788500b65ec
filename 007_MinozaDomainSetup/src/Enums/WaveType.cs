/*
 * Wave types; PaUt holds a single value, while the TFM configuration holds lists.
 */
namespace Minoza.Domain.Setup.Enums
{
    public enum WaveType
    {
        Longitudinal,
        Transversal
    }
}
