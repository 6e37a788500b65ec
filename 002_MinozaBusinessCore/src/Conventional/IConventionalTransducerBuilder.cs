using BaseUtil.Net.Value;
using Minoza.Model.Probe;
using System;

namespace Minoza.BusinessCore.Conventional
{
    /// <summary>
    /// Interface to implement by builders that create transducers.
    /// </summary>
    public interface IConventionalTransducerBuilder
    {
		/// <summary>
		/// An event raised when an accessor value changes.
		/// </summary>
		event ProbeChanged Changed;

		/// <summary>
		/// Gets the transducer's model
		/// </summary>
		IObservableValue<String> Model { get; }

		/// <summary>
		/// Gets the transducer's serial number
		/// </summary>
		IObservableValue<String> Serie { get; }

		/// <summary>
		/// Gets the transducer's user defined identification string.
		/// </summary>
		IObservableValue<string> UserDefinedIdentifier { get; }

		/// <summary>
		/// Gets the transducer's inspection frequency
		/// </summary>
		IBoundedValue<double> InspectionFrequency { get; }

		/// <summary>
		/// Gets the transducer's nominal frequency
		/// </summary>
		IBoundedValue<double> ProbeFrequency { get; }

		/// <summary>
		/// Gets the transducer's element shape, round, rectangular.
		/// </summary>
		IChoiceValue<GeometryType> ElementShape { get; }

		/// <summary>
		/// Gets the transducer's element length, cannot be more than 25mm.
		/// </summary>
		IBoundedValue<double> ElementLength { get; }

		/// <summary>
		/// Gets the transducer's element width, cannot be more than 25mm
		/// </summary>
		IBoundedValue<double> ElementWidth { get; }

		/// <summary>
		/// Gets  te transducer's element diameter, cannot be more than 25mm
		/// </summary>
		IBoundedValue<double> ElementDiameter { get; }

		/// <summary>
		/// Resets accessors to their initial values.
		/// </summary>
		void Reset();

		/// <summary>
		/// Initializes properties with the provided transducer's values.
		/// </summary>
		void Initialize(IConventionalTransducer transducer);

		/// <summary>
		/// Validates if the provided transducer is valid.
		/// </summary>
		bool IsValid(IConventionalTransducer transducer);

		/// <summary>
		/// Builds a new IConventionalTransducer from the validations done by each accessor.
		/// </summary>
		ConventionalTransducer BuildResult();
    }
}
