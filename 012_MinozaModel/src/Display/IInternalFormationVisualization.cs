/*
 * A formation visualization that also exposes its internal group.
 */
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.Model.Display
{
    internal interface IInternalFormationVisualization : IFormationVisualization
    {
        IInternalGroup InternalGroup { get; }
    }
}
