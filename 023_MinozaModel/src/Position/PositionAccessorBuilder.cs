/*
 * Fluent builder for IPositionAccessor. Each From and With method, and Reset as well, returns the
 * builder so that settings can be chained. Build then produces the accessor and takes an optional
 * name for debugging.
 */
using System;
using Minoza.Model.Data;
using Minoza.Model.UltrasoundTechnology;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value;

namespace Minoza.Model.Position
{
    /// <summary>
    /// Selects which position the accessor reads: the measure, the reference or the data position.
    /// </summary>
    public enum PositionType
    {
        Measure,
        Reference,
        Data
    }

    public interface IPositionAccessorBuilder
    {
        IPositionAccessorBuilder FromPositionType(PositionType positionType);
        IPositionAccessorBuilder FromAxisType(AxisType axisType);
        IPositionAccessorBuilder FromCurrentGroup();
        IPositionAccessorBuilder FromGroup(uint groupId);

        IPositionAccessorBuilder WithUnit(UnitType unit);
        /// <summary>
        /// Takes a function that returns the converter rather than a converter instance.
        /// </summary>
        IPositionAccessorBuilder WithUnitConverterAccessor(Func<IUnitConverter<double>> unitConverterAccessor);

        IPositionAccessorBuilder WithUltrasoundCorrectionType(UltrasoundCorrectionType correctionType);

        IPositionAccessorBuilder WithBoundaries(Boundary<double> boundary);
        IPositionAccessorBuilder WithResolution(Resolution<double> resolution);
        IPositionAccessorBuilder WithObservableResolution(IBoundedValue<double> observableResolution);

        IPositionAccessorBuilder Reset();
        IPositionAccessor Build(string debugName = "");
    }
}
