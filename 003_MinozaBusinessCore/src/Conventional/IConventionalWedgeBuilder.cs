/*
 * Editable counterpart of IConventionalWedge in which each property is a bounded, choice or
 * observable value, and offsets have their own sub-builder. After Reset or Initialize from a
 * wedge, BuildResult yields a ConventionalWedge, and a Changed event is exposed.
 */
using BaseUtil.Net.Value;
using Minoza.Model.Probe;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.BusinessCore.Conventional
{
    public interface IConventionalWedgeBuilder
    {
        IObservableValue<string> Model { get; }
        IObservableValue<string> Serie { get; }
        IObservableValue<string> UserDefinedIdentifier { get; }
        IBoundedValue<double> Angle { get; }
        IBoundedValue<double> WedgeAngle { get; }
        IBoundedValue<double> Velocity { get; }
        IBoundedValue<double> Delay { get; }
        IChoiceValue<WaveType> WaveType { get; }
        IBoundedValue<double> Length { get; }
        IBoundedValue<double> Width { get; }
        IBoundedValue<double> Height { get; }
        IBoundedValue<double> Inset { get; }
        /// <summary>
        /// Nested builder for the Primary, Secondary and Tertiary parts of the wedge's Offset.
        /// </summary>
        IConventionalWedgeOffsetBuilder OffsetBuilder { get; }
        event ProbeChanged Changed;

        void Reset();
        void Initialize(IConventionalWedge wedge);
        ConventionalWedge BuildResult();
    }
}
