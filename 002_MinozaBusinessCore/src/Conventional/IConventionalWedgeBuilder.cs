using BaseUtil.Net.Value;
using Minoza.Model.Probe;
using Minoza.Model.UltrasoundTechnology;
using System;

namespace Minoza.BusinessCore.Conventional
{
    /// <summary>
    /// Interface to implement by builders that create wedges.
    /// </summary>
    public interface IConventionalWedgeBuilder
    {
		/// <summary>
		/// Gets the wedge's model
		/// </summary>
		IObservableValue<String> Model { get; }

		/// <summary>
		/// Gets the wedge's serial number
		/// </summary>
		IObservableValue<String> Serie { get; }

		/// <summary>
		/// Gets the wedge's user defined identification string.
		/// </summary>
		IObservableValue<string> UserDefinedIdentifier { get; }

		/// <summary>
		/// Gets the wedge's angle
		/// </summary>
		IBoundedValue<double> Angle { get; }

		/// <summary>
		/// Gets the wedge's angle
		/// </summary>
		IBoundedValue<double> WedgeAngle { get; }

		/// <summary>
		/// Gets the wedge's velocity
		/// </summary>
		IBoundedValue<double> Velocity { get; }

		/// <summary>
		/// Gets the wedge's delay
		/// </summary>
		IBoundedValue<double> Delay { get; }

		/// <summary>
		/// Gets the wedge's wave type
		/// </summary>
		IChoiceValue<WaveType> WaveType { get; }

        /// <summary>
        /// Gets the wedge's length
        /// </summary>
        IBoundedValue<double> Length { get; }

        /// <summary>
        /// Gets the wedge's width
        /// </summary>
        IBoundedValue<double> Width { get; }
		
		/// <summary>
		/// Gets the wedge's height (in probe seen box)
		/// </summary>
        IBoundedValue<double> Height { get; }

        /// <summary>
        /// Gets the wedge's inset
        /// </summary>
        IBoundedValue<double> Inset { get; }

		/// <summary>
		/// Gets the wedge's offset.
		/// </summary>
		IConventionalWedgeOffsetBuilder OffsetBuilder { get; }

		/// <summary>
        /// An event raised when an accessor value changes.
        /// </summary>
        event ProbeChanged Changed;  

		/// <summary>
		/// Resets accessors to their initial values.
		/// </summary>
		void Reset();

		/// <summary>
		/// Initializes properties with the provided transducer's values.
		/// </summary>
		void Initialize(IConventionalWedge wedge);

		/// <summary>
		/// Builds a new IConventionalWedge from the validations done by each accessor.
		/// </summary>
		ConventionalWedge BuildResult();
    }
}
