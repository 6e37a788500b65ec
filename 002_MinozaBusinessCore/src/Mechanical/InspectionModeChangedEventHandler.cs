/*
 * Parameterless callback type used by IEncoding.InspectionModeChanged.
 */
namespace Minoza.BusinessCore.Mechanical
{
    public delegate void InspectionModeChangedEventHandler();
}
