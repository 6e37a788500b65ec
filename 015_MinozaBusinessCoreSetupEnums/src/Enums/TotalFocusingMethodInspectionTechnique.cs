/*
 * Total focusing method technique: pulse-echo or tandem probe arrangement.
 */
namespace Minoza.BusinessCore.Setup.Enums
{
    public enum TotalFocusingMethodInspectionTechnique
    {
        PulseEcho,
        Tandem
    }
}
