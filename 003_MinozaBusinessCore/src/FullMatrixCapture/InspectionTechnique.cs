/*
 * Lists the two inspection techniques, pulse-echo and tandem, with the explicit numeric values 0
 * and 1.
 */
namespace Minoza.BusinessCore.FullMatrixCapture
{
    public enum InspectionTechnique
    {
        PulseEcho = 0,
        Tandem = 1
    }
}
