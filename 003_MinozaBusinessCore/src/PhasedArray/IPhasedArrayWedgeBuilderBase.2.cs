/*
 * Declares the editable settings of a phased-array wedge. Identifiers are observable string values
 * and dimensions are bounded doubles. Offsets live in a nested builder. WedgePart is the only
 * plain get/set property. A Changed event and Reset complete the contract.
 */
using BaseUtil.Net.Value;
using Minoza.Model.Probe;

namespace Minoza.BusinessCore.PhasedArray
{
    public interface IPhasedArrayWedgeBuilderBase
    {
        IObservableValue<string> Model { get; }

        IObservableValue<string> Serie { get; }
        
        IObservableValue<string> UserDefinedIdentifier { get; }
        
        IBoundedValue<double> Angle { get; }
        
        IBoundedValue<double> Height { get; }
        
        IBoundedValue<double> Length { get; }
        
        IBoundedValue<double> Width { get; }
        
        IBoundedValue<double> Velocity { get; }

        /// <summary>
        /// Offsets have their own builder with separate Reset, Initialize and BuildResult methods.
        /// </summary>
        IPhasedArrayWedgeOffsetBuilder OffsetBuilder { get; }

        IBoundedValue<double> PartDiameter { get; }

        WedgePartType WedgePart { get; set; }

        event ProbeChanged Changed;

        void Reset();
    }
}
