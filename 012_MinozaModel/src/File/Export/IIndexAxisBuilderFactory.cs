/*
 * Picks an index axis builder according to a formation type.
 */
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.Model.File.Export
{
    internal interface IIndexAxisBuilderFactory
    {
        IIndexAxisBuilder CreateBuilder(FormationType formationType);
    }
}
