/*
 * Adds a builder step that supplies an observable specimen and returns the builder, so calls can
 * be chained.
 */
using BaseUtil.Net.Value;
using Minoza.BusinessCore.Specimen;

namespace Minoza.Model.Position
{
    internal interface IInternalPositionAccessorBuilder : IPositionAccessorBuilder
    {
        IPositionAccessorBuilder WithObservableSpecimen(IObservableValue<ISpecimen> observableSpecimen);
    }
}
