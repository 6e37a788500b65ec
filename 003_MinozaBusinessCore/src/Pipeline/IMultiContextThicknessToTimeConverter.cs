/*
 * Converts one thickness in millimeters into a float per context, optionally adding beam delays.
 */
namespace Minoza.BusinessCore.Pipeline
{
    public interface IMultiContextThicknessToTimeConverter
    {
        float[] ConvertForAllContexts(double thicknessInMillimeters, bool addBeamDelays);
    }
}
