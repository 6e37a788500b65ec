 /*
  * Holds the edit fields that both the single and the dual wedge builders inherit: observable
  * identity strings, bounded angle, dimensions and velocity, and an offset sub-builder.
  */
 using BaseUtil.Net.Value;

namespace Minoza.BusinessCore.PhasedArray
{
    public interface IPhasedArrayWedgeBuilderBase
    {
        IObservableValue<string> Serie { get; }

        IObservableValue<string> Model { get; }

        IObservableValue<string> UserDefinedIdentifier{ get; }

        IBoundedValue<double> Angle { get; }

        IBoundedValue<double> Height { get; }

        IBoundedValue<double> Length { get; }

        IBoundedValue<double> Width { get; }

        IBoundedValue<double> Velocity { get; }

        IPhasedArrayWedgeOffsetBuilder OffsetBuilder { get; }
    }
}
