/*
 * Editable transducer. Identity strings and the date are observable values, while frequencies,
 * elevation and element counts are bounded values. It has builders for both axes and for the
 * elements, and a change event, and BuildResult yields a PhasedArrayTransducer.
 */
using BaseUtil.Net.Value;
using Minoza.Model.Probe;
using System;

namespace Minoza.BusinessCore.PhasedArray
{
    public interface IPhasedArrayTransducerBuilder
    {
        IObservableValue<String> Serie { get; }
        IObservableValue<String> Model { get; }
        IObservableValue<String> Housing { get; }
        IObservableValue<String> UserDefinedIdentifier { get; }
        IObservableValue<DateTime> ProgrammationDate { get; }
        IBoundedValue<double> InspectionFrequency { get; }
        IBoundedValue<double> ProbeFrequency { get; }
        IBoundedValue<double> Elevation { get; }

        IPhasedArrayAxisLayoutBuilder PrimaryAxisBuilder { get; }
        IPhasedArrayAxisLayoutBuilder SecondaryAxisBuilder { get; }

        IPhasedArrayElementCollectionBuilder ElementsBuilder { get; }
        IBoundedValue<int> TotalElementQuantity { get; }
        IBoundedValue<int> FirstElementNumber { get; }

        event ProbeChanged Changed;

        void Reset();
        /// <summary>
        /// validate defaults to true and isEditable to false.
        /// </summary>
        void Initialize(IPhasedArrayTransducer transducer, bool validate = true, bool isEditable = false);
        void SetScanOffset(double scanOffset);
        PhasedArrayTransducer BuildResult();
    }
}
