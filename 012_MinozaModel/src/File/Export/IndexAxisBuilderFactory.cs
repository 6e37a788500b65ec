/*
 * Chooses the index axis builder for a formation type. Sectorial, compound, linear and custom
 * formations each have their own builder; any other type uses the patch's own index axis.
 */
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.Model.File.Export
{
    internal class IndexAxisBuilderFactory : IIndexAxisBuilderFactory
    {
        public IIndexAxisBuilder CreateBuilder(FormationType formationType)
        {
            switch (formationType)
            {
                case FormationType.Sectorial:
                    return new SectorialIndexAxisBuilder();
                case FormationType.Compound:
                    return new CompoundIndexAxisBuilder();
                case FormationType.Linear:
                    return new LinearIndexAxisBuilder();
                case FormationType.Custom:
                    return new CustomIndexAxisBuilder();
                default:
                    return new DefaultIndexAxisBuilder();
            }
        }
    }
}
