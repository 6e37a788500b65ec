/*
 * Describes a phased array transducer: its frequencies, primary and secondary axes, wiring axis,
 * element count and list, first element number and elevation.
 */
using System.Collections.Generic;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;

namespace Minoza.Model.Probe
{
    public interface IMultiElementTransducer
    {
        IValueProperty<string> SerialNumber { get; }
        INumericProperty<double> InspectionFrequency { get; }
        INumericProperty<double> ProbeFrequency { get; }
        ITransducerAxis PrimaryAxis { get; }
        ITransducerAxis SecondaryAxis { get; }
        IChoiceProperty<WiringAxis> WiringAxis { get; }
        INumericProperty<int> TotalElementQuantity { get; }
        /// <summary>
        /// The element list is read-only and is exposed separately from the TotalElementQuantity
        /// property.
        /// </summary>
        IReadOnlyList<ITransducerElement> Elements { get; }
        INumericProperty<int> FirstElementNumber { get; }
        INumericProperty<double> Elevation { get; }
    }
}
