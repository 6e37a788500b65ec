/*
 * Defines a conventional transducer: identification strings, inspection and probe frequencies,
 * round and rectangular elements, and solid and contour geometry. It also defines a matching
 * builder whose observable, bounded and choice values are loaded, edited and turned into a
 * ConventionalTransducer.
 */
using System;
using BaseUtil.Net.Value;
using Minoza.Model.Probe;

namespace Minoza.BusinessCore.Conventional
{
    public interface IConventionalTransducer : IEquatable<IConventionalTransducer>
    {
        string Model { get; }
        string Serie { get; }
        string UserDefinedIdentifier { get; }
        double InspectionFrequency { get; }
        double ProbeFrequency { get; }
        /// <summary>
        /// Round and rectangular elements are exposed side by side, while the builder below chooses
        /// between them through its GeometryType ElementShape value.
        /// </summary>
        IConventionalRoundElement RoundElement { get; }
        IConventionalRectangularElement RectangularElement { get; }
        ITransformableSolid Shape { get; }
        ITransformableContour SideContour { get; }
        ITransformableContour TopContour { get; }
        ITransformableContour EndContour { get; }
        bool IsUnknown();
    }

    /// <summary>
    /// Editable counterpart of IConventionalTransducer that supports Reset, Initialize from an
    /// existing transducer, and BuildResult to produce the concrete type.
    /// </summary>
    public interface IConventionalTransducerBuilder
    {
        event ProbeChanged Changed;

        IObservableValue<string> Model { get; }
        IObservableValue<string> Serie { get; }
        IObservableValue<string> UserDefinedIdentifier { get; }
        IBoundedValue<double> InspectionFrequency { get; }
        IBoundedValue<double> ProbeFrequency { get; }
        IChoiceValue<GeometryType> ElementShape { get; }
        IBoundedValue<double> ElementLength { get; }
        IBoundedValue<double> ElementWidth { get; }
        IBoundedValue<double> ElementDiameter { get; }
        void Reset();
        void Initialize(IConventionalTransducer transducer);
        /// <summary>
        /// Checks the transducer passed in, not the values currently held by this builder.
        /// </summary>
        bool IsValid(IConventionalTransducer transducer);
        ConventionalTransducer BuildResult();
    }
}
