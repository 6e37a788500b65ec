/*
 * Serializable marker that tells whether an axis layout is primary or secondary.
 */
namespace Minoza.BusinessCore.PhasedArray
{
    [System.Serializable]
    public enum PhasedArrayAxisLayoutType
    {
        Primary,
        Secondary
    }
}
