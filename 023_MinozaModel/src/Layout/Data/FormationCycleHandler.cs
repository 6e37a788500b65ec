/*
 * Delegate type for callbacks that receive one formation cycle and return nothing.
 */
namespace Minoza.Model.Layout.Data
{
    public delegate void FormationCycleHandler(IFormationCycle cycle);
}
