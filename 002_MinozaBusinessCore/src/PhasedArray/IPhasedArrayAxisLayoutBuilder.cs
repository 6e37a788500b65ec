/*
 * Editable counterpart of an axis layout in which each dimension is a bounded or choice value.
 * Initialize seeds it from an existing layout, optionally as editable, and BuildResult produces a
 * PhasedArrayAxisLayout. Pitch has no entry here, and TotalAperture has none in the layout.
 */
using BaseUtil.Net.Value;
using Minoza.Model.Probe;
using System;

namespace Minoza.BusinessCore.PhasedArray
{
    public interface IPhasedArrayAxisLayoutBuilder
    {
        IBoundedValue<double> CasingLength { get; }
        IBoundedValue<double> ElementGap { get; }
        IBoundedValue<double> ElementLength { get; }
        IBoundedValue<Int32> ElementQuantity { get; }
        IBoundedValue<double> ReferencePoint { get; }
        IBoundedValue<double> TotalAperture { get; }
        IChoiceValue<WiringDirection> WiringDirection { get; }

        void Reset();
        void Initialize(IPhasedArrayAxisLayout axisLayout, bool isEditable = false);
        PhasedArrayAxisLayout BuildResult();
    }
}
