/*
 * Edits a transducer through observable and bounded values, with sub-builders for both axis
 * layouts and the element collection, and produces a PhasedArrayTransducer. By default Initialize
 * validates its input and leaves the values non-editable. A Changed event and a scan offset setter
 * complete the contract.
 */
using System;
using BaseUtil.Net.Value;
using Minoza.Model.Probe;

namespace Minoza.BusinessCore.PhasedArray
{
    public interface IPhasedArrayTransducerBuilder
    {
        IObservableValue<string> Serie { get; }

        IObservableValue<string> Model { get; }

        IObservableValue<string> Housing { get; }

        IObservableValue<string> UserDefinedIdentifier { get; }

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

        void Initialize(IPhasedArrayTransducer transducer, bool validate = true, bool isEditable = false );

        void SetScanOffset(double scanOffset);

        PhasedArrayTransducer BuildResult();
    }
}
