/*
 * Fields shared by the single and dual wedge builders: identity strings, bounded dimensions, angle
 * and velocity, an offset sub-builder, part diameter and type, a change event and Reset.
 */
using BaseUtil.Net.Value;
using Minoza.Model.Probe;
using System;

namespace Minoza.BusinessCore.PhasedArray
{
    public interface IPhasedArrayWedgeBuilderBase
    {
        IObservableValue<String> Model { get; }
        IObservableValue<String> Serie { get; }
        IObservableValue<String> UserDefinedIdentifier { get; }
        IBoundedValue<double> Angle { get; }
        IBoundedValue<double> Height { get; }
        IBoundedValue<double> Length { get; }
        IBoundedValue<double> Width { get; }
        IBoundedValue<double> Velocity { get; }
        IPhasedArrayWedgeOffsetBuilder OffsetBuilder { get; }
        IBoundedValue<double> PartDiameter { get; }
        /// <summary>
        /// WedgePart is a plain get/set property, unlike the observable and bounded fields around
        /// it.
        /// </summary>
        WedgePartType WedgePart { get; set; }

        event ProbeChanged Changed;

        void Reset();
    }
}
