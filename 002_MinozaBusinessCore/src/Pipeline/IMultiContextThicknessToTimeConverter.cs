/*
 * Turns one millimetre thickness into a float array for all contexts, with optional beam delays.
 */
namespace Minoza.BusinessCore.Pipeline
{
    public interface IMultiContextThicknessToTimeConverter
    {
        float[] ConvertForAllContexts(
            double thicknessInMillimeters,
            bool addBeamDelays);
    }
}
