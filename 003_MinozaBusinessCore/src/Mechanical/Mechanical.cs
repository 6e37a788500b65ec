/*
 * Defines the mechanical side of an inspection. IMechanical hands out probe positionings and
 * pitch-catch assemblies. IEncoding configures encoders, maps them to axes and converts positions
 * into distances. IProbePositioning holds a probe's bounded scan offset, index offset and skew,
 * and encoders expose their settings as choice, observable or bounded values.
 */
using BaseUtil.Net.Collections;
using BaseUtil.Net.Data;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value;
using Minoza.BusinessCore.Conventional;
using Minoza.BusinessCore.DigitalInput;
using Minoza.BusinessCore.PhasedArray;
using Minoza.BusinessCore.Specimen;
using Minoza.Model.Inspection;
using Minoza.Model.Inspection.Encoder;
using Minoza.Model.UltrasoundTechnology;
using System;
using System.Collections.Generic;
using Minoza.BusinessCore.Data.Measurement;
using Minoza.BusinessCore.FullMatrixCapture;

namespace Minoza.BusinessCore.Mechanical
{
    /// <summary>
    /// Positioning lookups return a bool and hand the positioning out through an out parameter.
    /// They can be keyed by context group, by probe of either kind, or by connector.
    /// </summary>
    public interface IMechanical : IDisposable
    {
        IReadOnlyList<IDigitalInputConfig> DigitalInputs { get; }

        IDigitalInputCommandFactory DigitalInputFactory { get; }

        [Obsolete("This will return IProbePositioning of pulser only")]
        bool TryGetProbePositioning( IContextGroup contextGroup, out IProbePositioning positioning );

        bool TryGetProbePositioning( IPhasedArrayProbe probe, out IProbePositioning positioning );

        bool TryGetProbePositioning( IConventionalProbe probe, out IProbePositioning positioning );

        /// <summary>
        /// The ofReceiver flag selects a side of the connector, and IProbePositioning reports that
        /// side through IsReceiver.
        /// </summary>
        bool TryGetProbePositioning(ConnectorIdentifier connectorIdentifier, bool ofReceiver, out IProbePositioning positioning );

	    ISingleRayTracer CreateRayTracer( IConventionalProbe pulsingProbe );

        void MoveProbe(IConventionalProbe toBeMoved, IConventionalProbe referenceProbe, int legQuantity );

        IPitchCatchProbeAssembly CreatePitchCatchProbeAssembly( IConventionalProbe pulser, IConventionalProbe receiver ); 

        /// <summary>
        /// The pitch-catch methods identify a connector by a raw uint id rather than a
        /// ConnectorIdentifier.
        /// </summary>
        void RefreshPitchCatchAssembly(uint connectorId, bool isReceiver );

        void RestorePitchCatchAssembly( uint connectorId );

        void CloneProbePositioning(ConnectorIdentifier from, ConnectorIdentifier to);
        void ResetProbePositioning(ConnectorIdentifier connectorIdentifier);
    }

    /// <summary>
    /// Encoders and the axis-to-encoder mapping are observable dictionaries. Most conversion and
    /// step-count queries come in pairs, keyed either by encoder identifier or by axis.
    /// </summary>
    public interface IEncoding
    {
        IObservableReadOnlyDictionary<EncoderIdentifier, IEncoder> Encoders { get; }

        void ResetAllEncoders();

        void PresetEncoder( EncoderIdentifier identifier ); 

        IChoiceValue<InspectionType> InspectionType { get; }

		IObservableReadOnlyDictionary<EncoderAxis, IChoiceValue<EncoderIdentifier>> AxisToEncoderMapping { get; }

        event InspectionModeChangedEventHandler InspectionModeChanged; 

        IReadOnlyDiscreteAxis GetPatchPositionToDistanceConverter(EncoderIdentifier identifier, UnitType unitType, IDataArea dataArea );

        IReadOnlyDiscreteAxis GetPatchPositionToDistanceConverter(EncoderAxis axis, UnitType unitType, IDataArea dataArea );

        /// <summary>
        /// Only this overload offers startAtZero, which defaults to false.
        /// </summary>
        IReadOnlyDiscreteAxis GetEncoderPositionToDistanceConverter( EncoderIdentifier identifier, UnitType unitType, IDataArea dataArea, bool startAtZero = false );

        IReadOnlyDiscreteAxis GetEncoderPositionToDistanceConverter(EncoderAxis axis, UnitType unitType, IDataArea dataArea);

        double GetEncoderStepCount(EncoderIdentifier identifier );

        double GetEncoderStepCount(EncoderAxis axis);

        bool IsInspectionWithTimeEncoder();

		IEncoderSimulation EncoderSimulation { get; }

		EncoderAxis GetAxisFromEncoderIdentifier(EncoderIdentifier identifier);
	
		EncoderIdentifier GetEncoderIdentifierFromAxis(EncoderAxis axis);

		bool IsEncoderInCurrentInspection(EncoderIdentifier identifier);

	    /// <summary>
	    /// A position can be set as a double or as a raw int, for one encoder or for several at
	    /// once through a dictionary keyed by encoder.
	    /// </summary>
	    void SetEncoderPosition(EncoderIdentifier identifier, double position);

	    void SetRawEncoderPosition(EncoderIdentifier identifier, int rawPosition);

	    void SetEncoderPositions(IReadOnlyDictionary<EncoderIdentifier, double> positions);

	    void SetRawEncoderPositions(IReadOnlyDictionary<EncoderIdentifier, int> rawPosition);

		void UpdateRawCycleFileSize();

		double GetEncodedPresetResolution( EncoderAxis axis );

		IBoundedValue<double> ClickerResetScanPosition { get; }

	    IBoundedValue<double> ClickerResetIndexPosition { get; }

		IBoundedValue<double> AcquisitionStartScanPosition { get; }

		IBoundedValue<double> AcquisitionStartIndexPosition { get; }
	}

    public delegate void InspectionModeChangedEventHandler();

    /// <summary>
    /// Offsets and skew are read through bounded values but written through the Set methods. The
    /// change event passes the sender, the property name and the previous value.
    /// </summary>
    public interface IProbePositioning
    {
        event ProbePositioningChangedHandler ValuePropertyChanged;

        ConnectorIdentifier ConnectorIdentifier { get; }

        IBoundedValue<double> ScanOffset { get; }

        IBoundedValue<double> IndexOffset { get; }

        IBoundedValue<double> Skew { get; }

        bool IsReceiver { get; }

        bool IsUnderPlate { get; }

        void SetSkewAngle(double value);

        void SetIndexOffset(double value );

        void SetScanOffset(double value);

        void ForceIndexOffsetChanged();
    }

    public delegate void ProbePositioningChangedHandler(IProbePositioning sender, string propertyName, double previousValue);

	/// <summary>
	/// Success, plus four failure kinds covering the raw traveled distance, the expected distance,
	/// and a resulting resolution that is too low or too high.
	/// </summary>
	public enum EncoderCalibrateResultType
	{
		Success,
		InvalidTraveledRawDistance,
		InvalidExpectedDistance,
		ResultingResolutionTooLow,
		ResultingResolutionTooHigh
	}


    /// <summary>
    /// Resolution and tolerance are bounded values, and the tolerance's upper limit is set apart
    /// through SetMaximumTolerance.
    /// </summary>
    public interface IEncoder
    {
		EncoderIdentifier Identifier { get; }

        IChoiceValue<EncoderType> EncoderType { get; }

        IChoiceValue<EncoderPolarity> Polarity { get; }

        IChoiceValue<DirectionMode> DirectionMode { get; }

		IObservableValue<bool> ResetOtherEncoderOnCount { get; }

        IBoundedValue<double> Resolution { get; }

        IBoundedValue<double> Tolerance { get; }

        void SetMaximumTolerance( double maximumTolerance );

        /// <summary>
        /// Takes a raw encoder position along with the distance in millimetres that position is
        /// meant to represent.
        /// </summary>
        EncoderCalibrationResult Calibrate( int rawEncoderPosition, double expectedDistanceInMillimeter );

        void SetPolarity( EncoderPolarity polarity );

        void SetEncoderType( EncoderType encoderType);
    }

    public enum EncoderType
    {
        Time,
        ClockDirection,
        Quad,
        Clicker
    }

	public enum EncoderPolarity
	{
		Normal,
		Inverse
	}

	public enum EncoderSimulationType
	{
		LoopAround,
		ForwardReverse,
		Manual
	}

    /// <summary>
    /// IEncoding.EncoderSimulation exposes this simulation object, which sets a mode and
    /// per-encoder double positions.
    /// </summary>
    public interface IEncoderSimulation
    {
        void SetEncoderSimulationType( EncoderSimulationType encoderSimulationType );

        void SetEncoderPosition( EncoderIdentifier encoderIdentifier, double position );
    }
}
