/*
 * Builds index axis settings for a group within a patch.
 */
using Minoza.Model.Inspection;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.Model.File.Export
{
    internal interface IIndexAxisBuilder
    {
        AxisSettings BuildIndexAxis(IGroup group, IPatch patch);
    }
}
