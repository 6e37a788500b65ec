/*
 * Describes one axis of a phased-array element layout as read-only values. A companion builder
 * exposes the same quantities as bounded or choice values for editing. The builder can be reset or
 * initialized from an existing layout, optionally as editable, and produces a
 * PhasedArrayAxisLayout.
 */
using System;
using BaseUtil.Net.Value;
using Minoza.Model.Probe;

namespace Minoza.BusinessCore.PhasedArray
{
    public interface IPhasedArrayAxisLayout : IEquatable<IPhasedArrayAxisLayout>
    {
        PhasedArrayAxisLayoutType Type { get; }

        double CasingLength { get; }

        double ElementGap { get; }

        double ElementLength { get; }

        int ElementQuantity { get; }

        double ElementPitch { get; }

        double ReferencePoint { get; }

        WiringDirection WiringDirection { get; }
    }

    public interface IPhasedArrayAxisLayoutBuilder
    {
        IBoundedValue<double> CasingLength { get; }

        IBoundedValue<double> ElementGap { get; }

        IBoundedValue<double> ElementLength { get; }

        IBoundedValue<int> ElementQuantity { get; }

        IBoundedValue<double> ReferencePoint { get; }

        /// <summary>
        /// TotalAperture exists only on the builder and has no counterpart on the layout.
        /// </summary>
        IBoundedValue<double> TotalAperture { get; }

        IChoiceValue<WiringDirection> WiringDirection { get; }

        void Reset();

        void Initialize(IPhasedArrayAxisLayout axisLayout, bool isEditable = false);

        PhasedArrayAxisLayout BuildResult();
    }
}
