using BaseUtil.Net.Value.Presentation;
using BaseUtil.Net.Value;
using System;

namespace Minoza.Model.UltrasoundTechnology.Calibration {
	/// <summary>
	/// Result from performing wedge profiler calibration.
	/// </summary>
	public enum WedgeProfilerCalibrationResultType {
		/// <summary>
		/// Only Valid means the measurement can be used; the other values name why it failed.
		/// </summary>
		Valid = 0,
		NotEnoughContextAboveGate = 1,
		UnableToCalculateAngle = 2,
	}

	public interface IWedgeProfilerCalibration {
		/// <summary>
		/// Raised when CanAcceptCalibration changes, so bindings can enable or disable Accept.
		/// </summary>
		event Action CanAcceptCalibrationChanged;
		/// <summary>
		/// Current wedge angle used in context generation and geometry calculation.
		/// </summary>
		INumericProperty<double> Angle { get; }

		/// <summary>
		/// Wedge angle measured in wedge profiling calibration. Unchanged when adjusting update specimen diameter.
		/// </summary>
		INumericProperty<double> ProfiledAngle { get; }

		/// <summary>
		/// Selected wedge angle when starting the calibration.
		/// </summary>
		INumericProperty<double> NominalAngle { get; }

		/// <summary>
		/// Current first element height used in context generation and geometry calculation.
		/// When updating wedge diameter numeric value also updates, ProfiledFirstElementHeight contains latest measured value.
		/// </summary>
		INumericProperty<double> FirstElementHeight { get; }

		/// <summary>
		/// First element height measured during wedge profiling calibration.
		/// Note: Unchanged when adjusting specimen diameter (<see cref="SpecimenDiameter"/>)
		/// </summary>
		INumericProperty<double> ProfiledFirstElementHeight { get; }

		/// <summary>
		/// Value of <see cref="FirstElementHeight"/> when starting new wedge profiling calibration.
		/// Note: Unchanged when adjusting specimen diameter (<see cref="SpecimenDiameter"/>)
		/// </summary>
		INumericProperty<double> NominalFirstElementHeight { get; }


		/// <summary>
		/// Current specimen diameter used in context generation and geometry calculation.
		/// </summary>
		INumericProperty<double> SpecimenDiameter { get; }

		/// <summary>
		/// The profiled wedge diameter is kept apart from WedgeDiameter so adjustments can be
		/// compared with the measured value.
		/// </summary>
		INumericProperty<double> ProfiledWedgeDiameter { get; }

		INumericProperty<double> WedgeDiameter { get; }

		INumericProperty<double> Gap { get; }
		/// <summary>
		/// Read IsGapValid before using Gap.
		/// </summary>
		IValueProperty<bool> IsGapValid { get; }

		/// <summary>
		/// True when Adjust-type changes have not yet been applied to the wedge.
		/// </summary>
		IValueProperty<bool> HasUnappliedAdjustments { get; }

		/// <summary>
		/// Indicates if calibration was performed since last defined or discarded/restored/accepted profiler calibration.
		/// </summary>
		bool HasUnacceptedMeasurements { get; }

		/// <summary>
		/// Watch CanAcceptCalibrationChanged instead of polling this value.
		/// </summary>
		bool CanAcceptCalibration { get; }
		bool IsRestoreAvailable { get; }
		bool IsInValidationStep { get; }
		bool IsProfiledAngleAdjusted { get; }

		/// <summary>
		/// Discard all calibration changes since last <see cref="AcceptCalibration"/>.
		/// Or reset to factory defaults, to start a new additional calibration.
		/// </summary>
		void Reset();

		/// <summary>
		/// Copies calculated wedge calibration data to the source group wedge diameters and delays.
		/// </summary>
		void AcceptCalibration();

		/// <summary>
		/// Check the result; values other than Valid leave the profiled values unusable.
		/// </summary>
		WedgeProfilerCalibrationResultType Calibrate();

		/// <summary>
		/// Angle calculation by geometry is not always possible, so this function adjust wedge angle, and specimen diameter to match selected wedge angle
		/// Note: Uses profiled angle and profiled specimen diameter and calculates new wedge specimen diameter. 
		/// </summary>
		void Adjust();

		/// <summary>
		/// Set's palette zoom to view all TFM odd signals.
		/// </summary>
		void InitializePaletteZoom();
		/// <summary>
		/// Leave ends the session; RestoreGroups puts the groups back, and with configureProbe set
		/// it also reconfigures the probe.
		/// </summary>
		void Leave();
		void RestoreGroups(bool configureProbe);
	}
}
